/*
 * Loads a Model's sediment settings into this dialog. SetControls copies values from the model
 * into working fields that the dialog edits, including the cloned class maxima, ITBM, NSICM,
 * INCORE, KB, NSED and NSND. It then calls SetValues_SEDZLJ to take the core list and rebuild the
 * sediment classes, and BindClassMax to show the class maxima in a grid. The isloading flag stays
 * raised for this setup and is cleared before the erosion-rate and resize handlers are run by
 * hand.
 */
namespace EVRALIX.EE
{
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using EVRALIX.Common;
	using EVRALIX.EFDC;
	using EVRALIX.Data.Components;
	using EVRALIX.Data.InputDataModels.Sediment;
	using EVRALIX.Common.Observables;
	using EVRALIX.Common.Repositories;
	using EVRALIX.Common.SystemHelpers;



	/// <summary>
	/// SEDZLJ sediment transport input dialog
	/// </summary>
	public partial class frmSEDZLJInput : EVRALIX.Common.frmBase
	{

		private SedzljCore m_core;
		private IList<SedzljCore> m_Cores;
		private EntityRepository<SedZLJClass> m_SedClasses;



		private TextBox txtMaxLayerThickness;
		private Label lblMaxLayerThickness;

		/// <summary>
		/// Recomputed on every read as NSED plus NSND, so NSED 3 and NSND 2 give 5.
		/// </summary>
		public int m_NSXD
		{
			get { return m_NSED + m_NSND; }
		}

		public frmSEDZLJInput(Form parent, Model model)
		{
			//Load all of the controls and dialog elements.
			InitializeComponent();
			EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

			this.m_parent = parent;

			SetControls(model);

		}

		private IList<SedzljCore> GetCores(IList<SedzljCore> cores)
		{
			// A null core list becomes an empty ObservableList, so callers can iterate it without
			// a null check.
			return cores == null ? new ObservableList<SedzljCore>() : cores;
		}

		public void SetValues_SEDZLJ(SedZLJModule sedzlj)
		{
			this.m_Cores = GetCores(sedzlj.ControlData?.Cores);
			this.LCORENO = sedzlj.LCORENO.DeepClone();

			// Builds new class objects with ids 0, 1, 2 and so on in source order, copying only
			// the listed properties from m_sed.Classes.
			m_SedClasses = new EntityRepository<SedZLJClass>();
			int id = 0;
			foreach (SedZLJClass sedCls1 in m_sed.Classes)
			{
				SedZLJClass sedCls2 = new SedZLJClass(id);
				sedCls2.EffectiveDiameter = sedCls1.EffectiveDiameter;
				sedCls2.Shears.TauCritical = sedCls1.Shears.TauCritical;
				sedCls2.Shears.TauCriticalResusp = sedCls1.Shears.TauCriticalResusp;
				sedCls2.SettlingSpeed = sedCls1.SettlingSpeed;
				sedCls2.WCLimit = sedCls1.WCLimit;
				sedCls2.Name = sedCls1.Name;
				m_SedClasses.Add(sedCls2);
				id++;
			}
		}

		private void SetControls(Model model)
		{
			// With no model, the dialog keeps its designer defaults and isloading is not touched.
			if (model == null)
				return;

			this.isloading = true;
			this.m_model = model;
			this.m_sed = this.m_model.SedimentModule;
			this.m_bed = this.m_model.SedimentBed;
			this.m_zlj = this.m_model.SedimentModule.SedZLJ;
			this.m_ClassMax = m_sed.ClassMax.DeepClone();  //this is what the GUI works with until applied
			this.m_NSEDFLUME = m_bed.NSEDFLUME;    //this is what the GUI works with until applied

			this.m_ITBM = m_zlj.ITBM;   //this is what the GUI works with until applied
			this.m_NSICM = m_zlj.NSICM;
			this.m_INCORE = m_zlj.INCORE;

			this.m_KB = model.KB;
			this.m_NSED = model.NSED;
			this.m_NSND = model.NSND;

			// Must come after m_sed and m_zlj are assigned, because SetValues_SEDZLJ reads
			// m_sed.Classes.
			SetValues_SEDZLJ(m_zlj);

			//update based on model
			txtNSXD.Text = m_NSED.ToString();
			txtKB.Text = m_KB.ToString();

			SetValues(); //sets most GUI values

			BindClassMax();

			tabSEDZLJ.SelectedIndex = 0;

			//erosion rate
			this.cbxFldERate.SelectedIndex = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate;

			this.isloading = false;
			cbxFldERate_SelectedIndexChanged(null, null);
			frmSEDZLJInput_Resize(null, null);
		}

		private void BindClassMax()
		{
			// Without class maxima, the grid is left unbound.
			if (this.m_ClassMax == null) return;
			DataTable dtable = new DataTable("gridSizes");
			dtable.Columns.Add("Class");
			dtable.Columns.Add("Max (μm)");

			DataRow dr = null;
			for (int i = 0; i < m_ClassMax.Length; i++)
			{
				dr = dtable.NewRow();
				// Class numbers start at 1, and "g7" keeps up to seven significant digits, so 62.5
				// shows as "62.5".
				dr[0] = (i + 1);
				dr[1] = this.m_ClassMax[i].ToString("g7");
				dtable.Rows.Add(dr);
			}

			this.gridSizes.DataSource = dtable;
			this.gridSizes.Columns[0].ReadOnly = true;
			this.gridSizes.Columns[0].Width = 50;
			this.gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.gridSizes.Columns[1].Width = 100;
			this.gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			// Sorting is turned off so that row order always matches class index.
			this.gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);

		}

	}
}
