/*
 * Computes light-penetration quantities at a model cell from water-quality and sediment
 * concentrations. Secchi depth walks the layers from the surface down, takes each layer's
 * extinction coefficient from the dispatcher, and interpolates where the depth derived from
 * SecchiFactor falls. The dispatcher chooses between two extinction formulas that read algae,
 * particulate carbon and dissolved carbon from different variable indexes. Both formulas read
 * concentrations through WQValue, which uses saved output when the variable was saved and falls
 * back to initial conditions otherwise, based on the map built by IndexWQSaved.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC
{
    public partial class WaterQuality
    {
        /// <summary>
        /// Map each water quality variable to its index among the saved variables, -1 where it is not saved
        /// </summary>
        public static int[] IndexWQSaved(Model model, int NWQV, int[] IWQ)
        {
            // The map is sized by the module's full variable count, while the NWQV argument bounds
            // only the loop over the saved list IWQ.
            int[] iWQS = new int[model.WQModule.NWQV];

            for (int q = 0; q < model.WQModule.NWQV; q++)
            {
                iWQS[q] = -1;
            }

            for (int q = 0; q < NWQV; q++)
            {
                // Out-of-range entries are ignored, and if a variable appears twice the later
                // position wins. For example, IWQ = {3, 0} gives map[3] = 0 and map[0] = 1.
                if (IWQ[q] >= 0 && IWQ[q] < model.WQModule.NWQV)
                {
                    iWQS[IWQ[q]] = q;
                }
            }
            
            return iWQS;
        }

        private static float WQValue(Model model, float[][][] WQ, int qIndex, int[] iWQS, int l, int icell, int k, bool bIC = false)
        {
            float WQIC = 0;

            // When IWQICI is above zero, the initial condition varies by cell and layer. Otherwise
            // the uniform IC0 value is used, and indexes beyond NWQV fall back to zero.
            if (model.WQModule.IWQICI > 0)
            {
                WQIC = model.WQModule.IC[qIndex][l][k];
            }
            else if (qIndex < model.WQModule.NWQV)
            {
                WQIC = (float)model.WQModule.IC0[qIndex];
            }

            // qIndex must lie within the map's length, because the saved-position lookup has no
            // range check.
            int qSaved = iWQS[qIndex];

            if (bIC || qSaved < 0)
            {
                return WQIC;
            }

            // Saved values are read from WQ by saved position and by the icell index, whereas the
            // initial conditions above use the model cell l.
            return WQ[qSaved][icell][k];
        }

        /// <summary>
        /// Depth of the light penetration in lake or estuary, specified as secchi depth or average Photosynthetically Available Radiation level rather than sunlight. 
        /// Provides context to the latest measurement and identifies trends over time. 
        /// Secchi depth measurements play an important role in the characterization of water quality. 
        /// These measurements were one of the first ways scientists monitored the health of lakes, oceans, and rivers. 
        /// They are still important components of water quality monitoring in many areas.
        /// </summary>
        public static double GetSecchiDepth(Model model, int L, int index, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ, float depth, bool isInvalidBottom)
        {
            double mysechidepth;
            double localsecchidepth = 0;
            float layerdepth;
            float waterdepth = 0;
            double localbackE;
            double nextbackE = 0;

            // Layers run from the surface (KC - 1) down to the bottom, and waterdepth accumulates
            // the thickness passed so far.
            for (int k = model.Grid.KC - 1; k >= 0; k--)
            {
                layerdepth = model.Grid.DZCK(L, k, 1) * depth; // layer thickness
                waterdepth += layerdepth;

                localbackE = GetLightExtinction(model, L, index, k, timeIdx, sedWC, WQ, IWQ);

                // The floor is 0.04 as stored in a float, widened to double.
                if (localbackE < .04)
                {
                    localbackE = .03999999910593033;
                }
      
                mysechidepth = model.SecchiFactor / localbackE;

                // In the top layer, a Secchi depth that falls within the layer ends the search.
                // Otherwise the layer's thickness and extinction are carried down to the next
                // layer.
                if (k == model.Grid.KC - 1)
                {
                    if (mysechidepth < waterdepth)
                    {
                        localsecchidepth = mysechidepth;
                        break;
                    }
                    else
                    {
                        localsecchidepth = layerdepth;
                        nextbackE = localbackE;
                    }
                }
                else
                {
                    // Below the top, waterdepth is moved back to the top of this layer, and the
                    // remaining distance is scaled by the upper layer's extinction over this
                    // layer's, capped at this layer's own estimate. Example: 4 m depth in two 2 m
                    // layers, SecchiFactor 1.7, extinction .5 above and .6 below. The top estimate
                    // of 3.4 exceeds 2, then 2.833 is under 4, giving 2 + .833 × .5 / .6 = 2.694.
                    if (mysechidepth < waterdepth)
                    {
                        waterdepth -= layerdepth;
                        localsecchidepth = waterdepth + (mysechidepth - waterdepth) * nextbackE / localbackE;

                        if (localsecchidepth > mysechidepth)
                        {
                            localsecchidepth = mysechidepth;
                        }

                        break;
                    }
                    else
                    {
                        localsecchidepth = waterdepth;
                        nextbackE = localbackE;

                        // Reaching the bottom layer without a crossing takes that layer's own
                        // estimate.
                        if (k == 0)
                        {
                            localsecchidepth = mysechidepth;
                        }
                    }
                }
            }

            // A result deeper than the water column is cut to the depth, or becomes NaN when the
            // bottom is flagged invalid.
            if (localsecchidepth > depth)
            {
                localsecchidepth = isInvalidBottom ? double.NaN : depth;
            }

            return localsecchidepth;
        }

        public static double GetLightExtinction(Model model, int L, int index, int lyrOpt, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            bool isWQ103 = !model.WQModule.IsWQ102;
            // The two formulas read algae, particulate carbon and dissolved carbon from different
            // variable indexes and derive chlorophyll differently.
            if (!isWQ103) { return GetLightExtinction85(model, L, index, lyrOpt, timeIdx, sedWC, WQ, IWQ); }
            return GetLightExtinction10300(model, L, index, lyrOpt, timeIdx, sedWC, WQ, IWQ);
        }
        
        public static double GetLightExtinction10300(Model model, int L, int index, int lyrOpt, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            int q, q1, k;
            double SSEDTKL, EKE, EKC, backE, sumbackE;

            double mychl = 0;
            double mybackE = 0;
            double tempbackE = 0;
            double tempbackE1 = 0;
            double KW = 0;

            var wqm = model.WQModule;
            var atm = model.AtmModule;

            // A negative lyrOpt averages from the cell's bottom active layer (KL - 1, or 0 for a
            // null cell) up to the surface; otherwise only that one layer is used.
            if (lyrOpt < 0)
            {
                k = model.Grid.Cells[L] == null ? 0 : model.Grid.Cells[L].KL - 1;
                q1 = model.Grid.KC - 1;
            }
            else
            {
                k = lyrOpt;
                q1 = lyrOpt;
            }

            sumbackE = 0;
            EKC = 0;
            tempbackE1 = 0;
            tempbackE = 0;

            for (k = k; k <= q1; k++)
            {
                SSEDTKL = 0;

                if (sedWC != null)
                {
                    // aggregated over layers or size classes depending on lyrOpt
                    SSEDTKL = sedWC[index][k];
                }

                if (model.IsWaterQualityOn)
                {
                    // Zones are 1-based, hence the minus one; row 7 of KineticZones supplies the
                    // base coefficient for this layer's zone.
                    KW = wqm.KineticZones[7, wqm.WQZone[L][k] - 1];
                    tempbackE = 0;
                    mychl = 0;

                    // Mobile phytoplankton classes contribute through Chl-a,
                    // the other classes through their self-shading light extinction

                    for (int i = 0; i < model.NALGAE; i++)
                    {
                        // Algae classes occupy variables from index 19 onward. Mobile classes add
                        // their carbon converted to chlorophyll, with 1E-09 guarding against a
                        // zero ratio; the other classes add self-shading extinction times
                        // concentration.
                        int qi = i + 19;

                        if (model.WQModule.SubModules.Phyto.Classes[i].mobility_flag > 0)
                        {
                            mychl += WQValue(model, WQ, qi, IWQ, L, index, k) / (model.WQModule.SubModules.Phyto.Classes[i].carbon_to_chla_ratio + 1E-09);
                        }
                        else
                        {
                            tempbackE += model.WQModule.SubModules.Phyto.Classes[i].light_extinction_due_to_shading * WQValue(model, WQ, qi, IWQ, L, index, k);
                        }
                    }

                    tempbackE1 = 0;
                                             
                    // Variables 0 and 1 are summed as particulate organic carbon and variable 2 is
                    // read as dissolved carbon, each scaled by its own coefficient.
                    if (wqm.KePOC > 0) // sum of particulate organic carbon
                    {
                        for (q = 0; q <= 1; q++)
                        {
                            tempbackE1 += WQValue(model, WQ, q, IWQ, L, index, k);
                        }
                    }

                    EKE = KW + SSEDTKL * atm.KeTSS + tempbackE1 * wqm.KePOC + WQValue(model, WQ, 2, IWQ, L, index, k) * wqm.KeDOC;
                    
                    // A negative KeChl selects the fixed nonlinear chlorophyll curve; otherwise
                    // the term is KeChl times chlorophyll to the power KeChle.
                    if (wqm.KeChl < 0)
                    {
                        tempbackE1 = .054 * Math.Pow(mychl, .6667) + .0088 * mychl; // Chl-a specific attenuation
                    }
                    else
                    {
                        tempbackE1 = wqm.KeChl * Math.Pow(mychl, wqm.KeChle);
                    }

                    EKE += tempbackE1;
                    EKE += tempbackE;
                }
                else
                {
                    // Without water quality, the base coefficient is the cell's BACKE when heat
                    // factors are on and it exceeds .01, and SWRATNF otherwise. Suspended sediment
                    // then adds KeTSS per unit.
                    if (atm.HeatFactors)
                    {
                        KW = atm.BACKE[L] > .01 ? atm.BACKE[L] : atm.SWRATNF;
                    }
                    else
                    {
                        KW = atm.SWRATNF;
                    }

                    EKE = KW + atm.KeTSS * SSEDTKL;
                }
                
                if (EKE < .04) { EKE = .04; } // minimum extinction coeff of .04

                // Each layer is weighted by GetDZC(k), so the result is a thickness-weighted mean.
                // For example, coefficients .3 and .1 with weights .75 and .25 give .25.
                backE = EKE * model.Grid.GetDZC(k);
                sumbackE += backE;
                EKC += model.Grid.GetDZC(k);
            }
            
            // If no layer is in range, the result stays at zero.
            if (EKC > 0)
            {
                mybackE = sumbackE / EKC;
            }

            return mybackE;
        }
        
        public static double GetLightExtinction85(Model model, int L, int index, int lyrOpt, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            int k, q, q1;
            double sedtotconc, localbackE, sumbackE, totbackE, chl;

            double mychl = 0;
            double mybackE = 0;
            double sumDZC = 0;

            var wqm = model.WQModule;
            var atm = model.AtmModule;

            if (lyrOpt < 0)
            {
                // The same layer-range rule applies as in GetLightExtinction10300.
                k = model.Grid.Cells[L] == null ? 0 : model.Grid.Cells[L].KL - 1;
                q1 = model.Grid.KC - 1;
            }
            else
            {
                k = lyrOpt;
                q1 = lyrOpt;
            }
            
            double localbackK = 0;
            sumbackE = 0;

            for (k = k; k <= q1; k++)
            {
                sedtotconc = 0;

                if (sedWC != null)
                {
                    // aggregated over layers or size classes depending on lyrOpt
                    sedtotconc = sedWC[index][k];
                }

                if (model.IsWaterQualityOn)
                {
                    localbackK = wqm.KineticZones[7, wqm.WQZone[L][k] - 1];
                    
                    chl = 0;

                    // Here algae are variables 0 to 2, each converted to chlorophyll with its own
                    // carbon-to-chlorophyll constant and skipped when not saved. Particulate
                    // carbon is variables 3 and 4, and dissolved carbon is variable 5.
                    if (IWQ[0] != -1) { chl += WQValue(model, WQ, 0, IWQ, L, index, k) / wqm.CChlc; }
                    if (IWQ[1] != -1) { chl += WQValue(model, WQ, 1, IWQ, L, index, k) / wqm.CChld; }
                    if (IWQ[2] != -1) { chl += WQValue(model, WQ, 2, IWQ, L, index, k) / wqm.CChlg; }

                    totbackE = 0;

                    if (wqm.KePOC > 0) // sum of particulate organic carbon
                    {
                        for (q = 3; q <= 4; q++)
                        {
                            totbackE += WQValue(model, WQ, q, IWQ, L, index, k);
                        }
                    }

                    localbackE = localbackK + sedtotconc * atm.KeTSS + totbackE * wqm.KePOC + WQValue(model, WQ, 5, IWQ, L, index, k) * wqm.KeDOC;

                    if (wqm.KeChl < 0)
                    {
                        mychl = .054 * Math.Pow(chl, .6667) + .0088 * chl; // Chl-a specific attenuation
                    }
                    else
                    {
                        mychl = wqm.KeChl * Math.Pow(chl, wqm.KeChle);
                    }

                    localbackE += mychl;
                }
                else
                {
                    if (atm.HeatFactors)
                    {
                        localbackK = atm.BACKE[L] > .01 ? atm.BACKE[L] : model.AtmModule.SWRATNF;
                    }
                    else
                    {
                        localbackK = model.AtmModule.SWRATNF;
                    }

                    localbackE = localbackK + model.AtmModule.KeTSS * sedtotconc;
                }

                if (localbackE < .04)
                {
                    localbackE = .04; // minimum extinction coeff of .04
                }
               
                // The same thickness-weighted averaging as GetLightExtinction10300 gives the
                // column or layer coefficient.
                sumbackE += localbackE * model.Grid.GetDZC(k);
                sumDZC += model.Grid.GetDZC(k);
            }
          
            if (sumDZC > 0)
            {
                mybackE = sumbackE / sumDZC;
            }

            return mybackE;
        }
    }
}
