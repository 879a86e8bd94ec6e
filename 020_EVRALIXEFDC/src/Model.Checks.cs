/*
 * Validates the model's input settings before a run and reports problems as console messages. Two
 * string-returning helpers check that boundary groups and cell connectors stay inside one grid
 * sub-domain, and each returns the first problem found or an empty string. Each public Check
 * method inspects one area of the model, such as atmosphere, wind, temperature, turbulence,
 * sediment bed, RPEM, surface heat, ice or waves, and returns a CheckEFDCDataResult. CheckEFDCData
 * runs a series of these checks against the shared Model state and tracks errors and warnings
 * separately, so ERROR outranks WARNING, which outranks OK. Several checks only print a message
 * and leave their result at OK.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.Bathy;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.InflowOutflow;
using EVRALIX.EFDC.Morph;
using OpenTK.Mathematics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Security.Cryptography;
using static EVRALIX.EFDC.TOXICS;

namespace EVRALIX.EFDC
{
    public partial class Model : IDisposable
    {
        /// <summary>
        /// Only groups whose flow multiplier is option 6 or 7 are inspected. In those groups every
        /// cell must resolve to a grid cell, and all cells must share one sub-domain. The method
        /// stops at the first failure and returns only that message. An empty string means every
        /// inspected group passed, which includes an empty list and groups with no cells.
        /// </summary>
        private string CheckFlowBoundaries(List<BoundaryGroup> group, string type)
        {
            foreach (BoundaryGroup b in group)
            {
                // set error if boundary flow multi is set to 6 or 7
                int domain = -1;
                if (b.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier6 || b.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier7)
                {
                    foreach (BoundaryCell c in b.Cells)
                    {
                        // The grid lookup and the address in the message both use argument 0. A
                        // null cell ends the whole check with an invalid-cell message, even if
                        // later groups would also fail.
                        Cell cell = c.GetGridCell(0);
                        if (cell == null)
                        {
                            return $"\n- Invalid {type.ToLower()} boundary cell ({c.Address(0)}).";
                        }
                        else
                        {
                            // The -1 sentinel is declared inside the group loop, so it resets for
                            // each group. The first cell fixes that group's domain, and different
                            // groups may lie in different sub-domains. Example: cells in domains
                            // 2, 2, 3 pass the first two cells, and the third returns the
                            // sub-domain message naming the group.
                            if (domain < 0)
                            {
                                domain = cell.Domain;
                            }
                            else if (cell.Domain != domain)
                            {
                                return $"\n- {type} boundary groups across sub-domains are not supported: {b.Name}.";
                            }
                        }
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Walks the connectors in list order and returns at the first one whose First or Second
        /// cell is null, or whose two cells have different Domain values. An empty string means all
        /// connectors passed or the list was empty. The type text is inserted into the message as
        /// given, not lower-cased.
        /// </summary>
        private string CheckCellConnectors<T>(List<T> connectors, string type) where T:CellConnector
        {
            foreach (T t in connectors)
            {
                CellConnector c = t as CellConnector;
                Cell first = c.First;
                Cell second = c.Second;
                if (first == null || second == null)
                {
                    return $"\n- Invalid {type} cell connectors.";
                }
                else
                {
                    if (first.Domain != second.Domain)
                    {
                        return $"\n- {type} cell connectors across sub-domains are not supported.";
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Looks up both cells by their grid indices. If either lookup yields null the result is
        /// false, so only two existing cells with different Domain values count as crossing
        /// sub-domains.
        /// </summary>
        private bool IsAcrossSubdomains(int i1, int j1, int i2, int j2)
        {
            Cell ca = Grid.Cell(i1, j1);
            Cell cb = Grid.Cell(i2, j2);
            return ca != null && cb != null && ca.Domain != cb.Domain;
        }
        /// <summary>
        /// When NASER is 1 or IsEFDC_GVC is set, the result comes entirely from validating the
        /// atmospheric series list. Otherwise, if an atmospheric map exists, the method checks that
        /// the map covers the run from TBEGIN to TEND. Those coverage messages are only printed and
        /// the method still returns OK, which it also does when there is no map.
        /// </summary>
        public CheckEFDCDataResult CheckASER()
        {
            EFDC_Weight map = AtmModule.AtmMap;
            var rval = CheckEFDCDataResult.OK;
            if (NASER == 1 || IsEFDC_GVC)
            {
                return CheckValidSeries<AtmosphericDataSeries>(AtmModule.ASER, false);
            }
            else if (map != null)
            {
                // The first map's start counts as late only if it is after TBEGIN by more than the
                // 0.0001 tolerance of isClose. For example, TBEGIN = 0 with a start of 0.00005
                // prints nothing, while a start of 0.01 prints the error.
                if (map.TimeCount >= 1 && map.Times[0, 0] > Timing.TBEGIN && !map.Times[0, 0].isClose(Timing.TBEGIN, 0.0001))
                {
                    Console.WriteLine("Error: Atmospheric Series Map (Map 1) starts after Start of the Run.");
                }
                // The end check needs at least two maps and compares the last map's times with
                // TEND using the same 0.0001 tolerance. The map number printed is TimeCount, so
                // maps are numbered from 1 in the message.
                if (map.TimeCount > 1 && map.Times[1, map.TimeCount - 1] < Timing.TEND && !map.Times[0, map.TimeCount - 1].isClose(Timing.TEND, 0.0001))
                {
                    Console.WriteLine("Error: Atmospheric Series Map (Map {0}) ends before the End of the Run.", map.TimeCount);
                }
            }

            return rval;
        }

        /// <summary>
        /// Every wind series whose anemometer height is below 0.1 is reported on its own line and
        /// makes the result ERROR, so a height left at 0 fails. The map coverage checks run only
        /// when there is more than one wind series. As with the atmospheric map, those checks only
        /// print.
        /// </summary>
        public CheckEFDCDataResult CheckWSER()
        {
            var rval = CheckEFDCDataResult.OK;

            // The query is deferred and is evaluated when the foreach below enumerates it. An
            // empty WSER list yields no messages and leaves the result OK.
            var s = from w in WindModule.WSER where w.WIND_HEIGHT < 0.1 select w;

            foreach (WindDataSeries w in s)
            {
                Console.WriteLine("Error: Wind Series (Series {0} ) Anemometer height is not set. Please edit the series to set the height, typically 2-10 meters.", w.Name);
                rval = CheckEFDCDataResult.ERROR;
            }

            if (NWSER > 1)
            {
                EFDC_Weight map = WindModule.WindMap;
                if (map != null)
                {
                    // This uses the same rules as the atmospheric map. A first start later than
                    // TBEGIN by more than 0.0001 prints an error, and with at least two maps, an
                    // end before TEND prints one too. Neither message changes rval.
                    if (WindModule.WindMap.TimeCount >= 1 && map.Times[0,0] > Timing.TBEGIN && !map.Times[0, 0].isClose(Timing.TBEGIN, 0.0001))
                    {
                        Console.WriteLine("Error: Wind Series Map (Map 1 ) starts after Start of the Run.");
                    }
                    if (map.TimeCount > 1 && map.Times[1, map.TimeCount - 1] < Timing.TEND && !map.Times[0, map.TimeCount - 1].isClose(Timing.TEND, 0.0001))
                    {
                        Console.WriteLine("Error: Wind Series Map (Map {0} ) ends before the End of the Run.", map.TimeCount);
                    }
                }
            }
            return rval;
        }

        /// <summary>
        /// Warns when temperature option ISTOPT[2] is 1 or greater than 3 but no wind series or no
        /// atmospheric series is provided to drive the computation. Each missing input gets its own
        /// message. The result is OK in every case, so these messages never stop a run.
        /// </summary>
        public CheckEFDCDataResult CheckTempOptions()
        {
            var rval = CheckEFDCDataResult.OK;

            if (ISTOPT[2] == 1 || ISTOPT[2] > 3)
            {
                if (ISTOPT[2] > 0)
                {
                    if (NWSER < 1)
                    {
                        Console.WriteLine("Your have selected temperatures to be simulated but have not provided a wind series (WSER.INP) to use for the computations.");
                    }

                    if (NASER < 1)
                    {
                        Console.WriteLine("Your have selected temperatures to be simulated but have not provided a atmospheric series (ASER.INP) to use for the computations.");
                    }
                }
            }

            return rval;
        }

        /// <summary>
        /// Passes six GOTM turbulence parameters, each with a readable label, to the hydrodynamic
        /// module's QAGOTMParams. Whatever that call reports, this method returns OK.
        /// </summary>
        public CheckEFDCDataResult CheckGOTMOptions()
        {
            var rval = CheckEFDCDataResult.OK;

            HydrodynamicModule hcmod = HydroModule;

            hcmod.QAGOTMParams(hcmod.GOTM.Prandtl0_fix, "Turbulent Prandtl-number");
            hcmod.QAGOTMParams(hcmod.GOTM.k_min, "Minimum turbulent kinetic energy");
            hcmod.QAGOTMParams(hcmod.GOTM.eps_min, "Minimum dissipation rate");
            hcmod.QAGOTMParams(hcmod.GOTM.kb_min, "Minimum buoyancy variance");
            hcmod.QAGOTMParams(hcmod.GOTM.epsb_min, "Minimum buoyancy variance destruction rate");
            hcmod.QAGOTMParams(hcmod.GOTM.minimum_surface_roughness, "Minimum surface roughness");

            return rval;
        }


        /// <summary>
        /// Runs only when sediment is on, NSEDFLUME is 0, ISRESTI is 0, ISNDAL is 2, IALSTUP is at
        /// least 0 and IALTYP is 0. It counts cells whose initial top-layer thickness already
        /// equals the armoring depth HBEDAL within 0.001. If enough cells match, it reports a
        /// conflict with the chosen startup initialization. The messages are printed only, and the
        /// result stays OK.
        /// </summary>
        public CheckEFDCDataResult CheckSedimentTransport()
        {
            var rval = CheckEFDCDataResult.OK;

            if (IsSedimentOn)
            {
                SedimentModule sedmod = SedimentModule;
                SedimentBed sedbed = SedimentBed;
                SedOrigModule sorg = SedORG;

                if (sedbed.NSEDFLUME == 0 && Restart.ISRESTI == 0
                    && sorg.ISNDAL == 2 && sorg.IALSTUP >= 0 && sorg.IALTYP == 0)
                {
                    // The stacked bed code assumes the top layer that matches the armoring depth has already been initialized.
                    // If that is not the case then you can run into all kinds of numerical issues.
                    int thick;
                    int cnt = 0;
                    foreach (Cell c in Grid.Cells)
                    {
                        // TopLayerIC is indexed by cell ID minus one, so cell IDs start at 1. The
                        // stored value selects which initial thickness array to test. The length
                        // check skips an empty array before element 0 is read.
                        thick = sedmod.TopLayerIC[c.ID - 1];

                        // Check for cells at armored thickness
                        if (sedmod.ThicknessIC[thick].Length > 0 && ((double)sedmod.ThicknessIC[thick][0]).isClose(sorg.HBEDAL, 0.001))
                        {
                            cnt++;
                        }
                    }

                    // Grid.LC / 10 is integer division, and Math.Min caps the result at 1. With LC
                    // = 250 the threshold is min(25, 1) = 1, so two or more matching cells trigger
                    // a message. With LC below 10 the threshold is 0, so a single matching cell is
                    // enough.
                    if (cnt > Math.Min(Grid.LC / 10, 1))
                    {
                        // The two messages split on IALSTUP. A value of 0 reports the
                        // already-thick top layer as inconsistent with the options, and a positive
                        // value reports that the layer looks initialized already.
                        if (sorg.IALSTUP == 0)
                        {
                            Console.WriteLine("Error: Your have selected Active-Parent Layering for sediment bed armoring but not Startup Initialization. However, the actual layer thicknesses are not consistent with your options. You should turn on Startup Initialization or turn off Active-Parent Layering.");
                        }
                        else if (sorg.IALSTUP > 0)
                        {
                            Console.Write("Warning: Your have selected Active-Parent Layering with Startup Initialization for the sediment bed. However, it looks like the top layer has already been initialized to the appropriate thickness.");
                        }
                    }
                }
            }

            return rval;
        }

        /// <summary>
        /// Validates the RPEM water quality parameters. Each upper temperature limit must not be
        /// below its lower limit, and each group of partition fractions must sum to 1. Every test
        /// runs even after an earlier one fails, so all problems are listed. Each failure sets
        /// ERROR, and a closing summary line is printed if any test failed.
        /// </summary>
        public CheckEFDCDataResult CheckRPEM()
        {
            var rval = CheckEFDCDataResult.OK;

            RPEMModule rpem = WQModule.RPEM;

            // An upper limit equal to the lower limit passes; only a strictly smaller upper limit
            // is flagged.
            if (rpem.TR2RPE < rpem.TR1RPE)
            {
                Console.WriteLine("Error: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Respiration.");
                rval = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TP2RPE < rpem.TP1RPE)
            {
                Console.WriteLine("Error: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Growth.");
                rval = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TR2RPS < rpem.TR1RPS)
            {
                Console.WriteLine("Error: Temperatur Effects: Upper Limit < Lower Limit for Shoot Respiration.");
                rval = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TR2RPR < rpem.TR1RPR)
            {
                Console.WriteLine("Error: Temperature Effects: Upper Limit < Lower Limit for Root Respiration.");
                rval = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TR2RPS < rpem.TR1RPS)
            {
                Console.WriteLine("Error: Temperature Effects: Upper Limit < Lower Limit for Shoot Growth.");
                rval = CheckEFDCDataResult.ERROR;
            }

            // Check FRACTION of RPS Respiration C [C13]
            float sum = 0f;
            // The float sum passes when it lies within 0.0001 of 1. For example, 0.3 + 0.3 + 0.4
            // passes, while 0.3 + 0.3 + 0.3 = 0.9 falls below 0.9999 and fails.
            sum = rpem.FCRrps + rpem.FCLrps + rpem.FCDrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Shoot C Respiration  Sum of FCRrps + FCLrps + FCDrps should = 1.0 [C13]");
                rval = CheckEFDCDataResult.ERROR;
            }


            sum = rpem.FCRLrps + rpem.FCLLrps + rpem.FCDLrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error:  RPEM Shoot C Non-Respiration  Sum of FCRLrps + FCLLrps + FCDLrps should = 1.0 [C13]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FCRrpr + rpem.FCLrpr + rpem.FCDrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root C Respiration  Sum of FCRrpr + FCLrpr + FCDrpr should = 1.0 [C14]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FCRLrpr + rpem.FCLLrpr + rpem.FCDLrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root C Non-Respiration  Sum of FCRLrpr + FCLLrpr + FCDLrpr should = 1.0 [C14]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FCRrpe + rpem.FCLrpe + rpem.FCDrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte C Respiration  Sum of FCRrpe + FCLrpe + FCDrpe should = 1.0 [C15]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FCRLrpe + rpem.FCLLrpe + rpem.FCDLrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte C Non-Respiration  Sum of FCRLrpe + FCLLrpe + FCDLrpe should = 1.0 [C15]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FCRLrpd + rpem.FCLLrpd + rpem.FCDLrpd;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Detritus C Loss  Sum of FCRLrpd + FCLLrpd + FCDLrpd should = 1.0 [C16]");
                rval = CheckEFDCDataResult.ERROR;
            }

            // The phosphorus groups here and the nitrogen groups further on have four fractions
            // instead of three. All four must sum to 1 within the same tolerance.
            sum = rpem.FPRrps + rpem.FPLrps + rpem.FPDrps + rpem.FPIrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Shoot P Respiration  Sum of FPRrps + FPLrps + FPDrps + FPIrps should = 1.0 [C17]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRLrps + rpem.FPLLrps + rpem.FPDLrps + rpem.FPILrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Shoot P Non-Respiration  Sum of FPRLrps + FPLLrps + FPDLrps + FPILrps should = 1.0 [C17]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRrpr + rpem.FPLrpr + rpem.FPDrpr + rpem.FPIrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root P Respiration  Sum of FPRrpr + FPLrpr + FPDrpr + FPIrpr should = 1.0 [C18]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRLrpr + rpem.FPLLrpr + rpem.FPDLrpr + rpem.FPILrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root P Non-Respiration  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0 [C18]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRrpe + rpem.FPLrpe + rpem.FPDrpe + rpem.FPIrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte P Respiration  Sum of FPRrpe + FPLrpe + FPDrpe + FPIrpe should = 1.0 [C19]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRLrpe + rpem.FPLLrpe + rpem.FPDLrpe + rpem.FPILrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte P Non-Respiration  Sum of FPRLrpe + FPLLrpe + FPDLrpe + FPILrpe should = 1.0 [C19]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FPRLrpd + rpem.FPLLrpd + rpem.FPDLrpd + rpem.FPILrpd;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Detritus P Non-Respiration  Sum of FPRLrpd + FPLLrpd + FPDLrpd + FPILrpd should = 1.0 [C20]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRrps + rpem.FNLrps + rpem.FNDrps + rpem.FNIrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Shoot N Respiration  Sum of FNRrps + FNLrps + FNDrps + FNIrps should = 1.0 [C21]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRLrps + rpem.FNLLrps + rpem.FNDLrps + rpem.FNILrps;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Shoot N Non-Respiration  Sum of FNRLrps + FNLLrps + FNDLrps + FNILrps should = 1.0 [C21]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRrpr + rpem.FNLrpr + rpem.FNDrpr + rpem.FNIrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root N Respiration  Sum of FNRrpr + FNLrpr + FNDrpr + FNIrpr should = 1.0 [C22]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRLrpr + rpem.FNLLrpr + rpem.FNDLrpr + rpem.FNILrpr;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root N Non-Respiration  Sum of FNRLrpr + FNLLrpr + FNDLrpr + FNILrpr should = 1.0 [C22]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRrpe + rpem.FNLrpe + rpem.FNDrpe + rpem.FNIrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte N Respiration  Sum of FNRrpe + FNLrpe + FNDrpe + FNIrpe should = 1.0 [C23]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRLrpe + rpem.FNLLrpe + rpem.FNDLrpe + rpem.FNILrpe;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Epiphyte N Non-Respiration  Sum of FNRLrpe + FNLLrpe + FNDLrpe + FNILrpe should = 1.0 [C23]");
                rval = CheckEFDCDataResult.ERROR;
            }

            sum = rpem.FNRLrpd + rpem.FNLLrpd + rpem.FNDLrpd + rpem.FNILrpd;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Detritus N Non-Respiration  Sum of FNRLrpd + FNLLrpd + FNDLrpd + FNILrpd should = 1.0 [C24]");
                rval = CheckEFDCDataResult.ERROR;
            }

            // RPEM root fractions to the diagenesis G1, G2 and G3 classes [C25]
            sum = rpem.FRPRRPG1 + rpem.FRPRRPG2 + rpem.FRPRRPG3;
            if (sum < 0.9999 || sum > 1.0001)
            {
                Console.WriteLine("Error: RPEM Root to Diagenesis G Classes  Sum of FRPRRPG1 + FRPRRPG2 + FRPRRPG3 should = 1.0 [C25]");
                rval = CheckEFDCDataResult.ERROR;
            }

            // The summary line is printed once, after all individual RPEM messages, and only when
            // at least one test set ERROR.
            if (rval == CheckEFDCDataResult.ERROR)
            {
                Console.WriteLine("Error: Water Quality RPEM Module Parameters");
            }

            return rval;
        }

        /// <summary>
        /// Returns OK immediately when atmospheric series exist or there is no atmospheric module.
        /// Otherwise it can only warn, never return ERROR. An active surface heat option gives one
        /// warning, and water quality with ISTRAN entry 6 or 7 set gives another, each explaining
        /// what the run does without atmospheric data.
        /// </summary>
        public CheckEFDCDataResult CheckSurfaceHeat()
        {
            if (NASER > 0 || AtmModule == null)
            {
                return CheckEFDCDataResult.OK;
            }

            var rval = CheckEFDCDataResult.OK;

            if (ISTOPT[2] != 0)
            {
                Console.WriteLine("Warning!  NASER = 0 but the Surface Heat Exchange option is {0} [C6].  EFDC+ still computes the heat exchange, using the initial water temperature as the air temperature and zero solar radiation, humidity and cloud cover.", ISTOPT[2]);
                rval = CheckEFDCDataResult.WARNING;
            }

            if (IsWaterQualityOn)
            {
                if (ISTRAN[6] > 0 || ISTRAN[7] > 0)
                {
                    Console.WriteLine("Warning!  NASER = 0, so the Water Quality light extinction factor for TSS (WQKETSS = {0}) is not read by EFDC+ and the TSS contribution to light extinction is ignored.", AtmModule.KeTSS);
                    rval = CheckEFDCDataResult.WARNING;
                }
            }

            return rval;
        }

        /// <summary>
        /// Returns OK at once when ice is off. For ice options 1 and 2, a missing ice series is
        /// only printed, while any defined series with fewer than two rows makes the result ERROR.
        /// For options above 2 the method checks minimum thickness, maximum thickness and ice
        /// density, and each failure sets ERROR.
        /// </summary>
        public CheckEFDCDataResult CheckICE()
        {
            var rval = CheckEFDCDataResult.OK;

            if (!IsIceOn)
            {
                return CheckEFDCDataResult.OK;
            }

            if (ISICE == 1 || ISICE == 2)
            {
                if (NISER < 1)
                {
                    if (ISICE == 1)
                    {
                        Console.WriteLine("Error: ISICE = 1 : The ice cover time series has not been defined.");
                    }
                    else
                    {
                        Console.WriteLine("Error: ISICE = 2 : The ice cover time series has not been defined.");
                    }
                }
                else
                {
                    foreach (EFDC_DataSeries s in IceModule.ISER)
                    {
                        // A series with fewer than two rows is reported as having no points, so a
                        // series with a single row also fails.
                        if (s.RowCnt < 2)
                        {
                            if (ISICE == 1)
                            {
                                Console.WriteLine("Error: ISICE = 1, Series = {0} : This series does not have any points defined.  Either delete the series or add data.", s.Name);
                            }
                            else
                            {
                                Console.WriteLine("Error: ISICE = 2, Series = {0} : This series does not have any points defined.  Either delete the series or add data.", s.Name);
                            }

                            rval = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }
            else if (ISICE > 2)
            {
                // The minimum ice thickness must exceed 0.001, so a value of exactly 0.001 fails.
                if (IceModule.ICETHMN <= 0.001)
                {
                    Console.WriteLine("ISICE > 2 : The Minimum ice thickness of {0} is too small.", IceModule.ICETHMN);
                    rval = CheckEFDCDataResult.ERROR;
                }

                // Both conditions must hold for this error. For example, RICETHKMAX = 0 with
                // ICETHMN = 0.05 fails.
                if (IceModule.RICETHKMAX < IceModule.ICETHMN && IceModule.RICETHKMAX <= 0)
                {
                    Console.WriteLine("ISICE > 2 : ISICE > 2 : The Maximum ice thickness of {0} is too small or less than the minimum thickness.", IceModule.ICETHMN);
                    rval = CheckEFDCDataResult.ERROR;
                }

                // Ice density is accepted from 400 to 1001 inclusive, and anything outside that
                // range sets ERROR.
                if (IceModule.RHOI < 400 || IceModule.RHOI > 1001)
                {
                    Console.WriteLine("ISICE > 2 : ISICE > 2 : The ice density of {0} is not valid.", IceModule.RHOI);
                    rval = CheckEFDCDataResult.ERROR;
                }
            }

            return rval;
        }

        /// <summary>
        /// Only wave options 2 and 4 are examined, and only when waves are on. A Nikuradse
        /// roughness at or below 1e-12 is treated as zero and gives ERROR.
        /// </summary>
        public CheckEFDCDataResult CheckWave()
        {
            var rval = CheckEFDCDataResult.OK;

            if (ISWAVE == 2 || ISWAVE == 4)
            {
                if (IsWaveOn && WaveModule.KS_Rough <= 1e-12)
                {
                    Console.WriteLine("Error: The wave action with radiation shear stress effects has been activated.  However, the Nikuradse Roughness (KSW) is set to zero.  Set to 2.5*d50.");
                    rval = CheckEFDCDataResult.ERROR;
                }
            }

            return rval;
        }


        /// <summary>
        /// Runs the full input validation. Two accumulators are kept: errors becomes ERROR once any
        /// check fails, and rval becomes WARNING once any check warns. Neither is reset, so a later
        /// OK result never clears an earlier failure. CheckAllTimeSeries is passed to every
        /// CheckValidSeries call. Some rules, such as the boundary series indices and HMIN against
        /// HDRY, are checked inline here rather than through a sub-check.
        /// </summary>
        public CheckEFDCDataResult CheckEFDCData(bool CheckAllTimeSeries = false)
        {
            var rval = CheckEFDCDataResult.OK;
            var errors = CheckEFDCDataResult.OK;
            var cres = CheckEFDCDataResult.OK;
            var warning = CheckEFDCDataResult.WARNING;
            var error = CheckEFDCDataResult.ERROR;

            // The dynamic time-step check runs only when DTSSFAC is nonzero, IS2TIM is positive
            // and NTSPTC is positive. The NTSPTC guard also prevents division by zero below, and
            // the double cast makes the division floating-point. Worked example: TREF = 86400 and
            // NTSPTC = 86400 give 1; with CFL_Min = 5 the limit is 0.5, and 1 > 0.5 gives the
            // warning.
            if (Math.Abs(Timing.DTSSFAC) > 0 && HydroModule.IS2TIM > 0 && Timing.NTSPTC > 0)
            {
                double cfmin = Grid.CFL_Min;
                double minAllowedTime = (double)Timing.TREF / Timing.NTSPTC;
                if (minAllowedTime > cfmin / 10)
                {
                    Console.WriteLine("Warning: The model is using dynamic time stepping.  However, the initial/minimum time step may be too large. Typically, the minimum time step should be at least an order of magnitude below the CFL: CFL = {0:f5}", cfmin);
                    rval = CheckEFDCDataResult.WARNING;
                }
            }

            // Each sub-check's result is folded in the same way: ERROR goes to errors, WARNING
            // goes to rval, and OK changes nothing.
            cres = HydroModule.CheckGOTMOptions();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            // CheckCellPointers updates both accumulators directly through its ref parameters
            // instead of returning a result.
            CheckCellPointers(ref rval, ref errors);

            cres = CheckValidSeries<FlowDataSeries>(QSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            foreach (BoundaryGroup g in BcGroupFlow)
            {
                foreach (BcFlowCell c in g.Cells)
                {
                    // A flow series number above NQSER is out of range and flagged as an error.
                    // This test does not flag a value of 0.
                    if (c.IQSERQ > NQSER)
                    {
                        Console.WriteLine("Error: Flow BC Cell I = {0}, J = {1} does not have a flow series assigned or uses an invalid flow series.", c.IPS, c.JPS);
                        errors = error;
                    }
                }
            }

            // CHECK open cells
            // Check if some open bc cell does not have a pressure series assigned or
            // uses an invalid pressure series
            bool[] usedseries = new bool[(int)NPSER];
            for (int n = 0; n < NPSER; n++)
            {
                usedseries[n] = false;
            }

            foreach (BoundaryGroup g in BcGroupLevel)
            {
                foreach (BcLevelCell c in g.Cells)
                {
                    // A pressure series number above NPSER is an error. A valid positive number n
                    // marks usedseries[n - 1], so series 3 sets index 2. A value of 0 neither
                    // raises an error nor marks any series.
                    if (c.NPSER[0] > NPSER)
                    {
                        Console.WriteLine("Error: Open BC Cell I = {0}, J = {1} does not have a pressure series assigned or uses an invalid pressure series.", c.IBBC, c.JBBC);
                        errors = error;
                    }
                    else if (c.NPSER[0] > 0)
                    {
                        usedseries[c.NPSER[0] - 1] = true;
                    }

                    // The harmonic index NPFOR is compared against the number of harmonic series,
                    // and any value above that count is an error.
                    if (c.NPFOR > HARSER.Count)
                    {
                        Console.WriteLine("Error: Open BC Cell I = {0}, J = {1} does not have a harmonic series assigned or uses an invalid harmonic series.", c.IBBC, c.JBBC);
                        errors = error;
                    }
                }
            }

            // CHECK for activation/deactivation hbias param constraint
            if (HydroModule.ISDRY != 0 && HydroModule.HMIN >= HydroModule.HDRY)
            {
                // When wet/dry is enabled (ISDRY nonzero), HMIN must be strictly below HDRY, so
                // equal values also fail.
                Console.WriteLine("Error: Your have specified an HMIN that is greater than HDRY.  This will likely cause initially dry cells to be wetted and may lead to instability.");
                errors = error;
            }

            cres = CheckValidSeries<WSELDataSeries>(PSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<TransportDataSeries>(SSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<TransportDataSeries>(TSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<ConcentrationDataSeries>(DSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<ConcentrationDataSeries>(TXSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<ConcentrationDataSeries>(SDSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckValidSeries<ConcentrationDataSeries>(SNSER, CheckAllTimeSeries);
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            if (IsWaterQualityOn)
            {
                // Water quality series are validated only when water quality is on.
                cres = CheckValidSeries<WaterQualityDataSeries>(WQModule.CWQSR, CheckAllTimeSeries);
                if (cres == error) errors = error;
                if (cres == warning) rval = warning;
            }

            cres = CheckASER();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckWSER();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckTempOptions();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            if (IsWaterQualityOn && WQModule.ISRPEM > 0)
            {
                // The RPEM parameters are checked only when water quality is on and ISRPEM is
                // positive.
                cres = CheckRPEM();
                if (cres == error) errors = error;
                if (cres == warning) rval = warning;
            }

            cres = CheckSurfaceHeat();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckICE();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckWave();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckJetPlume();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckBoundaryGroups();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            cres = CheckOpenBoundaryGroupSGZ();
            if (cres == error) errors = error;
            if (cres == warning) rval = warning;

            // ATMCheck returns a bool. A false result marks an error, and there is no warning path
            // for it.
            if (!QAModule.ATMCheck(AtmModule.ASER, "aser.inp"))
            {
                errors = error;
            }

            // Errors take precedence, so any ERROR returns ERROR even if warnings were also seen.
            // Otherwise the method returns WARNING if any check warned, and OK if none did.
            if (errors == error)
            {
                return error;
            }
            else if (rval == warning)
            {
                return warning;
            }

            return CheckEFDCDataResult.OK;
        }

    }
}
