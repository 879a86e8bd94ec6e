/*
 * Derives sediment-bed contaminant results for display, such as total, dissolved, DOC-complexed,
 * sorbed, DOC, POC and FOC, per class, cell and layer. GetValues and GetCellValues fill shared
 * cached arrays of bed toxic mass, sediment mass, thickness and porosity for one time step. The
 * source is either the initial conditions or a bed output file. CalculateBedToxics then turns the
 * cache into the value selected by ToxOpt, using partition coefficients from the toxic module. The
 * layer, vertical-aggregation and time-series methods build on those per-layer values, mask cells
 * by bed mass and bed top, and label layers through GetLayerName.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Each value method returns the quantity picked by m_ToxOpt. The cached arrays below are
    /// replaced on every fill, so results depend on the most recent GetValues or GetCellValues
    /// call.
    /// </summary>
    public class ToxicBed : Parameter
    {
        #region Fields (9)

        protected int m_NSED;
        protected int m_NSND;
        protected int m_ToxOpt;

        /// <summary>
        /// These five arrays are a per-request cache. GetValues and GetCellValues replace them, and
        /// CalculateBedToxics and GetToxicBedTotal read whatever the latest fill left. Those
        /// readers must therefore run after a fill for the same time step and cell set.
        /// </summary>
        protected float[][][] m_fraction; // (ISED/ISND, CELL, LAYER)
        protected float[][][] m_mass; // (ISED/ISND, CELL, LAYER)
        /// <summary>
        /// Thickness and porosity have a single outer slot, always addressed with index 0.
        /// </summary>
        protected float[][][] m_thickness; // (1, CELL, LAYER)
        protected float[][][] m_porosity; // (1, CELL, LAYER)
        protected float[][][] m_bedtoxic; // (CLASS, CELL, LAYER)


        #endregion

        #region Properties (1)

        /// <summary>
        /// Becomes the phaseOpt passed to CalculateBedToxics. Values 0 to 7 have labels in
        /// GetToxOpt and GetLayerName.
        /// </summary>
        public int ToxOpt
        {
            get { return m_ToxOpt; }
            set { m_ToxOpt = value; }
        }

        #endregion

        #region Methods (17)

        // Public Methods (5) 

        /// <summary>
        /// Return the name of toxic
        /// </summary>
        /// <param name="toxOpt"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static string GetToxOpt(int toxOpt, out Common.UnitConversion.Units[] units)
        {
            // The " Bed" suffix is appended to the labels for options 1 to 7, while option 0 has
            // its own full label.
            string s = " Bed";
            string t = "";
            // This default pair remains when toxOpt matches none of 0 to 7, and the returned label
            // is then empty.
            units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };

            if (toxOpt == 0)
            {
                t = "Chemical Fate and Transport Bed";
                // Options 0 and 3 use mg/kg because CalculateBedToxics normalises those phases by
                // summed sediment mass times 1000.
                units = new Units[] { new UnitDensityMilligramPerKilogram(), new UnitDensityMilligramPerKilogram() };
            }
            else if (toxOpt == 1)
            {
                t = "Dissolved" + s;
                units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
            }
            else if (toxOpt == 2)
            {
                t = "DOC Complexed" + s;
                units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
            }
            else if (toxOpt == 3)
            {
                t = "POC/SED Bound" + s;
                units = new Units[] { new UnitDensityMilligramPerKilogram(), new UnitDensityMilligramPerKilogram() };
            }
            else if (toxOpt == 4)
            {
                t = "DOC" + s;
                units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            }
            else if (toxOpt == 5)
            {
                t = "POC" + s;
                units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            }
            else if (toxOpt == 6)
            {
                t = "FOC" + s;
                // FOC is a ratio of two masses, hence dimensionless on both entries.
                units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            }
            else if (toxOpt == 7)
            {
                t = "Contaminant (Diss+DOC)" + s;
                units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
            }


            return t;
        }

        public ToxicBed(Model model)
            : base(model, Parameters.Bed_Toxics)
        {
            Name = "Sediment Bed Contaminants";
            Desc = "Contaminants in Sediment Bed";
            Abbr = "";

            Group = Group.Toxics;
            m_NSED = model.NSED;
            m_NSND = model.NSND;
            // m_NK later bounds the layer index in CalculateBedToxics; requested layers beyond it
            // collapse to layer 0 there.
            m_NC = model.NTOX;
            m_NK = model.KB;
            m_units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };


            // The water-column output is the default source. It is replaced by the ZLJ bed output
            // or the original bed output when either is ready. GetTimeSeriesValues opens this file
            // and reads its times, and GetValues falls back to initial conditions when it is null.
            m_out = model.Results.OutputWC;

            if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_out = m_model.Results.OutputBedZLJ;
                // A version 102 ZLJ file is treated as holding one bed layer, so every requested
                // layer reads index 0.
                m_NK = m_out.Version == 102 ? 1 : m_model.KB;

                SedOrigModule orig = m_model.SedORG;
                SedimentBed bed = m_model.SedimentBed;

                // A negative SEDVDRD is filled in on the shared module as the void ratio n/(1-n)
                // from bed porosity. For example, BEDPORC 0.4 gives 0.4/0.6 ≈ 0.667. A porosity of
                // zero or below leaves SEDVDRD negative.
                if (orig.SEDVDRD < 0)
                {
                    if (bed.BEDPORC > 0)
                    {
                        orig.SEDVDRD = bed.BEDPORC / (1.0 - bed.BEDPORC);
                    }

                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_out = m_model.Results.OutputBedORG;
            }


            m_ValidMin = 0;


            // The 3D view type follows the sediment module mode alone, not whether ZLJ output is
            // ready.
            m_3D = m_model.SedimentModule.IsSedZLJ ? View3DType.Bed_ToxicsZLJ : View3DType.Bed_Toxics;
            ViewOpt = (byte)(VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_3D | VIEW_2DH);


        }

        public override void SetIC(float[][][] values)
        {
            // Replaces the toxic module's whole initial-condition array by reference.
            // UpdateCellLayerIC and the initial-condition paths of GetValues and GetCellValues
            // then use this array.
            Model.ToxicModule.BedToxicIC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // Indices are zero-based class, cell and layer, matching the layout of BedToxicIC.
            Model.ToxicModule.BedToxicIC[clsIdx][cellIdx][lyrIdx] = value;
        }

        public override double[] GetTimes(bool forced = false)
        {

            // Times come from the ZLJ bed output, falling back to the original bed output when the
            // ZLJ file yields no times. Without ZLJ output they come from the original bed output,
            // then from the water column. The result stays null when nothing is ready.
            double[] times = null;
            if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                times = m_model.Results.GetTimes(m_model.Results.OutputBedZLJ, forced, m_diag);
                if (times == null)
                { 
                times = m_model.Results.GetTimes(m_model.Results.OutputBedORG, forced, m_diag);
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            { times = m_model.Results.GetTimes(m_model.Results.OutputBedORG, forced, m_diag); }
            else if (m_model.Results.IsOutputWCReady)
            { times = m_model.Results.GetTimes(m_model.Results.OutputWC, forced, m_diag); }


            return times;
        }

        /// <summary>
        /// Returns one value for a cell, layer and class from the cached arrays. cellIdx indexes
        /// the cache and L indexes the module's DOCB and POCB; lyrIdx and clsOpt are one-based.
        /// phaseOpt -1 returns the raw bed toxic amount, and 0 to 7 follow the GetToxOpt labels.
        /// Dissolved and sorbed phases come from splitting the toxic among pore water, DOC, POC and
        /// sediment slots in proportion to their sorption capacity.
        /// </summary>
        private double CalculateBedToxics(long cellIdx, long L, int lyrIdx, int clsOpt, int phaseOpt)
        {
            double fract = 0;
            double woodot = 0;
            double xx, ff, bconc, bfocx, ym, xd, toxparb, totalMass, totalPore;
            double[] srprb = null;

            // lyrIdx 1..m_NK becomes zero-based, and anything else, including 0 and negative layer
            // codes, reads the first layer. For example, with m_NK 1, lyrIdx 3 reads index 0.
            int lyr = (lyrIdx > 0 && lyrIdx <= m_NK) ? lyrIdx - 1 : 0;
            int clsIdx = clsOpt - 1;

            ToxicModule toxc = m_model.ToxicModule;
            int istoc = toxc.Classes[clsIdx].ISTOC;
            int[] itxparb = toxc.Classes[clsIdx].ITXPARB;
            int[] itxparbc = toxc.Classes[clsIdx].ITXPARBC;
            float[] conparbc = toxc.Classes[clsIdx].CONPARBC;

            // nsound counts the sediment classes in the cached mass array. noff shifts into
            // per-class coefficient arrays when cohesive sediment is off, so cached class 0 uses
            // coefficient index NSED.
            int nsound = m_model.NSXDValid;
            int noff = 0;
            if (!m_model.IsCohesiveOn) { noff = m_model.NSED; }

            if (phaseOpt == -1)
            { return m_bedtoxic[clsIdx][cellIdx][lyr]; }
            if (phaseOpt < 0)
            { return 0.0; }

            // With ISTPOCB 4 and DOC/POC complexation (istoc 1 or 2), the dissolved, sorbed and
            // POC phases report zero.
            if (toxc.ISTPOCB == 4)
            {
                if (istoc == 1 || istoc == 2)
                {
                    switch (phaseOpt)
                    {
                        case 1: //Fraction Dissolved
                        case 3: //Fraction Sorbed
                        case 5: //POC
                            return 0.0;
                    }
                }
            }


            // The total is bed toxic divided by summed sediment mass times 1000; for example,
            // toxic 2 over masses 1.5 and 2.5 gives 2/4*1000 = 500. With a zero mass sum the
            // method continues into the partitioning below, where no switch case sets a fraction
            // for phase 0.
            if (phaseOpt == 0)  //Total Contaminant
            {
                if (m_mass == null) { return 0.0f; }

                ym = 0;
                for (int icnd = 0; icnd < nsound; icnd++)      // = 1,NSOUND
                {
                    ym += m_mass[icnd][cellIdx][lyr];
                }
                if (ym > 0)
                {
                    return m_bedtoxic[clsIdx][cellIdx][lyr] / ym * 1000.0;
                }
            }
            else if (phaseOpt == 4)  //DOC
            {
                return toxc.DOCB[L][lyr];
            }
            else if (phaseOpt == 5)  //POC
            {
                // When ISTPOCB is below 2 the stored POCB is used. Otherwise POC is summed mass
                // times organic fraction per unit thickness; masses 10 and 20 with fractions 0.01
                // and 0.02 at thickness 0.5 give (0.1+0.4)/0.5 = 1.0. NaN marks a thickness of
                // zero or below.
                if (toxc.ISTPOCB < 2)
                {
                    woodot = toxc.POCB[L][lyr];
                }
                else
                {
	                if(m_mass==null || m_thickness==null)
	                {//mg/L
		                return 0.0;
	                }
	                woodot = double.NaN;
	                if(m_thickness[0][cellIdx][lyr]>0)
	                { 
		                woodot = 0;
		                for (int icnd = 0; icnd < nsound; icnd++)
		                {
			                woodot+=m_mass[icnd][cellIdx][lyr] * toxc.Classes[clsIdx].FPOCSB[icnd + noff];
                        }
		                woodot/=m_thickness[0][cellIdx][lyr];
                    }
                }
                return woodot;
            }

            else if (phaseOpt == 6)  //FOC
            {

                // sdmass collects organic-carbon mass and pocmass the total mass. Masses 10 and 30
                // with fractions 0.02 and 0.01 give (0.2+0.3)/40 = 0.0125. A zero total makes the
                // double division non-finite.
                double sdmass = 0;
                double pocmass = 0;

                for (int icnd = 0; icnd < nsound; icnd++)
                {
                    pocmass += m_mass[icnd][cellIdx][lyr];
                    sdmass += m_mass[icnd][cellIdx][lyr] * toxc.Classes[clsIdx].FPOCSB[icnd+noff];
                }

                return sdmass / pocmass;

            }

            // The slot layout is one slot per sediment class, then DOC at index nsound when istoc
            // is 1 or 2, then POC at nsound+1 only when istoc is 1. For example, nsound 3 with
            // istoc 1 gives 5 slots.
            int nch = nsound;
            if (istoc == 1) { nch = nch + 2; }
            else if (istoc == 2) { nch = nch + 1; }
            srprb = new double[nch];




            // When ISTPOCB is above 1, POCB in the toxic module is overwritten with the value
            // rebuilt from cached masses in the loop. The POC slot below reads it, so this reset
            // and accumulation must come first, and the module keeps the new value afterwards.
            if (toxc.ISTPOCB > 1) { toxc.POCB[L][lyr] = 0; }

            ym = 0.0;
            totalMass = 0;
            for (int icnd = 0; icnd < nsound; icnd++)      // = 1,NSOUND
            {
                xx = m_mass[icnd][cellIdx][lyr];
                ym += xx;
                // The partition coefficient is per cell and class when IsVarParB is set, otherwise
                // a constant per sediment class.
                toxparb = toxc.IsVarParB ? toxc.TOXPARB[clsIdx][cellIdx][icnd+noff] : toxc.Classes[clsIdx].TOXPARB[icnd+noff];
                bconc = xx * (toxc.Classes[clsIdx].FPOCSB[icnd+noff]);
                if (toxc.ISTPOCB > 1) { toxc.POCB[L][lyr] += (float)bconc; }
                // ITXPARB 0 gives linear sorption bconc*K. ITXPARB 1 scales that by mass^CONPARB,
                // using factor 1 when mass is zero or below. Any other flag leaves the slot at
                // zero.
                if (itxparb[icnd+noff] == 0)
                {
                    srprb[icnd] = bconc * toxparb;
                }
                else if (itxparb[icnd+noff] == 1)
                {
                    ff = toxc.Classes[clsIdx].CONPARB[icnd+noff];
                    if (xx > 0) xd = Math.Pow(xx, ff);
                    else xd = 1;

                    srprb[icnd] = xd * bconc * toxparb;
                }

            }

            // Without thickness or porosity no phase past this point can be formed, so 0 is
            // returned.
            if (m_thickness == null || m_porosity==null)
            {
                return 0;
            }
            // Pore water per unit area is thickness times porosity; for example, 0.5 × 0.4 = 0.2.
            // The dissolved share is measured against it.
            totalPore = m_thickness[0][cellIdx][lyr] * m_porosity[0][cellIdx][lyr];

            if (istoc == 1 || istoc == 2)
            {
                //dissolved
                int icnd = nsound;
                // The DOC slot scales with pore water because DOC sits in it, while the POC slot
                // below scales with full thickness.
                bconc = toxc.DOCB[L][lyr] * toxc.Classes[clsIdx].TOXPARBC[0] * totalPore;
                if (itxparbc[0] == 0)
                {
                    srprb[icnd] = bconc;
                }
                else if (itxparbc[0] == 1)
                {
                    ff = conparbc[0];
                    xd = toxc.DOCB[L][lyr] > 0 ? Math.Pow(toxc.DOCB[L][lyr], ff) : 1;
                    srprb[icnd] = xd * bconc;
                }
            }
            if (istoc == 1)
            {
                int icnd = 1 + nsound;
                // POCB here is the value rebuilt above when ISTPOCB is above 1.
                bconc = toxc.POCB[L][lyr] * toxc.Classes[clsIdx].TOXPARBC[1] * m_thickness[0][cellIdx][lyr];
                if (itxparbc[icnd - nsound] == 0)
                {
                    srprb[icnd] = bconc;
                }
                else if (itxparbc[icnd - nsound] == 1)
                {
                    ff = conparbc[icnd - nsound];
                    xd = toxc.POCB[L][lyr] > 0 ? Math.Pow(toxc.POCB[L][lyr], ff) : 1;
                    srprb[icnd] = xd * bconc;
                }
            }
            
            // totalMass is the summed sorption capacity of all non-dissolved slots, so the
            // dissolved share becomes totalPore/(totalPore+totalMass).
            totalMass = 0;
            for (int icnd = 0; icnd < nch; icnd++)
            {
                totalMass += srprb[icnd];
            }

            // A thickness of zero or below skips the split entirely: the fraction is 0 and only
            // the mass-based return below applies.
            if (m_thickness[0][cellIdx][lyr] > 0)
            {
                xx = 0;
                for (int icnd = 0; icnd < nch; icnd++)
                {
                    // After this division each slot holds its share of the toxic. Together with
                    // the dissolved share totalPore/(totalPore+totalMass), the shares sum to one.
                    srprb[icnd] /= (totalPore + totalMass);
                    xx += srprb[icnd];
                }
                switch (phaseOpt)
                {
                    case 1: //Fraction Dissolved
                        {
                            // For example, pore water 0.2, totalMass 0.6 and bed toxic 4 give a
                            // fraction of 0.25 and a result of 4×0.25/0.2 = 5 per unit pore water.
                            fract = totalPore / (totalPore + totalMass);
                            return m_bedtoxic[clsIdx][cellIdx][lyr] * fract / totalPore;

                        }
                    case 2: //DOC Complexed
                        if (istoc == 1 || istoc == 2)
                        {
                            // srprb[nsound] is the normalised DOC share, present only when the DOC
                            // slot exists.
                            fract = (srprb[nsound]);
                        }
                        else
                        {
                            fract = 0;
                        }
                        return m_bedtoxic[clsIdx][cellIdx][lyr] * fract / totalPore;

                    // The sorbed fraction sums every slot except the DOC slot at index nsound, then
                    // continues to the mass-based conversion after the switch.
                    case 3: //Fraction Sorbed
                        fract = 0;
                        for (int icnd = 0; icnd < nch; icnd++)
                        {
                            if (icnd != nsound)
                            {
                                fract += srprb[icnd];
                            }
                        }
                        break;
                    case 7: //Dissolved and DOC Complexed
                        {
                            double doccon;
                            if (istoc == 1 || istoc == 2)
                            {
                                doccon = srprb[nsound];
                            }
                            else
                            {
                                doccon = 0;
                            }

                            // This equals the sum of phases 1 and 2, since both divide by the same
                            // pore water.
                            fract = totalPore / (totalPore + totalMass) + doccon;
                            return m_bedtoxic[clsIdx][cellIdx][lyr] * fract / totalPore;
                        }

                    // Phase 0 with zero mass and any phase above 7 land here with a fraction of 0.
                    default:
                        break;
                }
            }
            else
            {
                fract = 0;
            }

            // The sorbed result is per sediment mass times 1000. For example, bed toxic 4,
            // fraction 0.75 and summed mass 3 give 1000. With no mass, istoc 1 divides by POCB
            // instead; otherwise the result is 0.
            if (ym > 0)
            {
                return m_bedtoxic[clsIdx][cellIdx][lyr] * fract / ym * 1000.0;
            }
            else
            {
                if (istoc == 1)
                {
                    return m_bedtoxic[clsIdx][cellIdx][lyr] * fract / toxc.POCB[L][lyr] * 1000.0;
                }
            }

            return 0.0f;
        }

        /// <summary>
        /// Computes every class, cell and layer for one time. When the time index is zero or below,
        /// or no output file was chosen, it uses initial conditions from the modules; otherwise it
        /// reads the bed output. The result is sized to the full grid, but only the first length
        /// rows are filled. The cache and DOCB/POCB are read at the grid index cIdx while results
        /// are stored at position m.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            //toxOpt: 0) Fate and Transport, 1) DiSSolved, 2) DOC Comlexed, 3) POC/SED Comlexed
            float[][][] values = null;

            timeIdx = GetTimeIdx(time, timeIdx);
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, m_model.NTOX, m_model.Grid.LC, m_model.KB);


            int diff = timeIdx > 0 ? 1 : 0;
            SedimentModule sedMod = m_model.SedimentModule;

            // Clearing the cache first means a step with no readable source ends with m_bedtoxic
            // null and a null result, instead of reusing the previous step's arrays.
            m_bedtoxic = null;
            //2 * NC,Cell, Layer)
            m_mass = null;
            m_thickness = null;
            m_porosity = null;

            if (timeIdx <= 0 || m_out == null)
            {
                m_mass = new float[m_model.NSXDValid][][];
                // The offset skips cohesive classes in MassIC when cohesive sediment is off,
                // matching noff in CalculateBedToxics.
                int noff = !m_model.IsCohesiveOn ? m_model.NSED : 0;

                for (int icnd = 0; icnd < m_model.NSXDValid; icnd++)
                {
                    m_mass[icnd] = (float[][])sedMod.MassIC[icnd + noff].DeepClone();
                }

                m_bedtoxic = (float[][][])m_model.ToxicModule.BedToxicIC.DeepClone();

                // The initial thickness and porosity are wrapped in one-slot outer arrays to match
                // the file layout addressed with index 0.
                m_thickness = new float[][][] { sedMod.ThicknessIC };
                m_porosity = new float[][][] { (sedMod.PorosityIC) };
            }
            else if (sedMod.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_bedtoxic = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Toxics, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Mass, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Porosity, timeIdx, cellIdx);

                // The file is closed after the four reads when it is open.
                if (m_model.Results.OutputBedZLJ.IsOpened) { m_model.Results.OutputBedZLJ.Close(); }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_bedtoxic = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Toxics, timeIdx, cellIdx);

                m_mass = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Mass, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Porosity, timeIdx, cellIdx);

                if (m_model.Results.OutputBedORG.IsOpened) { m_model.Results.OutputBedORG.Close(); }
            }

            if (m_bedtoxic != null)
            {
                for (int m = 0; m < length; m++)
                {
                    Cell c = m_model.Grid.Cells[m];
                    int cIdx = cellIdx == null ? m : cellIdx[m];
                    for (int lIdx = 0; lIdx < m_model.KB; lIdx++)
                    {
                        for (int clsIdx = 0; clsIdx < m_model.NTOX; clsIdx++)
                        {
                            // The argument order differs from GetCellValues. Here the bed arrays
                            // and DOCB/POCB are both indexed by cell.
                            values[clsIdx][m][lIdx] = (float)CalculateBedToxics(cIdx, cIdx, lIdx + 1, clsIdx + 1, m_ToxOpt);
                        }
                    }
                }
            }
            else
            {
                // Null tells GetLayeredValues and GetVerticallyAggregatedValues that there is no
                // data for this time, and they return null in turn.
                values = null;
            }
            return values;
        }

        /// <summary>
        /// Averages each class over layers into one value per cell. Each layer with a non-negative
        /// value is weighted by pore water (porosity×thickness) for ToxOpt 1, 2 and 4, and by
        /// summed sediment mass otherwise or when thickness or porosity are missing. Values 10 and
        /// 20 with weights 1 and 3 give 70/4 = 17.5. The weights come from the cache, so this must
        /// follow the fill for the same step and cells. Cells with no positive weight keep what
        /// Resize2D allocated.
        /// </summary>
        public float[][] GetToxicBedTotal(float[][][] values, int[] cellIdx = null)
        {
            float[][] ret = null;
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int num = 0;
            float val = 0;

            float porosity = 0.0f;
            float thick = 0.0f;

            float sumpore = 0.0f;

            float totpore = 0.0f;

            ArrayResize.Resize2D(ref ret, m_model.NTOX, m_model.Grid.LC);
            for (int clsIdx = 0; clsIdx < m_model.NTOX; clsIdx++)
            {
                for (int m = 0; m < length; m++)
                {
                    Cell c = m_model.Grid.Cells[m];
                    int cIdx = cellIdx == null ? m : cellIdx[m];

                    sumpore = 0.0f;
                    num = 0;
                    totpore = 0;
                    for (int lIdx = 0; lIdx < m_model.KB; lIdx++)
                    {
                        // Negative values are left out of both the weighted sum and the weight
                        // total.
                        val = values[clsIdx][m][lIdx];


                        if (val >= 0)
                        {
                            if (m_porosity != null && m_thickness != null)
                            {
                                if (m_ToxOpt == 1 || m_ToxOpt == 2 || m_ToxOpt == 4)
                                {
                                    porosity = m_porosity[0][m][lIdx];
                                    thick = m_thickness[0][m][lIdx];
                                    porosity = porosity * thick;
                                }
                                else if (m_mass != null)
                                {
                                    porosity = 0;
                                    for (int icnd = 0; icnd < m_model.NSXDValid; icnd++)
                                    {
                                        porosity += m_mass[icnd][m][lIdx];
                                    }
                                }

                            }
                            else if (m_mass != null)
                            {
                                porosity = 0;
                                for (int icnd = 0; icnd < m_model.NSXDValid; icnd++)
                                {
                                    porosity += m_mass[icnd][m][lIdx];
                                }


                            }

                            totpore += porosity;
                            num++;
                            sumpore += val * porosity;
                        }
                    }
                    if (num > 0 && totpore > 0)
                    {
                        ret[clsIdx][m] = sumpore / totpore;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The full grid goes through GetValues, while a cell subset goes through GetCellValues so
        /// result rows line up with cellIdx. GetClassValues then applies the class option and the
        /// first row is returned.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = null;

            if (cellIdx == null)
            {
                values = GetValues(time, timeIdx, cellIdx);
            }
            else
            {
                values = GetCellValues(time, timeIdx, cellIdx);
            }

            if (values == null) { return null; }

            return GetClassValues(values, lyrOpts.ClassOption, cellIdx)[0];
        }

        /// <summary>
        /// Works like GetValues but sizes both the result and the cache to the requested cells, so
        /// cache position m corresponds to cellIdx[m]. At time index zero or below it builds the
        /// cache from initial conditions. Otherwise it reads the ZLJ or original bed output,
        /// returning null when neither is ready. Unlike GetValues it does not consult m_out and
        /// does not close the file.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            //toxOpt: 0) Fate and Transport, 1) DiSSolved, 2) DOC Comlexed, 3) POC/SED Comlexed
            float[][][] values = null;

            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int kb = m_model.KB;
            int ntox = m_model.NTOX;

            ArrayResize.Resize3D(ref values, ntox, length, kb);

            timeIdx = GetTimeIdx(time, timeIdx);

            int diff = timeIdx > 0 ? 1 : 0;
            int noff = !m_model.IsCohesiveOn ? m_model.NSED : 0;

            SedimentModule sedMod = m_model.SedimentModule;

            if (diff == 0)
            {
                ArrayResize.Resize3D(ref m_bedtoxic, ntox, length, kb);
                ArrayResize.Resize3D(ref m_mass, m_model.NSXDValid, length, kb);
                ArrayResize.Resize3D(ref m_thickness, 1, length, kb);
                ArrayResize.Resize3D(ref m_porosity, 1, length, kb);

                for (int m = 0; m < length; m++)
                {
                    int cIdx = cellIdx == null ? m : cellIdx[m];

                    for (int clsIdx = 0; clsIdx < ntox; clsIdx++)
                    {
                        // Layer rows are assigned by reference, so the cache shares rows with the
                        // module's initial conditions, and writing into them would change those
                        // conditions.
                        m_bedtoxic[clsIdx][m] = Model.ToxicModule.BedToxicIC[clsIdx][cIdx];
                    }
                    for (int icnd = 0; icnd < m_model.NSXDValid; icnd++)
                    {
                        // noff skips cohesive classes in MassIC as in GetValues.
                        m_mass[icnd][m] = sedMod.MassIC[icnd + noff][cIdx];
                    }

                    m_thickness[0][m] = sedMod.ThicknessIC[cIdx];
                    m_porosity[0][m] = sedMod.PorosityIC[cIdx];
                }

            }
            else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_bedtoxic = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Toxics, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Mass, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Thick, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Porosity, timeIdx, cellIdx);
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_bedtoxic = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Toxics, timeIdx, cellIdx);

                m_mass = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Thick, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Porosity, timeIdx, cellIdx);

            }
            else
            {
                return null;
            }

            for (int m = 0; m < length; m++)
            {
                int cIdx = cellIdx == null ? m : cellIdx[m];
                for (int lIdx = 0; lIdx < kb; lIdx++)
                {
                    for (int clsIdx = 0; clsIdx < ntox; clsIdx++)
                    {
                        // m indexes the per-request bed arrays and cIdx indexes the module's DOCB
                        // and POCB.
                        values[clsIdx][m][lIdx] = (float)CalculateBedToxics(m, cIdx, lIdx + 1, clsIdx + 1, m_ToxOpt);
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Builds a layer display name and sets units through the ref argument, leaving units
        /// unchanged when toxOpt is outside 0 to 7. Layer suffixes come from lyrIdx codes: 1..KB
        /// for a layer, -3 for all layers, 0 for averaged, -2 for top, and -6 and -7 for depth and
        /// thickness when dist is given. For example, toxOpt 1, clsIdx 2 and lyrIdx 3 give "(BED)
        /// C2 - &lt;name of class 2&gt; (Dissolved) (Layer 3)" in µg/L.
        /// </summary>
        public static string GetLayerName(Model model, int toxOpt, int lyrIdx, int clsIdx, object dist, ref string units, bool noLayer = false)
        {
            string s1 = "";
            string s = "(BED) ";


            if (toxOpt == 0)
            {
                s1 = " (Total)";
                units = "mg/kg";
            }
            else if (toxOpt == 1)
            {
                s1 = " (Dissolved)";
                units = "µg/L";
            }
            else if (toxOpt == 2)
            {
                s1 = " (DOC Complexed)";
                units = "µg/L";
            }
            else if (toxOpt == 3)
            {
                s1 = " (POC/SED Bound)";
                units = "mg/kg";
            }
            else if (toxOpt == 4)
            {
                s1 = "DOC ";
                units = "mg/L";
            }
            else if (toxOpt == 5)
            {
                s1 = "POC ";
                units = "mg/L";
            }
            else if (toxOpt == 6)
            {
                s1 = "FOC ";
                units = "";
            }
            else if (toxOpt == 7)
            {
                s1 = " (Dissolved + DOC Complexed)";
                units = "µg/L";
            }


            // DOC, POC and FOC carry no class text; otherwise clsIdx 0 marks the total and clsIdx
            // n uses Classes[n-1].
            if (toxOpt != 4 && toxOpt != 5 && toxOpt != 6)
            {
                if (clsIdx == 0)
                {
                    s1 += ", Total Contaminant";
                }
                else if (clsIdx > 0)
                {
                    s1 = s + "C" + clsIdx.ToString() + " - " + model.ToxicModule.Classes[clsIdx - 1].Name + s1;
                }
            }

            if (!noLayer)
            {
                if (lyrIdx > 0 && lyrIdx <= model.KB)
                {
                    s1 += String.Format(" (Layer {0})", lyrIdx);
                }
                else if (lyrIdx == -3)
                {
                    s1 += " (All Layers)";
                }
                else if (lyrIdx == 0)
                {
                    s1 += " (Averaged)";
                }
                else if (lyrIdx == -2)
                {
                    s1 += " (Top Layer)";
                }
                else if (lyrIdx == -6 && dist != null)
                {
                    s1 += String.Format(" (Depth {0}m)", dist.ToString());
                }
                else if (lyrIdx == -7 && dist != null)
                {
                    s1 += String.Format(" (Thickness {0}m)", dist.ToString());
                }
            }

            return s1;
        }

        /// <summary>
        /// Reduces the layered values to one value per cell. Layer option -3 uses GetToxicBedTotal;
        /// other options use AggregationBed with the bed-top index and, for 0, -2, -6 and -7, bed
        /// thickness. After the class option is applied, cells are set to NaN by a bed-mass and
        /// bed-top test.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] levelwateralt = ArrayResize.New<float>(1, length);

            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) { return null; }
            float[][] ret = ArrayResize.New<float>(1, length);
            int[] LBSTP = null;
            float[][] thickness = null;

            BedSedimentTop top = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            LBSTP = top.GetBedTop(time, timeIdx, cellIdx);

            if (lyrOpts.LayerOption == -3)
            {
                // GetToxicBedTotal reads the cache filled by the GetValues call above, so that
                // call must stay first.
                levelwateralt = GetToxicBedTotal(values, cellIdx);
            }
            else
            {
                if (lyrOpts.LayerOption == 0 || lyrOpts.LayerOption == -2 || lyrOpts.LayerOption == -6 || lyrOpts.LayerOption == -7)
                {
                    BedSedimentThickness thick = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                    thickness = thick.GetValues(time, timeIdx, cellIdx)[0];
                }
                levelwateralt = VerticalAggregation.AggregationBed(m_model, lyrOpts.LayerOption, lyrOpts.Level, LBSTP, thickness, values, cellIdx);
            }

            levelwateralt = GetClassValues(levelwateralt, lyrOpts.ClassOption, cellIdx);

            // Bed mass is aggregated with class option 0 and the same layer settings, and it
            // serves only as the mask below.
            BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
            LayerOptions lyrOpts1 = new LayerOptions();
            lyrOpts1.ClassOption = 0;
            lyrOpts1.LayerOption = lyrOpts.LayerOption;
            lyrOpts1.Level = lyrOpts.Level;
            float[][] BDMAS = mass.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts1, cellIdx);
            if (BDMAS == null) { return null; }
            float[] bmass = BDMAS[0];
            int layer = lyrOpts.LayerOption;
            // The layer option is clamped to 1..KB for the bed-top test. For example, -3 becomes
            // 1, and 7 with KB 5 becomes 5.
            if (layer < 1) { layer = 1; }
            if (layer > m_model.KB) { layer = m_model.KB; }



            for (int cidx = 0; cidx < length; cidx++)
            {
                // A cell is kept when its aggregated mass is non-negative and either the clamped
                // layer is at or below LBSTP or NSEDFLUME is above zero; otherwise it becomes NaN.
                // Null aggregated values leave kept cells at their allocated value.
                if (bmass[cidx] >= 0 && (layer <= LBSTP[cidx] || m_model.SedimentBed.NSEDFLUME > 0))
                {
                    if (levelwateralt != null && levelwateralt[0] != null)
                    {
                        ret[0][cidx] = levelwateralt[0][cidx];
                    }

                }
                else
                {
                    ret[0][cidx] = float.NaN;
                }
            }
            return ret;

        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // s starts as the display unit abbreviation and is overwritten by GetLayerName for
            // options 0 to 7.
            string s = DisplayUnits.Abbr;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer == null) { return; }
            layer.ToxicOption = m_ToxOpt;

            // ToxicOption is always updated, while name, format and units are only set when the
            // user has not changed the layer.
            if (!layer.IsUserChanged)
            {
                layer.Name = GetLayerName(m_model, m_ToxOpt, lyrOpts.LayerOption, lyrOpts.ClassOption, lyrOpts.Level, ref s);
                layer.Format = "F4";

                layer.LayerUnits = s;
            }
        }

        /// <summary>
        /// For each time index from begin to end, this computes the aggregated, class-reduced and
        /// mass-masked value per requested cell and stores it at ret[cell][step][0]; the other two
        /// slots are not written here. Through the ref argument, timeIdxEnd reports the last step
        /// actually loaded when the loop stops early.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            #region CreateStorages (5)

            float[][][] ret = null;
            double[] timesAll = Model.GetTimes(ID);
            // The end index is clamped to the last time the model reports for this parameter.
            timeIdxEnd = timesAll != null ? Math.Min(timeIdxEnd, timesAll.Length - 1) : timeIdxEnd;
            int length = timeIdxEnd - timeIdxBegin + 1;
            int nCell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][][] values = new float[1][][];

            ArrayResize.Resize3D(ref ret, nCell, length, 3);

            #endregion CreateStorages

            #region InitialProperities (4)

            OutputWS outWS = m_model.Results.OutputWS;

            // Files are opened only when closed, and that state is remembered so the end closes
            // only those opened here. timesAll is then replaced by the times read from m_out.
            bool isWCOut = m_out != null && m_out.IsOpened;
            if (m_out != null && !isWCOut) { m_out.Open(false); }
            if (m_out != null) { timesAll = m_out.ReadTimes(false, m_diag); }

            bool isWSOpened = outWS != null && outWS.IsOpened;
            if (outWS != null && !isWSOpened) { outWS.Open(false); }
            if (m_diag != null) { m_diag.Reset(length); }

            int[] LBSTP = null;
            float[][] levelwateralt = null;
            float[][] thickness = null;

            #endregion InitialProperities

            double time;
            // endTime feeds the progress text, falling back to TEND when no times are available.
            double endTime = timesAll == null || timeIdxEnd >= timesAll.Length ? Model.Timing.TEND : timesAll[timeIdxEnd];

            BedSedimentTop top = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            BedSedimentThickness thick = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
            BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);

            Utilities.isEscape = false;
            LayerOptions aggregateOption = new LayerOptions();
            aggregateOption.ClassOption = 0;
            aggregateOption.LayerOption = lyrOpts.LayerOption;
            aggregateOption.Level = lyrOpts.Level;

            for (int i = 0; i < length; i++)
            {
                timeIdx = timeIdxBegin + i;
                // Escape truncates length and timeIdxEnd so the rows already filled remain the
                // valid result.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    length = i;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                time = timesAll == null || timeIdxEnd >= timesAll.Length ? Model.Timing.TBEGIN : timesAll[timeIdx];

                // GetCellValues refills the cache for this step, which GetToxicBedTotal below
                // depends on; -1 is passed as time together with the explicit index.
                values = GetCellValues(-1, timeIdx, cellIdx);

                if (values == null || values[0] == null)
                {
                    length = i;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                LBSTP = top.GetBedTop(time, timeIdx, cellIdx);
                if (lyrOpts.LayerOption == -3)
                {
                    levelwateralt = GetToxicBedTotal(values, cellIdx);
                }
                else
                {
                    if (lyrOpts.LayerOption == 0 || lyrOpts.LayerOption == -2 || lyrOpts.LayerOption == -7 || lyrOpts.LayerOption == -6)
                    {
                        // When thickness returns nothing, the previous step's thickness stays in
                        // use.
                        float[][][] vals = thick.GetValues(time, timeIdx, cellIdx);
                        if (vals != null && vals.Length > 0)
                        {
                            thickness = thick.GetValues(time, timeIdx, cellIdx)[0];
                        }


                    }

                    levelwateralt = VerticalAggregation.AggregationBed(m_model, lyrOpts.LayerOption, lyrOpts.Level, LBSTP, thickness, values, cellIdx);
                }
                if (levelwateralt == null)
                {
                    length = i;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                levelwateralt = GetClassValues(levelwateralt, lyrOpts.ClassOption, cellIdx);


                float[][] nbcbive = mass.GetVerticallyAggregatedValues(time, timeIdx, aggregateOption, cellIdx);
                // When mass aggregation returns null, this step's row keeps its allocated values
                // instead of ending the loop.
                if (nbcbive != null)
                {
                    float[] bmass = nbcbive[0];

                    int layer = lyrOpts.LayerOption;
                    if (layer < 1) { layer = 1; }
                    if (layer > m_model.KB) { layer = m_model.KB; }

                    for (int cidx = 0; cidx < nCell; cidx++)
                    {
                        if (bmass != null && bmass[cidx] >= 0 && (layer <= LBSTP[cidx] || m_model.SedimentBed.NSEDFLUME > 0))
                        {
                            ret[cidx][i][0] = levelwateralt[0][cidx];
                        }
                        else
                        {
                            ret[cidx][i][0] = float.NaN;
                        }

                    }
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(length, i, time, endTime, true);
                }
            }
            // Only files opened by this method are closed here.
            if (m_out != null && !isWCOut) { m_out.Close(); }
            if (outWS != null && !isWSOpened) { outWS.Close(); }
            return ret;
        }

        #endregion Methods
    }
}
