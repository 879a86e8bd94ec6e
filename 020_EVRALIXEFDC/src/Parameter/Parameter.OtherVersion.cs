using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Linq;

using System.Text;

using EVRALIX.Common;
using EVRALIX.Common.DataTypes;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.DataFile.EE7;
using EVRALIX.DataFile.EE8;
using EVRALIX.EFDC.BoundaryConditions;

using EVRALIX.Common.ArrayExtensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public abstract class Parameter
    {
        /// <summary>
        /// Occurs when new data is needed.
        /// </summary>
		public event EventHandler<EFDCDataEventArgs> UpdateData;

		public static int VIEW_TS  = 1;    // Time Series
		public static int VIEW_VP  = 2;	    // Vertical Profile
        public static int VIEW_LP  = 4;	    // Longitudinal Profile
        public static int VIEW_2DV = 8;	    // 2D Vertical/Lateral
        public static int VIEW_2DH = 16;	// 2D Horizontal/Top
        public static int VIEW_3D  = 32;	// 3D Volumetric
        public static int VIEW_CR  = 64;	// Cross Section
        public static int VIEW_LPT = 128;	// Laterally aggregated Longitudinal Profile


		// Operational Variables

		/// <summary>
		/// Parameter's display order in EFDC_Map
		/// </summary>
		public int Order { get { return m_Order; } set { m_Order = value; } }

		/// <summary>
		/// Parameter's classes
		/// </summary>
		public int Classes { get { return m_NC; } set { m_NC = value; } }

		/// <summary>
		/// Parameter's number of layers
		/// </summary>
		public int Layers { get { return m_NK; } set { m_NK = value; } }

		protected Model m_model;			// Reference to the model this parameter belongs to
		protected int m_NC;				// Number of classes associated with parameter
		protected int m_clsOpt = -1;		// Class option number
		protected int m_Order;             // Display order in menu
		protected int m_NK;                // Number of layers associated with parameter
		protected int m_lyrOpt;			// Vertical option number
        protected float m_ValidMin = float.MinValue;		// Minimum Valid Value
		protected float m_ValidMax = float.MaxValue;		// Maximum Valid Value
		protected int m_uid;				// Index of the units system being used(0=Model Units 1=Display Units).
		protected Units[] m_units = new Units[2];// Class of conversions.  Index 0 should contain Model Units, 
		// Index 1 should contain Display Units.
		protected string m_format = "F3";	// Number of decimal points to display for value panel
		protected string m_prefixNameHF = "";	// Prefix name for output file of High Frequency 
		protected View3DType m_3D;			// Default 3D View Option
		protected bool m_editable;			// Editable flag similar to active
		public bool Active = true;         // Active flag for parameter 
		public int ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D | VIEW_CR | VIEW_LPT;
		protected Output m_out;				// Output file object
		protected int m_offset;			// Byte offset address in output file
		protected int m_size;				// Byte size in output file
		protected IODiagnostic m_diag;			// Progress reporting?
		public Group Group;				// Which group does the parameter belong to?

		// Parameter Descriptors
		public Parameters ID;			// Content ID of the parameter
		public string Name;				// Name of the parameter
		public string Desc;				// Description of the parameter content
		public string Abbr;				// Abbreviation of the name
		public int Index;				// Index for the parameter in model's parameter list
		public BoundaryGroup BCGroup;		// Associated Boundary Condition Group

		/// <summary>
		/// Is the parameter editable
		/// </summary>
		public bool IsEditable { get { return m_editable; } }

		// Transient Data
		protected EFDC_Layer _d2DH;			// Horizontal aggregated layer

		/// <summary>
		/// Diagnostic Output - default null
		/// </summary>
		public IODiagnostic Diag { get { return m_diag; } set { m_diag = value; } }

		/// <summary>
		/// Number of significant digits to display in Value or Load Panel
		/// </summary>
		public string Format { get { return m_format; } set { m_format = value; } }

		public UnitSystem UnitSystem { get { return (UnitSystem)m_uid; } set { m_uid = (int)value; } }

		/// <summary>
		/// Model's units and display units
		/// </summary>
        public Units[] Units { get { return m_units; } set { m_units = value; } }

		/// <summary>
		/// Model's units
		/// </summary>
		public Units ModelUnits { get { return m_units[0]; } set { m_units[0] = value; } }

		/// <summary>
		/// Display's units
		/// </summary>
		public Units DisplayUnits { get 
				{ return m_units != null && m_units.Length > 1 ? m_units[m_uid] : null; }
			set { if (m_units != null && m_units.Length > 1) { m_units[m_uid] = value; } }
		}

		/// <summary>
		/// Output record object, if applicable, else null
		/// </summary>
		public Output Output { get { return m_out; } set { m_out = value; } }

        /// <summary>
        /// Reads initial conditions from model
        /// </summary>
        /// <returns></returns>
        public float[][][] IC { get { return GetIC(null); } set { SetIC(value); } }

		/// <summary>
		/// Gets the set parameter class option
		/// </summary>
		public int ClassOpt { get { return m_clsOpt; } }

		/// <summary>
		/// Get high frequency output prefix name 
		/// </summary>
		public string PrefixNameHF { get { return m_prefixNameHF; } }

		/// <summary>
		/// View 3D option
		/// </summary>
		public View3DType View3D { get { return m_3D; } set { m_3D = value; } }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="model">Model reference for the parameter</param>
		/// <param name="id">Parameter content identifying code</param>
		public Parameter(Model model, Parameters id)
		{
			m_model = model;
			ID = id;

			// The parameter registers itself in the model's list during construction, before
			// derived constructors run.
			model.Parameters.AddParameter(id, this);
			// Both unit slots start dimensionless, so conversion does nothing until real units are
			// set.
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless()};
		}

		/// <summary>
		/// Get time record index
		/// </summary>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">New time index referenced with UpdateData event</param>
		/// <returns></returns>
		public virtual int TimeIndex(double time, int timeIdx)
		{
            // Meaning of (this.Output != null && this.Output.Times == null)
            // if cache not empty, then configuration is not updated, so return -1
			return m_out != null && m_out.Times == null ? m_out.TimeIndex(time, timeIdx, m_diag) : -1;
		}

		/// <summary>
		/// Set valid parameter value range (at the model units)
		/// </summary>
		/// <param name="minRange">Specified Minimum Range of the Parameter</param>
		/// <param name="maxRange">Specified Maximum Range of the Parameter</param>
		public void SetValidRange(float minRange = Single.NaN, float maxRange = Single.NaN)
		{
			// NaN or an infinite bound pointing the wrong way leaves the current limit in place.
			if (!Single.IsNaN(maxRange) && maxRange > Single.NegativeInfinity) { m_ValidMax = maxRange; }
			if (!Single.IsNaN(minRange) && minRange < Single.PositiveInfinity) { m_ValidMin = minRange;	}
		}

		/// <summary>
		/// Gives back the value within range if outside of range
		/// </summary>
		/// <param name="value">Parameter value</param>
		/// <param name="alert">If out-of-bounds, give alert and/or make adjustment</param>
		/// <returns></returns>
		public float ValueInRange(float value, bool alert = false)
		{
			if (value < m_ValidMin) return m_ValidMin;
			if (value > m_ValidMax) return m_ValidMax;
			return value;
		}

		/// <summary>
		/// Specified value is in parameter's specified valid range
		/// </summary>
		/// <param name="value">Parameter value</param>
		/// <param name="alert">If out-of-bounds, give alert</param>
		/// <returns>(T/F) Is value in specified valid range</returns>
		public bool IsRangeValid(float value, bool alert = false)
		{
			bool inRange = (value >= m_ValidMin && value <= m_ValidMax);
			string msg = string.Format("The value of {0} should be between {1} and {2}.", Name, m_ValidMin, m_ValidMax);
			if (!inRange && alert) DialogService.Show(msg);
			return inRange;
		}

		/// <summary>
		/// Convert specified native Model value to Display Units
		/// </summary>
		/// <param name="value">Value to convert</param>
		/// <returns>Converted value</returns>
		public double DisplayValue(double value)
		{
			// Unit system 0 means model units and returns the value unconverted.
			return ModelUnits != null && m_uid != 0 ? EVRALIX.Common.UnitConversion.Units.Convert(value, m_units[0], m_units[m_uid]) : value;
		}

		/// <summary>
		/// Convert specified native Model value to Display Units
		/// </summary>
		/// <param name="value">Value to convert</param>
		/// <returns>Converted value</returns>
		public float DisplayValue(float value)
		{
			return ModelUnits != null && m_uid != 0 ? (float)EVRALIX.Common.UnitConversion.Units.Convert(value, m_units[0], m_units[m_uid]) : value;
		}

		/// <summary>
		/// Get the Parameter's name and units
		/// </summary>
		/// <returns>Name + DisplayUnits</returns>
		public string NameWithUnits()
		{
			string lbl = Name;
			if (DisplayUnits != null) lbl += DisplayUnits.AsPrefix();
			return lbl;
		}

		/// <summary>
		/// Get the Parameter's abbreviation/alias and units
		/// </summary>
		/// <returns>Abbr + DisplayUnits</returns>
		public string AbbrWithUnits()
		{
			string lbl = Abbr;
			if (DisplayUnits != null) lbl += DisplayUnits.AsPrefix();
			return lbl;
		}

		/// <summary>
		/// Get the Parameter's name
		/// </summary>
		/// <returns>Name</returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Check layer and class indices are valid
		/// </summary>
		/// <param name="lyrIdx">Layer index</param>
		/// <param name="clsIdx">Class index</param>
		/// <param name="level">Fixed layer level e.g. 0.1 or 10.0</param>
		/// <returns>Are indices valid?</returns>
		public bool LayerIsValid(int lyrIdx, int clsIdx, object level)
		{
			// Indices equal to the count pass, and negative indices are not rejected.
			if (lyrIdx > m_NK || clsIdx > m_NC)
				return false;
			return true;
		}

		/// <summary>
		/// Get parameter's class values according to specified class options
		/// [CutomData[ClassLayers][j / k]
		/// </summary>
		/// <param name="values">Cell values for each class layer (values[ClassLayers][NC][NK]) of dat</param>
		/// <param name="clsOpt">Class option: Individual = {1...NC}, Total = {0), Average = {-1}</param>
		/// <param name="cellIdx">Active cell indices or NULL</param>
		/// <returns>Class's cell vertical values, [1][jk / NK]</returns>
		public virtual float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
		{
			// clsOpt runs from -1 (average) through 0 (total) to m_NC (one class, 1-based);
			// anything outside returns null.
			if (values == null || clsOpt < -1 || clsOpt > m_NC)
				return null;

			int numCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			float[][][] result = ArrayResize.New<float>(1, numCells, m_NK);

			if (clsOpt > 0)        // No total or average is required, just use specified class value
			{
				// The result aliases the caller's class array rather than copying it, so editing
				// the result edits values.
				result[0] = values[clsOpt - 1];
			}
			else                        // Compute Total or Weighted Average
			{
				int cValid;
				for (int j = 0; j < numCells; j++)
				{
					for (int k = 0; k < m_NK; k++)
					{
						result[0][j][k] = 0;
						cValid = 0;
						for (int c = 0; c < m_NC; c++)  // Now accumulate the average of each class
						{
							// Classes beyond values.Length are skipped, so a values array shorter
							// than m_NC averages only the classes it holds.
							if (c < values.Length && !Single.IsNaN(values[c][j][k]))
							{
								result[0][j][k] += values[c][j][k];
								cValid++;
							}
						}
						// Dividing by cValid when every class is NaN gives 0/0, so the cell
						// becomes NaN.
						if (clsOpt == -1) { result[0][j][k] /= cValid; }     // Weighted Average
					}
				}
			}

			return result;	// return whatis vertically stored
		}

		/// <summary>
		/// Get parameter's class values according to specified class options
		/// [CutomData[ClassLayers][j]
		/// </summary>
		/// <param name="values">Cell values for each class layer (values[ClassLayers][NC]) of dat</param>
		/// <param name="clsOpt">Class option: Individual = {1...NC}, Total = {0), Average = {-1}</param>
		/// <param name="cellIdx">Active cell indices or NULL</param>
		/// <returns>Class's cell vertical values, [1][j]</returns>
		public float[][] GetClassValues(float[][] values, int clsOpt, int[] cellIdx = null)
		{
			// Here the upper bound is values.Length instead of m_NC, so the number of classes
			// follows the array passed in.
			if (values == null || clsOpt < -1 || clsOpt > values.Length)
				return null;

			int numCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			float[][] result = ArrayResize.New<float>(1, numCells);

			if (clsOpt > 0)        // No total or average is required, just use specified class value
			{
				// The returned row is the caller's class row itself, not a copy.
				result[0] = values[clsOpt - 1];
			}
			else			// Compute Total or Weighted Average
			{
				int cValid, numClass = values.Length;
				for (int j = 0; j < numCells; j++) 
                {
					result[0][j] = 0;
					cValid = 0;
					for (int c = 0; c < numClass; c++)  // Now accumulate the average of each class
					{
						if (!Single.IsNaN(values[c][j]))
						{
							result[0][j] += values[c][j];
							cValid++;
						}
						else { result[0][j] = Single.NaN; }
					}
					if (clsOpt == -1) { result[0][j] /= cValid; }     // Weighted Average
				}
			}

			return result;	// return whatis horizontal Total/Average
		}

		public virtual float[][] GetTotalClasses(double time, int timeIdx, int[] cellIdx = null)
		{
			float[] WaterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
			float[][][] values = GetValues(time, timeIdx, cellIdx);
			if (values == null) return null;

			float[][] results = null;
			int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			ArrayResize.Resize2D<float>(ref results, n, m_model.Grid.KC);

			// Every class in values is summed regardless of m_NC.
			int m = values.Length;
			for (int j = 0; j < n; j++)
			{
				// Cells at or below the dry depth HOFF are left at zero in every layer.
				if (WaterDepth[j] > m_model.HOFF)
				{
					// Layers are summed from the cell's lowest active layer KL (1-based) up to KC;
					// layers below KL stay zero.
					for (int k=m_model.Grid.Cells[cellIdx == null ? j : cellIdx[j]].KL-1; k < m_model.Grid.KC; k++)
					{
						for (int c = 0; c < m; c++)
						{
							results[j][k] += values[c][j][k];
						}
					}
				}
			}

			return results;
		}

		/// <summary>
		/// Return initial conditions values
		/// double[NC][LC][KC]
		/// </summary>
		/// <returns></returns>
		public virtual float[][][] GetIC(int[] cellIdx=null) 
        { 
            return null;    // Specific parameter class overrides
        }

        /// <summary>
        /// Set the initial conditions values
        /// </summary>
        /// <param name="values"></param>
        public virtual void SetIC(float[][][] values) 
        {
        }

		/// <summary>
		/// Set parameter's specified class option
		/// </summary>
		/// <param name="clsOpt">Class option</param>
		public virtual void SetClassOption(int clsOpt)
		{
			m_clsOpt = clsOpt;
		}

		/// <summary>
		/// Return all the time values for the parameter
		/// </summary>
		/// <param name="forced"></param>
		/// <returns>Times array</returns>
		public virtual double[] GetTimes(bool forced = false)
		{
			return m_out != null ? m_model.Results.GetTimes(m_out, forced, m_diag) : m_model.Results.GetTimes(m_model.Results.OutputWS, forced, m_diag);
		}

		/// <summary>
		/// Gets the data values of the parameter at specified time
		/// </summary>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time index</param>
		/// <param name="cellIdx">Index of cells to load</param>
		/// <returns>Cell value array [ClassLayes][j][k] </returns>
		public virtual float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			if(m_out == null) return null;

			// A negative time skips the lookup and uses timeIdx as given; a negative index after
			// lookup yields null.
			if (time >= 0) timeIdx = m_out.TimeIndex(time, timeIdx, m_diag);
			return timeIdx >= 0 ? m_out.ReadData(ID, timeIdx, cellIdx): null;
		}

		/// <summary>
		/// Gets the data values of the parameter at specific time index
		/// </summary>
		/// <param name="timeIdx">Time index</param>
		/// <param name="cellIdx">Index of cells to load</param>
		/// <returns></returns>
		public virtual float[][][] GetValues(int timeIdx, int[] cellIdx = null)
		{
			if (m_out == null) return null;

			return timeIdx >= 0 ? m_out.ReadData(ID, timeIdx, cellIdx) : null;
		}

		/// <summary>
		/// Gets the data values of the parameter at specified time high frequency 
		/// </summary>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time index</param>
		/// <param name="isub">subset number for file(HFRE_HYD_.out, HFRE_WQ_.out, HFRE_WC_.out)</param>
		/// <param name="nPts">number of points for HFRE_HYD output from subset (np)</param>
		/// <param name="iPt">point number for HFRE_HYD output (l)</param>
		/// <param name="cell">customized cell</param>
		/// <returns></returns>
		public virtual float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
		{
			// Check file name for high frequency parameter output exist
			string fileName = GetFileNameHF(isub);    // Get file name
			if (!File.Exists(fileName))
			{
				return null;
			}

			// The reader type follows the prefix; any other prefix with a null outputHF leaves it
			// null.
			if (outputHF == null && m_prefixNameHF == "HFRE_HYD_")
				outputHF = new OutputHF_HYD(m_model, fileName);
			if (outputHF == null && m_prefixNameHF == "HFRE_WC_")
				outputHF = new OutputHF_WC(m_model, fileName);
			if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
				outputHF = new OutputHF_WQ(m_model, fileName);

			bool Opened = outputHF.IsOpened;
			// Files opened here are closed again, and an already open file stays open.
			if (!Opened) { outputHF.Open(fileName, true); }
			float[][] xResults = timeIdx < 0 ? null : outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);
			if (!Opened) { outputHF.Close(); }

			return xResults;
		}

		/// <summary>
		/// Gets values of each cell in specific layer for the parameter of the time specified
		/// </summary>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time record index, used if time < 0, if index < 0 =&gt; input time is not updated or the last time record index</param>
		/// <param name="lyrOpts">Layering and classing options</param>
		/// <param name="cellIdx">Active cell indices</param>
		/// <returns>Cell's class layer value array [j/lyrOpts.ClassOption]</returns>
        public virtual float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{
			// A class option above the class count returns null; 0 and -1 both fall through to the
			// branch below, which sums classes for 0 and averages them for -1.
			if (lyrOpts.ClassOption > m_NC) { return null; }

			timeIdx = GetTimeIdx(time, timeIdx);
			float[][][] values = GetValues(time, timeIdx, cellIdx);
			// A single class returns the stored array directly, without checking it against
			// cellIdx.
			if (lyrOpts.ClassOption > 0) { return values != null ? values[lyrOpts.ClassOption - 1] : null; }

			int jid;
			int LCL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			float[][] results = new float[LCL][];
			// Missing data gives zero-filled layers so the caller still gets an array of LCL
			// cells.
			if (values == null)
			{   // Initialize to zeros
				for (int j = 0; j < LCL; j++)
				{
					results[j] = new float[m_NK];
					for (int k = 0; k < m_NK; k++) { results[j][k] = 0; }
				}
			}
			else
			{	// Add up each class value one cell at a time
				for (int j = 0; j < LCL; j++)
				{
					jid = (cellIdx == null) ? j : cellIdx[j];	// Map cellIdx to j
					Cell cell = m_model.Grid.Cells[jid];
					results[j] = new float[m_NK];
					
					for (int k = 0; k < m_NK; k++)
					{
						results[j][k] = 0;
						int cValid = 0;
						for (int c = 0; c < m_NC; c++)
						{
							// NaN classes are skipped, so a cell whose classes are all NaN reads
							// as 0, not NaN.
							if (!Single.IsNaN(values[c][j][k]))
							{
								results[j][k] += values[c][j][k];
								cValid++;
							}
						}
						if (lyrOpts.ClassOption == -1 && cValid > 0) { results[j][k] /= cValid; }
					}
				}
			}
			return results;	// values[j/m_NK]
		}
		   
		public int GetTimeIdx(double time, int timeIdx)
		{
			int idx = timeIdx;
			if(m_out != null && time >= 0) { idx = m_out.TimeIndex(time, timeIdx, m_diag); }
			// A failed or negative index falls back to the first record, so callers always get
			// data from some time rather than none.
			if (idx < 0) { idx = 0; }
			return idx;
		}

        /// <summary>
        /// Peforms vertical aggregation into 1 layer according to specified layer options
        /// </summary>
        /// <param name="time">Cell time to pull data or negative for timeIdx pass through</param>
        /// <param name="timeIdx">Layer index, isub index for High Freq.</param>
        /// <param name="lyrOpts">Layer options</param>
        /// <param name="cellIdx">Cell indices for compute</param>
        /// <returns>Aggregated values [class][j]</returns>
		public virtual float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{
			// Depth and bottom elevation are read with the caller's time and index before
			// GetTimeIdx clamps the index.
			float[] WaterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, lyrOpts.UseIce);
            float[] BottomElevation = null;
            // Bottom elevation is needed only for layer option -3; otherwise each cell's static
            // BELV is used.
            if (lyrOpts.LayerOption == -3) { BottomElevation = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false); }

			timeIdx = GetTimeIdx(time, timeIdx);   // Ensure not less then zero

			float[][][] values = GetValues(time, timeIdx, cellIdx);
			if (values == null) return null;			// No data to process

			int c, jid;
			int LCL = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;	// Cell active cell count
            float[][] results = new float[m_NC][];

            for (c = 0; c < m_NC; c++)
            {
                results[c] = new float[LCL];	// Allocate results value arrays
                for (int j = 0; j < LCL; j++)
                {
                    jid = (cellIdx == null) ? j : cellIdx[j];	// Map cellIdx to j
                    var cell = m_model.Grid.Cells[jid];			// Active cell

                    // Without depth results the cell's static depth is used and no cell is masked
                    // as dry.
                    float wd = WaterDepth != null ? WaterDepth[j] : cell.Depth;
                    float belv = BottomElevation != null ? BottomElevation[j] : cell.BELV;

                    // Perform layer aggregation
                    if (m_NK == 1)  // Regular 2D Surface
                        results[c][j] = (WaterDepth != null && WaterDepth[j] <= m_model.HOFF) ? Single.NaN : values[c][j][0];
                    else // Vector3D type of output
                        results[c][j] = WaterDepth != null && WaterDepth[j] <= m_model.HOFF ? Single.NaN : 
                            VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, values[c][j], wd, belv, lyrOpts.Level)[0];
                }
            }
            // Classes are combined only after each has been reduced to one value per cell.
            return GetClassValues(results, lyrOpts.ClassOption, cellIdx);
		}

        /// <summary>
        /// Perform vertical aggregation into 1 layer according to specified layer options for High Frequency Output
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="isub"></param>
        /// <param name="nPts"></param>
        /// <param name="iPt"></param>
        /// <param name="outputHF"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public virtual float GetVerticallyAggregatedValuesForHF(double time, int timeIdx, LayerOptions lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
		{
			string fileName = GetFileNameHF(isub);  // Get file name
			if (!File.Exists(fileName)) { return Single.NaN; }

			// Get calculated water depth
			float waterDepth = m_model.Results.GetWaterDepthHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
			float bottomElev = m_model.Results.GetBottomElevatioHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);

			// Get parameter values from file
			float[][] ftmValues = outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);
			if (ftmValues == null) { return Single.NaN; }

            float agrRes = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, ftmValues, waterDepth, bottomElev, lyrOpts.Level, lyrOpts.ClassOption, 1)[0];
			return agrRes;	// aggregated value [1][j] we need just only one value []
		}

		/// <summary>
		/// Get file name for High Frequency output
		/// </summary>
		/// <param name="cellIdx">Cell index</param>
		/// <returns></returns>
		public string GetFileNameHF(int cellIdx)
		{
			// Get file name
			return Path.Combine(m_model.WorkPath, @"#output\" + string.Format("{0}{1}.OUT", m_prefixNameHF, (cellIdx + 1).ToString("000")));
		}

		/// <summary>
		/// Returns the layer aggregated times series values needed to produces a time series for EFDC_LP time series output.
		/// </summary>
		/// <param name="timeIdxBegin">Starting time index or first time &gt; 0?</param>
        /// <param name="timeIdxEnd">Ending time index or last time &lt; EndingTime output status</param>
		/// <param name="lyrOpts">Layering options</param>
		/// <param name="cellIdx">Cell indices</param>
		/// <param name="m_diag">Progress diagnostics</param>
		/// <returns>Time Series Data</returns>
		public virtual float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
		{
			float[][][] ftmValues = null;
            int lcl = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int timeIdx;

			bool outOpened = false;
			bool wsOpened = false;
			if (m_out != null) { outOpened = m_out.IsOpened; }
			// Files are opened here only if closed and closed again at the end, so a caller
			// holding them open keeps them open.
			if (m_out != null && !outOpened) { m_out.Open(false); }

			OutputWS outputWS = m_model.Results.OutputWS;
			if (outputWS != null) { wsOpened = outputWS.IsOpened; }
			if (!wsOpened && outputWS != null) { outputWS.Open(false); }

			// Get times from water surface output
			double[] times = m_model.GetTimes(ID, false, null, -1);
			// The end index is clamped to the last stored time and written back through the ref
			// parameter.
			timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

			int timesLength = timeIdxEnd - timeIdxBegin + 1;
			ArrayResize.Resize3D<float>(ref ftmValues, lcl, timesLength, 1);

			// Without a times array every step reports TBEGIN as its time.
			double time = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
			double finalEndTime = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

			if (m_diag != null) { m_diag.Reset(timesLength); }

			Utilities.isEscape = false;
			for (int i = 0; i < timesLength; i++)
			{
				timeIdx = timeIdxBegin + i;

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
				{
					// On escape or missing data, timeIdxEnd is set to the last step read; the
					// array keeps its full allocated length, so rows after the break stay zero.
					timesLength = i;
                    timeIdxEnd = timeIdx - 1;
					break;
				}

				time = times == null ? m_model.Timing.TBEGIN : times[timeIdx];

                // Get vertical aggregated value
				float[][] FtmValues = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
				if (FtmValues == null)
				{
					timesLength = i;
					timeIdxEnd = timeIdx - 1;
					break;
				}

                for (int j = 0; j < lcl; j++)
				{
                    // Only class row 0 is kept, which is the class-combined result from
                    // GetClassValues.
                    ftmValues[j][i][0] = FtmValues[0][j];
				}

				if (m_diag != null) { m_diag.UpdateText(timesLength, i, time, finalEndTime, true); }
			}

			if (m_out != null && !outOpened) { m_out.Close(); }
			if (!wsOpened && outputWS != null) { outputWS.Close(); }

			return ftmValues;
		}

        /// <summary>
        /// Calculate the active cell location in model struct
        /// </summary>
        /// <param name="cell">cell object</param>
        /// <param name="model">model object</param>
        /// <param name="iSub">out (return with isub index parameter)</param>
        /// <returns>active cell location in model (int.MinValue means doesn't existed)</returns>
		public static int GetLocationHF(Cell cell, Model model, out int iSub)
		{
			iSub = 0;
			// The first subset and location whose point falls inside the cell wins; later matches
			// are ignored.
			for (int i = 0; i < model.Linkage.Subsets.Count; i++)
			{
				for (int j = 0; j < model.Linkage.Subsets[i].Locations.Count; j++)
				{
					if (cell.Contains(model.Linkage.Subsets[i].Locations[j].X, model.Linkage.Subsets[i].Locations[j].Y, false))
					{
						iSub = i;
						return j;
					}
				}
			}
			// int.MinValue marks a cell with no high frequency point; iSub is then 0 and must not
			// be used.
			return int.MinValue;
		}

		/// <summary>
		/// Reads the layer aggregated time series values from high frequency files (example: 
		/// HFRE_HYD
		/// HFRE_WC 
		/// HFRE_WQ
		/// needed to produces a time series for EFDC_Time time series output.
		/// </summary>
		/// <param name="timeBegin">Starting time [tBegin]</param>
        /// <param name="timeEnd">Ending time [tEnd]</param>
        /// <param name="times">Times read from the high frequency file</param>
        /// <param name="lyrOpts">Layering options</param>
		/// <param name="cell">Cell to read</param>
		/// <param name="outputHF">High frequency output of the parameter</param>
		/// <param name="outputHydHF">High frequency hydrodynamic output</param>
		/// <param name="m_diag">Progress diagnostics</param>
		/// <returns>Time Series Data</returns>
		public virtual float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd,ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null, IODiagnostic m_diag = null)
		{
			float[][] ftmValues = null;
			int isub, timesLen;
			float[][][] hReferences = null;

			// Get isub & ipt: subset number (via cell location)
			// isub => subset number
			int iPt = GetLocationHF(cell, m_model, out isub);
			if (iPt == int.MinValue) { return null; } // cell is not belong to hydro results file ( *.out)
			int nPts = m_model.Linkage.Subsets[isub].Locations.Count;

			// Check file name for high frequency parameter output exist
			string fileName = GetFileNameHF(isub);              // Get file name
			if (outputHF == null) { return null; }

			// Read times
			bool Opened = outputHF.IsOpened;
			if (!Opened) { outputHF.Open(fileName, true); }

			// An empty file returns null after closing the output.
			if (outputHF.SnapShots == 0)
			{
				if (outputHF != null && outputHF.IsOpened) outputHF.Close();
				return null;
			}

			outputHF.ReadTimes(false, m_diag);
			if (outputHF.Times == null) outputHF.Times = new double[outputHF.SnapShots];

			timesLen = outputHF.SnapShots;
			// The first time record is overwritten with the model begin time.
			outputHF.Times[0] = m_model.Timing.TBEGIN;

			// Set time properties for HFRE_HYD_ object & set output HF hydro
			if (outputHF is OutputHF_HYD) ((OutputHF_HYD)outputHF).nPoints = nPts;

			ArrayResize.Resize2D<float>(ref ftmValues, timesLen, 3);
			hReferences = new float[timesLen][][];

			if (m_diag != null) { m_diag.Reset(timesLen); }

			// Get "WaterDepth" parameter to calculate layer aggregated value
			Parameter waterDepthParameter = m_model.GetParameter(Parameters.WaterDepth);

			// Read values for "WaterDepth"
			string FileName = Path.Combine(m_model.WorkPath, @"#output\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (isub + 1).ToString("000")));
			if (!File.Exists(FileName))
			{
				if (outputHF != null && outputHF.IsOpened) { outputHF.Close(); }
				return null;
			}

			// The hydrodynamic file must start closed; if it is already open both files are closed
			// and null is returned.
			if (outputHydHF == null) { outputHydHF = new OutputHF_HYD(m_model, FileName); }
			Opened = outputHydHF.IsOpened;
			if (!Opened) { outputHydHF.Open(FileName, true); }
			else
			{
				if (outputHF != null && outputHF.IsOpened) { outputHF.Close(); }
				if (outputHydHF != null && outputHydHF.IsOpened) { outputHydHF.Close(); }
				return null;
			}

			// WaterDepth time
			if (outputHydHF.Times == null) { outputHydHF.Times = new double[outputHydHF.SnapShots]; }
			outputHydHF.Times[0] = m_model.Timing.TBEGIN;

			// Loop for updating data for specific layer
			Utilities.isEscape = false;

			if (m_diag != null) { m_diag.Reset(timesLen); }

			int timesCounter = 0;
			double[] keptTimes = new double[timesLen];
			for (int i = 0; i < timesLen; i++)
			{
				// Only records inside [timeBegin, timeEnd] are aggregated; timesCounter packs them
				// from row 0.
				if (Utilities.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
				{
					if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
					{
						timesLen = i;
						break;
					}

					float[][] waterDepthHF = waterDepthParameter.GetValuesHF(0, i, isub, nPts, iPt, outputHydHF, cell);
					if (waterDepthHF == null) { timesLen = i; timeEnd = i-1; break; }	// Ran out of data, break out of loop

					float botElevHF = m_model.Results.GetBottomElevatioHF(0, i, isub, nPts, iPt, outputHydHF, cell);
					if (Single.IsNaN(botElevHF)) { timesLen = i; timeEnd = i-1; break; }	// No data at end time

					// Get vertical agregated values as time series
					hReferences[i] = GetValuesHF(0, i, isub, nPts, iPt, outputHF, cell);

					if (hReferences[i] == null) { timesLen = i; timeEnd = i-1; break; }	// No data at end time

                    ftmValues[timesCounter] = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, hReferences[i], waterDepthHF[0][0], botElevHF, lyrOpts.Level, lyrOpts.ClassOption, 1);
                    keptTimes[timesCounter] = outputHF.Times[i];
                    timesCounter++;
				}

				if (m_diag != null) { m_diag.UpdateText(timesLen, i, -1, -1, true); }
			}

			// times returns the records kept inside the time window.
			Array.Resize(ref keptTimes, timesCounter);
			times = keptTimes;

			if (outputHF.IsOpened) { outputHF.Close(); }
			if (outputHydHF.IsOpened) { outputHydHF.Close(); }

            // The array is cut to the packed rows; no
            // matches give an empty array.
            timesLen = timesCounter < 1 ? 0 : timesCounter;
			ArrayResize.Resize2D<float>(ref ftmValues, timesLen, 3);

			return ftmValues;	// [currentTimeLen][3] or NULL => there is no data in range [T1, T2]
		}

		/// <summary>
		/// Gets values of each cell for the parameter of the time specified including 3D views
		/// </summary>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time record index, used if time < 0, if index < 0 =&gt; input time is not updated or the last time record index</param>
		/// <param name="cellIdx">Active cell indices</param>
		/// <returns></returns>
		public virtual float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
		{
			return GetValues(time, timeIdx, cellIdx);
		}

		/// <summary>
		/// Builds a 2 Dimensional horizontal layer
		/// </summary>
		/// <param name="layer">2D Horizontal layer to update</param>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time record index, used if time==NaN otherwise updated</param>
        /// <param name="lyrOpts">Layering options</param>
		public virtual void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
		{
			// Parameters without VIEW_2DH in ViewOpt build no horizontal layer.
			if ((this.ViewOpt & VIEW_2DH) == 0) return;         // Not an available surface view

			m_lyrOpt = lyrOpts.LayerOption;
			m_clsOpt = lyrOpts.ClassOption;
			float[][] results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, null);

			if (results != null)	// Results map to model cells
			{
				string Lname = Name;
                if (m_NC > 1 && Group == Group.SedimentBed)
                {
                    // SedimentLayerName may change lyrOpts.ClassOption through ref before it is
                    // copied into the layer.
                    Lname = VerticalAggregation.SedimentLayerName(m_model, this, m_model.KB, lyrOpts.LayerOption, ref lyrOpts.ClassOption, lyrOpts.Level, m_NK <= 1);
                }
                // Layer label for water/fish quality
                if (m_NK > 1 && this.ID != Parameters.Bed_Load)
                {
                    Lname += VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);
                }

				// A new surface is wired to UpdateLayerData2DH so later time changes reload
				// through that handler.
				if (layer == null)	// Need to create new layer from scratch
				{
					layer = new EE_Surface(0, m_model, this, null);
					layer.DataLoading += UpdateLayerData2DH;
				}

				// Names and formats set by the user are kept.
				if (!layer.IsUserChanged) { layer.Name = Lname; layer.Format = m_format; }
				layer.Level = lyrOpts.Level;
				layer.Parameter = this;
				layer.Group = Group;
				layer.StationId = lyrOpts.StationId;
				layer.LayerOption = lyrOpts.LayerOption;
				layer.ClassOption = lyrOpts.ClassOption;
				layer.ToxicOption = lyrOpts.ToxicOption;
				layer.WQOption = lyrOpts.WQOption;
				layer.DOCutoff = lyrOpts.DOCutoff;
				layer.TimeIdx = timeIdx;
				layer.UseIce = lyrOpts.UseIce;
				layer.OrthorPositive = lyrOpts.OrthorPositive;
				layer.BlockTimeId = lyrOpts.BlockTimeId;
				layer.TimeOption = lyrOpts.TimeOption;
				layer.TimeLen = lyrOpts.TimeLen;
				layer.Time = time;

				if (results != null)
				{
					if (layer is HabitatLayer)
					{
						HabitatLayer habLayer = (HabitatLayer)layer;
						habLayer.GetData();
					}
					else if (layer is EE_Surface)
					{
						((EE_Surface)layer).Update2DH(results[0]);
					}
				}
			}
			else
			{
				// When there is no data, an existing surface is cleared instead of keeping stale
				// values.
				if (layer is EE_Surface) { ((EE_Surface)layer).Update2DH(null); }
			}
		}

		/// <summary>
		/// Update the Parameter 2D vector (Velocity, Wind...) for horizontal output
		/// </summary>
		/// <param name="layer">Vector layer object</param>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Layer index</param>
		/// <param name="lyrOpt">Layer option</param>
        /// <param name="fixedLevel">Fixed layer</param>
		public virtual void BuildVector2DH(ref EFDC_Layer layer, double time, int timeIdx, int lyrOpt, object fixedLevel)
		{
			if ((this.ViewOpt & VIEW_2DH) == 0) return;         // Not available surface view

            LayerOptions lyrOpts = new LayerOptions(layer);
            // Vectors are always class-averaged (-1), whatever class the layer had.
            lyrOpts.ClassOption = -1;
            lyrOpts.LayerOption = lyrOpt;
            lyrOpts.Level = fixedLevel;
            float[][] results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, null);

			if (results != null)	// Results mapped from Model grid to customized grid
			{
                string Lname = Name;
                if (m_NK > 1) { Lname += VerticalAggregation.LayerName(lyrOpt, m_model.Grid.KC, fixedLevel); }

                if (layer == null)	// Need to create new layer from scratch
                {
                    layer = new EE_Vector2D(0, m_model, this, results);
                    // Wind vectors start with their own display scale; it is set only when the
                    // layer is created.
                    if (this.ID == Parameters.WindVector) { ((EE_Vector2D)layer).Scale = 9.6f; }
                    layer.DataLoading += UpdateVectorData2DH;
                }
                if (!layer.IsUserChanged) { layer.Name = Lname; }
                
				layer.Level = fixedLevel;
				layer.Group = Group;
                layer.LayerOption = lyrOpt;				
				layer.Time = time;
				
				EE_Vector2D v2d = (EE_Vector2D)layer;
				v2d.Update2DH(results);
				if (v2d.IsLabeled && v2d.IsLabeled) { v2d.GenerateLables(); }
			}
		}

		/// <summary>
		/// Compose a 2D vertical profile for parameter
		/// </summary>
		/// <param name="layer">2D Layer</param>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time record index, if &lt; 0 and time &gt; = 0, will default to last index time found before specified time</param>
        /// <param name="lyrOpts">Layer Options</param>
        /// <param name="cellIdx">Cells selected</param>
        public virtual float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx)
		{
			m_clsOpt = lyrOpts.ClassOption;
			float[][] values = GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);
			if (values != null)
			{
				if (layer == null)
				{
					layer = new EFDC_Layer(0, m_model, this);
					layer.DataLoading += UpdateLayerData2DV;
				}
				layer.Time = time;
				layer.Parameter = this;
				layer.Group = Group;
				layer.ClassOption = lyrOpts.ClassOption;
			}
			// SedimentLayerName may have rewritten lyrOpts.ClassOption for bottom parameters
			// before the values were built.
			return values;	// 0 - lyrOpts.ClassOption might have been reset for bottom parameters
		}

		/// <summary>
		/// Update 3D view elements
		/// </summary>
		/// <param name="layer">The Layer to update</param>
		/// <param name="time">Time value</param>
        /// <param name="clsOpt">Class Option</param>
        /// <param name="lyrOpt">Layer Option</param>
        /// <param name="fixedLevel">Fixed Layer</param>
		private void UpdateLayer3D(ref EFDC_Layer layer, double time, int clsOpt, int lyrOpt, object fixedLevel)
		{
			if (layer == null) return;
			if (layer.IsUserChanged) return;
			string layerLbl = Name;
			int cls = clsOpt;
			bool useIdxTime = false;

			switch (ID)
			{
				// Bed parameters force the class to -1 so the label carries no class suffix; the
				// listed bed map types also set useIdxTime.
				case Parameters.Bed_Top: cls = -1; useIdxTime = true; layer.Format = "F0"; break;
				case Parameters.Bed_Change: cls = -1; useIdxTime = true; break;
				case Parameters.Bed_Map: cls = -1; useIdxTime = true; break;
				case Parameters.Bed_Topography:
					cls = -1; useIdxTime = true; break;  // Sediment Map
				case Parameters.Bed_WetDensity:
				case Parameters.Bed_Porosity:
				case Parameters.Bed_D50:
				case Parameters.Bed_Thick:
					cls = -1; break;
			}

			if (cls == 0) { layerLbl = "Total " + layerLbl; }	// Total classes
			else if (cls > 0)		// Append class name if individual class
			{
				// Class numbers are 1-based into the sediment module's class list.
				layerLbl = Name + " #" + cls.ToString() + " - " + m_model.SedimentModule.Classes[cls-1].Name;
			}

			layer.Name = layerLbl;
			layer.ClassOption = cls;
		}

		/// <summary>
		/// Update 3D view elements
		/// </summary>
		/// <param name="viewer">EVRALIX 3D viewer object</param>
		/// <param name="layer">The Layer to update</param>
		/// <param name="time">Time value</param>
        /// <param name="lyrOpts">Layering options</param>
		/// <param name="cellIdx">Indices of cells to update</param>
		public virtual void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{
			if ((this.ViewOpt & VIEW_3D) == 0) return;						// Not an available volume view
			float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, null, false, lyrOpts.UseIce);
			float[] bottomElev = m_model.Results.GetBottomElevation(time, timeIdx, null, false);

			switch (m_3D)
			{
				case View3DType.VolumeWC:
				case View3DType.VolumeBed:
                case View3DType.VolumeZLJ:
					float[][] layeredValues = GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);

					if(layeredValues != null)
					{
                        if (layer == null)
						{
							layer = new EE_Volume(viewer, 0, m_model, this, time, layeredValues, waterDepth, bottomElev, cellIdx);
							layer.IsView3D = true;
						}
						if (!layer.IsUserChanged) layer.Name = Name;
						layer.Parameter = this;

						layer.Units = DisplayUnits;
						layer.LayerOption = lyrOpts.LayerOption;
                        layer.ClassOption = lyrOpts.ClassOption;
						layer.Group = Group;
						layer.Level = lyrOpts.Level;
						layer.TimeIdx = timeIdx;
						layer.Time = time;
					}

					// Non water-column volumes relabel through UpdateLayer3D; only VolumeWC pushes
					// new values into the volume here.
					if (m_3D != View3DType.VolumeWC) { UpdateLayer3D(ref layer, time, lyrOpts.ClassOption, lyrOpts.LayerOption, lyrOpts.Level); }

					if (m_3D == View3DType.VolumeWC)
					{
						EE_Volume v = layer as EE_Volume;
						if (v != null) { v.Update3D(viewer, time, 0, layeredValues, cellIdx); }
					}
					break;

				case View3DType.SurfaceGradient:
				case View3DType.SurfaceShade:
				case View3DType.BottomGradient:
				case View3DType.BottomShade:
				case View3DType.SurfaceTrack:
                case View3DType.BottomTrack:
					float[][] results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
					if (results != null)	// Vertically aggregated active cell results
					{
						if (layer == null)
						{
							if (m_3D == View3DType.SurfaceTrack)
                            { layer = new ShipTrackLayer(0, m_model, "", m_model.Timing.DateBase, m_model.UTMZ, true); }
							else if (m_3D == View3DType.BottomTrack)
							{ layer = new PropWashMeshLayer(0, m_model, lyrOpts.ClassOption); }
							else
							{ layer = new EE_Surface(0, m_model, this, null, true, m_3D); }
						}
						
						layer.Parameter = this;
						if (!layer.IsUserChanged) layer.Name = Name;

                        layer.Units = DisplayUnits;
						layer.LayerOption = lyrOpts.LayerOption;
                        layer.ClassOption = lyrOpts.ClassOption;
                        layer.Group = Group;
						layer.Level = lyrOpts.Level;
						layer.TimeIdx = timeIdx;
						layer.Time = time;
						layer.IsView3D = true;
                        
                        if (m_3D == View3DType.SurfaceTrack)
                        { ((ShipTrackLayer)layer).Update3D(viewer, time, 0, results[0], cellIdx); }
						else if (m_3D == View3DType.BottomTrack)
                        { ((PropWashMeshLayer)layer).Update3D(viewer, time, 0, results[0], cellIdx); }
						else
						{
							EE_Surface s = (EE_Surface)layer;
							s.UpdateData3D(results[0], layer.ColorRamp, cellIdx);
							s.Update3D(viewer, time, timeIdx, null, cellIdx);
						}
					}
					else { DialogService.Show("No data to create layer!"); }
					break;

				case View3DType.VectorWC:
					float[][][] v3d = GetValues(time, timeIdx, cellIdx);
					if (v3d != null && waterDepth != null && bottomElev != null)
					{
						if (layer == null)
						{
							layer = new EE_Vector3D(viewer, 0, m_model, this, time, v3d, waterDepth, bottomElev, cellIdx);
						}
                        if (!layer.IsUserChanged) { layer.Name = Name + ((!Name.EndsWith("Vector")) ? " Vector" : ""); }
						// This overwrites the " Vector" name set by the line above.
						if (!layer.IsUserChanged) layer.Name = Name;

						layer.Parameter = this;

						layer.Units = DisplayUnits;
						layer.Group = Group;

						layer.Level = lyrOpts.Level;
						layer.TimeIdx = timeIdx;
						layer.Time = time;

						((EE_Vector3D)layer).BuildVector(time, v3d, waterDepth, bottomElev, cellIdx);
						layer.IsView3D = true;
					}
					break;

				case View3DType.VectorSurface:
				case View3DType.VectorBed:
					// Surface and bed vectors are class-averaged like the 2D vector view.
					LayerOptions lyrOpts2 = new LayerOptions();
					lyrOpts2.ClassOption = -1;
					lyrOpts2.LayerOption = lyrOpts.LayerOption;
					lyrOpts2.Level = lyrOpts.Level;
					float[][] results2d = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts2);
					if (results2d != null)		// Results mapped from Model grid to customized grid
					{
						string label = Name;
						if (m_NK > 1) { label += VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level); }

                        if (layer == null)	// Need to create new layer from scratch
                        {
                            layer = new EE_Vector2D(0, m_model, this, results2d, m_3D);
                            layer.DataLoading += UpdateVectorData2DH;
                        }

                        if (!layer.IsUserChanged) { layer.Name = label; }

						layer.Level = lyrOpts.Level;
						layer.Group = Group;
						layer.LayerOption = lyrOpts.LayerOption;
						layer.Time = time;

						EE_Vector2D v2d = (EE_Vector2D)layer;
						v2d.Update2DH(results2d);
						if (v2d.IsLabeled) { v2d.GenerateLables(); }
						layer.IsView3D = true;
					}
					break;
			}
		}

		/// <summary>
		/// Update 3D Vector Layer
		/// </summary>
		/// <param name="viewer">EVRALIX 3D viewer object</param>
		/// <param name="layer">The layer to update</param>
		/// <param name="time">Time value</param>
		/// <param name="timeIdx">Time index</param>
		/// <param name="cellIdx">Indices of cells to update</param>
		public virtual void BuildVector3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, int[] cellIdx = null)
		{
			if ((this.ViewOpt & VIEW_3D) == 0) return;						// Not an available volume view
			float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, null, false, false);
			float[] bottomElev = m_model.Results.GetBottomElevation(time, timeIdx, null, false);
			float[][][] values = GetValues(time, timeIdx, cellIdx);
			if (values != null && waterDepth != null && bottomElev != null)
			{
				if (layer == null)
				{
					layer = new EE_Vector3D(viewer, 0, m_model, this, time, values, waterDepth, bottomElev, cellIdx);
				}
				else if (layer is EE_Vector3D)
				{
					((EE_Vector3D)layer).BuildVector(time, values, waterDepth, bottomElev, cellIdx);
				}
				if (!layer.IsUserChanged) { layer.Name = Name + ((!Name.EndsWith("Vector")) ? " Vector" : ""); }
				layer.Units = DisplayUnits;
				layer.Group = Group;
				layer.TimeIdx = timeIdx;
				layer.Time = time;
				
				layer.IsView3D = true;
			}
		}
		
		/// <summary>
		/// Updates the data values for the 2D Horizontal layer 
		/// </summary>
		/// <param name="sender">setter of the value</param>
		/// <param name="e">(Time, TimeIndex, LayerIndex, objectData)</param>
		public void UpdateLayerData2DH(object sender, EFDCDataEventArgs e)
		{
			EE_Surface l2DH = (EE_Surface)sender;
			double time = e.TimeValue;
			int timeIdx = e.TimeIndex;
            int classOption = e.ClassOption;
			int lyrOpt = e.LayerOption;
			object fixedLevel = e.Data;
			m_lyrOpt = lyrOpt; m_clsOpt = classOption;

            LayerOptions lyrOpts = new LayerOptions();
            lyrOpts.ClassOption = classOption;
            lyrOpts.LayerOption = lyrOpt;
            lyrOpts.Level = fixedLevel;

            float[][] results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts);
			if (results != null) { l2DH.Update2DH(results[0]); }
		}

		/// <summary>
		/// Updates the data values for the 2D Horizontal Vector layer 
		/// </summary>
		/// <param name="sender">setter of the value</param>
		/// <param name="e">(Time, TimeIndex, LayerIndex, objectData)</param>
		public void UpdateVectorData2DH(object sender, EFDCDataEventArgs e)
		{
			EE_Vector2D v2dh = (EE_Vector2D)sender;
            double time = e.TimeValue;
            int timeIdx = e.TimeIndex;
            int clsOpt = e.ClassOption;
            int lyrOpt = e.LayerOption;
			object fixedLevel = e.Data;
			m_lyrOpt = lyrOpt; m_clsOpt = clsOpt;

            LayerOptions lyrOpts = new LayerOptions();
            // The event's class option is stored in m_clsOpt, but the vector read itself always
            // averages classes.
            lyrOpts.ClassOption = -1;
            lyrOpts.LayerOption = lyrOpt;
			lyrOpts.Level = fixedLevel;

			float[][] results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts);
			if (results != null)
			{
				v2dh.Update2DH(results);
				if (v2dh.IsLabeled) { v2dh.GenerateLables(); }
			}
		}
		
		/// <summary>
		/// Updates the data values for the 2D Vertical layer 
		/// </summary>
		/// <param name="sender">setter of the value</param>
		/// <param name="e">(Time, TimeIndex, LayerIndex, objectData)</param>
		public void UpdateLayerData2DV(object sender, EFDCDataEventArgs e)
		{
			EFDC_Layer l2DV = (EFDC_Layer)sender;
			double time = e.TimeValue;
			int timeIdx = e.TimeIndex;
            int clsOpt = e.ClassOption;
			int lyrOpt = e.LayerOption;
			int[] cellIdx = e.SelectedCells;
			object fixedLevel = e.Data;
			m_lyrOpt = lyrOpt; m_clsOpt = clsOpt;
            LayerOptions lyrOpts = new LayerOptions(l2DV);
            lyrOpts.ClassOption = clsOpt;
            lyrOpts.LayerOption = lyrOpt;
            lyrOpts.Level = fixedLevel;

			float[][] results = GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);
		}

        /// <summary>
        /// Sets a cell's Initial Condition to the specified value.
        /// </summary>
        /// <param name="value">Value to assign</param>
        /// <param name="clsIdx">Class group index</param>
        /// <param name="cellIdx">Cell index to modify</param>
        /// <param name="lyrIdx">Layer index or -1 for all layers</param>
		public virtual void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
		{
		}

		/// <summary>
		/// Sets a cell's Initial Condition to the specified value.
		/// </summary>
		/// <param name="value">Value to assign</param>
		/// <param name="clsOpt">Class option</param>
		/// <param name="cellIdx">Cell Index</param>
		/// <param name="lyrOpt">Layer index or -1 for all layers</param>
		public virtual void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
		{
			if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
			// Only the lower bound is enforced; values above m_ValidMax are stored unchanged.
			if (value < m_ValidMin) value = m_ValidMin;

			// Layer option 1..NK picks one layer (1-based), 0 means all layers, -2 is the top bed
			// layer and -7 or -4 the bottom layer, valid only when the layer count matches.
			if (lyrOpt > 0 && lyrOpt <= m_NK)
			{
                // The class option becomes a 0-based class index, so 0 or -1 passes a negative
                // index on.
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, lyrOpt - 1);
			}
			else if (lyrOpt == 0)	// Update all the layers
			{
                for (int k = 0; k < m_NK; k++) 
                {
                    UpdateCellLayerIC(value, clsOpt - 1, cellIdx, k);
                }
			}
			else if (lyrOpt == -2 && m_NK == m_model.KB) 
            {
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, m_NK - 1);
            }
			else if ((lyrOpt == -7 && m_NK == m_model.Grid.KC) || (lyrOpt == -4 && m_NK == m_model.KB))
            {
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, 0);
            }
			else
            {
				DialogService.Show("Invalid layer option!");
            }
		}

		/// <summary>
		/// Set the initial condition for LC cells for the specified class layer
		/// </summary>
		/// <param name="data">Time value, or NULL for first available</param>
		/// <param name="clsOpt">Class option</param>
		/// <param name="cellIdx">Indices of Cells to update</param>
		/// <param name="lyrOpt">Layer option where (1, KC for all layers, 0 for bottom, KC+1 for total</param>
		public virtual void UpdateIC(float[] data, int clsOpt, int[] cellIdx, int lyrOpt)
		{
            // Without cellIdx, data must hold exactly LC values; with cellIdx, data is indexed in
            // step with cellIdx.
            if (data == null || cellIdx == null && data.Length != m_model.Grid.LC) return;

			int numCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < numCells; i++)
            {
                int j = cellIdx == null ? i : cellIdx[i];
				UpdateCellIC(data[i], clsOpt, j, lyrOpt);
			}
		}

		/// <summary>
		/// Get BC values at specified time
		/// </summary>
		/// <param name="model"></param>
		/// <param name="group"></param>
		/// <returns></returns>
		public int[] GetBCCells(Model model, BoundaryGroup group)
		{
			List<int> cellIndecies = new List<int>();

			if (group.Type == BoundaryType.Flow)
			{
				foreach (BcFlowCell cellFlow in group.Cells)
				{
					// Cell IDs are 1-based; the list holds 0-based indices, and boundary points
					// outside the grid are skipped.
					Cell cell = model.Grid.Cell(cellFlow.IPS, cellFlow.JPS);
					if (cell != null)
						cellIndecies.Add(cell.ID - 1);
				}
			}
			if (group.Type == BoundaryType.WR)
			{
				foreach (BcWRCell cellFlow in group.Cells)
				{
					Cell cell = model.Grid.Cell(cellFlow.IWRU, cellFlow.JWRU);
					if (cell != null)
						cellIndecies.Add(cell.ID - 1);
				}
			}

			return cellIndecies.ToArray();
		}

		/// <summary>
		/// Return the withdrawal value 
		/// </summary>
		/// <param name="model">Source model for valuation</param>
		/// <param name="time">Declare 'withdrawal' based on time</param>
		/// <param name="group">BC group</param>
		/// <returns></returns>
		public float GetValue_Withdrawal(Model model, double time, BoundaryGroup group, int timeIdx, float[][] data)
		{
			// -999 is returned when no flow is found, so callers must test for it before using the
			// value.
			float result = -999;
			float flow = 0;

			// Calculate average parameter value
			double[][] bcData = null;

			// bcData is filled per cell and layer; its sign marks direction, and only the sign
			// matching the group type (negative for Flow, positive for WR) counts toward the
			// average.
			double value = (float)BoundaryLayer.GetBC_Flow(model, group, time, out bcData, 0, -999d);
			bool bcIn = false;
			float avg = 0;
			float Q_Sum = 0;
			// Flow-weighted mean: two layers with values 2 and 4 and flows 1 and 3 give (2*1 +
			// 4*3) / (1 + 3) = 3.5.
			for (int i = 0; i < data.Length; i++)
			{
				for (int k = 0; k < model.Grid.KC; k++)
				{
					bcIn = false;
					if (group.Type == BoundaryType.Flow && bcData[i][k] < 0) { bcIn = true; }
					if (group.Type == BoundaryType.WR && bcData[i][k] > 0) { bcIn = true; }

					if (bcIn)
					{
						flow = (float)Math.Abs(bcData[i][k]);
						avg += data[i][k] * flow;
						Q_Sum += flow;
					}
				}
			}

			// If no layer carries flow in the counted direction, Q_Sum stays 0 and the -999
			// sentinel is returned instead of dividing by zero.
			if (Q_Sum > 0) { result = avg / Q_Sum; }
			return result;
		}
	}
}
