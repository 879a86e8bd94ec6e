/*
 * Computes per-cell hydrodynamic stability measures on the model grid: the smallest CFL-stable
 * time step, per-cell stable steps, and the Courant, celerity, Froude, Richardson, densimetric
 * Froude and Reynolds numbers. Per-cell inputs such as depth and velocities are indexed by output
 * position, and an optional cellIdx maps each position to a grid cell; without it, positions are
 * grid cells. Per-cell arrays mark dry cells with NaN, and several methods return arrays of zeros
 * when velocities are absent. The density-based measures read temperature, salinity and
 * TDS-density water columns for one time index and call Get_Water_Density per layer. Reynolds
 * relies on the private viscosity helpers at the end.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;


namespace EVRALIX.EFDC.Calculators
{
    /// <summary>
    /// Methods for calculating hydrodynamic stability variables 
    /// (e.g. CFL, Courant, Froude)
    /// </summary>
    public static class HydrodynamicStabilityCalculator
    {
        /// <summary>
        /// Calculates the minimum delta T meet the CFL condition
        /// in every cell. Search EEMS help "Computing Stable Time Steps"
        /// </summary>
        /// <param name="model"></param>
        public static double MinCFLDeltaT(Model model, bool[] cellRead = null)
        {
            double depthPhysical;
            double waveSpeed;
            // Starts at float.MaxValue so that any wet cell lowers it. With no wet or selected
            // cells, that value is returned.
            double deltaT = float.MaxValue;
            Grid grid = model.Grid;
            // jj tracks each cell's position in enumeration order so that cellRead can be indexed,
            // which is why it must advance on the skip path as well.
            int jj = 0;
            foreach (Cell cell in grid.Cells)
            {
                if (cellRead != null && !cellRead[jj])
                {
                    jj++;
                    continue;
                }
                //Only calculate for full cell
                if (cell.Depth > 0)
                {
                    // wave speed (EFDC Task 2-2 Eq. 2.1-3 + EEMS help)
                    waveSpeed = 2 * Math.Sqrt(Model.GSI * cell.Depth);
                    // The stable step is 1/(c·sqrt(1/DX² + 1/DY²)), where c is the doubled
                    // shallow-water wave speed. Example: c = 20 and DX = DY = 100 give
                    // sqrt(0.0002) ≈ 0.01414 and a step of about 3.54.
                    depthPhysical = 1 / (waveSpeed * Math.Sqrt(1 / (cell.DX * cell.DX) + 1 / (cell.DY * cell.DY)));
                    if (deltaT > depthPhysical)
                    {
                        deltaT = depthPhysical;
                    }                           
                }
                jj++;
            }
            return deltaT;
        }

        public static double MinCFLDeltaT(Model model, float[] depth, bool[] cellRead = null)
        {
            double depthPhysical;
            double waveSpeed;
            double deltaT = float.MaxValue;
            Grid grid = model.Grid;

            // Here depth gives each cell's water depth by its position in grid.Cells. The loop
            // stops at the shorter of the two, and cellRead must be at least that long.
            for (int ii = 0; ii < grid.Cells.Count && ii < depth.Length; ii++)
            {
                if (cellRead != null && !cellRead[ii])
                {
                    continue;
                }
                Cell cell = grid.Cells[ii];

                //Only calculate for full cell
                if (depth[ii] > 0)
                {
                    // wave speed (EFDC Task 2-2 Eq. 2.1-3 + EEMS help)
                    waveSpeed = 2 * Math.Sqrt(Model.GSI * depth[ii]);

                    depthPhysical = 1 / (waveSpeed * Math.Sqrt(1 / (cell.DX * cell.DX) + 1 / (cell.DY * cell.DY)));
                    if (deltaT > depthPhysical)
                    {
                        deltaT = depthPhysical;
                    }
                }

            }

            return deltaT;
        }



        /// <summary>
        /// Calculates the minimum Courant condition for each cell.
        /// </summary>
        /// <param name="model"></param>
        public static float[] CFLDeltaT(Model model, float[] depth, float[] vx=null, float[] vy=null, int[] cellIdx=null)
        {
            double waveSpeed;
            
            Grid grid = model.Grid;
            // With cellIdx, output position ii refers to grid cell cellIdx[ii], while depth and
            // the velocity arrays are still indexed by ii.
            int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;

            float[] CFL = new float[LC]; 
            // Check to see if we have velocity data
            if(vx == null || vy == null)
            {
                // Without both velocity arrays the result is an array of zeros, not NaN.
                return CFL;
            }
            
            for (int ii = 0; ii < LC && ii < depth.Length; ii++)
            {
                int cellId = cellIdx == null ? ii : cellIdx[ii];
                Cell cell = grid.Cells[cellId];

                //Only calculate for full cell
                if (depth[ii] > 0)
                {
                    // wave speed (EFDC Task 2-2 Eq. 2.1-3 + EEMS help)
                    waveSpeed = 2 * Math.Sqrt(Model.GSI * depth[ii]);
                    if(vx != null && vy != null)
                    {
                        // Adds the larger absolute velocity component to the wave speed, which
                        // shortens the step compared with MinCFLDeltaT. Example: c = 20 with
                        // components 3 and −4 gives 24. Dry cells get NaN, and positions at or
                        // beyond depth.Length stay 0.
                        waveSpeed = waveSpeed + Math.Max(Math.Abs(vx[ii]), Math.Abs(vy[ii]));
                    }

                    CFL[ii] = (float)(1 / (waveSpeed * Math.Sqrt(1 / (cell.DX * cell.DX) + 1 / (cell.DY * cell.DY))));
                }
                else
                {
                    CFL[ii] = float.NaN;
                }
            }
            return CFL;
        }


        /// <summary>
        /// Calculates the courant number
        /// </summary>
        /// <param name="model"></param>
        /// <param name="depth"></param>
        /// <param name="timestep"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public static float[] Courant(Model model, float[] depth, double timestep, int[] cellIdx=null)
        {
            double gsi;
            double dt, dxmax;

            Grid grid = model.Grid;
            int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            Timing T = model.Timing;
            EVRALIX.Data.InputDataModels.RunControl.Timing tm = model.JsonInputData.RunControl.Timing;

            // Use correct time step to use
            dt = (model.IsDynamicTimeStep) ? timestep : tm.RefTimePeriod / tm.NTSPTC;

            float[] Courant = new float[LC];

            for (int ii = 0; ii < LC && ii < depth.Length; ii++)
            {
                int cellId = cellIdx == null ? ii : cellIdx[ii];
                Cell cell = grid.Cells[cellId];

                // Uses the larger cell dimension, with Courant = sqrt(GSI·h)·dt/dxmax; e.g.
                // sqrt(GSI·h) = 10, dt = 5 and dxmax = 100 give 0.5. This uses the single wave
                // speed, not the doubled one of the CFL methods.
                dxmax = (cell.DX > cell.DY) ? cell.DX : cell.DY ;

                if(depth[ii] > 0)
                {
                    gsi = Math.Sqrt(Model.GSI * depth[ii]);
                    Courant[ii] = (float)(gsi * dt / dxmax);
                }
                else
                {
                    Courant[ii] = float.NaN;
                }
            }

            return Courant;
        }

        /// <summary>
        /// Calculates wave speed in each cell (m/s)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="depth"></param>
        /// <param name="timeStep"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public static float[] Celerity(Model model, float[] depth, double timeStep, int[] cellIdx = null)
        {
            Grid grid = model.Grid;
            int LC = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            float[] celerity = new float[LC];

            for (int ii = 0; ii < LC; ii++)
            {
                int cellId = cellIdx == null ? ii : cellIdx[ii];
                Cell cell = grid.Cells[cellId];

                // Cells at or below model.HOFF get NaN. This loop does not bound ii by
                // depth.Length, so depth must cover every position.
                if(depth != null && depth[ii] <= model.HOFF)
                {
                    celerity[ii] = float.NaN;
                    continue;
                }

                celerity[ii] = (float)Math.Sqrt(Model.GSI * depth[ii]);
            }

            return celerity;
        }

        /// <summary>
        /// Calculates Froude number for each cell
        /// </summary>
        /// <param name="model"></param>
        /// <param name="depth"></param>
        /// <param name="vx"></param>
        /// <param name="vy"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public static float[] Froude(Model model, float[] depth, float[] vx, float[] vy, int[] cellIdx = null)
        {
            double gsi, cel;

            Grid grid = model.Grid;
            int LC = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            float[] Froude = new float[LC];

            // Velocity
            if(vx == null || vy == null)
            {
                return Froude;
            }

            // Froude is speed magnitude over sqrt(GSI·h). Example: vx = 3 and vy = 4 give 5, and
            // with sqrt(GSI·h) = 10 the result is 0.5. Cells at or below HOFF get NaN.
            for (int ii=0; ii < LC && ii < depth.Length; ii++)
            {
                int cellId = cellIdx == null ? ii : cellIdx[ii];

                if (depth != null && depth[ii] <= model.HOFF)
                {
                    Froude[ii] = float.NaN;
                    continue;
                }

                cel = Math.Sqrt(vx[ii] * vx[ii] + vy[ii] * vy[ii]);
                gsi = Math.Sqrt(Model.GSI * depth[ii]);
                Froude[ii] = (float)(cel / gsi);
            }
            
            return Froude;
        }


        /// <summary>
        /// calculates 'Middle' (last index from 'For') of : FOR ksT = 1 TO kstr
        /// 
        /// For layer option 
        /// 0 = All layers
        /// n > 0 = Specific layer n
        /// </summary>
        /// <param name="model"></param>
        /// <param name="timeValue"></param>
        /// <param name="timeIdx"></param>
        /// <param name="depth"></param>
        /// <param name="lyrOpt"></param>
        /// <returns></returns>
        public static float[] Richardson(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt, int[] cellIdx = null)
        {
            // density = temp_density + salinity_density

            Grid grid = model.Grid;
            // velocities is indexed [component][position][layer], and its two components are
            // combined into a speed. A null velocities returns zeros before any results are read.
            int cellCnt = (cellIdx == null) ? grid.Cells.Count : cellIdx.Length;
            float[] richardson = new float[cellCnt];
            
            if(velocities == null)
            {
                return richardson;
            }

            float v1, v2;
            double vel1, vel2, denm, sumD, deltR;
            double dens1, dens2;

            // These water columns for timeIdx feed Get_Water_Density for each layer; timeValue is
            // not used.
            float[][][] Temperature = model.Results.ReadWaterColumn(Parameters.TEMPERATURE, timeIdx);
            float[][][] Salinity = model.Results.ReadWaterColumn(Parameters.SALINITY, timeIdx);
            float[][][] tdsDensityFactor = model.Results.ReadWaterColumn(Parameters.TDSDENSITY, timeIdx);

            double depthPhysical;
            int sTK = 0;
            int kstop = 0;
            for (int ii = 0; ii < cellCnt && ii < depth.Length; ii++)
            {
                int cellId = (cellIdx == null) ? ii : cellIdx[ii];
                Cell cell = grid.Cells[cellId];

                // The dry threshold here is the wetting-drying WetDepth with a strict comparison,
                // unlike the HOFF test in Celerity and Froude.
                if(depth != null && depth[ii] < model.HydroModule.ControlData.WettingDrying.WetDepth)
                {
                    richardson[ii] = float.NaN;
                    continue;
                }

                // this is different than most other calculations
                if (lyrOpt == 0)
                {
                    // lyrOpt 0 covers every layer from KL to KC−1; otherwise only layer lyrOpt−1
                    // is used, and it must lie in [KL, KC−1] or the cell gets NaN. Each step pairs
                    // layer KS with KS−1, so KL must be at least 1.
                    sTK = cell.KL;
                    kstop = grid.KC - 1;
                }
                else
                {
                    sTK = lyrOpt - 1;
                    kstop = sTK;
                    if(lyrOpt < 0 || sTK < cell.KL || sTK >= grid.KC)
                    {
                        richardson[ii] = float.NaN;
                        continue;
                    }
                }

                sumD = 0;
                for (int KS = sTK; KS <= kstop; KS++)
                {
                    v1 = velocities[0][ii][KS];
                    v2 = velocities[1][ii][KS];
                    vel1 = Math.Sqrt(v1 * v1 + v2 * v2);

                    dens1 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KS, tdsDensityFactor);

                    v1 = velocities[0][ii][KS - 1];
                    v2 = velocities[1][ii][KS - 1];
                    vel2 = Math.Sqrt(v1 * v1 + v2 * v2);

                    dens2 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KS - 1, tdsDensityFactor);
                    // The spacing between the paired layers is depth times the mean of their
                    // fractions GlobalDzc[KS] and GlobalDzc[KS−1].
                    depthPhysical = depth[ii] * (model.Grid.ControlData.GridVertical.GlobalDzc[KS] + model.Grid.ControlData.GridVertical.GlobalDzc[KS - 1]) / 2;

                    denm = (vel1 - vel2) / depthPhysical;

                    // A zero velocity difference adds a fixed 100000 instead of dividing by zero.
                    // Otherwise the term is GSI·(dens2−dens1)/dz, divided by dens1 and by the
                    // squared shear.
                    if (denm == 0)
                    {
                        sumD = sumD + 100000.0;
                    }
                    else
                    {
                        deltR = (dens2 - dens1) / depthPhysical;
                        sumD = sumD + Model.GSI * deltR / dens1 / (denm * denm);
                    }
                }
                if (lyrOpt == 0)
                {
                    // Averages over the KC−KL layer pairs summed. Example: KL = 1 and KC = 3 run
                    // KS = 1 and 2, then divide by 2.
                    sumD = sumD / (grid.KC - cell.KL);
                }

                richardson[ii] = (float)sumD;
            }
            return richardson;
        }


        /// <summary>
        /// calculates 'last' in CALCULATE DENSIMETRIC (time value in)
        /// 
        /// For layer option 
        /// 0 = All layers
        /// n > 0 = Specific layer n
        /// </summary>
        /// <param name="model"></param>
        /// <param name="timeValue"></param>
        /// <param name="timeIdx"></param>
        /// <param name="depth"></param>
        /// <param name="lyrOpt"></param>
        /// <returns></returns>
        public static float[] Densimetric(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt, int[] cellIdx = null)
        {
            // density = temp_density + salinity_density
            
            Grid grid = model.Grid;
            int cellCnt = (cellIdx == null) ? grid.Cells.Count : cellIdx.Length;
            float[] densimetric = new float[cellCnt];

            if (velocities == null)
            {
                return densimetric;
            }

            float v1, v2;
            double vel, dens1, dens2, sum;
            int LC, KS=0, KC=model.Grid.KC;

            float[][][] Temperature = model.Results.ReadWaterColumn(Parameters.TEMPERATURE, timeIdx);
            float[][][] Salinity = model.Results.ReadWaterColumn(Parameters.SALINITY, timeIdx);
            float[][][] tdsDensityFactor = model.Results.ReadWaterColumn(Parameters.TDSDENSITY, timeIdx);
            
            double densVariable;

            for (int ii=0; ii < cellCnt && ii < depth.Length; ii++)
            {
                int cellId = (cellIdx==null) ? ii : cellIdx[ii];

                if(depth != null && depth[ii] < model.HydroModule.ControlData.WettingDrying.WetDepth)
                {
                    densimetric[ii] = float.NaN;
                    continue;
                }

                Cell cell = grid.Cells[cellId];
                LC = cell.KL;
                if (lyrOpt == 0)
                {
                    // In depth-averaged mode the velocities are averaged over the position's
                    // layers. Density at layer KC−1 is compared with layer KL−1, and sum adds the
                    // density of layers KL−1 to KC−1 for the denominator.
                    v1 = velocities[0][ii].Average();
                    v2 = velocities[1][ii].Average();
                    vel = Math.Sqrt((v1 * v1) + (v2 * v2));

                    dens1 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KC - 1, tdsDensityFactor);
                    dens2 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, LC - 1, tdsDensityFactor);
                    
                    sum = 0;
                    for (KS = LC - 1; KS < grid.KC; KS++)
                    {
                        sum = sum + HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KS, tdsDensityFactor);
                    }

                    // When dens1 is at least dens2, the result is a fixed 10000 instead of a
                    // square root of zero or of a negative number.
                    if (dens1 >= dens2)
                    {
                        densVariable = 10000.0;
                    }
                    else
                    {
                        densVariable = vel / Math.Sqrt((Model.GSI * depth[ii] * (dens2 - dens1) / sum));
                    }
                }
                else
                {
                    // Single-layer mode compares layer lyrOpt−1 with the layer one index lower, or
                    // with a fixed reference density for layer 0. The density difference is scaled
                    // by depth times that layer's DZCK thickness, and divided by the mean of the
                    // two densities.
                    KS = lyrOpt - 1;
                    v1 = velocities[0][ii][KS];
                    v2 = velocities[1][ii][KS];
                    vel = Math.Sqrt((v1 * v1) + (v2 * v2));
                    
                    dens1 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KS, tdsDensityFactor);
                    if (KS > 0)
                    {
                        dens2 = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, KS - 1, tdsDensityFactor);
                    }
                    else
                    {
                        dens2 = 999.8426f;
                    }

                    if (dens1 >= dens2)
                    {
                        densVariable = 10000.0;
                    }
                    else
                    {
                        densVariable = vel / Math.Sqrt(Model.GSI * depth[ii] * model.Grid.DZCK(cellId, KS) * (dens2 - dens1) / ((dens1 + dens2)/2));
                    }
                }

                densimetric[ii] = (float)densVariable;
            }

            return densimetric;
        }


        /// <summary>
        /// calculates 'Middle' (last index from 'For') of : FOR ksT = 1 TO kstr
        /// 
        /// For layer option 
        /// 0 = Depth averaged (surface layer for a single layer grid)
        /// n > 0 = Specific layer n
        /// </summary>
        /// <param name="model"></param>
        /// <param name="timeValue"></param>
        /// <param name="timeIdx"></param>
        /// <param name="depth"></param>
        /// <param name="velocities"></param>
        /// <param name="lyrOpt">0 = Depth averaged, n > 0 = Specific layer n</param>
        /// <returns></returns>
        public static float[] ReynoldsNumber(Model model, double timeValue, int timeIdx, float[] depth, float[][][] velocities, int lyrOpt, int[] cellIdx = null)
        {
            // temp starts at 20 and becomes the initial-condition constant when temperature is
            // off. Wherever Temperature results exist, the cell's own values override either.
            float v1=0, v2=0, temp=20, dens;

            // density = temp_density + salinity_density

            float[][][] Temperature = model.Results.ReadWaterColumn(Parameters.TEMPERATURE, timeIdx);
            float[][][] Salinity = model.Results.ReadWaterColumn(Parameters.SALINITY, timeIdx);
            float[][][] tdsDensityFactor = model.Results.ReadWaterColumn(Parameters.TDSDENSITY, timeIdx);
            int LC = (cellIdx == null) ? model.Grid.Cells.Count : cellIdx.Length;
            float[] denominator = new float[LC];

            if (!model.IsTemperatureOn)
            {
                temp = model.TempModule.ControlData.InitialConditions.IcConstant;
            }

            // The layer-averaged branch runs only when lyrOpt is 0 and the grid has more than one
            // layer. A single-layer grid with lyrOpt 0 falls to the else branch and uses layer 1.
            if(lyrOpt == 0 && model.Grid.KC > 1)
            {
                for (int ii = 0; ii < LC; ii++)
                {
                    int cellId = (cellIdx == null) ? ii : cellIdx[ii];
                    Cell cell = model.Grid.Cells[cellId];

                    // The length scale is DX when the first component dominates, else DY, and the
                    // result is length·speed/ν. Example: 100 × 0.5 / 1e-6 gives 5e7.
                    v1 = velocities[0][ii].Average();
                    v2 = velocities[1][ii].Average();

                    dens = 0;
                    for (int ks = cell.KL - 1; ks < model.Grid.KC; ks++)
                    {
                        dens = dens + HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, ks, tdsDensityFactor);
                    }
                    // Mean density over layers KL−1 through KC−1, which is KC−KL+1 layers.
                    dens = dens / (model.Grid.KC - cell.KL + 1);

                    // if we even have temperatures
                    if(Temperature != null)
                    {
                        // Temperature is indexed by grid cell id here, while velocities use
                        // position ii.
                        temp = Temperature[0][cellId].Average();
                    }

                    //Formula from: https://en.wikipedia.org/wiki/Reynolds_number#Pipe_flow
                    denominator[ii] = (float)((Math.Abs(v1) > Math.Abs(v2) ? cell.DX : cell.DY) * Math.Sqrt(v1 * v1 + v2 * v2) / Kinematic_Viscosity(temp, dens));
                }
            }
            else
            {
                if(lyrOpt == 0)
                {
                    lyrOpt = 1;
                }

                for (int ii = 0; ii < LC; ii++)
                {
                    int cellId = (cellIdx == null) ? ii : cellIdx[ii];
                    Cell cell = model.Grid.Cells[cellId];

                    v1 = velocities[0][ii][lyrOpt-1];
                    v2 = velocities[1][ii][lyrOpt-1];


                    dens = HydrodynamicModule.Get_Water_Density(model, cellId, Temperature, Salinity, lyrOpt-1, tdsDensityFactor);
                    // if we even have temperatures
                    if (Temperature != null)
                    {
                        temp = Temperature[0][cellId][lyrOpt-1];
                    }

                    //Formula from: https://en.wikipedia.org/wiki/Reynolds_number#Pipe_flow
                    denominator[ii] = (float)((Math.Abs(v1) > Math.Abs(v2) ? cell.DX : cell.DY) * Math.Sqrt(v1 * v1 + v2 * v2) / Kinematic_Viscosity(temp, dens));
                }
            }

            return denominator;
        }


        /// <summary>
        /// Temp_wax computed by 2) 'SUBROUTINE BLKSS'
        /// density computed by 4) 'SUBROUTINE SSTATE'
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="WDensity"></param>
        /// <returns></returns>
        static double Kinematic_Viscosity (float temp, float WDensity)
        {
            // Densities below 800 are replaced by WaterScience.WaterDensity at temp with no
            // salinity or TDS. The result is absolute viscosity over density, so it is 0 whenever
            // temp lies outside 0 to 100.
            if(WDensity < 800)
            {
                WDensity = WaterScience.WaterDensity(temp, 0, 0, true); // NOT USING Total Dissolved Solids
            }

            double DViscosity = Absolute_Viscosity(temp) / WDensity;

            return DViscosity;
        }



        /// <summary>
        /// # Calculates Dynamic (Absolute) Viscosity of water (NIST Database)
        /// Enter Temperature in °C
        /// Temp input must between 0 °C - 100 °C
        /// 
        /// Coefficient references here:  https://ntrs.nasa.gov/api/citations/20080014143/downloads/20080014143.pdf
        /// Dynamic Viscosity, Equation B.49, Appendix B, page 802
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        static double Absolute_Viscosity (float temp)
        {
            // Out-of-range temperatures return 0, which makes the Reynolds division give infinity,
            // or NaN when speed is also 0.
            if (temp < 0 || temp > 100)
            {
                return 0;
            }

            double DynamicViscosity, e;
            // At 20 °C, e = 1301/998.333 − 1.3022 ≈ 0.00097, so the viscosity is about 1.002e-3.
            e = 1301 / (998.333 + 8.1855 * (temp - 20) + 0.00585 * Math.Pow((temp - 20), 2)) - 1.3022;
            DynamicViscosity = Math.Pow(10, e) / 1000;

            // If temperature is between 20° -100°C, formula for apparent viscosity uses a different coefficient.
            if (temp > 20)
            {
                // Above 20 °C the result is the 20 °C viscosity from the first formula scaled by
                // 10^e. Since e is 0 at 20, the two branches meet there.
                e = (1.3272 * (20 - temp) - 0.001053 * Math.Pow((temp - 20), 2)) / (temp + 105);
                DynamicViscosity = (Math.Pow(10, 1301 / 998.333 - 1.3022) / 1000) * Math.Pow(10, e);
            }

            return DynamicViscosity;
        }
    }
}
