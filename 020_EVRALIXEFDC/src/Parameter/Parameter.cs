using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.Numerics;
using Common = EVRALIX.Common;


namespace EVRALIX.EFDC.Parameter
{
	public abstract class Parameter
	{
		/// <summary>
		/// Each view flag is a separate bit so ViewOpt can hold any combination. A new flag needs
		/// the next unused power of two, 256.
		/// </summary>
		public static int VIEW_TS = 1;
		public static int VIEW_VP = 2;
		public static int VIEW_LP = 4;
		public static int VIEW_2DV = 8;
		public static int VIEW_2DH = 16;
		public static int VIEW_3D = 32;
		public static int VIEW_CR = 64;
		public static int VIEW_LPT = 128;


		#region "Fields"

		protected Model m_model;
		protected int m_NC;     // number of classes
		protected int m_Order;     // column order in the report
		protected int m_NK;     // number of layers
		private int m_declaredNK = -1; // layer count from parameter metadata, if specified
		protected VerticalKind? m_vertical; // vertical characteristics
		protected int m_clsOpt = -1,
			m_lyrOpt;
		protected int m_uid;      // unit type
		protected View3DType m_3D;
		protected bool m_editable;

		protected float m_ValidMin = float.MinValue;      // valid range of the parameter should be set in the sub-classes
		protected float m_ValidMax = float.MaxValue;

		protected Output m_out;
		protected int m_offset;      // the column no. of the parameter data in the text output (THIN)
		protected int m_size;        // the size of data for the parameter  
		protected IODiagnostic m_diag;
		protected Units[] m_units = new Units[2];
		protected string m_format = "F3";    // output format
		protected string m_prefixNameHF = "";     //some parameters has special file names for HF output (i.e. ps, uu, vv, eddyx, eddyy, eddyz, salt, temp, etc)

		#endregion


		#region "Public fields"

		public Common.Enums.Group Group;
		public Common.Enums.Parameters ID;
		public string Name;
		public float[] Values;                   // cell values a layer computes for this parameter (HabitatLayer)
		public string Desc;
		public string Abbr;
		public int Index;
		public bool Active = true;
		public int ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D | VIEW_CR | VIEW_LPT;
		public BoundaryGroupBase BCGroup;
		#endregion


		#region Events
		public event EventHandler<EFDCDataEventArgs> UpdateData;
      #endregion

        #region "Properties"
        public bool IsEditable
        {
            get { return m_editable; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        /// <summary>
        ///   Number of speceies
        /// </summary>
        public int Classes
        {
            get { return m_NC; }
            set { m_NC = value; }
        }

        /// <summary>
        ///   number of layers
        /// </summary>
        public int Layers
        {
            get { return m_NK; }
            set { m_NK = value; }
        }

        /// <summary>
        ///   Layer count declared by the backend parameter definition, when present.
        /// </summary>
        public int DeclaredLayers
        {
            get { return m_declaredNK; }
        }

        /// <summary>
        /// The layer count is captured only the first time, while m_declaredNK is still -1. Later
        /// calls keep that first value even if Layers changes.
        /// </summary>
        public void CaptureDeclaredLayers()
        {
            if (m_declaredNK < 0)
                m_declaredNK = m_NK;
        }

        /// <summary>
        /// Vertical characteristic of the parameter:
        /// water column, surface (air-water), or bottom (water-sediment).
        /// If not explicitly set, inferred from the model's layer count.
        /// </summary>
        public VerticalKind Vertical
        {
            get
            {
                if (m_vertical.HasValue)
                    return m_vertical.Value;
                // Without an explicit setting, more than one layer means water column, and one
                // layer or fewer means surface.
                return m_NK > 1 ? VerticalKind.WaterColumn : VerticalKind.Surface;
            }
            set { m_vertical = value; }
        }

        public IODiagnostic Diag
        {
            get { return m_diag; }
            set { m_diag = value; }
        }

        /// <summary>
        ///   Output format
        /// </summary>
        public string Format
        {
            get { return m_format; }
            set { m_format = value; }
        }

        public UnitSystem UnitSystem
        {
            get { return (UnitSystem)m_uid; }
            set { m_uid = (int)value; }
        }

        public Units[] Units
        {
            get { return m_units; }
            set { m_units = value; }
        }

        public Units ModelUnits
        {
            get { return m_units[0]; }
            set { m_units[0] = value; }
        }

        /// <summary>
        /// The unit system value is used as an index into m_units. With two entries, 0 selects
        /// model units and 1 the alternate units. Fewer than two entries makes DisplayUnits null.
        /// </summary>
        public Units DisplayUnits
        {
            get
            {
                if (m_units == null || m_units.Length <= 1)
                    return null;
                else
                    return m_units[m_uid];
            }
            set
            {
                if (m_units != null && m_units.Length > 1)
                    m_units[m_uid] = value;
            }
        }

        public Output Output
        {
            get { return m_out; }
            set { m_out = value; }
        }

        /// <summary>
        ///   Values of the initial conditions
        /// </summary>
        public float[][][] IC
        {
            get { return GetIC(); }
            set { SetIC(value); }
        }

        public int ClassOpt
        {
            get { return m_clsOpt; }
        }

        public string PrefixNameHF
        {
            get { return m_prefixNameHF; }
        }

        public View3DType View3D
        {
            get { return m_3D; }
            set { m_3D = value; }
        }
        #endregion


        #region "Constructors"

        public Parameter(Model model, Common.Enums.Parameters id)
            : this(model, id, true)
        {
        }

        /// <summary>
        /// Passing register as false creates an instance without adding it to the model's parameter
        /// list. The unit pair starts as dimensionless for both unit systems.
        /// </summary>
        protected Parameter(Model model, Common.Enums.Parameters id, bool register)
        {
            m_model = model;
            ID = id;
            if (register)
                model.Parameters.AddParameter(id, this);

            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
        }

        #endregion



        /// <summary>
        ///   Get the index of archival snapshots that matches the given time
        ///   (To be overridden by subclass)
        /// </summary>
        /// <param name = "time">times in days</param>
        /// <param name = "timeIdx"></param>
        /// <returns>
        ///   -1    if no snapshot can be found at the specified time
        ///    0    if time is 0
        /// >  0     if found
        /// </returns>
        public virtual Int32 TimeIndex(double time, Int32 timeIdx)
        {
            if (m_out != null)
                return m_out.TimeIndex(time, timeIdx);
            else
                return -1;
        }


        /// <summary>
        /// NaN (the default) leaves a bound as it is. So SetValidRange(0) sets only the minimum. A
        /// maximum of negative infinity and a minimum of positive infinity are also ignored.
        /// </summary>
        public void SetValidRange(float minRange = float.NaN, float maxRange = float.NaN)
        {
            if (!float.IsNaN(maxRange) && maxRange > float.NegativeInfinity)
                this.m_ValidMax = maxRange;

            if (!float.IsNaN(minRange) && minRange < float.PositiveInfinity)
                this.m_ValidMin = minRange;
        }


        /// <summary>
        /// This function will check the range of the given  value and change the value to the min or max value if the value is outside the range.
        /// This can be used to filter out the read parameter values or read back the dragged data that are outside the valid range.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="alert"></param>
        /// <returns></returns>
        public float ValueInRange(float value, bool alert = false)
        {
            // NaN fails both comparisons and is returned unchanged.
            if (value < m_ValidMin)
                return m_ValidMin;

            else if (value > m_ValidMax)
                return m_ValidMax;

            else
                return value;

        }
        public bool IsRangeValid(float value, bool alert = false)
        {
            string message = string.Format("The value of {0} should be between {1} and {2}.", Name, m_ValidMin, m_ValidMax);

            // NaN fails both comparisons, so it is reported as out of range.
            bool retVal = value >= m_ValidMin && value <= m_ValidMax;
            if (!retVal & alert)
                EVRALIX.Common.SystemHelpers.DialogService.Show(message);

            return retVal;
        }



        public virtual Units ClassUnits(int classOption)
        {
            return null;
        }


        /// <summary>
        ///   Return the conveted value by multiplying the unit conversion factor
        /// </summary>   
        public double DisplayValue(double value)
        {
            if (m_units[0] == null)
                return value;

            // Unit system 0 or a missing model unit returns the value unchanged. Otherwise it is
            // converted from m_units[0] to m_units[m_uid].
            if (m_uid == 0)
                return value;
            else
                return Common.UnitConversion.Units.Convert(value, m_units[0], m_units[m_uid]);
        }

        public float DisplayValue(float value)
        {
            if (m_units[0] == null)
                return value;

            if (m_uid == 0)
                return value;
            else
                return (float)Common.UnitConversion.Units.Convert(value, m_units[0], m_units[m_uid]);
        }


        public string NameWithUnits()
        {
            var strn = Name;
            if (DisplayUnits != null)
                strn += DisplayUnits.AsPrefix();
            return strn;
        }

        public string AbbrWithUnits()
        {
            var strn = Abbr;
            if (DisplayUnits != null)
               strn += DisplayUnits.AsPrefix();
            return strn;
        }

        public override string ToString()
        {
            return this.Name;
        }

		/// <summary>
		/// Lookup order is ID first, then Group, then the sanitized Abbr, then the first three
		/// letters or digits of Name. An empty string is returned when none of these applies.
		/// </summary>
		public static string GetShortCode(Parameter par)
		{
			if (par == null) return "";

			switch (par.ID)
			{
				case Parameters.Salinity: return "SAL";
				case Parameters.Temperature: return "TEM";
				case Parameters.Tracer: return "TR";
				case Parameters.Floatables: return "SFL";
				case Parameters.TotalSuspendedSolids: return "TSS";
				case Parameters.Sediment: return "SED";
				case Parameters.SandBedLayer: return "SND";
				case Parameters.ToxicConstituents: return "TOX";
				case Parameters.Zooplanktons: return "ZOO";
				case Parameters.WaterSurfaceElevation: return "WSE";
				case Parameters.WaterDepth: return "DEP";
				case Parameters.InitialConditionSediment: return "BED";
			}

			switch (par.Group)
			{
				case Group.WaterQuality: return "WQ";
				case Group.Toxics: return "TOX";
				case Group.SedimentBed: return "BED";
				case Group.SedimentDiagenesis: return "SD";
				case Group.SurfaceFirstOrder: return "SF";
				case Group.RPEM: return "RPEM";
				case Group.SedimentAndWaterFluxes: return "SHF";
				case Group.Velocity: return "VEL";
				case Group.Hydrodynamics: return "HYD";
				case Group.WindSpeedandShearStress: return "WND";
				case Group.AtmosphericPressure: return "ATM";
				case Group.WaveEffects: return "WAV";
				case Group.LPT: return "LPT";
				case Group.Thermal: return "THM";
				case Group.Groundwater: return "GW";
				case Group.PowerAndWaste: return "PW";
				case Group.BedMorphology: return "CYC";
				case Group.WaterLevel: return "WL";
				case Group.Cohesives: return "WC";
			}

			if (!string.IsNullOrWhiteSpace(par.Abbr))
				return FileHelpers.SanitizeFileName(par.Abbr.Trim(), '_');

			if (!string.IsNullOrWhiteSpace(par.Name))
			{
				// heuristic: use up to 3 uppercase letters from the name
				var sb = new System.Text.StringBuilder();
				// Letters and digits of any case are taken and other characters skipped, then the
				// result is upper-cased. For example "pH 7" gives "PH7".
				foreach (var ch in par.Name)
				{
					if (char.IsLetterOrDigit(ch)) sb.Append(ch);
					if (sb.Length >= 3) break;
				}
				return sb.ToString().ToUpperInvariant();
			}

			return "";
		}


		public bool LayerIsValid(int lyrIdx, int clsIdx, object level)
        {
            // Only upper bounds are checked; level is not consulted.
            if (lyrIdx > m_NK || clsIdx > m_NC)
                return false;

            return true;
        }


		#region  Get Parameter Values ================================================================================

        /// <param name="cellIdx"> Which "cells" to return. Return all cells if omitted. </param>
        public virtual float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
        {
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return null;

            int count = 0;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] retVal = ArrayResize.New<float>(1, nc, m_NK);

            // The selected class slice is returned by reference, not copied. Writing into the
            // result changes the caller's values array.
            if (clsOpt > 0) // return this one class only
                retVal[0] = values[clsOpt - 1];

            else  // sum up classes or take average
            {
                for (int c = 0; c < nc; c++)
                    for (int k = 0; k < m_NK; k++)
                    {
                        retVal[0][c][k] = 0f;
                        count = 0;

                        // Classes beyond values.Length are skipped. The cell position c indexes
                        // values directly, so values must already be laid out for the requested
                        // cells.
                        for (int cls = 0; cls < m_NC; cls++)
                            if (cls < values.Length && !float.IsNaN(values[cls][c][k]))
                            {
                                retVal[0][c][k] += values[cls][c][k];
                                count++;
                            }

                        // The average counts only non-NaN classes. For example 2, NaN and 4 give a
                        // sum of 6 and an average of 3. If every class is NaN, count stays 0 and
                        // the float division 0/0 gives NaN.
                        if (clsOpt == -1) retVal[0][c][k] = retVal[0][c][k] / count;  // calculate average
                    }
            }

            return retVal;
        }

        public float[][] GetClassValues(float[][] values, int clsOpt, int[] cellIdx = null)
        {
            // Here the class option is bounded by the number of rows passed in, not by m_NC.
            if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;

            int count;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int nl = values.Length;
            float[][] retVal = ArrayResize.New<float>(1, nc);

            if (clsOpt > 0)
                retVal[0] = values[clsOpt - 1];
            else
            {
                for (int k = 0; k < nc; k++)
                {
                    retVal[0][k] = 0f;
                    count = 0;

                    // Unlike the 3D overload, this one does not skip NaN. Once a NaN is met the
                    // cell becomes NaN, and adding later entries keeps it NaN. For example [2,
                    // NaN, 4] yields NaN for both sum and average. Dry cells marked NaN upstream
                    // therefore stay NaN.
                    for (int lyr = 0; lyr < nl; lyr++)
                    {
                        if (!float.IsNaN(values[lyr][k]))
                        {
                            retVal[0][k] += values[lyr][k];
                            count++;
                        }
                        else
                            retVal[0][k] = float.NaN;
                    }

                    if (clsOpt == -1)
                        retVal[0][k] = retVal[0][k] / count;
                }
            }

            return retVal;
        }


		public virtual float[][] GetTotalClasses(double time, int timeIdx, int[] cellIdx = null)
		{
			float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
			if (depth == null) return null;

			float[][][] values = GetValues(time, timeIdx, cellIdx);
			if (values == null) return null;

			float[][] retVal = null;
			int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
			ArrayResize.Resize2D(ref retVal, nc, m_model.Grid.KC);

			int klCount = values.Length;
			for (int c = 0; c < nc; c++)
			{
				// Cells at or below HOFF depth are skipped, leaving their row as Resize2D provided
				// it.
				if (depth[c] <= m_model.HOFF) continue; //@Keep

				// Accumulation runs from the cell's KL layer (1-based) up to KC; layers below KL
				// are not summed.
				for (int lyr = m_model.Grid.Cells[cellIdx == null ? c : cellIdx[c]].KL - 1; lyr < m_model.Grid.KC; lyr++)
					for (int cls = 0; cls < klCount; cls++)
						retVal[c][lyr] += values[cls][c][lyr];
			}
			return retVal;
		}

        /// <summary>
        ///   Get IC values
        /// </summary>
        /// <returns> 
        ///   In the data structure, layers are indexed bottom-up (k=0 at the bottom level)
        ///   ( most of the structures are indexed top-down (k=0 at the top)
        /// </returns>
        public virtual float[][][] GetIC(int[] cellIdx = null)
        {
            return null;
        }

        public virtual void SetIC(float[][][] values)
        {
        }


        /// <summary>
        ///   Get available time from the snapshot data
        /// </summary>
        public virtual double[] GetTimes(bool forced = false)
        {
            // Without its own output, this parameter takes its times from the model's OutputWS.
            if (m_out != null)
                return m_model.Results.GetTimes(m_out, forced);
            else
                return m_model.Results.GetTimes(m_model.Results.OutputWS, forced);
        }

         

        /// <summary>
        ///   Get snapshot data at a specified time
        ///   (Should be called after the time has been validated by the model).
        /// </summary>
        public virtual float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_out == null)
                return null;

            // A non-negative time takes precedence: it is checked against the output's coverage
            // and turned into an index, and the passed timeIdx only serves as a starting hint. A
            // negative time skips that lookup and uses timeIdx as given. A time outside the
            // coverage returns null.
            if (time >= 0)
            {
                if (!m_out.CoversTime(time)) return null;

                timeIdx = m_out.TimeIndex(time, timeIdx);
            }

            if (timeIdx >= 0)
                return m_out.ReadData(this.ID, timeIdx, cellIdx);
            else
                return null;
        }

        /// <summary>
        ///     Overloaded method: Get snapshot data at a specified time index
        ///   (Should be called after the time has been validated by the model).
        /// </summary>
        public virtual float[][][] GetValues(int timeIdx, int[] cellIdx = null)
        {
            if (m_out == null)
                return null;
            if (timeIdx >= 0)
                return m_out.ReadData(this.ID, timeIdx, cellIdx);
            else
                return null;
        }

        /// <summary>
        ///   Get high-frequency snapshot values
        /// </summary>
        /// <param name="iSub">
        ///   EVRALIX  only:     processing one station at a time.
        ///   EFDC: 
        ///     0     for the "one station"  
        ///     > 0   for the "first station", "second station", etc.
        /// </param>
        /// <param name="outputHF">
        ///   For performance consideration, caller needs to open and close the file outside the func.
        ///   => function will create new output if outputHF is nothing.
        /// </param>  
        /// <returns>
        /// float[iLayer][iPt]
        /// </returns>
        /// <remarks> iLayer and iPt starts counting from 1 -> EFDC, not from zero (as in C#)! </remarks>
        public virtual float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // Only the three HFRE_HYD_, HFRE_WC_ and HFRE_WQ_ prefixes create a reader when none
            // is passed in.
            var filename = GetFileNameHF(isub);
            if (!File.Exists(filename)) return null;

            //   Creating new instance of the output, only once, switch out_hydHF input between iterations
            if (outputHF == null && this.m_prefixNameHF == "HFRE_HYD_")
                outputHF = new OutputHF_HYD(m_model, filename);

            if (outputHF == null && this.m_prefixNameHF == "HFRE_WC_")
                outputHF = new OutputHF_WC(m_model, filename);

            if (outputHF == null && this.m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, filename);

            // A reader that was closed on entry is opened and closed within this call. One already
            // open stays open, so callers looping over many points open it once outside.
            bool alreadyOpened = outputHF.IsOpened;
            if (!alreadyOpened) outputHF.Open(filename, true);  //@important

            var values = timeIdx < 0 ? null : outputHF.ReadDataHF(this.ID, timeIdx, nPts, iPt, cell);

            if (!alreadyOpened) outputHF.Close();
            return values;
        }




        /// <summary>
        ///    Get 2D multi-layered snapshot data: [layer, cell]
        ///    Requested clsOpt >= 1 => return this one class only
        ///            clsOpt = 0 => sum up all classed
        ///            clsOpt = -1 => take average of the classes
        ///            clsOpt > 0 and clsOpt > number of class, returns null
        ///    Layer structure: Layers are indexed bottom-up (k=0 at the bottom)
        /// </summary>
        public virtual float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            var values = GetValues(time, timeIdx, cellIdx);

            // Only a positive class option returns one class, and that slice is shared with the
            // read buffer. Option 0 gives the NaN-skipping sum over all classes below, and -1
            // their average.
            if (lyrOpts.ClassOption > 0)
                return values == null ? null : values[lyrOpts.ClassOption - 1];

            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int c;
            float[][] retVal = new float[nc][];
            // A missing snapshot gives a zero-filled array of the right shape rather than null,
            // but only for class options 0 and -1.
            if (values == null)
            {
                for (int i = 0; i < nc; i++)
                {
                    retVal[i] = new float[m_NK];
                    for (int k = 0; k < m_NK; k++)
                        retVal[i][k] = 0f;
                }
            }
            else
                for (int i = 0; i < nc; i++)
                {
                    c = cellIdx == null ? i : cellIdx[i];

                    Cell cell = m_model.Grid.Cells[c];
                    retVal[i] = new float[m_NK];
                    for (int k = 0; k < m_NK; k++)
                    {
                        retVal[i][k] = 0f;
                        int nValid = 0;
                        // return total value of all classes
                        for (int cls = 0; cls < m_NC; cls++)
                            if (!float.IsNaN(values[cls][i][k])) { retVal[i][k] += values[cls][i][k]; nValid++; }
                        if (lyrOpts.ClassOption == -1 && nValid > 0) retVal[i][k] /= nValid;
                    }
                }

            return retVal;
        }


        public virtual float[] GetLayeredValuesHF(double time, int timeIdx, int clsOpt, int iSub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // A negative time index returns null. A positive class option returns that class row
            // directly, and 0 or -1 sum the classes, skipping NaN.
            if (clsOpt > m_NC || timeIdx < 0) return null;

            var values = GetValuesHF(time, timeIdx, iSub, nPts, iPt, outputHF, cell);
            if (values == null)
                return null;

            // return this one class only
            if (clsOpt > 0) return values[clsOpt - 1];

            float[] retVal = new float[m_NK];
            for (int k = 0; k < m_NK; k++)
            {
                retVal[k] = 0f;
                // return total value of all classes
                for (int cls = 0; cls < m_NC; cls++)
                    if (!float.IsNaN(values[cls][k])) retVal[k] += values[cls][k];
            }

            return retVal;
        }



        public int GetTimeIdx(double time, int timeIdx)
        {
            int retVal = timeIdx;

            if (m_out != null && time >= 0)
                retVal = m_out.TimeIndex(time, timeIdx);


            // An unresolved time never fails here; it falls back to index 0, the first snapshot.
            // Callers cannot tell "not found" from "first record".
            if (retVal < 0) retVal = 0;
            return retVal;
        }

        /// <summary>
        /// This function will return the total layered value of all classes.Multi-class will return the value at a given 
        /// focus level loaded through a defined parameter offset.
        /// Vertical  profile in depth linear coordinates.The number of returned array is the cell count.
        /// Layered value or atmospheric parameters will return the values as they are.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        /// <remarks>
        /// clsOpt = 0 => sum up all classed
        /// clsOpt = -1 => take average of the classes
        ///   each cell would have a different length because each cell may have different working layers.
        /// use GetTotalClasses for our case
        /// </remarks>
        public virtual float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            string diag = null;
            if (RenderTiming.Enabled)
            {
                var ncDiag = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
                diag = "param=" + ID + " LC=" + ncDiag + " KC=" + m_model.Grid.KC + " NC=" + m_NC + " timeIdx=" + timeIdx;
            }
            using (var _t = RenderTiming.Begin("Field.VerticalAggregate", diag))
            {
				// Depth is read with the time and index as passed in, before GetTimeIdx resolves
				// the index used for the values.
				var altitude = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, lyrOpts.UseIce);
				float[] belvs = null;

				//this is the only difference between the water-column one and these two options
				if (lyrOpts.LegacyLayerOption() == -3)
					belvs = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);

				timeIdx = GetTimeIdx(time, timeIdx);
				var values = GetValues(time, timeIdx, cellIdx);
				if (values == null) return null;

				int ncCount = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

				//Aggregated into a single cell's depth.  for each class and for each of the cells.
				float[][] retVal_vAggregated = new float[m_NC][];

				int clsk, varidx, iii;
				for (iii = 0; iii < m_NC; iii++)
				{
					retVal_vAggregated[iii] = new float[ncCount];

					for (clsk = 0; clsk < ncCount; clsk++)
					{
						varidx = cellIdx == null ? clsk : cellIdx[clsk];
						var cell = m_model.Grid.Cells[varidx];

						float depth = altitude != null ? altitude[clsk] : cell.Depth;
						// Bottom elevations from results are fetched only for layer option -3. For
						// every other option the cell's stored BELV is used.
						float belv = belvs != null ? belvs[clsk] : cell.BELV;

						if (m_NK == 1)
						{	//if there is only one depth level for a num of classes(aggregated already before includes all classes in surface plan case.)
							// A cell whose water depth is at or below HOFF is treated as dry and
							// gets NaN. The NaN then carries through the class summing in the 2D
							// GetClassValues.
							retVal_vAggregated[iii][clsk] = (altitude != null && altitude[clsk] <= m_model.HOFF) ? float.NaN : values[iii][clsk][0]; //@Keep
						}
						else
						{
							retVal_vAggregated[iii][clsk] = (altitude != null && altitude[clsk] <= m_model.HOFF) ? float.NaN : VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), values[iii][clsk], depth, belv, lyrOpts.LegacyLevel())[0];
						}
					}

				}

				// The result is one row per cell for options 0 and -1, or the chosen class row for
				// a positive option. An option outside -1 to the class count gives null.
				float[][] retVal_byClass = GetClassValues(retVal_vAggregated, lyrOpts.ClassOption, cellIdx);

				return retVal_byClass;

			}
		}

        //     Returns the depth-averaged snapshot values [iLayer, iCell]
        // clsOpt = 0 => sum up all classed
        // clsOpt = -1 => take average of the classes
        // each cell would have a different length because each cell may have different working layers.
        //use GetTotalClasses for our case
        public virtual float GetPlanViewValuesHF(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int iSub, int nPts, int iPt, Output outputHF,
                                                Cell cell)
        {
            var filename = GetFileNameHF(iSub);
            if (!File.Exists(filename)) return float.NaN;

            float depth = m_model.Results.GetWaterDepthHF(time, timeIdx, iSub, nPts, iPt, outputHF, cell);
            float belv = m_model.Results.GetBottomElevatioHF(time, timeIdx, iSub, nPts, iPt, outputHF, cell);

            // This reads through outputHF without opening or closing it, so the caller provides a
            // reader ready for reading. A missing HF file returns NaN, not null.
            float[][] values = outputHF.ReadDataHF(this.ID, timeIdx, nPts, iPt, cell);
            if (values == null) return float.NaN;

            var retVal = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), values, depth, belv, lyrOpts.LegacyLevel(), lyrOpts.ClassOption)[0];

            return retVal;
        }




        /// <summary>
        ///   Get water column values at depth layer level specified by clsOpt for all
        ///   cells in a vertical slice along the given cells
        /// </summary>
        public virtual float[] GetVerticalProfileValues(double time, int timeIdx, int clsOpt, int lyrOpt, int[] cellIdx)
        {
            return null;
        }


        /// <summary>
        ///   Get vertical values along an array of cells from the first to the last
        ///   Columns are the cells
        ///   Rows are the layers (from bottom to top)
        /// </summary>
        /// <param name="clsOpt"> 
        ///   -1    returns the average of all classes / all layers in the cell column
        ///   0     adds up all constituents      / all layers
        ///   >  0  returns data from the given layer only
        /// </param>  
        public virtual float[][] Get2DVValues(double time, int timeIdx, int clsOpt, int[] cellIdx)
        {
            return null;
        }


        public string GetFileNameHF(int cellIdx)
        {
            // The 0-based index becomes a 1-based, three-digit file number. For example prefix
            // "HFRE_HYD_" with index 0 gives "#output\HFRE_HYD_001.OUT" under WorkPath.
            return Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", m_prefixNameHF, (cellIdx + 1).ToString("000")));
        }



        /// <summary>
        ///   Get values at a cell overtime
        /// </summary>
        public virtual float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] retVal = null;


            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int timeIdx;

            float[][] tmpvals = null;

            // Readers are opened here only if they were closed on entry, and only those are closed
            // again afterwards. A reader the caller opened stays open.
            bool outIsOpened = false;
            if (m_out != null) outIsOpened = m_out.IsOpened;
            if (m_out != null && !outIsOpened) m_out.Open(false);

            OutputWS outws = m_model.Results.OutputWS;
            bool outwsIsOpened = outws != null ? outws.IsOpened : false;
            if (!outIsOpened)
                if (outws != null) outws.Open(false);


            var times = m_model.GetTimes(ID, false, -1);


            // The end index is clamped to the last available time. For example begin 2, end 10 and
            // 6 times give end 5 and 4 steps. Because timeIdxEnd is passed by ref, the caller sees
            // the clamped value.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            var cellCount = timeIdxEnd - timeIdxBegin + 1;
            // The result is shaped [cell][step][1], one aggregated value per cell and time step.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref retVal, nc, cellCount, 1);


            double t1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double t2 = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];


            IODiagnostic.Instance.Reset(cellCount);


            Utilities.isEscape = false;

            for (int idx = 0; idx < cellCount; idx++)
            {
                timeIdx = timeIdxBegin + idx;

                // On cancel or a missing snapshot, timeIdxEnd is moved back to the last loaded
                // step. The array keeps its full size, so callers must read only up to the
                // returned timeIdxEnd.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)  //temporarily task-cancel code implemented.
                {
                    cellCount = idx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }


                t1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];

                // Time -1 makes the lookups use timeIdx directly, with no search by time value for
                // every step.
                tmpvals = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                if (tmpvals == null)
                {
                    cellCount = idx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                for (int cIdx = 0; cIdx < nc; cIdx++)
                    retVal[cIdx][idx][0] = tmpvals[0][cIdx];


                IODiagnostic.Instance.UpdateProgress(cellCount, idx, t1, t2);
            }

            if (m_out != null && !outIsOpened) m_out.Close();
            if (!outwsIsOpened) if (outws != null) outws.Close();


            return retVal;



        }

        /// <summary>
        /// Returns the position of the matching cell within its subset, with the subset index in
        /// iSub. A match means the given cell contains the subset cell's centre, so a dragged cell
        /// that covers it also matches. A missing X or Y entry counts as 0. When nothing matches
        /// the result is int.MinValue and iSub is 0.
        /// </summary>
        public static int GetLocationHF(Cell cell, Model model, out int iSub)
        {

            iSub = 0;
            var issCount = 1;

            for (int idx = 0; idx < model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count; idx++)
            {
                var cellSubsets = model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[idx].Cells;
                issCount = cellSubsets?.Names?.Count ?? 0;
                for (int idx2 = 0; idx2 < issCount; idx2++)
                {
                    var x = cellSubsets.X.Count > idx2 ? cellSubsets.X[idx2] : 0;
                    var y = cellSubsets.Y.Count > idx2 ? cellSubsets.Y[idx2] : 0;

                    var thisCell = model.Grid.Cell(x, y);
                    if (thisCell != null && cell.Contains(thisCell.Xc, thisCell.Yc)) //@keep - manually dragged cell might as well find the location
                    {
                        iSub = idx;
                        return idx2;
                    }
                }
            }

            return int.MinValue;
        }


        /// <summary>
        /// Reads the records from the EFDC HF file for the specified cell with EVRALIX.
        /// </summary>
        /// <param name="timeBegin">Time to begin reading in days.</param>
        /// <param name="timeEnd">Time to end reading in days.</param>
        /// <param name="times">Output times in days</param>
        /// <param name="Tolerance">Tolerance to check if values are the same? </param>
        /// <param name="lyrOpts">Layer Display pptions</param>
        /// <param name="cell">Cell.</param>
        /// <param name="outputHF">Output HF.</param>
        /// <returns>float[n][3]</returns>
        public virtual float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance,
                                                        FieldRequest lyrOpts,
                                                        Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null)
        {
            float[][] retVal = null;
            int location, subset;

            location = GetLocationHF(cell, m_model, out subset);
            if (location == int.MinValue)
                return null;

            var issCount = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[subset].Cells.Names.Count;
            string filename = GetFileNameHF(subset);

            if (outputHF == null)
                return null;

            bool alreadyOpened = outputHF.IsOpened;
            if (!alreadyOpened) outputHF.Open(filename, true);

            if (outputHF.SnapShots == 0)
            {
                if (outputHF != null && outputHF.IsOpened)
                    outputHF.Close();
                return null;
            }

            outputHF.ReadTimes(false); //will have a stack overflow exception if out of memory
            if (outputHF.Times == null) outputHF.Times = new double[outputHF.SnapShots];

            int size = outputHF.SnapShots;
            // The first time is overwritten with the run start time for both readers.
            outputHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            if (outputHF is OutputHF_HYD)
                ((OutputHF_HYD)outputHF).nPoints = issCount;

            ArrayResize.Resize2D(ref retVal, size, 3);
            float[][][] hydValues = new float[size][][];


            IODiagnostic.Instance.Reset(size);
            Parameter hydrodynamics;
            hydrodynamics = m_model.GetParameter(Parameters.WaterDepth); //@last

            string filenameHYDHF = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (subset + 1).ToString("000")));
            if (!File.Exists(filenameHYDHF))
            {
                if (outputHF != null && outputHF.IsOpened)
                    outputHF.Close();
                return null;
            }

            // The hydrodynamic reader is opened here unless the caller opened it.
            if (outputHydHF == null)
                outputHydHF = new OutputHF_HYD(m_model, filenameHYDHF);
            bool alreadyOpenedHYD = outputHydHF.IsOpened;
            if (!alreadyOpenedHYD)
                outputHydHF.Open(filenameHYDHF, true);
            if (outputHydHF.Times == null) outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;


            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(size);
            int saveidx = 0;
            double[] keptTimes = new double[size];
            for (int idx = 0; idx < size; idx++)
            {
                // Only snapshots inside [timeBegin, timeEnd] are aggregated. They are stored
                // contiguously from row 0 through saveidx, so row numbers do not match snapshot
                // indices.
                if (outputHF.Times[idx].IsBetween(timeBegin, timeEnd))
                {

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)  //temporarily task-cancel code implemented.
                    {
                        size = idx;
                        break;
                    }


                    float[][] tmphydValues = hydrodynamics.GetValuesHF(0, idx, subset, issCount, location, outputHydHF, cell);
                    if (tmphydValues == null)
                    {
                        size = idx;
                        timeEnd = idx - 1;
                        break;
                    }

                    float belv = m_model.Results.GetBottomElevatioHF(0, idx, subset, issCount, location, outputHydHF, cell);

                    hydValues[idx] = GetValuesHF(0, idx, subset, issCount, location, outputHF, cell);
                    if (hydValues[idx] == null)
                    {
                        size = idx;
                        timeEnd = idx - 1;
                        break;
                    }

                    retVal[saveidx] = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), 
                                                                                hydValues[idx], tmphydValues[0][0], belv, 
                                                                                lyrOpts.LegacyLevel(), lyrOpts.ClassOption);
                    keptTimes[saveidx] = outputHF.Times[idx];
                    saveidx += 1;


                }
                IODiagnostic.Instance.UpdateProgress(size, idx, -1, -1);
            }

            // The returned times are those of the kept rows.
            Array.Resize(ref keptTimes, saveidx);
            times = keptTimes;

            if (outputHF.IsOpened)
                outputHF.Close();

            if (outputHydHF.IsOpened)
                outputHydHF.Close();

			//this is idx of cell, not layer in this case (it worked as it is..)
			int viewable_size = saveidx;
            ArrayResize.Resize2D(ref retVal, viewable_size, 3);
            return retVal;
        }

        public virtual float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetValues(time, timeIdx, cellIdx);
        }


        /// <summary>
        ///   Get raw snapshot data at a given EFDC cell index regardless of the layer structure.
        ///   The array is indexed [iCls][iCell][iLayer]
        /// </summary>
        public virtual float[][][] GetRawValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_out == null)
                return null;

            if (time >= 0)
            {
                if (!m_out.CoversTime(time)) return null;

                timeIdx = m_out.TimeIndex(time, timeIdx);
            }

            if (timeIdx >= 0)
                return m_out.ReadData(this.ID, timeIdx, cellIdx);
            else
                return null;
        }

        #endregion



        #region Get HF, TS, or VP time series values
        /// <summary>
        /// Specify view options in the layer hander
        /// </summary>
        protected internal virtual EVRALIX.EFDC.FieldData.FieldRequest ApplyRequest(EVRALIX.EFDC.FieldData.FieldRequest request)
        {
            m_lyrOpt = request.LegacyLayerOption();
            m_clsOpt = request.ClassOption;

            if (m_NC > 1)
            {
                if (this.Group == Common.Enums.Group.SedimentBed)
                {
                    var origClassOpt = request.ClassOption; // Save Option for mergeclassopt purposes
                    // For multi-class bed parameters, SedimentLayerName may change the class
                    // option through ref; the returned name is not used here. The request is
                    // returned as a copy carrying the adjusted option, while m_clsOpt keeps the
                    // option as requested.
                    var scls = VerticalAggregation.SedimentLayerName(m_model, (Parameter)this, m_model.KB, request.LegacyLayerOption(), ref origClassOpt, request.LegacyLevel(), m_NK <= 1); //-1 May not update clsOpt so that we know if we aggregate all or show class
                    return request with { ClassOption = origClassOpt };
                }
            }
            return request;
        }


        public virtual ViewLayerKind LayerKind2DH
        {
            get
            {
                return ViewLayerKind.Surface;
            }
        }
        public virtual ViewLayerKind LayerKind3D
        {
            get
            {
                // Any 3D type not listed here maps to Base.
                switch (m_3D)
                {
                    case View3DType.VolumeWC:
                    case View3DType.VolumeBed:
                    case View3DType.VolumeZLJ:
                        return ViewLayerKind.Volume;

                    case View3DType.SurfaceGradient:
                    case View3DType.SurfaceShade:
                    case View3DType.BottomGradient:
                    case View3DType.BottomShade:
                        return ViewLayerKind.Surface;

                    case View3DType.VectorWC:
                        return ViewLayerKind.Vector3D;

                    case View3DType.VectorSurface:
                    case View3DType.VectorBed:
                        return ViewLayerKind.Vector2D;
                }

                return ViewLayerKind.Base;
            }
        }
        public virtual EVRALIX.EFDC.FieldData.FieldDescription Describe(EVRALIX.EFDC.FieldData.FieldRequest request)
        {
            string name = Name;

            if (m_NC > 1)
            {
                if (this.Group == Common.Enums.Group.SedimentBed)
                {
                    var origClassOpt = request.ClassOption; // Save Option for mergeclassopt purposes
                    name = VerticalAggregation.SedimentLayerName(m_model, (Parameter)this, m_model.KB, request.LegacyLayerOption(), ref origClassOpt, request.LegacyLevel(), m_NK <= 1);
                }
            }

            // The layer suffix is always appended, including after a sediment bed name.
            name += VerticalAggregation.LayerSuffix(this, request.LegacyLayerOption(), request.LegacyLevel(), false);

            return new EVRALIX.EFDC.FieldData.FieldDescription
            {
                Name = name,
                Format = m_format
            };
        }
        public virtual EVRALIX.EFDC.FieldData.FieldDescription Describe3D(EVRALIX.EFDC.FieldData.FieldRequest request)
        {
            if (m_3D == View3DType.VolumeBed || m_3D == View3DType.VolumeZLJ)
            {
                int classOption = request.ClassOption;
                var bedBase = Common.Enums.Parameters.InitialConditionSediment;
                // These IDs, counted as offsets from InitialConditionSediment (1 to 6, 18 and 29),
                // always have their class option forced to -1. So the name gets neither the
                // "Total" prefix nor a class suffix, and the returned ClassOption is -1 whatever
                // was requested.
                if ((this.ID > bedBase && this.ID <= bedBase + 6) ||
                     this.ID == bedBase + 18 ||
                     this.ID == bedBase + 29)
                    classOption = -1;

                string name = Name;
                // Class options are 1-based and Classes is 0-based. Option 2 therefore reads
                // Classes[1] and produces "Name #2 - <class name>".
                if (classOption == 0)
                    name = "Total " + name;
                else if (classOption > 0)
                    name = Name + " #" + classOption  + " - " + m_model.SedimentModule.Classes[classOption - 1].Name;

                return new EVRALIX.EFDC.FieldData.FieldDescription
                {
                    Name = name,
                    ClassOption = classOption
                };

            }
            else if (m_3D == View3DType.VectorWC)
            {
                string name;
                {
                    name = Name;
                    // This keeps a name that already ends in "Vector" from getting a second
                    // "Vector".
                    if (!name.EndsWith("Vector"))
                        name = name + " Vector";
                }

                return new EVRALIX.EFDC.FieldData.FieldDescription
                {
                    Name = name
                };
            }
            else if (m_3D == View3DType.VectorSurface || m_3D == View3DType.VectorBed)
            {
                return new EVRALIX.EFDC.FieldData.FieldDescription
                {
                    Name = Name + VerticalAggregation.LayerSuffix(this, request.LegacyLayerOption(), request.LegacyLevel(), false)
                };
            }

            return new EVRALIX.EFDC.FieldData.FieldDescription
            {
                Name = Name
            };
        }

        protected internal virtual float[][] GetProfileValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest request, int[] cellIdx)
        {
            return GetLayeredValues(time, timeIdx, request, cellIdx);
        }



        #endregion

        #region UpdateCellIC and UpdateIC ==============================================================================

        public virtual void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
        }

        /// <summary>
        ///   Update the value into the given class and cell for temporary data edition 
        ///   (need to call [UpdateIC] to put back the layer data after the dragging end)
        /// </summary>
        public virtual void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // An out-of-range cell is ignored. Later only the lower bound is snapped, so values
            // above m_ValidMax pass through unchanged.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return; // should not happen

            // Snap value to the valid range
            if (value < m_ValidMin) value = m_ValidMin;

            // Positive layer and class options are 1-based and are converted to 0-based indices
            // before the per-layer update. An option that matches none of the branches shows a
            // message and changes nothing.
            if (lyrOpt > 0 && lyrOpt <= m_NK)   // If a specific lyr is passed, ensure it is  in layer cnt
            {
                // Modify only the given layer
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, lyrOpt - 1);
            }
            else if (lyrOpt == 0)  // All layers are updated
            {
                // With option 0, every one of the m_NK layers receives the same value.
                for (int lyr = 0; lyr < m_NK; lyr++)
                    UpdateCellLayerIC(value, clsOpt - 1, cellIdx, lyr);
            }
            else if (lyrOpt == -2 && m_NK == m_model.KB)
            {
                // Apply-To-Bed option applies the updated value to the last layer only
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, m_NK - 1);
            }
            else if (lyrOpt == -7 && m_NK == m_model.Grid.KC || lyrOpt == -4 && m_NK == m_model.KB)
            {
                // Apply-To-Surface option applies the updated value to the first layer only
                UpdateCellLayerIC(value, clsOpt - 1, cellIdx, 0);
            }
            else
                DialogService.Show("Invalid layer option!");
        }


        /// <summary>
        /// Update the data to the parameter IC values
        /// </summary>
        /// <param name="data">  Array of surface values (one value for each cell)  </param>
        /// <param name="cellIdx">
        /// Contains only the cells that were dragged (can be nothing if all the cells are edited)
        /// </param>
        public virtual void UpdateIC(float[] data, int clsOpt, int[] cellIdx, int lyrOpt)
        {
            // Without cellIdx, data must hold exactly one value per grid cell or the call does
            // nothing. With cellIdx, data[i] belongs to cell cellIdx[i].
            if (data == null || (cellIdx == null && data.Length != m_model.Grid.LC))
                return;
            int vals = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < vals; i++)
            {
                int c = cellIdx == null ? i : cellIdx[i];
                UpdateCellIC(data[i], clsOpt, c, lyrOpt);
            }
        }

        #endregion



        /// <summary>
        /// Return the the concentration weighted water quality values based on a specified boundary group ID.
        /// Only reports the back simulated constituents from EFDC parameter file (not checking inflow or outflow)
        /// ID is zero 0 to k-1, EFDC ID is 1 based.
        /// </summary>
        /// <param name="model">Model associated with the output</param>
        /// <param name="time">Time index from results</param>
        /// <param name="group">Boundary condition group</param>
        /// <param name="timeIdx">Time index</param>
        /// <param name="data">Results data [cls][time]</param>
        /// <returns></returns>
        public float GetValue_Withdrawal(Model model, double time, BoundaryGroupBase group, int timeIdx, float[][] data)
        {
            // -999 is returned when no layer qualifies, so the total weight stays 0.
            float result = -999;
            float dQ = 0;
            double[][] q;

            double QWWTot = group.GetBC_Flow(model, time, out q);
            bool recordit = false;

            float sum = 0;
            float totW = 0;
            for (int cls = 0; cls < data.Length; cls++)
            {
                for (int k = 0; k < model.Grid.KC; k++)
                {
                    recordit = false;
                    // Withdrawal groups count only negative flows and WithdrawalNoInflow groups
                    // only positive ones. Both q and data are read as [cls][layer] over layers 0
                    // to KC-1.
                    if (group.Type == BoundaryType.Withdrawal)
                    {
                        if (q[cls][k] < 0)
                            recordit = true;
                    }
                    if (group.Type == BoundaryType.WithdrawalNoInflow)
                    {
                        if (q[cls][k] > 0)
                            recordit = true;
                    }
                    if (recordit)
                    {
                        // The value is weighted by the absolute flow. For example values 10 and 20
                        // at flows -1 and -3 give (10*1 + 20*3) / 4 = 17.5.
                        dQ = (float)Math.Abs(q[cls][k]);  // Assings the flow 
                        sum += data[cls][k] * dQ;
                        totW += dQ;
                    }
                }
            }
            if (totW > 0)
                result = sum / totW;

            return result;

        }

        /// <summary>
        /// Return the density(Kg/m3) of the the water, salinity, temperature, and sediment value.
        /// Default sigmaT from salinity, temperature, and sediment value(kg/m3).
        /// case) sal, temp, ssed density(kg/m3)
        /// 0,0,0 -> 1.0 1.80E+04
        /// 2,20,0 -> 1.001475545
        /// 35,20,0 -> 1.0236
        /// 35,20,1000 -> 1.05201347
        /// </summary>
        /// <example cellIdx="varIdx">sal, temp, ssc(sediment)</example>
        /// <returns></returns>
        public float GetWaterDensity(int cellIdx, float[] saltArr, float[] tempArr, float[] sedWC)
        {
            var value = 0f;
            var temp = 20.0f;
            var salt = 0.0f;
            var rho = true;
            // Defaults are 20 for temperature and 0 for salinity and sediment when a module is off
            // or its array is null. A NaN salinity falls back to 0.
            if (m_model.IsSalinityOn && saltArr != null)
            {
                if (!float.IsNaN(saltArr[cellIdx]))
                    salt = saltArr[cellIdx];
                // Salinity above 2 clears the flag passed to WaterDensity. Salinity is then scaled
                // by 1000, so 35 becomes 35000.
                if (salt > 2)
                    rho = false;
                salt = salt * 1000;
            }
            if (m_model.IsTemperatureOn && tempArr != null)
            {
                // A NaN temperature becomes 0, not the default of 20.
                temp = float.IsNaN(tempArr[cellIdx]) ? 0.0f : tempArr[cellIdx];
            }
            if (m_model.IsSedimentOn && sedWC != null)
            {
                value = float.IsNaN(sedWC[cellIdx]) ? 0.0f : sedWC[cellIdx];
            }
            float retVal = WaterScience.WaterDensity(temp, salt, value, rho);
            return retVal;

        }

        public float GetWaterDensityHF(float salti, float tempi, float sedWCi)
        {
            var value = 0f;
            var temp = 20.0f;
            var salt = 0.0f;
            var rho = true;
            // The same rules as GetWaterDensity apply to single values. NaN salinity, temperature
            // or sediment fall back to 0 through the inner IsNaN checks.
            if (m_model.IsSalinityOn && salti != float.NaN)
            {
                if (!float.IsNaN(salti))
                    salt = salti;
                if (salt > 2)
                    rho = false;
                salt = salt * 1000;
            }
            if (m_model.IsTemperatureOn && tempi != float.NaN)
            {
                temp = float.IsNaN(tempi) ? 0.0f : tempi;
            }
            if (m_model.IsSedimentOn && sedWCi != float.NaN)
            {
                value = float.IsNaN(sedWCi) ? 0.0f : sedWCi;
            }
            float retVal = WaterScience.WaterDensity(temp, salt, value, rho);
            return retVal;

        }
    }




}
