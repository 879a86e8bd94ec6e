/*
 * Loads the optional model components from a project folder and writes the whole model back out as
 * input files. Each ReadInput method handles one component. It creates the component's module when
 * absent, has it parse its files, reports the consumed file names through MoveForward and, where a
 * series count was read earlier, resets that count to the number of series actually loaded.
 * SaveToFiles first copies unchanged inputs from originalFolder into the target folder and
 * refreshes the series counts from the in-memory lists. It then writes efdc.inp and the grid,
 * followed by each component whose switch or count marks it active, advancing the diagnostic's
 * progress after most steps. CheckOutput and the GetTimes overloads serve the results side: they
 * rebuild parameters after output is scanned and find output times and time indices per parameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Text.Json.Serialization;
using Constants;
using Constants.EfdcLinkage;
using Constants.Enums;
using EVRALIX.Common.Properties;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Utilities;
using EVRALIX.Common.Utilities.Extensions;
using EVRALIX.CoreService.Networking;
using EVRALIX.Data.Template;
using EVRALIX.EE.Utilities;
using EVRALIX.EE.Utilities.Extensions;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Data.Results.CalibData;
using EVRALIX.EFDC.FileIO;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Managers;
using EVRALIX.EFDC.MHK_Constructs;
using EVRALIX.EFDC.Modules.Wind;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDCIO.Constants;
using EVRALIX.EFDC.RemoteManagement;
using EVRALIX.EFDC.Results;
using Globals = EVRALIX.Common.SystemHelpers.Globals;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC;

public partial class Model : IDisposable
{
    #region Read input file and companion grid and structure to c# variables

    public void ReadInputTemperature(string folder, string msg, IODiagnostic diag)
    {
        // An existing module is reused so repeated reads keep the same instance; only a missing
        // one is created and bound to this model.
        TempModule ??= new TemperatureModule(this);
        TempModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "temp.inp");
            
        // NCSER[2] is passed in as the expected series count, but the list that ends up in TSER is
        // what the model keeps.
        TransportData.ReadFromFile(TSER, DataSeriesType.Temp, Grid.KC, folder, diag, NCSER[2]);
            
        // The loaded list wins over the earlier count. If the count said 3 but TSER holds 2
        // series, NCSER[2] becomes 2 and a warning is printed, so later writers see matching
        // numbers.
        if (NCSER[2] != TSER.Count)
        {
            NCSER[2] = TSER.Count;
            Console.WriteLine(
                "Warning!  NCSER2 entered on Card 22 does not match number of series in TSER.  Resetting to TSER: {0}", 
                NCSER[2]);
        }

        MoveForward(diag, "tser.inp");
    }

    public void ReadInputIce(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = "Reading Ice Data...";
        IceModule.ReadFromFiles(this, folder, diag);

        MoveForward(diag, "iser.inp", "icecover.inp", "icemap.inp", "istat.inp", "ice.inp");

        // The thickness field is optional and read only for a positive flag; its path is built
        // from WorkPath, not from the folder argument.
        if (IceThicknessFlag > 0)
        {
            var thickPath = Path.Combine(WorkPath, "icefld");
            // An existing field object is kept and simply re-read; otherwise one is built from the
            // flag and path.
            IceThickness ??= new Fields.EfdcField(this, FieldDataType.Ice, IceThicknessFlag, thickPath);
            IceThickness.ReadFromFile();
        }
    }

    public void ReadInputDye(string folder, string msg, IODiagnostic diag)
    {
        // Arrays are resized before reading so they match the dye count that both the module
        // reader and the DSER read below rely on.
        DyeModule.ResizeDyeArrays();

        DyeModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "dye.inp");

        // With NCSER[3] at zero no series file is read, and the check below then sets the count to
        // whatever DSER already holds.
        if (NCSER[3] > 0)
        {
            BCSeriesData.ReadFromFile(DSER, DataSeriesType.Dye, Grid.KC, m_NDYE, folder, diag, NCSER[3]);
        }

        // Same reconciliation as for temperature: the number of series in DSER replaces the count
        // given earlier, with a console warning.
        if (NCSER[3] != DSER.Count)
        {
            NCSER[3] = DSER.Count;
            Console.WriteLine(
                "Warning!  NCSER3 entered on Card 22 does not match number of series in DSER.  Resetting to DSER: {0}", 
                NCSER[3]);
        }

        MoveForward(diag, "dser.inp");
    }

    public void ReadInputShellfish(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = msg + "sfl.inp";
        SFLModule ??= new ShellfishModule(this);
        SFLModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "sfl.inp");
    }

    public void ReadInputZooplankton(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = "Reading Zooplankton";
        ZoopModule ??= new ZooplanktonModule(this);
        ZoopModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "zoop.inp");
    }

    public void ReadInputSediments(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = "Sediment Files Section";
        SedimentModule.ReadFromFiles(this, folder, diag);
        // The erosion-rate field object is created only when the ZLJ option is on and its flag is
        // positive; an existing object is kept, and its path is built under WorkPath.
        if (SedimentModule.IsSedZLJ && SedZLJ_ERateFlag > 0)
        {
            var erPath = Path.Combine(WorkPath, "sedzljfld");
            SedZLJ_ERate ??= new EfdcField(this, FieldDataType.SedZLJ, SedZLJ_ERateFlag, erPath);
        }

        diag.Text = "End Sediment Files Section";
    }

    public void ReadInputToxics(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = "Chemical Fate and Transport Section";
        // The module reads the chemical files itself; the names listed afterwards are only
        // reported to the diagnostic as consumed.
        ToxicModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "txser.inp", "toxb.inp", "txdry.inp", "txwet.inp");
        diag.Text = "End Chemical Fate and Transport Section";
    }

    public void ReadInputWaterQuality(string folder, string msg, IODiagnostic diag)
    {
        diag.Text = "Water Quality Section";
        // The water quality module reads its own set of files; the three names after it are
        // reported as consumed once it returns.
        WQModule.ReadFromFiles(this, folder, diag);
        MoveForward(diag, "wq3dsd.inp", "wq3dwc.inp", "wqrpem.inp");

        diag.Text = "End Water Quality Section";
    }

    public void ReadInputWaves(string folder, string msg, IODiagnostic diag)
    {
        // The module is created before the empty-folder check, so SaveToFiles finds a WaveModule
        // even when no wave file is read.
        WaveModule = WaveModule ?? new WaveModule(this);
        if (string.IsNullOrEmpty(folder))
            return;
        
        if (ISWAVE > 0)
        {
            // The first three branches cover ISWAVE 1 and 2 for every IFWAVE value, so the last
            // branch is reached only when ISWAVE is above 2.
            if (ISWAVE == 1 && WaveModule.IFWAVE != 1)
            {
                // Without the new-format flag, wavebl.inp is read, followed by the numbered wave
                // files when IFWAVE is 0.
                if (!WaveModule.bWaveNewF)
                {
                    WaveModule.ReadWaveBL(Path.Combine(folder, "wavebl.inp"),diag);
                    MoveForward(diag, "wavebl.inp");
                    if (WaveModule.IFWAVE == 0)
                    {
                        var numWaveFiles = 0;
                        var wavfile = "";
                        // Files are probed as WV001.INP, WV002.INP and so on, stopping at the
                        // first missing number, so files after a gap are never read. The 000
                        // format pads to three digits, and numbers past 999 give four-digit names.
                        while (true)
                        {
                            numWaveFiles++;
                            wavfile = Path.Combine(folder, "WV" + $"{numWaveFiles:000}" + ".INP");
                            if (File.Exists(wavfile))
                                WaveModule.ReadWaveXXX(wavfile, diag);
                            else
                                break;
                        }
                    }
                }
                else
                {
                    WaveModule.ReadWaves(Path.Combine(folder, "wave.inp"), diag);
                    if (WaveModule.bWaveNewF)
                        WaveModule.ReadWaveTimes(Path.Combine(folder, "wavetime.inp"),diag);
                    else
                    {
                        // Without a times file, block start times are spread evenly from TBEGIN.
                        // With TBEGIN 0, TEND 10 and 4 blocks, Times is 0, 2.5, 5 and 7.5, so the
                        // last block starts one interval before TEND.
                        WaveModule.Times = new double[WaveModule.nBlocks];
                        WaveModule.Times[0] = Timing.TBEGIN;
                        for (var nb = 1; nb < WaveModule.nBlocks; nb++)
                            WaveModule.Times[nb] = WaveModule.Times[nb - 1] + (Timing.TEND - Timing.TBEGIN) / WaveModule.nBlocks;
                    }
                }
            }
            else if (ISWAVE == 2 && WaveModule.IFWAVE != 1)
            {
                // ISWAVE 2 skips wavebl.inp and the numbered files and goes straight to wave.inp,
                // with the same time handling as the branch above.
                WaveModule.ReadWaves(Path.Combine(folder, "wave.inp"),diag);
                if (WaveModule.bWaveNewF)
                    WaveModule.ReadWaveTimes(Path.Combine(folder, "wavetime.inp"),diag);
                else
                {
                    WaveModule.Times = new double[WaveModule.nBlocks];
                    WaveModule.Times[0] = Timing.TBEGIN;
                    for (var nb = 1; nb < WaveModule.nBlocks; nb++)
                        WaveModule.Times[nb] = WaveModule.Times[nb - 1] + (Timing.TEND - Timing.TBEGIN) / WaveModule.nBlocks;
                }
            }
            else if ((ISWAVE == 1 || ISWAVE == 2) && WaveModule.IFWAVE == 1) // this is if online SWAN is used
            {
                // In this branch wavetime.inp is read only when ISSTEAD is 0; other values read no
                // times file.
                if (WaveModule.ISSTEAD == 0)
                {
                    WaveModule.ReadWaveTimes(Path.Combine(folder, "wavetime.inp"),diag);
                    MoveForward(diag, "wavetime.inp");
                }

                // SWANGRP selects the extra input: 1 reads swan_grp.inp, 2 reads a location file
                // plus a table, and any other value reads neither.
                if (WaveModule.SWANGRP == 1)
                {
                    WaveModule.ReadSwanGroup(Path.Combine(folder, "swan_grp.inp"),diag);
                    MoveForward(diag, "swan_grp.inp");
                }
                else if (WaveModule.SWANGRP == 2)
                {
                    WaveModule.ReadSwanLocation(Path.Combine(folder, "swan_loc.inp"),diag);
                    WaveModule.ReadSwanTable(Path.Combine(folder, "swan_tbl.inp"), false, -1,diag);
                    MoveForward(diag, "swan_loc.inp", "swan_tbl.inp");
                }
            }
            else if (ISWAVE > 0)
            {
                // For ISWAVE above 2, either wavecells.inp lists the wave cells or every cell in
                // the grid is flagged.
                if (UseWaveCells)
                {
                    WaveModule.ReadWaveCells(Path.Combine(folder, "wavecells.inp"),diag);
                    MoveForward(diag, "wavecells.inp");
                }
                else if (WaveModule != null)
                {
                    foreach (var c in Grid.Cells)
                    {
                        if (c == null) continue;

                        // Null entries in Grid.Cells are skipped, and cell IDs are taken as
                        // 1-based, so cell ID 1 sets WaveCells[0].
                        WaveModule.WaveCells[c.ID - 1] = true;
                    }
                }
            }
        }
    }

    public void ReadInputGroundwater(string folder, string msg, IODiagnostic diag)
    {
        // ISGWIT picks the files: 1 reads gwater.inp, 2 reads gwmap.inp, and 3 reads both
        // gwseep.inp and gwmap.inp. gwser.inp is read for every value, including 0.
        if (ISGWIT == 1)
        {
            diag.Text = msg + "gwater.inp";
            GroundwaterModule.Read_GWATER(this, Path.Combine(folder, "gwater.inp"),diag);
            MoveForward(diag, "gwater.inp");
        }

        if (ISGWIT == 3)
        {
            diag.Text = msg + "gwseep.inp";
            GroundwaterModule.Read_GWSEEP(folder, "gwseep.inp",diag);
            MoveForward(diag, "gwseep.inp");
        }

        if (ISGWIT > 1)
        {
            diag.Text = msg + "gwmap.inp";
            GroundwaterModule.Read_GWMAP(this, Path.Combine(folder, "gwmap.inp"),diag);
            MoveForward(diag, "gwmap.inp");
        }

        diag.Text = msg + "gwser.inp";
        // Each groundwater series carries 4 values plus NDYE, NSED, NSND and NTOX more; with 1, 2,
        // 1 and 0 that is 8. The count is set first because the series read below takes it as an
        // argument.
        GroundwaterModule.LayerCnt = 4 + NDYE + NSED + NSND + NTOX;
        GroundwaterData.ReadFromFile(this, GWSER, GroundwaterModule.LayerCnt, folder, diag);
        MoveForward(diag, "gwser.inp");

        // The seepage field is read only for a positive flag. An existing field object is reused,
        // and its path is built from WorkPath.
        if (SeepageFlag > 0)
        {
            diag.Text = msg + "gwspfld";
            var seepPath = Path.Combine(WorkPath, "gwspfld");
            Seepage ??= new Fields.EfdcField(this, FieldDataType.Groundwater, SeepageFlag, seepPath);
            Seepage.ReadFromFile();
        }
    }

    public void ReadInputLPT(string folder, string msg, IODiagnostic diag)
    {
        // Drifters are read only for the non-GVC variant with a positive ISPD. The reader takes
        // the folder and the file name separately.
        if (!IsEFDC_GVC && LPTModule.ISPD > 0)
        {
            diag.Text = msg + "drifter.inp";
            LPTModule.Read_Drifter(folder, "drifter.inp");
            MoveForward(diag, "drifter.inp");
        }
    }

    #endregion

    #region Write to files
    /// <summary>
    /// Copies each list's size into its matching count so the count guards in SaveToFiles agree
    /// with the lists. A null list leaves its count as it was.
    /// </summary>
    private void UpdateSeriesCount()
    {
        if (AtmModule.ASER != null)
            NASER = AtmModule.ASER.Count;
        if (WindModule.WSER != null)
            NWSER = WindModule.WSER.Count;
        if (PSER != null)
            NPSER = PSER.Count;
        if (QCTLSER != null)
            NQCTLSER = QCTLSER.Count;
        if (QCTRULES != null)
            NQCTRULES = QCTRULES.Count;

        if (QSER != null)
            NQSER = QSER.Count;
        if (QWRSR != null)
            NQWRSR = QWRSR.Count;
        if (FLOWTABLE != null)
            NQCTLT = FLOWTABLE.Count;
    }

    /// <summary>
    /// Copies the seven named calibration-plot layout files, matched by lowercase name, from the
    /// #calib_plots subfolder of originalFolder into the same subfolder under saveFolder,
    /// overwriting existing copies. Other files there are ignored, and nothing happens when the
    /// source subfolder is missing.
    /// </summary>
    private void CopyLayoutFiles(string saveFolder)
    {
        string folder = Path.Combine(originalFolder, "#calib_plots\\");
        if (Directory.Exists(folder))
        {
            string newFolder = "";
            string partner = "";
            string[] files = Directory.GetFiles(folder, "*.*", SearchOption.TopDirectoryOnly);

            if (files != null)
            {
                foreach (var file_path in files)
                {
                    partner = Path.GetFileName(file_path).ToLower();
                    if (partner == "calts_layout.cts" ||
                        partner == "calcp_layout.ccp" ||
                        partner == "calhf_layout.chf" ||
                        partner == "calfx_layout.cfx" ||
                        partner == "calvp_layout.cvp" ||
                        partner == "calcr_layout.crl" ||
                        partner == "calcr_layout.crp")
                    {
                        // The target folder path comes from FolderEE.CheckFolder for each matching
                        // file, and the copied file keeps the lowercased name.
                        newFolder = FolderEE.CheckFolder(saveFolder, "#calib_plots\\");
                        partner = System.IO.Path.Combine(newFolder, partner);
                        File.Copy(file_path, partner, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the model as input files into diag.WorkPath. diagnostic must be an IODiagnostic, or
    /// the cast below throws InvalidCastException. WriteOption 2 or more returns before anything is
    /// written; WriteOption 0 also writes the time-series files, while 1 leaves them out.
    /// </summary>
    public void SaveToFiles(object diagnostic, InputFormat fileFormat = InputFormat.EEMS10)
    {
        if (WriteOption >= 2)
        {
            return;
        }

        // The GVC variant always writes EEMS85 format, whatever format the caller passed.
        if (IsEFDC_GVC)
        {
            fileFormat = InputFormat.EEMS85;
        }

        var diag = (IODiagnostic)diagnostic;
        var savefolder = diag.WorkPath;
        string folder = savefolder;
        string partner;
        try
        {
            // Copying runs only when a source folder is known and differs from the target, so
            // saving back into the folder the model came from copies nothing.
            if (!string.IsNullOrEmpty(originalFolder) && savefolder != originalFolder)
            {
                List<string> readOnlyFiles = new List<string>
                {
                    "qser.inp", "qwrs.inp", "pser.inp",
                    "sser.inp", "tser.inp", "dser.inp",
                    "aser.inp", "wser.inp", "sdser.inp",
                    "snser.inp", "gwser.inp", "txser.inp",
                    "txdry.inp", "txwet.inp", "wqpslc.inp",
                    "wqpsl.inp"
                };
                // Only top-level files with these extensions are copied; .out files are copied
                // only for the GVC variant.
                foreach (var file in Directory.GetFiles(originalFolder, $"*.*", SearchOption.TopDirectoryOnly)
                             .Where(s => s.ToLower().EndsWith(".inp") ||
                                         s.ToLower().EndsWith(".jnp") ||
                                         s.ToLower().EndsWith(".bin") ||
                                         s.ToLower().EndsWith(".sdf") ||
                                         s.ToLower().EndsWith(".fld") ||
                                         s.ToLower().EndsWith(".rst") ||
                                         IsEFDC_GVC && s.ToLower().EndsWith(".out")))
                {
                    partner = Path.GetFileName(file).ToLower();
                    // These files, and any name containing the listed fragments, are left out of
                    // the copy for every WriteOption.
                    if (partner == "wqpsl.inp"
                        || partner == "wqpslc.inp"
                        || partner == "kinetics.inp"
                        || partner == "macalgmp.inp"
                        || partner == "wqalgg.inp"
                        || partner == "wqsetl.inp"
                        || partner == "wqalgg.inp"
                        || partner == "wqsetl.inp"
                        || partner == "qcrules.inp"
                        || partner == "decomp.inp"
                        || partner.Contains("wqcsr")
                        || partner.Contains("cwqsr")
                        || partner.Contains("wqalgsr")
                       )
                    {
                        continue;
                    }

                    // With WriteOption other than 0, the series files in readOnlyFiles are also
                    // left out of the copy.
                    if (WriteOption != 0 && readOnlyFiles.Contains(partner))
                        continue;
                    
                    // The target path comes from substituting the target folder for the source
                    // folder text in the full path, after which the whole path is lowercased.
                    // Existing files are overwritten.
                    File.Copy(file, file.Replace(originalFolder, folder).ToLower(), true);
                }

                CopyLayoutFiles(folder);

                // When the run does not start from a restart, restart inputs the copy may have
                // brought over are deleted from the target.
                if (Restart.ISRESTI == 0)
                {
                    partner = Path.Combine(folder, "restart.inp").ToLower();
                    if (File.Exists(partner)) File.Delete(partner);

                    partner = Path.Combine(folder, "rstwd.inp").ToLower();
                    if (File.Exists(partner)) File.Delete(partner);

                    partner = Path.Combine(folder, "temp.rst").ToLower();
                    if (File.Exists(partner)) File.Delete(partner);

                    partner = Path.Combine(folder, "tempb.rst").ToLower();
                    if (File.Exists(partner)) File.Delete(partner);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure while copying is shown in a dialog, and the save still goes on with all
            // the writers below.
            DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        var inp = "";
        var templib = "";
        // The template database is looked for next to the application first, then at a relative
        // fallback path. The result is passed to the efdc.inp writer and to WQModule.
        inp = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data/EFDC.MDB");
        if (!File.Exists(inp)) inp = "../../Data/EFDC.MDB";
        
        ChecksQAQC(this);
        
        var file_path = Path.Combine(folder, "efdc.inp");
        diag.Reset(0);
        string writeDiag = "Writing ";
        // The counts must be current before efdc.inp is written and before the NASER, NWSER,
        // NQSER, NPSER and structure-count guards below are tested.
        UpdateSeriesCount();

        #region EFDC.INP
        MasterWrite.WriteToFile(this, file_path, inp, diag, fileFormat);
        diag.MoveForward(1);
        #endregion
        diag.MoveForward(4);

        #region MHK_INP    
        if (MHK != null)
        {
            // With the MHK option off, vegetation is reset and the device list replaced by an
            // empty one in memory before mhk.inp is written, so saving with the option off drops
            // the devices from the model.
            if (!IsMHKOn)
            {
                MHK.ResetVeg();
                MHK.Devices = new List<MHKDevice>();
            }

            partner = Path.Combine(folder, "mhk.inp");
            MHK.WriteToFile(partner);
        }
        #endregion

        #region GRID.INP
        Grid.WriteToFiles(this, folder, diag, fileFormat);
        #endregion

        #region WAS_INP
        // efdc.wsp is written only when ISWASP is exactly 17.
        if (HydroModule.ISWASP == 17)
        {
            diag.Text = writeDiag + "efdc.wsp";

            HydroModule.Write_WASP8(this, Path.Combine(folder, "efdc.wsp"), diag , 0.9f, 0.001f);
            diag.MoveForward(1);
        }
        #endregion

        #region VEG.INP
        if (HydroModule.ISVEG > 0)
        {
            diag.Text = writeDiag + "vege.inp";
            HydroModule.Write_VEGE(this, Path.Combine(folder, "vege.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        #region GWATER.INP
        // The groundwater writers follow the reader's ISGWIT rules, except that gwseep.inp also
        // needs at least one class.
        if (ISGWIT == 1)
        {
            diag.Text = writeDiag + "gwater.inp";
            GroundwaterModule.Write_GWATER(this, Path.Combine(folder, "gwater.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region GWSEEP.INP
        if (ISGWIT == 3 && GroundwaterModule.Classes.Count > 0)
        {
            diag.Text = writeDiag + "gwseep.inp";
            GroundwaterModule.Write_GWSEEP(this, Path.Combine(folder, "gwseep.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region GWMAP.INP

        if (ISGWIT > 1)
        {
            diag.Text = writeDiag + "gwmap.inp";
            GroundwaterModule.Write_GWMAP(this, Path.Combine(folder, "gwmap.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region SHOW.INP
        diag.Text = writeDiag + "show.inp";
        Linkage.WriteShow(folder, "show.inp", diag, fileFormat);
        diag.MoveForward(1);
        #endregion//End of SHOW.INP writing

        #region TEMPBED.INP
        // The GVC variant writes tempb.inp when ISBEDTEMI is 0. Otherwise the non-GVC variant
        // writes temb.inp when TEMTHKO is positive. The two cases use different file names.
        if (IsTemperatureOn && AtmModule != null)
        {
            if (IsEFDC_GVC && ISBEDTEMI == 0)
            {
                diag.Text = writeDiag + "tempb.inp";
                AtmModule.Write_TEMPBED(Path.Combine(folder, "tempb.inp"), diag, fileFormat);
                diag.MoveForward(1);
            }
            else if (!IsEFDC_GVC && AtmModule.TEMTHKO > 0)
            {
                diag.Text = writeDiag + "temb.inp";
                AtmModule.Write_TEMPBED(Path.Combine(folder, "temb.inp"), diag, fileFormat);
                diag.MoveForward(1);
            }
        }

        #endregion

        #region MODCHAN.INP
        if (ISCHAN > 0 && ModChan.CM_nLinks > 0)
        {
            diag.Text = writeDiag + "modchan.inp";
            ModChan.WriteMODCHAN(Path.Combine(folder, "modchan.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        #region MAPHMD.INP
        if (HydroModule.ISEVER > 0)
        {
            diag.Text = writeDiag + "maphmd.inp";
            HydroModule.Write_MAPHMD(this, Path.Combine(folder, "maphmd.inp"), diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        #region maps for AH and AV
        // A negative AHD or AVO selects a map file. Neither of these writes advances the progress
        // count.
        if (HydroModule.AHD < 0)
        {
            diag.Text = writeDiag + "ahmap.inp";
            HydroModule.Write_AHMAP(this, Path.Combine(folder, "ahmap.inp"), diag, fileFormat);
        }

        if (HydroModule.AVO < 0)
        {
            diag.Text = writeDiag + "avmap.inp";
            HydroModule.Write_AVMAP(this, Path.Combine(folder, "avmap.inp"), diag, fileFormat);
        }
        #endregion

        #region Turbulence Model GVC or EEMS
        if (HydroModule.IGOTM > 0) 
            HydroModule.Create_gotm_turbulence(folder, fileFormat);
        #endregion

        #region SALT.INC
        if (IsSalinityOn && SaltModule != null)
        {
            diag.Text = "Writing Salinity IC...";
            SaltModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region TEMP.INC
        if (IsTemperatureOn && TempModule != null)
        {
            diag.Text = "Writing Temperature IC...";
            TempModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region DYE.INC
        if (IsDyeOn)
        {
            diag.Text = "Writing Dye IC...";
            DyeModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        #region SFL TS INPUT
        if (SFLSR != null && SFLSR.Count > 0)
        {
            diag.Text = "Writing Shellfish Larvae TS...";
            SFLModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        if (IsShellfishFarmOn)
        {
            diag.Text = "Writing Shellfish files ...";
            SFLModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        if (IsZooplanktonOn)
        {
            diag.Text = "Writing Zooplankton files ...";
            ZoopModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        #region sediment INFO
        // The sediment and toxic writers advance progress by 7 steps each, which weights them more
        // heavily than single-file steps.
        if (IsSedimentOn)
        {
            diag.Text = "Writing Sediments IC ...";
            SedimentModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(7);
        }
        #endregion

        #region Time-varying boundary conditions

        // Time-series files are written only for WriteOption 0, and each one also needs a positive
        // count or a non-empty list.
        if (WriteOption == 0)
        {
            #region atm-AC and shade

            if (NASER > 0)
            {
                diag.Text = writeDiag + "aser.inp";
                AtmModule.WriteToFiles(this, folder, diag, fileFormat);
                diag.MoveForward(2);

                if (AtmModule.IsUseShade)
                {
                    diag.Text = writeDiag + "pshade.inp";
                    AtmModule.Write_ShadeMap(this, folder, "pshade.inp", diag, fileFormat);
                    diag.MoveForward(1);
                }

                // svhtfact.inp is written only together with aser.inp, and it takes no progress
                // step.
                if (AtmModule.HeatFactors)
                    AtmModule.Write_SVHTFACT(this, folder, "svhtfact.inp", diag, fileFormat);
            }

            #endregion

            #region Wind

            if (NWSER > 0)
            {
                diag.Text = writeDiag + "wser.inp";
                WindModule.WriteToFiles(this, folder, diag, fileFormat);
                diag.MoveForward(2);
            }

            #endregion

            #region Flows
            if (NQSER > 0)
            {
                diag.Text = writeDiag + "qser.inp";
                FlowData.WriteToFile(this, QSER, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            if (NQWRSR > 0)
            {
                diag.Text = writeDiag + "qwrs.inp";
                WithdrawalReturnData.WriteToFile(this, QWRSR, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            #endregion

            #region Water Surface
            if (NPSER > 0)
            {
                diag.Text = writeDiag + "pser.inp";
                WSELData.WriteToFile(this, PSER, Path.Combine(folder, "pser.inp"), diag, fileFormat);
                diag.MoveForward(1);
            }
            #endregion

            #region Groundwater
            // gwser.inp is written only when ISGWIT is 2.
            if (ISGWIT == 2)
            {
                diag.Text = writeDiag + "gwser.inp";
                GroundwaterData.WriteToFile(this, GWSER, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            #endregion

            if (SSER != null && SSER.Count > 0)
            {
                diag.Text = "Writing Salinity TS...";
                TransportData.WriteToFile(this, SSER, DataSeriesType.Salinity, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            if (TSER != null && TSER.Count > 0)
            {
                diag.Text = "Writing Temperature TS...";
                TransportData.WriteToFile(this, TSER, DataSeriesType.Temp, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            if (DSER != null && DSER.Count > 0)
            {
                diag.Text = "Writing Dye TS...";
                BCSeriesData.WriteToFile(this, DSER, DataSeriesType.Dye, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            if (SDSER != null && SDSER.Count > 0)
            {
                diag.Text = "Writing Cohesive Sediment TS...";
                BCSeriesData.WriteToFile(this, SDSER, DataSeriesType.Cohesive, folder, diag, fileFormat);
                diag.MoveForward(1);
            }

            if (SNSER != null && SNSER.Count > 0)
            {
                diag.Text = "Writing Non-cohesive Sediment TS...";
                BCSeriesData.WriteToFile(this, SNSER, DataSeriesType.NonCohesive, folder, diag, fileFormat);
                diag.MoveForward(1);
            }
        }
        #endregion

        #region CONTAMINANTS
        if (IsToxicsOn)
        {            
            diag.Text = "Writing Contaminants...";
            ToxicModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(7);
        }

        // The toxic series depend only on their lists and WriteOption 0, not on IsToxicsOn, so
        // non-empty lists are written even with toxics off.
        if (TXSER is { Count: > 0 } && WriteOption == 0)
        {
            diag.Text = "Writing Contaminant TS...";
            BCSeriesData.WriteToFile(this, TXSER, DataSeriesType.Toxics, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        if (TXDRY is { Count: > 0 } && WriteOption == 0)
        {
            diag.Text = "Writing Toxic Dry Deposition TS...";
            BCSeriesData.WriteToFile(this, TXDRY, DataSeriesType.ToxDry, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        if (TXWET is { Count: > 0 } && WriteOption == 0)
        {
            diag.Text = "Writing Toxic Wet Deposition TS...";
            BCSeriesData.WriteToFile(this, TXWET, DataSeriesType.ToxWet, folder, diag, fileFormat);
            diag.MoveForward(1);
        }
        #endregion

        #region WQ_INFO
        if (IsWaterQualityOn)
        {
            diag.Text = "Writing Water Quality...";
            // The flag passed here tells WQModule whether WriteOption is 0, tying its series
            // output to the same rule as the series above.
            WQModule.WriteToFiles(this, folder, inp, diag, WriteOption == 0, fileFormat);
            diag.MoveForward(3);
        }

        #endregion

        #region Restart

        // rstwd.inp is created only when a restart is on with RSTVer below 1000, and only if the
        // target does not already contain one; an existing file is kept.
        if (Restart.ISRESTI > 0 && Restart.RSTVer < 1000)
        {
            templib = Path.Combine(folder, "rstwd.inp");
            if (!File.Exists(templib))
            {
                diag.Text = "Writing Restart files ...";
                Restart.CreateRSTWD(this, templib, 0, 0);
            }
        }

        #endregion

        #region Harmonics

        if (NPFOR > 0)
        {
            diag.Text = "Writing Harmonics...";
            HarmonicData.WriteToFile80(this, HARSER, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region Control Structures

        // NQCTLT, NQCTLSER and NQCTRULES were refreshed by UpdateSeriesCount, so each writer runs
        // only for a non-empty list.
        if (NQCTLT > 0)
        {
            diag.Text = "Writing Hydraulic Structures...";
            HydraulicStructureData.WriteToFile(this, FLOWTABLE, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        if (NQCTLSER > 0)
        {
            diag.Text = "Writing Hydraulic Structure Control Time-Series...";
            HydraulicControlData.WriteToFile(this, QCTLSER, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        if (NQCTRULES > 0)
        {
            diag.Text = "Writing Hydraulic Structure Control Rules...";
            ControlRules.WriteQCTRULES(this, QCTRULES, folder, diag, fileFormat);
            diag.MoveForward(1);
        }

        #endregion

        #region ICE_INFO

        if (IsIceOn)
        {
            // The ice thickness field is written under the same name that ReadInputIce reads from.
            if (IceThicknessFlag > 0 && IceThickness != null)
            {
                IceThickness.WriteToFile(folder, "icefld");
            }
        }

        #endregion

        #region Sediment 

        if (IsSedimentOn)
        {
            // The erosion-rate field is written only when the ZLJ option, its flag and the field
            // object are all present.
            if (SedimentModule.IsSedZLJ && SedZLJ_ERateFlag > 0 && SedZLJ_ERate != null)
            {
                SedZLJ_ERate.WriteToFile(folder, "sedzljfld");
            }
        }

        #endregion


        if (IsIceOn)
        {
            diag.Text = "Writing Ice Data...";
            IceModule.WriteToFiles(this, folder, diag, fileFormat);
            diag.MoveForward(5);
        }

        #region Waves

        if (ISWAVE == 1 || ISWAVE == 2)
        {
            // For ISWAVE 1 or 2, wave.inp and wavetime.inp are written unless IFWAVE is 1, which
            // writes no wave files here.
            if (WaveModule.IFWAVE != 1)
            {
                diag.Text = writeDiag + "wave.inp";
                WaveModule.WriteWaves(Path.Combine(folder, "wave.inp"), diag, fileFormat);
                WaveModule.WriteWaveTimes(Path.Combine(folder, "wavetime.inp"), diag, fileFormat);
                diag.MoveForward(5);
            }
        }
        else
        {
            // For any other ISWAVE, wavecells.inp is either written or removed. File.Delete does
            // nothing when the file is absent, so a missing file is not an error.
            if (UseWaveCells)
            {
                diag.Text = writeDiag + "wavecells.inp";
                WaveModule.WriteWaveCells(Path.Combine(folder, "wavecells.inp"), diag, fileFormat);
            }
            else
            {
                File.Delete(Path.Combine(folder, "wavecells.inp"));
            }
            diag.MoveForward(5);
        }

        #endregion

        #region LINKAGE
           // Snapshot and subset files depend only on the linkage settings, not on WriteOption.
           if (Linkage.UseSnapShots)
            {
                diag.Text = writeDiag + "snapshots.inp";
                Linkage.WriteSnapshot(Path.Combine(folder, "snapshots.inp"), diag, fileFormat);
            }

            if (Linkage.HFREOUT == 1)
            {
                diag.Text = writeDiag + "subset.inp";
                Linkage.WriteSubset(Path.Combine(folder, "subset.inp"), diag, fileFormat);
            }
        #endregion

        #region LPT

        // Mirrors the drifter reader, with the extra condition that the LPT option is on.
        if (!IsEFDC_GVC && IsLPTOn  && LPTModule.ISPD > 0)
        {
            diag.Text = writeDiag + "drifter.inp";
            LPTModule.Write_Drifter(folder, "drifter.inp", fileFormat);
            diag.MoveForward(5);
        }

        #endregion

        #region EEMS 8.7 and newer added these additions

        if (PropWash != null)
        {
            PropWash.SaveToFiles(folder);
        }

        // The cyclone file is written only when there is at least one track.
        if (Cyclone != null && Cyclone.Tracks != null && Cyclone.Tracks.Count > 0)
        {
            // The cyclone file goes to the save folder.
            partner = Path.Combine(folder, "cyclones.jnp");
            Cyclone.SaveToFile(partner);
        }
        #endregion

        diag.Done();

        Console.WriteLine("Write Complete. Ready");
        // This is set only after every write above has returned, so a writer that throws leaves
        // the previous folder setting in place.
        FolderSettings.ModelFolder = folder;

    }

    #endregion

    #region Check Output and Create Parameters

    /// <summary>
    /// Reports on the console whether EE_WS.OUT exists under #output, but Results.CheckOutput runs
    /// either way. The parameter list is then rebuilt, and bed and water quality parameters are
    /// updated in that order.
    /// </summary>
    public void CheckOutput(IODiagnostic diag = null)
    {
        var resultsFolder = "#output\\";
        var file = Path.Combine(WorkPath, @$"{resultsFolder}EE_WS.OUT");
        var hasEEOut = File.Exists(file);

        if (hasEEOut)
        {
            Console.WriteLine("Reading output times for -->  " + Path.GetFileName(WorkPath));
        }
        else
        {
            Console.WriteLine("No EFDC+ model output available");
        }

        Results.CheckOutput(diag);

        #region Parameters

        Parameters.AddParameters();

        Parameters.UpdateBed();
        Parameters.UpdateWQ();

        #endregion
    }

    /// <summary>
    /// Parameters are activated before the calibration stations are rescanned, so the rescan sees
    /// the current set of quantities.
    /// </summary>
    public void ActivateQuantities()
    {
        Parameters.ActivateQuantities();
        Calibration.RescanCalibStation(this);
    }

    #endregion

    /// <summary>
    /// Falls back from ProjectTitle to RunTitle to an empty string, and is left out of JSON
    /// serialization.
    /// </summary>
    [JsonIgnore] 
    public string Title => ProjectTitle ?? RunTitle ?? string.Empty;

    /// <summary>
    /// Returns the output times for a parameter. An unknown parameter falls back to the times of
    /// Results.OutputWS. A clsOpt of 0 or more changes the parameter's class option, and a given
    /// diag replaces the parameter's Diag; both changes persist after the call.
    /// </summary>
    public double[] GetTimes(Parameters parId, bool forced = false, IODiagnostic diag = null, int clsOpt = -1)
    {
        var parameter = GetParameter(parId);
        if (parameter == null)
            return Results.GetTimes(Results.OutputWS, forced, diag);

        if (clsOpt >= 0)
            parameter.SetClassOption(clsOpt);

        if (diag != null)
            parameter.Diag = diag;

        return parameter.GetTimes(forced);
    }

    /// <summary>
    /// Like the overload above, but also finds the index of time in the returned array. timeIdx
    /// stays 0 when there are no times or time is NaN.
    /// </summary>
    public double[] GetTimes(Parameters parId, double time, out int timeIdx, bool forced = false, IODiagnostic diag = null, int clsOpt = -1)
    {
        timeIdx = 0;
        var times = GetTimes(parId, forced, diag, clsOpt);
        var tolerance = Manager.TimeArray.Tolerance;
        if (times != null && times.Length > 1)
        {
            // The tolerance is capped at half the spacing of the first two times so a lookup
            // cannot match a neighbouring step. With times 0 and 0.5 and a manager tolerance of 1,
            // the cap gives 0.25.
            var halfStep = (times[1] - times[0]) / 2;
            if (tolerance > halfStep)
                tolerance = halfStep;
        }

        // time is cast to float only for the NaN test, and the full double value goes to FindTime.
        if (times != null && !float.IsNaN((float)time))
            timeIdx = Results.FindTime(times, time, tolerance);

        return times;
    }
}
