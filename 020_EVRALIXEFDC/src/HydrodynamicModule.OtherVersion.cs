using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.GridModeler.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The constructor receives the owning Model, which the instance methods reach through m_model
    /// for grid sizes, the model's HydroModule reference and project data.
    /// </summary>
    [Serializable]
    public class HydrodynamicModule
    {
        /// <summary>
        /// Owning model; the constructor accepts null, and in that case it leaves HMDCells and GOTM
        /// unset.
        /// </summary>
        protected Model m_model;

        /// <summary>
        /// [JsonInclude] opts this single public field into System.Text.Json serialization, which
        /// skips fields by default; the attribute does not carry over to the fields below it, and
        /// AHO is the only other field marked this way.
        /// </summary>
        [JsonInclude] // HYDRO PERFORMANCE CONTROL
        public int IS2TIM = 1;
        public int IATMP;
        public int IWDRAG;
        public int DUMMY;
        public int ITERHPM;
        public int IDRYCK;
        public int ISDSOLV;
        public int ISLTMT;
        public int ISLTMTS;
        public int ISIA;
        public double RESSTEP;

        //SOLUTION TECHNIQUE
        public double RP = 1.8;
        public double RSQM = 1.0E-9;
        public int ITERM = 200;
        public int IRVEC = 9;
        public int ITRMIA;
        public double FILT3TL = 0.0625;
        public int ISAVEC;
        public int ISCDMA;

        //ADI PCGSLT SOLVER PARAMETERS
        public double RPADJ = 1.8;
        public double RSQMADJ = 1.0E-16;
        public int ISSSMMT = 2;

        //SELECTIVE FILTERING PARAMETERS
        public int JSWAVE;

        // OPERATION SWITCHES
        public int IS1DCHAN;
        public int ISQUICK;
        public int ISHDMF;
        public int ISHDMFFilter;
        public int ISDISP;
        public int ISWASP;
        public int ISDRY;
        public int ICALTB;
        public int ISRLID;
        public int ISVEG;
        public int ISVEGL;
        public int ISITB;
        /// <summary>
        /// Read by isHMD: any value other than 1 makes every cell an HMD cell, and 1 limits it to
        /// cells flagged in HMDCells. Read_MAPHMD sets it to 0 when the file lists no cells.
        /// </summary>
        public int ISEVER;
        public int IINTPG;

        // PGMM GRID ADJUSTMENTS 
        public double RPIA = 1.8;
        public double RSQMIA = 1.0E-10;
        public int KSIG = 1;
        public double Latitude;
        public double Coriolis;

        public int ISCORV = 0;
        public int ISCCA = 0;
        public int ISCFL = 0;
        public int ISCFLM = 0;

        // IV-HYDRODYNAMICS USER DEFINED CONSTANTS
        public int NSHMAX;
        public int NSBMAX;
        public double WSMH;
        public double WSMB;
        public int ISETGVC;
        public double SELVREF;
        public double BELVREF;
        public int ISGVCCK;

        // HYDRODYNAMIC MAPPING SWITCHES
        public int LCM2T;
        public int NDM;
        public int LDM;
        public int IMD;

        // ADJUST INPUT BATHYMETRIC AND WATER COLUMN MAPPING
        public double ZBRADJ;
        public double HADJ;
        public float HDRYMove;
        public double BELADJ;

        // SCALING FACTOR DIMENSIONLESS AND #/M CONVERSIONS
        public double DX = 1;
        public double DY = 1;
        public double DXYCVT = 1;
        public double ZBRCVRT = 1;
        public double HMIN = 0.01;
        public double HCVRT = 1;
        public float HDRY = 0.05f;
        /// <summary>
        /// Richardson and Densimetric read this value through model.HydroModule and return NaN for
        /// cells whose depth is below it.
        /// </summary>
        public float HWET = 0.1f;
        public double BELCVRT = 1;

        // HORIZONTAL BASE VISCOSITY : SEE AHMAP AND AHDMAP FOR SPATIAL VARIATION
        // HORIZONTAL BASE DIFFUSIVITY
        [JsonInclude]
        public double AHO = 0.1;
        /// <summary>
        /// AHO and AHD, cast to float, are the values UpdateCellIndices passes along with MapAHO
        /// and MapAHD.
        /// </summary>
        public double AHD = 0.1;

        // VERTICAL BASE VISCOSITY : SEE AVMAP AND ABMAP FOR SPATIAL VARIATION
        // VERTICAL BASE DIFFUSIYITY
        public double AVO = 1E-5;
        /// <summary>
        /// The sign of AVO decides what Read_AVMAP does: zero or positive fills MapAVO and MapABO
        /// with AVO and ABO and skips the file, and only a negative AVO makes it read per-cell
        /// values.
        /// </summary>
        public double ABO = 1E-6;

        public double AVMX = 1;
        public double ABMX = 1;

        public double VISMUD = 0.0001;

        // BACKGROUND CONTAMINANT VERTICAL DIFFUSIVITY
        public double AVCON = 1;

        // BOTTOM ROUGHNESS
        public double ZBRWALL = 2E-6;

        // TURBULENCE CLOSURE CONSTANTS
        public int ISSTAB = 1;
        public int ISFAVB = 2;
        public int ISLLIM = 2;
        public double VKC = 0.40;
        public double CTURB1 = 16.6;
        public double CTURB2 = 10.1;
        public double CTE1 = 1.8;
        public double CTE2 = 1.0;
        public double CTE3 = 1.8;
        public double CTE4 = 1.33;
        public double CTE5 = 0.25;
        public double RIQMAX = 0.28;
        public double QQMIN = 1.0e-08;
        public double QQLMIN = 1.0e-12;
        public double DMLMIN = 1.0e-04;
        public double BC_EDGEFACTOR;

        // GOTM SWITCHES
        public int IGOTM = 0;
        public int IFRICTION = 0;
        public int ICALNN = 0;
        public int ICALSS = 0;
        public int CHARNOCK = 0;
        /// <summary>
        /// When 0, Create_gotm_turbulence and Read_gotm_turbulence replace the GOTM object with a
        /// fresh one built from IGOTM before writing it or overlaying file values; any other value
        /// keeps the existing object.
        /// </summary>
        public int CUSTOM = 0;

        // RESOLUTION BASED DIFFUSIVITY ADJUSTMENTS
        public double FSCORTBC = 0.5;
        public int ISCORTBC = 0;
        public int ISCORTBCD = 0;
        public double CK2UUM = .0825;
        public double CK2VVM = .0825;
        public double CK2UVM = .0825;
        public double CK2UUC = .0825;
        public double CK2VVC = .0825;
        public double CK2UVC = .0825;
        public double CK2FCX = .0825;
        public double CK2FCY = .0825;

        // HMD MODULE
        public int ISSQL;
        public int ISVTURB;
        public int ISAVBMN;
        public int ISINWV;
        public int IFPROX;

        /// <summary>
        /// One flag per cell, indexed by cell ID minus one; true marks a cell listed in the HMD
        /// cell file. It is allocated by the constructor, passed to UpdateCellIndices and rebuilt
        /// by Read_MAPHMD.
        /// </summary>
        public bool[] HMDCells;
        /// <summary>
        /// Filled only by Read_AHMAP from the AHO column: the entered value divided by cell area
        /// when the value is positive, or its magnitude when it is negative.
        /// </summary>
        public float[] AHOMF;
        /// <summary>
        /// Per-cell AHO values indexed by cell ID minus one; Write_AHMAP writes nothing while this
        /// array or MapAHD is null.
        /// </summary>
        public float[] MapAHO;
        public float[] MapAHD;
        /// <summary>
        /// Per-cell AVO values paired with MapABO; Read_AVMAP fills both, either uniformly or from
        /// the file.
        /// </summary>
        public float[] MapAVO;
        public float[] MapABO;
        /// <summary>
        /// Count read from the first data line of the HMD cell file; it decides how many following
        /// lines Read_MAPHMD consumes.
        /// </summary>
        public long nHMDCells;
        public string HMDSubSetFile;
        public float XYRATIO;

        // OTHER SWITCHES AND FACTORS
        public int ICK2COR;

        // VEGETATION
        public int VegWater;          // vegetation class of open water
        public int nVegSeries;        // number of vegetation series
        public float VegVelScale;     // velocity scale
        /// <summary>
        /// Vegetation classes in file order; Write_VEGE writes their Count as the class total and
        /// numbers them n + 1.
        /// </summary>
        public List<Vegetation> VegClasses = new();
        /// <summary>
        /// Filled by VegData.ReadVegser and written by VegData.WriteVegser, both only when
        /// nVegSeries is positive.
        /// </summary>
        public List<VegDataSeries> VEGSER = new();

        // GOTM HYDRODYNAMIC MODULE FOR VERTICAL MIXING
        public GOTM GOTM;

        /// <summary>
        /// Create the dyrdodynamic module - an extension of the core model that contains specific file and options for
        /// running the hydrodynamic engine core. 
        /// </summary>
        /// <param name="model"></param>
        public HydrodynamicModule(Model model)
        {
            // The model is stored first; only if one is given is HMDCells allocated, with one
            // entry per grid cell (LC), each set to false.
            m_model = model;
            if (m_model != null)
            {
                // Create and populate arrays to store HMD flags
                HMDCells = new bool[m_model.Grid.LC];
                for (int s = 0; s < m_model.Grid.LC; s++)
                {
                    HMDCells[s] = false;
                }
                // Create a GOTM mixing closure for the vertical layers.
                if (model.HydroModule != null)
                {
                    // GOTM is built only when the model already holds a HydroModule, and it uses
                    // that module's IGOTM, not this new instance's, whose own IGOTM is still the
                    // initializer value 0 at this point.
                    GOTM = new GOTM(model.HydroModule.IGOTM);
                }
            }
        }


        /// <summary>
        /// Re-create the HMD indices if the grid has changed.Called in DuringPreRun(). Sets HMD flags based on HWET.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            // Each array is passed by ref, so UpdateCellArray may replace it; the second argument
            // is false for the HMD flags and, for the four maps, the scalar base coefficient cast
            // to float.
            m_model.Grid.UpdateCellArray(ref HMDCells, false);
            m_model.Grid.UpdateCellArray(ref MapAHO, (float)AHO);
            m_model.Grid.UpdateCellArray(ref MapAHD, (float)AHD);
            m_model.Grid.UpdateCellArray(ref MapAVO, (float)AVO);
            m_model.Grid.UpdateCellArray(ref MapABO, (float)ABO);
            int lws = m_model.Grid.LC;
        }

        /// <summary>
        /// Update arrays for processing extra spatial dimension for water column layers.
        /// </summary>
        /// <param name="KKC"></param>
        public void ResizeWCLayers(int KKC)
        {
        }


        /// <summary>
        /// Dynamic master test for if cell should have HMD calculations. ISEVER switch and if cell is listed in HMD
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public bool isHMD(int idx)
        {
            // True for every cell when ISEVER is anything but 1; with ISEVER equal to 1, true only
            // for flagged cells. Example: ISEVER 0 gives true for idx 5 whatever HMDCells holds,
            // while ISEVER 1 with HMDCells[5] false gives false. idx is a zero-based position in
            // HMDCells.
            return  ISEVER != 1 || (ISEVER == 1 && HMDCells[idx]);
        }


        /// <summary>
        /// Compute the minimum CFL dynamic time step based on the existing sea level values and bathymetry. 
        /// </summary>
        /// <param name="model">Model reference</param>
        /// <param name="cellRead"> Optional BAD CELL MASK TO CHECK</param>
        /// <returns></returns>
        public static double MinCFLDeltaT(Model model, bool[] cellRead = null)
        {
            // The limit starts at float.MaxValue, so that value is returned when no cell passes
            // the mask with positive depth.
            double delt_min = float.MaxValue;
             
            Grid Grid = model.Grid;
            // c counts cells in enumeration order, so it stays aligned with cellRead, which is
            // indexed by cell position.
            int c = 0;
            foreach (Cell cel in Grid.Cells)
            {
                if (cellRead == null || cellRead[c])
                {
                    if (cel.Depth > 0)
                    {
                        double delt, sq;
                        // delt is twice the shallow-water wave speed sqrt(GSI·h), and sq is
                        // 1/(delt·sqrt(1/DX²+1/DY²)). Example: if GSI·Depth were 100, delt is 20;
                        // with DX = DY = 100 the root is about 0.01414, so sq is about 3.54.
                        delt = 2 * Math.Sqrt(Model.GSI * cel.Depth);
                        sq = 1.0 / (delt * Math.Sqrt(1.0f / (cel.DX * cel.DX) + 1.0f / (cel.DY * cel.DY)));
                        // Only the smallest limit over all checked cells is kept.
                        if (delt_min > sq) delt_min = sq;
                    }
                }
                ++c;
            }
            return delt_min;
        }

        /// <summary>
        /// Compute the minimum CFL dynamic time step based on the existing sea level - simulating situation when cells
        /// inundate and CFL time step should be restricted - for live model.
        /// </summary>
        /// <param name="model">Model reference</param>
        /// <param name="depth"></param>
        /// <param name="cellRead"></param>
        /// <returns></returns>
        public static double MinCFLDeltaT(Model model,float[] depth,bool[] cellRead = null)
        {
            // The same limit as the overload above, except that depth comes from the caller's
            // array instead of each cell's stored Depth.
            double delt_min = float.MaxValue;
            double delt, sq;
            Grid Grid = model.Grid;
            // The loop stops at the shorter of the cell list and depth, so a short depth array
            // limits which cells are checked; depth[c] and cellRead[c] are both indexed by cell
            // position.
            for (int c = 0; c < Grid.Cells.Count && c < depth.Length; c++)
            {
                if ( cellRead == null || cellRead[c])
                {
                    Cell cel = Grid.Cells[c];
                    if (depth[c] > 0)
                    {
                        delt = 2 * Math.Sqrt(Model.GSI * depth[c]);
                        sq = 1.0 / (delt * Math.Sqrt(1.0f / (cel.DX * cel.DX) + 1.0f / (cel.DY * cel.DY)));
                        if (delt_min > sq) delt_min = sq;
                    }
                }
            }
            return delt_min;
        }


        /// <summary>
        /// Calculate this DT CLAF for specific cell indice and depths.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="vx"></param>
        /// <param name="vy"></param>
        /// <param name="depth"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public static float[] CFLDeltaT(Model model, float[] depth, float[] vx = null, float[] vy = null, int[] cellIdx = null)
        {
            double delt;
            Grid Grid = model.Grid;
            // The result length is the full cell count LC or the subset length; entry c belongs to
            // cell cellIdx[c] when a subset is given.
            int lg = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            float[] vals = new float[lg];
            // If either velocity component is missing, the array is returned filled with zeros,
            // not NaN.
            if (vx == null || vy == null) return vals;
            for (int c = 0; c < lg && c < depth.Length; c++)
            { 
                // Geometry comes from grid cell c1, while depth, vx and vy are read at c, so those
                // arrays must line up with the subset, not with the whole grid.
                int c1 = cellIdx == null ? c : cellIdx[c];
                var cell = Grid.Cells[c1];
                // Cells with zero or negative depth get NaN, which keeps them apart from computed
                // limits.
                if (depth[c] > 0)
                {
                    delt = 2 * Math.Sqrt(Model.GSI * depth[c]);

                    // The larger of the two velocity magnitudes is added to twice the wave speed,
                    // so flow lowers the limit. Example: delt 20 plus max(|−3|, 1) gives 23, and
                    // with DX = DY = 100 the step is 1/(23·0.01414), about 3.07.
                    if (vx != null && vy != null)
                        delt += Math.Max(Math.Abs(vx[c]), Math.Abs(vy[c]));

                    vals[c] = (float)(1.0 / (delt * Math.Sqrt(1.0f / (cell.DX * cell.DX) + 1.0f / (cell.DY * cell.DY))));
                }
                else
                { vals[c] = float.NaN; }
            }

            return vals;
        }

        /// <summary>
        /// Calculate the Courant number for specific cell indice and depths.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="depth"></param>
        /// <param name="timestep"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public static float[] Courant(Model model, float[] depth, double timestep, int[] cellIdx = null)
        {

            double h, dt, delt;
            Grid Grid = model.Grid;
            int lg = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            Timing tim = model.Timing;
            // With DTSSFAC zero the fixed step TREF/NTSPTC is used and the timestep argument is
            // ignored; otherwise the given timestep is used. Example: TREF 86400 and NTSPTC 8640
            // give dt = 10.
            dt = (tim.DTSSFAC == 0d) ? tim.TREF / tim.NTSPTC : timestep;
            float[] vals = new float[lg];

            for (int c = 0; c < lg && c < depth.Length; c++)
            {
                int c1 = cellIdx == null ? c : cellIdx[c];
                var cell = Grid.Cells[c1];
                // The larger cell side is the length scale.
                h = (cell.DX > cell.DY) ? cell.DX : cell.DY;
                if (depth[c] > 0)
                {
                    delt = Math.Sqrt(Model.GSI * depth[c]);
                    // The Courant number is sqrt(GSI·h)·dt divided by the cell length scale.
                    // Example: if GSI·depth were 100 the speed is 10, and with dt 10 and a 200 by
                    // 100 cell the scale is 200, giving 0.5.
                    vals[c] = (float)((delt * dt) / h);
                }
                else
                { vals[c] = float.NaN; }
            }

            return vals;
        }


        public static float[] Celerity(Model model, float[] depth, double timeStep, int[] cellIdx = null)
        {
            var grid = model.Grid;

            int lg = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            float[] veloc = new float[lg];
            // Unlike the other loops, this one is bounded only by the subset length, so depth must
            // have at least that many entries.
            for (int c = 0; c < lg; c++)
            {
                int c1 = cellIdx == null ? c : cellIdx[c];
                var cell = grid.Cells[c1];
                // Cells at or below model.HOFF get NaN; the rest get sqrt(GSI·depth), with depth
                // read at subset position c.
                if (depth != null && depth[c] <= model.HOFF)
                {
                    veloc[c] = float.NaN;
                }
                else
                {
                    veloc[c] = (float)Math.Sqrt(Model.GSI * depth[c]);
                }

            }
            return veloc;
        }



        public static float[] Froude(Model model, float[] depth, float[] vx, float[] vy,   int[] cellIdx = null)
        {
            double v, gh;
            var grid= model.Grid;
            int lg = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            float[] veloc = new float[lg];

            // Missing velocity arrays return an all-zero array.
            if (vx == null || vy == null) return veloc;
            for (int c = 0; c < lg && c < depth.Length; c++)
            {
                int c1 = cellIdx == null ? c : cellIdx[c];

                if (depth != null && depth[c] <= model.HOFF)
                {
                    veloc[c] = float.NaN;
                }
                else
                { 
                    // The Froude number is |v|/sqrt(GSI·h). Example: vx 3 and vy 4 give |v| 5; if
                    // GSI·depth were 100 the result is 0.5.
                    v = Math.Sqrt(vx[c] * vx[c] + vy[c] * vy[c]);
                    gh = Math.Sqrt(Model.GSI * depth[c]);
                    veloc[c] = (float)(v / gh);
                }
            }
            return veloc;
        }

        public static float[] Richardson(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt,
                                         bool[] cellIdx = null)
        {
            var gri = model.Grid;
            float[] veloc = new float[gri.Cells.Count];

            float v1, v0;
            double v, gh,drho;
            float[][][] rhoGTemp = null;
            float[][][] rhoGSal = null;
            float[][][] rhoGsed = null;

            // Without velocities an all-zero array is returned before any results are read.
            if (velocities == null) return veloc;

            // Salinity, temperature and TSS water columns at timeIdx feed Get_Water_Density, which
            // indexes each one as [component][cell][layer].
            rhoGSal = model.Results.ReadWaterColumn(Parameters.Salinity, timeIdx, null);
            rhoGTemp = model.Results.ReadWaterColumn(Parameters.Temperature, timeIdx, null);
            rhoGsed = model.Results.ReadWaterColumn(Parameters.TSS, timeIdx, null);

            int kMin = 0, kMax = 0;
            for (int c = 0; c < gri.Cells.Count && c < depth.Length; c++)
            {
                // cellIdx here is a boolean mask over all cells, unlike the index lists of the
                // methods above, and the output stays aligned with the full cell list.
                if (cellIdx == null || cellIdx[c])
                {
                    // Cells shallower than HWET of the model's HydroModule are treated as dry and
                    // get NaN.
                    if (depth != null && depth[c] < model.HydroModule.HWET)
                    {
                        veloc[c] = float.NaN;
                    }
                    else
                    {
                        // lyrOpt 0 spans layers from the cell's KL up to the top layer KC−1; any
                        // other value selects the single zero-based layer lyrOpt−1.
                        if (lyrOpt == 0)
                        {
                           kMin = gri.Cells[c].KL;
                           kMax = gri.KC-1;
                        }
                        else
                        {
                            kMin = lyrOpt-1;
                            kMax = kMin;
                        }
                        // Each step compares layer k with layer k−1, so a start layer below 1 has
                        // nothing beneath it and the cell gets NaN. Example: lyrOpt 1 gives kMin 0
                        // and NaN, while lyrOpt 2 uses layers 1 and 0.
                        if (kMin < 1)
                        {
                            veloc[c] = float.NaN;
                            continue;
                        }
                        double sumRiAll = 0d;
                        for (int k = kMin; k <= kMax; k++)
                        {  
                            // velocities[0] and velocities[1] hold the two horizontal components
                            // per cell and layer; v becomes the speed of layer k and gh the speed
                            // of layer k−1.
                            v1 = velocities[0][c][k];
                            v0 = velocities[1][c][k];
                            v = Math.Sqrt(v1 * v1 + v0 * v0);
                            drho = Get_Water_Density(model, c, model.ISTRAN, rhoGSal, rhoGTemp, k, rhoGsed);
                            v1 = velocities[0][c][k - 1];
                            v0 = velocities[1][c][k - 1];
                            gh = Math.Sqrt(v1 * v1 + v0 * v0);
                            double drhoBelow = Get_Water_Density(model, c, model.ISTRAN, rhoGSal, rhoGTemp, k - 1, rhoGsed);
                            // dz is depth times the mean of GetDZC for the two layers. Example:
                            // depth 10 with both values 0.2 gives dz 2.
                            double dz = depth[c] * (model.Grid.GetDZC(k) + model.Grid.GetDZC(k - 1)) / 2f;
                            double delv = (v - gh) / dz;
                            // With no speed difference the shear term would be zero in the
                            // denominator, so a fixed 100000 is added instead.
                            if (delv == 0)
                            {
                                sumRiAll += 100000;
                            }
                            else
                            {
                                double drhodz = (drhoBelow - drho) / dz;
                                // Ri = GSI·(dρ/dz)/ρ/(dv/dz)², where dρ is the density below minus
                                // the density at k, so denser water below gives a positive value.
                                // Example: if GSI were 10, with ρ 1000, ρ below 1001, dz 2 and
                                // speeds 0.5 and 0.3, dρ/dz is 0.5, dv/dz is 0.1 and Ri =
                                // 10·0.5/1000/0.01 = 0.5.
                                sumRiAll += (Model.GSI * drhodz / drho / (delv * delv));
                            }
                        }
                        if (lyrOpt == 0)
                        {
                            // For the full column the sum is divided by KC−KL, the number of layer
                            // pairs from KL to KC−1. Example: KC 5 and KL 1 give four pairs,
                            // layers 1 to 4.
                            sumRiAll /= model.Grid.KC - model.Grid.Cells[c].KL;
                        }
                        veloc[c] = (float)(sumRiAll);
                    }
                }
            }

            return veloc;
        }

        public static float[] Densimetric(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt,
                                          bool[] cellIdx = null)
        {
            var gri = model.Grid;

            float[] veloc = new float[gri.Cells.Count];
            float v1, v0;
            double v, gh, drho;
            float[][][] rhoGTemp = null;
            float[][][] rhoGSal = null;
            float[][][] rhoGsed = null;

            if (velocities == null) return veloc;

            rhoGSal = model.Results.ReadWaterColumn(Parameters.Salinity, timeIdx, null);
            rhoGTemp = model.Results.ReadWaterColumn(Parameters.Temperature, timeIdx, null);
            rhoGsed = model.Results.ReadWaterColumn(Parameters.TSS, timeIdx, null);


            // ktm is fixed at KC, so ktm−1 is the top layer; krw is reused as the layer cursor
            // below.
            int krw = 0, ktm = model.Grid.KC;
            for (int c = 0; c < gri.Cells.Count && c < depth.Length; c++)
            {
                if (cellIdx == null || cellIdx[c])
                {
                    if (depth != null && depth[c] < model.HydroModule.HWET)
                    {
                        veloc[c] = float.NaN;
                    }
                    else
                    {
                        // KL−1 is taken as the bottom layer index in this method.
                        int kL = gri.Cells[c].KL;
                        if (lyrOpt == 0)
                        {
                            // For the full column, each velocity component is averaged over every
                            // entry of the cell's layer array before the speed is formed.
                            v1 = velocities[0][c].Average();
                            v0 = velocities[1][c].Average();
                            v = Math.Sqrt(v1 * v1 + v0 * v0);
                            // rhoave is the top-layer density, rhoBelw the bottom-layer density,
                            // and rhoTop the sum (not the mean) of densities from KL−1 to KC−1.
                            double rhoave = Get_Water_Density(model, c, model.ISTRAN, rhoGSal, rhoGTemp, ktm - 1, rhoGsed);
                            double rhoBelw = Get_Water_Density(model, c, model.ISTRAN, rhoGSal, rhoGTemp, kL - 1, rhoGsed);
                            double rhoTop = 0;
                            for (krw = kL - 1; krw < gri.KC; krw++)
                            {
                                rhoTop += Get_Water_Density(model, c, model.ISTRAN, rhoGSal, rhoGTemp, krw, rhoGsed);
                            }

                            // A top layer at least as dense as the bottom gives no positive
                            // density difference, and 10000 is stored as the number.
                            if (rhoave >= rhoBelw)
                            {
                                gh = 10000;
                            }
                            else
                            {
                                // Densimetric number v/sqrt(GSI·h·(bottom−top)/rhoTop). Example:
                                // GSI·depth 100, a difference of 2 and three layers summing to
                                // 3000 give sqrt(100·2/3000) ≈ 0.258, so v 0.5 yields about 1.94.
                                gh = v / Math.Sqrt(Model.GSI * depth[c] * (rhoBelw - rhoave) / rhoTop);
                            }
                        }
                        else
                        {
                            // A single layer uses the zero-based index lyrOpt−1 and compares it
                            // with the layer directly below.
                            krw = lyrOpt - 1;
                            v1 = velocities[0][c][krw];
                            v0 = velocities[1][c][krw];
                            v = Math.Sqrt(v1 * v1 + v0 * v0);
                            double rhoave = Get_Water_Density(model, c, isTran: model.ISTRAN, salt: rhoGSal, temp: rhoGTemp, k: krw, sedWC: rhoGsed);
                            double rhoBelw;
                            if (krw > 0)
                            {
                                rhoBelw = Get_Water_Density(model, c, isTran: model.ISTRAN, salt: rhoGSal, temp: rhoGTemp, k: krw-1, sedWC: rhoGsed);
                            }
                            else
                            {
                                // The layer at index 0 has nothing below it, so a fixed density
                                // constant is used as rhoBelw.
                                rhoBelw = 999.8425903320312d;  
                            }
                            if (rhoave >= rhoBelw)
                            {
                                gh = 10000;
                            }
                            else
                            {
                                // Per-layer form: the layer thickness is h·DZCK, and Δρ is divided
                                // by the mean of the two densities.
                                gh = v / Math.Sqrt(Model.GSI * depth[c] * model.Grid.DZCK(c, krw, 1f) * (rhoBelw - rhoave) / ((rhoave + rhoBelw) / 2.0));
                            }
                        }
                        // gh holds either 10000 or the computed densimetric number and becomes the
                        // cell's value.
                        veloc[c] = (float)gh;
                    }
                }
            }

            return veloc;
        }



        /// <summary>
        /// Re = L*V/Kinematic Viscosity (L is the cell length scale).
        /// </summary>
        /// <param name="model"></param>
        /// <param name="velocities"></param>
        /// <param name="lyrOpt"></param>
        /// <returns></returns>
        public static float[] ReynoldsNumber(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt,
                                             bool[] cellIdx = null)
        {
            // temp defaults to 20 and is replaced by model.TEMO when temperature is off; where
            // temperature results exist, they override both.
            float v1 = 0, v0 = 0, temp = 20f;
            float WDensity = 0;
            float[][][] rhoGTemp;
            float[][][] rhoGSal;
            float[][][] rhoGsed;
            // All three water-column results are read on every call, including single-layer ones.
            rhoGSal = model.Results.ReadWaterColumn(Parameters.Salinity, timeIdx, null);
            rhoGTemp = model.Results.ReadWaterColumn(Parameters.Temperature, timeIdx, null);
            rhoGsed = model.Results.ReadWaterColumn(Parameters.TSS, timeIdx, null);
            float[] Re = new float[model.Grid.Cells.Count];
            if (!model.IsTemperatureOn) temp = (float)model.TEMO;
            // average value over water column
            if (lyrOpt == 0 && model.Grid.KC > 1)
            {
                for (int c = 0; c < model.Grid.Cells.Count; c++)
                {
                    v1 = velocities[0][c].Average();
                    v0 = velocities[1][c].Average();
                    WDensity = 0;
                    // calculate average WDenisty in the water column
                    for (int k = model.Grid.Cells[c].KL - 1; k < model.Grid.KC; k++)
                    {
                        WDensity += Get_Water_Density(model, c, isTran: model.ISTRAN, salt: rhoGSal, temp: rhoGTemp, k: k, sedWC: rhoGsed);

                    }
                    // The density sum covers KL−1 through KC−1, which is KC−KL+1 layers, so the
                    // divisor matches the count. Example: KC 5 and KL 2 sum layers 1 to 4, four
                    // values, divided by 4.
                    int nLayers = model.Grid.KC - model.Grid.Cells[c].KL + 1;
                    if (nLayers > 0) WDensity /= nLayers;

                    if (rhoGTemp != null)
                    {
                        // Temperature is averaged over every layer entry of the cell, not just
                        // from KL−1 upward.
                        temp = rhoGTemp[0][c].Average();
                    }
                    // Re = L·|v|/ν, with L the cell side along the dominant velocity component: DX
                    // when |u| exceeds |v|, otherwise DY. Example: u 0.3, v 0.4, DY 100 and ν 1e-6
                    // give 100·0.5/1e-6 = 5e7.
                    Re[c] = (float)((((Math.Abs(v1) > Math.Abs(v0)) ? model.Grid.Cells[c].DX : model.Grid.Cells[c].DY) * Math.Sqrt(v1 * v1 + v0 * v0) / Kinematic_Viscosity(temp, WDensity)));
                }
            }
            else
            {
                //NOTE: even if option is all and kc=1 it goes in here 
                if (lyrOpt == 0)
                {
                    // lyrOpt is set to 1 so that index 0 of each layer array is used.
                    lyrOpt = 1;
                }
                for (int c = 0; c < model.Grid.Cells.Count; c++)
                {
                    // Velocity, density and temperature all come from the same zero-based layer
                    // lyrOpt−1.
                    v1 = velocities[0][c][lyrOpt - 1];
                    v0 = velocities[1][c][lyrOpt - 1];
                    WDensity = Get_Water_Density(model, c, isTran: model.ISTRAN, salt: rhoGSal, temp: rhoGTemp, k: lyrOpt - 1, sedWC: rhoGsed);

                    if (rhoGTemp != null)
                    {
                        temp = rhoGTemp[0][c][lyrOpt - 1];
                    }
                    Re[c] = (float)((((Math.Abs(v1) > Math.Abs(v0)) ? model.Grid.Cells[c].DX : model.Grid.Cells[c].DY) * Math.Sqrt(v1 * v1 + v0 * v0) / Kinematic_Viscosity(temp, WDensity)));
                }
            }

            return Re;
        }

        private static double Kinematic_Viscosity(float temp, float WDensity)
        {
            // Densities below 800, including the 0 left when no layers were summed, are replaced
            // by WaterDensity at this temperature with zero salinity and zero sediment.
            if (WDensity < 800)
            {
                WDensity = WaterScience.WaterDensity(temp, 0, 0, true);
            }
            // ν = μ/ρ. Example at 20 °C: μ of about 1.0022e-3 divided by a ρ of 998.2 gives about
            // 1.004e-6.
            return Absolute_Viscosity(temp) / WDensity;

        }

        private static double Absolute_Viscosity(float temp)
        {
            // Temperatures outside 0 to 100 return 0, which makes the kinematic viscosity 0 as
            // well.
            if (temp < 0f || temp > 100f) return 0d;
            double fivgh;
            // μ = 10^ti1/1000, with ti1 built from a quadratic in T−20. Example: at 20 °C, ti1 =
            // 1301/998.333 − 1.3022 ≈ 0.000972, giving μ ≈ 1.0022e-3.
            double ti1 = 1301 / (998.333 + 8.1855 * (temp - 20.0f) + 0.00585 * Math.Pow((temp - 20.0f), 2.0)) - 1.3022;

            fivgh = Math.Pow(10.0, ti1) / 1000.0;
            // Above 20 °C a correction factor is applied to the value at 20 °C. At or below 20
            // °C the first expression alone is used.
            if (temp > 20.0)
            {
                // Example: at 30 °C, ti1 = (−13.272 − 0.1053)/135 ≈ −0.0991, a factor of about
                // 0.796, so μ ≈ 7.98e-4.
                ti1 = (1.3272 * (20.0f - temp) - 0.001053 * Math.Pow((temp - 20.0f), 2.0)) / (temp + 105f);
                fivgh = Math.Pow(10.0, 1301 / 998.333 - 1.3022) / 1000.0 * Math.Pow(10.0, ti1);
            }
            return fivgh;
        }

        public static float Get_Water_Density(Model model, int cellIdx, int[] isTran, float[][][] salt, float[][][] temp,
                                             int k, float[][][] sedWC)
        {
            // kgWDrho accumulates suspended sediment; with salinity, temperature and sediment all
            // off, the call reduces to WaterDensity(20, 0, 0, true).
            float i, kgWDrho = 0.0f;
            float ti = 20.0f;  // temp 20
            float fivg = 0f;   // salt 0
            bool type = true;
            if (model.IsSalinityOn && salt != null)
            {
                // Salinity and temperature are read from component 0 of their arrays at the given
                // cell and zero-based layer.
                fivg = salt[0][cellIdx][k];
                if (fivg > 2)
                {
                    type = false;  // NOT SEA SALT
                }
                // The salinity is multiplied by 1000 before it is passed on, and the type flag is
                // decided on the value before scaling. Example: 1.5 keeps type true and passes
                // 1500, while 3 sets type false and passes 3000.
                fivg = fivg * 1000.0f;
            }
            if (model.IsTemperatureOn && temp != null)
            {
                ti = temp[0][cellIdx][k]; // temperature in Celsius
            }

            if (model.IsSedimentOn && sedWC !=null)
            {
                // All NSED + NSND sediment classes are summed at the cell and layer, so sedWC must
                // hold at least that many components.
                for (int j = 0; j < model.NSED + model.NSND; j++)
                {
                    i = sedWC[j][cellIdx][k]; // g/l
                    kgWDrho += i; // add to increase water density
                }

            }
            // Temperature, scaled salinity, sediment sum and the salt-type flag go to WaterDensity
            // in that order.
            return WaterScience.WaterDensity(ti, fivg, kgWDrho, type);
        }

        public static float[] GetMap(Model model, float[] map, int[] cellIdx = null)
        {
            // A null model or map gives null rather than an empty array.
            if (model == null || map == null) return null;
            var grid = model.Grid;
            int lg = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            float[] newMap = new float[lg];
            for (int c = 0; c < lg; c++)
            {
                int c1 = cellIdx == null ? c : cellIdx[c];
                // Entry c of the result is map at position cellIdx[c], or at c when no subset is
                // given. Example: cellIdx {4, 2} gives {map[4], map[2]}.
                newMap[c] = map[c1];
            }
            return newMap;
        }

        public void Read_AHMAP(Model model, string strWorkPath, string fileName, IODiagnostic diag)
        {
            int L, I, J;
            string sfn = Path.Combine(strWorkPath, fileName);
            // A missing file is reported on the console and leaves the existing maps untouched,
            // because the arrays are allocated only after this check.
            if (!File.Exists(sfn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);

            int lg = model.Grid.Cells.Count;
            // All three arrays are recreated as zeros, so cells not listed in the file end with 0,
            // and the ParseFltSafe fallbacks below are 0 unless the cell appeared earlier in the
            // file.
            AHOMF = new float[lg];
            MapAHO = new float[lg];
            MapAHD = new float[lg];
            string s = "";
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(sfn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skip comment lines at the top of the file.
                    do
                    {
                        // Leading lines that are blank or start with a character in
                        // Utilities.Comments are skipped; the loop also stops at end of stream, so
                        // a file with one line leaves that line in s.
                        s = sr.ReadLine().Trim();
                        if (sr.EndOfStream) break;
                    }
                    while (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0]));
                    // Data lines are read until the first blank line or the end of the file.
                    while (!string.IsNullOrEmpty(s))
                    {
                        var tokens = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        L = Utilities.ParseInt(tokens[0], 0);
                        I = Utilities.ParseInt(tokens[1], 0);
                        J = Utilities.ParseInt(tokens[2], 0);

                        Cell c = model.Grid.Cell(I, J);
                        if (c != null)
                        {
                            float value = (float)Utilities.ParseFltSafe(tokens[3], MapAHO[c.ID - 1]);
                            // if less than zero must be variable AHO UDDL limiting velocity
                            if (value < 0)
                            {
                                // A negative entry gives AHOMF its magnitude and stores the
                                // area-scaled value in MapAHO; a positive entry is stored as is,
                                // and AHOMF is that value divided by the area. Example: with DX =
                                // DY = 10, an entry of −0.5 gives AHOMF 0.5 and MapAHO 50, and an
                                // entry of 50 gives the same pair.
                                AHOMF[c.ID - 1] = -value;
                                MapAHO[c.ID - 1] = Math.Abs(value) * c.DX * c.DY;
                            }
                            else
                            {
                                AHOMF[c.ID - 1] = value / (c.DX * c.DY);
                                MapAHO[c.ID - 1] = value;
                            }

                            // When the token does not parse, AHD falls back to the magnitude of
                            // the existing map value.
                            MapAHD[c.ID - 1] = (float)Utilities.ParseFltSafe(tokens[4], Math.Abs(MapAHD[c.ID - 1]));
                        }

                        if (!sr.EndOfStream)
                        {
                            s = sr.ReadLine().Trim();
                        }
                        else
                        {
                            s = string.Empty;
                        }
                    }


                }


            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }

        }

        public void Write_AHMAP(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Nothing is written while either map is unallocated, for example before Read_AHMAP or
            // UpdateCellIndices has run.
            if (MapAHO == null || MapAHD == null)
            {
                return;
            }
            try
            {
                // The file name is lowercased before the file is created, and the header names
                // ahmap.inp whatever fileName is.
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("C  {0} - SPATIALLY VARIABLE BACKGROUND DIFFUSIVITY (AHO) AND SMAGORINSKY COEFFICIENT  - Version: {1}",
                                            "ahmap.inp", BoundaryConditions.EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + model.ProjectTitle);
                    sw.WriteLine("C");
                    sw.WriteLine("C");
                    sw.WriteLine("C        L         I         J       AHO       AHD");
                    foreach (Cell cell in model.Grid.Cells)
                    {
                        // One row per grid cell with the columns ID + 1, Col, Row and the two maps
                        // at ID − 1; Read_AHMAP locates cells by the Col and Row columns.
                        sw.WriteLine(" {0,9:D} {1,9:D} {2,9:D} {3,9:0.0###E0} {4,9:0.0###E0}",
                                     cell.ID + 1, cell.Col, cell.Row, MapAHO[cell.ID - 1], MapAHD[cell.ID - 1]);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public float[] GetAHxMap(float[] AHx)
        {
            // Copies the first LC entries of AHx into a new array and keeps NaN entries as NaN;
            // AHx must have at least LC entries.
            float[] map = new float[m_model.Grid.LC];
            for (int t = 0; t < m_model.Grid.LC; t++)
            {
                if (float.IsNaN(AHx[t]))
                    map[t] = float.NaN;
                else
                    map[t] = AHx[t];
            }
            return map;
        }



        public void Read_AVMAP(Model model, string strWorkPath, string fileName, IODiagnostic diag)
        {
            int L, I, J;
            int lg = model.Grid.Cells.Count;
            MapAVO = new float[lg];
            MapABO = new float[lg];
            // A non-negative AVO means uniform coefficients: both maps are filled with AVO and ABO
            // and the file is not opened. Example: AVO 1e-5 and ABO 1e-6 set every cell to those
            // values.
            if (AVO >= 0)
            {
                for (L = 0; L < lg; L++)
                {
                    MapAVO[L] = (float)AVO;
                    MapABO[L] = (float)ABO;
                }
                return;
            }
            // Only a negative AVO reaches this point; a missing file leaves both freshly allocated
            // maps at zero, as do cells the file omits or whose values do not parse.
            string sfn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(sfn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            string s = "";
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(sfn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skip comment lines at the top of the file.
                    do
                    {
                        s = sr.ReadLine().Trim();
                        if (sr.EndOfStream) break;
                    } while (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0]));
                    while (!string.IsNullOrEmpty(s))
                    {
                        var tokens = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        L = Utilities.ParseInt(tokens[0], 0);
                        I = Utilities.ParseInt(tokens[1], 0);
                        J = Utilities.ParseInt(tokens[2], 0);
                        Cell c = model.Grid.Cell(I, J);
                        if (c != null)
                        {
                            MapAVO[c.ID - 1] = (float)Utilities.ParseFltSafe(tokens[3], MapAVO[c.ID - 1]);
                            MapABO[c.ID - 1] = (float)Utilities.ParseFltSafe(tokens[4], MapABO[c.ID - 1]);
                        }
                        if (!sr.EndOfStream)
                        {
                            s = sr.ReadLine().Trim();
                        }
                        else
                        {
                            s = string.Empty;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public void Write_AVMAP(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Returns without creating a file while either map is null.
            if (MapAVO == null || MapABO == null)
            {
                return;
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("C  {0} - SPATIALLY Spatially varying AVO and ABO - Version: {1}",
                                            "avmap.inp", BoundaryConditions.EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + model.ProjectTitle);
                    sw.WriteLine("C");
                    sw.WriteLine("C");
                    sw.WriteLine("C        L         I         J       AVO       ABO");
                    foreach (Cell cell in model.Grid.Cells)
                    {
                        // Same column layout as Write_AHMAP, so Read_AVMAP can find each cell
                        // again by its Col and Row columns.
                        sw.WriteLine(" {0,9:D} {1,9:D} {2,9:D} {3,9:0.0###E0} {4,9:0.0###E0}",
                                     cell.ID + 1, cell.Col, cell.Row, MapAVO[cell.ID - 1], MapABO[cell.ID - 1]);
                    }

                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public void Read_MAPHMD(Model model, string strWorkPath, string fileName, IODiagnostic diag)
        {
            int I, J, L;
            string sfn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(sfn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            string s = "";
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(sfn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skip comment lines at the top of the file.
                    do
                    {
                        // Here the end-of-stream test is part of the loop condition, so if the
                        // file runs out, the last line read is treated as the count line.
                        s = sr.ReadLine().Trim();
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));
                    // The first token of the first data line is the number of listed cells; a
                    // token that does not parse gives 0.
                    var tokens = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length >= 1)
                    {
                       nHMDCells = Utilities.ParseInt(tokens[0], 0);
                    }

                    // switch HMD off if there are no HMD cells
                    if (nHMDCells < 1) ISEVER = 0;

                    // HMDCells is rebuilt all false, so only cells in this file end up flagged and
                    // any earlier flags are dropped.
                    HMDCells = new bool[m_model.Grid.LC];
                    // Exactly nHMDCells further lines are read; lines with fewer than three tokens
                    // still count toward that number, and reading past the end raises an error
                    // that the catch reports.
                    for (long n = 0; n < nHMDCells; n++)
                    {
                        s = sr.ReadLine();
                        tokens = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length > 2)
                        {
                            L = Utilities.ParseInt(tokens[0], 0);
                            I = Utilities.ParseInt(tokens[1], 0);
                            J = Utilities.ParseInt(tokens[2], 0);
                            Cell c = model.Grid.Cell(I, J);
                            if (c != null)
                            {
                                HMDCells[c.ID - 1] = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public void Write_MAPHMD(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                // HMDCells must cover every cell ID, because it is indexed for each grid cell both
                // in the count and in the loop.
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("C  {0} - LIST OF CELLS FOR WHICH HMD CALCULATIONS WILL BE PERFORMED - Version: {1}",
                                            "maphmd.inp", BoundaryConditions.EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + model.ProjectTitle);
                    sw.WriteLine("C");
                    sw.WriteLine("C  NHMDF     =  NUMBER OF CELLS IN LIST");
                    sw.WriteLine("C  L, I, J   =  L,I,J INDICES OF THE CELL TO BE USED");
                    sw.WriteLine("C");
                    sw.WriteLine("C     LHMDF   IHMDF   JHMDF  (REPEATED NHMDF TIMES)");
                    // The reader trusts this count, so it is the number of flagged cells written below.
                    sw.WriteLine(" {0,5:D}", model.Grid.Cells.Count(c => HMDCells[c.ID - 1]));
                    foreach (Cell cell in model.Grid.Cells)
                    {
                        if (HMDCells[(cell.ID - 1)])
                        {
                            // Rows carry ID, Col and Row; Read_MAPHMD uses the Col and Row columns
                            // to find each cell again.
                            sw.WriteLine("    {0,7:D} {1,7:D} {2,7:D}", cell.ID, cell.Col, cell.Row);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public void Read_VEGE(Model model, string strWorkPath, string fileName, IODiagnostic diag)
        {
            bool badValues = true;

            string sfn = Path.Combine(strWorkPath, fileName);
            // A missing file turns vegetation off by setting ISVEG to 0.
            if (!File.Exists(sfn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                ISVEG = 0;
                return;
            }


            string[] tk;
            string[] testValues = null;
            string testline = "";
            string s;
            int NVEGTYP = 0;
            DateTime DateChangCheck = new DateTime(2012, 3, 1);  // old date to reset vegetation density by number of layers in file
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(sfn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    int l = 0, idxn = -1;

                    // Skip comment lines at the top of the file.
                    do
                    {
                        // l counts lines read in the skip loop; the 11th line, comment or not, is
                        // kept as testline for format detection, and testline stays empty when
                        // this loop reads fewer than 11 lines.
                        l++;
                        s = sr.ReadLine().Trim();
                        if (l == 11)
                        {
                            testline = s;
                        }
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));


                    // tk holds the first non-comment line, which is the header with the class
                    // count and related values.
                    tk = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (testline != "")
                    {
                        // testline is split on whitespace and commas, with runs of separators
                        // treated as one.
                        testValues = System.Text.RegularExpressions.Regex.Split(testline, "[\\s,]+");
                    }

                    // check for 4 values in the test line
                    // check that first value is int
                    // check that first value > 0 and < 2000
                    if ((tk.Length >= 3) && (testValues != null) && testValues.Length >= 4 && int.TryParse(testValues[0], out idxn) &&
                     int.TryParse(testValues[1], out int tt) && int.TryParse(testValues[2], out tt) &&
                     float.TryParse(testValues[3], out float tf) && idxn > 0 && idxn < 2000)
                    {
                        // badValues becomes false only when the header has at least three tokens
                        // and testline starts with three integers and a float, the first integer
                        // between 1 and 1999; that layout selects the second branch below, and
                        // everything else is read as the free format.
                        badValues = false;
                    }

                    if (badValues)  // new free format for both EEMS 10 and 8.5
                    {
                        // Free-format header: class count, open-water class, series count and
                        // velocity scale; missing or unparsable tokens become 0.
                        NVEGTYP = int.TryParse(tk.ElementAtOrDefault(0), out int tz) ? tz : 0;
                        VegWater = int.TryParse(tk.ElementAtOrDefault(1), out tz) ? tz : 0;
                        nVegSeries = int.TryParse(tk.ElementAtOrDefault(2), out tz) ? tz : 0;
                        VegVelScale = float.TryParse(tk.ElementAtOrDefault(3), out tf) ? tf : 0;
                        for (int n = 0; n < NVEGTYP; n++)
                        {
                            s = sr.ReadLine();
                            tk = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // Class lines with fewer than eight tokens are skipped but still use
                            // up one of the NVEGTYP reads.
                            if (tk.Length >= 8)
                            {
                                // Classes are numbered from 1 in this branch.
                                Vegetation vg = new Vegetation(n + 1);

                                vg.iVegSer = Utilities.ParseInt(tk[1], vg.iVegSer);
                                vg.Density = Utilities.ParseFltSafe(tk[2], vg.Density);
                                vg.Diameter = Utilities.ParseFltSafe(tk[3], vg.Diameter);
                                vg.Height = Utilities.ParseFltSafe(tk[4], vg.Height);
                                vg.Alpha = Utilities.ParseFltSafe(tk[5], vg.Alpha);

                                // More than nine tokens with numeric columns 7 and 8 means the Beta1
                                // and Beta2 columns are present; otherwise SCVeg follows Alpha directly.
                                if (tk.Length > 9 && float.TryParse(tk[7], out _) && float.TryParse(tk[8], out _))
                                {
                                    vg.Beta1 = Utilities.ParseFltSafe(tk[6], vg.Beta1);
                                    vg.Beta2 = Utilities.ParseFltSafe(tk[7], vg.Beta2);
                                    vg.SCVeg = Utilities.ParseFltSafe(tk[8], vg.SCVeg);
                                    vg.Name = tk[9].Trim();
                                }
                                else
                                {
                                    vg.SCVeg = Utilities.ParseFltSafe(tk[6], vg.SCVeg);
                                    vg.Name = tk[7].Trim();
                                }
                                VegClasses.Add(vg);
                                // For non-GVC projects older than the cutoff, vg.Density is
                                // divided by KC. Example: a density of 300 with KC 3 becomes 100.
                                if (model.ProjVersion < DateChangCheck && !model.IsEFDC_GVC)
                                {
                                    vg.Density = vg.Density / model.Grid.KC;
                                }
                                // A class with non-positive density, or a class with non-positive
                                // diameter while no open-water class is set yet, becomes the
                                // open-water class, and later non-positive densities overwrite
                                // earlier picks. Example: classes 2 and 4 with density 0 leave
                                // VegWater at 4.
                                if (vg.Density <= 0 || (vg.Diameter <= 0 && VegWater == 0))
                                {
                                    VegWater = n + 1;
                                }

                            }
                        }

                        // The reader is closed before VegData.ReadVegser loads the series from
                        // strWorkPath.
                        sr.Close();
                        if (nVegSeries > 0)
                        {
                            VegData.ReadVegser(VEGSER, strWorkPath);
                        }
                    }
                    else if ((tk.Length >= 2) && int.TryParse(tk[0], out NVEGTYP) && int.TryParse(tk[1], out VegWater) && float.TryParse(tk[2], out VegVelScale))
                    {
                        // In this branch the header gives tk[0] as the class count, tk[1] as the
                        // open-water class and tk[2] as the velocity scale, all three of which
                        // must parse; nVegSeries is not read here.
                        for (int n = 0; n < NVEGTYP; n++)
                        {
                            s = sr.ReadLine();
                            tk = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // Class lines need nine tokens: number, series, density, diameter,
                            // height, alpha, two beta values and SCVeg. No name is read, the
                            // number column is not parsed, and classes are numbered from 0.
                            if (tk.Length >= 9)
                            {
                                Vegetation vg = new Vegetation(n);

                                vg.iVegSer = Utilities.ParseInt(tk[1], vg.iVegSer);
                                vg.Density = Utilities.ParseFlt(tk[2], vg.Density);
                                vg.Diameter = Utilities.ParseFlt(tk[3], vg.Diameter);
                                vg.Height = Utilities.ParseFlt(tk[4], vg.Height);
                                vg.Alpha = Utilities.ParseFlt(tk[5], vg.Alpha);
                                vg.Beta1 = Utilities.ParseFlt(tk[6], vg.Beta1);
                                vg.Beta2 = Utilities.ParseFlt(tk[7], vg.Beta2);
                                vg.SCVeg = Utilities.ParseFlt(tk[8], vg.SCVeg);
                                // backward compatibility
                                if (model.ProjVersion < DateChangCheck && !model.IsEFDC_GVC)
                                {
                                    vg.Density = vg.Density / model.Grid.KC;
                                }
                                VegClasses.Add(vg);
                            }
                        }
                    }
                }

                // reset missing vegetation cell pointers to default water veg
                foreach (Cell cel in model.Grid.Cells)
                {
                    // Cell codes below 0, or above the class count but under 91, fall back to the
                    // open-water class, and codes of 91 and above are kept. Example: with 5
                    // classes, codes 7 and −1 become VegWater, while 5 and 95 stay.
                    if (cel.Veg < 0 || (cel.Veg > NVEGTYP && cel.Veg < 91)) cel.Veg = VegWater;
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        public void Write_VEGE(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    // The EEMS85 layout writes nine class columns including both beta values; any
                    // other format writes seven columns without them, which Read_VEGE's free
                    // format reads through its no-beta path.
                    if (format == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C  {0} file, Free Format, {1}", "vege.inp", model.ProjectTitle);
                        sw.WriteLine("C ");
                        sw.WriteLine("C  MVEGTYP  MVEGOW NVEGSER  UVEGSCL");

                        sw.WriteLine("C");
                        sw.WriteLine("C    MVEGTYP: Number of Vegetation Classes,   MVEGOW:  Vegetation Class of Open Water");
                        sw.WriteLine("C    NVEGSER: Number of Vegetation Series,    UVEGSCL: Vel Scale");
                        sw.WriteLine("C    ");
                        sw.WriteLine("C  After reading MVEGTYP then read in MVEGTYP lines of the following variables");
                        sw.WriteLine("C  Note:  BETVEG & GAMVEG are Not Used");
                        sw.WriteLine("C");
           sw.WriteLine("C    M  NVEGSERV  RDLPSQ   BPVEG   HPVEG  ALPVEG  BETVEG  GAMVEG   SCVEG");
                        sw.WriteLine("C typ#    no dim  1/m^2  meters  meters  no dim  no dim  no dim  no dim");
                        // The header values are the class count taken from VegClasses, the
                        // open-water class, the series count and the velocity scale.
                        sw.WriteLine(" {0,5:D} {1,9:D} {2,7:D} {3,7:F4}", VegClasses.Count, VegWater, nVegSeries, VegVelScale);
                        for (int n = 0; n < VegClasses.Count; n++)
                        {
                            sw.WriteLine(" {0,5:D} {1,9:D} {2,10:F4} {3,10:F4} {4,10:F4} {5,10:F4} {6,10:F4} {7,10:F4} {8,10:F4}     {9}",
                                         (n + 1), VegClasses[n].iVegSer, VegClasses[n].Density, VegClasses[n].Diameter, VegClasses[n].Height,
                                         VegClasses[n].Alpha, VegClasses[n].Beta1, VegClasses[n].Beta2, VegClasses[n].SCVeg, VegClasses[n].Name);
                        }
                    }
                    else
                    {
                        sw.WriteLine("C  {0} - VEGETATION DATA - Version: {1}", "vege.inp", BoundaryConditions.EFDC_Data.Version);
                        sw.WriteLine("C  Project: " + model.ProjectTitle);
                        sw.WriteLine("C");
                        sw.WriteLine("C  MVEGTYP  MVEGOW NVEGSER  UVEGSCL");
                        sw.WriteLine("C  MVEGTYP: Number of Vegetation Classes,   MVEGOW:  Vegetation Class of Open Water");
                        sw.WriteLine("C  NVEGSER: Number of Vegetation Series,    UVEGSCL: Vel Scale");
                        sw.WriteLine("C  ");
                        sw.WriteLine("C  After reading MVEGTYP then read in MVEGTYP lines of the following variables");

                        sw.WriteLine("C  ");
                        sw.WriteLine("C    M  NVEGSERV     RDLPSQ      BPVEG      HPVEG     ALPVEG      SCVEG");
                        sw.WriteLine("C type#    no dim      1/m^2     meters     meters     no dim     no dim");
                 
                        sw.WriteLine(" {0,5:D} {1,9:D} {2,10:D} {3,10:F4}", VegClasses.Count, VegWater, nVegSeries, VegVelScale);
                        for (int n = 0; n < VegClasses.Count; n++)
                        {
                            sw.WriteLine(" {0,5:D} {1,9:D} {2,10:F4} {3,10:F4} {4,10:F4} {5,10:F4} {6,10:F4}     {7}",
                                         (n + 1), VegClasses[n].iVegSer, VegClasses[n].Density, VegClasses[n].Diameter, VegClasses[n].Height,
                                          VegClasses[n].Alpha, VegClasses[n].SCVeg, VegClasses[n].Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            // The series file is written after the try block, so it is attempted even if writing
            // vege.inp failed.
            if (nVegSeries > 0)
            {
                BoundaryConditions.VegData.WriteVegser(model, VEGSER, "vegser.inp", format);
            }
        }

        public void Write_WASP8(Model model, string fileName, IODiagnostic diag, float ADCOEFF = 0.9f, float ABMAX = 0.001f)
        {
            // Writes wasp.inp
            try
            {
                DateTime bdate = DateTime.Now;
                // If BASEDATE does not parse, TryParse sets bdate to DateTime.MinValue, replacing
                // the current time assigned above.
                DateTime.TryParse(model.Timing.BASEDATE, out bdate);
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("C  {0} - SPATIALLY VARIABLE SMAGORINSKY " +
                                                 "AND BACKGROUND DIFFUSIVITY - Version: {1}",
                                                 "ahmap.inp", BoundaryConditions.EFDC_Data.Version);
                    sw.WriteLine("C1    Not Used");
                    // The numbered C sections are fixed template lines; only ADCOEFF, ABMAX and
                    // the base date vary between calls.
                    sw.WriteLine("      999    999   999.0  999.0   999.0   999.0   999.0   999.0");
                    sw.WriteLine("C2    DIFFUSION AND DISPERSION Limiting PARAMETERS");
                    sw.WriteLine("C2    xxxxx xxxxx  xxxxx   xxxx    ADCOEFF     ABMAX");
                    // ADCOEFF and ABMAX are formatted with two decimals here; the default ADCOEFF
                    // of 0.9 prints as 0.90.
                    sw.WriteLine("      999   999.0  999.0   999      " + ADCOEFF.ToString("F2") + "          " + ABMAX.ToString("F2"));
                    sw.WriteLine("C3    Hyd file name and IDAYS PARAMETERS");
                    sw.WriteLine("C3    xxxx xxxxxx xxxxxx   xxxxx   Hyd File Name  xxxxxx  xxxx    IDAYS");
                    sw.WriteLine("      4   999    999.0   999.0 efdc_evralix_wasp.hyd    999      999     0");
                    sw.WriteLine("C4    Not Used ");
                    sw.WriteLine("C4    xxxx   xxxxxx    xxxxxx     xxxxx      xxxxxx     xxxxx");
                    sw.WriteLine("      999.0   999      999.0      999.0      999.0      999.0");
                    sw.WriteLine("C5    Not Used ");
                    sw.WriteLine("C5    iyear   imon     iday");
                    // The year, month and day of the base date are written as zero-padded fields.
                    sw.WriteLine("      " + bdate.ToString("yyyy") + "   " + bdate.ToString("MM") + "     " + bdate.ToString("dd"));
                    sw.WriteLine("ADCOEFF - coefficient that limit the max dispersion flux to a fraction of the volume divided by the time step");
                    sw.WriteLine("ABMAX - global maximum dispersion in m2/s - this set an upper limit on the vertical dispersion ");
                    sw.WriteLine("IDAYS - number of reference time periods, usually days, after the simulation starts to start writing to hydfil");
                    sw.WriteLine("C5 list of cell specific ABmax; overrides global ABMAX for cells listed; ABMAX for all cells writen out to ABmax.txt file");
                    sw.WriteLine("C5  I    J    ABmax");
                    foreach (var cell in model.Grid.Cells)
                    {
                        // Every cell gets the same global ABMAX with three decimals, keyed by Col
                        // and Row.
                        sw.WriteLine(" {0,9:D} {1,9:D} {2,9:F3}", cell.Col, cell.Row, ABMAX);
                    }

                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        private void SetGOTM()
        {
            // Replaces the GOTM on the module held by the model, which need not be this instance,
            // with a new one built from that module's IGOTM, discarding any earlier parameter
            // changes.
            HydrodynamicModule hyd = m_model.HydroModule;
            hyd.GOTM = new GOTM(hyd.IGOTM);
        }

        public void Create_gotm_turbulence(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // The output path is strPath plus gotm_turb.jnp, lowercased after the extension is
            // set.
            string sfn = Path.Combine(strPath, "gotm_turb.jnp");
            try
            {
                Console.WriteLine("Writing gotm_turb.jnp");

                HydrodynamicModule hyd = m_model.HydroModule;
                sfn = Path.ChangeExtension(sfn, ".jnp").ToLower();
                // l1 to l4 are two, four, six and eight spaces of indentation.
                string l1 = "  ";
                string l2 = l1 + l1;
                string l3 = l1 + l2;
                string l4 = l2 + l2;
                // create gotm module file
                if (hyd.CUSTOM == 0)
                {
                    // With CUSTOM 0 the object is rebuilt first, so the file holds the defaults
                    // for IGOTM rather than edited values.
                    SetGOTM();
                }
                GOTM gotm = hyd.GOTM;
                using (StreamWriter sw = new StreamWriter(sfn.ToLower()))
                {
                    sw.WriteLine("{");
                    // Options
                    sw.WriteLine(l1 + "\"turbulence_method\": {0},", gotm.turb_method);
                    sw.WriteLine(l1 + "\"turbulent_kinetic_energy_eqn\": {0},", gotm.tke_method);
                    sw.WriteLine(l1 + "\"dissipative_length_scale\": {0},", gotm.len_scale_method);
                    sw.WriteLine(l1 + "\"stability_functions\": {0},", gotm.stab_method);
                    // Boundary conditions
                    sw.WriteLine(l2 + "\"boundary_condition\": {");
                    // Section names and keys here match the lookups in Read_gotm_turbulence, so
                    // renaming one side breaks reading the file back.
                    sw.WriteLine(l2 + "\"upper_for_k_equation\": {0},", gotm.upper_for_k_equation);
                    sw.WriteLine(l2 + "\"lower_for_k_equation\": {0},", gotm.lower_for_k_equation);
                    sw.WriteLine(l2 + "\"upper_for_length_scale_equation\": {0},", gotm.upper_for_length_scale_equation);
                    sw.WriteLine(l2 + "\"lower_for_length_scale_equation\": {0},", gotm.lower_for_length_scale_equation);
                    sw.WriteLine(l2 + "\"upper_boundary_layer\": {0},", gotm.upper_boundary_layer);
                    sw.WriteLine(l2 + "\"lower_boundary_layer\": {0}", gotm.lower_boundary_layer);
                    sw.WriteLine(l1 + "},");

                    // Turbulence parameters
                    sw.WriteLine(l1 + "\"turbulence_param\": {");
                    sw.WriteLine(l2 + "\"log_law_stab_func\": {0},", gotm.cm0_fix);
                    sw.WriteLine(l2 + "\"Prandtl_number\": {0},", gotm.Prandtl0_fix);
                    sw.WriteLine(l2 + "\"wave_breaking_const\": {0},", gotm.cw);
                    // Booleans are lowercased so they appear as the JSON literals true and false;
                    // numbers use the default formatting of the current culture.
                    sw.WriteLine(l2 + "\"compute_von_karman_const\": {0},", gotm.compute_kappa.ToString().ToLower());
                    sw.WriteLine(l2 + "\"von_karman_const\": {0},", gotm.kappa);
                    sw.WriteLine(l2 + "\"compute_c3\": {0},", gotm.compute_c3.ToString().ToLower());
                    sw.WriteLine(l2 + "\"steady_state_Richardson_number\": {0},", gotm.Ri_st);
                    sw.WriteLine(l2 + "\"length_scale_limitation\": {0},", gotm.length_lim.ToString().ToLower());
                    sw.WriteLine(l2 + "\"length_lim_coeff\": {0},", gotm.galp);
                    sw.WriteLine(l2 + "\"minimum_turbulent_kinetic_energy\": {0},", gotm.k_min);
                    sw.WriteLine(l2 + "\"minimum_dissipation_rate\": {0},", gotm.eps_min);
                    sw.WriteLine(l2 + "\"minimum_buoyancy_variance\": {0},", gotm.kb_min);
                    sw.WriteLine(l2 + "\"minimum_buoyancy_variance_destruction_rate\": {0},", gotm.epsb_min);
                    sw.WriteLine(l2 + "\"minimum_surface_roughness\": {0}", gotm.minimum_surface_roughness);
                    sw.WriteLine(l1 + "},");

                    // Parameterizations for the Generic Length Scale (GLS) model
                    sw.WriteLine(l1 + "\"generic\": {");
                    sw.WriteLine(l2 + "\"compute_param\": {0},", gotm.compute_param.ToString().ToLower());
                    sw.WriteLine(l2 + "\"gen_m\": {0},", gotm.gen_m);
                    sw.WriteLine(l2 + "\"gen_n\": {0},", gotm.gen_n);
                    sw.WriteLine(l2 + "\"gen_p\": {0},", gotm.gen_p);
                    sw.WriteLine(l2 + "\"cpsi1\": {0},", gotm.cpsi1);
                    sw.WriteLine(l2 + "\"cpsi2\": {0},", gotm.cpsi2);
                    sw.WriteLine(l2 + "\"cpsi3minus\": {0},", gotm.cpsi3minus);
                    sw.WriteLine(l2 + "\"cpsi3plus\": {0},", gotm.cpsi3plus);
                    sw.WriteLine(l2 + "\"sig_kpsi\": {0},", gotm.sig_kpsi);
                    sw.WriteLine(l2 + "\"sig_psi\": {0},", gotm.sig_psi);
                    sw.WriteLine(l2 + "\"gen_d\": {0},", gotm.gen_d);
                    sw.WriteLine(l2 + "\"gen_alpha\": {0},", gotm.gen_alpha);
                    sw.WriteLine(l2 + "\"gen_l\": {0}", gotm.gen_l);
                    sw.WriteLine(l1 + "},");

                    // Parameters for the k-epsilon model
                    sw.WriteLine(l1 + "\"k_epsilon_param\": {");
                    sw.WriteLine(l2 + "\"dissipation_equation_ce1\": {0},", gotm.dissipation_equation_ce1);
                    sw.WriteLine(l2 + "\"dissipation_equation_ce2\": {0},", gotm.dissipation_equation_ce2);
                    sw.WriteLine(l2 + "\"stable_stratification_ce3minus\": {0},", gotm.stable_stratification_ce3minus);
                    sw.WriteLine(l2 + "\"unstable_stratification_ce3plus\": {0},", gotm.unstable_stratification_ce3plus);
                    sw.WriteLine(l2 + "\"Schmidt_number_for_tke_diffusivity\": {0},", gotm.Schmidt_number_for_tke_diffusivity);
                    sw.WriteLine(l2 + "\"Schmidt_number_for_dissipation_diffusivity\": {0},", gotm.Schmidt_number_for_dissipation_diffusivity);
                    sw.WriteLine(l2 + "\"wave_breaking_parameterisation\": {0},", gotm.wave_breaking_parameterisation.ToString().ToLower());
                    sw.WriteLine(l1 + "},");

                    // Mellor-Yamada constants
                    sw.WriteLine(l1 + "\"my_param\": {");
                    sw.WriteLine(l2 + "\"e1\": {0},", gotm.e1);
                    sw.WriteLine(l2 + "\"e2\": {0},", gotm.e2);
                    sw.WriteLine(l2 + "\"e3\": {0},", gotm.e3);
                    sw.WriteLine(l2 + "\"sq\": {0},", gotm.sq);
                    sw.WriteLine(l2 + "\"sl\": {0},", gotm.sl);
                    sw.WriteLine(l2 + "\"length\": {0},", gotm.length);
                    sw.WriteLine(l2 + "\"new_constr\": {0},", gotm.new_constr.ToString().ToLower());
                    sw.WriteLine(l1 + "},");

                    // 2nd order moment closure models
                    sw.WriteLine(l1 + "\"scnd_model\": {");
                    sw.WriteLine(l2 + "\"scnd_method\": {0},", gotm.scnd_method);
                    sw.WriteLine(l2 + "\"kb_method\": {0},", gotm.kb_method);
                    sw.WriteLine(l2 + "\"epsb_method\": {0},", gotm.epsb_method);
                    sw.WriteLine(l2 + "\"scnd_coeff\": {0},", gotm.scnd_coeff);
                    // cc and ct are written by position, so both arrays need at least six entries.
                    sw.WriteLine(l2 + "\"cc1\": {0},", gotm.cc[0]);
                    sw.WriteLine(l2 + "\"cc2\": {0},", gotm.cc[1]);
                    sw.WriteLine(l2 + "\"cc3\": {0},", gotm.cc[2]);
                    sw.WriteLine(l2 + "\"cc4\": {0},", gotm.cc[3]);
                    sw.WriteLine(l2 + "\"cc5\": {0},", gotm.cc[4]);
                    sw.WriteLine(l2 + "\"cc6\": {0},", gotm.cc[5]);
                    sw.WriteLine(l2 + "\"ct1\": {0},", gotm.ct[0]);
                    sw.WriteLine(l2 + "\"ct2\": {0},", gotm.ct[1]);
                    sw.WriteLine(l2 + "\"ct3\": {0},", gotm.ct[2]);
                    sw.WriteLine(l2 + "\"ct4\": {0},", gotm.ct[3]);
                    sw.WriteLine(l2 + "\"ct5\": {0},", gotm.ct[4]);
                    sw.WriteLine(l2 + "\"ctt\": {0},", gotm.ct[5]);
                    sw.WriteLine(l1 + "},");

                    // Internal wave mixing
                    sw.WriteLine(l1 + "\"internal_wave_mixing\": {");
                    sw.WriteLine(l2 + "\"method\": {0},", gotm.iw_model);
                    sw.WriteLine(l2 + "\"Mellor_internal_wave_model_coeff\": {0},", gotm.alpha);
                    sw.WriteLine(l2 + "\"TKE_critical_value\": {0},", gotm.klimiw);
                    sw.WriteLine(l2 + "\"shear_instability_critical_Richardson_number\": {0},", gotm.rich_cr);
                    sw.WriteLine(l2 + "\"shear_instability_background_diffusivity\": {0},", gotm.numshear);
                    sw.WriteLine(l2 + "\"wave_breaking_background_viscosity\": {0},", gotm.numiw);
                    sw.WriteLine(l2 + "\"wave_breaking_background_diffusivity\": {0},", gotm.nuhiw);
                    sw.WriteLine(l1 + "}");
                    sw.WriteLine("}");
                }
            }
            catch (Exception e)
            {
                // Failures are only printed to the console, whereas the readers report through
                // ShowReadWriteFileError.
                Console.WriteLine(Constants.ErrorPrefix + "Failed to Create gotm_turb.jnp" + e.Message);
            }
        }

        public void Read_gotm_turbulence(Model model, HydrodynamicModule hyd, string fileName, IODiagnostic diag)
        {
            string fn = fileName;
            // If fileName does not exist, gotm_turb.jnp in diag.WorkPath is tried; with neither
            // file present, the method returns without changing anything.
            if (!File.Exists(fn))
            {
                fn = Path.Combine(diag.WorkPath, "gotm_turb.jnp");
                if (!File.Exists(fn))
                {
                    return;
                }
            }
            int ln = 0;
            string s = File.ReadAllText(fn);
            try
            {
                diag.Text = "Reading " + Constants.GOTM_TUR;

                // the file may have been created by an older version - the default was not set
                if (hyd.CUSTOM == 0)
                {
                    // With CUSTOM 0 the GOTM object is reset to the IGOTM defaults first, and file
                    // values are then laid over it, so keys absent from the file keep those
                    // defaults.
                    SetGOTM();
                }
                GOTM gotm = hyd.GOTM;

                Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(s);
                if (o.ContainsKey("turbulence_method")) gotm.turb_method = Utilities.ParseInt(o["turbulence_method"].ToString(), gotm.turb_method);
                // turb_method values below 2 are raised to 2, whether they came from the file or
                // from the existing object when the key is absent.
                if (gotm.turb_method < 2) gotm.turb_method = 2;  // keep older files backward compatible

                if (o.ContainsKey("turbulent_kinetic_energy_eqn")) gotm.tke_method = Utilities.ParseInt(o["turbulent_kinetic_energy_eqn"].ToString(), gotm.tke_method);
                if (o.ContainsKey("dissipative_length_scale")) gotm.len_scale_method = Utilities.ParseInt(o["dissipative_length_scale"].ToString(), gotm.len_scale_method);
                if (o.ContainsKey("stability_functions")) gotm.stab_method = Utilities.ParseInt(o["stability_functions"].ToString(), gotm.stab_method);

                if (o.ContainsKey("boundary_condition"))
                {
                    // Each section is parsed again from its text into its own JObject and read key
                    // by key; sections missing from the file leave their fields as they were.
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["boundary_condition"].ToString());
                    // The JSON helpers receive each key and the target field by reference.
                    JSON.ToInt(a, "upper_for_k_equation", ref gotm.upper_for_k_equation);
                    JSON.ToInt(a, "lower_for_k_equation", ref gotm.lower_for_k_equation);
                    JSON.ToInt(a, "upper_for_length_scale_equation", ref gotm.upper_for_length_scale_equation);
                    JSON.ToInt(a, "lower_for_length_scale_equation", ref gotm.lower_for_length_scale_equation);
                    JSON.ToInt(a, "upper_boundary_layer", ref gotm.upper_boundary_layer);
                    JSON.ToInt(a, "lower_boundary_layer", ref gotm.lower_boundary_layer);
                }

                if (o.ContainsKey("turbulence_param"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["turbulence_param"].ToString());
                    JSON.ToDbl(a, "log_law_stab_func", ref gotm.cm0_fix);
                    JSON.ToFlt(a, "Prandtl_number", ref gotm.Prandtl0_fix);
                    JSON.ToFlt(a, "wave_breaking_const", ref gotm.cw);
                    JSON.ToBool(a, "compute_von_karman_const", ref gotm.compute_kappa);
                    JSON.ToFlt(a, "von_karman_const", ref gotm.kappa);
                    JSON.ToBool(a, "compute_c3", ref gotm.compute_c3);
                    JSON.ToFlt(a, "steady_state_Richardson_number", ref gotm.Ri_st);
                    JSON.ToBool(a, "length_scale_limitation", ref gotm.length_lim);
                    JSON.ToFlt(a, "length_lim_coeff", ref gotm.galp);
                    JSON.ToDbl(a, "minimum_turbulent_kinetic_energy", ref gotm.k_min);
                    JSON.ToDbl(a, "minimum_dissipation_rate", ref gotm.eps_min);
                    JSON.ToDbl(a, "minimum_buoyancy_variance", ref gotm.kb_min);
                    JSON.ToDbl(a, "minimum_buoyancy_variance_destruction_rate", ref gotm.epsb_min);
                    JSON.ToFlt(a, "minimum_surface_roughness", ref gotm.minimum_surface_roughness);
                    // CheckGOTMOptions runs right after the turbulence parameters, and its result
                    // is not kept, so its only effect here is console messages; it checks this
                    // instance's IGOTM and GOTM, which need not be hyd's.
                    CheckGOTMOptions();
                }

                if (o.ContainsKey("generic"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["generic"].ToString());
                    JSON.ToBool(a, "compute_param", ref gotm.compute_param);
                    JSON.ToFlt(a, "gen_m", ref gotm.gen_m);
                    JSON.ToFlt(a, "gen_n", ref gotm.gen_n);
                    JSON.ToFlt(a, "gen_p", ref gotm.gen_p);
                    JSON.ToFlt(a, "cpsi1", ref gotm.cpsi1);
                    JSON.ToFlt(a, "cpsi2", ref gotm.cpsi2);
                    JSON.ToFlt(a, "cpsi3minus", ref gotm.cpsi3minus);
                    JSON.ToFlt(a, "cpsi3plus", ref gotm.cpsi3plus);
                    JSON.ToFlt(a, "sig_kpsi", ref gotm.sig_kpsi);
                    JSON.ToFlt(a, "sig_psi", ref gotm.sig_psi);
                    JSON.ToFlt(a, "gen_d", ref gotm.gen_d);
                    JSON.ToFlt(a, "gen_alpha", ref gotm.gen_alpha);
                    JSON.ToFlt(a, "gen_l", ref gotm.gen_l);
                }

                if (o.ContainsKey("k_epsilon_param"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["k_epsilon_param"].ToString());
                    JSON.ToFlt(a, "dissipation_equation_ce1", ref gotm.dissipation_equation_ce1);
                    JSON.ToFlt(a, "dissipation_equation_ce2", ref gotm.dissipation_equation_ce2);
                    JSON.ToFlt(a, "stable_stratification_ce3minus", ref gotm.stable_stratification_ce3minus);
                    JSON.ToFlt(a, "unstable_stratification_ce3plus", ref gotm.unstable_stratification_ce3plus);
                    JSON.ToFlt(a, "Schmidt_number_for_tke_diffusivity", ref gotm.Schmidt_number_for_tke_diffusivity);
                    JSON.ToFlt(a, "Schmidt_number_for_dissipation_diffusivity", ref gotm.Schmidt_number_for_dissipation_diffusivity);
                    JSON.ToBool(a, "wave_breaking_parameterisation", ref gotm.wave_breaking_parameterisation);
                }

                // Mellor-Yamada constants
                if (o.ContainsKey("my_param"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["my_param"].ToString());
                    JSON.ToFlt(a, "e1", ref gotm.e1);
                    JSON.ToFlt(a, "e2", ref gotm.e2);
                    JSON.ToFlt(a, "e3", ref gotm.e3);
                    JSON.ToFlt(a, "sq", ref gotm.sq);
                    JSON.ToFlt(a, "sl", ref gotm.sl);
                    JSON.ToInt(a, "length", ref gotm.length);
                    JSON.ToBool(a, "new_constr", ref gotm.new_constr);
                }

                // 2nd order moment closure models
                if (o.ContainsKey("scnd_model"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["scnd_model"].ToString());
                    JSON.ToInt(a, "scnd_method", ref gotm.scnd_method);
                    JSON.ToInt(a, "kb_method", ref gotm.kb_method);
                    JSON.ToInt(a, "epsb_method", ref gotm.epsb_method);
                    JSON.ToInt(a, "scnd_coeff", ref gotm.scnd_coeff);
                    // cc and ct are filled by index, so both must already hold six entries.
                    JSON.ToFlt(a, "cc1", ref gotm.cc[0]);
                    JSON.ToFlt(a, "cc2", ref gotm.cc[1]);
                    JSON.ToFlt(a, "cc3", ref gotm.cc[2]);
                    JSON.ToFlt(a, "cc4", ref gotm.cc[3]);
                    JSON.ToFlt(a, "cc5", ref gotm.cc[4]);
                    JSON.ToFlt(a, "cc6", ref gotm.cc[5]);
                    JSON.ToFlt(a, "ct1", ref gotm.ct[0]);
                    JSON.ToFlt(a, "ct2", ref gotm.ct[1]);
                    JSON.ToFlt(a, "ct3", ref gotm.ct[2]);
                    JSON.ToFlt(a, "ct4", ref gotm.ct[3]);
                    JSON.ToFlt(a, "ct5", ref gotm.ct[4]);
                    JSON.ToFlt(a, "ctt", ref gotm.ct[5]);
                }
                if (o.ContainsKey("internal_wave_mixing"))
                {
                    Newtonsoft.Json.Linq.JObject a = Newtonsoft.Json.Linq.JObject.Parse(o["internal_wave_mixing"].ToString());
                    JSON.ToInt(a, "method", ref gotm.iw_model);
                    JSON.ToFlt(a, "Mellor_internal_wave_model_coeff", ref gotm.alpha);
                    JSON.ToDbl(a, "TKE_critical_value", ref gotm.klimiw);
                    JSON.ToFlt(a, "shear_instability_critical_Richardson_number", ref gotm.rich_cr);
                    JSON.ToDbl(a, "shear_instability_background_diffusivity", ref gotm.numshear);
                    JSON.ToDbl(a, "wave_breaking_background_viscosity", ref gotm.numiw);
                    JSON.ToDbl(a, "wave_breaking_background_diffusivity", ref gotm.nuhiw);
                }

                ln++;

            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }


        public Model.CheckEFDCDataResult CheckGOTMOptions()
        {
            // isOK = false if invalid values
            // if no values, then no QA
            Model.CheckEFDCDataResult isOK = Model.CheckEFDCDataResult.OK;
            // No checks run when IGOTM is zero or negative, and OK is returned.
            if (IGOTM > 0)
            {
                Model.CheckEFDCDataResult IsNoError = Model.CheckEFDCDataResult.OK;
                // Every value is checked even after a failure, so each zero parameter is printed,
                // and any failure turns the result into ERROR. Float fields widen to double for
                // the call.
                IsNoError = QAGOTMParams(GOTM.Prandtl0_fix, "Turbulent Prandtl-number");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
                IsNoError = QAGOTMParams(GOTM.k_min, "Minimum turbulent kinetic energy");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
                IsNoError = QAGOTMParams(GOTM.eps_min, "Minimum dissipation rate");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
                IsNoError = QAGOTMParams(GOTM.kb_min, "Minimum buoyancy variance");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
                IsNoError = QAGOTMParams(GOTM.epsb_min, "Minimum buoyancy variance destruction rate");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
                IsNoError = QAGOTMParams(GOTM.minimum_surface_roughness, "Minimum surface roughness");
                if (IsNoError != Model.CheckEFDCDataResult.OK) isOK = Model.CheckEFDCDataResult.ERROR;
            }
            return isOK;
        }

        public Model.CheckEFDCDataResult QAGOTMParams(double value, string ParName)
        {
            // isOK = false if invalid values
            Model.CheckEFDCDataResult isOK = Model.CheckEFDCDataResult.OK;

            // Only an exact zero fails; negative or very small values pass. Example: k_min 1e-10
            // returns OK, while 0 returns ERROR with a console message.
            if (value == 0.0)
            {
                // a zero value is a problem
                Console.WriteLine(string.Format("Error: Bad {0}. The value should not be zero!", ParName));
                isOK = Model.CheckEFDCDataResult.ERROR;
            }

            return isOK;
        }

    }
}
