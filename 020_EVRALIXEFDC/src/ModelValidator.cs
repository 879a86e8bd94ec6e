/*
 * Checks a loaded model before a run. Each Check method reads one area of the model, logs any
 * problems through LimitedLogger and returns OK, WARNING or ERROR. CheckEFDCData calls most of
 * these checks in a fixed order and keeps warnings and errors in two separate accumulators, so an
 * error from any check outranks every warning. CheckFields and CheckSedimentTransport also change
 * the model: the first clears time-varying flags whose data is absent, and the second may set bed
 * initial-condition flags. CheckMPIRestrictions reports its result as a bool and a message
 * instead. The input-section rules come from FluentValidation validators, and their failures are
 * reduced to the same three-valued result.
 */
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using System.Linq;
using FluentValidation;
using FluentValidation.Results;

namespace EVRALIX.EFDC {
    // -----------------------------------------------------------------------------
    // ---------------  ModelValidator Class Definition ----------------------
    // -----------------------------------------------------------------------------
    /// <summary>
    /// Data validation for the EFDCDataClass.
    /// </summary>
    /// <remarks>
    /// 2018-09
    /// </remarks>
    public class ModelValidator {
        // --------------- Declarations ---------------------------------------       
        /// <summary>
        /// Class local copy of the Model Passed in at Initialization
        /// </summary>
        private Model _model;
        //----------------------------------------------------------------------------
        /// <summary>
        /// Creates a validator for the given model
        /// </summary>
        /// <param name="model">
        /// Model instance 
        /// </param>
        public ModelValidator(Model model) {
            // The model reference is the only state the validator keeps. Every check reads what it
            // needs through it at the moment it is called.
            _model = model;
        } // ---------  End ---  ModelValidator ---------------------
        //----------------------------------------------------------------------------
        public void ChecksQAQC() {
            // Runs first so that flags for absent data are cleared before the checks below read
            // the model.
            CheckFields();

            CheckEFDCDataResult ret = CheckEFDCDataResult.OK;
            CheckEFDCDataResult ret2 = CheckEFDCDataResult.OK;

            // Apart from logging, this call can set every sediment class's bed Icflag to 1 when
            // NSEDFLUME is 3.
            CheckSedimentTransport();

            CheckShellfishLarvaeTransport();

            CheckSgzBottomLayers();
        }
        //----------------------------------------------------------------------------
        /// <summary>
        /// Checks that no sigma-zed cell keeps a bottom layer EFDC+ rejects as degenerate, and that every
        /// sigma-zed cell has a bottom layer no thinner than the configured ratio of the layer above.
        /// </summary>
        /// <returns>
        /// CheckSgzBottomLayers:CheckEFDCDataResult
        /// </returns>
        private CheckEFDCDataResult CheckSgzBottomLayers() {
            // Each entry pairs a cell with a layer index, and the formatting below reads them as
            // Item1 (Col, Row) and Item2 (K). The grid method alone decides which cells count as
            // degenerate.
            var degenerateBottomLayers = _model.Grid.GetDegenerateLayerCells();
            if (degenerateBottomLayers.Count > 0) {
                // Lists at most ten cells to keep the log line bounded. For example, 14 degenerate
                // cells give ten "(I,J) K=k" entries followed by ", ...".
                var cells = string.Join(", ", degenerateBottomLayers.Take(10)
                                                                    .Select(item => $"({item.Item1.Col},{item.Item1.Row}) K={item.Item2}"));
                if (degenerateBottomLayers.Count > 10) {
                    cells += ", ...";
                }
                // The 5e-05 here is only printed in the message. The comparison itself happens
                // inside GetDegenerateLayerCells.
                LimitedLogger.Log(
                    "Error: {0} Sigma-Zed cells have a layer thinner than EFDC+ accepts (DZC < {1}); the run will stop. Use Model Grid > Vertical Layering to correct them. Cells (I,J) and first layer: {2}",
                    degenerateBottomLayers.Count, 5e-05f, cells);
                // Returns ERROR at once, so the thin-bottom warning below is not evaluated on a
                // call that finds degenerate layers.
                return CheckEFDCDataResult.ERROR;
            }
            // The same percentage sets the grid's thin-cell test and is printed with the format
            // 0.#. For example, 25 prints as 25 and 12.55 prints as 12.6.
            double ratioPercent = SgzLayerRepair.LoadThinLayerRatioPercent();
            var thinCells = _model.Grid.GetThinBottomCells(ratioPercent);
            if (thinCells.Count == 0) {
                return CheckEFDCDataResult.OK;
            }
            LimitedLogger.Log(
                "Warning: {0} Sigma-Zed cells have a bottom layer thinner than {1:0.#}% of the layer above it. Use Model Grid > Vertical Layering to merge them.",
                thinCells.Count, ratioPercent);
            // A thin bottom layer is only a warning. Only degenerate layers make this check return
            // ERROR.
            return CheckEFDCDataResult.WARNING;
        }
        //----------------------------------------------------------------------------
        /// <summary>
        /// Warns when shellfish larvae transport is switched on. EFDC+ refuses to run such a model without
        /// a sfbser.inp but the model does not write that file.
        /// </summary>
        private void CheckShellfishLarvaeTransport() {
            // Only the IsShellfishOn flag is read. Nothing checks whether the series files exist.
            if (!_model.IsShellfishOn) {
                return;
            }
            // Returns nothing, so the warning is only visible in the log. Of the methods shown,
            // only ChecksQAQC calls this check.
            LimitedLogger.Log(
                "Warning: Shellfish larvae transport is active (ISTRAN(4) = 1). EFDC+ requires sfbser.inp, and sfser.inp when boundary series are used, which EFDC+ Explorer does not write. The run will stop unless those files are supplied by hand.");
        }
        //----------------------------------------------------------------------------
        /// <summary>
        /// Warns about active propwash ships that have no number of propellers.
        /// </summary>
        /// <returns>
        /// CheckPropWashShips:CheckEFDCDataResult
        /// </returns>
        private CheckEFDCDataResult CheckPropWashShips() {
            // With propwash off, or with no ship list, nothing is logged and the result is OK.
            if (!_model.IsPropWashOn || _model.PropWash.Ships == null) {
                return CheckEFDCDataResult.OK;
            }
            // A ship is flagged when it is active (active_flag > 0) and num_props is null or below
            // 1. A null count becomes -999, so it is treated as missing. For example, counts of
            // null or 0 are flagged, while 2 passes.
            var shipsWithoutProps = _model.PropWash.Ships
                                          .Where(s => s.ShipInfoData.active_flag > 0 &&
                                                      (s.ShipInfoData.num_props ?? -999) < 1)
                                          .Select(s => s.ToString())
                                          .ToList();
            if (shipsWithoutProps.Count == 0) {
                return CheckEFDCDataResult.OK;
            }
            // Ships are listed by their ToString text, ten at most, with ", ..." appended when
            // there are more.
            var names = string.Join(", ", shipsWithoutProps.Take(10));
            if (shipsWithoutProps.Count > 10) {
                names += ", ...";
            }
            LimitedLogger.Log(
                "Warning: {0} active Propwash ships have no number of propellers. Enter it on the Propeller tab or use Fill Missing Fields in the Propwash form. Ships: {1}",
                shipsWithoutProps.Count, names);
            // This check never returns ERROR, and CheckEFDCData reacts only to its WARNING.
            return CheckEFDCDataResult.WARNING;
        }
        //----------------------------------------------------------------------------
        /// <summary>
        /// Turns off the time-varying field flags whose data is not loaded.
        /// </summary>
        public void CheckFields() {
            // Flags are changed through this object from the JSON input. A flag is only ever set
            // to 0 here, never raised, so running the method twice gives the same result.
            TimeVaryingFields tbofields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            // The same rule applies to each block below: a null data object means nothing is
            // loaded, so the matching time-varying flag is switched off.
            if (_model.Topo == null) {
                tbofields.Bathymetric = 0;
            }

            if (_model.Roughness == null) {
                tbofields.BottomRoughness = 0;
            }

            if (_model.Vegetation == null) {
                tbofields.Vegetation = 0;
            }

            if (_model.Seepage == null) {
                tbofields.Groundwater = 0;
            }

            if (_model.Wind == null) {
                tbofields.Wind = 0;
            }

            if (_model.Pressure == null) {
                tbofields.Pressure = 0;
            }

            if (_model.Rainfall == null) {
                tbofields.Rainfall = 0;
            }

            if (_model.Evaporation == null) {
                tbofields.Evaporation = 0;
            }

            if (_model.WindShelter == null) {
                tbofields.WindShelter = 0;
            }

            if (_model.AtmShading == null) {
                tbofields.Shading = 0;
            }

            // The ice-thickness flag is cleared only while ice is on. With ice off, a set flag is
            // left as it is.
            if (_model.IsIceOn) {
                if (_model.IceThickness == null) {
                    tbofields.IceThickness = 0;
                }
            }

            // The SEDZLJ erosion-rate flag is checked only when sediment is on and the SEDZLJ
            // option is chosen. In other cases the flag is not touched.
            if (_model.IsSedimentOn) {
                if (_model.SedimentModule.IsSedZLJ) {
                    if (_model.SedZLJ_ERate == null) {
                        tbofields.SedzljErosionRate = 0;
                    }
                }
            }
        }
        //----------------------------------------------------------------------------
        /// <summary>
        /// Checks the model options that are not supported with MPI
        /// </summary>
        /// <param name="msg">Error message</param>
        /// <returns>True if the model can be run with MPI</returns>
        /// <date> 10/26/2018))) </date>
        public bool CheckMPIRestrictions(out string msg) {
            // msg always begins with this header, even when the result is true, so callers should
            // show it only on false.
            msg = "EFDC+ does not support these model options with MPI: ";
            bool IsOK = true;
            // Whatever text the grid's ghost-cell check returns is appended unchanged. A null or
            // empty string means it found nothing.
            string msg2 = _model.Grid.CheckGhostCells();
            if (!string.IsNullOrEmpty(msg2)) {
                msg += msg2;
                IsOK = false;
            }

            // Each unsupported option adds a line starting with "\n- " and clears IsOK. All three
            // conditions are tested, so msg lists every problem, not just the first.
            if (_model.GroundwaterModule.ISGWIE > 0) {
                msg += "\n- Computed GW fluxes(ISGWIE > 0) are not supported.";
                IsOK = false;
            }

            if (_model.ModChan.SegChan.Count > 0) {
                msg += "\n- Channel Modifiers are not supported.";
                IsOK = false;
            }
            // True only when none of the three conditions added text to msg.
            return IsOK;
        }// ---------  End ---  CheckMPIRestrictions   ---------------------
        //----------------------------------------------------------------------------
        /// <summary>
        /// Check Atmospheric NASER Values
        /// </summary>
        public CheckEFDCDataResult CheckASER() {
            AtmosphericModule atm = _model.AtmModule;
            EFDC_Weight weights = atm.AtmMap;

            CheckEFDCDataResult ret = CheckEFDCDataResult.OK;
            var timing = _model.JsonInputData.RunControl.Timing;

            // The map checks apply only with two or more atmospheric series. A null map skips them
            // and leaves the result OK.
            if (atm.NASER >= 2) {
                if (weights != null) {
                    if (weights.TimeCount >= 1) {
                        // As used here, Times[0, m] is the start of map m and Times[1, m] is its
                        // end. The first map may start up to 0.0001 after the run start. For
                        // example, a start 0.00005 late passes, while a start 0.01 late is an
                        // error.
                        if (weights.Times[0, 0] > timing.StartTime && !MathHelpers.IsClose(weights.Times[0, 0], timing.StartTime, 0.0001)) {
                            LimitedLogger.Log("Error: Atmospheric Series Map (Map 1) starts after Start of the Run.");
                            ret = CheckEFDCDataResult.ERROR;
                        }
                    }
                    // The end-time check needs more than one map, so a single map is only checked
                    // against the run start.
                    if (weights.TimeCount > 1) {
                        // last is the zero-based index of the final map, while the message prints
                        // TimeCount as a one-based map number. For example, with 3 maps it reads
                        // Times[1, 2] and reports Map 3.
                        int last = weights.TimeCount - 1;
                        if (weights.Times[1, last] < timing.EndTime && !MathHelpers.IsClose(weights.Times[1, last], timing.EndTime, 0.0001)) {
                            LimitedLogger.Log("Error: Atmospheric Series Map (Map {0}) ends before the End of the Run.", weights.TimeCount);
                            ret = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }

            return ret;
        }// ---------  End ---  CheckASER   ---------------------
        //----------------------------------------------------------------------------
        /// <summary>
        /// Check WSER Values
        /// </summary>
        public CheckEFDCDataResult CheckWSER() {
            // Any number of failing series can be logged, but the result only records that at
            // least one error occurred.
            CheckEFDCDataResult ret = CheckEFDCDataResult.OK;
            var timing = _model.JsonInputData.RunControl.Timing;

            //Check that each series has an anemometer height
            for (int i = 0; i < _model.WindModule.WSER.Count; i++) {
                // A height below 0.1 is taken to mean the anemometer height was never set. Every
                // series is checked, whether or not wind is enabled.
                WindDataSeries wdata = _model.WindModule.WSER[i];
                if (wdata.WIND_HEIGHT < 0.1) {
                    LimitedLogger.Log("Error: Wind Series (Series {0} ) Anemometer height is not set. Please edit the series to set the height, typically 2-10 meters.", wdata.Name);
                    ret = CheckEFDCDataResult.ERROR;
                }
            }

            // As in CheckASER, the map start and end checks run only with more than one series and
            // a non-null map, using the same 0.0001 tolerance.
            if (_model.WindModule.NWSER > 1) {
                EFDC_Weight weights = _model.WindModule.WindMap;
                if (weights != null) {
                    if (_model.WindModule.WindMap.TimeCount >= 1) {
                        if (weights.Times[0, 0] > timing.StartTime && !MathHelpers.IsClose(weights.Times[0, 0], timing.StartTime, 0.0001)) {
                            LimitedLogger.Log("Error: Wind Series Map (Map 1 ) starts after Start of the Run.");
                            ret = CheckEFDCDataResult.ERROR;
                        }
                    }

                    if (weights.TimeCount > 1) {
                        int last = weights.TimeCount - 1;
                        // Reads the end time of the last map at index TimeCount - 1 and reports it
                        // as Map TimeCount.
                        if (weights.Times[1, last] < timing.EndTime && !MathHelpers.IsClose(weights.Times[1, last], timing.EndTime, 0.0001)) {
                            LimitedLogger.Log("Error: Wind Series Map (Map {0} ) ends before the End of the Run.", weights.TimeCount);
                            ret = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }

            return ret;
        } // ---------  End ---  CheckWSER   ---------------------
        //------------------------------------------------------------------------------
        /// <summary>
        /// Checks Temperature Options to ensure the other modules are enabled
        /// </summary>
        /// <returns>
        /// TempModuleIsValid : CheckEFDCDataResult
        /// </returns>
        public CheckEFDCDataResult CheckTempOptions() {
            CheckEFDCDataResult retVal = CheckEFDCDataResult.OK;

            // Wind and atmospheric series are required for TransportOption 1 and for anything
            // above 3. Options 0, 2 and 3 skip both checks.
            if (_model.TempModule.ControlData.TransportOption == 1 ||
                _model.TempModule.ControlData.TransportOption > 3) {
                //Check if Wind Data Exists
                if (_model.WindModule.NWSER < 1) {
                    // Both warnings can fire in one call, but the result is WARNING either way.
                    LimitedLogger.Log("Warning: You have selected temperatures to be simulated but have not provided a wind series (WSER.INP) to use for the computations.");
                    retVal = CheckEFDCDataResult.WARNING;
                }
                if (_model.AtmModule.NASER < 1) {
                    LimitedLogger.Log("Warning: You have selected temperatures to be simulated but have not provided an atmospheric series (ASER.INP) to use for the computations.");
                    retVal = CheckEFDCDataResult.WARNING;
                }

            }

            return retVal;
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// Warns when a flag switches weather or wind forcing off while the series data is still defined.
        /// </summary>
        /// <returns>
        /// CheckSwitchedOffForcing : CheckEFDCDataResult
        /// </returns>
        /// <date>
        /// 7/29/26
        /// </date>
        public CheckEFDCDataResult CheckSwitchedOffForcing() {
            CheckEFDCDataResult retVal = CheckEFDCDataResult.OK;

            // Warns only when the switch is off while series are still defined. With the switch
            // on, or with no series, nothing is reported.
            if (!_model.WindModule.Enabled && _model.WindModule.NWSER > 0) {
                LimitedLogger.Log("Warning: Wind is turned off, so EFDC+ runs without the {0} wind series in {1}. Tick \"Use Wind Series\" in the Wind dialog to use them.",
                                  _model.WindModule.NWSER, "wser.inp");
                retVal = CheckEFDCDataResult.WARNING;
            }
            if (!_model.AtmModule.Enabled && _model.AtmModule.NASER > 0) {
                // The series count and the file name are passed as format arguments, so the
                // message shows how many series would be ignored.
                LimitedLogger.Log("Warning: Atmospheric data is turned off, so EFDC+ runs without the {0} atmospheric series in {1}. Tick \"Use Atmospheric Series\" in the Temperature dialog to use them.",
                                  _model.AtmModule.NASER, "aser.inp");
                retVal = CheckEFDCDataResult.WARNING;
            }

            // This method never returns ERROR, and CheckEFDCData acts only on its WARNING.
            return retVal;
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// Checks Options related to Sediments and Sediment Transport to ensure data is ok
        /// </summary>
        /// <returns>
        /// CheckSedimentTransport : CheckEFDCDataResult
        /// </returns>
        /// <date>
        /// 4/15/19
        /// </date>
        public CheckEFDCDataResult CheckSedimentTransport() {
            CheckEFDCDataResult retVal = CheckEFDCDataResult.OK;

            // With sediment off, the method returns OK without reading any bed or class data.
            if (_model.IsSedimentOn) {
                SedimentModule sedimentClasses = _model.SedimentModule;
                SedimentBed bed = _model.SedimentBed;
                SedOrgModule sedOrg = _model.SedimentModule.SedOrg;

                //Set Bed Properties to Be read if IC File if sedflume is on
                if (bed.NSEDFLUME == 3) {
                    foreach (SedimentBase sedclass in sedimentClasses.Classes) {
                        sedclass.InitialConditionsBed.Icflag = 1;
                    }
                }

                //Look if we are using Active Layer but didn't initialize it via .ic file
                if (bed.NSEDFLUME == 0) {
                    // The active-layer test applies only when NSEDFLUME is 0 and the run is not a
                    // restart, because a restart does not start from these initial layers.
                    if (!_model.JsonInputData.RunControl.RestartOptions.Read) {
                        var armoring = _model.SedimentModule.ControlData.SedOrg.Armoring;
                        // The case tested is IsNdAl 2 with IAlStup at least 0 and IAlTyp 0. Any
                        // other combination leaves the result OK.
                        if (armoring.IsNdAl == 2) {
                            if (armoring.IAlStup >= 0) {
                                if (armoring.IAlTyp == 0) {
                                    double hBedAl = armoring.HBedAl;
                                    // Counts the classes whose top initial layer matches the
                                    // active-layer thickness HBedAl within 0.001.
                                    int cnt = CountTopLayersOfThickness(
                                        sedimentClasses.ThicknessIC,
                                        sedimentClasses.TopLayerIC,
                                        hBedAl);
                                    // The bed counts as initialized when the count exceeds the
                                    // larger of LC / 10, using integer division, and 1. For
                                    // example, LC 25 gives a threshold of 2, so 3 matches are
                                    // needed. LC 5 gives a threshold of 1, so 2 matches are
                                    // needed.
                                    bool IsInitialized = cnt > System.Math.Max(_model.Grid.LC / 10, 1);

                                    // Startup off (IAlStup 0) with an uninitialized bed is an
                                    // error. Startup on with a bed that already looks initialized
                                    // only draws a warning. Every other mix is accepted.
                                    if (armoring.IAlStup == 0 && !IsInitialized) {
                                        LimitedLogger.Log(
                                            "Error: Your have selected Active-Parent Layering for sediment bed armoring but not Startup Initialization. However, the actual layer thicknesses are not consistent with your options. You should turn on Startup Initialization or turn off Active-Parent Layering.");
                                        retVal = CheckEFDCDataResult.ERROR;
                                    }
                                    else if (armoring.IAlStup > 0 & IsInitialized) {
                                        LimitedLogger.Log("Warning: Your have selected Active-Parent Layering with Startup Initialization for the sediment bed. However, it looks like the top layer has already been initialized to the appropriate thickness.");
                                        retVal = CheckEFDCDataResult.WARNING;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return retVal;
        }
        //----------------------------------------------------------------------
        /// <summary>
        /// Counts the sediment classes whose top layer thickness matches the given thickness
        /// within a tolerance of 0.001.
        /// </summary>
        /// <param name="thicknessIC">
        /// Layer thickness IC values per sediment class
        /// </param>
        /// <param name="topLayerIC">
        /// Top layer IC values per sediment class
        /// </param>
        /// <param name="thickness">
        /// Layer thickness to compare against
        /// </param>
        /// <returns>
        /// Number of top layers of the given thickness
        /// </returns>
        public static int CountTopLayersOfThickness(float[][] thicknessIC, int[] topLayerIC, double thickness)
        {
            int cnt = 0;
            // Walks only as far as the shorter of the two arrays, so extra entries in either array
            // are ignored.
            for (int i = 0; i < topLayerIC.Length && i < thicknessIC.Length; i++)
            {
                // Top-layer numbers are one-based and are converted here to a zero-based index
                // into the class's thickness array.
                int traw = topLayerIC[i] - 1;
                float[] thicknessForClass = thicknessIC[i];
                // A class with no thickness array, or with a top-layer number of 0 or beyond its
                // array, is skipped and not counted.
                if (thicknessForClass == null || traw < 0 || traw >= thicknessForClass.Length)
                {
                    continue;
                }

                // For example, with topLayerIC[i] = 3, thicknessIC[i] = {0.1, 0.1, 0.05} and a
                // thickness of 0.05, index 2 gives 0.05. That class is counted.
                float topThickness = thicknessForClass[traw];
                // Closeness is judged by MathHelpers.IsClose with 0.001 as its tolerance argument.
                if (MathHelpers.IsClose((double)topThickness, thickness, 0.001))
                {
                    cnt++;
                }
            }
            // The count is per class index, between 0 and the shorter array length.
            return cnt;
        }
        //----------------------------------------------------------------------
        /// <summary>
        /// Performs data validation on the WQ RPEM module.  
        /// This verifies that valid data has been entered and 
        /// if not returns an error but does not contain 
        /// information on what to do to correct the problem.
        /// </summary>
        /// <returns>
        /// Returns CheckEFDCDataResult OK, Error, Warning
        /// </returns>
        public CheckEFDCDataResult CheckRPEM() {
            CheckEFDCDataResult result = CheckEFDCDataResult.OK;
            RPEMModule rpem = _model.WQModule.SubModules.RPEM;
            //---------------------------------------
            // ---- Check Temperatures -----
            if (rpem.TR2RPE < rpem.TR1RPE) {
                LimitedLogger.Log("Error: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Respiration.");
                result = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TP2RPE < rpem.TP1RPE) {
                LimitedLogger.Log("Error: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Growth.");
                result = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TR2RPS < rpem.TR1RPS) {
                LimitedLogger.Log("Error: Temperature Effects: Upper Limit < Lower Limit for Shoot Respiration.");
                result = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TR2RPR < rpem.TR1RPR) {
                LimitedLogger.Log("Error: Temperature Effects: Upper Limit < Lower Limit for Root Respiration.");
                result = CheckEFDCDataResult.ERROR;
            }

            if (rpem.TP2RPS < rpem.TP1RPS) {
                LimitedLogger.Log("Error: Temperature Effects: Upper Limit < Lower Limit for Shoot Growth.");
                result = CheckEFDCDataResult.ERROR;
            }
            //--------------------------------------------
            float SubTotal = 0f;
            //----------------------
            // Epiphyte C loss
            SubTotal = (rpem.FCRrps + rpem.FCLrps + rpem.FCDrps);
            // For example, fractions of 0.3, 0.3 and 0.4 sum to 1.0 and pass. Fractions of 0.3,
            // 0.3 and 0.39 sum to 0.99 and fail.
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Shoot C Respiration  Sum of FCRrps + FCLrps + FCDrps should = 1.0 [C13]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRLrps + rpem.FCLLrps + rpem.FCDLrps);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error:  RPEM Shoot C Non-Respiration  Sum of FCRLrps + FCLLrps + FCDLrps should = 1.0 [C13]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRrpr + rpem.FCLrpr + rpem.FCDrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root C Respiration  Sum of FCRrpr + FCLrpr + FCDrpr should = 1.0 [C14]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRLrpr + rpem.FCLLrpr + rpem.FCDLrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root C Non-Respiration  Sum of FCRLrpr + FCLLrpr + FCDLrpr should = 1.0 [C14]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRrpe + rpem.FCLrpe + rpem.FCDrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte C Respiration  Sum of FCRrpe + FCLrpe + FCDrpe should = 1.0 [C15]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRLrpe + rpem.FCLLrpe + rpem.FCDLrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte C Non-Respiration  Sum of FCRLrpe + FCLLrpe + FCDLrpe should = 1.0 [C15]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FCRLrpd + rpem.FCLLrpd + rpem.FCDLrpd);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Detritus C Loss  Sum of FCRLrpd + FCLLrpd + FCDLrpd should = 1.0 [C16]");
                result = CheckEFDCDataResult.ERROR;
            }
            //----------------------
            // Epiphyte P
            SubTotal = (rpem.FPRrps + rpem.FPLrps + rpem.FPDrps + rpem.FPIrps);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Shoot P Respiration  Sum of FPRrps + FPLrps + FPDrps + FPIrps should = 1.0 [C17]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRLrps + rpem.FPLLrps + rpem.FPDLrps + rpem.FPILrps);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Shoot P Non-Respiration  Sum of FPRLrps + FPLLrps + FPDLrps + FPILrps should = 1.0 [C17]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRrpr + rpem.FPLrpr + rpem.FPDrpr + rpem.FPIrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root P Respiration  Sum of FPRrpr + FPLrpr + FPDrpr + FPIrpr should = 1.0 [C18]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRLrpr + rpem.FPLLrpr + rpem.FPDLrpr + rpem.FPILrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root P Non-Respiration  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0 [C18]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRrpe + rpem.FPLrpe + rpem.FPDrpe + rpem.FPIrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte P Respiration  Sum of FPRrpe + FPLrpe + FPDrpe + FPIrpe should = 1.0 [C19]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRLrpe + rpem.FPLLrpe + rpem.FPDLrpe + rpem.FPILrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte P Non-Respiration  Sum of FPRLrpe + FPLLrpe + FPDLrpe + FPILrpe should = 1.0 [C19]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FPRLrpd + rpem.FPLLrpd + rpem.FPDLrpd + rpem.FPILrpd);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Detritus P Non-Respiration  Sum of FPRLrpd + FPLLrpd + FPDLrpd + FPILrpd should = 1.0 [C20]");
                result = CheckEFDCDataResult.ERROR;
            }
            //----------------------
            // Epiphyte N
            SubTotal = (rpem.FNRrps + rpem.FNLrps + rpem.FNDrps + rpem.FNIrps);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Shoot N Respiration  Sum of FNRrps + FNLrps + FNDrps + FNIrps should = 1.0 [C21]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRLrps + rpem.FNLLrps + rpem.FNDLrps + rpem.FNILrps);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Shoot N Non-Respiration  Sum of FNRLrps + FNLLrps + FNDLrps + FNILrps should = 1.0 [C21]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRrpr + rpem.FNLrpr + rpem.FNDrpr + rpem.FNIrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root N Respiration  Sum of FNRrpr + FNLrpr + FNDrpr + FNIrpr should = 1.0 [C22]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRLrpr + rpem.FNLLrpr + rpem.FNDLrpr + rpem.FNILrpr);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root N Non-Respiration  Sum of FNRLrpr + FNLLrpr + FNDLrpr + FNILrpr should = 1.0 [C22]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRrpe + rpem.FNLrpe + rpem.FNDrpe + rpem.FNIrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte N Respiration  Sum of FNRrpe + FNLrpe + FNDrpe + FNIrpe should = 1.0 [C23]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRLrpe + rpem.FNLLrpe + rpem.FNDLrpe + rpem.FNILrpe);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Epiphyte N Non-Respiration  Sum of FNRLrpe + FNLLrpe + FNDLrpe + FNILrpe should = 1.0 [C23]");
                result = CheckEFDCDataResult.ERROR;
            }

            SubTotal = (rpem.FNRLrpd + rpem.FNLLrpd + rpem.FNDLrpd + rpem.FNILrpd);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Detritus N Non-Respiration  Sum of FNRLrpd + FNLLrpd + FNDLrpd + FNILrpd should = 1.0 [C24]");
                result = CheckEFDCDataResult.ERROR;
            }
            //----------------------

            SubTotal = (rpem.FRPRRPG1 + rpem.FRPRRPG2 + rpem.FRPRRPG3);
            if (SubTotal < 0.9999 || SubTotal > 1.0001) {
                LimitedLogger.Log("Error: RPEM Root to Diagenesis G Classes  Sum of FRPRRPG1 + FRPRRPG2 + FRPRRPG3 should = 1.0 [C25]");
                result = CheckEFDCDataResult.ERROR;
            }

            // All checks run even after the first failure. When any of them failed, one summary
            // line naming the module follows the individual messages.
            if (result == CheckEFDCDataResult.ERROR) {
                LimitedLogger.Log("Error: Water Quality RPEM Module Parameters");
            }

            return result;
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// Performs data validation on the ICE module
        /// </summary>
        /// <returns>
        /// Returns state of the ice series : CheckEFDCDataResult
        /// </returns>
        /// <date>
        /// 2/13/19
        /// </date>
        public CheckEFDCDataResult CheckICE() {
            CheckEFDCDataResult retVal = CheckEFDCDataResult.OK;
            // With ice off, the result is OK and the ice options are not read.
            if (!_model.IsIceOn) {
                return CheckEFDCDataResult.OK;
            }

            IceOptions ice = _model.TempModule.ControlData.Ice;
            // Only ice options 1 and 2 use series data. Other options are not checked here.
            if (ice.IceOption == 1 || ice.IceOption == 2)
            {
                // When at least one series is declared, every series in the ice module's list is
                // checked.
                if (ice.NumberOfTimeSeries >= 1) {
                    foreach (DataSeries ser in _model.IceModule.ISER) {
                        // A series with fewer than two rows is reported, and the result becomes
                        // ERROR.
                        if (ser.RowCnt < 2) {
                            LimitedLogger.Log("Error: IceOption = {0}, Series = {1} : This series does not have any points defined.  Either delete the series or add data.", ice.IceOption, ser.Name);
                            retVal = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }

            return retVal;
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// Returns the FluentValidation failures for the input-driven models (Hydro, Grid and
        /// Temperature), one per field that breaks a FluentValidation rule.
        /// </summary>
        /// <returns>
        /// GetInputSectionFailures : List
        /// </returns>
        /// date: 7/26/26
        public System.Collections.Generic.List<ValidationFailure> GetInputSectionFailures() {
            var failures = new System.Collections.Generic.List<ValidationFailure>();
            // The null-conditional reads mean a missing module, or a module without ControlData,
            // contributes no failures instead of throwing.
            var hydro = _model.HydroModule?.ControlData;
            if (hydro != null) {
                // FluentValidation's Errors collection holds every failed rule whatever its
                // severity, so warnings and info failures are included here too.
                failures.AddRange(new EVRALIX.Data.InputDataModels.Hydrodynamics.HydrodynamicsValidator().Validate(hydro).Errors);
            }
            var grid = _model.Grid?.ControlData;
            if (grid != null) {
                failures.AddRange(new GridSettingsValidator().Validate(grid).Errors);
            }
            var temp = _model.TempModule?.ControlData;
            if (temp != null) {
                failures.AddRange(new EVRALIX.Data.InputDataModels.Temperature.TemperatureValidator().Validate(temp).Errors);
            }
            // Failures come in a fixed order: hydrodynamics, then grid, then temperature. The list
            // is empty when every rule passes.
            return failures;
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Runs the FluentValidation rules of <see cref="GetInputSectionFailures"/>, logs
        /// one line per failure keyed by property and error code, and maps the highest
        /// severity to the model's check result.
        /// </summary>
        /// <returns>
        /// CheckInputSections : CheckEFDCDataResult
        /// </returns>
        /// date: 7/26/26
        public CheckEFDCDataResult CheckInputSections() {
            var failures = GetInputSectionFailures();
            foreach (var failure in failures) {
                // Maps FluentValidation severity to the log prefix. Anything that is neither Error
                // nor Warning is logged as Info.
                string level = failure.Severity == Severity.Error ? "Error" :
                               failure.Severity == Severity.Warning ? "Warning" : "Info";
                // The key joins the property name and the error code, so two different rules
                // failing on the same property get separate keys.
                LimitedLogger.LogKeyed($"ModelValidator:{failure.PropertyName}:{failure.ErrorCode}", $"{level}: {failure.ErrorMessage}");
            }
            // The logged Info failures still count as OK in the result.
            return ToCheckResult(failures);
        }

        /// <summary>
        /// Returns the worst severity, error then warning then OK.
        /// </summary>
        /// <param name="failures">Validation failures to reduce</param>
        /// <returns>Worst severity as a CheckEFDCDataResult</returns>
        /// date: 7/26/26
        public static CheckEFDCDataResult ToCheckResult(System.Collections.Generic.IEnumerable<ValidationFailure> failures) {
            // An empty sequence returns OK.
            var result = CheckEFDCDataResult.OK;
            foreach (var failure in failures) {
                if (failure.Severity == Severity.Error) {
                    // The first Error-severity failure ends the scan, since nothing can rank
                    // higher.
                    return CheckEFDCDataResult.ERROR;
                }
                if (failure.Severity == Severity.Warning) {
                    // Warnings are only remembered, because a later Error still has to win. Info
                    // failures leave the result unchanged.
                    result = CheckEFDCDataResult.WARNING;
                }
            }
            return result;
        }

        public CheckEFDCDataResult CheckEFDCData(bool CheckAllTimeSeries = false) {
            // retVal records warnings and retVal2 records errors. Keeping them apart lets a later
            // warning never hide an earlier error.
            CheckEFDCDataResult retVal = CheckEFDCDataResult.OK;
            CheckEFDCDataResult retVal2 = CheckEFDCDataResult.OK;
            var timing = _model.JsonInputData.RunControl.Timing;
            //------------------------------------
            //>>> Check Input data for isues since crash can cause with Bad models since this is external
            //------------------------------------

            // Performance Cautions
            if (System.Math.Abs(_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor) > 0.0 &&
                _model.HydroModule.ControlData.SolutionMethod.Option > 0 && timing.NTSPTC > 0) {
                var cfls = _model.Grid.CFL_Min;
                // The average step is the reference period divided by the steps per period. For
                // example, 3600 / 1200 gives 3, and a CFL minimum of 20 gives a threshold of 2, so
                // the warning fires.
                double dtavg = timing.RefTimePeriod / timing.NTSPTC;
                //.....Test for excessive dynamic time step
                if (dtavg > cfls / 10) {
                    LimitedLogger.Log("Warning: The model is using dynamic time stepping.  However, the initial/minimum time step may be too large. Typically, the minimum time step should be at least an order of magnitude below the CFL: CFL = {0:f5}", cfls);
                    retVal = CheckEFDCDataResult.WARNING;
                }
            }

            // Hydrodynamic Module Issues
            CheckEFDCDataResult result = _model.HydroModule.CheckGOTMOptions();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            // Boundary Condition Check
            int nord = _model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries;
            bool[] flagord = new bool[nord];
            for (int iord = 0; iord < nord; iord++) {
                flagord[iord] = false;
            }

            // Check Atm NASER weights
            result = CheckASER();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            // Check Wind Control Options
            result = CheckWSER();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            //Temperature Module 
            result = CheckTempOptions();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            // Switched-off forcing can only warn, so its result is only tested for WARNING.
            if (CheckSwitchedOffForcing() == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            //WQ RPEM Module
            if (_model.IsWaterQualityOn) {
                // RPEM is checked only when water quality is on and ISRPEM is above 0.
                if (_model.WQModule.ISRPEM > 0) {
                    result = CheckRPEM();
                    if (result == CheckEFDCDataResult.ERROR) {
                        retVal2 = CheckEFDCDataResult.ERROR;
                    }

                    if (result == CheckEFDCDataResult.WARNING) {
                        retVal = CheckEFDCDataResult.WARNING;
                    }
                }
            }

            //ICE Module
            result = CheckICE();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            // Input sections (Hydro, Grid, Temperature)
            result = CheckInputSections();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            // These QA checks return a bool. False counts as an error and there is no warning
            // level.
            if (!QAModule.ATMCheck(_model.AtmModule.ASER, "aser.inp")) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }

            if (!QAModule.WSERCheck(_model.WindModule.WSER, "wser.inp")) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }
            //-------------
            // Sigma-Zed Bottom Layers
            result = CheckSgzBottomLayers();
            if (result == CheckEFDCDataResult.ERROR) {
                retVal2 = CheckEFDCDataResult.ERROR;
            }
            if (result == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            //-------------
            // PropWash Ship Propellers
            if (CheckPropWashShips() == CheckEFDCDataResult.WARNING) {
                retVal = CheckEFDCDataResult.WARNING;
            }

            //--------------
            if (retVal2 == CheckEFDCDataResult.ERROR) {
                return CheckEFDCDataResult.ERROR;
            }

            if (retVal == CheckEFDCDataResult.WARNING) {
                return CheckEFDCDataResult.WARNING;
            }

            return CheckEFDCDataResult.OK;
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// Check Enum for the Validator Class
        /// </summary>
        /// <remarks>
        /// 2018-09
        /// </remarks>
        public enum CheckEFDCDataResult {
            /// <summary> Warning </summary>
            WARNING,
            /// <summary>
            /// Error
            /// </summary>
            ERROR,
            /// <summary>
            /// OK
            /// </summary>
            OK,
        }
    }

    // ---------------  End -- ModelValidator -------------
}
