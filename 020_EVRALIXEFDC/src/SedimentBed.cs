/*
 * Builds and maintains the initial-condition sediment bed for each cell and layer: thickness,
 * porosity, void ratio, wet density, and per-class mass and fraction. The arrays live on the
 * model's sediment module, reached through m_sed; this class mostly reads and rewrites them. The
 * constructor sizes the arrays through ResizeArrays. CreateSedimentBeds, GenerateBeds and
 * GenerateUniformBed fill them from uniform layer data, from stored inputs or from class
 * constants. UpdateLayerThickness, UpdateSedimentBeds and CleanSedimentBeds recompute derived
 * values, and the fill and clean methods end by calling SetTopLayer to refresh TopLayerIC.
 * GetBedD50 and GetBedDelta return per-cell values for a cell list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.Modules;
using System.Text.Json.Serialization;
using EVRALIX.Data.Components;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Keeps the uniform layer inputs (LayerData) and a per-cell BedMap. Every other bed value it
	/// touches is an array owned by the sediment module.
	/// </summary>
	public class SedimentBed
	{
		#region Public variables

		protected string ErrorMessage = "";

		public int Precision = 5;

		#endregion

		/// <summary>
		/// m_sed is cached from m_model.SedimentModule in the constructor and in GenerateBeds.
		/// GenerateUniformBed replaces m_model but leaves m_sed as it was.
		/// </summary>
		protected Model m_model;
		protected SedimentModule m_sed;

		/// <summary>
		/// These are the cell and layer counts last set by ResizeArrays or GenerateBeds.
		/// MassByCell, FracByCell and GetAllClassesMass size their output from them, not from the
		/// live model counts.
		/// </summary>
		protected int m_LC;
		protected int m_KB;


		#region SedzljInputs
		/// <summary>
		/// Sedzlj integration time step in seconds(SEDLIMTIME in SEDZLJ)
		/// </summary>
		public int ISEDDT = 1;

		/// <summary>
		/// Has no storage of its own and reads and writes the sediment module's option, so m_model
		/// must be set before it is used.
		/// </summary>
		public int NSEDFLUME
		{
			set { m_model.SedimentModule.SedZljOption = value; }
			get { return m_model.SedimentModule.SedZljOption; }
		}
		public bool bSEDFLUME = true;

		public int[] BedMap;

		public double MorphD;
		#endregion

		#region BedComposition

		/// <summary> 
		/// NBEPAIR - Controls the vertical distribution of cohesive (clay and silt) 
		/// and non-cohesive (sand) particles. 
		/// </summary>
		public int NBEPAIR;

		/// <summary>
		/// MaximumNumber of layers: Max value
		/// </summary>
		public int MaxUniformLayers;
		/// <summary>
		/// Uniform layer data, one entry per bed layer
		/// </summary>
		public BedLayer[] LayerData;
		#endregion

		public float MinDepthApply;

		public double MinSurfThickness;

		public double MinThickness;

		/// <summary>
		/// Dictionary that holds the header info from the ics file.
		/// </summary>
		public Dictionary<string, string> header = new Dictionary<string, string>();
		/// <summary>
		/// Number of initial layer, the parameter used in 9.6 ssc version of SedzlJ
		/// </summary>
		public int NumberOfInitialLayer = 1; // this is the only layer suppoted at present.

		#region Constructors

		/// <summary>
		/// m_sed must be assigned before ResizeArrays, because that method calls
		/// m_sed.ActiveStrategy.
		/// </summary>
		public SedimentBed(Model model)
		{
			m_model = model;
			m_sed = m_model.SedimentModule;

			//initialize the arrays.
			ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
		}
		#endregion

		/// <summary>
		/// Update BedMap
		/// </summary>
		public virtual void UpdateCellIndices()
		{
			// BedMap is passed by ref so the grid can hand back a replaced array after its cells
			// change.
			m_model.Grid.UpdateCellArray(ref BedMap, 0);
		}

		/// <summary>
		/// IF isCellArrayModified - Set all values to zero-based because the cells were removed
		/// This needs to be called any time there is grid manipulation
		/// </summary>
		public void Initialize_BedMap()
		{
			//Incremental change
			if (m_model != null && m_model.Grid != null && m_model.Grid.LC > 0)
			{
				// Allocates a fresh array instead of resizing, so any earlier BedMap values are
				// lost. When there is no grid or LC is 0, BedMap is left unchanged.
				BedMap = new int[m_model.Grid.LC];
				for (int i = 0; i < m_model.Grid.LC; ++i)
				{
					BedMap[i] = 1;
				}
			}
		}

		/// <summary>
		/// The order matters. The counts are stored first for later helpers, then BedMap, the
		/// strategy's IC arrays and LayerData are resized to the same cell, layer and class counts.
		/// </summary>
		public void ResizeArrays(int newLC, int newKB, int NSXD)
		{
			m_LC = newLC;
			m_KB = newKB;

			ArrayResize.Resize1D(ref BedMap, newLC);

			m_sed.ActiveStrategy.ResizeBedICArrays(newLC, newKB, NSXD);
			ResizeUniformLayerArrays(ref LayerData, newKB, NSXD);
		}
		/// <summary>
		/// Handles three cases: no array yet, so newKB fresh layers are created; a different layer
		/// count; or the same count with only the class count changed. For example, growing from 3
		/// to 5 layers keeps layers 0–2 and adds new layers 3–4. Shrinking from 5 to 3 drops layers
		/// 3–4.
		/// </summary>
		public static void ResizeUniformLayerArrays(ref BedLayer[] LayerData, int newKB, int NSXD)
		{
			//initial creation and resizing
			if (LayerData == null)
			{
				LayerData = new BedLayer[newKB];
				for (int i = 0; i < newKB; i++)
				{
					LayerData[i] = new BedLayer(NSXD);
				}
			}
			else if (LayerData.Length != newKB)
			{
				int originalLength = LayerData.Length;
				var newLayerData = new BedLayer[newKB];

				//keep current data if we can
				for (int i = 0; i < originalLength && i < newKB; i++)
				{
					// Null entries are replaced so later code can always index MassFrac.
					newLayerData[i] = LayerData[i] ?? new BedLayer(NSXD);

					// Ensure each BedLayer has correct NSXD
					if (newLayerData[i].MassFrac.Length != NSXD)
					{
						newLayerData[i].ResizeArrays(NSXD);
					}
				}

				// Initialize any new layers beyond original length
				for (int i = originalLength; i < newKB; i++)
				{
					newLayerData[i] = new BedLayer(NSXD);
				}

				LayerData = newLayerData;
			}
			//Each layer has NSXD values. Resize if NSXD changes
			else
			{
				// The layer count matches, so only each layer's class arrays are adjusted in
				// place.
				foreach (var layer in LayerData)
				{
					if (layer.MassFrac.Length != NSXD)
					{
						layer.ResizeArrays(NSXD);
					}
				}
			}
		}

		/// <summary>
		/// Method to calculate bed d50 within current cell arrays.
		/// </summary>
		/// <param name="topLayer">For each cell, the layer that is the top layer.</param>
		/// <param name="thickness">The thickness array of certain type</param>
		/// <param name="fraction">The fraction array of certain type</param>
		/// <param name="lyrIdx">Indicates, where to apply the method. 0: Total depth; -2: Top layer; >0: Specific layer</param>
		/// <param name="cellIdx">Sample cell list. For example, only calculate for first 10 cells. If null, LC cells shall be calculated. </param>
		/// <returns>Array with for each cell d50 [m] </returns>
		public float[] GetBedD50(int[] topLayer, float[][] thickness, float[][][] fraction, int lyrIdx, int[] cellIdx = null)
		{
			// The result is a thickness-weighted mean of each layer's fraction-weighted class
			// diameter. Example: diameters 0.0001 and 0.001 with lyrIdx 0. Layer A has fractions
			// 0.5/0.5 and thickness 0.2, so its mean is 0.00055. Layer B has fractions 1/0 and
			// thickness 0.1, so its mean is 0.0001. The sum is 0.00012 over a thickness of 0.3,
			// giving 0.0004.
			int start = 0, end = 0, cellNo;
			double totalL;
			double udmean, udsum;
			try
			{
				// With cellIdx given, thickness, fraction and topLayer are still indexed by
				// position in the list (c = 0..cellNo-1). Callers must pass arrays in that same
				// order.
				cellNo = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
				float[] retVal = new float[cellNo];
				int ns = m_model.NSED + m_model.NSND;

				// One class returns its diameter for every cell, and zero classes return 0. When
				// cellNo is 0, writing retVal[0] throws, and the catch returns null.
				if (ns <= 1)
				{
					retVal[0] = ns == 1 ? (float)m_sed.Classes[0].EffectiveDiameter : (float)0.0;
					for (int cel = 1; cel < cellNo; cel++)
					{
						retVal[cel] = retVal[0];
					}
					return retVal;
				}
				double[] diameter = new double[ns];
				if (m_sed.IsSedZLJ)
				{
					// Any non-positive diameter is overwritten with 10.0 on the class itself, so
					// this getter changes the sediment classes.
					for (int l = 0; l < ns; l++)
					{
						if (m_sed.Classes[l].EffectiveDiameter <= 0)
						{
							m_sed.Classes[l].EffectiveDiameter = 10.0;
						}
						diameter[l] = m_sed.Classes[l].EffectiveDiameter;
					}
				}
				else
				{
					for (int l = 0; l < ns; l++)
					{
						if (m_sed.Classes[l].EffectiveDiameter <= 0)
						{
							m_sed.Classes[l].EffectiveDiameter = 10.0;
						}
						diameter[l] = m_sed.Classes[l].EffectiveDiameter;
					}
				}

				for (int c = 0; c < cellNo; c++)
				{
					// lyrIdx 0 spans all KB layers. lyrIdx -2 uses the cell's one-based top layer,
					// and a positive value is a one-based layer. Any other value leaves start and
					// end at 0, an empty range, so every cell gets 0.
					if (lyrIdx == 0)
					{
						start = 0;
						end = m_model.KB;
					}
					else if (lyrIdx == -2)
					{
						start = topLayer[c] - 1;
						end = start + 1;
					}
					else if (lyrIdx > 0)
					{
						start = lyrIdx - 1;
						end = start + 1;
					}

					totalL = 0;
					udsum = 0;
					for (int k = start; k < end; k++)
					{
						udmean = 0;
						for (int l = 0; l < ns; l++)
							udmean += fraction[l][c][k] * diameter[l];

						totalL += thickness[c][k];
						udsum += udmean * thickness[c][k];
					}
					// Zero total thickness gives 0, and a negative total gives NaN.
					if (totalL > 0)
						retVal[c] = (float)(udsum / totalL);
					else if (totalL == 0)
						retVal[c] = (float)0.0;
					else
						retVal[c] = float.NaN;
				}
				return retVal;
			}
			catch (Exception ex)
			{
				LimitedLogger.Log($"{Constants.ErrorPrefix}Failed to get Bed d50. {ex.Message}");
				return null;
			}
		}
		/// <summary>
		/// Gets the bottom elevation based either on SedZLJ bed elevation or ISEDINT = 0 Calculation
		/// </summary>
		/// <param name="time"></param>
		/// <param name="timeIdx"></param>
		/// <param name="cellIdx">Sample cell list. For example, only calculate for first 10 cells. If null, LC cells shall be calculated. </param>
		/// <param name="thick"></param>
		/// <param name="topLayer"></param>
		/// <returns></returns>
		public float[] GetBedDelta(double time, int timeIdx, int[] cellIdx, float[] thick, int[] topLayer)
		{
			int cellNo;
			// With morphology on, the change is the result bottom elevation at this time minus the
			// cell's BELV. tmp is indexed by list position and Cells by the real cell index.
			if (m_model.IsMorphologyOn)
			{
				cellNo = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
				float[] retVal = new float[cellNo];
				float[] tmp = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
				for (int cell = 0; cell < cellNo; cell++)
				{
					int c = cellIdx == null ? cell : cellIdx[cell];
					retVal[cell] = tmp[cell] - m_model.Grid.Cells[c].BELV;
				}
				return retVal;
			}
			else
			{
				// -----------------ICs Only! -----------------
				float[][][] massIC = new float[1][][];
				// Without morphology, the caller's thickness is compared with the aggregate of
				// ThicknessIC. Example: thick 0.55 against an IC thickness of 0.5 gives 0.05. If
				// either array is null, the result is all zeros.
				massIC[0] = m_sed.ThicknessIC;

				float[] IC_thick = VerticalAggregation.AggregationBed(m_model, -3, topLayer, massIC[0], massIC[0], cellIdx);

				cellNo = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
				float[] retVal = new float[cellNo];
				if (thick != null & IC_thick != null)
				{
					for (int cell = 0; cell < cellNo; cell++)
					{
						retVal[cell] = thick[cell] - IC_thick[cell];
					}
				}
				return retVal;
			}
		}
		/// <summary>
		/// Returns [NSXD][m_KB+1], and the extra last column stays 0. An index at or beyond LC
		/// returns null; cellIdx must not be negative.
		/// </summary>
		public float[][] MassByCell(int cellIdx)
		{
			//Array[NSXD][KB+1] 
			float[][] retVal = null;
			if (cellIdx >= m_model.Grid.LC) return null;
			int ns = m_model.NSXD;
			ArrayResize.Resize2D(ref retVal, ns, m_KB + 1);
			for (int s = 0; s < ns; s++)
				for (int k = 0; k < m_KB; k++)
				{
					retVal[s][k] = m_sed.MassIC[s][cellIdx][k];
				}
			return retVal;
		}

		/// <summary>
		/// Gets all "FractionIC" for a given cell, organized on sediment class and layer (easier to summarize)
		/// </summary>
		/// <param name="cellIdx">Which cell we are interested in.</param>
		/// <returns>Calculated cells position by [class] and [layer]</returns>
		public float[][] FracByCell(int cellIdx)
		{
			//Array[NSXD][KB] 
			float[][] retVal = null;
			// Same guard as MassByCell, but the output has exactly m_KB layer columns.
			if (cellIdx >= m_model.Grid.LC) return null;
			int ns = m_model.NSXD;
			ArrayResize.Resize2D(ref retVal, ns, m_KB);
			for (int s = 0; s < ns; s++)
				for (int k = 0; k < m_KB; k++)
				{
					retVal[s][k] = m_sed.FractionIC[s][cellIdx][k];
				}
			return retVal;
		}

		/// <summary>
		/// Stores a one-based top-layer index in TopLayerIC. SedZLJ scans up from index 0 and takes
		/// the first non-empty layer; other models scan down from KB-1 and take the highest
		/// non-empty one. Example with KB 3 and thicknesses [0, 0.2, 0.5]: SedZLJ gives 2 and the
		/// other models give 3. An empty column gives KB under SedZLJ and 1 otherwise. Nothing is
		/// written when KB is 0.
		/// </summary>
		public void SetTopLayer(int[] cellIdx = null)
		{
			int k;
			int cells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			for (int cell = 0; cell < cells; cell++)
			{
				int c = cellIdx == null ? cell : cellIdx[cell];
				if (this.m_sed.IsSedZLJ)
				{
					for (k = 0; k < m_model.KB; k++)
					{
						// Thicknesses below 1e-7 count as empty, so tiny residues never become the
						// top layer.
						if (m_sed.ThicknessIC[c][k] >= 0.0000001)
						{
							m_sed.TopLayerIC[c] = k + 1;
							break;
						}
					}
					if (k >= m_model.KB && m_model.KB > 0)
					{
						m_sed.TopLayerIC[c] = m_model.KB;
					}
				}
				else if (m_model.KB > 0)
				{
					//SEDZLJ defaults TOPLAYERI = 1, but
					//Other models set "TopLayerIC" to 0,
					//having 0 for a sand cell !!!!!!!!!!!
					for (k = m_model.KB - 1; k >= 0; k--)
					{
						if (m_sed.ThicknessIC[c][k] >= 0.0000001)
						{
							m_sed.TopLayerIC[c] = k + 1;
							break;
						}
					}
					if (k < 0)
					{
						m_sed.TopLayerIC[c] = 1;
					}
				}
			}
		}

		/// <summary>
		/// Per-class mass is fraction × thickness × (wet density − 1000 × porosity) × 1000. Here l
		/// is the cell and k the layer. Example: fraction 0.5, thickness 0.1, wet density 1990 and
		/// porosity 0.4 give 0.05 × 1590 × 1000 = 79500.
		/// </summary>
		public float[] SetBedMass(int idx, int l, int k, float thick)
		{
			int ns = m_model.NSXD;
			float[] k1 = new float[ns];
			for (int s = 0; s < ns; s++)
			{
				k1[s] = m_sed.FractionIC[s][l][k] * thick * (m_sed.WetDensityIC[l][k] - m_sed.PorosityIC[l][k] * 1000.0f) * 1000.0f;
			}

			return k1;
		}
		/// <summary>
		/// Sums over every class in Mass (Mass.Length), not over NSXD. kb 0 means m_KB. cellIdx
		/// only sets the count, and Mass is read by position.
		/// </summary>
		public float[][] GetAllClassesMass(float[][][] Mass, int[] cellIdx = null, int kb = 0)
		{
			int cell = cellIdx == null ? m_LC : cellIdx.Length;
			int k = kb == 0 ? m_KB : kb;
			float[][] re = ArrayResize.New<float>(cell, k);
			int ns = Mass.Length;
			for (int c = 0; c < cell; c++)
			{
				for (int l = 0; l < k; l++)
				{
					for (int s = 0; s < ns; s++)
					{
						re[c][l] += Mass[s][c][l];
					}
				}
			}
			return re;
		}

		/// <summary>
		/// This is the inverse of SetBedMass without the fraction. Example: 159000 / 1000 / (1990 −
		/// 400) = 0.1. The assignment is the same on every pass, so NSXD only matters when it is 0,
		/// which returns 0. A zero denominator also returns 0.
		/// </summary>
		public float SetBedThickness(float mass, float WD, float por)
		{
			int ns = m_model.NSXD;
			float thick = 0;
			for (int s = 0; s < ns; s++)
				if ((WD - 1000.0f * por) != 0f)
					thick = mass / 1000.0f / (WD - 1000.0f * por);
			return thick;
		}

		/// <summary>
		/// Recomputes every layer of cell L from its masses. Thickness is the sum of mass / ((1 −
		/// porosity) × specific gravity). Example: porosity 0.4, gravity 2.65 and masses 0.53 and
		/// 1.06 give a thickness of 1.0 and fractions 1/3 and 2/3. Negative masses are zeroed, and
		/// a layer with no mass is fully cleared.
		/// </summary>
		public void UpdateLayerThickness(int L)
		{

			int ns = m_model.NSXD;
			for (int K = 0; K < m_model.KB; K++)
			{
				// A non-positive stored porosity falls back to the global bed porosity for this
				// thickness sum only. The stored value is corrected later, and only when the layer
				// has mass.
				float por1 = m_sed.PorosityIC[L][K] > 0 ? m_sed.PorosityIC[L][K] : (float)m_model.SedimentModule.ControlData.BedPorosity;
				m_sed.ThicknessIC[L][K] = 0f;
				float SUM1 = 0f;
				for (int N = 0; N < ns; N++)
				{
					if (m_sed.MassIC[N][L][K] >= 0f)
					{
						double sg = m_sed.Classes[N].SpecificGravity;
						double den1 = (1 - por1) * sg;
						m_sed.ThicknessIC[L][K] = (float)(m_sed.ThicknessIC[L][K] + m_sed.MassIC[N][L][K] / den1);
						SUM1 += m_sed.MassIC[N][L][K];
					}
					else
					{
						m_sed.MassIC[N][L][K] = 0f;
						m_sed.FractionIC[N][L][K] = 0f;
					}
				}
				if (SUM1 > 0.0f)
				{
					if ((m_sed.PorosityIC[L][K] <= 0.0f) || (m_sed.PorosityIC[L][K] > 1.0f))
						m_sed.PorosityIC[L][K] = (float)m_model.SedimentModule.ControlData.BedPorosity;

					m_sed.VoidRatioIC[L][K] = m_sed.PorosityIC[L][K] / (1.0f - m_sed.PorosityIC[L][K]);
					// Wet density is 1000 × porosity plus (mass per thickness) / 1000. This uses
					// the thickness just summed, which is positive whenever SUM1 is.
					m_sed.WetDensityIC[L][K] = m_sed.PorosityIC[L][K] * 1000.0f + (SUM1 / m_sed.ThicknessIC[L][K]) / 1000.0f;
					for (int N = 0; N < ns; N++)
						m_sed.FractionIC[N][L][K] = m_sed.MassIC[N][L][K] / SUM1;
				}
				else
				{
					m_sed.ThicknessIC[L][K] = 0.0f;
					for (int N = 0; N < ns; N++)
					{
						m_sed.MassIC[N][L][K] = 0.0f;
						m_sed.FractionIC[N][L][K] = 0.0f;
					}

				}
			}
		}

		/// <summary>
		/// Thickness is the sum of mass / (1e6 × specific gravity), divided by (1 − porosity).
		/// Example: mass 2.65e6, gravity 2.65 and porosity 0.5 give 2. Layers with non-positive
		/// porosity keep their thickness.
		/// </summary>
		public void AdjustThickness()
		{
			double k1 = 0;
			for (int c = 0; c < m_model.Grid.LC; c++)
			{
				for (int k = 0; k < m_model.KB; k++)
				{
					if (m_sed.PorosityIC[c][k] > 0)
					{
						k1 = 0;
						for (int s = 0; s < m_model.NSXD; s++)
						{
							double a1 = 1 / (1000000 * m_sed.Classes[s].SpecificGravity);
							k1 += m_sed.MassIC[s][c][k] * a1;
						}
						m_sed.ThicknessIC[c][k] = (float)(k1 / (1 - m_sed.PorosityIC[c][k]));
					}
				}
			}
		}

		/// <summary>
		/// Uses the same formula as CreateSedimentBeds: the sum of fraction × (1 − porosity) /
		/// specific volume / 1000, plus 1000 × porosity. Classes with zero specific volume add
		/// nothing.
		/// </summary>
		public void UpdateWetDensityIC()
		{
			double l1;
			for (int cell = 0; cell < m_model.Grid.LC; cell++)
			{
				for (int layer = 0; layer < m_model.KB; layer++)
				{
					m_sed.WetDensityIC[cell][layer] = 0;
					for (int sedClass = 0; sedClass < m_model.NSXD; sedClass++)
					{
						if (m_sed.Classes[sedClass].SpecificVolume != 0.0)
						{
							l1 = (1.0f - m_sed.PorosityIC[cell][layer]) / m_sed.Classes[sedClass].SpecificVolume / 1000.0;
							m_sed.WetDensityIC[cell][layer] += (float)(l1 * m_sed.FractionIC[sedClass][cell][layer]);
						}

					}
					m_sed.WetDensityIC[cell][layer] = m_sed.WetDensityIC[cell][layer] + 1000 * m_sed.PorosityIC[cell][layer];

				}
			}

		}

		/// <summary>
		/// Creates the sediment beds from the uniform layer data.
		/// </summary>
		/// <param name="tKB"></param>
		public void CreateSedimentBeds(int tKB, bool[] m_cells = null)
		{
			//sanity checks
			if (m_model.SedimentModule.ControlData.BedPorosity < 0.001 || m_model.SedimentModule.ControlData.BedPorosity > 0.999f)
				m_model.SedimentModule.ControlData.BedPorosity = 0.4f;

			// tKB must not exceed LayerData.Length or the IC layer count. Each layer's porosity
			// outside [0.001, 0.999] becomes the already-clamped global value, which itself falls
			// back to 0.4.
			for (int left = 0; left < tKB; left++)
			{
				if (LayerData[left].Porosity < 0.001f || LayerData[left].Porosity > 0.999f)
					LayerData[left].Porosity = (float)m_model.SedimentModule.ControlData.BedPorosity;
			}

			// With a mask, only cells marked true are overwritten, and only those cells get their
			// top layer recomputed. A null mask rebuilds every cell.
			List<int> rebuildTopLayer = m_cells == null ? null : new List<int>();
			int LC = m_model.Grid.LC;
			int ns = m_model.NSXD;
			for (int l = 0; l < LC; l++)
			{
				if (m_cells == null || m_cells[l])
				{
					rebuildTopLayer?.Add(l);
					for (int k = 0; k < tKB; k++)
					{
						float k1 = LayerData[k].Porosity;
						float thick = LayerData[k].Thickness;

						//update values at this cell to be mirroring thick + vars 
						m_sed.ThicknessIC[l][k] = thick;
						m_sed.PorosityIC[l][k] = k1;
						if (k1 != 1)
						{
							m_sed.VoidRatioIC[l][k] = k1 / (1 - k1);
						}

						for (int s = 0; s < ns; s++)
						{
							m_sed.FractionIC[s][l][k] = LayerData[k].MassFrac[s];
						}

						// Example: porosity 0.4, fractions summing to 1 and one shared specific
						// volume SV give wd2 = 0.6 / SV / 1000 and a wet density of wd2 + 400.
						double wd2 = 0.0;
						for (int s = 0; s < ns; s++)
						{
							float fraction1 = m_sed.FractionIC[s][l][k];

							double SpecificVol = m_sed.Classes[s].SpecificVolume;
							if (SpecificVol != 0)
							{
								wd2 += fraction1 * ((1.0f - k1) / SpecificVol / 1000.0);
							}
						}
						m_sed.WetDensityIC[l][k] = (float)wd2 + 1000.0f * k1;

						float wetDens = m_sed.WetDensityIC[l][k];
						for (int s = 0; s < ns; s++)
						{
							float fraction = m_sed.FractionIC[s][l][k];
							// The term wetDens − 1000 × porosity equals wd2, so each class mass is
							// fraction × thickness × wd2 × 1000. This matches SetBedMass.
							m_sed.MassIC[s][l][k] = fraction * thick * (wetDens - 1000.0f * k1) * 1000.0f;
						}
					}
				}
			}
			if (rebuildTopLayer != null)
				SetTopLayer(rebuildTopLayer.ToArray());
			else
				SetTopLayer(null);
		}
		/// <summary>
		/// Layers with non-positive thickness lose their mass and fractions. In other layers, a
		/// porosity of 0.01 or less is replaced from layer k−1 together with void ratio, wet
		/// density and fractions. Layer 0 has no source and keeps its value. Mass is then
		/// recomputed from the resulting values, and SetTopLayer runs over all cells.
		/// </summary>
		public void UpdateSedimentBeds()
		{
			int k;
			bool isSet = false;
			for (long l = 0; l < m_model.Grid.LC; l++)
			{
				for (k = 0; k < m_model.KB; k++)
				{
					if (m_sed.ThicknessIC[l][k] <= 0.0f)
					{
						for (int s = 0; s < m_model.NSXD; s++)
						{
							m_sed.FractionIC[s][l][k] = 0.0f;
							m_sed.MassIC[s][l][k] = 0.0f;
						}
					}
					else
					{
						isSet = false;
						if (m_sed.PorosityIC[l][k] <= 0.01f && k > 0)
						{
							m_sed.PorosityIC[l][k] = m_sed.PorosityIC[l][k - 1];
							m_sed.VoidRatioIC[l][k] = m_sed.VoidRatioIC[l][k - 1];
							m_sed.WetDensityIC[l][k] = m_sed.WetDensityIC[l][k - 1];
							isSet = true;
						}

						m_sed.VoidRatioIC[l][k] = m_sed.PorosityIC[l][k] / (1.0f - m_sed.PorosityIC[l][k]);
						for (int s = 0; s < m_model.NSXD; s++)
						{
							if (isSet == true)
								m_sed.FractionIC[s][l][k] = m_sed.FractionIC[s][l][k - 1];
							m_sed.MassIC[s][l][k] = m_sed.FractionIC[s][l][k] * m_sed.ThicknessIC[l][k] * (m_sed.WetDensityIC[l][k] - (1000.0f * m_sed.PorosityIC[l][k])) * 1000.0f;
						}
					}
				}
			}

			SetTopLayer();
		}

		/// <summary>
		/// true clears classes 0..NSED−1, and false clears NSED..NSXD−1. UpdateLayerThickness then
		/// rebuilds each cell from the remaining mass. Finally, CleanSedimentBeds with 0.001
		/// removes layers that have become thin or empty.
		/// </summary>
		public void TurnOffCohesiveOrNonConhesive(bool isCohesive)
		{
			int end = isCohesive ? m_model.NSED : m_model.NSXD;
			int start = isCohesive ? 0 : m_model.NSED;

			for (int c = 0; c < m_model.Grid.LC; c++)
			{
				for (int k = 0; k < m_model.KB; k++)
				{

					for (int l = start; l < end; l++)
					{
						m_sed.MassIC[l][c][k] = 0.0f;
						m_sed.FractionIC[l][c][k] = 0.0f;
					}

				}
				this.UpdateLayerThickness(c);
			}
			CleanSedimentBeds(0.001f);
		}

		/// <summary>
		/// Negative class masses are counted as 0.
		/// </summary>
		private float TotalMass(int cellIdx, int k)
		{
			float totalMass = 0.0f;

			for (int klass = 0; klass < m_model.NSXD; klass++)
				totalMass += m_sed.MassIC[klass][cellIdx][k] < 0.0f ? 0.0f : m_sed.MassIC[klass][cellIdx][k];

			return totalMass;
		}

		/// <summary>
		/// The first pass wipes any layer that is too thin, thicker than 1000 or holds total mass
		/// of 0.1 or less, including allocated chem-fate bed ICs. It repairs porosity in the layers
		/// that remain. The second pass compacts each column downward. Example: thicknesses [0.5,
		/// 0, 0.3, 0.2] with top layer 4 become [0.5, 0.3, 0.2, 0].
		/// </summary>
		public void CleanSedimentBeds(float minThick)
		{
			int k = 1;
			int minLayer = 0;
			int ns = m_model.NSXD;
			float thickSum = 0;

			//sanity checks
			if (m_model.SedimentModule.ControlData.BedPorosity < 0.001 || m_model.SedimentModule.ControlData.BedPorosity > 0.999)
				m_model.SedimentModule.ControlData.BedPorosity = 0.4;

			for (int l = 0; l < m_model.Grid.LC; l++)
			{
				k = 0;
				for (; k < m_model.KB; k++)
				{
					float totalMass = TotalMass(l, k);
					if ((m_sed.ThicknessIC[l][k] <= minThick) || (totalMass <= 0.1) || (m_sed.ThicknessIC[l][k] > 1000.0f))
					{
						m_sed.ThicknessIC[l][k] = 0.0f;
						m_sed.WetDensityIC[l][k] = 0.0f;
						m_sed.PorosityIC[l][k] = 0.0f;
						m_sed.VoidRatioIC[l][k] = 0.0f;
						for (int s = 0; s < ns; s++)
						{
							m_sed.MassIC[s][l][k] = 0.0f;
							m_sed.FractionIC[s][l][k] = 0.0f;
						}

						if (m_model.ChemFate.Enabled)
						{
							for (int klass = 0; klass < m_model.ChemFate.ClassCount; klass++)
							{
								GridData<float> bedData = ((BedWaterColumnClass)m_model.ChemFate.Classes[klass]).InitialConditionsBed?.Data;
								if (bedData is not null &&
									bedData.IsAllocated && l < bedData.Values.Length && k < bedData.Values[l].Length)
								{
									bedData.Values[l][k] = 0.0f;
								}
							}
						}
					}
					else
					{
						if ((m_sed.PorosityIC[l][k] <= 0.001) || (m_sed.PorosityIC[l][k] > 0.999))
						{
							// A bad porosity is taken from layer k−1 if that one is positive, then
							// from k+1 if it lies in range, else from the global value.
							if (k > 0 && m_sed.PorosityIC[l][k - 1] > 0)
							{
								m_sed.PorosityIC[l][k] = m_sed.PorosityIC[l][k - 1];
							}
							else if (k < m_model.KB - 1)
							{
								m_sed.PorosityIC[l][k] =
									(((k < m_model.KB) && (m_sed.PorosityIC[l][k + 1] > 0.001 && m_sed.PorosityIC[l][k + 1] < 0.999)
									? m_sed.PorosityIC[l][k + 1]
									: (float)m_model.SedimentModule.ControlData.BedPorosity));
							}
							else
							{
								m_sed.PorosityIC[l][k] = (float)m_model.SedimentModule.ControlData.BedPorosity;
							}
						}

						m_sed.VoidRatioIC[l][k] = m_sed.PorosityIC[l][k] / (1 - m_sed.PorosityIC[l][k]);
						// This recomputes the whole cell, not just layer k. Wet density then uses
						// the total mass captured before that recompute.
						UpdateLayerThickness(l);
						m_sed.WetDensityIC[l][k] = m_sed.PorosityIC[l][k] * 1000 + totalMass / m_sed.ThicknessIC[l][k] / 1000;

					}
				}
			}

			for (int l = 0; l < m_model.Grid.LC; l++)
			{
				// TopLayerIC is one-based, so it is clamped to KB−1 and used as the upper index.
				// minLayer walks downward beneath it.
				k = m_sed.TopLayerIC[l];

				if (k >= m_model.KB)
					k = m_model.KB - 1;

				minLayer = k - 1;

				// The loop stops once minLayer drops below 1, so index 0 is never tested as the
				// thin layer.
				for (; ; ) //skip bottom layer always
				{
					if (minLayer < 1)
						break;

					if (m_sed.ThicknessIC[l][minLayer] < (minThick - 0.001))
					{
						//when this happens, top layer is taken away, move the topmost to bottom
						if (k == 1 && m_model.KB > 1)
						{
							if (m_sed.ThicknessIC[l][1] > 0.0f)
							{
								k = 1;
								minLayer = 0;
							}
							else
								break;
						}
						// After the swap, k is the thin lower layer and minLayer the layer above
						// it. That layer is merged into k by thickness weighting. Thickness is
						// summed, while mass, fractions, density, porosity and void ratio are
						// weighted averages. An empty k therefore just takes the layer above.
						ArrayHelpers.Swap(ref k, ref minLayer);


						thickSum = m_sed.ThicknessIC[l][k] + m_sed.ThicknessIC[l][minLayer];
						if (thickSum > 0.0f)
						{
							double updateFactorTopTo = m_sed.ThicknessIC[l][k] / thickSum;
							double updateFactorTopFrom = m_sed.ThicknessIC[l][minLayer] / thickSum;
							m_sed.ThicknessIC[l][k] = thickSum;
							m_sed.WetDensityIC[l][k] = (float)(m_sed.WetDensityIC[l][k] * updateFactorTopTo + m_sed.WetDensityIC[l][minLayer] * updateFactorTopFrom);
							m_sed.PorosityIC[l][k] = (float)(m_sed.PorosityIC[l][k] * updateFactorTopTo + m_sed.PorosityIC[l][minLayer] * updateFactorTopFrom);
							m_sed.VoidRatioIC[l][k] = (float)(m_sed.VoidRatioIC[l][k] * updateFactorTopTo + m_sed.VoidRatioIC[l][minLayer] * updateFactorTopFrom);
							for (int s = 0; s < ns; s++)
							{
								m_sed.FractionIC[s][l][k] = (float)(m_sed.FractionIC[s][l][k] * updateFactorTopTo + m_sed.FractionIC[s][l][minLayer] * updateFactorTopFrom);
								m_sed.MassIC[s][l][k] = (float)(m_sed.MassIC[s][l][k] * updateFactorTopTo + m_sed.MassIC[s][l][minLayer] * updateFactorTopFrom);
							}
						}
						else
						{
							m_sed.ThicknessIC[l][k] = 0.0f;
							m_sed.WetDensityIC[l][k] = 0.0f;
							m_sed.PorosityIC[l][k] = 0.0f;
							m_sed.VoidRatioIC[l][k] = 0.0f;
							for (int s = 0; s < ns; s++)
							{
								m_sed.MassIC[s][l][k] = 0.0f;
								m_sed.FractionIC[s][l][k] = 0.0f;
							}
						}

						//clear minLayer, but start at k and use bubble-up style.
						minLayer = k + 1;
						// Layers above k+1 shift down by one to close the gap, and index KB−1 is
						// zeroed. The walk then continues from k−1.
						for (; minLayer < m_model.KB - 1; minLayer++)
						{
							m_sed.ThicknessIC[l][minLayer] = m_sed.ThicknessIC[l][minLayer + 1];
							m_sed.WetDensityIC[l][minLayer] = m_sed.WetDensityIC[l][minLayer + 1];
							m_sed.PorosityIC[l][minLayer] = m_sed.PorosityIC[l][minLayer + 1];
							m_sed.VoidRatioIC[l][minLayer] = m_sed.VoidRatioIC[l][minLayer + 1];

							for (int i = 0; i < ns; i++)
							{
								m_sed.FractionIC[i][l][minLayer] = m_sed.FractionIC[i][l][minLayer + 1];
								m_sed.MassIC[i][l][minLayer] = m_sed.MassIC[i][l][minLayer + 1];
							}
						}

						//zero out (old) top layer
						m_sed.ThicknessIC[l][minLayer] = 0.0f;
						m_sed.WetDensityIC[l][minLayer] = 0.0f;
						m_sed.PorosityIC[l][minLayer] = 0.0f;
						m_sed.VoidRatioIC[l][minLayer] = 0.0f;
						for (int i = 0; i < ns; i++)
						{
							m_sed.FractionIC[i][l][minLayer] = 0.0f;
							m_sed.MassIC[i][l][minLayer] = 0.0f;
						}

						minLayer = k - 1;
					}
					else
					{
						//Next layer?
						k--;
						minLayer = k - 1;
					}
				}

				k = 0;
				// SetTopLayer below recomputes TopLayerIC for every cell with its one-based rule,
				// replacing the zero-based index stored here.
				for (; k < m_model.KB; k++)
				{
					if ((m_sed.ThicknessIC[l][k] <= 0.0f))
						break;
					m_sed.TopLayerIC[l] = k;
				}
			}
			SetTopLayer();
		}

		/// <summary>
		/// Forces a total equal 1 in normal cells.
		/// </summary>
		/// <param name="model">EVRALIX.EFDC.Model</param>
		public void GenerateBeds(Model model)
		{
			// Rebinds the model and refreshes m_sed, m_KB and m_LC before filling the arrays.
			m_model = model;
			m_sed = m_model.SedimentModule;

			SedOrgModule SedOrg = m_model.SedimentModule.SedOrg;
			m_KB = m_model.KB;
			m_LC = m_model.Grid.LC;

			float sum, sum1;
			double wt1 = 0;

			//Ported from SedZLJ.f
			if (m_model.SedimentModule.ControlData.BedInputUnits > 0)
			{
				for (int c = 0; c < m_LC; c++)//LC
				{
					for (int k = 0; k < m_KB; k++) //KB
					{
						sum1 = 0.0f; //mass
						// A wet density of 1 or less is rebuilt from fractions, using only classes
						// with positive fraction in a layer of positive thickness. Non-positive
						// porosity falls back to the global value.
						if (m_sed.WetDensityIC[c][k] <= 1.0f)
						{
							m_sed.WetDensityIC[c][k] = 0.0f;
							for (int S = 0; S < m_model.NSXD; S++)
							{
								if (((m_sed.FractionIC[S][c][k] > 0f) && (m_sed.ThicknessIC[c][k] > 0f)))
								{
									sum1 += m_sed.FractionIC[S][c][k];
									if (m_sed.PorosityIC[c][k] <= 0)
										m_sed.PorosityIC[c][k] = (float)m_model.SedimentModule.ControlData.BedPorosity;

									if (m_sed.Classes[S].SpecificVolume > 0)
										wt1 = (1.0f - m_sed.PorosityIC[c][k]) / m_sed.Classes[S].SpecificVolume / 1000.0;

									m_sed.WetDensityIC[c][k] += (float)wt1 * m_sed.FractionIC[S][c][k];
								}
							}
							m_sed.WetDensityIC[c][k] = m_sed.WetDensityIC[c][k] + m_sed.PorosityIC[c][k] * 1000.0f;
						}
						m_sed.MassLayerIC[c][k] = 0;
						// Class mass uses the same formula as SetBedMass, and MassLayerIC collects
						// the layer total.
						for (int S = 0; S < m_model.NSXD; S++)
						{
							m_sed.MassIC[S][c][k] = m_sed.FractionIC[S][c][k] * m_sed.ThicknessIC[c][k] * (m_sed.WetDensityIC[c][k] - (m_sed.PorosityIC[c][k] * 1000.0f)) * 1000.0f;
							m_sed.MassLayerIC[c][k] += m_sed.MassIC[S][c][k];
						}
					}
				}
			}
			else
			{
				// Without input units, thickness is the sum of mass / (1 − porosity) and fractions
				// are normalized. Example: masses 0.3 and 0.3 at porosity 0.4 give thickness 1.0
				// and fractions of 0.5 each. A porosity of exactly 1 adds nothing.
				for (int c = 0; c < m_model.Grid.LC; c++)
				{
					for (int k = 0; k < m_model.KB; k++)
					{
						sum = 0.0f;
						m_sed.ThicknessIC[c][k] = 0.0f;
						for (int S = 0; S < m_model.NSXD; S++)
						{
							if ((1.0f - m_sed.PorosityIC[c][k]) != 0)
							{
								m_sed.ThicknessIC[c][k] += (float)(m_sed.MassIC[S][c][k] / (1.0f - m_sed.PorosityIC[c][k]));
								sum += m_sed.MassIC[S][c][k];
							}
						}

						m_sed.MassLayerIC[c][k] = sum;
						if (sum > 0.0f)
						{
							for (int S = 0; S < m_model.NSXD; S++)
							{
								m_sed.FractionIC[S][c][k] = m_sed.MassIC[S][c][k] / sum;
							}
						}
					}
				}
			}

			SetTopLayer(null);
		}
		public void GenerateUniformBed(Model model)
		{
			m_model = model;
			SedimentBed o_sedimentBed = model.SedimentBed;
			SedOrgModule SedOrg = model.SedimentModule.SedOrg;
			EVRALIX.Data.InputDataModels.Sediment.SedOrg soc = model.SedimentModule.ControlData.SedOrg;

			// Void ratio is porosity / (1 − porosity); for example, 0.4 gives 0.667. It is given
			// to every layer.
			double dStoragePerVolume = (m_model.SedimentModule.ControlData.BedPorosity / (1 - m_model.SedimentModule.ControlData.BedPorosity)); //Storage per unit volume
			double sum = 0d;
			double sum1 = 0d;

			for (int cell = 0; cell < m_model.Grid.LC; cell++)
			{
				for (int k = 0; k < m_model.KB; k++)
				{
					sum = 0;
					m_sed.ThicknessIC[cell][k] = 0; //Sum of thickness

					//sum of mass of each solid particle class in each layer
					for (int solidParticleClass = 0; solidParticleClass < m_model.NSXD; solidParticleClass++)
					{
						// Every cell and layer receives the same mass per class: the class
						// IcConstant. Thickness grows by mass × SV / (1 − porosity). Classes past
						// Classes.Count, or with non-positive SV, keep their previous mass.
						if (solidParticleClass < m_sed.Classes.Count && m_sed.Classes[solidParticleClass].SpecificVolume > 0.0)
						{
							double D14D52 = (1 - m_model.SedimentModule.ControlData.BedPorosity) / m_sed.Classes[solidParticleClass].SpecificVolume;
							double massOfSolidParticle = ((BedWaterColumnClass)m_sed.Classes[solidParticleClass]).InitialConditionsBed.IcConstant;

							if (D14D52 != 0)
							{
								m_sed.ThicknessIC[cell][k] += (float)(massOfSolidParticle / D14D52); //thickness from mass only. 
							}

							m_sed.MassIC[solidParticleClass][cell][k] = (float)massOfSolidParticle; //set mass from constant
							sum += massOfSolidParticle;
						}
					}
					#region copied from SedZLJ.f
					//Adjustment to create uniform missing mass
					if (k == m_model.KB && soc.Armoring.IsNdAl == 2 && soc.Armoring.IAlStup == 1)
					{
						sum1 = 0;
						sum = 0;
						for (int solidParticleClass = 0; solidParticleClass < m_model.NSXD; solidParticleClass++)
						{
							if (solidParticleClass < m_sed.Classes.Count)
							{
								double wt1 = m_sed.Classes[solidParticleClass].SpecificVolume;
								double fractionOfSolidParticle = ((BedWaterColumnClass)m_sed.Classes[solidParticleClass]).InitialConditionsBed.IcConstant;
								sum1 += (float)(wt1 * 1000 * fractionOfSolidParticle);
								m_sed.MassIC[solidParticleClass][cell][k] = (float)fractionOfSolidParticle;
								sum += fractionOfSolidParticle;
							}
						}
						if (sum > 0.0 && m_sed.ThicknessIC[cell][k] > 0)
						{
							for (int solidParticleClass = 0; solidParticleClass < m_model.NSXD; solidParticleClass++)
							{
								m_sed.MassIC[solidParticleClass][cell][k] *= (float)soc.Armoring.HBedAl / m_sed.ThicknessIC[cell][k];
							}
							m_sed.ThicknessIC[cell][k] = (float)soc.Armoring.HBedAl;
						}
						else
						{
							for (int solidParticleClass = 0; solidParticleClass < m_model.NSXD; solidParticleClass++)
							{
								m_sed.MassIC[solidParticleClass][cell][k] = 0.0f;
							}
							m_sed.ThicknessIC[cell][k] = 0;
						}
					}
					#endregion

					m_sed.PorosityIC[cell][k] = (float)m_model.SedimentModule.ControlData.BedPorosity;//POR
					m_sed.VoidRatioIC[cell][k] = (float)dStoragePerVolume;

					if (m_sed.ThicknessIC[cell][k] <= 0.0f)
					{
						m_sed.ThicknessIC[cell][k] = 0.0f;
						m_sed.WetDensityIC[cell][k] = 0.0f;
					}
					else
					{
						// Wet density is 1000 × porosity plus total mass / thickness, and empty
						// layers get 0.
						m_sed.WetDensityIC[cell][k] = (float)(1000.0 * m_model.SedimentModule.ControlData.BedPorosity + sum / m_sed.ThicknessIC[cell][k]);
					}

					// Fractions are only updated when there is mass, so an empty layer keeps its
					// earlier fractions.
					if (sum > 0.0f)
					{
						for (int solidParticleClass = 0; solidParticleClass < m_model.NSXD; solidParticleClass++)
						{
							m_sed.FractionIC[solidParticleClass][cell][k] = m_sed.MassIC[solidParticleClass][cell][k] / (float)sum;
						}
					}
				}
			}

			SetTopLayer(null);
		}


	}


	[Serializable]
	public class BenthicOrganic : ICloneable
	{
		/// <summary>
		/// IC is skipped by System.Text.Json, so only the three properties are serialized. Clone
		/// still copies IC.
		/// </summary>
		[JsonIgnore]
		public float[][] IC;
		public int initial_condition_option { get; set; }
		public float constan_RPOC { get; set; }
		public float constan_LPOC { get; set; }

		public object Clone()
		{
			var ret = new BenthicOrganic();

			ret.initial_condition_option = initial_condition_option;
			ret.constan_RPOC = constan_RPOC;
			ret.constan_LPOC = constan_LPOC;

			// The jagged IC array goes through DeepClone instead of being assigned, unlike the
			// value properties above.
			ret.IC = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(IC);

			return ret;
		}
	}
}
