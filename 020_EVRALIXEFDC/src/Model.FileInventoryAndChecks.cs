/*
 * Counts the sizes of the model's input files so that loading can report progress, settles solver
 * option flags, finds boundary groups and cells, and runs the pre-run checks on boundary data,
 * time series and MPI limits. GetTotalFileSize must run before MoveForward: MoveForward only reads
 * sizes from the fileList inventory that GetTotalFileSize fills, and it does nothing while that
 * inventory is null. LoadASCII and SaveASCII give the folder to the diagnostic object and then
 * call LoadFromFiles or SaveToFiles. ChecksQAQC runs CheckFields, CheckCellPointers,
 * CheckSedimentTransport and UpdateNCSER in that order, so the series counts are refreshed last.
 * The checks report problems on the console, through CheckEFDCDataResult values or in message
 * strings.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants;
using EVRALIX.Spatial;
using NetTopologySuite.Dissolve;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// EFDC Model class calculates a model solution.
    /// </summary>
    public partial class Model : IDisposable
    {
        /// <summary>
        /// Rebuilds fileList from scratch over WorkPath, so sizes from any earlier call are
        /// dropped. The names added depend on the current option flags (ISGWIT, NWSER, NASER, the
        /// Is...On switches and so on), so this should run only after those options are loaded.
        /// What Add does with a name whose file is absent is decided inside FileInventory.
        /// </summary>
        public void GetTotalFileSize()
        {
            //calculate total file size without reading input files
            //each call to fileList.Add enumerates the file, so calling this method can be expensive on performance
            fileList = new FileInventory(WorkPath);

            fileList.Add("efdc.inp");
            fileList.Add("cell.inp");
            fileList.Add("dxdy.inp");
            fileList.Add("lxly.inp");
            fileList.Add("corners.inp");
            // ISGWIT picks one groundwater file. A value of 1 gives gwater.inp and 2 gives
            // gwser.inp. A value of 3 gives gwseep.inp only when at least one groundwater class
            // exists. Any positive value also adds gwmap.inp.
            if (ISGWIT == 1)
                fileList.Add("gwater.inp");
            if (ISGWIT == 2)
                fileList.Add("gwser.inp");
            if (ISGWIT == 3 && GroundwaterModule.Classes.Count > 0)
                fileList.Add("gwseep.inp");
            if (ISGWIT > 0)
                fileList.Add("gwmap.inp");
            if (ISCHAN > 0)
                fileList.Add("modchan.inp");
            if (HydroModule.ISEVER > 0)
                fileList.Add("maphmd.inp");
            fileList.Add("pshade.inp");
            if (Grid.ISMASK > 0)
                fileList.Add("mask.inp");
            if (Grid.ISPGNS > 0)
            {
                fileList.Add("mappgns.inp");
                fileList.Add("mappgew.inp");
            }
            if (NWSER > 0)
            {
                fileList.Add("wser.inp");
                fileList.Add("wndmap.inp");
            }
            if (NASER > 0)
            {
                fileList.Add("aser.inp");
                fileList.Add("atmmap.inp");
            }
            // The bed temperature file depends on the solver type. With IsEFDC_GVC set, tempb.inp
            // is counted when ISBEDTEMI is 0. Otherwise temb.inp is counted only when
            // AtmModule.TEMTHKO is positive.
            if (IsEFDC_GVC && ISBEDTEMI == 0)
                fileList.Add("tempb.inp"); //TEMBI
            else if (!IsEFDC_GVC && AtmModule.TEMTHKO > 0)
                fileList.Add("temb.inp"); //TAIR0

            if (NPSER > 0) {
                fileList.Add("pser.inp");
                fileList.Add("harconst.inp"); //PCGRW,PREFL,PELEV
            }
            if (NQCTLT > 0)
                fileList.Add("qctl.inp");
            if (NQSER > 0)
                fileList.Add("qser.inp");
            if (NQWRSR > 0)
                fileList.Add("qwrs.inp");

            //TRANS PARAMETERS
            if (IsSalinityOn)
            {
                fileList.Add("salt.inp");
                fileList.Add("sser.inp");
            }
            if (IsTemperatureOn)
            {
                fileList.Add("temp.inp");
                fileList.Add("tser.inp");
            }
            if (IsDyeOn)
            {
                fileList.Add("dye.inp");
                fileList.Add("dser.inp");
            }

            // The two sediment series files are counted whenever sediment is on. The cohesive
            // files need m_NSED > 0 and the noncohesive files need m_NSND > 0. The three bed layer
            // files are added only when SedORG.ISEDBINT is above 1, for example 2.
            if (IsSedimentOn)
            {
                fileList.Add("sdser.inp");
                fileList.Add("snser.inp");
                if (m_NSED > 0)
                {
                    fileList.Add("sedw.inp"); //SDEN, SSGPE, SSGSE //VCW1S
                    fileList.Add("sedb.inp");
                }
                if (m_NSND > 0)
                {
                    fileList.Add("sndw.inp"); //SEDZ
                    fileList.Add("sndb.inp"); //SNDM1S
                    if (SedORG.ISEDBINT > 1)
                    {
                        fileList.Add("bedlay.inp");
                        fileList.Add("bedbdn.inp");
                        fileList.Add("bedddn.inp");
                    }
                }
            }

            // docw, pocw, fpocw and fpocb are counted whenever toxics are on. focb and pseudo_focb
            // are counted only when ISTPOCB equals 4. toxb.inp also needs sediment on and m_KB >
            // 0.
            if (IsToxicsOn)
            {
                fileList.Add("txser.inp");

                if (IsSedimentOn && m_KB > 0)
                    fileList.Add("toxb.inp");

                fileList.Add("docw.inp"); //DOCW[NTX]
                fileList.Add("pocw.inp");//POCW[NTX]
                //optional TPOC
                fileList.Add("fpocw.inp");//POC[NS, 4]
                fileList.Add("fpocb.inp"); //POC[m_NSED..., NTX]
                if (ToxicModule.ISTPOCB == 4)
                {
                    fileList.Add("focb.inp"); //FOC[KB,NX]
                    fileList.Add("pseudo_focb.inp");//PSEUDO_FOC[NB]
                }

                // txdry.inp is counted once if any toxic class has ITXDRY above zero, and
                // txwet.inp likewise for ITXWET. The counters only serve as an "any class" test;
                // their values are not used further.
                int drycount = 0;
                for (int i = 0; i < ToxicModule.Classes.Count; ++i)
                    if (ToxicModule.Classes[i].ITXDRY > 0) ++drycount;
                if (drycount > 0)
                    fileList.Add("txdry.inp");

                int wetcount = 0;
                for (int i = 0; i < ToxicModule.Classes.Count; ++i)
                    if (ToxicModule.Classes[i].ITXWET > 0) ++wetcount;
                if (wetcount > 0)
                    fileList.Add("txwet.inp");
            }

            if (IsWaterQualityOn)
            {
                fileList.Add("wq3dsd.inp");
                fileList.Add("wq3dwc.inp");
                fileList.Add("wqrpem.inp");
            }

            if (IsIceOn)
            {
                fileList.Add("iser.inp"); //MXIC * TimingModule.TSPICE
                fileList.Add("icecover.inp");  //ICETHK
                fileList.Add("icemap.inp");
                fileList.Add("istat.inp"); //ICETHIN
                fileList.Add("ice.inp"); // ICEALB, ICICON, ICICT, ICIHT, ICISALT
            }

            fileList.Add("show.inp");

            if (HydroModule.ISVEG > 0)
                fileList.Add("vege.inp");
            // ISWAVE 1 without IFWAVE 1 uses either wavebl.inp plus numbered WV files, or
            // wave.inp, depending on bWaveNewF. ISWAVE 2 without IFWAVE 1 uses wave.inp and, with
            // bWaveNewF, wavetime.inp. IFWAVE 1 with ISWAVE 1 or 2 uses the SWAN-related files
            // chosen by SWANGRP. Any other positive ISWAVE counts wavecells.inp when UseWaveCells
            // is set.
            if (ISWAVE > 0)
            {
                if (ISWAVE == 1 && WaveModule.IFWAVE != 1) {

                    if (!WaveModule.bWaveNewF) { 
                        fileList.Add("wavebl.inp");  //WPARM
                        if (WaveModule.IFWAVE == 0) {
                            int fileNo = 0;
                            // Probes WV001.INP, WV002.INP and so on in sequence. The pre-increment
                            // makes WV001 the first name. The loop stops at the first name for
                            // which Add returns false, so a gap in the numbering ends the scan.
                            while (fileList.Add("WV" + $"{(++fileNo):000}" + ".INP"))
                                ;
                        }
                    }
                    else
                        fileList.Add("wave.inp");
                }
                else if (ISWAVE == 2 && WaveModule.IFWAVE != 1)
                {
                    fileList.Add("wave.inp");
                    if (this.WaveModule.bWaveNewF)
                        fileList.Add("wavetime.inp");
                }
                else
                {
                    if (ISWAVE == 1 || ISWAVE == 2)
                    {
                        if (WaveModule.IFWAVE == 1)
                        {
                            if (WaveModule.ISSTEAD == 0)
                                fileList.Add("wavetime.inp"); //NAVETM & TIMESW
                            if (WaveModule.SWANGRP == 1)
                                fileList.Add("swan_grp.inp");
                            else if (WaveModule.SWANGRP == 2)
                            {
                                fileList.Add("swan_loc.inp");
                                fileList.Add("swan_tbl.inp");
                            }
                        }
                    }
                    // FULL CHEZY CALCULATION
                    else if (ISWAVE > 0 && UseWaveCells)
                        fileList.Add("wavecells.inp");
                }
            }

            //RESTART FILE
            if (this.Linkage.HFREOUT == 1)//RESTART
                fileList.Add("restart.inp");
            
        }
        /// <summary>
        /// Moves the progress diagnostic forward by the inventoried size of each named file, in the
        /// order given. It returns without moving when GetTotalFileSize has not yet built the
        /// inventory. The size used for a name missing from the inventory is whatever
        /// FileInventory.GetSize returns.
        /// </summary>
        public void MoveForward(IODiagnostic diag, params string[] fileNames)
        {
            //The purpose of MoveForward function is to regulate the output of the progress bar,
            //The output file size table is generated by the GetTotalFileSize function
            if (this.fileList == null)
                return;
            foreach (string fileName in fileNames)
            {
                var size = this.fileList.GetSize(fileName);
                diag.MoveForward(size);
            }
        }
        /// <summary>
        /// Brings option flags into line with the selected solver type. Out-of-range values are
        /// reset to defaults and some switches are forced, so this should run after the options are
        /// read. Both branches set IsEFDC_TT to true; IsEFDC_EVRALIX is true only in the non-GVC
        /// branch.
        /// </summary>
        public void SetEFDC_Type()
        {
            if (IsEFDC_GVC)
            {
                IsEFDC_TT = true;
                IsEFDC_EVRALIX = false;
                // ISTOPT[2] accepts 0 to 3 in this branch, so an input of 4 is reset to 0. The
                // other branch accepts values up to 5.
                if (ISTOPT[2] < 0 || ISTOPT[2] > 3)
                    ISTOPT[2] = 0;
                if (IsWaterQualityOn)
                {
                    if (WQModule.IWQSUN < 0 || WQModule.IWQSUN > 2)
                        WQModule.IWQSUN = 0;
                    if (WQModule.IWQPSL < 0 || WQModule.IWQPSL > 1)
                        WQModule.IWQPSL = 1;
                    WQModule.kWQBC = 1;
                    Dummy.ISDMPQ = 0;
                    // A KBH below 2 becomes 10: an input of 1 gives 10, while 6 is kept.
                    KBH = (KBH < 2) ? 10 : KBH;
                    ISPD = 0;   // 08-09-2019. This is forced to be 0 for GVC_TT
                    ISWAVE = 0; // 08-09-2019. This is forced to be 0 for GVC_TT
                }
                // Any nonzero ISDRY becomes 1 here, while the other branch maps it to -99. Zero
                // stays zero in both branches.
                HydroModule.ISDRY = HydroModule.ISDRY != 0 ? 1 : HydroModule.ISDRY;
                HydroModule.IS2TIM = 0;
                HydroModule.ISETGVC = 1;
            }
            else
            {
                IsEFDC_TT = true;
                IsEFDC_EVRALIX = true;
                if (ISTOPT[2] < 0 || ISTOPT[2] > 5)
                    ISTOPT[2] = 0;
                // An IEvap outside 0 to 12 falls back to 2. The null test skips this step when
                // there is no atmospheric module.
                if (AtmModule != null)
                    if (AtmModule.IEvap<0 || AtmModule.IEvap>12)
                        AtmModule.IEvap = 2;
                if (IsWaterQualityOn)
                {
                    if (WQModule.IWQSUN < 0 || WQModule.IWQSUN > 3)
                        WQModule.IWQSUN = 0;
                    if (WQModule.IWQPSL < 0 || WQModule.IWQPSL > 2)
                        WQModule.IWQPSL = 2;
                    // kWQBC is set only after IWQPSL has been clamped. An input of 5 therefore
                    // becomes 2 and yields the layer count Grid.KC, while 0 or 1 yields 1.
                    WQModule.kWQBC = (WQModule.IWQPSL == 2) ? Grid.KC : 1;
                    Dummy.ISDMPQ = 0;
                    KBH = (KBH < 2) ? 10 : KBH;
                    ISPD = 0;   // 08-09-2019. This is forced to be 0 for DSIGL_TT
                }
                HydroModule.ISDRY = HydroModule.ISDRY != 0 ? -99 : HydroModule.ISDRY;
            }

            // These settings, together with KSIG taking the layer count, apply to both solver
            // types.
            Restart.ISHOW = 1;
            HydroModule.IRVEC = 9;

            //NOTE: KSIG was removed from ascii output June 2018
            //Set to KC just incase efdc.inp is used from old file
            HydroModule.KSIG = Grid.KC;
        }

        /// <summary>
        /// Searches the group lists in a fixed order (level, flow, withdrawal/return, structure,
        /// jet/plume) for a cell at the given column and row. It returns the first hit whose type
        /// matches its list, so a cell found in several lists is reported from the earliest one.
        /// When nothing matches, the value from the last lookup made is returned; if every list is
        /// empty, that value is null.
        /// </summary>
        public BoundaryCell FindBCCell(Cell cell)
        {
            int i = cell.Col;
            int j = cell.Row;

            BoundaryCell bcCell = null;

            foreach (BoundaryGroup list in BcGroupLevel)
            {
                bcCell = list.FindBcCell(i, j);
                if (bcCell is BcLevelCell) return bcCell;
            }

            foreach (BoundaryGroup list in BcGroupFlow)
            {
                bcCell = list.FindBcCell(i, j);
                if (bcCell is BcFlowCell) return bcCell;
            }

            foreach (BoundaryGroup list in BcGroupWR)
            {
                bcCell = list.FindBcCell(i, j);
                if (bcCell is BcWRCell) return bcCell;
            }

            foreach (BoundaryGroup list in BcGroupStruct)
            {
                bcCell = list.FindBcCell(i, j);
                if (bcCell is BcStructCell) return bcCell;
            }

            foreach (BoundaryGroup list in BcGroupJet)
            {
                bcCell = list.FindBcCell(i, j);
                if (bcCell is BcJetPlumeCell) return bcCell;
            }

            return bcCell;
        }

        /// <summary>
        /// Casts the integer to BoundaryType and picks the group list; South, East, West and North
        /// all search the level groups. Returns the first group whose ID equals Id. Returns null
        /// when no ID matches or the type is not one of the listed kinds.
        /// </summary>
        public BoundaryGroup FindBCGroup(int iBCType, int Id)
        {
            BoundaryType BCType = (BoundaryType)iBCType;
            if (BCType == BoundaryType.South ||
                BCType == BoundaryType.East ||
                BCType == BoundaryType.West ||
                BCType == BoundaryType.North)
            {
                foreach (BoundaryGroup grp in BcGroupLevel)
                {
                    if (grp.ID == Id) return grp;
                }
            }
            else if (BCType == BoundaryType.Flow)
            {
                foreach (BoundaryGroup grp in BcGroupFlow)
                {
                    if (grp.ID == Id) return grp;
                }
            }
            else if (BCType == BoundaryType.WR)
            {
                foreach (BoundaryGroup grp in BcGroupWR)
                {
                    if (grp.ID == Id) return grp;
                }
            }
            else if (BCType == BoundaryType.Struct)
            {
                foreach (BoundaryGroup grp in BcGroupStruct)
                {
                    if (grp.ID == Id) return grp;
                }
            }
            else if (BCType == BoundaryType.JetPlume)
            {
                foreach (BoundaryGroup grp in BcGroupJet)
                {
                    if (grp.ID == Id) return grp;
                }
            }

            return null;
        }

        /// <summary>
        /// Closes every Form held in m_objects and leaves other entries alone. Then it aborts
        /// ModelThread if one exists.
        /// </summary>
        public void Close()
        {
            foreach (var o in m_objects)
            {
                if (o is Form)
                    ((Form)o).Close();
            }

            if (ModelThread != null)
                ModelThread.Abort();
        }

        /// <summary>
        /// Only raises the ThreadCancelled flag; it does not stop any thread itself.
        /// </summary>
        public void Cancel()
        {
            ThreadCancelled = true;
        }

        /// <summary>
        /// If efdc.inp is absent from the folder, prints a message and returns with the model
        /// unchanged. Otherwise it times LoadFromFiles with the watch field and fills in latitude
        /// and longitude when needed. When diag counted any errors, it shows them in a dialog.
        /// </summary>
        public void LoadASCII(string folder, IODiagnostic diag, BackgroundWorker worker, DoWorkEventArgs e, bool QACheck)
        {
            if (diag != null)
                diag.WorkPath = folder;
            string efdc_path = Path.Combine(folder, "efdc.inp");
            if (!File.Exists(efdc_path)) {
                Console.WriteLine("The model does not exist in " + folder);
                return;
            }

            watch.Start(); //read in program options
            LoadFromFiles(diag, QACheck); //Loads ASCII files and adds models 
            watch.Stop();
            Console.WriteLine($"Execution Time: {watch.ElapsedMilliseconds} ms");

            // A Latitude of exactly 0 is treated as not set. When a UTM zone is also given,
            // UpdateModelLatLon is called to fill in the coordinates.
            if (Latitude == 0 && UTMZ != 0)
                UpdateModelLatLon();

            if (diag != null && diag.ErrorCount>0) {
                DialogService.Show("There are errors when loading model input.\nThese should be resolved before runing the model:\n\n" + diag.Errors, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// diag must not be null here, because its WorkPath is set directly. The output format
        /// defaults to EEMS10.
        /// </summary>
        public void SaveASCII(string folder, IODiagnostic diag, BackgroundWorker worker, DoWorkEventArgs e, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            diag.WorkPath = folder;
            SaveToFiles(diag, fileFormat);
        }

        /// <summary>
        /// CheckFields goes first so the data flags are settled before the pointer and sediment
        /// checks, and UpdateNCSER goes last. The warning and error results from CheckCellPointers
        /// are held in local variables.
        /// </summary>
        public static void ChecksQAQC(Model model)
        {
            CheckFields(model); //enables entry HasData flags

            CheckEFDCDataResult CheckWarnings = CheckEFDCDataResult.OK, CheckErrors = CheckEFDCDataResult.OK;

            model.CheckCellPointers(ref CheckWarnings, ref CheckErrors);
            model.CheckSedimentTransport();
            model.UpdateNCSER();
        }

        /// <summary>
        /// Copies the series list counts into NPSER and the NCSER slots, counting a null list as 0.
        /// Each NCSER slot is written only when its process is on or its list already has entries.
        /// For example, salinity off with three SSER series still sets NCSER[1] to 3, while
        /// salinity off with no series leaves NCSER[1] as it was.
        /// </summary>
        public void UpdateNCSER()
        {
            //Hydro - NPSER
            NPSER = PSER?.Count ?? 0;

            //TRANS - NCSER
            if (IsSalinityOn || (SSER?.Count > 0)) NCSER[1] = SSER?.Count ?? 0;
            // Temperature series are also counted when ISTRAN[5] is positive, even with
            // temperature itself off.
            if (IsTemperatureOn || ISTRAN[5] > 0 || (TSER?.Count > 0)) NCSER[2] = TSER?.Count ?? 0;

            //ISTRAN = 3 - DSER[1..NDYE] - DYE (tracer)
            if (IsDyeOn || (DSER?.Count > 0)) NCSER[3] = DSER?.Count ?? 0;

            if (IsToxicsOn || (TXSER?.Count > 0)) NCSER[5] = TXSER?.Count ?? 0;


            //ISTRAN = 6 - SDSER[1..NSCM][#COLUMN 0 + NS + 1..NS + NB + 1]- COHESIVE
            if (IsCohesiveOn || (SDSER?.Count>0)) NCSER[6] = SDSER?.Count ?? 0;

            //ISTRAN = 7 - SNSER[1..NSNM][@COLUMN 0 + NX + NB + NS + NB + 1..DIMENSION NX + NB + NS + NB + NX + NB + 1]- NONCOHESIVE
            if (IsNoncohesiveOn || (SNSER?.Count > 0)) NCSER[7] = SNSER?.Count ?? 0;

            //ISTRAN = 8 - CWQSR[1..NWQV - 1][1..KC]- ALGAE+SOD+MACROALGAE
            if (IsWaterQualityOn || (WQModule?.CWQSR?.Count > 0)
                || (WQModule?.PSLSR?.Count > 0))
            {
                // Each of the NWQV water quality variables gets the same count, the size of CWQSR.
                // NPSTMSR takes the size of PSLSR.
                WaterQualityModule wqModule = WQModule;
                NCSER[8] = wqModule.CWQSR?.Count ?? 0;
                for (int i = 0; i < wqModule.NWQV; i++)
                    wqModule.NWQCSR[i] = wqModule.CWQSR?.Count ?? 0;
                wqModule.NPSTMSR = wqModule.PSLSR?.Count ?? 0;
            }
        }

        /// <summary>
        /// Only ever clears flags: a flag is set to 0 when its data object is null and is otherwise
        /// left as it was. The ice thickness flag is cleared only while ice is on. The erosion rate
        /// flag is cleared only while sediment is on and IsSedZLJ is set.
        /// </summary>
        public static void CheckFields(Model model)
        {
            //Sets the IsDataPopulated flags for each field, used by EFDC if value = 0
            if (model.Topo == null)                     model.TopoFlag = 0;
            if (model.Roughness == null)                model.RoughnessFlag = 0;
            if (model.Vegetation == null)               model.VegetationFlag = 0;
            if (model.Seepage == null)                  model.SeepageFlag = 0;
            if (model.Wind == null)                     model.WindFlag = 0;
            if (model.Pressure == null)                 model.PressureFlag = 0;
            if (model.Rainfall == null)                 model.RainfallFlag = 0;
            if (model.Evaporation == null)              model.EvaporationFlag = 0;
            if (model.WindShelter == null)              model.WindShelterFlag = 0;
            if ((model.AtmShading == null))             model.AtmShadingFlag = 0;
            if (model.IsIceOn && model.IceThickness == null) model.IceThicknessFlag = 0;
            if (model.IsSedimentOn && model.SedimentModule.IsSedZLJ && model.SedZLJ_ERate == null) model.SedZLJ_ERateFlag = 0;
        }

        /// <summary>
        /// Links each structure cell's control to a time series or a rule set through a 1-based
        /// index. This runs only when NQCTLT and NQCTL are nonzero and at least one of NQCTLSER or
        /// NQCTRULES is nonzero. Bad indexes are only printed, and the control keeps whatever
        /// Series or Rules it already had.
        /// </summary>
        public static void CheckStructureControl(Model model)
        {
            if (model.NQCTLT > 0)
            {
                if (model.NQCTLSER > 0 || model.NQCTRULES > 0)
                {
                    if (model.NQCTL == 0)
                        return;

                    //Populates the QCTL structure
                    foreach (BoundaryGroup grp in model.BcGroupStruct)
                    {
                        foreach (BcStructCell strct in grp.Cells)
                        {
                            ControlStructure ctl = strct.Control;
                            int idx = ctl.Idx;

                            if (ctl.Type == 1)
                            {
                                // Idx is 1-based. With three series, idx 3 takes QCTLSER[2], while
                                // 0 or 4 only prints an error.
                                if (idx > 0 && idx <= model.QCTLSER.Count)
                                    ctl.Series = model.QCTLSER[idx - 1];
                                else
                                    Console.WriteLine("Error: Time-series index {0} for hydraulic structure control {1} is invalid.", idx, ctl.Name);
                            }
                            else if (ctl.Type == 2 || ctl.Type == 3)
                            {
                                if (idx > 0 && idx <= model.QCTRULES.Count)
                                {
                                    ctl.Rules = model.QCTRULES[idx - 1];
                                    for (int i = 0; i < ctl.Rules.Trigger.Count; ++i)
                                    {
                                        // CurveID values from 0 to FLOWTABLE.Count pass. Negative
                                        // or larger values are reported, but the rules stay
                                        // attached.
                                        if (ctl.Rules.Trigger[i].CurveID < 0 || ctl.Rules.Trigger[i].CurveID> model.FLOWTABLE.Count)
                                            Console.WriteLine("Error: Invalid lookup table index {0} defined in control rules for {1}.", ctl.Rules.Trigger[i].CurveID, ctl.Name);
                                    }
                                }
                                else
                                    Console.WriteLine("Error: Rule index {0} for hydraulic structure control {1} is invalid.", idx, ctl.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets CheckWarning to WARNING and prints the group name for each group with no cells. It
        /// never sets the value back to OK, so a warning from an earlier call is kept.
        /// </summary>
        public void CheckBoundaryGroupCells(List<BoundaryGroup> GroupList, ref CheckEFDCDataResult CheckWarning)
        {
            //Check for empty cell groups
            foreach (BoundaryGroup group in GroupList)
            {
                if (group.Cells.Count == 0)
                {
                    Console.WriteLine("{0} has no cells defined!  Please delete this BC group or finish defining it.", group.Name);
                    CheckWarning = CheckEFDCDataResult.WARNING;
                }
            }
        }

        //Checks the QC data in EFDC_Explorer
        public void CheckCellPointers(ref CheckEFDCDataResult CheckWarning, ref CheckEFDCDataResult CheckError)
        {
            // Every one of the five group lists is checked for empty groups before the flow groups
            // are checked for series range.
            CheckBoundaryGroupCells(BcGroupFlow, ref CheckWarning);
            CheckBoundaryGroupCells(BcGroupJet, ref CheckWarning);
            CheckBoundaryGroupCells(BcGroupLevel, ref CheckWarning);
            CheckBoundaryGroupCells(BcGroupStruct, ref CheckWarning);
            CheckBoundaryGroupCells(BcGroupWR, ref CheckWarning);

            foreach (BoundaryGroup bcGroup in BcGroupFlow)
            {
                // PrimaryId is valid from 0 to NQSER inclusive. With NQSER 4, a value of 5 is
                // reset to 0 and marked as an error, so this check changes the model data as well
                // as reporting.
                if (bcGroup.PrimaryId < 0 || bcGroup.PrimaryId > NQSER)
                {
                    Console.WriteLine("Error: Flow BC: Invalid Flow Series for: {0}. Setting the flow series to 0.", bcGroup.Name);
                    bcGroup.PrimaryId = 0;
                    CheckError = CheckEFDCDataResult.ERROR;
                }
            }
        }

        /// <summary>
        /// Returns one flag per series, true when any flow, jet/plume or level boundary cell refers
        /// to that series through ICSER for the given constituent. Series IDs are 1-based and 0
        /// means none: with three series, ICSER 2 marks index 1, and values outside 1 to 3 are
        /// ignored. Withdrawal/return and structure groups are not scanned.
        /// </summary>
        public bool[] GetUsedStationIndexes<T>(List<T> SeriesList, ConstituentType type) where T : EFDC_DataSeries
        {
            var LookupFound = new bool[SeriesList.Count];
            for (int i = 0; i < SeriesList.Count; i++) LookupFound[i] = false;

            foreach (BoundaryGroup bcGroup in BcGroupFlow)
            {
                foreach (BcFlowCell bcC in bcGroup.Cells)
                {
                    int GrpSERID = bcC.ICSER[(int)type];
                    if (GrpSERID > 0 && GrpSERID <= SeriesList.Count) LookupFound[GrpSERID - 1] = true;
                }
            }

            foreach (BoundaryGroup bcGroup in BcGroupJet)
            {
                foreach (BcJetPlumeCell bcC in bcGroup.Cells)
                {
                    int GrpSERID = bcC.ICSER[(int)type];
                    if (GrpSERID > 0 && GrpSERID <= SeriesList.Count) LookupFound[GrpSERID - 1] = true;
                }
            }

            foreach (BoundaryGroup bcGroup in BcGroupLevel)
            {
                foreach (BcLevelCell bcC in bcGroup.Cells)
                {
                    int GrpSERID = bcC.ICSER[(int)type];
                    if (GrpSERID > 0 && GrpSERID <= SeriesList.Count) LookupFound[GrpSERID - 1] = true;
                }
            }

            return LookupFound;
        }

        /// <summary>
        /// Checks only the series that boundary cells refer to. The reference scan is chosen from
        /// the type of the first series, and series no cell refers to are skipped. Each referenced
        /// series must have at least two rows covering Timing.TBEGIN to Timing.TEND. Returns ERROR
        /// if any referenced series fails, otherwise OK, and prints one message per failure.
        /// </summary>
        public CheckEFDCDataResult CheckValidSeries<T>(List<T> SeriesList, bool CheckAllTimeSeries = false) where T : EFDC_DataSeries
        {
            if (SeriesList?.Count == 0) return CheckEFDCDataResult.OK;

            bool[] LookupFound = new bool[SeriesList.Count];
            for (int i = 0; i < SeriesList.Count; i++) LookupFound[i] = false;

            string ModuleName = string.Empty;
            if (SeriesList.Count == 0)
                return CheckEFDCDataResult.ERROR;

            // For constituent types, the used flags come from the model's own list for that
            // constituent (SSER, TSER and so on) through GetUsedStationIndexes. They stay all
            // false when that process is off, so nothing is checked. Flow and level instead read
            // the single IQSERQ and NPSER[0] pointers.
            switch (SeriesList[0].Type)
            {
                case DataSeriesType.Flow:
                    ModuleName = "Flow";
                    foreach (BoundaryGroup bcGroup in BcGroupFlow)
                    {
                        foreach (BcFlowCell bcC in bcGroup.Cells)
                        {
                            // A pointer counts only if it is positive and within both NQSER and
                            // the flag array. For example, IQSERQ 3 with NQSER 2 is ignored.
                            if (bcC.IQSERQ > 0 && bcC.IQSERQ <= NQSER && bcC.IQSERQ <= LookupFound.Length)
                                LookupFound[bcC.IQSERQ - 1] = true;
                        }
                    }
                    break;
                case DataSeriesType.Level:
                    foreach (BoundaryGroup bcGroup in BcGroupLevel)
                    {
                        foreach (BcLevelCell bcC in bcGroup.Cells)
                        {
                            if (bcC.NPSER[0] > 0 && bcC.NPSER[0] <= NPSER && bcC.NPSER[0] <= LookupFound.Length) 
                                LookupFound[bcC.NPSER[0] - 1] = true;
                        }
                    }
                    ModuleName = "Pressure";
                    break;
                case DataSeriesType.Salinity:
                    if (IsSalinityOn)
                    {
                        LookupFound = GetUsedStationIndexes(SSER, ConstituentType.Salinity);
                        ModuleName = "Salinity";
                    }
                    break;
                case DataSeriesType.Temp:
                    if (IsTemperatureOn)
                    {
                        LookupFound = GetUsedStationIndexes(TSER, ConstituentType.Temperature);
                        ModuleName = "Temperature";
                    }
                    break;
                case DataSeriesType.Dye:
                    if (IsDyeOn)
                    {
                        LookupFound = GetUsedStationIndexes(DSER, ConstituentType.Dye);
                        ModuleName = "Dye";
                    }
                    break;
                case DataSeriesType.Toxics:
                    if (IsToxicsOn)
                    {
                        LookupFound = GetUsedStationIndexes(TXSER, ConstituentType.Toxic);
                        ModuleName = "Contaminant";
                    }
                    break;
                case DataSeriesType.ToxDry:
                    if (IsToxicsOn)
                    {
                        LookupFound = GetUsedStationIndexes(TXDRY, ConstituentType.Toxic);
                        ModuleName = "Contaminant Dry Deposition";
                    }
                    break;
                case DataSeriesType.ToxWet:
                    if (IsToxicsOn)
                    {
                        LookupFound = GetUsedStationIndexes(TXWET, ConstituentType.Toxic);
                        ModuleName = "Contaminant Wet Deposition";
                    }
                    break;
                case DataSeriesType.Cohesive:
                    if (IsCohesiveOn)
                    {
                        LookupFound = GetUsedStationIndexes(SDSER, ConstituentType.Cohesive);
                        ModuleName = "Cohesive";
                    }
                    break;
                case DataSeriesType.NonCohesive:
                    if (IsNoncohesiveOn)
                    {
                        LookupFound = GetUsedStationIndexes(SNSER, ConstituentType.NonCohesive);
                        ModuleName = "Non-Cohesive";
                    }
                    break;
                case DataSeriesType.WaterQuality:
                    if (IsWaterQualityOn)
                    {
                        LookupFound = GetUsedStationIndexes<WaterQualityDataSeries>(WQModule.CWQSR, ConstituentType.WQ);
                        ModuleName = "Water Quality";
                    }
                    break;
                case DataSeriesType.Atmospheric:
                    // Atmospheric series have no reference scan; every one is marked as used and
                    // checked.
                    for (int i = 0; i < SeriesList.Count; i++) LookupFound[i] = true;
                    break;
                default:
                    ModuleName = "";
                    break;
            }

            CheckEFDCDataResult modelCheck = CheckEFDCDataResult.OK;

            // Flags are matched to series by position, so LookupFound[i] describes SeriesList[i].
            for (int i = 0; i < SeriesList.Count; i++)
            {
                EFDC_DataSeries series = (SeriesList[i] as EFDC_DataSeries);
                if (LookupFound[i])
                {
                    if (series.RowCnt > 0)
                    {
                        if (series.RowCnt < 2)
                        {
                            Console.WriteLine("Error: {0} Series {1} contains insufficient points to define a valid series.", ModuleName, series.Name);
                            modelCheck = CheckEFDCDataResult.ERROR;
                        }
                        else
                        {
                            // Coverage example: with TBEGIN 0 and TEND 10, times 0 to 5 fail the
                            // end test and times 1 to 12 fail the start test. Times 2 to 8 fail
                            // both, and both errors are printed for that one series.
                            if (series.Times[0] > Timing.TBEGIN)
                            {
                                Console.WriteLine("Error: {0} Series {1} starts after the Start of the Run", ModuleName, series.Name);
                                modelCheck = CheckEFDCDataResult.ERROR;
                            }

                            if (series.Times[series.RowCnt - 1] < Timing.TEND)
                            {
                                Console.WriteLine("Error: {0} Series {1} end before the End of the Run", ModuleName, series.Name);
                                modelCheck = CheckEFDCDataResult.ERROR;
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("Error: {0} Series {1} contains no data.  Please add data for the series or delete this series.", ModuleName, series.Name);
                        modelCheck = CheckEFDCDataResult.ERROR;
                    }
                }
            }

            return modelCheck;
        }

        /// <summary>
        /// Gathers every MPI conflict into msg rather than stopping at the first one. msg can
        /// therefore list ghost cell, groundwater, channel modifier, boundary, structure and
        /// connector problems together. Returns true only when none were found; msg keeps its
        /// heading even then.
        /// </summary>
        public bool CheckMPIRestrictions(out string msg)
        {
            msg = "EFDC+ does not support these model options with MPI: ";

            bool ok = true;

            // For each sub-check, a non-empty string is both the failure signal and the text
            // appended to msg.
            string ghosts = Grid.CheckGhostCells();
            if(!string.IsNullOrEmpty(ghosts))
            {
                msg += ghosts;
                ok= false;
            }

            if (GroundwaterModule.ISGWIE>0)
            {
                msg += "\n- Computed GW fluxes(ISGWIE > 0) are not supported.";
                ok = false;
            }

            if (ModChan.SegChan.Count>0)
            {
                msg += "\n- Channel Modifiers are not supported.";
                ok = false;
            }

            string result = CheckFlowBoundaries(BcGroupFlow, "Flow");
            if (!string.IsNullOrEmpty(result))
            {
                msg += result;
                ok = false;
            }

            result = CheckStructures(BcGroupWR, "Withdrawal/Return");
            if (!string.IsNullOrEmpty(result))
            {
                msg += result;
                ok = false;
            }

            result = CheckHydraulicStuctures();
            if (!string.IsNullOrEmpty(result))
            {
                msg += result;
                ok = false;
            }

            result = CheckCellConnectors<NorthSouthConnector>(Grid.NS, "North-South");
            if (!string.IsNullOrEmpty(result))
            {
                msg += result;
                ok = false;
            }

            result = CheckCellConnectors<EastWestConnector>(Grid.EW, "East-West");
            if (!string.IsNullOrEmpty(result))
            {
                msg += result;
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Returns the first problem found as a message, or an empty string if there is none. A
        /// problem is a structure cell with no first grid cell, two ends lying in different
        /// domains, or a low chord bridge with NQCTYP 3 or 4. The domain test runs only when both
        /// ends resolve, so a structure with no second cell passes it.
        /// </summary>
        private string CheckHydraulicStuctures()
        {
            string type = "Hydraulic structures";
            foreach (BoundaryGroup grp in BcGroupStruct)
            {
                foreach (BcStructCell cell in grp.Cells)
                {
                    var other = cell.GetGridCell(0);
                    if (other == null)
                        return string.Format("Invalid {0} cell ({1})", type.ToLower(), cell.Address(0));

                    var other2 = cell.GetGridCell(1);

                    if (other != null && other2 != null && other.Domain != other2.Domain)
                        return string.Format("\n- {0} across sub-domains are not supported: {1}.", type, grp.Name);

                    if (cell.NQCTYP == 3 || cell.NQCTYP == 4)
                        return "\n- Hydraulic structures with Low Chord bridge (NQCTYP = 3 or 4) are not supported: " + grp.Name;

                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs the same first-problem scan over any group list: a missing first grid cell, or ends
        /// in different domains, ends the search with a message. type appears lower-cased in the
        /// invalid-cell message and as given in the domain message.
        /// </summary>
        private string CheckStructures(List<BoundaryGroup> group, string type)
        {
            foreach (BoundaryGroup grp in group)
            {
                foreach (BoundaryCell cell in grp.Cells)
                {
                    var other = cell.GetGridCell(0);
                    if (other == null)
                        return string.Format("\n- Invalid {0} boundary cell ({1}).", type.ToLower(), cell.Address(0));

                    var other2 = cell.GetGridCell(1);

                    if (other != null && other2 != null && other.Domain != other2.Domain)
                        return string.Format("\n- {0} structures across sub-domains are not supported: {1}.", type, grp.Name);
                }
            }
            return string.Empty;
        }
    }
}
