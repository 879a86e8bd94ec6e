/*
 * Supplies root carbon per cell for display and editing, and through ShootCarbon the same for
 * shoot carbon. Initial values come from the RPEM module. A cell listed in IRPEM, not flagged -999
 * and no deeper than HRPEMIC takes either a uniform value or its own stored value, depending on
 * INITRPEM. GetValues reads saved output once past the first time step if that output is ready,
 * and otherwise falls back to the initial values. GetVerticallyAggregatedValues then masks the
 * result by water depth, and UpdateCellIC writes edits straight into the module's per-cell array.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.TreeView;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ModelArchive.EFDC;

namespace EVRALIX.EFDC.Parameter
{
	public class RootCarbon : Parameter
	{
		protected RPEMModule m_RPEM;

		public RootCarbon(Model model, EVRALIX.EFDC.Parameters parId)
			: base(model, parId)
		{
			Name = "Root";
			Desc = "Root Carbon";
			Abbr = "";
			m_editable = true;

			m_NC = 1;
			m_NK = 1;
			Group = EVRALIX.EFDC.Group.RPEM;
			Output = m_model.Results.OutputRPEM;
			// Cached once at construction, so GetIC uses the RPEM module that existed then, while
			// UpdateCellIC and the aggregation read m_model.WQModule.RPEM each time.
			m_RPEM = m_model.WQModule.RPEM;
			m_units = new Units[2] { new GramCarbonPerSquareMeter(), new GramCarbonPerSquareMeter() };
			m_3D = View3DType.BottomGradient;

			ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
		}

		public RootCarbon(Model model)
			: this(model, EVRALIX.EFDC.Parameters.RP_Root)
		{ }

		/// <summary>
		/// Cells absent from IRPEM stay NaN. The search stops at the first match, so duplicate ids
		/// in IRPEM change nothing.
		/// </summary>
		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

			float[][][] val = null;
			ArrayResize.Resize3D(ref val, m_NC, LC, m_NK);

			bool isValidCell = false;
			float depth = 0;
			for (int i = 0; i < LC; i++)
			{
				val[0][i][0] = float.NaN;

				for (int j = 0; j < m_RPEM.IRPEM.Length; j++)
				{ 
					// Compares IRPEM against the mapped cell id, not against the position i.
					if(((cellIdx == null) ? i : cellIdx[i]) == m_RPEM.IRPEM[j])
					{
						int cidx = (cellIdx == null) ? i : cellIdx[i];
						depth = m_model.Grid.Cells[cidx].Depth;
						// -999 marks a cell with no stored value; such cells, and cells deeper
						// than HRPEMIC, show NaN even when INITRPEM is 0.
						isValidCell = (m_RPEM.RP_Root[cidx] != -999) && (depth <= m_RPEM.HRPEMIC) ? true : false;
						
						// An INITRPEM of 0 gives all valid cells the one uniform value RPRO; any
						// other setting uses the per-cell array.
						float value = (m_RPEM.INITRPEM == 0)? m_RPEM.RPRO : m_RPEM.RP_Root[cidx];
						val[0][i][0] = isValidCell ? value : float.NaN;
						break;
					}
				}

			}
			return val;
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			float[][][] vals = null;
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

			timeIdx = GetTimeIdx(time, timeIdx);
			// A time index of 0 or below, or output that is not ready, falls back to initial
			// values.
			if (timeIdx > 0 && m_model.Results.IsOutputRPEMReady)
			{
				vals = m_out.ReadData(ID, timeIdx, cellIdx);
			}
			else
			{
				vals = GetIC(cellIdx);
			}
			return vals;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{
			float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
			if (depth == null) return null;

			float[][][] vals = GetValues(time, timeIdx, cellIdx);
			if (vals == null) return null;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			int cidx;
			float[][] v = new float[m_NC][];
			for (int i = 0; i < m_NC; i++)
			{
				v[i] = new float[LC];

				for (int lvl = 0; lvl < LC; lvl++)
				{
					cidx = (cellIdx == null) ? lvl : cellIdx[lvl];
					Cell c = m_model.Grid.Cells[cidx];

					// A cell shows its value when INITRPEM is nonzero, or when the current water
					// depth is below HRPEMIC. This test uses simulated water depth with a strict
					// comparison, while GetIC uses the cell's Depth with <=.
					v[i][lvl] = m_model.WQModule.RPEM.INITRPEM != 0 || (depth != null && depth[lvl] < m_model.WQModule.RPEM.HRPEMIC) ? vals[i][lvl][0] : float.NaN;
				}
			}
			return v;
		}

		public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
		{
			if (m_model.WQModule == null || m_model.WQModule.RPEM == null || cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;

			// Values below m_ValidMin are raised to it, so an edit never stores less than the
			// minimum.
			if (value < m_ValidMin)
				value = m_ValidMin;

			// The index is a grid cell id already checked against LC; out-of-range ids and a
			// missing module are ignored.
			m_model.WQModule.RPEM.RP_Root[cellIdx] = value;
		}
	}

	/// <summary>
	/// Works like RootCarbon but reads RP_Shoot and the uniform value RPSO, and writes edits to
	/// RP_Shoot.
	/// </summary>
	public class ShootCarbon : RootCarbon
	{
		public ShootCarbon(Model model)
			: base(model, EVRALIX.EFDC.Parameters.RP_Shoot)
		{
			Name = "Shoot";
			Desc = "Shoot Carbon";
			Abbr = "";
		}

		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			float[][][] val = null;
			ArrayResize.Resize3D(ref val, m_NC, LC, m_NK);
			bool isValidCell = false;
			float depth = 0;
			for (int i = 0; i < LC; i++)
			{
				val[0][i][0] = float.NaN;

				for (int j = 0; j < m_RPEM.IRPEM.Length; j++)
				{ 
					if(((cellIdx == null) ? i : cellIdx[i]) == m_RPEM.IRPEM[j])
					{
						int cidx = (cellIdx == null) ? i : cellIdx[i];
						depth = m_model.Grid.Cells[cidx].Depth;
						isValidCell = (m_RPEM.RP_Shoot[cidx] != -999) && (depth <= m_RPEM.HRPEMIC) ? true : false;

						float value = (m_RPEM.INITRPEM == 0)? m_RPEM.RPSO : m_RPEM.RP_Shoot[cidx];
						val[0][i][0] = isValidCell ? value : float.NaN;
						break;
					}
				}
			}
			return val;
		}

		public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
		{
			if (m_model.WQModule == null || m_model.WQModule.RPEM == null || cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;

			if (value < m_ValidMin)
				value = m_ValidMin;

			m_model.WQModule.RPEM.RP_Shoot[cellIdx] = value;
		}
	}
}
