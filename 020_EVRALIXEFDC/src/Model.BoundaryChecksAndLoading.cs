/*
 * Validates the cell references and layer ranges of boundary conditions, repairs jet/plume inputs,
 * and loads an EFDC+ model from its input folder. The check methods walk the boundary group lists
 * (level, flow, jet/plume, structure and withdrawal/return). They print each problem to the
 * console and keep going, then return one overall CheckEFDCDataResult. LoadFromFiles reads the
 * master input first, then the grid and cell indices, then optional module, series and field
 * files. Each optional file is gated by a flag or count held on the model, and each read is
 * followed by MoveForward on diag with the names of the files just handled. Per-cell arrays depend
 * on the grid being read first. Series for switched-off modules are picked up only after every
 * active module has loaded its own.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using Newtonsoft.Json;
using OpenTK.Mathematics;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace EVRALIX.EFDC {
    public partial class Model : IDisposable {

        #region Naming

        /// <summary>
        /// Walks up to n cells away from the cell at column c and row r, stepping by (sc, sr) each
        /// time, and counts the neighbors whose KL differs from the starting cell's KL. Those
        /// neighbors are returned in badCell, which is always a new list and never null. With the
        /// default n = 2, a start at (10, 5) and a step of (1, 0), the cells at (11, 5) and (12, 5)
        /// are compared. The return value equals badCell.Count.
        /// </summary>
        private int CheckSGZLayersBCCell(int c, int r, int sc, int sr, out List<Cell> badCell, int n = 2) {
            int badCount = 0;
            List<Cell> checkCell = new List<Cell>();
            badCell = new List<Cell>();
            // When the starting cell is not in the grid the walk never runs, so the result is 0
            // and badCell is empty. The caller depends on this before it looks the cell up again.
            Cell currentCell = Grid.Cell(c, r);
            if (currentCell != null) {
                checkCell.Add(currentCell);
                for (int i = 1; i <= n; i++) {
                    // A neighbor outside the grid is skipped rather than ending the walk, so a gap
                    // at step 1 still lets step 2 be compared.
                    Cell neighborCell = Grid.Cell(c + sc * i, r + sr * i);
                    if (neighborCell != null) {
                        // When stepping by +1, the neighbor's own west or south mask is tested
                        // before its layers are compared. A masked neighbor is therefore neither
                        // counted nor passed.
                        if ((sc == 1 && neighborCell.MaskedWest) || (sr == 1 && neighborCell.MaskedSouth)) break;
                        // Any difference in KL counts, whether the neighbor has more layers or
                        // fewer.
                        if (neighborCell.KL != currentCell.KL) {
                            badCell.Add(neighborCell);
                            badCount++;
                        }
                        // When stepping by -1, the neighbor's west or south mask is tested only
                        // after the comparison. The masked neighbor itself is still counted, and
                        // the walk then stops beyond it.
                        if ((sc == -1 && neighborCell.MaskedWest) || (sr == -1 && neighborCell.MaskedSouth)) break;
                    }
                }
            }
            return badCount;
        }

        /// <summary>
        /// Checks every open (water-level) boundary cell against the next two cells inward for a
        /// matching KL. It collects one message per boundary cell that has mismatches and prints
        /// them together under a single header. The result is WARNING when any message was produced
        /// and OK otherwise; this method never returns ERROR.
        /// </summary>
        public CheckEFDCDataResult CheckOpenBoundaryGroupSGZ() {
            CheckEFDCDataResult checkResult = CheckEFDCDataResult.OK;
            string reportStr = "";
            List<string> msgList = new List<string>();
            List<Cell> cellList = null;
            // sc and sr are set for each group so the walk moves away from the boundary side.
            // South steps +1 in rows, North -1 in rows, West +1 in columns and East -1 in columns.
            int sr = 0, sc = 0;
            int errCt = 0;
            // For a group type other than the four sides, sc and sr keep the previous group's
            // values, or 0 and 0 for the first group. A zero step makes every compared neighbor
            // the boundary cell itself, so no mismatch is found.
            foreach (BoundaryGroup bc in BcGroupLevel) {
                if (bc.Type == BoundaryType.South) {
                    sc = 0;
                    sr = 1;
                } else if (bc.Type == BoundaryType.East) {
                    sc = -1;
                    sr = 0;
                } else if (bc.Type == BoundaryType.West) {
                    sc = 1;
                    sr = 0;
                } else if (bc.Type == BoundaryType.North) {
                    sc = 0;
                    sr = -1;
                }
                foreach (BcLevelCell aCellL in bc.Cells) {
                    // errCt is a running total over all groups and cells, so once it is positive
                    // it no longer decides anything. The cellList.Count test is what limits
                    // messages to the current cell's mismatches.
                    errCt += CheckSGZLayersBCCell(aCellL.IBBC, aCellL.JBBC, sc, sr, out cellList);
                    // cellList can only be non-empty when the boundary cell exists, so c is not
                    // null inside this block.
                    if (errCt > 0 && cellList != null && cellList.Count > 0) {
                        Cell c = Grid.Cell(aCellL.IBBC, aCellL.JBBC);
                        // The first field is ID + 1 so the reported L index is one-based.
                        reportStr = string.Format("Warning: Open BC [{0}] @Cell(L,I,J,KL)={1},{2},{3},{4}", bc.Name, c.ID + 1, c.Col, c.Row, c.KL);
                        if (cellList.Count > 0) {
                            reportStr += string.Format(", adjacent cells @Cell(L,I,J,KL):");
                            int idx = 0;
                            foreach (Cell cx in cellList) {
                                // Neighbors are separated by semicolons, and the final one ends
                                // with a period, giving lines such as "... adjacent cells
                                // @Cell(L,I,J,KL): 12,4,7,3; 13,4,8,2."
                                if (idx == cellList.Count - 1) {
                                    reportStr += string.Format(" {0},{1},{2},{3}.", cx.ID + 1, cx.Col, cx.Row, cx.KL);
                                } else {
                                    reportStr += string.Format(" {0},{1},{2},{3};", cx.ID + 1, cx.Col, cx.Row, cx.KL);
                                }
                                idx++;
                            }
                            msgList.Add(reportStr);
                            checkResult = CheckEFDCDataResult.WARNING;
                        }
                    }
                }
            }
            // The header is printed only when at least one message exists, so a clean model writes
            // nothing to the console.
            if (msgList.Count > 0) {
                reportStr = string.Format("Warning: The number of vertical layers between the open boundary and the adjacent cells are not equal:");
                Console.WriteLine(reportStr);
                foreach (string msg in msgList) {
                    Console.WriteLine(msg);
                }
            }
            return checkResult;
        }

        /// <summary>
        /// Confirms that every cell referenced by the flow, jet/plume, open, structure and
        /// withdrawal/return groups exists in the grid. For jet/plume and withdrawal/return cells
        /// it also checks elevations and layer numbers. Every problem is printed and checking
        /// continues, so one call reports all problems. Any single problem makes the result ERROR.
        /// </summary>
        public CheckEFDCDataResult CheckBoundaryGroups() {
            CheckEFDCDataResult checkResult = CheckEFDCDataResult.OK;
            // KC is the model's layer count; KC is the upper limit for withdrawal and discharge
            // layer numbers.
            int KC = Grid.KC;
            foreach (BoundaryGroup bc in BcGroupFlow) {
                foreach (BcFlowCell cell in bc.Cells) {
                    if (cell.IPS != 0 && cell.JPS != 0) {
                        Cell c = Grid.Cell(cell.IPS, cell.JPS);
                        if (c == null) {
                            Console.WriteLine("Error: Flow BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IPS, cell.JPS);
                            checkResult = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }
            foreach (BoundaryGroup bc in BcGroupJet) {
                foreach (BcJetPlumeCell cell in bc.Cells) {
                    if (cell.IUPJP != 0 && cell.JUPJP != 0) {
                        Cell c = Grid.Cell(cell.IUPJP, cell.JUPJP);
                        if (c == null) {
                            Console.WriteLine("Error: JetPlume BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IUPJP, cell.JUPJP);
                            checkResult = CheckEFDCDataResult.ERROR;
                        }
                    }
                    if (cell.IQJP != 0 && cell.JQJP != 0) {
                        Cell c = Grid.Cell(cell.IQJP, cell.JQJP);
                        if (c == null) {
                            Console.WriteLine("Error: JetPlume Discharge BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IQJP, cell.JQJP);
                            checkResult = CheckEFDCDataResult.ERROR;
                        } else {
                            // The diffuser elevation ZJET must lie between the cell bottom BELV
                            // and the water surface BELV + Depth. With BELV = -5 and Depth = 3,
                            // any ZJET from -5 to -2 passes.
                            if (c.BELV > cell.ZJET) {
                                Console.WriteLine("Error: JetPlume BC [{0}] @Cell I={1}, J={2}. \nDiffuser ({3}) is below the bottom of the discharge cell ({4}).", bc.Name, cell.IQJP, cell.JQJP, cell.ZJET, c.BELV);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                            if (c.BELV + c.Depth < cell.ZJET) {
                                Console.WriteLine("Error: JetPlume BC [{0}] @Cell I={1}, J={2}. \nDiffuser elevation ({3}) is above water surface ({4})!", bc.Name, cell.IQJP, cell.JQJP, cell.ZJET, c.BELV + c.Depth);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                            // When ICAL is 2, the upstream cell IUPJP/JUPJP is also read as a
                            // withdrawal point. Its KUPJP layer must then fall between that cell's
                            // KL and KC.
                            if (cell.ICAL == 2) {
                                c = Grid.Cell(cell.IUPJP, cell.JUPJP);
                                if (c == null) {
                                    Console.WriteLine("Error: JetPlume Withdrawal BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IQJP, cell.JQJP);
                                    checkResult = CheckEFDCDataResult.ERROR;
                                } else {
                                    // Layers run from KL to KC inclusive. With KL = 3 and KC = 10,
                                    // a KUPJP of 2 is below the active bottom and 11 is above the
                                    // top.
                                    if (c.KL > cell.KUPJP) {
                                        Console.WriteLine("Error: JetPlume BC [{0}] @Cell I={1}, J={2}.\nWithdrawal layer [{3}] is below active layer bottom (KL = {4}) for this cell!", bc.Name, cell.IQJP, cell.JQJP, cell.KUPJP, c.KL);
                                        checkResult = CheckEFDCDataResult.ERROR;
                                    }
                                    if (KC < cell.KUPJP) {
                                        Console.WriteLine("Error: JetPlume BC [{0}] @Cell I={1}, J={2}.\nWithdrawal layer [{3}] is above maximum layers (KC = {4})!", bc.Name, cell.IQJP, cell.JQJP, cell.KUPJP, KC);
                                        checkResult = CheckEFDCDataResult.ERROR;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Open boundary cells are checked only for existence here. Their layer consistency
            // with neighboring cells is reported by CheckOpenBoundaryGroupSGZ.
            foreach (BoundaryGroup bc in BcGroupLevel) {
                foreach (BcLevelCell cell in bc.Cells) {
                    if (cell.IBBC != 0 && cell.JBBC != 0) {
                        Cell c = Grid.Cell(cell.IBBC, cell.JBBC);
                        if (c == null) {
                            Console.WriteLine("Error: Open BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IBBC, cell.JBBC);
                            checkResult = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }
            // Upstream (U) and downstream (D) cells of each structure are checked independently,
            // and both failures print the same message text.
            foreach (BoundaryGroup bc in BcGroupStruct) {
                foreach (BcStructCell cell in bc.Cells) {
                    if (cell.IQCTLU != 0 && cell.JQCTLU != 0) {
                        Cell c = Grid.Cell(cell.IQCTLU, cell.JQCTLU);
                        if (c == null) {
                            Console.WriteLine("Error: Structure BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IQCTLU, cell.JQCTLU);
                            checkResult = CheckEFDCDataResult.ERROR;
                        }
                    }
                    if (cell.IQCTLD != 0 && cell.JQCTLD != 0) {
                        Cell c = Grid.Cell(cell.IQCTLD, cell.JQCTLD);
                        if (c == null) {
                            Console.WriteLine("Error: Structure BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IQCTLD, cell.JQCTLD);
                            checkResult = CheckEFDCDataResult.ERROR;
                        }
                    }
                }
            }
            // Withdrawal/return cells get the same KL-to-KC layer range test on both ends. KWRU is
            // checked at the upstream cell and KWRD at the downstream cell.
            foreach (BoundaryGroup bc in BcGroupWR) {
                foreach (BcWRCell cell in bc.Cells) {
                    if (cell.IWRU != 0 && cell.JWRU != 0) {
                        Cell c = Grid.Cell(cell.IWRU, cell.JWRU);
                        if (c == null) {
                            Console.WriteLine("Error: WR BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IWRU, cell.JWRU);
                            checkResult = CheckEFDCDataResult.ERROR;
                        } else {
                            if (c.KL > cell.KWRU) {
                                Console.WriteLine("Error: Withdrawal/Return BC [{0}] @Cell I={1}, J={2}.\nWithdrawal layer [{3}] is below active layer bottom (KL = {4}) for this cell!", bc.Name, cell.IWRU, cell.JWRU, cell.KWRU, c.KL);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                            if (KC < cell.KWRU) {
                                Console.WriteLine("Error: Withdrawal/Return BC [{0}] @Cell I={1}, J={2}.\nWithdrawal layer [{3}] is above maximum layers (KC = {4})!", bc.Name, cell.IWRU, cell.JWRU, cell.KWRU, KC);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                        }
                    }
                    if (cell.IWRD != 0 && cell.JWRD != 0) {
                        Cell c = Grid.Cell(cell.IWRD, cell.JWRD);
                        if (c == null) {
                            Console.WriteLine("Error: WR BC [{0}] @Cell I={1}, J={2} is invalid", bc.Name, cell.IWRD, cell.JWRD);
                            checkResult = CheckEFDCDataResult.ERROR;
                        } else {
                            if (c.KL > cell.KWRD) {
                                Console.WriteLine("Error: Withdrawal/Return BC [{0}] @Cell I={1}, J={2}. \nDischarge layer [{3}] is below active layer bottom (KL = {4}) for this cell!", bc.Name, cell.IWRD, cell.JWRD, cell.KWRD, c.KL);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                            if (KC < cell.KWRD) {
                                Console.WriteLine("Error: Withdrawal/Return BC [{0}] @Cell I={1}, J={2}. \nDischarge layer [{3}] is above maximum layers (KC = {4})!", bc.Name, cell.IWRD, cell.JWRD, cell.KWRD, KC);
                                checkResult = CheckEFDCDataResult.ERROR;
                            }
                        }
                    }
                }
            }

            return checkResult;
        }

        /// <summary>
        /// Repairs jet/plume parameters in place and then validates the port diameter. Because ZJET
        /// is changed here, calling this method before CheckBoundaryGroups stops the
        /// diffuser-below-bottom error from firing for repaired cells. Only a non-positive DJET
        /// turns the result to ERROR.
        /// </summary>
        public CheckEFDCDataResult CheckJetPlume() {
            CheckEFDCDataResult checkResult = CheckEFDCDataResult.OK;
            foreach (BoundaryGroup bc in BcGroupJet) {
                foreach (BcJetPlumeCell cell in bc.Cells) {
                    // A count of less than 1 for NUDJP or NPORT is raised to 1, so later use never
                    // sees zero or negative counts.
                    if (cell.NUDJP < 1) {
                        cell.NUDJP = 1;
                    }
                    // DJPER is accepted only in the range (0, 0.2]. Anything else, such as 0 or
                    // 0.5, is replaced by 0.000001.
                    if (cell.DJPER <= 0 || cell.DJPER > 0.2) {
                        cell.DJPER = 0.000001f;
                    }
                    if (cell.NPORT < 1) cell.NPORT = 1;
                    Cell c = Grid.Cell(cell.IQJP, cell.JQJP);
                    if (c != null) {
                        // A diffuser below the bed is moved to one port diameter above it. With
                        // BELV = -5, ZJET = -6 and DJET = 0.3, ZJET becomes -4.7. A missing
                        // discharge cell leaves ZJET unchanged.
                        if (cell.ZJET < c.BELV) cell.ZJET = c.BELV + cell.DJET;
                    }
                    if (cell.DJET <= 0) {
                        Console.WriteLine("Error: Jet/Plume BC [{0}] @Cell I={1}, J={2} has an invalid Port Diameter", bc.Name, cell.IQJP, cell.JQJP);
                        checkResult = CheckEFDCDataResult.ERROR;
                    }
                }
            }
            return checkResult;
        }

        /// <summary>
        /// Loads the whole model from diag.WorkPath in a fixed order. That order is the master
        /// input, then the grid, then diffusion and viscosity maps, then optional modules, series,
        /// fields, outputs, restart and cyclones, and finally array sizing. Flags and counts read
        /// early decide which later files are opened. QACheck adds range checks on water-level and
        /// temperature series.
        /// </summary>
        public void LoadFromFiles(IODiagnostic diag, bool QACheck) {
            string text = diag.WorkPath;
            Console.WriteLine("Loading EFDC+ model in " + text);
            // originalFolder drops a trailing backslash through GetDirectoryName, so "C:\m\"
            // becomes "C:\m". WorkPath keeps the path exactly as given.
            originalFolder = text;
            if (originalFolder.EndsWith("\\")) {
                originalFolder = System.IO.Path.GetDirectoryName(originalFolder);
            }
            string file = string.Empty;
            WorkPath = text;
            // The analysis folder is a "#analysis" subfolder of the work path, and the path keeps
            // its trailing separator.
            AnalysisPath = Path.Combine(text, "#analysis\\");
            FolderEE.CheckFolder(AnalysisPath, "", true);
            string arg = "Reading ";
            // The master input is read before anything else, because the counts and flags tested
            // below are used only after this call.
            InputMaster.ReadFromFile(this, diag);
            GetTotalFileSize();
            // The progress total comes from the summed size of fileList. Reset is therefore called
            // only after GetTotalFileSize has filled it.
            diag.Reset(fileList.TotalFileSize);
            MoveForward(diag, new string[] {
                "efdc.inp"
            });
            // A model flagged as TT but not EVRALIX is treated as GVC from here on, which changes
            // which restart and bed-temperature files are read later.
            if (!IsEFDC_EVRALIX && IsEFDC_TT && !IsEFDC_GVC) {
                IsEFDC_GVC = true;
            }
            // HOFF takes HDRY only when drying is enabled (ISDRY nonzero); otherwise it is 0.
            HOFF = ((HydroModule.ISDRY != 0) ? HydroModule.HDRY : 0f);
            Grid.ReadFromFiles(text, diag);
            Grid.ReadGridComponents(text, diag);
            // Cell indices are built right after the grid is read, because the per-cell arrays
            // below are sized from Grid.Cells.
            GetCellIndices();
            MoveForward(diag, new string[] {
                "cell.inp",
                "dxdy.inp",
                "lxly.inp",
                "corners.inp"
            });
            // The series header arrays are initialized before any series file is read in this
            // method.
            EVRALIX.EFDC.BoundaryConditions.BCSeriesData.InitializeHeaderArray();
            EVRALIX.EFDC.BoundaryConditions.TransportData.InitializeHeaderArray();
            int count = Grid.Cells.Count;
            // All three horizontal-diffusion arrays get one entry per cell, in the same order as
            // Grid.Cells.
            HydroModule.AHOMF = new float[count];
            HydroModule.MapAHO = new float[count];
            HydroModule.MapAHD = new float[count];
            // A negative AHD means the values come from ahmap.inp. Otherwise they are derived from
            // the scalar AHO and AHD.
            if (HydroModule.AHD < 0) {
                HydroModule.Read_AHMAP(this, text, "ahmap.inp", diag);
            } else if (HydroModule.AHO < 0f) {
                for (int i = 0; i < count; i++) {
                    HydroModule.AHOMF[i] = MathF.Abs((float)HydroModule.AHO);
                    HydroModule.MapAHO[i] = MathF.Abs((float)HydroModule.AHO) * Grid.Cells[i].DX * Grid.Cells[i].DY;
                    HydroModule.MapAHD[i] = (float)HydroModule.AHD;
                }
            } else {
                // A non-negative AHO is used directly as the map value and divided by cell area.
                // With AHO = 1000 and DX = DY = 100, AHOMF is 0.1.
                for (int j = 0; j < count; j++) {
                    HydroModule.MapAHO[j] = (float)HydroModule.AHO;
                    HydroModule.MapAHD[j] = (float)HydroModule.AHD;
                    HydroModule.AHOMF[j] = (float)HydroModule.AHO / (Grid.Cells[j].DX * Grid.Cells[j].DY);
                }
            }
            HydroModule.Read_AVMAP(this, text, "avmap.inp", diag);
            // The GOTM turbulence file is read only when IGOTM is positive, and its path is built
            // from the work folder.
            if (HydroModule.IGOTM > 0) {
                HydroModule.Read_gotm_turbulence(this, HydroModule, System.IO.Path.Combine(text, "gotm_turb.jnp"), diag);
            }
            // arg supplies the "Reading " prefix shown in diag.Text for each file.
            ReadInputGroundwater(text, arg, diag);
            if (ISCHAN > 0) {
                diag.Text = arg + "modchan.inp";
                ModChan.ReadMODCHAN(Path.Combine(text, "modchan.inp"), diag);
                MoveForward(diag, new string[] {
                    "modchan.inp"
                });
            }
            if (HydroModule.ISEVER > 0) {
                diag.Text = arg + "maphmd.inp";
                HydroModule.Read_MAPHMD(this, text, "maphmd.inp", diag);
                MoveForward(diag, new string[] {
                    "maphmd.inp"
                });
            }
            ReadInputWinds(text, arg, diag);
            ReadInputAtmospheric(text, arg, diag);
            if (NPSER > 0) {
                diag.Text = arg + "pser.inp";
                EVRALIX.EFDC.BoundaryConditions.WSELData.ReadFromFile(PSER, 0, text, diag, NPSER);
                MoveForward(diag, new string[] {
                    "pser.inp"
                });
                // The water-level QA check runs only when pser.inp was actually read.
                if (QACheck) {
                    QAModule.BcGroupLevelCheck(this, false);
                }
            }
            if (NQCTLT > 0) {
                diag.Text = arg + "qctl.inp";
                EVRALIX.EFDC.BoundaryConditions.HydraulicStructureData.ReadFromFile(this, FLOWTABLE, Grid.KC, text, diag, NQCTLT);
                MoveForward(diag, new string[] {
                    "qctl.inp"
                });
            }
            if (NQCTLSER > 0) {
                diag.Text = arg + "qctlser.inp";
                EVRALIX.EFDC.BoundaryConditions.HydraulicControlData.ReadFromFile(this, QCTLSER, text, diag, NQCTLSER);
                MoveForward(diag, new string[] {
                    "qctlser.inp"
                });
            }
            if (NQCTRULES > 0) {
                diag.Text = arg + "qctrules.inp";
                QCTRULES = ControlRules.ReadQCTRULES(this, text, diag);
                MoveForward(diag, new string[] {
                    "qctrules.inp"
                });
            }
            // Structure control is checked only after qctl.inp, qctlser.inp and qctrules.inp have
            // had their chance to load, since all three feed it.
            CheckStructureControl(this);
            if (NQSER > 0) {
                diag.Text = arg + "qser.inp";
                EVRALIX.EFDC.BoundaryConditions.FlowData.ReadFromFile(QSER, Grid.KC, text, diag, NQSER);
                MoveForward(diag, new string[] {
                    "qser.inp"
                });
            }
            if (IsSalinityOn) {
                ReadInputSalinity(text, arg, diag);
            }
            if (IsTemperatureOn) {
                ReadInputTemperature(text, arg, diag);
                // Temperature series are range-checked from 0 to 100. The lower bound drops to -5
                // when salinity is on.
                if (QACheck) {
                    float ymin = 0f;
                    float ymax = 100f;
                    if (IsSalinityOn) ymin = -5f;
                    QAModule.DataseriesRanges<EVRALIX.EFDC.BoundaryConditions.TransportDataSeries>(this, this.TSER, "tser.inp", ymin, ymax, false);
                }
            }
            if (IsDyeOn) {
                ReadInputDye(text, arg, diag);
            }
            if (IsSedimentOn) {
                ReadInputSediments(text, arg, diag);
            }
            if (IsToxicsOn) {
                ReadInputToxics(text, arg, diag);
            }
            if (IsWaterQualityOn) {
                ReadInputWaterQuality(text, arg, diag);
            }
            if (IsShellfishFarmOn) {
                ReadInputShellfish(text, arg, diag);
            }
            if (IsIceOn) {
                ReadInputIce(text, arg, diag);
            }
            // Series of switched-off modules are read after all active modules, so each series
            // file is read at most once per load.
            ReadInactiveModuleSeries(text, diag);
            if (NQWRSR > 0) {
                diag.Text = arg + "qwrs.inp";
                EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnData.ReadFromFile(this, QWRSR, text, diag, NQWRSR);
                // With WR102 set, the withdrawal/return series are updated right after they are
                // read.
                if (WQModule.IsWR102) {
                    EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnData.UpdateDataSeries(this);
                }
                MoveForward(diag, new string[] {
                    "qwrs.inp"
                });
            }
            if (TopoFlag > 0) {
                diag.Text = arg + "bathfld";
                file = System.IO.Path.Combine(WorkPath, "bathfld");
                // Topography, roughness and vegetation fields are created only when absent and
                // then re-read from their file, so a second load reuses the same field objects.
                Topo = (Topo ?? new EVRALIX.EFDC.Fields.EfdcField(this, FieldDataType.Topography, TopoFlag, file));
                Topo.ReadFromFile();
            }
            if (RoughnessFlag > 0) {
                diag.Text = arg + "roughfld";
                file = System.IO.Path.Combine(WorkPath, "roughfld");
                Roughness = (Roughness ?? new EVRALIX.EFDC.Fields.EfdcField(this, FieldDataType.Roughness, RoughnessFlag, file));
                Roughness.ReadFromFile();
            }
            if (VegetationFlag > 0) {
                diag.Text = arg + "vegefld";
                file = System.IO.Path.Combine(WorkPath, "vegefld");
                Vegetation = (Vegetation ?? new EVRALIX.EFDC.Fields.EfdcField(this, FieldDataType.Vegetation, VegetationFlag, file));
                Vegetation.ReadFromFile();
            }
            diag.Text = arg + "show.inp";
            // show.inp is read on every load, with no flag gating it.
            Linkage.ReadSHOW(System.IO.Path.Combine(text, "show.inp"), diag);
            MoveForward(diag, new string[] {
                "show.inp"
            });
            if (HydroModule.ISVEG > 0) {
                diag.Text = arg + "vege.inp";
                HydroModule.Read_VEGE(this, text, "vege.inp", diag);
                MoveForward(diag, new string[] {
                    "vege.inp"
                });
            }
            ReadInputWaves(text, arg, diag);
            UpdateTSStationLatLon();
            if (Linkage.UseSnapShots) {
                Linkage.ReadSnapshot(System.IO.Path.Combine(text, "snapshots.inp"), diag);
            }
            if (Linkage.HFREOUT == 1) {
                diag.Text = arg + "subset.inp";
                Linkage.ReadSubset(System.IO.Path.Combine(text, "subset.inp"), diag);
                MoveForward(diag, new string[] {
                    "subset.inp"
                });
            }
            if (IsLPTOn) {
                ReadInputLPT(text, arg, diag);
            }
            if (IsMHKOn) {
                MHK = (MHK ?? new MHKModule(this));
                file = System.IO.Path.Combine(WorkPath, "mhk.inp");
                MHK.ReadFromFile(file);
                MHK.CheckQA();
            }
            file = System.IO.Path.Combine(WorkPath, "propwash_config.jnp");
            if (ISPROPWASH > 0 && System.IO.File.Exists(file)) {
                PropWash = new PropWashModel(this);
                diag.Text = arg + "Propwash Files";
                PropWash.LoadFromFile(file, null);
                MoveForward(diag, new string[] {
                    "propwash_tracks.jnp"
                });
            }
            // Restart files are read only for a fresh restart (ISRESTI positive and ICONTINUE
            // zero). Salinity and temperature restarts also require GVC mode.
            if (Restart.ISRESTI > 0 && Restart.ICONTINUE == 0) {
                diag.Text = arg + "restart.inp";
                Restart.ReadMainRestart(this, System.IO.Path.Combine(text, "restart.inp"), diag);
                if (Restart.ISCI[1] == 1 && IsEFDC_GVC) {
                    Restart.ReadSalilityRestart(this, System.IO.Path.Combine(text, "salt.rst"), diag);
                }
                if (Restart.ISCI[2] > 0 && IsEFDC_GVC) {
                    Restart.ReadTempRestart(this, System.IO.Path.Combine(text, "temp.rst"), diag);
                    // The bed temperature restart is read only when ISBEDTEMI is 0, which is the
                    // same condition ReadInputAtmospheric uses to choose tempb.inp.
                    if (IsEFDC_GVC && ISBEDTEMI == 0) {
                        Restart.ReadTempbRestart(this, System.IO.Path.Combine(text, "tempb.rst"), diag);
                    }
                }
                MoveForward(diag, new string[] {
                    "restart.inp"
                });
            }
            if (IsCycloneOn) {
                // Cyclone tracks are processed with the model's UTM zone right after loading, and
                // only then are its active parameters set.
                Cyclone = (Cyclone ?? new CycloneModule(this));
                file = System.IO.Path.Combine(WorkPath, "cyclones.jnp");
                Cyclone.LoadFromFile(file);
                Cyclone.ProcessTracks(UTMZ);
                Cyclone.ActiveParameters();
            }
            // Atmospheric arrays and initial-condition sizes are settled only after every module
            // has been read, and diag is closed before the folder is recorded.
            AtmModule.AssignArrays();
            ResizeICs();
            diag.Done();
            FolderSettings.ModelFolder = text;
        }

        /// <summary>
        /// Reads the wind series and map when NWSER is positive, and the wind field when WindFlag
        /// is positive.
        /// </summary>
        public void ReadInputWinds(string folder, string msg, IODiagnostic diag) {
            // Any exception thrown while reading wind inputs is written to the console and
            // swallowed, so loading continues without wind data.
            try {
                if (NWSER > 0) {
                    diag.Text = msg + "wser.inp";
                    WindModule.ReadFromFiles(this, folder, diag);
                    MoveForward(diag, new string[] {
                        "wser.inp", "wndmap.inp"
                    });
                }
                if (WindFlag > 0) {
                    string filePathName = System.IO.Path.Combine(WorkPath, "windfld");
                    // The wind field object is created on first use and re-read on every call.
                    Wind = Wind ?? new EfdcField(this, FieldDataType.Wind, WindFlag, filePathName);
                    Wind.ReadFromFile();
                }
            } catch (Exception e) { Console.WriteLine(e); }
        }

        /// <summary>
        /// Reads atmospheric series, bed temperature, shading, heat factors and the gridded
        /// pressure, rainfall, evaporation and wind-shelter fields. The gridded fields are gated by
        /// their own flags, independent of NASER.
        /// </summary>
        public void ReadInputAtmospheric(string folder, string msg, IODiagnostic diag) {
            // InitArrays runs unconditionally, so atmospheric arrays exist even when no aser.inp
            // is read.
            AtmModule.InitArrays();
            if (NASER > 0) {
                diag.Text = msg + "aser.inp";
                AtmModule.ReadFromFiles(this, folder, diag);
                MoveForward(diag, new string[] {
                    "aser.inp", "atmmap.inp"
                });
            }
            // Bed temperature needs to be set only when atmospheric series exist or temperature is
            // on. A positive TEMTHKO reads it from a file.
            if (NASER > 0 || IsTemperatureOn) {
                if (AtmModule.TEMTHKO > 0) {
                    // In GVC mode with ISBEDTEMI equal to 0 the file is tempb.inp; in every other
                    // case it is temb.inp.
                    if (IsEFDC_GVC && ISBEDTEMI == 0) {
                        diag.Text = msg + "tempb.inp";
                        AtmModule.Read_TEMB(Path.Combine(folder, "tempb.inp"), diag);
                        MoveForward(diag, new string[] {
                            "tempb.inp"
                        });
                    } else {
                        diag.Text = msg + "temb.inp";
                        AtmModule.Read_TEMB(Path.Combine(folder, "temb.inp"), diag);
                        MoveForward(diag, new string[] {
                            "temb.inp"
                        });
                    }
                } else if (AtmModule.ASER.Count > 0) {
                    // Without a bed-temperature file, TEMB is set uniformly. It uses the absolute
                    // value of TEMBO when atmospheric series exist, else the absolute value of
                    // TEMO.
                    AtmModule.SetTEMB(MathF.Abs(AtmModule.TEMBO));
                } else {
                    AtmModule.SetTEMB(MathF.Abs((float)TEMO));
                }
            }
            if (NASER > 0) {
                if (AtmModule.IsUseShade) {
                    diag.Text = msg + "pshade.inp";
                    // The shade array is resized before pshade.inp is read into it.
                    AtmModule.ResizeArray();
                    AtmModule.Read_ShadeMap("pshade.inp", diag);
                    MoveForward(diag, new string[] {
                        "pshade.inp"
                    });
                }
                string file = System.IO.Path.Combine(WorkPath, "svhtfact.inp");
                // svhtfact.inp is read only when heat factors are enabled and the file exists, and
                // no MoveForward follows it.
                if (AtmModule.HeatFactors && System.IO.File.Exists(file)) {
                    diag.Text = msg + "svhtfact.inp";
                    AtmModule.Read_SVHTFACT("svhtfact.inp", diag);
                }
                if (AtmShadingFlag > 0) {
                    diag.Text = msg + "shadfld";
                    string filePathName = System.IO.Path.Combine(WorkPath, "shadfld");
                    AtmShading = AtmShading ?? new EfdcField(this, FieldDataType.AtmShading, AtmShadingFlag, filePathName);
                    AtmShading.ReadFromFile();
                }
            }
            if (PressureFlag > 0) {
                diag.Text = msg + "presfld";
                string filePathName = System.IO.Path.Combine(WorkPath, "presfld");
                Pressure = Pressure ?? new EfdcField(this, FieldDataType.Pressure, PressureFlag, filePathName);
                Pressure.ReadFromFile();
            }
            if (RainfallFlag > 0) {
                diag.Text = msg + "rainfld";
                string filePathName = System.IO.Path.Combine(WorkPath, "rainfld");
                Rainfall = Rainfall ?? new EfdcField(this, FieldDataType.Rainfall, RainfallFlag, filePathName);
                Rainfall.ReadFromFile();
            }
            if (EvaporationFlag > 0) {
                diag.Text = msg + "evapfld";
                string filePathName = System.IO.Path.Combine(WorkPath, "evapfld");
                Evaporation = Evaporation ?? new EfdcField(this, FieldDataType.Evaporation, EvaporationFlag, filePathName);
                Evaporation.ReadFromFile();
            }
            if (WindShelterFlag > 0) {
                diag.Text = msg + "shelfld";
                string filePathName = System.IO.Path.Combine(WorkPath, "shelfld");
                WindShelter = WindShelter ?? new EfdcField(this, FieldDataType.WindShelter, WindShelterFlag, filePathName);
                WindShelter.ReadFromFile();
            }
        }

        /// <summary>
        /// Reads boundary series for modules that are switched off, so a model keeps its salinity,
        /// temperature, dye, toxics and sediment series when those modules are disabled. After each
        /// read the matching NCSER entry is reset to the number of series actually loaded.
        /// </summary>
        private void ReadInactiveModuleSeries(string folder, IODiagnostic diag) {
            if (!IsSalinityOn && NCSER[1] > 0) {
                EVRALIX.EFDC.BoundaryConditions.TransportData.ReadFromFile(SSER, DataSeriesType.Salinity, Grid.KC, folder, diag, NCSER[1]);
                // Resetting NCSER to the loaded count keeps the count and the list in step even
                // when the file held fewer or more series than declared.
                NCSER[1] = SSER.Count;
                MoveForward(diag, new string[] {
                    "sser.inp"
                });
            }
            if (!IsTemperatureOn && NCSER[2] > 0) {
                EVRALIX.EFDC.BoundaryConditions.TransportData.ReadFromFile(TSER, DataSeriesType.Temp, Grid.KC, folder, diag, NCSER[2]);
                NCSER[2] = TSER.Count;
                MoveForward(diag, new string[] {
                    "tser.inp"
                });
            }
            if (!IsDyeOn && NCSER[3] > 0) {
                EVRALIX.EFDC.BoundaryConditions.BCSeriesData.ReadFromFile(DSER, DataSeriesType.Dye, Grid.KC, m_NDYE, folder, diag, NCSER[3]);
                NCSER[3] = DSER.Count;
                MoveForward(diag, new string[] {
                    "dser.inp"
                });
            }
            if (!IsToxicsOn && NCSER[5] > 0) {
                EVRALIX.EFDC.BoundaryConditions.BCSeriesData.ReadFromFile(TXSER, DataSeriesType.Toxics, Grid.KC, NTOX, folder, diag, NCSER[5]);
                NCSER[5] = TXSER.Count;
                MoveForward(diag, new string[] {
                    "txser.inp"
                });
            }
            // Cohesive (NCSER[6]) and non-cohesive (NCSER[7]) series are read only when sediment
            // is off, and each of the two is gated by its own count.
            if (!IsSedimentOn) {
                if (NCSER[6] > 0) {
                    EVRALIX.EFDC.BoundaryConditions.BCSeriesData.ReadFromFile(SDSER, DataSeriesType.Cohesive, Grid.KC, NSED, folder, diag, NCSER[6]);
                    NCSER[6] = SDSER.Count;
                    MoveForward(diag, new string[] {
                        "sdser.inp"
                    });
                }
                if (NCSER[7] > 0) {
                    EVRALIX.EFDC.BoundaryConditions.BCSeriesData.ReadFromFile(SNSER, DataSeriesType.NonCohesive, Grid.KC, NSND, folder, diag, NCSER[7]);
                    NCSER[7] = SNSER.Count;
                    MoveForward(diag, new string[] {
                        "snser.inp"
                    });
                }
            }
        }


        /// <summary>
        /// Sets up the salinity module and reads its initial-condition file and its boundary
        /// series. The series count NCSER[1] is made to match what was read.
        /// </summary>
        public void ReadInputSalinity(string folder, string msg, IODiagnostic diag) {
            // The salinity module is created only if absent, so a repeated load reuses it.
            SaltModule = SaltModule ?? new SalinityModule(this);
            // salt.inp is read only when ISTOPT[1] is positive.
            if (ISTOPT[1] > 0) {
                SaltModule.ReadFromFiles(this, folder, diag);
                MoveForward(diag, new string[] {
                    "salt.inp"
                });
            }
            // sser.inp is read whenever salinity is on, with NCSER[1] passed as the expected
            // count.
            EVRALIX.EFDC.BoundaryConditions.TransportData.ReadFromFile(SSER, DataSeriesType.Salinity, Grid.KC, folder, diag, NCSER[1]);
            // A count mismatch is only a warning. NCSER[1] takes the loaded number, for example 3
            // declared and 2 read leaves NCSER[1] at 2.
            if (NCSER[1] != SSER.Count) {
                NCSER[1] = SSER.Count;
                Console.WriteLine("Warning!  NCSER1 entered on Card 22 does not match number of series in SSER.  Resetting to SSER: {0}", NCSER[1]);
            }
            MoveForward(diag, new string[] {
                "sser.inp"
            });
        }


        #endregion
    }
}
