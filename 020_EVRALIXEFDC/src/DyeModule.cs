/*
 * Manages the dye constituents of water-column transport: the class list, the initial-condition
 * array and the dye.inp header. Setting NDYE resizes the classes, then the layers, which also
 * resizes the model's module arrays, and then clears ICStats.
 */
using System.Collections.Generic;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
	public class DyeModule : WCTransportModule<DyeClass>
	{
		public float DYESTEPW;
		public float DYESTEPB;

		public int NDYE { get { return this.m_NC; } set { this.ResizeClasses(value); this.ResizeWCLayers(this.m_model.Grid.KC); this.ICStats = null; } }

		public DyeModule(Model model) : base(model, ConstituentType.Dye, model.NDYE)
		{
			this.FileIC = "dye.inp";
			this.FileBC = "dser.inp";
			this.m_prec = 4;
		}

		/// <summary>
		/// Trims from the end or appends classes numbered from Count + 1, so existing classes keep
		/// their ids. Every DSER series gets the new class count.
		/// </summary>
		public override void ResizeClasses(int NC)
		{
			this.m_NC = NC;
			if (this.Classes == null)
				this.Classes = new List<DyeClass>();
			while (this.Classes.Count > this.m_NC)
				this.Classes.RemoveAt(this.Classes.Count - 1);
			while (this.Classes.Count < this.m_NC)
				this.Classes.Add(new DyeClass(this.Classes.Count + 1));

			foreach (ConcentrationDataSeries series in this.m_model.DSER)
				series.ClassCnt = this.m_NC;
		}

		public void ResizeDyeArrays()
		{
			int LC = this.m_model.Grid.LC;
			int KC = this.m_model.Grid.KC;
			this.ResizeClasses(this.m_NC);
			// IC is sized [NC, LC, KC] from the current grid.
			EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref this.IC, m_NC, LC, KC);
		}

		public override void ResizeWCLayers(int kc)
		{
			base.ResizeWCLayers(kc);
			this.m_model.ResizeModuleArrays(this.m_NC, this.m_model.NSED, this.m_model.NSND, this.m_model.NTOX);
		}

		public override void InitializeHeaderArray()
		{
			this.header.Clear();
			this.header.Add("dye.inp", "");
		}
	}
}
