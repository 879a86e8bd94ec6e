/*
 * Event handlers for the curtain-profile form. They turn the chosen parameter into a view layer
 * and wrap each layer in a ChartProfile kept in m_profiles. When a second model is chosen for
 * comparison, the layer becomes a composite of two runs. The handlers also keep lstParam and the
 * option controls in step with the selected profile, reorder and remove profiles, and on OK apply
 * the transect (drape file, fixed I/J or picked cells) to every profile. The transect can also be
 * written out as .p2d or .dat text. After any list change, BindlistParams must run before indices
 * into lstParam are used again.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	/// <summary>
	/// profile plot to create a curtain in the EE
	/// </summary>
	public partial class frmLProfile : frmBase
	{
		/// <summary>
		/// Builds a layer from the parameter picked in cbxParameters and adds it as a new profile.
		/// LPT, surface-oil and cell-mask parameters each replace the plain EFDC_Layer with their
		/// own subtype. Then the settings shared by all types are applied, and the layer goes in
		/// directly or wrapped as a two-model composite.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (m_model == null || cbxParameters.SelectedItem == null)
			{
				return;
			}

			if (cbxParameters.SelectedItem is Parameter parameter)
            {
				m_par = parameter;
			}

			Parameters parId = m_par.ID;

            // Resolves to m_model.KB only for a 2D vertical plot of a transport-group parameter;
            // every other case gets 1.
            int layopt = (is2DVPlot && m_par.Group == ParameterGroup.Trans) ? is2DVPlot ? m_model.KB : 1 : 1;
			int toxopt = 1;
			int classopti = GetClassIdx();
			int histimeidx = chkFixedTime.Checked ? scrollbarTime.Value : 0;

            // Layer IDs are 1-based: with 3 profiles already present the new layer gets ID 4.
            int lid = m_profiles.Count + 1;
			EFDC_Layer layer = new EFDC_Layer(lid, m_model, m_par);
			if (m_par.Group == ParameterGroup.WQ)
			{
				layer.DOCutoff = Utilities.ParseFlt(txtDOCutoff.Text, layer.DOCutoff);
				// WQOption and DOCutoff are out parameters, so GetWQOpt assigns both and its
				// DOCutoff is the one kept.
				GetWQOpt(out layer.WQOption, out layer.DOCutoff);
			}
			if (parId == Parameters.LPT) // Particle history
			{
				layer = new LPTLayer(lid, m_model);	// The new object is only for taking the parameter, because the lstParam is just for parameter
				layer.Parameter = m_par;	// Change the parameter
				int histimeopt = 0;
				float lentime = 0;
				GetHisTimeOpts(ref histimeopt, ref lentime);
				layer.TimeOption = histimeopt;
				layer.TimeLen = lentime;
				// The tolerance box is reset to the grid's largest cell size before being read, so
				// an LPT layer's tolerance starts from that value. A failed parse leaves 0,
				// because TryParse assigns its out value on failure. Negatives are clamped to 0
				// below.
				txtLPTToleranceWid.Text = m_model.Grid.GetMaxDXDY().ToString();
				float tolerancewid = 1f;
				float.TryParse(txtLPTToleranceWid.Text, out tolerancewid);

				((LPTLayer)layer).ToleraceWid = tolerancewid < 0 ? 0 : tolerancewid;
				((LPTLayer)layer).UseTolerance = chkTolWid.Checked;

            }
            else if (parId == Parameters.OL_Trajectory ||
						parId == Parameters.OL_Trajectory_Heavy ||
						parId == Parameters.OL_Arriving_Beach ||
						parId == Parameters.OL_Swim_Trajectory ||
						parId == Parameters.OL_Parcel_Weights) // Surface oil trajectory
			{
				layer = new EE_Surface_Oil(lid);
				layer.Parameter = m_par;
				((EE_Surface_Oil)layer).Model = m_model;
				float tolerancewid = 1f;
				// Unlike the LPT branch, the oil layers read whatever tolerance the user left in
				// the box.
				float.TryParse(txtLPTToleranceWid.Text, out tolerancewid);
				((EE_Surface_Oil)layer).ToleraceWid = tolerancewid < 0 ? 0 : tolerancewid;
				((EE_Surface_Oil)layer).UseTolerance = chkTolWid.Checked;
				int histimeopt = 0;
				float lentime = 0;
				GetHisTimeOpts(ref histimeopt, ref lentime);
				layer.TimeOption = histimeopt;
				layer.TimeLen = lentime;
			}
			else if (parId == Parameters.CellMask)
            {
				// LayerOption, FixedTime and TimeIdx set in this branch are overwritten by the
				// shared settings applied after the branches.
				layer = new MaskLayer(lid, m_model);
				layer.Parameter = m_par;
				layer.Group = layer.Parameter.Group;
				layer.FixedLayer = true; 
				layer.Name = layer.Parameter.Name;
				layer.LayerOption = 0;
				layer.FixedTime = true;
				layer.TimeIdx = 0;
			}
			if (parId == Parameters.TSS_LOAD) layer.Format = "0.000e-0";

			// These shared settings apply to every layer type chosen above.
			layer.LayerOption = layopt;
			layer.ClassOption = classopti;
			layer.ToxicOption = toxopt;
			layer.FixedTime = chkFixedTime.Checked;
			layer.UseIce = chkIncludeIce.Checked;

			layer.TimeIdx = histimeidx;

			float curlvl = 0;
			// GetLayerIdx receives LayerOption by reference, so the value from layopt can be
			// replaced here. curlvl supplies the level used for the negative layer codes below.
			GetLayerIdx(ref layer.LayerOption, ref curlvl);
			layer.UseIce = chkIncludeIce.Checked;
			// ToxicOption is taken from the combo index here, replacing the fixed toxopt of 1 set
			// above.
			layer.ToxicOption = cbxToxOpt.SelectedIndex;

			if (!is2DVPlot)
			{
				// 3D
				if (layer.LayerOption >= 0)
				{
					// A non-negative option selects a layer index, so no level is needed. The
					// negative codes -2, -3, -6 and -8 take the level from GetLayerIdx. Any other
					// negative code keeps the layer's existing level.
					layer.Level = 0f;
				}
				else if (layer.LayerOption == -2 || layer.LayerOption == -3
					|| layer.LayerOption == -6 || layer.LayerOption == -8)
				{
					layer.Level = curlvl;
				}
			}
			if (m_layers == null)
			{
				// The layer manager is created lazily on the first add.
				m_layers = new EFDCLayerManager(null);
			}
			// Compare Model
            if (chkCompareModel.Checked && m_modelCompare != null)
			{
				layer.Type = LayerType.Composite;

                // AddCompareModels returns null when the layer is null or IsValidLayer rejects the
                // composite, and then no profile is added.
                object result = AddCompareModels(0, m_par.ID, layer);
                if (result != null)
				{
					ChartProfile profile = new ChartProfile(m_chart, m_profiles.Count, m_model);
					UpdateProfiles(result, profile);
					BindlistParams();
				}
			}
            else if (IsValidLayer(m_profiles, layer))
			{
                // The new profile's index is the current count, so it lands at the end of
                // m_profiles.
                ChartProfile profile = new ChartProfile(m_chart, m_profiles.Count, m_model);

                UpdateProfiles(layer, profile);
				BindlistParams();
			}

			if (lstParam.SelectedItems != null)
			{
				lstParam.SelectedItems.Clear();
			}

			if (lstParam.Items.Count > 0)
			{
				// Setting SelectedIndex raises lstParam_SelectedIndexChanged when the index
				// changes, which loads that profile's settings back into the controls.
				lstParam.SelectedIndex = lstParam.Items.Count - 1; // Select the last item
			}
			isLoadLayout = false;
		}

		/// <summary>
		/// Wraps a layer in a composite that pairs a run of m_model (the base) with a run of
		/// m_modelCompare (the secondary). Vector layers become a CompositeVector of type
		/// CompositeArrow; all others become a CompositeLayer. Returns null for a null layer or
		/// when IsValidLayer rejects the result against m_profiles.
		/// </summary>
		private object AddCompareModels(int id, Parameters parId, EFDC_Layer layer)
		{
			if (layer != null && !(layer is EE_Vector2D))
			{
				EE_Surface layerrun1 = new EE_Surface(0);
				EE_Surface layerrun2 = new EE_Surface(1);
				var comLayer = new CompositeLayer(id);
				comLayer.IsUserChanged = true;

                comLayer.UpdateSetting(layer);
				layerrun1.UpdateSetting(layer);
				layerrun2.UpdateSetting(layer);
				// Both run layers copy the source settings, and only the secondary one is then
				// pointed at the comparison model.
				layerrun2.Model = m_modelCompare;
				comLayer.BaseLayer = layerrun1;
				comLayer.Type = LayerType.Composite;
				comLayer.Name = GetLayerName(layerrun1.Name, m_model.RunID, m_modelCompare.RunID);
				comLayer.IsSelectable = true;
				comLayer.IsEditable = false;
				comLayer.SameGrid = this.chkSameGrid.Checked;
				comLayer.SecondaryLayer = layerrun2;
				comLayer.Kind = m_kind;
				comLayer.Parameter = m_model.GetParameter(parId);

				if (IsValidLayer(this.m_profiles, comLayer))
				{
					return comLayer;
				}
			}

			// Arrow layer
			else if (layer is EE_Vector2D)
			{
				EE_Vector2D layerrun1 = new EE_Vector2D(0);
				EE_Vector2D layerrun2 = new EE_Vector2D(1);

				layerrun1.UpdateSetting(layer);
				layerrun2.UpdateSetting(layer);
				layerrun2.Model = m_modelCompare;
				var comLayer = new CompositeVector(id);

				comLayer.UpdateSetting(layer);
				comLayer.IsUserChanged = true;
				comLayer.BaseLayer = layerrun1;
				comLayer.Type = LayerType.CompositeArrow;
				comLayer.Name = GetLayerName(layerrun1.Name, m_model.RunID, m_modelCompare.RunID);
				comLayer.IsSelectable = true;
				comLayer.IsEditable = false;
				comLayer.SameGrid = this.chkSameGrid.Checked;
				comLayer.SecondaryLayer = layerrun2;
				comLayer.Kind = m_kind;
				comLayer.Parameter = m_model.GetParameter(parId);

				if (IsValidLayer(this.m_profiles, comLayer))
				{
					return comLayer;
				}
			}
			return null;
		}

		/// <summary>
		/// Same composite construction as AddCompareModels, but it keeps the original layer's ID,
		/// skips the IsValidLayer check and replaces the caller's layer in place. A null layer is
		/// left unchanged.
		/// </summary>
		private void UpdateCompareModels(Parameters parId, ref EFDC_Layer layer)
		{
			if (layer != null && !(layer is EE_Vector2D))
			{
				EE_Surface layerrun1 = new EE_Surface(0);
				EE_Surface layerrun2 = new EE_Surface(1);

				layerrun1.UpdateSetting(layer);
				layerrun2.UpdateSetting(layer);
				layerrun2.Model = m_modelCompare;

				var comLayer = new CompositeLayer(layer.ID);

				comLayer.UpdateSetting(layer);
				comLayer.IsUserChanged = true;
				comLayer.BaseLayer = layerrun1;
				comLayer.Type = LayerType.Composite;
				comLayer.Name = GetLayerName(layerrun1.Name, m_model.RunID, m_modelCompare.RunID);
				comLayer.IsSelectable = true;
				comLayer.IsEditable = false;
				comLayer.SameGrid = this.chkSameGrid.Checked;
				comLayer.SecondaryLayer = layerrun2;
				comLayer.SecondaryLayer.Model = this.m_modelCompare;
				comLayer.Kind = m_kind;
				comLayer.Parameter = m_model.GetParameter(parId);

				layer = comLayer;
			}
			else if (layer is EE_Vector2D)
            {
				EE_Vector2D layerrun1 = new EE_Vector2D(0);
				EE_Vector2D layerrun2 = new EE_Vector2D(1);

				layerrun1.UpdateSetting(layer);
				layerrun2.UpdateSetting(layer);
				layerrun2.Model = m_modelCompare;

				var comLayer = new CompositeVector(layer.ID);

				comLayer.UpdateSetting(layer);
				comLayer.IsUserChanged = true;
				comLayer.BaseLayer = layerrun1;
				comLayer.Type = LayerType.CompositeArrow;
				// The vector name is built inline as the comparison run minus the base run. For
				// example, "Velocity" with runs A (base) and B (compare) gives "Velocity B minus
				// A".
				comLayer.Name = layer.Name + string.Format(" {0} minus {1}", this.m_modelCompare.RunID, this.m_model.RunID);
				comLayer.IsSelectable = true;
				comLayer.IsEditable = false;
				comLayer.SameGrid = this.chkSameGrid.Checked;
				comLayer.SecondaryLayer = layerrun2;
				comLayer.Kind = m_kind;
				comLayer.Parameter = m_model.GetParameter(parId);

				layer = comLayer;
			}
		}

		/// <summary>
		/// Maps the history-time controls to an option code: current position gives 0, recent gives
		/// 1, track gives 2, entire track to current gives 3. Only option 1 reads a duration,
		/// falling back to the incoming lentime when the text doesn't parse. If no control is
		/// checked, histimeopt keeps the caller's value.
		/// </summary>
		private void GetHisTimeOpts(ref int histimeopt, ref float lentime)
		{
			if (chkTimeCurrentPos.Checked)
			{
				histimeopt = 0;
				return;
			}
			if (this.rdbTimeRecent.Checked)
			{
				histimeopt = 1;
				lentime = Utilities.ParseFlt(this.txtTimeLength.Text, lentime);
			}
			else if (this.rdbTimeTrack.Checked)
			{
				histimeopt = 2;
			}
			else if (this.rdbTimeEntireTracktoCurrent.Checked)
			{
				histimeopt = 3;
			}
		}

		/// <summary>
		/// Inverse of GetHisTimeOpts: puts an option code and duration back into the controls. The
		/// duration box is disabled unless the code is 1. The radio buttons are enabled only for a
		/// non-zero code.
		/// </summary>
		private void SetHisTimeOpts(int histimeopt, float lentime)
		{
			grpLPTTime.Enabled = true;
			lblDuration.Enabled = false;
			this.txtTimeLength.Enabled = false;
			bool checktrue = histimeopt != 0;

			rdbTimeTrack.Enabled = checktrue;
			rdbTimeEntireTracktoCurrent.Enabled = checktrue;
			rdbTimeRecent.Enabled = checktrue;
			rdbTimeTrack.Enabled = checktrue;
			chkTimeCurrentPos.Checked = !checktrue;

			switch (histimeopt)
			{
				case 1:
					lblDuration.Enabled = true;
					txtTimeLength.Enabled = true;
					// The duration is shown with three decimals, e.g. 2.5 becomes "2.500".
					txtTimeLength.Text = lentime.ToString("F3");
					rdbTimeRecent.Checked = true;
					break;
				case 2:
					rdbTimeTrack.Checked = true;
					break;
				case 3:
					rdbTimeEntireTracktoCurrent.Checked = true;
					break;
				case 0:
					chkTimeCurrentPos.Checked = true;
					break;
				// An unknown code leaves the radios enabled with none selected and current
				// position unchecked.
				default:
					break;
			}
		}

		// Add Grid mask
		private void AddGridMask(object sender, EventArgs e)
		{
			// Adds a grid-mask profile to a 2D vertical plot, or upgrades an existing cell-mask
			// profile. A plain EFDC_Layer showing CellMask is replaced by a MaskLayer with a
			// 5-pixel dark-red block line; an existing MaskLayer is left as it is.
			if (m_model == null)
			{
				return;
			}
			if (!is2DVPlot) return;
            // m_par is left pointing at the cell-mask parameter after this handler runs.
            m_par = m_model.GetParameter(Parameters.CellMask);
			int lid = m_profiles.Count + 1;
			EFDC_Layer layer = new EFDC_Layer(lid, m_model, m_par);
			ChartProfile profile = null;
			bool pass = false;
			foreach (var p in m_profiles)
			{
				if (p.ViewLayer is EFDC_Layer && (p.ViewLayer as EFDC_Layer).Parameter.ID == Parameters.CellMask) // cell mask
				{
					if (!(p.ViewLayer is MaskLayer))
					{
						layer = new MaskLayer(lid, m_model);
						layer.Parameter = m_par;
						((MaskLayer)layer).BlockLine = new Pen(Color.DarkRed, 5);
						p.ViewLayer = layer;
					}
					// Add Grid mask to exsiting profile
					pass = true;
					break;
				}
			}
			// No cell-mask profile exists yet, so a new "Grid Mask" profile is appended.
			if (pass == false)
			{
				profile = new ChartProfile(m_chart, m_profiles.Count, m_model);
				layer = new MaskLayer(lid, m_model);
				layer.Name = "Grid Mask";
				layer.Parameter = m_par;
				((MaskLayer)layer).BlockLine = new Pen(Color.DarkRed, 5);

				profile.ViewLayer = layer;
				profile.Title = "Grid Mask";
				if (m_profiles != null)
				{
					m_profiles.Add(profile);
				}
			}
			BindlistParams();
			if (lstParam.SelectedItems != null)
			{
				lstParam.SelectedItems.Clear();
			}

			if (lstParam.Items.Count > 0)
			{
				lstParam.SelectedIndex = lstParam.Items.Count - 1; // Select the last item
			}
		}

		private void lstParam_SelectedIndexChanged(object sender, EventArgs e)
		{
			// bloading suppresses this handler while the list is being rebuilt, so rebinding
			// doesn't push stale settings into the controls.
			if (bloading)
			{
				return;
			}
			if (m_model == null || lstParam.SelectedItem == null)
			{
				return;
			}
			// An index beyond m_profiles leaves m_profile as it was.
			if (lstParam.SelectedIndex < m_profiles.Count)
			{
				m_profile = m_profiles[lstParam.SelectedIndex];
			}

            if (m_profile != null && m_profile.ViewLayer is EFDC_Layer && ((EFDC_Layer)m_profile.ViewLayer).Parameter != null)
			{
				m_layer = (EFDC_Layer)m_profile.ViewLayer;
				chkCompareModel.Checked = m_layer.Type == LayerType.Composite;
				List<object> datas = new List<object>();
				// Collects every model except the current one. The composite's secondary model is
				// then looked up by its position in that list to set cbxCompareModel; a model not
				// found gives -1.
				foreach (var p in m_manager.Models as List<object>)
				{
					if (p != m_model)
						datas.Add(p);

				}
				if (m_profile.ViewLayer is CompositeLayer)
				{
					cbxCompareModel.SelectedIndex = datas.IndexOf((m_profile.ViewLayer as CompositeLayer).SecondaryLayer.Model);
				}

                cbxGroups.SelectedValue = m_layer.Parameter.Group;
				cbxParameters.SelectedItem = (m_profile.ViewLayer as EFDC_Layer).Parameter;

				DisplayViewOption(m_layer.Parameter.ID);
				
				SetClassIdx(m_layer);

				// Layer indices apply only to 3D plots, and history-time options only to LPT-group
				// layers.
				if (!is2DVPlot)
				{
					SetLayerIdx(m_layer);
				}
                if (m_layer.Parameter.Group == ParameterGroup.LPT)
				{
					SetHisTimeOpts(m_layer.TimeOption, m_layer.TimeLen);
				}

				btnUpdate.Visible = true;

				chkIncludeIce.Checked = m_layer.UseIce;

				btnProperties.Visible = is2DVPlot;
				m_layer = (EFDC_Layer)m_profile.ViewLayer;
			}

			// SelPrf is recorded even when the selected profile has no EFDC_Layer to load.
			SelPrf = lstParam.SelectedIndex;
		}


		/// <summary>
		/// Reports whether the transect settings on the form differ from the ones last applied. The
		/// radio buttons are mapped to the same 0–3 codes btnOK_Click stores: file, fixed I, fixed
		/// J, selected cells.
		/// </summary>
		private bool CheckChangedProfile()
		{
			int LPOpt = 0;
			bool bchanged = false;

			if (rdbFile.Checked == true)
			{
				LPOpt = 0;
			}
			else if (rdbUseI.Checked == true)
			{
				LPOpt = 1;
			}
			else if (rdbUseJ.Checked == true)
			{
				LPOpt = 2;
			}
			else if (rdbSelectedCells.Checked == true)
			{
				LPOpt = 3;
			}

			bchanged = nudIJ.Value != m_IJin || LPOpt != m_LPOpt || txtDrape.Text != m_drapefile;

			// In selected-cells mode, the new cell list is compared with m_listCells by count and
			// then by cell ID position by position. Old [5,7] against new [5,8] returns true at
			// index 1; old [5,7] against new [5,7,9] is caught by the count check.
			if (bchanged == false && rdbSelectedCells.Checked == true && LPOpt == m_LPOpt)
			{
				var newcells = GetCells();
				bchanged = (newcells.Count != m_listCells.Count);

				for (int i = 0; i < newcells.Count; i++)
				{
					if (i < m_listCells.Count && newcells[i].ID != m_listCells[i].ID)
					{
						return true;
					}
				}
			}

			return bchanged;
		}


		private void btnOK_Click(object sender, EventArgs e)
		{
			this.ListCells = new List<Cell>();
			double maxRM = 0;
			// This must run before m_drapefile, m_IJin and m_LPOpt are overwritten below, since it
			// compares against their previous values.
			IsChangedProfile = CheckChangedProfile();

			// update drape line file
			m_drapefile = txtDrape.Text;
			m_model.DrapeFile = m_drapefile;

			// update selected row/column
            m_IJin = (int)nudIJ.Value;
			m_model.IJin = m_IJin;

			// If no mode button is checked, m_LPOpt keeps its previous value.
			if (rdbFile.Checked == true)
			{
				m_LPOpt = 0;
			}
			else if (rdbUseI.Checked == true)
			{
				m_LPOpt = 1;
			}
			else if (rdbUseJ.Checked == true)
			{
				m_LPOpt = 2;
			}
			else if (rdbSelectedCells.Checked == true)
			{
				m_LPOpt = 3;
			}
			m_model.LPOpt = m_LPOpt; // update LPOpt
			
			m_listCells = this.GetCells();
			m_chart.UpdateProfile(this.m_IJin, this.m_LPOpt);
			ChartProfile pf = null;

			// Selected-cells mode builds the transect from the picked cells; the other modes trace
			// it from the drape file or the fixed I/J, with m_listCells passed by reference. maxRM
			// receives the largest distance along the transect.
			if (this.m_LPOpt == 3)
			{
				pf = ChartProfile.Get_RMFromCells(this.m_model, this.m_chart, ref maxRM, m_listCells);
			}
			else
			{
				pf = ChartProfile.Get_RM(this, this.m_model, this.m_chart, txtDrape.Text, ref maxRM, ref m_listCells, false);
			}
			if (this.ListCells.Count <= 0)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show("There is no selected cells to plot. Please check the selected cell first.");
				// DialogResult.None keeps the form open so the user can fix the cell selection.
				this.DialogResult = DialogResult.None;
				return;
			}
			// An empty transect or a zero total distance returns before any profile is changed.
			if (pf == null || pf.CellProfiles.Count <= 0 || maxRM <= 0)
			{
				return;
			}
			List<CellProfile> cpfs = new List<CellProfile>();
			foreach (CellProfile cpf in pf.CellProfiles)
			{
				cpfs.Add(new CellProfile(cpf));
			}
			for (int i = 0; i < this.m_profiles.Count; i++)
			{
				this.m_profiles[i].CellProfiles.Clear();
				foreach (CellProfile cpf in cpfs)
				{
					// Each profile gets newly constructed CellProfile objects from the copy
					// constructor, so no two profiles hold the same instances.
					this.m_profiles[i].CellProfiles.Add(new CellProfile(cpf));
				}
				this.m_profiles[i].Drapedata = pf.Drapedata;
				this.m_profiles[i].IJin = this.IJin;
				this.m_profiles[i].LPOpt = this.m_LPOpt;
				((m_profiles[i].ViewLayer as EFDC_Layer)).ColorRamp = m_profiles[i].ColorRamp;
			}
			// The layer manager is rebuilt from scratch on every OK, holding only the profiles
			// whose view layer is a Layer.
			m_layers = new EFDCLayerManager(null);
			if (this.m_profiles != null && this.m_profiles.Count > 0)
			{
				foreach (ChartProfile pfs in m_profiles)
				{
					if (pfs.ViewLayer is Layer)
						m_layers.AddLayer(pfs.ViewLayer as Layer, true, true);
				}
			}
		}
		/// <summary>
		/// write profile to file (*.p2d)
		/// </summary>
		/// <param name="strFileName">str file name</param>
		/// <param name="profile">profile</param>
		public void WriteFileProfileP2D(string strFileName, ChartProfile profile)
		{
			Utilities.DeleteFile(strFileName);

			System.IO.StreamWriter sw = new System.IO.StreamWriter(strFileName);
			try
			{
				if (this.rdbUseI.Checked == true)
				{
                    sw.WriteLine("Fixed I = {0}", (int)nudIJ.Value);
				}
				else
				{
                    sw.WriteLine("Fixed J = {0}", (int)nudIJ.Value);
				}

				for (int i = 0; i < profile.CellProfiles.Count; i++)
				{
					CellProfile cpf = profile.CellProfiles[i];
					sw.WriteLine(" {0,14:F3} {1,14:F3} {2,12:F3} {3,14:F3} {4,5} {5,5} {6,5} ", cpf.x, cpf.y, cpf.Elev, cpf.RM, cpf.i, cpf.j, cpf.L);
				}
			}
			finally
			{
				sw.Close();
			}
		}
		/// <summary>
		/// write prfile to file(*.dat)
		/// </summary>
		/// <param name="strFileName">bame of file to write</param>
		/// <param name="profile">profile to write</param>
		public void WriteFileProfileDat(string strFileName, ChartProfile profile)
		{
			// Same layout as the .p2d writer, but the header starts with '*' and a column-name
			// line follows it.
			Utilities.DeleteFile(strFileName);
			System.IO.StreamWriter sw = new System.IO.StreamWriter(strFileName);
			try
			{
				if (this.rdbUseI.Checked == true)
				{
                    sw.WriteLine("*Fixed I = {0}", (int)nudIJ.Value);
				}
				else
				{
                    sw.WriteLine("*Fixed J = {0}", (int)nudIJ.Value);
				}
				sw.WriteLine(" {0,14} {1,16} {2,12} {3,14} {4,5} {5,5} {6,5}", "X", "Y", "BotEl", "Dist", "i", "j", "L");

				for (int i = 0; i < profile.CellProfiles.Count; i++)
				{
					CellProfile cpf = profile.CellProfiles[i];
					sw.WriteLine(" {0,14:F3} {1,14:F3} {2,10:F3} {3,14:F3} {4,5} {5,5} {6,5} ", cpf.x, cpf.y, cpf.Elev, cpf.RM, cpf.i, cpf.j, cpf.L);
				}
			}
			finally
			{
				sw.Close();
			}
		}
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog opens in the working folder for the model's analysis path, which is
				// null when there is no model. A chosen file's folder becomes the new working
				// folder.
				OpenFileDialog opendlg = new OpenFileDialog();
				opendlg.Title = "Open Drape Line File";
				opendlg.Filter = "Drape Line Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;" + "*.mif;*.kml;*.kmz;*.bln;*.bln;*.eel)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;" +
				   "*.mif;*.kml;*.bln;*.eel|All files|*.*";
				opendlg.FilterIndex = 1;
				opendlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(this.m_model?.AnalysisPath);
				if (opendlg.ShowDialog(this) == DialogResult.OK)
				{
					txtDrape.Text = opendlg.FileName;
					EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(opendlg.FileName));
				}
			}
			catch (System.Exception ex)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Selected indices are removed from highest to lowest, so earlier removals don't shift
			// the later ones. For a selection of [1,3], index 3 is removed before 1.
			foreach (int i in (from int x in lstParam.SelectedIndices select x).Reverse())
			{
				if (m_profiles != null && m_profiles.Count > 0 && i < m_profiles.Count)
				{
					m_profiles.RemoveAt(i);
				}
			}
			BindlistParams();
			isLoadLayout = false;
		}

        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_profiles.Clear();
            BindlistParams();
            isLoadLayout = false;
        }

        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Selected indices are copied first because rebinding the list clears the selection.
			var idxes = new int[this.lstParam.SelectedIndices.Count];
			for (int i = 0; i < idxes.Length; i++)
			{
				idxes[i] = this.lstParam.SelectedIndices[i];
			}
			for (int i = 0; i < idxes.Length; i++)
			{
				var cp = this.m_profiles[idxes[i]];
				this.m_profiles.Remove(cp);
				if (idxes[i] < 1)
				{
					// The top item wraps to the end. With 4 profiles and index 0 selected, removal
					// leaves 3, the index becomes 4, the item is inserted at 3, and it ends up
					// last.
					idxes[i] = this.m_profiles.Count + 1;
				}
				this.m_profiles.Insert(idxes[i] - 1, cp);
				idxes[i] = idxes[i] - 1;
			}
			this.BindlistParams();
			this.lstParam.ClearSelected();
			// MultiExtended lets the moved items be reselected together after BindlistParams.
			this.lstParam.SelectionMode = SelectionMode.MultiExtended;
			for (int i = 0; i < idxes.Length; i++)
			{
				this.lstParam.SelectedIndices.Add(idxes[i]);
			}
		}

		private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var idxes = new int[this.lstParam.SelectedIndices.Count];

			for (int i = 0; i < idxes.Length; i++)
			{
				idxes[i] = this.lstParam.SelectedIndices[i];
			}
			// Items are moved from the bottom of the selection upward.
			for (int i = idxes.Length - 1; i >= 0; i--)
			{
				var cp = this.m_profiles[idxes[i]];
				this.m_profiles.Remove(cp);
				if (idxes[i] >= m_profiles.Count)
				{
					// The last item wraps to the front. With 4 profiles and index 3 selected,
					// removal leaves 3, 3 >= 3 sets the index to -1, and the item is inserted at
					// 0. With index 1 selected, the item is inserted at 2.
					idxes[i] = -1;
				}
				this.m_profiles.Insert(idxes[i] + 1, cp);
				idxes[i] = idxes[i] + 1;
			}
			this.BindlistParams();
			this.lstParam.ClearSelected();
			this.lstParam.SelectionMode = SelectionMode.MultiExtended;

			for (int i = 0; i < idxes.Length; i++)
			{
				this.lstParam.SelectedIndices.Add(idxes[i]);
			}
		}

		private void btnProperties_Click(object sender, EventArgs e)
		{
			// Delegates to the Properties menu handler, so the button and the menu item behave the
			// same.
			propertiesToolStripMenuItem_Click(sender, e);
		}
	}
}
