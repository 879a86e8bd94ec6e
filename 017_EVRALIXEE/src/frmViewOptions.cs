/*
 * Dialog that lets the user set how a model result is drawn as a map layer: quantity group,
 * parameter, time step, layer or depth, and an optional comparison against another loaded model.
 * The constructor binds the group list for either the 3D or the 2DH view and prepares the compare
 * controls. Choosing a group rebinds the parameter list, which in turn refreshes the layer-option
 * controls, so each handler relies on m_group and m_par set by the one before it. Time steps are
 * loaded through backgroundWorker1, or through ApplyTimes when the worker is busy.
 * SetLayerControls fills the dialog from a copy of the selected layer and switches it to adding a
 * new layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Griding;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EE
{
	public partial class frmViewOpt : frmBase
	{
		/// <summary>
		/// Set only when the owner form is a 2D view; stays null otherwise.
		/// </summary>
		protected frmView2D m_view2D;
		/// <summary>
		/// Set only when isView3D is true; the constructor then casts the owner form to frmView3D.
		/// </summary>
		protected frmView3D m_view3D;
		protected Form m_parent;
		protected EFDC.ModelManager m_manager;
		protected EVRALIX.Controls.LayerControl m_control;
		protected EFDC.EFDCLayerManager m_layers;
		/// <summary>
		/// Time values of the current model, read once in the constructor; ApplyTimes maps m_time
		/// to an index in this array.
		/// </summary>
		protected double[] m_Times;
		/// <summary>
		/// Requested time; ApplyTimes looks for the nearest matching entry in m_Times within the
		/// manager's tolerance.
		/// </summary>
		protected double m_time;
		protected int m_timeIdx;
		/// <summary>
		/// True when the dialog edits an existing layer (button reads "Apply"), false when it adds
		/// one ("Add").
		/// </summary>
		protected bool m_update;
		protected EFDC.Model m_model;
		protected EFDC.Model m_modelCompare;
		protected Common.Enums.Group m_group;
		protected EFDC.Parameter.Parameter m_par;
		/// <summary>
		/// Way the compared models are combined; stays Sum unless the selected layer is a
		/// CompositeLayer or CompositeVector.
		/// </summary>
		private EFDC.ComposeType m_kind = EFDC.ComposeType.Sum;
		private bool m_isView3D;
		/// <summary>
		/// Cleared each time a new time load starts.
		/// </summary>
		private bool loadedTime;
		public double[] TimeArray;
		public EFDC_Layer Layer;
		private float maxPart1Width;

		private System.ComponentModel.IContainer components;
		private Label lblModels;
		private ComboBox cbxGroups;
		private Label label2;
		private WQCombo cbxParameters;
		private Label lblParameter;
		private GroupBox grpTime;
		private TextBox txtTime;
		private CheckBox chkFixedTime;
		private HScrollBar scrollbarTime;
		private GroupBox grpLayer;
		private TextBox txtFixedDepth;
		private ComboBox cbxLayerOpt;
		private Label label10;
		private CheckBox chkFixedLayer;
		private NumericUpDown nudLayer;
		private Label lblLayer;
		private Button btnApply;
		private GroupBox grpWeighting;
		private ComboBox cbxWeightingTime;
		private Label label12;
		private ComboBox cbxWeightingStation;
		private Label label5;
		private Button btnCancel;
		private GroupBox grpWaterByDepth;
		private TextBox textBox4;
		private Label label11;
		private CheckBox checkBox5;
		private GroupBox grpCellIndices;
		private NumericUpDown numSkipJ;
		private Label label4;
		private NumericUpDown numSkipI;
		private Label label1;
		private CheckBox chkShowS;
		private CheckBox chkShowE;
		private RadioButton rdCell_L;
		private RadioButton rdCell_IJ;
		private RadioButton rdCell_None;
		private GroupBox grpBCOptions;
		private TextBox textBox2;
		private TextBox textBox1;
		private Label label9;
		private Label label8;
		private CheckBox checkBox7;
		private GroupBox grpWaterLevel;
		private Label lblWaterLevel;
		private Button btnFirst;
		private Button btnLast;
		private ImageList imageList1;
		private GroupBox grpClass;
		private Label lblSed_Class;
		private CheckBox chkTotalClasses;
		private ComboBox cbxToxOpt;
		private Label lblToxOpt;
		private GroupBox groupDiagenesis;
		private Label lblDiagenesis;
		private ComboBox cbxDiagenesis;
		private GroupBox grpFluxTime;
		private Label label13;
		private TextBox txtFluxTime;
		private GroupBox grpLPTTime;
		private RadioButton rdbTimeCurrentPos;
		private RadioButton rdbTimeRecent;
		private RadioButton rdbTimeTrack;
		private RadioButton rdbTimeEntireTracktoCurrent;
		private TextBox txtTimeLength;
		private Label lblTimeLength;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private GroupBox grpGroup;
		private ComboBox cbxClass;
		private GroupBox grpDO;
		private RadioButton rdAnoxicVolume;
		private RadioButton rdStaturation;
		private RadioButton rdConcentration;
		private TextBox txtDOCutoff;
		private Label lblDOCutoff;
		private GroupBox grpIrrad;
		private Label label3;
		private TextBox txtIrradianceDepth;
		private CheckBox chkCompareModel;
		private ComboBox cbxCompareModel;
		private TextBox txtModel;
		private Label label6;
		private CheckBox chkSameGrid;
		private GroupBox grpBioOptions;
		private ComboBox cbxAlgClass;
		private ComboBox cbxWQUnitOpt;
		private Label lblWQUnitOpt;
		private Label lblAlgClass;
		private CheckBox chkTolPhyto;
		private CheckBox chkTolAttached;
		private GroupBox grpPropWashShipCount;
		private TextBox txtCriteria1;
		private ComboBox cbxCriteria1;
		private ComboBox cbxOperator1;
		private Label label7;
		private TextBox txtCriteria2;
		private ComboBox cbxCriteria2;
		private ComboBox cbxOperator2;
		private Label label15;
		private TextBox txtCriteria3;
		private ComboBox cbxCriteria3;
		private ComboBox cbxOperator3;
		private Label label16;
		private ComboBox cbxCompareOptions;
		private Label label17;
		private CheckBox chkTimeCurrentPos;
		private GroupBox grpIceOption;
		private CheckBox chkIncludeIce;

		/// <summary>
		/// Stores the context, binds the group list to 3D or 2DH quantity groups, and fills the
		/// compare list with every other model in the manager. Comparison is offered only when the
		/// manager holds more than one model, and the compare controls start disabled because the
		/// checkbox starts unchecked. In Add mode the time scrollbar and text box are disabled.
		/// </summary>
		public frmViewOpt(Form parent, EFDC.ModelManager manager, double time, EFDC.Model model, EVRALIX.Controls.LayerControl control, EFDC.EFDCLayerManager layers, bool update, bool isView3D = false)
		{
			InitializeComponent();

			Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			backgroundWorker1.Dispose();
			backgroundWorker1.DoWork += backgroundWorker1_DoWork;
			backgroundWorker1.ProgressChanged += backgroundWorker1_ProgressChanged;
			backgroundWorker1.WorkerReportsProgress = true;

			if (parent is frmView2D)
			{
				m_view2D = (frmView2D)parent;
			}
			m_isView3D = isView3D;
			if (isView3D)
			{
				m_view3D = (frmView3D)parent;
			}
			m_parent = parent;
			m_manager = manager;
			m_control = control;
			m_layers = layers;
			m_update = update;
			m_model = model;
			m_time = time;
			m_Times = m_manager.GetTimes(model);

			txtModel.Text = m_model.RunID;
			var dic = isView3D ? m_model.Parameters.QuantityGroups3D() : m_model.Parameters.QuantityGroups2DH();
			cbxGroups.DataSource = new BindingSource(dic, null);
			cbxGroups.DisplayMember = "Value";
			cbxGroups.ValueMember = "Key";

			List<Object> modelCompares = new List<Object>();
			// Models are compared by reference, so only the exact model being viewed is left out
			// of the compare list.
			foreach (EFDC.Model otherModel in m_manager.Models)
			{
				if (otherModel != model)
				{
					modelCompares.Add(otherModel);                    
				}
			}
			if (m_control.SelectedLayer is EFDC.CompositeLayer)
			{
				EFDC.CompositeLayer comLayer = m_control.SelectedLayer as EFDC.CompositeLayer;
				m_kind = comLayer.Kind;
			}
			else if (m_control.SelectedLayer is EFDC.CompositeVector)
			{
				EFDC.CompositeVector comVec = m_control.SelectedLayer as EFDC.CompositeVector;
				m_kind = comVec.Kind;
			}
			cbxCompareModel.DataSource = modelCompares;
			this.chkCompareModel.Checked = false;
			chkCompareModel.Enabled = m_manager.Models.Count > 1 ? true : false;
			cbxCompareModel.Enabled = chkCompareModel.Checked;
			cbxCompareOptions.Enabled = chkCompareModel.Checked;
			cbxCompareOptions.DataSource = EVRALIX.Common.Utilities.GetDescriptionOfType(typeof(EFDC.ComposeType));
			// SelectedIndex is set to the enum's integer value, so it picks the matching entry
			// only where the description list follows the enum order. An out-of-range index is
			// swallowed here, and the combo keeps its current selection.
			try
			{
				cbxCompareOptions.SelectedIndex = (int)m_kind;
			}
			catch
			{
			}
			btnApply.Text = m_update ? "Apply" : "Add";

			if (!m_update)
			{
				scrollbarTime.Enabled = false;
				txtTime.Enabled = false;
			}
			// Same-grid is checked by default but stays disabled until comparison is switched on.
			chkSameGrid.Checked = true;
			chkSameGrid.Enabled = chkCompareModel.Checked;
			txtFluxTime.Text = m_model.Timing.TBEGIN.ToString();
			// All three criteria and operator combos start at their first entry.
			cbxCriteria1.SelectedIndex = 0;
			cbxOperator1.SelectedIndex = 0;
			cbxCriteria2.SelectedIndex = 0;
			cbxOperator2.SelectedIndex = 0;
			cbxCriteria3.SelectedIndex = 0;
			cbxOperator3.SelectedIndex = 0;

		}

		void BindPropWashShipCount()
		{
		}

		/// <summary>
		/// Builds a new layer with id Layers.Count + 1, copies the selected layer's settings into
		/// it, and shows them, so edits apply to a copy and the dialog switches to Add mode. The
		/// type checks run in order and the first match wins. The EFDC_Layer branch is reached only
		/// when none of the earlier types match.
		/// </summary>
		public void SetLayerControls()
		{
			if (m_control != null)
			{
				int iLayer = m_control.LayerIndex;
				m_update = false;
				btnApply.Text = "Add";

				if (m_control.SelectedLayer is EFDC.LPTLayer)
				{
					EFDC.LPTLayer lyr = new EFDC.LPTLayer(m_layers.Layers.Count + 1, m_model);
					lyr.UpdateSetting((EFDC.LPTLayer)m_control.SelectedLayer);
					// Model is set after UpdateSetting so the copy is tied to this dialog's model.
					lyr.Model = m_model;
					SetControls(lyr);
				}
				else if (m_control.SelectedLayer is EFDC.EE_Surface)
				{
					EFDC.EE_Surface lyr = new EFDC.EE_Surface(m_layers.Layers.Count + 1);
					lyr.UpdateSetting((EFDC.EE_Surface)m_control.SelectedLayer);
					SetControls(lyr);

					// The compare checkbox is ticked only when the selected surface is also a
					// CompositeLayer.
					if (m_control.SelectedLayer is EFDC.CompositeLayer)
					{
						chkCompareModel.Checked = true;
					}
				}
				else if (m_control.SelectedLayer is EFDC.EE_Vector2D)
				{
					EFDC.EE_Vector2D lyr = new EFDC.EE_Vector2D(m_layers.Layers.Count + 1);
					lyr.UpdateSetting((EFDC.EE_Vector2D)m_control.SelectedLayer);
					SetControls(lyr);
				}
				else if (m_control.SelectedLayer is Common.Griding.CVL_Grid)
				{
				}
				else if (m_control.SelectedLayer is EFDC.EE_CellIndices)
					{
					// Cell-index layers are shown through their own radio buttons, skip counts and
					// side flags rather than SetControls. The display mode maps IJ to rdCell_IJ,
					// Linear to rdCell_L and any other value to rdCell_None.
					EFDC.Parameter.GridCellIndices parGrid = new EFDC.Parameter.GridCellIndices(m_model);
					EFDC.EE_CellIndices lyr = new EFDC.EE_CellIndices(m_layers.Layers.Count + 1, m_model.Grid, parGrid);
					lyr.UpdateSetting((EFDC.EE_CellIndices)m_control.SelectedLayer);
					SelectedIndex_cbxItemPrimary(lyr.Parameter);
					if (lyr.DisplayMode == EFDC.CellIndices.IJ)
					{
						rdCell_IJ.Checked = true;
					}
					else if (lyr.DisplayMode == EFDC.CellIndices.Linear)
					{
						rdCell_L.Checked = true;
					}
					else
					{
						rdCell_None.Checked = true;
					}
					numSkipI.Value = lyr.SkipI;
					numSkipJ.Value = lyr.SkipJ;
					chkShowE.Checked = lyr.ShowEast;
					chkShowS.Checked = lyr.ShowSouth;
				}
				else if (m_control.SelectedLayer is EFDC_Layer)
				{
					EFDC_Layer lyr = new EFDC_Layer(m_layers.Layers.Count + 1);
					lyr.UpdateSetting((EFDC_Layer)m_control.SelectedLayer);
					SetControls(lyr);
				}
			}
		}

		private void frm_ViewOpt_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Rebinds the parameter list for the chosen group: the OUTPUT group lists the model's
		/// output array, and other groups list the quantities for the current view type. It then
		/// restarts the time load. With no group selected, the parameter list is cleared.
		/// </summary>
		private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxGroups.SelectedItem != null)
			{
				Cursor = Cursors.WaitCursor;
				m_group = GetSelectedGroup();
				BindLayerOption(m_group);
				if (m_group == EFDC.Group.OUTPUT)
				{
					cbxParameters.DataSource = m_model.Results.OutputArray.ListArray;
				}
				else
				{
					List<EFDC.Parameter.Parameter> list = m_model.Parameters.GetQuatities(m_group, m_isView3D ? EFDC.Parameter.Parameter.VIEW_3D : EFDC.Parameter.Parameter.VIEW_2DH, false, false, false);
					cbxParameters.DataSource = list;

					// Picks a default parameter for some groups. FindIndex returns -1 when the
					// parameter is absent, which leaves no item selected. For other groups the
					// current index is kept.
					switch (m_group)
					{
						case EFDC.Group.METALS: cbxParameters.SelectedIndex = list.FindIndex(a => a.ID == EFDC.Parameters.Ag); break;
						case EFDC.Group.BENTHIC: cbxParameters.SelectedIndex = list.FindIndex(a => a.ID == EFDC.Parameters.BPB); break;
						case EFDC.Group.TOXICS: cbxParameters.SelectedIndex = list.FindIndex(a => a.ID == EFDC.Parameters.TAM1); break;
						case EFDC.Group.WATERQUAL:
							cbxParameters.SelectedIndex = list.FindIndex(a => (int)a.ID == (int)EFDC.Parameters.CHC1); break;
						default: cbxParameters.SelectedIndex = cbxParameters.SelectedIndex; break;
					}
					// Called directly so the parameter view options and layer controls refresh
					// even when the assignment above does not change the selection.
					cbxParameters_SelectedIndexChanged(sender, e);
				}

				m_par = GetSelectedParameter();

				//Get the Time Possibilities. This is called up ried for some groups.
				grpTime.Enabled = false;
				// When the worker is already busy, the times are applied right away from m_Times
				// instead.
				loadedTime = false;
				if (!backgroundWorker1.IsBusy)
				{
					backgroundWorker1.RunWorkerAsync();
				}
				else
				{
					ApplyTimes();
				}

				Cursor = Cursors.Default;
			}
			else
			{
				cbxParameters.DataSource = null;
			}

			cbxParameters.GetAbbrWidth(m_group == EFDC.Group.METALS);
		}

		private void GetTimes(Common.Enums.Parameters parId)
		{
		}

		/// <summary>
		/// Finds the index of m_time in m_Times and sets the scrollbar to it. Example: m_Times =
		/// {0, 0.5, 1.0} with m_time = 0.5 gives index 1, a scrollbar range of 0 to 2 and the text
		/// "0.5000". When no valid index is found, grpTime stays disabled.
		/// </summary>
		private void ApplyTimes()
		{
			m_timeIdx = m_model.Results.FindTime(m_Times, m_time, m_model.Manager.TimeArray.Tolerance);
			if (m_Times != null && m_timeIdx >= 0 && m_timeIdx < m_Times.Length)
			{
				scrollbarTime.Minimum = 0;
				scrollbarTime.Maximum = m_Times.Length - 1;
				scrollbarTime.Value = m_timeIdx;
				txtTime.Text = m_Times[m_timeIdx].ToString("F4");
				grpTime.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the view options for the chosen parameter, then refreshes the layer controls. A
		/// null parameter stops here before either step. Only the LPT group reloads the times on
		/// each parameter change.
		/// </summary>
		private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_par = (EFDC.Parameter.Parameter)GetSelectedParameter();
			if (m_par == null) return;
			DisplayViewOption(m_par);

			if (m_group == Common.Enums.Group.LPT)
			{
				Cursor = Cursors.WaitCursor;
				//Get the Time Possibilities. This is called up ried for some groups.
				grpTime.Enabled = false;
				loadedTime = false;
				if (!backgroundWorker1.IsBusy)
				{
					backgroundWorker1.RunWorkerAsync();
				}
				else
				{
					ApplyTimes();
				}

				Cursor = Cursors.Default;
			}

			cbxLayerOpt_SelectedIndexChanged(sender, e);
		}

		
		/// <summary>
		/// First hides the layer number, label and depth box, then shows the one input the selected
		/// option needs. The number box is used for Layer. The depth text box is shared by Depth,
		/// Elevation and Thickness, with only the label text changing. SEDIMENTS accepts only bed
		/// options, the listed water-column groups accept either water-column or bed options, and
		/// any other group leaves all three hidden.
		/// </summary>
		private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
		{
			nudLayer.Visible = false;
			lblLayer.Visible = false;
			txtFixedDepth.Visible = false;

			switch (m_group)
			{
				case Common.Enums.Group.SEDIMENTS:
					if (cbxLayerOpt.SelectedValue is EFDC.BedOption)
					{
						EFDC.BedOption wcop = (EFDC.BedOption)cbxLayerOpt.SelectedValue;
						if (wcop == EFDC.BedOption.Layer)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Layer:";
							nudLayer.Visible = true;
						}
						else if (wcop == EFDC.BedOption.Depth)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Depth (m):";
							txtFixedDepth.Visible = true;
						}
						else if (wcop == EFDC.BedOption.Thickness || wcop == EFDC.BedOption.PorevolumThickness)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Thickness (m):";
							txtFixedDepth.Visible = true;
						}
					}
					break;
				case Common.Enums.Group.WATERQUAL:
				case Common.Enums.Group.DYE:
				case Common.Enums.Group.WATER_VEL:
				case Common.Enums.Group.METALS:
				case Common.Enums.Group.EUTROPHICATION:
				case Common.Enums.Group.PHYSCHEM:
				case Common.Enums.Group.ZOOPLANCTON:
				case Common.Enums.Group.OUTPUT:
					if (cbxLayerOpt.SelectedValue is EFDC.WCOption)
					{
						EFDC.WCOption wcop = (EFDC.WCOption)cbxLayerOpt.SelectedValue;
						if (wcop == EFDC.WCOption.Layer)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Layer:";
							nudLayer.Visible = true;
						}
						else if (wcop == EFDC.WCOption.Depth)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Depth (m):";
							txtFixedDepth.Visible = true;
						}
						else if (wcop == EFDC.WCOption.Elevation)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Elevation (m):";
							txtFixedDepth.Visible = true;
						}
					}
					else if (cbxLayerOpt.SelectedValue is EFDC.BedOption)
					{
						EFDC.BedOption wcop = (EFDC.BedOption)cbxLayerOpt.SelectedValue;
						if (wcop == EFDC.BedOption.Layer)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Layer:";
							nudLayer.Visible = true;
						}
						else if (wcop == EFDC.BedOption.Depth)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Depth (m):";
							txtFixedDepth.Visible = true;
						}
						else if (wcop == EFDC.BedOption.Thickness || wcop==EFDC.BedOption.PorevolumThickness)
						{
							lblLayer.Visible = true;
							lblLayer.Text = "Thickness (m):";
							txtFixedDepth.Visible = true;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Returns the ice checkbox state only when the model has ice turned on and the parameter
		/// is WL or WD; in every other case it returns false. m_par must already be set.
		/// </summary>
		private bool InclueIceInWS()
		{
			bool include = false;
			if (m_model.IsIceOn)
			{
				if (m_par.ID == Common.Enums.Parameters.WL || m_par.ID == Common.Enums.Parameters.WD)
				{
					include = chkIncludeIce.Checked;
				}
			}
			return include;
		}

		/// <summary>
		/// Copies the layer's UseIce flag into the checkbox under the same ice and WL/WD
		/// conditions; otherwise the checkbox keeps its current state.
		/// </summary>
		private void InclueIceInWS(EFDC_Layer layer)
		{
			if (m_model.IsIceOn)
			{
				if (m_par.ID == Common.Enums.Parameters.WL || m_par.ID == Common.Enums.Parameters.WD)
				{
					chkIncludeIce.Checked = layer.UseIce;
				}
			}
		}
	}
}
