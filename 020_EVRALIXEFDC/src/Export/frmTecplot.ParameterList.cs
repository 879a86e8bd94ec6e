/*
 * Keeps the list of layers that the user builds for a Tecplot export and moves settings between
 * that list and the form's selection controls. Adding or updating a layer reads the group,
 * parameter, class, layer and toxic controls into an EFDC_Layer via GetClassIdx, GetLayerIdx and
 * GetName. IsValidLayer filters out duplicates, and lstParam is then rebound to m_layers.Layers.
 * Selecting a list entry runs the other way, writing that layer's settings back into the controls.
 * The shared bloading flag makes the selection handlers return early while controls or the list
 * are being changed by code, and each list edit clears isLoadLayout.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Export
{
   using EVRALIX.Common;
   using EVRALIX.Common.ViewLayers;
   using EVRALIX.EFDC.Export;
   using EVRALIX.EFDC.Parameter;
   using EVRALIX.EFDC.Parameter.WaterQuality;
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Forms;
   using Utilities = EVRALIX.Common.Utilities;

   public partial class frmTecplot : System.Windows.Forms.Form
   {
      /// <summary>
      /// Maps the current parameter to the ClassOption stored on a layer, which GetName and
      /// SetClassIdx later read back. Most class lists are stored one-based, so combo index 0
      /// becomes 1 and 0 stays free. Example: with chkTotalClasses unchecked and the second
      /// sediment class selected (SelectedIndex 1), the result is 2; with it checked, the result is
      /// 0.
      /// </summary>
      private int GetClassIdx()
      {
         int i = 0;
         switch (m_par.ID)
         {
            case Parameters.WQ_Bio:
            case Parameters.WQ_Bio_Height:
            case Parameters.WQ_Bio_Layers:
            case Parameters.WQ_Bio_Density:
               i = this.GetPhytoClassIdx() + 1;
               break;

            case Parameters.TSS:
               i = 0;
               break;

            case Parameters.SED:
            case Parameters.SND:
            case Parameters.Toxics:
            case Parameters.Bed_Mass:
            case Parameters.Bed_MassSed:
            case Parameters.Bed_MassSnd:
            case Parameters.Bed_Frac:
            case Parameters.Bed_LoadX:
            case Parameters.Bed_LoadY:
            case Parameters.Bed_Toxics:
            case Parameters.Bed_NetRate:
            case Parameters.Bed_ErosionRate:
            case Parameters.Bed_DepositionRate:
            case Parameters.Bed_ToxicLoad:
            case Parameters.Bed_TAU:
            case Parameters.Bed_LoadFlux:
            case Parameters.Bed_CoreZone:
               // GetName's TSS branch uses the same offset and reads Classes[ClassOption - 1], so
               // 0 must keep meaning the total.
               i = this.chkTotalClasses.Checked ? 0 : (this.cbxClass.SelectedIndex + 1);
               break;

            case Parameters.WQ_Growth_Factor:
            case Parameters.WQ_Bio_MetaTempEff:
            case Parameters.WQ_Bio_PredTempEff:
               i = this.cbxAlgClass.SelectedIndex + 1;
               break;

            case Parameters.WQ_Zoo:
            case Parameters.Dye:
               i = this.cbxClass.SelectedIndex + 1;
               break;

            case Parameters.SD_SMDFN:
            case Parameters.SD_SMPON:
            case Parameters.SD_SMPOP:
            case Parameters.SD_SMDFP:
            case Parameters.SD_SMPOC:
            case Parameters.SD_SMDFC:
               // Sediment diagenesis stores the raw zero-based combo index, with no one-based
               // offset.
               i = this.cbxSedSD.SelectedIndex;
               break;

            case Parameters.Ship_Track:
            case Parameters.PropWashMesh:
               {
                  if (m_par.ID == Parameters.Ship_Track)
                  {
                     // For ship tracks the total is marked with -1, not 0, and single classes stay
                     // zero-based.
                     i = this.chkTotalClasses.Checked ? -1 : this.cbxClass.SelectedIndex;
                  }
                  else
                  {
                     i = this.cbxClass.SelectedIndex;
                  }
                  break;
               }

            case Parameters.EFDCArrays:
               {
                  // For output arrays the ClassOption holds the array key rather than a list
                  // position, and lstParam_SelectedIndexChanged matches it through
                  // cbxParameters.SelectedValue.
                  i = GetClassIdxbyKey();
                  break;
               }
            default:
               {
                  i = 0;
                  break;
               }
         }
         return i;
      }
      /// <summary>
      /// Returns the int key of the KeyValuePair&lt;int, string&gt; selected in cbxParameters. It
      /// returns -1 when the combo is hidden or has no selection, or when the cast fails because
      /// the item is not such a pair.
      /// </summary>
      private int GetClassIdxbyKey()
      {
         try
         {
            if (this.cbxParameters.Visible && cbxParameters.SelectedItem != null)
            {
               object obj = cbxParameters.SelectedItem;
               var kvp = ((KeyValuePair<int, string>)obj);
               return (int)kvp.Key;
            }
            else
            {
               return -1;
            }

         }
         catch (Exception)
         { return -1; }

      }

      /// <summary>
      /// Returns false when m_layers already holds a layer equivalent to the given one, so callers
      /// use it as a duplicate check before adding. Equivalence needs every listed option to match,
      /// and two composite layers must also share base and secondary models.
      /// </summary>
      public bool IsValidLayer(EFDCLayerManager m_layers, EFDC_Layer layer)
      {
         if (m_layers == null)
         {
            // A null manager is swapped for a freshly built one, so the loop below does not
            // dereference null.
            m_layers = new EFDCLayerManager(null);
         }
         foreach (EFDC_Layer aLayer in m_layers.Layers)
         {
            bool pass = aLayer.Parameter == layer.Parameter &&
               aLayer.LayerOption == layer.LayerOption &&
               aLayer.WQOption == layer.WQOption &&
               aLayer.ClassOption == layer.ClassOption &&
               aLayer.Type == layer.Type &&
                aLayer.ToxicOption == layer.ToxicOption &&
                aLayer.isAvgcells == layer.isAvgcells &&
                aLayer.UseIce == layer.UseIce;
            // Level only adds to the match for layer options -6, -2 and -3. Other options,
            // including -4 and -8, match whatever their Level holds.
            if (aLayer.LayerOption == layer.LayerOption)
            {
               if (layer.LayerOption == -6 || layer.LayerOption == -2 || layer.LayerOption == -3)
               {
                  pass &= aLayer.Level == layer.Level;
               }
            }
            // A composite layer and a plain layer are never counted as duplicates of each other,
            // even when all the compared options match.
            if (pass && aLayer is CompositeLayer && layer is CompositeLayer &&
                ((CompositeLayer)aLayer).BaseLayer.Model == ((CompositeLayer)layer).BaseLayer.Model &&
                ((CompositeLayer)aLayer).SecondaryLayer.Model == ((CompositeLayer)layer).SecondaryLayer.Model)
            {
               return false;
            }
            else if (pass && (!(aLayer is CompositeLayer)) && (!(layer is CompositeLayer)))
            {
               return false;
            }
         }
         return true;
      }
      /// <summary>
      /// Builds a new layer from the current controls and appends it when IsValidLayer finds no
      /// equivalent, then rebinds the list and selects its last row. The new ID is Count + 1, or 0
      /// when there is no manager yet.
      /// </summary>
      private void btnAdd_Click(object sender, EventArgs e)
      {
         int indx = this.m_layers != null ? m_layers.Layers.Count + 1 : 0;
         EFDC_Layer layer = new EFDC_Layer(indx);

         this.m_par = GetSelectedParameter();
         layer.Parameter = m_par;
         layer.Model = m_model;

         float d = 0f;
         if (m_par.Group == Group.Thermal)
         {
            // If the text does not parse, float.TryParse leaves IrradianceDepth at 0.
            float.TryParse(this.txtIrradianceDepth.Text, out m_model.IrradianceDepth);
         }
         // GetLayerIdx receives the layer's current option through ref and returns the chosen
         // layer option plus a depth or level value in d.
         int lyrOpt = layer.LayerOption;
         GetLayerIdx(ref lyrOpt, ref d);
         layer.LayerOption = lyrOpt;
         layer.ClassOption = GetClassIdx();
         layer.ToxicOption = this.cbxToxOpt.SelectedIndex;
         // Level depends on the option: non-negative options use 0, and -2, -3, -6 and -8 use d.
         // For -4 Level is an array of equal weights, one per grid layer; with KC = 4 that is
         // {0.25, 0.25, 0.25, 0.25}. Any other negative option keeps the layer's default Level.
         if (layer.LayerOption >= 0)
         {
            layer.Level = 0f;
         }
         else if (layer.LayerOption == -2 || layer.LayerOption == -3 || layer.LayerOption == -6 || layer.LayerOption == -8)
         {
            layer.Level = d;
         }
         else if (layer.LayerOption == -4)
         {
            float[] VLTemp = new float[m_model.Grid.KC];
            for (int nl = 0; nl < m_model.Grid.KC; nl++)
               VLTemp[nl] = 1f / m_model.Grid.KC;
            layer.Level = VLTemp;
         }

         //for Water Surface Elevation
         if (m_par.ID == Parameters.WSER || m_par.ID == Parameters.ASER)
         {
            // These series selections overwrite the class and layer options computed above, but
            // Level keeps the value already set.
            layer.ClassOption = this.cbxSeries.SelectedIndex;
            layer.LayerOption = this.cbxSeriesParams.SelectedIndex;
         }

         layer.UseIce = InclueIceInWS();
         // Plot type index 0 is passed as bVPTS, and in most branches GetName then leaves the
         // vertical layer suffix off the name.
         layer.Name = GetName(layer, this.cbxPlotType.SelectedIndex == 0);
         // A duplicate is skipped without any message; the list is still rebound and the last row
         // selected.
         if (IsValidLayer(this.m_layers, layer))
         {
            m_layers.AddLayer(layer);
         }
         // A new BindingSource is needed so the list shows the changed collection.
         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         if (lstParam.SelectedItems != null) { lstParam.SelectedItems.Clear(); }

         if (lstParam.Items.Count > 0)
         {
            // Selecting the last row raises lstParam_SelectedIndexChanged, which loads that row's
            // layer back into the controls.
            lstParam.SelectedIndex = lstParam.Items.Count - 1;
         }
         isLoadLayout = false;
      }
      /// <summary>
      /// Loads the selected layer's settings back into the group, parameter, class, toxic, layer
      /// and ice controls and shows the Update button. If the selected item is not an EFDC_Layer,
      /// the previous m_layer is kept.
      /// </summary>
      private void lstParam_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (bloading) return;
         if (m_model == null || lstParam.SelectedItem == null) return;
         if (lstParam.SelectedItem is EFDC_Layer)
         {
            m_layer = (EFDC_Layer)lstParam.SelectedItem;
         }
         m_par = m_layer?.Parameter;
         if (m_layer != null && m_par != null)
         {
            this.btnUpdate.Visible = true;
            // Changing the group rebinds cbxParameters. The flag makes
            // cbxParameters_SelectedIndexChanged and this handler return early while that happens.
            bloading = true;
            cbxGroups.SelectedValue = m_par.Group;
            this.bloading = false;

            Group g = GetSelectedGroup();
            if (g == Group.EFDCArrays)
            {
               // If no output array matches the stored key, m_layer is cleared and the remaining
               // controls stay as they are.
               cbxParameters.SelectedValue = m_layer.ClassOption;
               if (cbxParameters.SelectedValue == null)
               {
                  m_layer = null;
                  return;
               }
            }
            else
            {
               // The parameter is found by ID; if it is not in the rebound list, the combo keeps
               // whatever selection the group change left.
               for (int i = 0; i < cbxParameters.Items.Count; i++)
               {
                  Parameter par = cbxParameters.Items[i] as Parameter;
                  if (par != null && par.ID == m_par.ID)
                  {
                     cbxParameters.SelectedIndex = i;
                     break;
                  }
               }
            }
            DisplayViewOption(m_par.ID);
            SetClassIdx(m_par, m_layer.ClassOption);

            // A stored toxic option outside the combo's range falls back to 0. For example, option
            // 3 with two items gives 0.
            this.cbxToxOpt.SelectedIndex = Utilities.IsBetween(m_layer.ToxicOption, 0, cbxToxOpt.Items.Count - 1) ? m_layer.ToxicOption : 0;
            SetLayerIdx(m_par.ID, m_layer.LayerOption, m_layer.Level);
            InclueIceInWS(m_layer);
         }

      }
      /// <summary>
      /// Rebinds lstParam to m_layers and restores the previously selected index if it is still in
      /// range. bloading is held so the restored selection does not reload the controls.
      /// </summary>
      private void BindlistParams()
      {
         bloading = true;
         var idxSelect = lstParam.SelectedIndex;//remember index

         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         lstParam.ClearSelected();
         lstParam.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

         if (lstParam.Items.Count > 0 && idxSelect >= 0 && idxSelect < lstParam.Items.Count)
         {
            lstParam.SelectedIndex = idxSelect;//restore index
         }

         bloading = false;
      }


      /// <summary>
      /// Keeps m_par in step with the parameter combo and refreshes the view options for it; in the
      /// output array group m_par becomes the model's EFDCArrays parameter.
      /// </summary>
      private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (bloading) return;
         if (m_model == null || this.cbxParameters.SelectedItem == null) return;
         Parameter p = GetSelectedParameter();
         Parameters par = p.ID;
         this.m_par = p;
         this.DisplayViewOption(par);
      }

      private void lstParam_MouseUp(object sender, MouseEventArgs e)
      {
         if (e.Button == MouseButtons.Right)
         {
            this.contextMenuStrip1.Show(this.lstParam, e.Location);
         }
      }
      private void removeToolStripMenuItem_Click(object sender, EventArgs e)
      {
         // SelectedIndices come in ascending order, so they are removed highest first and each
         // removal leaves the remaining lower indices valid. For example, with rows 1 and 3
         // selected, row 3 is removed before row 1.
         var indexes = lstParam.SelectedIndices.Cast<int>().Select(x => x);
         foreach (int x in indexes.Reverse())
         {
            m_layers.RemoveAt(x);
         }
         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         // With no layers left there is nothing to update, so the Update button is hidden.
         if (m_layers.Layers.Count < 1)
         {
            this.btnUpdate.Visible = false;
         }
         isLoadLayout = false;
      }
      private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         // Empties the whole layer list and rebinds.
         m_layers.Clear();
         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         isLoadLayout = false;
      }
      /// <summary>
      /// Moves each selected layer up one row, and the top row wraps to the bottom. The new
      /// positions are then reselected under bloading so the controls are not reloaded.
      /// </summary>
      private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
      {
         int[] indxs = new int[this.lstParam.SelectedIndices.Count];
         for (int i = 0; i < indxs.Length; i++)
         {
            indxs[i] = lstParam.SelectedIndices[i];
         }
         for (int i = 0; i < indxs.Length; i++)
         {
            var item = (EFDC_Layer)m_layers.Layers[indxs[i]];
            m_layers.RemoveAt(indxs[i]);
            // After the removal Count is one less, so Count + 1 minus one inserts at the end. With
            // three layers, moving row 0 gives Count 2, index 3, and insertion at 2.
            if (indxs[i] < 1)
            {
               indxs[i] = m_layers.Layers.Count + 1;
            }
            m_layers.Insert(indxs[i] - 1, item);
            indxs[i] = indxs[i] - 1;
         }
         bloading = true;
         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         lstParam.ClearSelected();
         lstParam.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
         for (int i = 0; i < indxs.Length; i++)
         {
            lstParam.SelectedIndices.Add(indxs[i]);
         }
         bloading = false;
      }
      /// <summary>
      /// Moves each selected layer down one row, and the bottom row wraps to the top, then
      /// reselects the new positions under bloading.
      /// </summary>
      private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
      {
         int[] indxs = new int[this.lstParam.SelectedIndices.Count];
         for (int i = 0; i < indxs.Length; i++)
         {
            indxs[i] = lstParam.SelectedIndices[i];
         }
         // This walks selections in descending order, so with two adjacent selections the upper one
         // is moved first and the lower one then follows it. Adjacent selected layers keep their
         // relative order on a move down.
         for (int i = indxs.Length - 1; i >= 0; i--)
         {
            var item = (EFDC_Layer)m_layers.Layers[indxs[i]];
            m_layers.RemoveAt(indxs[i]);
            // After the removal a former last row is at or past Count. Setting -1 makes the
            // insertion below land at 0; with three layers, moving row 2 leaves Count 2, so 2 >= 2
            // and it goes to row 0.
            if (indxs[i] >= m_layers.Layers.Count)
            {
               indxs[i] = -1;
            }
            m_layers.Insert(indxs[i] + 1, item);
            indxs[i] = indxs[i] + 1;
         }
         bloading = true;
         lstParam.DataSource = new BindingSource(m_layers.Layers, null);
         lstParam.ClearSelected();
         lstParam.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
         for (int i = 0; i < indxs.Length; i++)
         {
            lstParam.SelectedIndices.Add(indxs[i]);
         }
         bloading = false;
      }
      /// <summary>
      /// In the output array group the combo holds key/value pairs rather than Parameter objects,
      /// so the model's EFDCArrays parameter is returned instead.
      /// </summary>
      private Parameter GetSelectedParameter()
      {
         Group g = GetSelectedGroup();
         if (g == Group.EFDCArrays)
         {
            return (Parameter)m_model.GetParameter(Parameters.EFDCArrays);
         }
         else
         {
            return (Parameter)this.cbxParameters.SelectedItem;
         }
      }
      /// <summary>
      /// Rebuilds the selected layer from the current controls in the same order btnAdd_Click uses,
      /// then swaps it into the list at the selected row. Unlike adding, it makes no duplicate
      /// check.
      /// </summary>
      private void btnUpdate_Click(object sender, EventArgs e)
      {
         m_layer = (EFDC_Layer)lstParam.SelectedItem;
         m_par = GetSelectedParameter();
         if (m_layer == null) { return; }//there might not be anything to update
         m_layer.Parameter = m_par;
         m_layer.Model = m_model;

         float f = 0f;
         int lyrOpt = m_layer.LayerOption;
         GetLayerIdx(ref lyrOpt, ref f);
         m_layer.LayerOption = lyrOpt;
         m_layer.ClassOption = GetClassIdx();
         m_layer.ToxicOption = this.cbxToxOpt.SelectedIndex;
         if (m_layer.LayerOption >= 0)
         {
            m_layer.Level = 0f;
         }
         else if (m_layer.LayerOption == -2 || m_layer.LayerOption == -3 || m_layer.LayerOption == -6 || m_layer.LayerOption == -8)
         {
            m_layer.Level = f;
         }
         else if (m_layer.LayerOption == -4)
         {
            float[] VLTemp = new float[m_model.Grid.KC];
            for (int nl = 0; nl < m_model.Grid.KC; nl++)
               VLTemp[nl] = 1f / m_model.Grid.KC;
            m_layer.Level = VLTemp;
         }

         if (m_par.ID == Parameters.WSER || m_par.ID == Parameters.ASER)
         {
            m_layer.ClassOption = this.cbxSeries.SelectedIndex;
            m_layer.LayerOption = this.cbxSeriesParams.SelectedIndex;
         }
         m_layer.Name = GetName(m_layer, this.cbxPlotType.SelectedIndex == 0);
         // Ice is read after the name here; for water surface names GetName calls InclueIceInWS
         // itself.
         m_layer.UseIce = InclueIceInWS();

         // A fresh layer with the same ID takes its settings from the edited layer and goes into
         // the list in its place. Type is set to View3DMesh first, before those settings are
         // taken.
         var blayer = new EFDC_Layer(m_layer.ID);
         m_layer.Type = LayerType.View3DMesh;
         blayer.UpdateSetting(m_layer);
         m_layer = blayer;

         // The replacement is stored only when the selected row is still a valid index into
         // m_layers.
         int idxSelect = lstParam.SelectedIndex;
         if (idxSelect >= 0 && idxSelect < m_layers.Layers.Count)
         {
            m_layers.Layers[idxSelect] = m_layer;
         }
         BindlistParams();
      }
      #region private string GetName(EFDC_Layer layer, bool bVPTS)
      /// <summary>
      /// Sets layer.Name to the output array's combo text and, for arrays of Type 1 or 2 outside a
      /// VP plot, adds the vertical layer suffix. A key outside the array list, or any exception,
      /// leaves the suffix empty. The combined name is both stored on the layer and returned.
      /// </summary>
      private string GetEEArrayLayerName(ref EFDC_Layer layer)
      {
         layer.Name = this.cbxParameters.Text;

         string sLayer = "";
         try
         {
            if (cbxParameters.SelectedItem is KeyValuePair<int, string>)
            {
               KeyValuePair<int, string> kvp = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
               if (Utilities.IsBetween(kvp.Key, 0, m_model.Results.OutputArray.ListArray.Count - 1))
               {
                  var eea = m_model.Results.OutputArray.ListArray[kvp.Key];
                  if (!isVPPlot)
                  {
                     if (eea.Type == 1 || eea.Type == 2)
                     { sLayer = VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level); }
                  }
               }
            }

         }
         catch
         {
            sLayer = "";
         }
         return layer.Name += sLayer;
      }
      /// <summary>
      /// Builds the display name for a layer from its parameter and options. It adds "Avg Cells, "
      /// first when bVPTS is false and cells are averaged. When bVPTS is true, the vertical layer
      /// suffix is left off in most branches.
      /// </summary>
      public string GetName(EFDC_Layer layer, bool bVPTS)
      {
         string name = "";
         string sAvgCELL = "";
         Parameter p = layer.Parameter;
         // This request supplies the class number for the cohesive and non-cohesive names and is
         // passed to the biota and zooplankton name helpers.
         var layerOption = FieldData.FieldRequest.FromLayer(layer, layer.Parameter.ID, FieldData.VerticalMode.DomainFor(layer.Parameter));

         if (!bVPTS && layer.isAvgcells)
         { name = "Avg Cells, "; }

         switch (p.ID)
         {
            case Parameters.WaterElevation:
            case Parameters.WaterDepth:
               {
                  name += p.Name;
                  if (InclueIceInWS())
                  {
                     name += " with Ice";
                  }
                  break;
               }
            case Parameters.WSER:
            case Parameters.ASER:
               {
                  name += $"{p.Name}, {this.cbxSeries.SelectedValue?.ToString()}, {this.cbxSeriesParams.SelectedItem?.ToString()}";
                  break;
               }
            case Parameters.TSS:
               {
                  // ClassOption 0 names the total; any other value reads Classes[ClassOption - 1],
                  // matching the one-based offset set in GetClassIdx.
                  name += layer.ClassOption == 0 ? "Total Suspended Sediments" : m_model.SedimentModule.Classes[layer.ClassOption - 1].Name;
                  name += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                  break;
               }
            case Parameters.SED:
               {
                  name += layer.ClassOption == 0 ? "Total Cohesives" : "Cohesive" + layerOption.ClassOption;
                  name += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                  break;
               }
            case Parameters.SND:
               {
                  name += layer.ClassOption == 0 ? "Total Non-Cohesives" : "Non-Cohesive" + layerOption.ClassOption;
                  name += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                  break;
               }
            case Parameters.Toxics:
               {
                  ((ToxicWC)p).ToxOpt = layer.ToxicOption;
                  // The toxic option is copied onto the parameter first, and the helper may also
                  // fill sAvgCELL through ref.
                  name += ToxicWC.GetLayerName(m_model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, ref sAvgCELL, bVPTS);
                  break;
               }
            case Parameters.Bed_Toxics:
               {
                  ((ToxicBed)p).ToxOpt = layer.ToxicOption;
                  name += ToxicBed.GetLayerName(m_model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, layer.Level, ref sAvgCELL, bVPTS);
                  break;
               }
            case Parameters.WQ_Bio:
               {
                  name += Biota.GetLyrName(m_model, layerOption, false, !bVPTS);
                  break;
               }
            case Parameters.WQ_Bio_Density:
               {
                  name += BiotaDensity.GetLyrName(m_model, layer.ClassOption, false);
                  break;
               }
            case Parameters.WQ_Growth_Factor:
               {
                  name += BiotaGrowthFactor.GetLyrName(m_model, layerOption, false, !bVPTS, false);
                  break;
               }
            case Parameters.WQ_Bio_MetaTempEff:
               {
                  name += BiotaMetaTempEffect.GetLyrName(m_model, layerOption, !bVPTS);
                  break;
               }
            case Parameters.WQ_Bio_PredTempEff:
               {
                  name += BiotaPredTempEffect.GetLyrName(m_model, layerOption, !bVPTS);
                  break;
               }
            case Parameters.WQ_Zoo:
               {
                  name += ZooPL.GetLyrName(m_model, layerOption, false, !bVPTS);
                  break;
               }
            case Parameters.EFDCArrays:
               {
                  if (p is EFDCArrays)
                  {
                     // This helper also overwrites layer.Name, and its result is appended to any
                     // "Avg Cells, " prefix.
                     name += GetEEArrayLayerName(ref layer);
                  }
                  else
                  {
                     name += p.Name;
                  }
                  break;
               }

            default:
               if (layer.Parameter.Group == Group.SedimentBed)
               {
                  int clsOpt = layer.ClassOption;
                  // This branch assigns name rather than appending, so any "Avg Cells, " prefix is
                  // dropped. The helper can change the class option through ref, and that change
                  // is written back to the layer, so naming can alter the layer. The last argument
                  // is true for VPTS or for parameters with at most one layer.
                  name = VerticalAggregation.SedimentLayerName(m_model, layer.Parameter, m_model.KB, layer.LayerOption, ref clsOpt,
                       layer.Level, bVPTS || (!bVPTS && p.Layers <= 1));
                  layer.ClassOption = clsOpt;
               }
               else if (p.Group == Group.SedimentDiagenesis)
               {
                  name += p.Name + string.Format(", {0}", this.cbxSedSD.Text);
               }
               else if (p.Group == Group.WaterColumn || p.Group == Group.WaterQuality || p.Group == Group.Velocities)
               {
                  if (p.ID == Parameters.Dye && layer.ClassOption > 0)
                  {
                     // Dye classes are one-based like the others; ClassOption 0 falls through to
                     // the general layer name call below.
                     name += m_model.TracerModule.Classes[layer.ClassOption - 1].Name;
                     name += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                  }
                  else if (p.ID == Parameters.WQ_DOX && layer.WQOption == 1)//%DO saturation
                  {
                     // WQOption 1 names DO as percent saturation and keeps the layer suffix.
                     // WQOption 2 names anoxic volume with its DO cutoff and adds no layer suffix.
                     name += "DO Saturation (%)";
                     name += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                  }
                  else if (p.ID == Parameters.WQ_DOX && layer.WQOption == 2)//anoxic volume
                  {
                     name += "Anoxic Volume(%), Do Cutoff: " + string.Format("{0} (mg/L)", layer.DOCutoff);
                  }
                  else
                  {
                     name += VerticalAggregation.LayerName(p, m_model.Grid.KC, layer.LayerOption,
                        layer.Level, layer.ClassOption, bVPTS);
                  }
               }
               else
               {
                  name += p.Name;
               }
               break;
         }
         return name;
      }
      #endregion

      #region private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
      /// <summary>
      /// Reads the Group key of the selected KeyValuePair&lt;Group, string&gt;; with no selection
      /// or a failed cast it falls back to Group.Bottom.
      /// </summary>
      private Group GetSelectedGroup()
      {
         if (cbxGroups.SelectedItem != null && cbxGroups.Items.Count > 0)
         {
            try
            {
               object obj = cbxGroups.SelectedItem;
               var kvp = ((KeyValuePair<Group, string>)obj);
               return (Group)kvp.Key;
            }
            catch
            {
               return Group.Bottom;
            }
         }
         return Group.Bottom;
      }
      /// <summary>
      /// Places grp just below aboveGrp and returns the top for the next box. For example, aboveGrp
      /// at Top 10 with Height 50, gap 5 and grp height 40 gives grp.Top 65 and returns 110.
      /// grpLayer is shown only for plot type 1, and a grpHeight of 0 keeps the current height.
      /// </summary>
      private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
      {
         if (grp.Name == "grpLayer")
         {
            grp.Visible = this.cbxPlotType.SelectedIndex == 1;
         }
         else
         {
            grp.Visible = true;
         }
         if (grpHeight > 0) { grp.Height = grpHeight; }
         grp.Top = aboveGrp.Top + aboveGrp.Height + gap;
         return grp.Top + grp.Height + gap;
      }
      /// <summary>
      /// Repopulates cbxParameters for the chosen group and picks a default parameter. The output
      /// array group binds the model's array list directly and skips the rest. The wait cursor is
      /// restored in finally even if binding throws.
      /// </summary>
      private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
      {
         var selectedGroup = GetSelectedGroup();
         if (this.cbxGroups.SelectedItem != null)
         {
            try
            {
               this.Cursor = Cursors.WaitCursor;
               this.BindLayerOption(selectedGroup);
               this.cbxParameters.DataSource = null;
               if (selectedGroup == Group.EFDCArrays)
               {
                  cbxParameters.DataSource = m_model.Results.OutputArray.ListArray;
               }
               else
               {
                  // Parameters are filtered by view: 3D for plot type 0, 2DH otherwise. For 3D,
                  // only water column volume and vector parameters are kept.
                  List<Parameter> ps = m_model.Parameters.GetQuatities(selectedGroup, this.cbxPlotType.SelectedIndex == 0 ? Parameter.VIEW_3D : Parameter.VIEW_2DH,
                      false, false, false);

                  if (this.cbxPlotType.SelectedIndex == 0)
                  {
                     ps = ps.Where(p => p.View3D == View3DType.VolumeWC || p.View3D == View3DType.VectorWC).ToList();
                  }

                  this.cbxParameters.DataSource = ps;
                  if (ps != null)
                  {
                     int indx;
                     // A few groups default to a set parameter. If FindIndex gives -1 because that
                     // parameter is absent, the combo ends with no selection. Other groups keep
                     // the index that binding left.
                     switch (selectedGroup)
                     {
                        case Group.WaterQuality:
                           indx = ps.FindIndex(a => a.ID == Parameters.WQ_DOX);
                           break;

                        case Group.Grid:
                           indx = ps.FindIndex(a => a.ID == Parameters.CellIndices);
                           break;

                        case Group.Wind:
                           indx = ps.FindIndex(a => a.ID == Parameters.WindVector);
                           break;

                        case Group.Velocities:
                           indx = ps.FindIndex(a => a.ID == Parameters.VelVec);
                           break;

                        default:
                           indx = this.cbxParameters.SelectedIndex;
                           break;
                     }
                     this.cbxParameters.SelectedIndex = indx;
                  }
                  // Called directly so m_par and the view options follow the new default; it
                  // returns early while bloading is set or when nothing is selected.
                  this.cbxParameters_SelectedIndexChanged(sender, e);
               }
            }
            finally
            {
               this.Cursor = Cursors.Default;
            }
         }
         else
         {
            // With no group selected, the parameter list is emptied.
            this.cbxParameters.DataSource = null;
         }
      }
      #endregion
   }
}
