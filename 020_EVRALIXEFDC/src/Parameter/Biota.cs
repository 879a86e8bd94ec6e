using System;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter;

public class Biota : WaterQuality
{
	/// <summary>
	/// Holds the unit for the next conversion. The conversion methods read this field rather than
	/// taking a parameter, so it must be assigned before GetValues, GetCellValues or GetValuesHF is
	/// called. Until then it holds the enum's default value.
	/// </summary>
	private WQBioUnitOptions UnitOption;

	/// <summary>
	/// Lets another parameter id reuse this logic. GetData103 and GetTimeSeriesValues branch on ID
	/// being WQ_Bio_Density.
	/// </summary>
	public Biota(Model model, Parameters parId)
		: base(model, parId)
	{
	}

	public Biota(Model model)
		: base(model, Parameters.WQ_Bio)
	{
		base.Name = "Concentration";
		base.Desc = "Concentration";
		base.Abbr = "Biota";
		base.m_editable = true;
		base.m_units = new EVRALIX.Common.UnitConversion.Units[2]
		{
			new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter(),
			new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter()
		};
		// m_NC is 0 when the phytoplankton module or its class list is missing. In that case the
		// per-class loops allocate nothing and class totals stay 0.
		base.m_NC = ((base.m_model.PhytoModule != null && base.m_model.PhytoModule.Classes != null) ? base.m_model.PhytoModule.Classes.Count : 0);
	}

	public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
	{
		// Assigned first so that any conversion reached through the base call sees this layer's
		// unit.
		UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
		base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
		// Layers the user has edited keep their own name, option and units.
		if (layer != null && !layer.IsUserChanged)
		{
			layer.WQOption = lyrOpts.WQOption;
			layer.Name = GetLyrName(base.m_model, lyrOpts, isLegend: false, uselyr: true);
			EVRALIX.Common.UnitConversion.Units[] units = null;
			// units[0] supplies the display abbreviation. The null check covers an option that
			// matches none of the switch cases.
			GetUnits((WQBioUnitOptions)layer.WQOption, out units);
			if (units != null)
			{
				layer.LayerUnits = units[0].Abbr;
			}
		}
	}

	/// <summary>
	/// Produces the full layer name with its vertical-layer suffix, followed by the unit text from
	/// AsPrefix.
	/// </summary>
	public static string NameWithUnit(WQBioUnitOptions unitOpt, Model model, LayerOptions lyrOpts, bool isLegend = false)
	{
		string s = "";
		EVRALIX.Common.UnitConversion.Units[] units = null;
		GetUnits(unitOpt, out units);
		if (units != null)
		{
			s = units[0].AsPrefix();
		}
		return GetLyrName(model, lyrOpts, isLegend, uselyr: true) + s;
	}

	/// <summary>
	/// model and clsOpt are not used; the result depends only on unitOpt.
	/// </summary>
	public static string GetUnitAsPrefix(WQBioUnitOptions unitOpt, Model model, int clsOpt)
	{
		string s = "";
		EVRALIX.Common.UnitConversion.Units[] units;
		GetUnits(unitOpt, out units);
		if (units != null)
		{
			s = units[0].AsPrefix();
		}
		return s;
	}

	/// <summary>
	/// Builds the class label. ClassOption 0 gives "Total Phytoplankton" and -1 gives "Total
	/// Attached". A positive option N gives the name of class N-1, so option 2 names the second
	/// class. An option below -1 or past the class count leaves the label empty, but the layer
	/// suffix is still appended. Legends drop the "Biota: Concentration: " prefix. A positive
	/// option needs a non-null PhytoModule.
	/// </summary>
	public static string GetLyrName(Model model, LayerOptions lyrOpts, bool isLegend = false, bool uselyr = false)
	{
		string name = "";
		string prefix = (isLegend ? "" : "Biota: Concentration: ");
		string layerName = (uselyr ? VerticalAggregation.LayerName(lyrOpts.LayerOption, model.Grid.KC, lyrOpts.Level) : "");
		int classIndex = ((lyrOpts.ClassOption > 0) ? (lyrOpts.ClassOption - 1) : 0);
		if (lyrOpts.ClassOption == 0)
		{
			name = prefix + "Total Phytoplankton";
		}
		else if (lyrOpts.ClassOption == -1)
		{
			name = prefix + "Total Attached";
		}
		else if (classIndex < model.PhytoModule.Classes.Count)
		{
			name = prefix;
			name += model.PhytoModule.Classes[classIndex].Name;
		}
		return name + layerName;
	}

	public static void GetUnits(WQBioUnitOptions UnitOption, out EVRALIX.Common.UnitConversion.Units[] units)
	{
		units = null;
		// Any value the range check rejects is replaced by mg_C_Per_L. Only the local parameter
		// changes; the caller's value is untouched.
		if (!EVRALIX.Common.Utilities.IsBetween((double)UnitOption, 0.0, 4.0))
		{
			UnitOption = WQBioUnitOptions.mg_C_Per_L;
		}
		switch (UnitOption)
		{
		case WQBioUnitOptions.mg_C_Per_L:
			units = new EVRALIX.Common.UnitConversion.Units[2]
			{
				new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter(),
				new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter()
			};
			break;
		case WQBioUnitOptions.ug_Chla_Per_L:
			units = new EVRALIX.Common.UnitConversion.Units[2]
			{
				new EVRALIX.Common.UnitConversion.UnitMicrogramChlaPerLiter(),
				new EVRALIX.Common.UnitConversion.UnitMicrogramChlaPerLiter()
			};
			break;
		case WQBioUnitOptions.mg_Chla_Per_m2:
			units = new EVRALIX.Common.UnitConversion.Units[2]
			{
				new EVRALIX.Common.UnitConversion.UnitMilligramChlaPerSquareMeter(),
				new EVRALIX.Common.UnitConversion.UnitMilligramChlaPerSquareMeter()
			};
			break;
		case WQBioUnitOptions.g_C_Per_m2:
			units = new EVRALIX.Common.UnitConversion.Units[2]
			{
				new EVRALIX.Common.UnitConversion.GramCarbonPerSquareMeter(),
				new EVRALIX.Common.UnitConversion.GramCarbonPerSquareMeter()
			};
			break;
		case WQBioUnitOptions.g_Biomass_Per_m2:
			units = new EVRALIX.Common.UnitConversion.Units[2]
			{
				new EVRALIX.Common.UnitConversion.GramBiomassPerSquareMeter(),
				new EVRALIX.Common.UnitConversion.GramBiomassPerSquareMeter()
			};
			break;
		}
	}

	/// <summary>
	/// Returns one row per class, or a single row, of per-cell values reduced over depth. The steps
	/// are: read water depth, read bottom elevation for layer option -3, then convert values
	/// through GetValues. Each cell then takes either its only layer or the first element from
	/// ComputeVerticalAggregationByCell. A cell whose depth is at or below HOFF becomes NaN. Any
	/// exception, such as a class index outside the data, yields null.
	/// </summary>
	public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
	{
		try
		{
			// Despite its name this holds water depth per listed cell. When it is null, the static
			// cell.Depth is used and no cell is masked as dry.
			float[] evelList = base.m_model.Results.GetWaterDepth(time, timeIdx, cellList);
			UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
			float[] bottomElevation = null;
			// Layer option -3 uses bottom elevation from the results; any other option uses the
			// static cell BELV.
			if (lyrOpts.LayerOption == -3)
			{
				bottomElevation = base.m_model.Results.GetBottomElevation(time, timeIdx, cellList);
			}
			timeIdx = GetTimeIdx(time, timeIdx);
			float[][][] values = GetValues(time, timeIdx, cellList);
			if (values == null)
			{
				return null;
			}
			// Output position i corresponds to cellList[i], or to cell i when no list is given.
			int cellCount = cellList?.Length ?? base.m_model.Grid.LC;
			_ = 0f;
			float[][] array = new float[base.m_NC][];
			// A positive class option aggregates only that class and returns a single row,
			// skipping the other classes.
			if (lyrOpts.ClassOption > 0)
			{
				int classIndex = lyrOpts.ClassOption - 1;
				_ = base.m_model.PhytoModule.Classes[classIndex];
				array = new float[1][];
				array[0] = new float[cellCount];
				for (int i = 0; i < cellCount; i++)
				{
					int cellId = ((cellList == null) ? i : cellList[i]);
					Cell cell = base.m_model.Grid.Cells[cellId];
					float cellDepth = ((evelList != null) ? evelList[i] : cell.Depth);
					float evel = ((bottomElevation != null) ? bottomElevation[i] : cell.BELV);
					_ = 0f;
					if (base.m_NK == 1)
					{
						// With a single layer, the layer-0 value is used as is and no vertical
						// aggregation is done.
						array[0][i] = ((evelList != null && evelList[i] <= base.m_model.HOFF) ? float.NaN : values[classIndex][i][0]);
					}
					else
					{
						array[0][i] = ((evelList != null && evelList[i] <= base.m_model.HOFF) ? float.NaN : VerticalAggregation.ComputeVerticalAggregationByCell(base.m_model, cell, lyrOpts.LayerOption, values[classIndex][i], cellDepth, evel, lyrOpts.Level)[0]);
					}
				}
				return array;
			}
			// All classes are aggregated first; GetClassValues then keeps one class or sums them.
			// Options below -1 make it return null.
			array = new float[base.m_NC][];
			for (int j = 0; j < base.m_NC; j++)
			{
				array[j] = new float[cellCount];
				PhytoplanktonClass phytoplanktonClass = base.m_model.PhytoModule.Classes[j];
				for (int k = 0; k < cellCount; k++)
				{
					int cellId = ((cellList == null) ? k : cellList[k]);
					Cell cell = base.m_model.Grid.Cells[cellId];
					float cellDepth = ((evelList != null) ? evelList[k] : cell.Depth);
					float evel = ((bottomElevation != null) ? bottomElevation[k] : cell.BELV);
					_ = 0f;
					if (base.m_NK == 1)
					{
						array[j][k] = ((evelList != null && evelList[k] <= base.m_model.HOFF) ? float.NaN : values[j][k][0]);
					}
					else
					{
						array[j][k] = ((evelList != null && evelList[k] <= base.m_model.HOFF) ? float.NaN : VerticalAggregation.ComputeVerticalAggregationByCell(base.m_model, cell, lyrOpts.LayerOption, values[j][k], cellDepth, evel, lyrOpts.Level)[0]);
					}
				}
			}
			return GetClassValues(array, lyrOpts.ClassOption, cellList);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Result layout is [class or group][cell][layer]. Depth is read here because the per-area
	/// units multiply by layer thickness.
	/// </summary>
	public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
	{
		float[][][] array = null;
		float[][][] data = null;
		float[] depth = base.m_model.Results.GetWaterDepth(time, timeIdx, cellList);
		if (IsVer103())
		{
			data = GetValuesOutput(time, timeIdx, cellList);
			return GetData103(data, depth, cellList);
		}
		data = GetValuesOutput(time, timeIdx, cellList);
		return GetData102(data, depth, cellList);
	}

	/// <summary>
	/// Handles up to four fixed groups, indices 0 to 3, each with its own WQModule ratio. Only
	/// layers from KL-1 up to m_NK are written; lower layers keep the value ArrayResize gave them.
	/// Groups 1 to 3 follow the same rules. For ug Chla/L, a non-zero ratio divides: 0.5 with a
	/// ratio of 0.025 gives 20. For mg Chla/m2 the value is divided and then multiplied by
	/// thickness. For g biomass/m2 it is multiplied by thickness only. Any other case keeps the raw
	/// value. Groups that are absent or null in data stay unfilled.
	/// </summary>
	public virtual float[][][] GetData102(float[][][] data, float[] depth, int[] cellList = null)
	{
		int cellCount = cellList?.Length ?? base.m_model.Grid.LC;
		_ = base.m_model.WQModule;
		float[][][] array = null;
		array = EVRALIX.Common.SystemHelpers.ArrayResize.New(4, cellCount, base.m_NK);
		for (int i = 0; i < cellCount; i++)
		{
			int cellId = ((cellList == null) ? i : cellList[i]);
			for (int j = base.m_model.Grid.Cells[cellId].KL - 1; j < base.m_NK; j++)
			{
				if (data.Length != 0 && data[0] != null)
				{
					// Group 0 yields numbers only for ug Chla/L with a non-zero CChlc, or for mg
					// C/L. Every other unit, and a zero ratio, gives NaN.
					if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChlc != 0.0)
					{
						array[0][i][j] = data[0][i][j] / base.m_model.WQModule.CChlc;
					}
					else if (UnitOption == WQBioUnitOptions.mg_C_Per_L)
					{
						array[0][i][j] = data[0][i][j];
					}
					else
					{
						array[0][i][j] = float.NaN;
					}
				}
				if (data.Length > 1 && data[1] != null)
				{
					if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChld != 0.0)
					{
						array[1][i][j] = data[1][i][j] / base.m_model.WQModule.CChld;
					}
					else if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChld != 0.0)
					{
						// Per-area units use each layer's own thickness fraction DZC[j]. Example:
						// value 1.2, CChld 0.06, depth 3, DZC[j] 0.25 gives 1.2 /
						// 0.06 * 0.75 = 15 mg Chla/m2.
						float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
						array[1][i][j] = data[1][i][j] / base.m_model.WQModule.CChld * thickness;
					}
					else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
					{
						// In this layout biomass per area is the concentration times layer
						// thickness, with no class ratio.
						float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
						array[1][i][j] = data[1][i][j] * thickness;
					}
					else
					{
						array[1][i][j] = data[1][i][j];
					}
				}
				if (data.Length > 2 && data[2] != null)
				{
					if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChlg != 0.0)
					{
						array[2][i][j] = data[2][i][j] / base.m_model.WQModule.CChlg;
					}
					else if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChlg != 0.0)
					{
						float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
						array[2][i][j] = data[2][i][j] / base.m_model.WQModule.CChlg * thickness;
					}
					else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
					{
						float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
						array[2][i][j] = data[2][i][j] * thickness;
					}
					else
					{
						array[2][i][j] = data[2][i][j];
					}
				}
				// Group 3 uses continue after each branch, so exactly one assignment happens per
				// layer.
				if (data.Length <= 3 || data[3] == null)
				{
					continue;
				}
				if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChlm != 0.0)
				{
					array[3][i][j] = data[3][i][j] / base.m_model.WQModule.CChlm;
					continue;
				}
				if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChlm != 0.0)
				{
					float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
					array[3][i][j] = data[3][i][j] / base.m_model.WQModule.CChlm * thickness;
					continue;
				}
				if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
				{
					float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[j];
					array[3][i][j] = data[3][i][j] * thickness;
					continue;
				}
				array[3][i][j] = data[3][i][j];
			}
		}
		return array;
	}

	/// <summary>
	/// Converts each of NALGAE classes using its own carbon_to_chla_ratio. For ug Chla/L the
	/// per-layer values are divided by that ratio when it is non-zero; otherwise they are copied.
	/// When ID is WQ_Bio_Density, each cell's column from KL-1 to KC-1 is summed instead and stored
	/// in layer 0 only. Example: values 2 and 3 sum to 5, depth 4 and a bottom DZC of 0.5 give
	/// thickness 2, so g C/m2 yields 10 and a ratio of 50 gives 0.2 mg Chla/m2. Other units leave
	/// the density entry at its initial value.
	/// </summary>
	public virtual float[][][] GetData103(float[][][] data, float[] depth, int[] cellList = null)
	{
		// Null input propagates to callers, which then return null.
		if (data == null)
		{
			return null;
		}
		int cellCount = cellList?.Length ?? base.m_model.Grid.LC;
		_ = base.m_model.WQModule;
		float[][][] array = null;
		array = EVRALIX.Common.SystemHelpers.ArrayResize.New(base.m_model.NALGAE, cellCount, base.m_NK);
		for (int i = 0; i < cellCount; i++)
		{
			int cellId = ((cellList == null) ? i : cellList[i]);
			for (int j = 0; j < base.m_model.NALGAE; j++)
			{
				float carbon_to_chla_ratio = base.m_model.PhytoModule.Classes[j].carbon_to_chla_ratio;
				if (ID == Parameters.WQ_Bio_Density)
				{
					float columnSum = 0f;
					for (int k = base.m_model.Grid.Cells[cellId].KL - 1; k < base.m_model.Grid.KC; k++)
					{
						columnSum += data[j][i][k];
					}
					// The thickness comes from the bottom active layer only, so the whole column
					// sum is scaled by that single layer's thickness.
					int bottomLayer = base.m_model.Grid.Cells[cellId].KL - 1;
					float thickness = depth[i] * base.m_model.Grid.Cells[cellId].DZC[bottomLayer];
					if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2)
					{
						array[j][i][0] = columnSum / carbon_to_chla_ratio * thickness;
					}
					else if (UnitOption == WQBioUnitOptions.g_C_Per_m2)
					{
						array[j][i][0] = columnSum * thickness;
					}
					else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
					{
						_ = base.m_model.PhytoModule.Classes[j].carbon_to_biomass_ratio;
						// For biomass, the result is also multiplied by the class's
						// carbon_to_biomass_ratio.
						array[j][i][0] = columnSum * thickness * base.m_model.PhytoModule.Classes[j].carbon_to_biomass_ratio;
					}
					continue;
				}
				for (int l = base.m_model.Grid.Cells[cellId].KL - 1; l < base.m_NK; l++)
				{
					if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)carbon_to_chla_ratio != 0.0)
					{
						array[j][i][l] = data[j][i][l] / carbon_to_chla_ratio;
					}
					else
					{
						array[j][i][l] = data[j][i][l];
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// The time index is normalised through GetTimeIdx first. An index of 0 or less reads initial
	/// conditions; any other index reads stored output. The data is always read under WQ_Bio,
	/// whatever ID this instance holds.
	/// </summary>
	public float[][][] GetValuesOutput(double time, int timeIdx, int[] cellList = null)
	{
		int num = cellList?.Length ?? base.m_model.Grid.LC;
		_ = base.m_model.WQModule;
		float[][][] result = null;
		float[][][] array = null;
		timeIdx = GetTimeIdx(time, timeIdx);
		savewq = IndexWQSaved((timeIdx != 0) ? 1 : 0);
		array = ((timeIdx <= 0) ? GetWQIC(Parameters.WQ_Bio, cellList) : base.m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList));
		return array;
	}

	/// <summary>
	/// Returns one cell's high-frequency profile for sub-output isub, or null when that file does
	/// not exist. An OutputHF_WQ reader is created only when none is passed in and the prefix is
	/// "HFRE_WQ_". The reader is closed afterwards only if this method opened it, so a reader the
	/// caller opened stays open. cell must be non-null.
	/// </summary>
	public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
	{
		float[][] array = null;
		float[][] data = null;
		// Cell IDs are 1-based; the cell list uses 0-based indices.
		int[] cellList = new int[1] { cell.ID - 1 };
		string fileNameHF = GetFileNameHF(isub);
		if (!File.Exists(fileNameHF))
		{
			return null;
		}
		if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
		{
			outputHF = new OutputHF_WQ(base.m_model, fileNameHF);
		}
		bool isOpened = outputHF.IsOpened;
		if (!isOpened)
		{
			outputHF.Open(fileNameHF, true);
		}
		// Only one depth value is needed for a single cell. The older layout receives it wrapped
		// in a one-element array so that depth[0] addresses it.
		float waterDepthHF = base.m_model.Results.GetWaterDepthHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
		if (IsVer103())
		{
			data = GetValuesHFOutput(time, timeIdx, nPts, iPt, outputHF, cell);
			array = GetDataHF103(data, waterDepthHF, cell);
		}
		else
		{
			data = GetValuesHFOutput(time, timeIdx, nPts, iPt, outputHF, cell);
			array = GetDataHF102(data, new float[1] { waterDepthHF }, cellList);
		}
		if (!isOpened)
		{
			outputHF.Close();
		}
		return array;
	}

	/// <summary>
	/// Converts one cell's profile for up to three groups. The unit rules are the same as for
	/// groups 1 to 3 of GetData102, so here group 0 also supports the per-area units. With no cell
	/// list, cell 0 is used.
	/// </summary>
	public virtual float[][] GetDataHF102(float[][] data, float[] depth, int[] cellList = null)
	{
		_ = base.m_model.WQModule;
		float[][] array = null;
		array = EVRALIX.Common.SystemHelpers.ArrayResize.New(3, base.m_NK);
		// Always 0, because the depth array holds a single value for the one cell.
		int cellPos = 0;
		int cellId = ((cellList == null) ? 0 : cellList[0]);
		for (int i = base.m_model.Grid.Cells[cellId].KL - 1; i < base.m_NK; i++)
		{
			if (data.Length != 0 && data[0] != null)
			{
				if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChlc != 0.0)
				{
					array[0][i] = data[0][i] / base.m_model.WQModule.CChlc;
				}
				else if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChlc != 0.0)
				{
					float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
					array[0][i] = data[0][i] / base.m_model.WQModule.CChlc * thickness;
				}
				else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
				{
					float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
					array[0][i] = data[0][i] * thickness;
				}
				else
				{
					array[0][i] = data[0][i];
				}
			}
			if (data.Length > 1 && data[1] != null)
			{
				if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChld != 0.0)
				{
					array[1][i] = data[1][i] / base.m_model.WQModule.CChld;
				}
				else if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChld != 0.0)
				{
					float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
					array[1][i] = data[1][i] / base.m_model.WQModule.CChld * thickness;
				}
				else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
				{
					float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
					array[1][i] = data[1][i] * thickness;
				}
				else
				{
					array[1][i] = data[1][i];
				}
			}
			if (data.Length <= 2 || data[2] == null)
			{
				continue;
			}
			if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && (double)base.m_model.WQModule.CChlg != 0.0)
			{
				array[2][i] = data[2][i] / base.m_model.WQModule.CChlg;
				continue;
			}
			if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)base.m_model.WQModule.CChlg != 0.0)
			{
				float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
				array[2][i] = data[2][i] / base.m_model.WQModule.CChlg * thickness;
				continue;
			}
			if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
			{
				float thickness = depth[cellPos] * base.m_model.Grid.Cells[cellId].DZC[i];
				array[2][i] = data[2][i] * thickness;
				continue;
			}
			array[2][i] = data[2][i];
		}
		return array;
	}

	/// <summary>
	/// Converts one cell's per-class profile. If data is null or has fewer rows than NALGAE, every
	/// layer is skipped and the initial array is returned. Unlike GetData103, the per-area units
	/// apply layer by layer here. Example for g biomass/m2: value 2, depth 5, DZC 0.2 and
	/// carbon_to_biomass_ratio 2.5 give 2 × 1 × 2.5 = 5.
	/// </summary>
	public virtual float[][] GetDataHF103(float[][] data, float depth, Cell cell)
	{
		_ = base.m_model.WQModule;
		float[][] array = null;
		array = EVRALIX.Common.SystemHelpers.ArrayResize.New(base.m_model.NALGAE, base.m_NK);
		for (int i = cell.KL - 1; i < base.m_NK; i++)
		{
			if (data == null || data.Length < base.m_model.NALGAE)
			{
				continue;
			}
			for (int j = 0; j < base.m_model.NALGAE; j++)
			{
				float carbon_to_chla_ratio = base.m_model.PhytoModule.Classes[j].carbon_to_chla_ratio;
				if (UnitOption == WQBioUnitOptions.ug_Chla_Per_L && data[j] != null && (double)carbon_to_chla_ratio != 0.0)
				{
					array[j][i] = data[j][i] / carbon_to_chla_ratio;
				}
				else if (UnitOption == WQBioUnitOptions.mg_Chla_Per_m2 && (double)carbon_to_chla_ratio != 0.0)
				{
					float thickness = depth * cell.DZC[i];
					array[j][i] = data[j][i] / carbon_to_chla_ratio * thickness;
				}
				else if (UnitOption == WQBioUnitOptions.g_Biomass_Per_m2)
				{
					float carbon_to_biomass_ratio = base.m_model.PhytoModule.Classes[j].carbon_to_biomass_ratio;
					float thickness = depth * cell.DZC[i];
					array[j][i] = data[j][i] * thickness * carbon_to_biomass_ratio;
				}
				else if (data[j] != null)
				{
					array[j][i] = data[j][i];
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Reads high-frequency data for ID when the index is positive, or when the index is 0 but time
	/// is past TBEGIN. Otherwise it falls back to initial conditions. So index 0 at exactly TBEGIN
	/// uses initial conditions, while index 0 one step later reads the file.
	/// </summary>
	public float[][] GetValuesHFOutput(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
	{
		_ = base.m_model.WQModule;
		float[][] array = null;
		float[][][] icValues = null;
		float[][] result = null;
		savewq = IndexWQSaved((timeIdx != 0) ? 1 : 0);
		int[] icCells = new int[1] { cell.ID - 1 };
		if (timeIdx > 0 || (time > base.m_model.Timing.TBEGIN && timeIdx >= 0))
		{
			array = outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);
		}
		else
		{
			icValues = GetWQIC(ID, icCells);
			if (icValues != null && icValues.Length != 0)
			{
				array = new float[icValues.Length][];
				for (int i = 0; i < icValues.Length; i++)
				{
					// Each class's initial-condition row holds the single requested cell. Rows
					// with no cells are left null.
					if (icValues[i].Length != 0)
					{
						array[i] = icValues[i][0];
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Unlike GetValues, the time index is used as given, with no GetTimeIdx normalisation.
	/// </summary>
	public override float[][][] GetCellValues(double time, int timeIdx, int[] cellList = null)
	{
		float[][][] array = null;
		float[][][] data = null;
		float[] depth = base.m_model.Results.GetWaterDepth(time, timeIdx, cellList);
		if (IsVer103())
		{
			data = GetCellValuesOutput(time, timeIdx, cellList);
			return GetData103(data, depth, cellList);
		}
		data = GetCellValuesOutput(time, timeIdx, cellList);
		return GetData102(data, depth, cellList);
	}

	public float[][][] GetCellValuesOutput(double time, int timeIdx, int[] cellList = null)
	{
		int num = cellList?.Length ?? base.m_model.Grid.LC;
		_ = base.m_model.WQModule;
		float[][][] result = null;
		float[][][] array = null;
		savewq = IndexWQSaved((timeIdx != 0) ? 1 : 0);
		array = ((timeIdx <= 0) ? GetWQIC(Parameters.WQ_Bio, cellList) : base.m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList));
		return array;
	}

	/// <summary>
	/// Returns [cell][layer] values for the selected class option. Without a cell list it goes
	/// through GetValues, which normalises the time index; with a list it goes through
	/// GetCellValues. A model with exactly one class returns that class regardless of ClassOption.
	/// An option outside -1 to m_NC returns null.
	/// </summary>
	public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
	{
		_ = cellList?.Length ?? base.m_model.Grid.LC;
		_ = 0f;
		float[][][] array = null;
		UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
		array = ((cellList == null) ? GetValues(time, timeIdx, cellList) : GetCellValues(time, timeIdx, cellList));
		if (array == null)
		{
			return null;
		}
		if (base.m_NC == 1)
		{
			return array[0];
		}
		if (array == null || lyrOpts.ClassOption < -1 || lyrOpts.ClassOption > base.m_NC)
		{
			return null;
		}
		return GetClassValues(array, lyrOpts.ClassOption, cellList)[0];
	}

	/// <summary>
	/// values is [class][cell]. A positive clsOpt returns a reference to that class's row, not a
	/// copy. Option 0 sums classes with mobility_flag 1 and option -1 sums those with flag 0.
	/// Example: flags 1, 1, 0 with values 2, 3, 4 give 5 for option 0 and 4 for option -1. A NaN in
	/// any included class makes the cell NaN, because later additions to NaN stay NaN.
	/// </summary>
	public override float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
	{
		if (values == null || clsOpt < -1 || clsOpt > values.Length)
		{
			return null;
		}
		int cellCount = cellList?.Length ?? base.m_model.Grid.LC;
		_ = values.Length;
		float[][] array = EVRALIX.Common.SystemHelpers.ArrayResize.New(1, cellCount);
		if (clsOpt > 0)
		{
			array[0] = values[clsOpt - 1];
		}
		else if (clsOpt == 0)
		{
			for (int i = 0; i < cellCount; i++)
			{
				array[0][i] = 0f;
				for (int j = 0; j < base.m_NC; j++)
				{
					if (base.m_model.PhytoModule != null && base.m_model.PhytoModule.Classes != null && values != null && j < values.Length && j < base.m_model.PhytoModule.Classes.Count && base.m_model.PhytoModule.Classes[j].mobility_flag == 1)
					{
						if (!float.IsNaN(values[j][i]))
						{
							array[0][i] += values[j][i];
						}
						else
						{
							array[0][i] = float.NaN;
						}
					}
				}
			}
		}
		else if (clsOpt == -1)
		{
			for (int k = 0; k < cellCount; k++)
			{
				array[0][k] = 0f;
				for (int l = 0; l < base.m_NC; l++)
				{
					if (base.m_model.PhytoModule != null && base.m_model.PhytoModule.Classes != null && values != null && l < values.Length && l < base.m_model.PhytoModule.Classes.Count && base.m_model.PhytoModule.Classes[l].mobility_flag == 0)
					{
						if (!float.IsNaN(values[l][k]))
						{
							array[0][k] += values[l][k];
						}
						else
						{
							array[0][k] = float.NaN;
						}
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// values is [class][cell][layer]. Unlike the two-dimensional overload, NaN values are skipped
	/// rather than propagated: flags 1 and 0 with values NaN and 3 give 0 for option 0 and 3 for
	/// option -1. Option -2 passes the range check and yields all zeros. The chosen option is
	/// stored in m_clsOpt.
	/// </summary>
	public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
	{
		if (values == null || clsOpt < -2 || clsOpt > base.m_NC)
		{
			return null;
		}
		m_clsOpt = clsOpt;
		int cellCount = cellList?.Length ?? base.m_model.Grid.LC;
		float[][][] array = EVRALIX.Common.SystemHelpers.ArrayResize.New(1, cellCount, base.m_NK);
		Cell cell = null;
		for (int i = 0; i < cellCount; i++)
		{
			_ = (cellList == null) ? i : cellList[i];
			cell = base.m_model.Grid.Cells[(cellList == null) ? i : cellList[i]];
			// Multi-layer cells start at their bottom active layer KL-1; a single-layer model
			// always uses layer 0.
			int firstLayer = ((base.m_NK == 1) ? 0 : (cell.KL - 1));
			for (int j = firstLayer; j < base.m_NK; j++)
			{
				array[0][i][j] = 0f;
				// A positive option larger than values.Length matches no branch and leaves zeros.
				if (clsOpt > 0 && clsOpt <= values.Length)
				{
					array[0][i][j] = values[clsOpt - 1][i][j];
					continue;
				}
				if (clsOpt == 0)
				{
					for (int k = 0; k < base.m_NC; k++)
					{
						if (base.m_model.PhytoModule != null && base.m_model.PhytoModule.Classes != null && values != null && k < values.Length && k < base.m_model.PhytoModule.Classes.Count && base.m_model.PhytoModule.Classes[k].mobility_flag == 1 && !float.IsNaN(values[k][i][j]))
						{
							array[0][i][j] += values[k][i][j];
						}
					}
					continue;
				}
				if (clsOpt != -1)
				{
					continue;
				}
				for (int l = 0; l < base.m_NC; l++)
				{
					if (base.m_model.PhytoModule != null && base.m_model.PhytoModule.Classes != null && values != null && l < values.Length && l < base.m_model.PhytoModule.Classes.Count && base.m_model.PhytoModule.Classes[l].mobility_flag == 0 && !float.IsNaN(values[l][i][j]))
					{
						array[0][i][j] += values[l][i][j];
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Builds a [cell][time][value] series. Each output stream is opened if needed and closed only
	/// if this method opened it. Escape, or a null result at any step, ends the series early. In
	/// that case timeCount and the ref timeIdxEnd drop to the last completed step, while the array
	/// keeps its full size with unfilled entries. Cells at or below HOFF depth get NaN in every
	/// element of that step.
	/// </summary>
	public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellList, IODiagnostic m_diag = null)
	{
		float[][][] array = null;
		double[] times = base.m_model.GetTimes(ID);
		// Example: with 10 stored times and a requested end of 15, the end becomes 9; a begin of 2
		// then gives 8 steps.
		timeIdxEnd = ((times == null) ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1));
		int timeCount = timeIdxEnd - timeIdxBegin + 1;
		// cellList must be non-null here, since its length sizes the result.
		int cellCount = cellList.Length;
		float[][][] values = new float[1][][];
		EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref array, cellCount, timeCount, 3);
		bool isOutOpened = base.m_out != null && base.m_out.IsOpened;
		if (base.m_out != null && !isOutOpened)
		{
			base.m_out.Open(false);
		}
		OutputWS outputWS = base.m_model.Results.OutputWS;
		bool wsOpened = outputWS != null && outputWS.IsOpened;
		if (outputWS != null && !wsOpened)
		{
			outputWS.Open(false);
		}
		// Clears any earlier escape request so that a fresh load is not cancelled at once.
		EVRALIX.Common.Utilities.isEscape = false;
		if (m_diag != null)
		{
			m_diag.Reset(timeCount);
		}
		if (times != null)
		{
			timeIdxEnd = ((timeIdxEnd >= times.Length) ? (times.Length - 1) : timeIdxEnd);
		}
		double tEnd = ((times != null) ? times[timeIdxEnd] : base.m_model.Timing.TEND);
		bool savewqLoaded = false;
		for (int i = 0; i < timeCount; i++)
		{
			int timeIndex = timeIdxBegin + i;
			if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
			{
				timeCount = i;
				timeIdxEnd = timeIndex - 1;
				break;
			}
			double time = ((times != null) ? times[timeIndex] : base.m_model.Timing.TBEGIN);
			// savewq is loaded only while it is null. A load at index 0 leaves savewqLoaded false,
			// so a later step may load again if savewq is still null.
			if (savewq == null && !savewqLoaded)
			{
				savewq = IndexWQSaved((timeIndex != 0) ? 1 : 0);
				savewqLoaded = timeIndex > 0;
			}
			float[] evelList = base.m_model.Results.GetWaterDepth(time, timeIndex, cellList);
			float[] bottomElevation = null;
			if (lyrOpts.LayerOption == -3)
			{
				bottomElevation = base.m_model.Results.GetBottomElevation(time, timeIndex, cellList);
			}
			if (lyrOpts.LayerOption == -4)
			{
				// Layer option -4 reduces the boundary group's cells to one withdrawal value,
				// computed before the null check below.
				int[] bCCells = GetBCCells(base.m_model, BCGroup);
				float[][] layeredValues = GetLayeredValues(time, timeIndex, lyrOpts, bCCells);
				float value_Withdrawal = GetValue_Withdrawal(base.m_model, time, BCGroup, timeIndex, layeredValues);
				if (layeredValues == null)
				{
					timeCount = i;
					timeIdxEnd = timeIndex - 1;
					break;
				}
				for (int j = 0; j < cellCount; j++)
				{
					int cellId = ((cellList == null) ? j : cellList[j]);
					Cell cell = base.m_model.Grid.Cells[cellId];
					float cellDepth = ((evelList != null) ? evelList[j] : cell.Depth);
					// Every requested cell receives the same withdrawal value in element 0.
					array[j][i][0] = value_Withdrawal;
					for (int k = 0; k < array[j][i].Length; k++)
					{
						if (cellDepth <= base.m_model.HOFF)
						{
							array[j][i][k] = float.NaN;
						}
					}
				}
			}
			else
			{
				values[0] = GetLayeredValues(time, timeIndex, lyrOpts, cellList);
				if (values[0] == null)
				{
					timeCount = i;
					timeIdxEnd = timeIndex - 1;
					break;
				}
				for (int l = 0; l < cellCount; l++)
				{
					int cellId = ((cellList == null) ? l : cellList[l]);
					Cell cell = base.m_model.Grid.Cells[cellId];
					float cellDepth = ((evelList != null) ? evelList[l] : cell.Depth);
					if (ID == Parameters.WQ_Bio_Density)
					{
						// Density values are already column totals in layer 0, so no vertical
						// aggregation is applied.
						array[l][i][0] = values[0][l][0];
					}
					else
					{
						float evel = ((bottomElevation != null) ? bottomElevation[l] : cell.BELV);
						// The row is replaced by the aggregation result, so its length follows
						// what ComputeVerticalAggregationByCell returns.
						array[l][i] = VerticalAggregation.ComputeVerticalAggregationByCell(base.m_model, cell, lyrOpts.LayerOption, values[0][l], cellDepth, evel, lyrOpts.Level);
					}
					for (int m = 0; m < array[l][i].Length; m++)
					{
						if (cellDepth <= base.m_model.HOFF)
						{
							array[l][i][m] = float.NaN;
						}
					}
				}
			}
			m_diag?.UpdateText(timeCount, i, time, tEnd, true);
		}
		if (base.m_out != null && !isOutOpened)
		{
			base.m_out.Close();
		}
		if (outputWS != null && !wsOpened)
		{
			outputWS.Close();
		}
		return array;
	}

	public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag = null)
	{
		// Sets the unit before delegating, so the high-frequency conversions reached through the
		// base method use this layer's unit.
		UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
		return base.GetTimeSeriesValuesHF(timeBegin, timeEnd, ref times, Tolerence, lyrOpts, cell, outputHF, outputHydHF, m_diag);
	}
}
