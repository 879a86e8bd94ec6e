using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using PelriRio;
using Sentry;

// Only the WinForms part of this is Windows only
#pragma warning disable CA1416

namespace EVRALIX.EE;

public partial class frmRun : Form
{
    /// <summary>
    /// Default is a wildcard pattern, not a path. SetEFDCPlusFileName and ShowValues treat this
    /// exact text as "no executable chosen yet". The stored "EFDC.EXE" setting replaces it when
    /// present.
    /// </summary>
    public static string EFDC_EXE = @"efdc*.exe";

    /// <summary>
    /// A full path is used as given when the batch script is built. A bare file name, such as this
    /// default, is looked up in the folder of the EFDC+ executable.
    /// </summary>
    public static string INTEL_MPI_EXE = @"mpiexec.exe";
    private Model m_model;
    private Act_License m_lic;
    private readonly List<Host> m_nodes = new List<Host>();
    private Decomposition m_decomp;
    private int numDomains = 1;

    public static int numOutputLines;

    private EventHandler OnRefreshData;

    public Form parent;

    private TextWriter originalConsoleOut;
    private int m_SkipRun;

    public event EventHandler OnExited;

    public frmRun(Model model, EventHandler OnRefreshEventHandler, Act_License lic)
    {
        InitializeComponent();
        originalConsoleOut = Console.Out;
        m_model = model;
        // The decomposition is created before it is read, so m_decomp is only null if UpdateDecomp
        // leaves it null.
        if (m_model.Grid.Decomp == null)
        {
            m_model.Grid.UpdateDecomp(null);
        }

        m_decomp = m_model.Grid.Decomp;
        m_lic = lic;
        OnRefreshData = OnRefreshEventHandler;
        SetEFDCPlusFileName();
        // Threads per domain are restored from the last run. GVC models are forced to one thread
        // and the core options are locked.
        nudOMP.Value = CommonLib.GetSetting("EFDC.OMPThreads", 1);
        if (m_model.IsEFDC_GVC)
        {
            grbCores.Enabled = false;
            nudOMP.Value = 1;
        }

        INTEL_MPI_EXE = CommonLib.GetSetting("INTEL_MPI", INTEL_MPI_EXE);
    }

    public bool IsAutoCalib => chkAutoGen.Checked;

    public bool IsDecomp => chkUseMPI.Checked;

    /// <summary>
    /// The stored executable path is kept if it still exists. Otherwise the first *.exe in the
    /// application folder whose full path contains "EFDCPlus" is chosen and saved. If none matches,
    /// EFDC_EXE keeps the stale setting value.
    /// </summary>
    private void SetEFDCPlusFileName()
    {
        EFDC_EXE = CommonLib.GetSetting("EFDC.EXE", EFDC_EXE);
        if (!File.Exists(EFDC_EXE))
        {
            // Get default EFDC executable name
            var files = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath), "*.exe");
            foreach (var file in files)
                if (file.Contains("EFDCPlus"))
                {
                    EFDC_EXE = file;
                    CommonLib.SaveSetting("EFDC.EXE", EFDC_EXE);
                    break;
                }
        }
    }

    /// <summary>
    ///     Display data on form
    /// </summary>
    private void ShowValues()
    {
        BindDisplayParams();
        if (m_model.WorkPath != null)
        {
            // The overwrite box appears only when a previous run left EE_WS.OUT. btnRun_Click
            // refuses to start while that file exists unless the box is checked.
            if (File.Exists(Path.Combine(m_model.WorkPath, "#output\\EE_WS.OUT")))
            {
                chkOverwrite.Visible = true;
                chkOverwrite.ForeColor = Color.Red;
            }
            else
            {
                chkOverwrite.Visible = false;
            }
        }

        // ISINWV 2 means the EE arrays linkage is on; ISINWV 1 is read below as the negative
        // depth/Courant switch.
        chkEEArrays.Checked = m_model.HydroModule.ISINWV == 2;
        Text = "EFDC+ Run Options for  [ " + m_model.RunID + " ]";
        txtRunTitle.Text = m_model.RunTitle;
        txtProjectTitle.Text = m_model.ProjectTitle;
        var exeFile = EFDC_EXE;
        // With no executable chosen yet, the first *EFDCPlus*.exe beside the assembly is shown.
        // This is for display only; EFDC_EXE itself is not changed here.
        if (exeFile == "efdc*.exe")
        {
            var basepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var dInfo = new DirectoryInfo(basepath);
            var files = dInfo.GetFiles("*EFDCPlus*.exe");
            if (files.Length > 0)
            {
                exeFile = Path.Combine(basepath, files[0].ToString());
            }
        }

        txtExecutable.Text = Path.GetFileName(exeFile);

        txtShowI.Text = m_model.ICShow.ToString();
        txtShowJ.Text = m_model.JCShow.ToString();
        var c = m_model.Grid.Cell(
            Utilities.ParseInt(txtShowI.Text, 0),
            Utilities.ParseInt(txtShowJ.Text, 0));
        if (c != null)
        {
            txtShowL.Text = (c.ID + 1).ToString();
        }

        txtInterval.Text = m_model.ISHPRT.ToString();
        txtFreq.Text = m_model.Linkage.Linkage_Minutes.ToString("g6");
        // timing
        txtTBEGIN.Text = m_model.Timing.TBEGIN.ToString();
        // TREF is stored in seconds and edited in hours, for example 86400 s shows as 24.
        // RunEFDCPlus multiplies by 3600 to convert back.
        txtTREF.Text = $"{m_model.Timing.TREF / 3600d}";
        txtNTC.Text = m_model.Timing.NTC.ToString();
        // A step count near zero is shown raw so TREF is never divided by it. Otherwise the time
        // step is TREF / NTSPTC, for example 86400 / 8640 = 10.00000 s.
        if (m_model.Timing.NTSPTC < 0.00001)
        {
            txtTimeStep.Text = m_model.Timing.NTSPTC.ToString();
        }
        else
        {
            txtTimeStep.Text = $"{(float)m_model.Timing.TREF / m_model.Timing.NTSPTC:F5}";
        }

        txtDTSSFAC.Text = m_model.Timing.DTSSFAC.ToString();
        txtRampupLoop.Text = m_model.Timing.NRAMPUP.ToString();
        txtDTSSDHDT.Text = m_model.Timing.DTSSDHDT.ToString();
        txtGrowthStep.Text = m_model.Timing.NUPSTEP.ToString();
        txtMaxStep.Text = m_model.Timing.DTMAX.ToString();
        txtThreshold.Text = m_model.Timing.VARYTHRESH.ToString();
        txtVaryInc.Text = m_model.Timing.VARYINC.ToString();
        // Both dynamic step groups share one spot on the tab, and only the one matching IS2TIM is
        // shown.
        grbDynamic3TL.Location = grbDynamic2TL.Location;
        if (m_model.HydroModule.IS2TIM > 0)
        {
            grbDynamic2TL.Visible = true; // two time level
            grbDynamic3TL.Visible = false; // three time level (predictor/corrector)
        }
        else
        {
            grbDynamic2TL.Visible = false; // two time level
            grbDynamic3TL.Visible = true; // three time level (predictor/corrector)
        }

        //diagnostics
        chkEnableDiagnostics.Checked = m_model.Restart.ISMMC < 0;
        ChkWriteLog.Checked = m_model.Restart.ISLOG >= 1;
        ChkNegativeDepthCourant.Checked = m_model.Restart.ISNEGH > 0 || m_model.HydroModule.ISINWV == 1;
        ChkBalance.Checked = m_model.Restart.ISBAL == 1;
        txtSteps.Text = m_model.Timing.NTSMMT.ToString();
        chkAllTimeSeriesForTiming.Checked = m_model.CheckAllTimeSeriesForTiming;
        // QA check
        tpEFDCRun.TabPages.Remove(tbQACheck);
        // Cbx Parameter
        var t_iType = 0;
        // NSTYPE above 100 packs group*100 + class. There is no 4xx group, so groups 5..8 shift
        // down one to reach display indexes 4..7. For example 503 gives 4 (Chemical Fate and
        // Transport) and 301 gives 3 (Dye).
        if (m_model.NSTYPE > 100)
        {
            t_iType = m_model.NSTYPE / 100 > 4
                ? m_model.NSTYPE / 100 - 1
                : m_model.NSTYPE / 100;
        }
        else
        {
            t_iType = m_model.NSTYPE;
        }

        // An index outside 0..7 yields an empty string, which leaves no parameter selected.
        cbxParam.Text = GetDisplayParamValue(t_iType);
        // Auto Gen
        BindCbxClass();
        chkAutoGen.Checked = m_model.isAutoGen;

        // Decomposition options
        var t_bCalcIndex = false;
        if (Act_License.PMCBypass)
        {
            t_bCalcIndex = true;
        }

        btnMPI.Visible = t_bCalcIndex;

        // sub-domain decomposition setting files
        var fspec = Path.Combine(m_model.WorkPath, "decomp.jnp");
        // decomp.jnp is preferred; decomp.inp is only the fallback when no .jnp exists.
        if (!File.Exists(fspec))
        {
            fspec = Path.Combine(m_model.WorkPath, "decomp.inp");
        }

        // Counts and upper limits are taken from disk only when the file loads. Otherwise the
        // designer defaults apply and numDomains stays 1.
        if (File.Exists(fspec) && m_decomp != null && m_decomp != null && m_decomp.LoadJSON(fspec))
        {
            numDomains = m_decomp.NH * m_decomp.NV;
            nudDomains.Value = numDomains;
            nudNX.Value = m_decomp.NH;
            nudNY.Value = m_decomp.NV;
            txtSubI.Text = m_decomp.WidthList;
            txtSubJ.Text = m_decomp.HeightList;
            nudDomains.Maximum = Math.Max(1, m_model.Grid.LC / 4);
            nudNX.Maximum = Math.Max(1, m_model.Grid.IC / 2);
            nudNY.Maximum = Math.Max(1, m_model.Grid.JC / 2);
        }

        // 02/04/2019
        var t_nCores = (int)((decimal)numDomains * nudOMP.Value);
        txtCores.Text = t_nCores.ToString();
        // EE521 EE518 - keeping this information as useful hardware info
        txtMaxOMP.Text = $"{HardwareInfo.Instance.LogicalCoreCount}";
        txtPhysicalCores.Text = $"{HardwareInfo.Instance.PhysicalCoreCount}";

        // 01/14/2020 issue with more than Eight Physical Cores so reduce snagging
        var t_bB = !IsDecomp;
        txtKMP_Offset.Visible = t_bB;
        lblKMP_Offset.Visible = t_bB;
        // Setting this last may fire chkUseMPI_CheckedChanged, which resizes the form by the MPI
        // group height. It fires only when the value actually changes from the designer default of
        // checked.
        chkUseMPI.Checked = numDomains > 1;
    }

    /// <summary>
    /// Copies the UI values into the decomposition object without checking them; GetDecomp does the
    /// validation.
    /// </summary>
    private void GetDecompValues()
    {
        if (m_decomp != null)
        {
            m_decomp.ND = (int)nudDomains.Value;
            m_decomp.NH = (int)nudNX.Value;
            m_decomp.NV = (int)nudNY.Value;
            m_decomp.WidthList = txtSubI.Text;
            m_decomp.HeightList = txtSubJ.Text;
        }
    }

    /// <summary>
    /// Returns false only when MPI is on and the subdomain sizes fail either check. With MPI off,
    /// the decomposition is reset. In both cases decomp.jnp is rewritten, so the file on disk
    /// always matches the state that was just applied.
    /// </summary>
    private bool GetDecomp()
    {
        var isDecompValid = true;

        if (chkUseMPI.Checked)
        {
            // this is already set when run is checked for Hybrid
            var nDomains = (int)nudDomains.Value;

            GetDecompValues();

            if (m_decomp != null)
            {
                isDecompValid = m_decomp.IsValid(nDomains) && m_decomp.IsValid(m_model.Grid.IC, m_model.Grid.JC);
            }

            if (isDecompValid)
            {
                (m_decomp)?.UpdateGrid();
            }
            else
            {
                DialogService.Show(
                    "Domain Decomposition is selected\nbut the Subdomain Specifications are invalid!\nPlease check.",
                    "Invalid Subdomain Specifications", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        else
        {
            // if files aren't written, then current files are unreliable
            if (m_decomp != null)
            {
                // Resetting here makes the saved decomp.jnp describe a single domain instead of
                // leaving stale cuts from an earlier MPI setup.
                m_decomp.Init();
            }
        }

        if (m_decomp != null)
        {
            DecompInput.SaveJSON(m_decomp, m_model.Grid.MpiGraph,
                Path.Combine(m_model.WorkPath, "decomp.jnp"));
        }

        // Refresh splitter distances so colors update.
        OnRefreshData?.Invoke(null, null);

        return isDecompValid;
    }

    /// <summary>
    /// Fills the class list for the chosen display parameter. For parameters with no classes, the
    /// label and list are hidden. The class part of NSTYPE (NSTYPE % 100) is 1-based, so class 3
    /// selects list index 2. An out-of-range class leaves the selection alone.
    /// </summary>
    private void BindCbxClass()
    {
        var iSelClass = m_model.NSTYPE > 100
            ? m_model.NSTYPE % 100
            : -1;
        lblClass.Visible = true;
        cbxClass.Visible = true;

        // The data source is cleared first so that switching to another list, or to none, does not
        // keep old items bound.
        cbxClass.DataSource = null;
        if (cbxParam.Text == "Dye")
        {
            cbxClass.DataSource = m_model.DyeModule.Classes;
        }
        else if (cbxParam.Text == "Chemical Fate and Transport")
        {
            cbxClass.DataSource = m_model.ToxicModule.Classes;
        }
        else if (cbxParam.Text == "Cohesives")
        {
            // Sediment classes are split by NSED: the first NSED are cohesive and the rest are
            // non-cohesive.
            cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
        }
        else if (cbxParam.Text == "Non-Cohesives")
        {
            cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
        }
        else if (cbxParam.Text == "Water Quality")
        {
            List<string> wqNames = [];
            List<ComboboxItem> classes = [];

            wqNames = m_model.Parameters.QuantityGroupsWQ();
            // Precondition: QuantityGroupsWQ must return at least NWQV names. Each item's value is
            // its zero-based index as text.
            for (var i = 0; i < m_model.WQModule.NWQV; i++)
            {
                var Item = new ComboboxItem
                {
                    Text = wqNames[i],
                    Value = i.ToString()
                };
                classes.Add(Item);
            }

            cbxClass.DataSource = classes;
        }
        else
        {
            lblClass.Visible = false;
            cbxClass.Visible = false;
        }

        if (iSelClass != -1)
        {
            if (cbxClass.Items.Count > 0)
            {
                if (iSelClass - 1 < cbxClass.Items.Count)
                {
                    cbxClass.SelectedIndex = iSelClass - 1;
                }
            }
        }
    }

    /// <summary>
    /// Writes the launcher batch file into the work folder. The MPI line is used only when
    /// decomposition is on and ND &gt; 0; otherwise EFDC+ is started directly. Both forms pass the
    /// threads-per-domain count as -NT&lt;n&gt;.
    /// </summary>
    private bool CreateBatchScript(string path, string strFileName)
    {
        var exePath = EFDC_EXE;
        var totalCores = (int)nudOMP.Value;
        var kmpOffset = 0;
        // Non-numeric offset text leaves kmpOffset at 0.
        int.TryParse(txtKMP_Offset.Text, out kmpOffset);
        var ompNumThreads = $" -NT{totalCores}";

        try
        {
            using (var writer = new StreamWriter(strFileName))
            {
                writer.WriteLine("SET KMP_BLOCKTIME=200");
                if (!IsDecomp)
                {
                    // For example, offset 2 writes "KMP_AFFINITY=granularity=fine,compact,1,2".
                    writer.WriteLine("SET KMP_AFFINITY=granularity=fine,compact,1,{0}", kmpOffset);
                    writer.WriteLine();
                }

                writer.WriteLine("TITLE " + path);
                // The first two characters of the path, for example "D:", switch drive before CD.
                // This requires a drive-letter path; a UNC path would give "\\".
                writer.WriteLine(path.Substring(0, 2));
                writer.WriteLine("CD \"" + path + "\"");
                if (IsDecomp && // running parallel
                    m_decomp != null &&
                    m_decomp.ND > 0) // decomposition
                {
                    var numOMP = totalCores;
                    var OMP = numOMP > 1;
                    var numDmn = m_decomp.ND;
                    var batPath = Path.GetDirectoryName(exePath);
                    // For example, 4 domains gives "...\mpiexec.exe" -n 4, followed by the EFDC+
                    // path and -NT<n>.
                    var cmd1 = $"\"{Path.Combine(batPath, INTEL_MPI_EXE)}\" -n {numDmn}";
                    var mpiFabric = "shm";

                    // OpenMP pinning options are added only when each domain runs more than one
                    // thread.
                    if (OMP)
                    {
                        cmd1 += $" -genv I_MPI_PIN_DOMAIN=omp -genv OMP_NUM_THREADS={numOMP}"
                                + " -genv I_MPI_PIN_CELL=core";
                    }

                    cmd1 += $" \"{Path.Combine(batPath, Path.GetFileName(EFDC_EXE))}\" {ompNumThreads}";

                    writer.WriteLine("SET I_MPI_FABRICS=" + mpiFabric);
                    writer.WriteLine(cmd1);
                }
                else
                {
                    writer.WriteLine("\"" + EFDC_EXE + "\" " + ompNumThreads);
                }

                if (!chkNoPause.Checked)
                {
                    writer.WriteLine("PAUSE");
                }
            }
        }
        catch (Exception ex)
        {
            CommonLib.ShowReadWriteFileError(strFileName, ex, true);
        }

        return true;
    }

    /// <summary>
    /// Re-adds the QA tab that ShowValues removed, but only when there is log output to show, and
    /// then brings it to the front.
    /// </summary>
    private void SetRunLogHorizontalScroll()
    {
        if (lstRunLogs.Items.Count > 0)
        {
            if (!tpEFDCRun.Contains(tbQACheck))
            {
                tpEFDCRun.TabPages.Add(tbQACheck);
            }

            lstRunLogs.IntegralHeight = true;

            tpEFDCRun.SelectedTab = tbQACheck;
        }
    }

    /// <summary>
    /// Maps the parameter name to a fixed code 0..7, or -1 for no match. This code does not depend
    /// on which modules are enabled. ShowLogType also uses this code rather than the list position.
    /// </summary>
    private int GetDisplayParamIndex()
    {
        if (cbxParam.Text.Equals("TSS"))
        {
            return 0;
        }

        if (cbxParam.Text.Equals("Salinity"))
        {
            return 1;
        }

        if (cbxParam.Text.Equals("Temperature"))
        {
            return 2;
        }

        if (cbxParam.Text.Equals("Dye"))
        {
            return 3;
        }

        if (cbxParam.Text.Equals("Chemical Fate and Transport"))
        {
            return 4;
        }

        if (cbxParam.Text.Equals("Cohesives"))
        {
            return 5;
        }

        if (cbxParam.Text.Equals("Non-Cohesives"))
        {
            return 6;
        }

        if (cbxParam.Text.Equals("Water Quality"))
        {
            return 7;
        }

        return -1;
    }

    /// <summary>
    /// Inverse of GetDisplayParamIndex over the same eight names; any other value gives "".
    /// </summary>
    private string GetDisplayParamValue(int value)
    {
        if (value == 0)
        {
            return "TSS";
        }

        if (value == 1)
        {
            return "Salinity";
        }

        if (value == 2)
        {
            return "Temperature";
        }

        if (value == 3)
        {
            return "Dye";
        }

        if (value == 4)
        {
            return "Chemical Fate and Transport";
        }

        if (value == 5)
        {
            return "Cohesives";
        }

        if (value == 6)
        {
            return "Non-Cohesives";
        }

        if (value == 7)
        {
            return "Water Quality";
        }

        return "";
    }

    /// <summary>
    /// Items keep a fixed order but only enabled modules are listed. A list position therefore
    /// equals the fixed code only when every earlier module is enabled.
    /// </summary>
    private void BindDisplayParams()
    {
        cbxParam.Items.Clear();
        if (m_model.IsSedimentOn)
        {
            cbxParam.Items.Add("TSS");
        }

        if (m_model.IsSalinityOn)
        {
            cbxParam.Items.Add("Salinity");
        }

        if (m_model.IsTemperatureOn)
        {
            cbxParam.Items.Add("Temperature");
        }

        if (m_model.IsDyeOn)
        {
            cbxParam.Items.Add("Dye");
        }

        if (m_model.IsToxicsOn)
        {
            cbxParam.Items.Add("Chemical Fate and Transport");
        }

        if (m_model.IsCohesiveOn)
        {
            cbxParam.Items.Add("Cohesives");
        }

        if (m_model.IsNoncohesiveOn)
        {
            cbxParam.Items.Add("Non-Cohesives");
        }

        if (m_model.IsWaterQualityOn)
        {
            cbxParam.Items.Add("Water Quality");
        }
    }

    /// <summary>
    /// Only files directly in the output folder are removed, not subfolders. Each failed delete is
    /// reported and the rest still go.
    /// </summary>
    private void DeleteOutputFiles(string OutputPath)
    {
        var Leafs = new DirectoryInfo(OutputPath);
        //remove *.out files
        foreach (var file in Leafs.GetFiles("*.out"))
        {
            DeleteFile(file);
        }

        //remove *.log files
        foreach (var file in Leafs.GetFiles("*.log"))
        {
            DeleteFile(file);
        }

        //remove *.txt files
        foreach (var file in Leafs.GetFiles("*.txt"))
        {
            DeleteFile(file);
        }

        foreach (var file in Leafs.GetFiles("bedinit.*"))
        {
            DeleteFile(file);
        }
    }

    /// <summary>
    /// Switches the console back to its original writer for one message, then points it at the run
    /// log list again.
    /// </summary>
    private void ShowWarningMessageWhenDeleteFile(string mesage)
    {
        Console.SetOut(originalConsoleOut);
        Console.WriteLine(mesage);
        Console.SetOut(new ListBoxWriter(lstRunLogs));
    }

    private void DeleteFile(FileInfo file)
    {
        try
        {
            // Delete the file
            file.Delete();
        }
        catch (UnauthorizedAccessException ex1)
        {
            ShowWarningMessageWhenDeleteFile(
                $"Warning: You do not have permission to delete this file {file.Name}.");
        }
        catch (IOException ex)
        {
            ShowWarningMessageWhenDeleteFile(
                $"Warning: The file {file.Name} is in use by another process or an I/O error occurred.");
        }
        catch (System.Security.SecurityException ex)
        {
            ShowWarningMessageWhenDeleteFile(
                $"Warning: You do not have the required permission to delete this file {file.Name}.");
        }
        catch (Exception e)
        {
            ShowWarningMessageWhenDeleteFile(
                $"Warning: Cannot delete file {file.Name}. An unexpected error occurred: {e.Message}");
        }
    }

    /// <summary>
    /// The executable file name must contain "EFDCPLUS_MPI_&lt;version&gt;" (case-insensitive)
    /// unless the model is GVC. Any m_SkipRun = 1 below keeps the dialog open through
    /// frmRun_FormClosing, even though btnRun carries DialogResult.OK.
    /// </summary>
    private void btnRun_Click(object sender, EventArgs e)
    {
        var t_strExe = EFDC_EXE;
        var t_strExe2 = "EFDCPlus_MPI_" + Act_Program.ProdVersion;
        var t_strF = Path.GetFileNameWithoutExtension(t_strExe).ToUpper();
        if (!m_model.IsEFDC_GVC && t_strF.IndexOf(t_strExe2.ToUpper()) < 0)
        {
            var dlgResult1 = DialogService.Show(
                $"The EFDC+ executable selected for the EFDC+ model is not a valid EFDC+ version.\nPlease select the valid {t_strExe2} executable.\nDo you want to continue?",
                "Run Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (dlgResult1 != DialogResult.Yes)
            {
                return;
            }
        }

        // A missing executable opens the browse dialog. Cancelling it still lets the run continue
        // with the missing path.
        if (!File.Exists(t_strExe))
        {
            btnBrowse_Click(sender, e);
        }

        // Reset on every click so a block left by an earlier attempt does not carry over.
        m_SkipRun = 0;
        string t_strDeletePath = null;
        if (m_model.WorkPath != null)
        {
            if (!GetDecomp())
            {
                m_SkipRun = 1;
            }

            // Load Decomposition values for MPI
            if (chkUseMPI.Checked && nudDomains.Value > 1 // need sub-domain selections
            ) // load selections and validate partition
            {
                // Topology is only rebuilt when both cut lists exist.
                if (m_decomp is { Widths: not null, Heights: not null })
                {
                    m_model.Grid
                        .SubDomainTopology(m_decomp.Widths.ToArray(), m_decomp.Heights.ToArray());
                }

                // 01/20/20 Check for problems and report them to the user before we get rolling
                var report = "";
                if (!m_model.CheckMPIRestrictions(ref report))
                {
                    // Problems were found so display the report to the user
                    DialogService.Show(report, "Run Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_SkipRun = 1;
                }
            }

            // Console output goes to the run log from here on, so deletion warnings and QA
            // messages land in the QA tab.
            Console.SetOut(new ListBoxWriter(lstRunLogs));
            var t_strOutPath = Path.Combine(m_model.WorkPath, "#output\\");
            if (File.Exists(Path.Combine(t_strOutPath, "EE_WS.OUT")))
            {
                if (!chkOverwrite.Checked)
                {
                    DialogService.Show(Constants.EFDCWillNotStart, EE_Config.ApplicationName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Need to switch back to the General tab because it contains a check box that we need for this check
                    tpEFDCRun.SelectedTab = tbGeneral;
                    m_SkipRun = 1;
                }
                else
                {
                    // If we are proceeding, and we are overwriting the output files, then we need to check whether we are recovering
                    //    The existing model output files can be held until after we know that we need them
                    if (m_model.Restart.ISRESTI <= 0 ||
                        m_model.Restart.ICONTINUE <= 0)
                    {
                        t_strDeletePath = t_strOutPath;
                    }
                }
            }
        }

        // Demo licenses are limited to one thread. The value is reset and this click ends without
        // running.
        if (LicInfo.IsActivated && m_lic.IsFeatDemo() && nudOMP.Value > 1)
        {
            DialogService.Show(
                "The Demo Mode only allows for 1 core. Contact EVRALIX (https://www.watersim.example) for an unrestricted license.",
                "EEMS",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            nudOMP.Value = 1;
            Console.SetOut(originalConsoleOut);
            return;
        }

        // txtMaxOMP holds the logical processor count, so the warning appears once threads per
        // domain reach it.
        var iMaxCore = Utilities.ParseInt(txtMaxOMP.Text, 1);
        if (nudOMP.Value >= iMaxCore)
        {
            var dlgResult = DialogService.Show(
                "You want to use all CPU cores for running the model.\nThis could slow down the simulation.\nYou are advised to leave at least one CPU core for the system.\"+Do you want to continue?",
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dlgResult != DialogResult.Yes)
            {
                m_SkipRun = 1;
            }
        }

        lstRunLogs.Items.Clear();
        // These two flags are stored on the model even when the run is then skipped.
        m_model.CheckAllTimeSeriesForTiming = chkAllTimeSeriesForTiming.Checked;
        m_model.isAutoGen = chkAutoGen.Checked;
        if (m_SkipRun == 0)
        {
            if (t_strDeletePath != null)
            {
                DeleteOutputFiles(t_strDeletePath);
            }

            // 01/18/2019 - Check EFDC data if not checked
            if (!chkBypassQC.Checked)
            {
                // QA failures show the log tab and leave the decision to the user. The bypass box
                // skips the check entirely.
                var result = m_model.CheckEFDCData(chkAllTimeSeriesForTiming.Checked);
                if (result == Model.CheckEFDCDataResult.NoFailures)
                {
                    RunEFDCPlus(chkUseMPI.Checked);
                }
                else
                {
                    SetRunLogHorizontalScroll();
                    if (DialogService.Show(
                            "There are some QA issues (see [Work Log] window). Do you want to continue running EFDC+?.",
                            EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                        DialogResult.Yes)
                    {
                        RunEFDCPlus(chkUseMPI.Checked);
                    }
                }
            }
            else
            {
                RunEFDCPlus(chkUseMPI.Checked);
            }

            (parent as frmMain)?.SetLogConsole();
        }
    }

    // add the index if value is >3, otherwise the value is the index (0..3)
    private int NSTYPE()
    {
        // Result = selected class index + 5, for example index 0 gives 5. No selection (-1) gives
        // 4, and index 17 or more gives 0.
        switch (cbxClass.SelectedIndex + 4)
        {
            case 0:
                return 1;
            case 1:
                return 2;
            case 2:
                return 3;
            case 3:
                return 4;
            case 4:
                return 5;
            case 5:
                return 6;
            case 6:
                return 7;
            case 7:
                return 8;
            case 8:
                return 9;
            case 9:
                return 10;
            case 10:
                return 11;
            case 11:
                return 12;
            case 12:
                return 13;
            case 13:
                return 14;
            case 14:
                return 15;
            case 15:
                return 16;
            case 16:
                return 17;
            case 17:
                return 18;
            case 18:
                return 19;
            case 19:
                return 20;
            case 20:
                return 21;
            default:
                return 0;
        }
    }

    /// <summary>
    ///     Run EFDC.
    /// </summary>
    private void RunEFDCPlus(bool domainDecomposition)
    {
        Telemetry.Capture("model_run_launched", null);

        float t_fFreq;
        var t_iWriteToInput = false;
        // TryParse writes 0 into the field when the text is not a number.
        int.TryParse(txtShowI.Text, out m_model.ICShow);
        int.TryParse(txtShowJ.Text, out m_model.JCShow);

        Cursor = Cursors.WaitCursor;
        var oldCurrDirectory = Directory.GetCurrentDirectory();
        var workingDiectory = m_model.WorkPath != null
            ? m_model.WorkPath
            : oldCurrDirectory;

        if (string.IsNullOrEmpty(workingDiectory))
        {
            DialogService.Show("Please save model before running EFDC+", EE_Config.ApplicationName());
            Cursor = Cursors.Default;
            return;
        }

        // Relative files are read and written in the work folder. At the end, the application base
        // folder is restored rather than the previous directory.
        Directory.SetCurrentDirectory(workingDiectory);

        var batPath = Path.Combine(workingDiectory, "0run_efdc.bat");

        var t_sRunTitle = txtRunTitle.Text;

        //parse data from GUI
        //----- timing
        var t_dBegin = m_model.Timing.TBEGIN;
        var t_dRef = m_model.Timing.TREF;
        // This default is used only if the time step text below fails to parse; TryParse
        // overwrites it either way.
        var t_dDTGcd = m_model.Timing.TREF / m_model.Timing.NTSPTC;
        var t_iNTC = m_model.Timing.NTC;
        var t_iNTSPTC = m_model.Timing.NTSPTC;
        var t_dDTSFAC = m_model.Timing.DTSSFAC;
        var t_dDTSDHDT = m_model.Timing.DTSSDHDT;
        var t_iLoop = m_model.Timing.NRAMPUP;
        var t_iStep = m_model.Timing.NUPSTEP;
        var t_dDTMAX = m_model.Timing.DTMAX;
        var t_dThreshold = m_model.Timing.VARYTHRESH;
        var t_dVary = m_model.Timing.VARYINC;
        var t_iMaxIter = m_model.Restart.ISMMC;
        var t_iLog = m_model.Restart.ISLOG;
        var t_iWSExe = m_model.HydroModule.ISINWV;
        var t_iWSDiag = m_model.Restart.ISBAL;
        var t_iStep2 = m_model.Timing.NTSMMT;

        // Each TryParse sets its target to 0 on bad text, replacing the model value read above.
        double.TryParse(txtTBEGIN.Text, out t_dBegin);
        double.TryParse(txtTREF.Text, out t_dRef);
        // Hours to seconds: 24 becomes 86400.
        t_dRef *= 3600d;
        int.TryParse(txtNTC.Text, out t_iNTC);
        double.TryParse(txtTimeStep.Text, out t_dDTGcd);
        // The step count is recomputed only for a step of at least 1e-5 s, and the result is
        // truncated. For example 86400 / 7 gives 12342.
        if (t_dDTGcd >= 0.00001)
        {
            t_iNTSPTC = (int)(t_dRef / t_dDTGcd);
        }

        int.TryParse(txtRampupLoop.Text, out t_iLoop);
        double.TryParse(txtDTSSFAC.Text, out t_dDTSFAC);
        double.TryParse(txtDTSSDHDT.Text, out t_dDTSDHDT);
        int.TryParse(txtGrowthStep.Text, out t_iStep);
        double.TryParse(txtMaxStep.Text, out t_dDTMAX);
        //---- threshold/inc
        double.TryParse(txtThreshold.Text, out t_dThreshold);
        double.TryParse(txtVaryInc.Text, out t_dVary);
        //---- diagnostics
        t_iMaxIter = chkEnableDiagnostics.Checked
            ? -1
            : 0;
        t_iLog = ChkWriteLog.Checked
            ? 1
            : 0;
        t_iWSDiag = ChkBalance.Checked
            ? 1
            : 0;
        int.TryParse(txtSteps.Text, out t_iStep2);
        // Arrays linkage (2) takes priority over the negative depth/Courant flag (1); with neither
        // the value is 0.
        t_iWSExe = chkEEArrays.Checked
            ? 2
            : ChkNegativeDepthCourant.Checked
                ? 1
                : 0;

        // Compare the old settings to the new ones and only overwrite the inp file to disk IF the new stuff is different
        if (t_dBegin != m_model.Timing.TBEGIN ||
            t_dRef != m_model.Timing.TREF ||
            t_iNTC != m_model.Timing.NTC ||
            t_iNTSPTC != m_model.Timing.NTSPTC ||
            t_iLoop != m_model.Timing.NRAMPUP ||
            t_iStep != m_model.Timing.NUPSTEP ||
            t_dDTSFAC != m_model.Timing.DTSSFAC ||
            t_dDTSDHDT != m_model.Timing.DTSSDHDT ||
            t_dDTMAX != m_model.Timing.DTMAX ||
            t_iMaxIter != m_model.Restart.ISMMC ||
            t_iLog != m_model.Restart.ISLOG ||
            t_iWSExe != m_model.HydroModule.ISINWV ||
            t_iWSDiag != m_model.Restart.ISBAL ||
            t_iStep2 != m_model.Timing.NTSMMT ||
            t_dThreshold != m_model.Timing.VARYTHRESH ||
            t_dVary != m_model.Timing.VARYINC ||
            t_sRunTitle != m_model.RunTitle)
        {
            m_model.Timing.TBEGIN = t_dBegin;
            m_model.Timing.TREF = t_dRef;
            m_model.Timing.NTC = t_iNTC;
            m_model.Timing.NTSPTC = t_iNTSPTC;
            m_model.Timing.DTSSFAC = t_dDTSFAC;
            m_model.Timing.NRAMPUP = t_iLoop;
            m_model.Timing.DTSSDHDT = t_dDTSDHDT;
            m_model.Timing.NUPSTEP = t_iStep;
            m_model.Timing.DTMAX = t_dDTMAX;
            m_model.Timing.VARYTHRESH = t_dThreshold;
            m_model.Timing.VARYINC = t_dVary;
            m_model.Restart.ISMMC = t_iMaxIter;
            m_model.Restart.ISLOG = t_iLog;
            m_model.HydroModule.ISINWV = t_iWSExe;
            m_model.Restart.ISBAL = t_iWSDiag;
            m_model.Timing.NTSMMT = t_iStep2;
            t_iWriteToInput = true;
        }

        m_model.RunTitle = txtRunTitle.Text;
        m_model.ProjectTitle = txtProjectTitle.Text;

        var config = new EE_Config(m_model);
        // The change log is written before the flag and NSTYPE updates below are applied to the
        // model.
        config.WriteChangeLogWhenRunningModel(ref m_model.Run_Log, m_model.WorkPath);

        if (ChkNegativeDepthCourant.Checked)
        {
            m_model.Restart.ISNEGH = 2;
            m_model.HydroModule.ISCCA = 1;
            m_model.HydroModule.ISCFL = 1;
            m_model.HydroModule.ISCFLM = 1;
        }
        else
        {
            m_model.Restart.ISNEGH = 0;
            m_model.HydroModule.ISCCA = 0;
            m_model.HydroModule.ISCFL = 0;
            m_model.HydroModule.ISCFLM = 0;
        }

        if (!m_model.IsEFDC_GVC)
        {
            // NSTYPE = group*100 + 1-based class, with no 400 group. For example, first Dye class
            // gives 301 and third WQ variable gives 803. No class selection gives the bare group
            // value, such as 300.
            var iInx = GetDisplayParamIndex();
            switch (iInx)
            {
                case 0: // TSS
                case 1: // Salinity
                case 2: // Temperature
                    m_model.NSTYPE = iInx;
                    break;
                case 3: // Dye
                    m_model.NSTYPE = 300 + (cbxClass.SelectedIndex + 1);
                    break;
                case 4: // Chemical Fate and Transport
                    m_model.NSTYPE = 500 + (cbxClass.SelectedIndex + 1);
                    break;
                case 5: // Cohesives
                    m_model.NSTYPE = 600 + (cbxClass.SelectedIndex + 1);
                    break;
                case 6: // Non-Cohesives
                    m_model.NSTYPE = 700 + (cbxClass.SelectedIndex + 1);
                    break;
                case 7: // Water Quality
                    m_model.NSTYPE = 800 + (cbxClass.SelectedIndex + 1);
                    break;
            }
        }

        float.TryParse(txtFreq.Text, out t_fFreq);
        if (t_fFreq != m_model.Linkage.Linkage_Minutes)
        {
            m_model.Linkage.Linkage_Minutes = t_fFreq;
            // 08/02/2020 - Fixed refreshing linkage output problems (links mostly have been added to model data classes or *.inp files written as part of
            // a linkage output interval refresh... It was missing in a few places and impacted the RunEFDC option.)
            m_model.Linkage.NPPPH = (int)Math.Round(m_model.Timing.TREF / m_model.Linkage.Linkage_Minutes / 60f, 0);
            if (m_model.Linkage.NPPPH < 1)
            {
                m_model.Linkage.NPPPH = 1;
            }

            m_model.Linkage.ISPPH = 1;
            m_model.Linkage.IPPHXY = 3;
            m_model.Dummy.NPVPH = m_model.Linkage.NPPPH;
            m_model.Dummy.ISVPH = 1;
            m_model.Dummy.IVPHXY = 3;
            // Sampling mode for the basic state variables
            for (var i = 0; i < 7; i++)
            {
                m_model.Dummy.ISSPH[i] = 1;
                m_model.Dummy.NPSPV[i] = m_model.Linkage.NPPPH;
            }

            t_iWriteToInput = true;
        }

        // Rewrites ISINWV only when the arrays box no longer matches it. That flag then forces
        // efdc.inp to be written.
        if ((chkEEArrays.Checked && m_model.HydroModule.ISINWV != 1) ||
            (!chkEEArrays.Checked && m_model.HydroModule.ISINWV == 2))
        {
            if (chkEEArrays.Checked)
            {
                m_model.HydroModule.ISINWV = 2;
            }
            else
            {
                m_model.HydroModule.ISINWV = 0;
            }

            t_iWriteToInput = true;
        }

        if (t_iWriteToInput)
        {
            var fspec = Path.Combine(m_model.WorkPath, "efdc.inp");
            MasterWrite.WriteToFile(m_model, fspec, null, null);
        }

        //----- show.inp
        m_model.ICShow = Utilities.ParseInt(txtShowI.Text, m_model.ICShow);
        m_model.JCShow = Utilities.ParseInt(txtShowJ.Text, m_model.JCShow);
        m_model.ISHPRT = long.TryParse(txtInterval.Text, out var t_lInterval) ? t_lInterval : m_model.ISHPRT;
        m_model.Linkage.WriteShow(m_model.WorkPath, "show.inp");

        // Saved before launch so the same executable, threads and MPI choice come back next time.
        CommonLib.SaveSetting("EFDC.EXE", EFDC_EXE);
        CommonLib.SaveSetting("EFDC.OMPThreads", nudOMP.Value.ToString());
        CommonLib.SaveSetting("INTEL_MPI", INTEL_MPI_EXE);
        // Save the MPI Setting for next time this model gets loaded EE517+
        CommonLib.SaveSetting("MPI_DECOMP", chkUseMPI.Checked ? "1" : "0");

        // Update the EEMS data model to reflect what change we made
        if (parent is frmMain)
        {
            (parent as frmMain).UpdateActiveModelInfo();
        }

        //---- bat file
        if (CreateBatchScript(workingDiectory, batPath))
        {
            try
            {
                // A launch failure is only reported to Sentry; the dialog still closes.
                Process.Start(batPath);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        Cursor = Cursors.Default;
        Close();
    }

    private void pEFDCPlus_Exited(object sender, EventArgs e)
    {
        DialogService.Show("Re-Scan Model output.");
        // pass the event up one level
        if (OnExited != null)
        {
            OnExited(this, e);
        }
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
        try
        {
            var t_strExe = EFDC_EXE;
            var t_dlg = new OpenFileDialog
            {
                FileName = Path.GetFileName(t_strExe),
                // Changed logic used to initialize the root folder for the file dialog box
                InitialDirectory = File.Exists(t_strExe)
                    ? Path.GetDirectoryName(t_strExe)
                    : Path.GetDirectoryName(Application.ExecutablePath)
            };
            if (t_dlg.ShowDialog(this) == DialogResult.OK)
            {
                t_strExe = t_dlg.FileName;
                txtExecutable.Text = Path.GetFileName(t_strExe);
                EFDC_EXE = t_strExe;
                CommonLib.SaveSetting("EFDC.EXE", EFDC_EXE);
            }
        }
        catch (Exception ex)
        {
            DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Output lines are numbered through the static numOutputLines, which is shared by all
    /// instances. The process wait is limited to 10 s.
    /// </summary>
    public string RunCommand(string Command, string args)
    {
        var results = string.Empty;
        var errors = string.Empty;
        // This turns off the cross-thread check for the whole application, not just this form.
        Control.CheckForIllegalCrossThreadCalls = false;

        var startInfo = new ProcessStartInfo(Command)
        {
            UseShellExecute = false,
            Arguments = args,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            CreateNoWindow = true
        };
        tpEFDCRun.SelectedIndex = 3;
        var p = new Process { StartInfo = startInfo };
        var timeout = 10000; // Milliseconds
        var sbuilder = new StringBuilder();
        var txtResultLog = "";
        using (var outputWaitHandle = new AutoResetEvent(false))
        using (var errorWaitHandle = new AutoResetEvent(false))
        using (var process = p)
        {
            try
            {
                process.OutputDataReceived += (sender, e) =>
                {
                    if (e.Data is null)
                    {
                        outputWaitHandle.Set();
                    }
                    else if (!string.IsNullOrEmpty(e.Data))
                    {
                        lock (sbuilder)
                        {
                            numOutputLines++;
                            sbuilder.Append(Environment.NewLine + "[" + numOutputLines + "] - " + e.Data);
                        }
                    }
                };
                process.ErrorDataReceived += (sender, e) =>
                {
                    DialogService.Show("ErrorDataReceived");
                    if (e.Data is null)
                    {
                        errorWaitHandle.Set();
                    }
                    else if (!string.IsNullOrEmpty(e.Data))
                    {
                        lock (sbuilder)
                        {
                            numOutputLines++;
                            sbuilder.Append(Environment.NewLine + "[" + numOutputLines + "] - " + e.Data);
                        }
                    }
                };

                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                if (process.WaitForExit(timeout))
                {
                    var exitCode = process.ExitCode;
                }
                else
                {
                    DialogService.Show("Timed out");
                }
                lock (sbuilder)
                {
                    results = sbuilder.ToString();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message);
            }
            finally
            {
                outputWaitHandle.WaitOne(timeout);
                errorWaitHandle.WaitOne(timeout);
                lock (sbuilder)
                {
                    results = sbuilder.ToString();
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Running GetDecomp on close saves decomp.jnp even when no run is started. m_SkipRun is
    /// cleared so frmRun_FormClosing lets the form close.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
    {
        // 05/04/2016 - Allow the "Close" button to trigger the the decomposition to be evaluated and saved to hdd
        // This is important because the user only needs to click run once and right now if they click close - the decomp.inp doesn't get written 
        m_SkipRun = 0;
        GetDecomp();

        // save settings before closing
        CommonLib.SaveSetting("EFDC.EXE", EFDC_EXE);
        CommonLib.SaveSetting("EFDC.OMPThreads", nudOMP.Value.ToString());
        CommonLib.SaveSetting("INTEL_MPI", INTEL_MPI_EXE);
        Close();
    }

    private void frm_Run_Load(object sender, EventArgs e)
    {
        ShowValues();
    }

    /// <summary>
    /// Each log item is a ComboboxItem whose Value must be a DateTime. The text colour is chosen by
    /// the first matching rule: errors, failures, warnings, EFDC lines, then "Done".
    /// </summary>
    private void lstRunLogs_DrawItem(object sender, DrawItemEventArgs e)
    {
        e.DrawBackground();
        var i = e.Index;
        // Index is -1 when the list is empty.
        if (i < 0)
        {
            return;
        }

        var item = (ComboboxItem)lstRunLogs.Items[i];
        var text = item.Text;
        var textColor = Color.Gray;
        if (text.StartsWith("Error"))
        {
            textColor = Color.Red;
        }
        else if (text.StartsWith("Failed"))
        {
            textColor = Color.Red;
        }
        else if (text.StartsWith("Warning"))
        {
            textColor = Color.Orange;
        }
        else if (text.Contains("EFDC"))
        {
            textColor = Color.Blue;
        }
        else if (text.Contains("Done"))
        {
            textColor = Color.Green;
        }

        text = $"{(DateTime)item.Value:HH:mm:ss} - " + item.Text;
        e.Graphics.DrawString(text,
            Font,
            new SolidBrush(textColor),
            e.Bounds);
    }

    private void lstRunLogs_MeasureItem(object sender, MeasureItemEventArgs e)
    {
        // The height is measured with wrapping at the list width, so long lines take more than one
        // row.
        e.ItemHeight = (int)e.Graphics
            .MeasureString(lstRunLogs.Items[e.Index].ToString(), lstRunLogs.Font, lstRunLogs.Width).Height;
    }

    private void lstRunLogs_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.C)
        {
            var extractedTxt = new StringBuilder();
            foreach (var selectedItem in lstRunLogs.SelectedItems)
            {
                extractedTxt.AppendLine(selectedItem.ToString());
            }

            if (extractedTxt.Length > 0)
            {
                CommonLib.ClipboardSetText(extractedTxt.ToString());
            }
        }
    }

    /// <summary>
    /// L is shown 1-based (ID + 1). After lookup, I, J and L are all rewritten from the cell found.
    /// </summary>
    private void txtShowL_Leave(object sender, EventArgs e)
    {
        if (txtShowL.Text.Trim() != "")
        {
            var c = m_model.Grid.Cell(Utilities.ParseInt(txtShowL.Text));
            if (c != null)
            {
                txtShowI.Text = c.Col.ToString();
                txtShowJ.Text = c.Row.ToString();
                txtShowL.Text = (c.ID + 1).ToString();
            }
        }
    }

    private void txtShowI_Leave(object sender, EventArgs e)
    {
        if (txtShowI.Text.Trim() != "" &&
            txtShowJ.Text != "")
        {
            var t_iI = -1;
            int.TryParse(txtShowI.Text, out t_iI);
            if (t_iI != -1 &&
                t_iI > 0 &&
                t_iI <= m_model.Grid.IC)
            {
                var c = m_model.Grid.Cell(
                    Utilities.ParseInt(txtShowI.Text, 0),
                    Utilities.ParseInt(txtShowJ.Text, 0));
                if (c != null)
                {
                    txtShowI.Text = c.Col.ToString();
                    txtShowJ.Text = c.Row.ToString();
                    txtShowL.Text = (c.ID + 1).ToString();
                }
            }
        }
    }

    private void txtShowJ_Leave(object sender, EventArgs e)
    {
        if (txtShowI.Text.Trim() != "" &&
            txtShowJ.Text != "")
        {
            var t_iJ = -1;
            int.TryParse(txtShowJ.Text, out t_iJ);
            // J must be in 1..JC before the lookup.
            if (t_iJ != -1 &&
                t_iJ > 0 &&
                t_iJ <= m_model.Grid.JC)
            {
                var c = m_model.Grid.Cell(
                    Utilities.ParseInt(txtShowI.Text, 0),
                    Utilities.ParseInt(txtShowJ.Text, 0));
                if (c != null)
                {
                    txtShowI.Text = c.Col.ToString();
                    txtShowJ.Text = c.Row.ToString();
                    txtShowL.Text = (c.ID + 1).ToString();
                }
            }
        }
    }

    private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindCbxClass();
        ShowLogType();
    }

    /// <summary>
    /// The code here uses the fixed code from GetDisplayParamIndex, not the position in cbxParam.
    /// Codes 4 and up skip the 400 group, so code 4 with class index 0 gives 501. For
    /// non-GVC models, NSTYPE is updated immediately as the selection changes.
    /// </summary>
    private void ShowLogType()
    {
        var logType = 0;
        var iParam = GetDisplayParamIndex();
        var iClass = cbxClass.SelectedIndex;
        if (iParam >= 3) // Dye/Tox/Sediment/WQ
        {
            if (cbxClass.Items.Count > 0)
            {
                logType = iParam >= 4
                    ? (iParam + 1) * 100 + (iClass + 1)
                    : iParam * 100 + (iClass + 1);
                //if not GVC, set also GI and Z.
                if (!m_model.IsEFDC_GVC)
                {
                    switch (iParam)
                    {
                        case 0: // TSS
                        case 1: // Salinity
                        case 2: // Temperature
                            m_model.NSTYPE = iParam;
                            break;
                        case 3: // Dye
                            m_model.NSTYPE = 300 + (iClass + 1);
                            break;
                        case 4: // Chemical Fate and Transport
                            m_model.NSTYPE = 500 + (iClass + 1);
                            break;
                        case 5: // Cohesives
                            m_model.NSTYPE = 600 + (iClass + 1);
                            break;
                        case 6: // Non-Cohesives
                            m_model.NSTYPE = 700 + (iClass + 1);
                            break;
                        case 7: // Water Quality
                            m_model.NSTYPE = 800 + (iClass + 1);
                            break;
                    }
                }
            }
            else // empty class
            {
                // -1 clears the log type box.
                logType = -1;
            }
        }
        else
        {
            logType = iParam;
        }

        txtLogType.Text = logType != -1
            ? logType.ToString()
            : string.Empty;
    }

    private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowLogType();
    }

    private void frmRun_HelpButtonClicked(object sender, CancelEventArgs e)
    {
        CommonLib.ShowHelp(this);
    }

    private void frmRun_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        if (sender is Control ctrl)
        {
            // Show the help.
            CommonLib.ShowHelp(this);

            // Set the Handled property to true to indicate the   
            // event is handled. 
            hlpevent.Handled = true;
        }
    }

    private void btnMPI_Click(object sender, EventArgs e)
    {
        //				STATUS VERIABLES
        var t_iMaxNode = 16;
        var t_iProc = 0;
        var i = 0;
        var j = 0;
        var k = 0;

        //			WORKING VARIABLES
        var t_iSum = 0; //current sum of total load on process
        var t_iLoop = 0;
        var t_NIorJ = 0; //#I's or J's total
        int[] t_arrL;
        float[] t_farrLoad;
        var t_fLoad = 0F; //load on I or J
        var t_fGoalLoad = 0F; //goal size for a node
        var t_fTotalSum = 0F;
        var t_fGoalOld = 0F;
        var t_fWt = 0F;
        var t_iIn = Convert.ToInt32(nudNX.Value);
        var t_iJn = Convert.ToInt32(nudNY.Value);
        //       Threads do not help us here because we need the 'core decomposition information' well established from the beginning of the model

        t_iMaxNode = t_iIn * t_iJn;

        // Skip running MPI check if we don't have enough resolution
        if (t_iMaxNode == 0)
        {
            return;
        }

        // Integer division happens before the float conversion. For example, LC 100 with 8 domains
        // gives 99 / 8 = 12.
        float t_fMaxPerNode = (m_model.Grid.LC - 1) / t_iMaxNode;

        //don't decompose if we only have up to 5 cells per core, or total area is too small
        if (t_fMaxPerNode < 5)
        {
            return;
        }

        Console.WriteLine("Domain Decomposition:");
        Console.WriteLine("  Number of Domains: = " + t_iMaxNode);
        Console.WriteLine("  Active Cells per Domain: = " + t_fMaxPerNode);

        if (t_iMaxNode > 1)
        {
            // Cuts are applied first so that SubDomainTopology sees the current lists.
            GetDecomp(); //make sure decomp is set
            if (m_decomp is { Widths: not null, Heights: not null })
            {
                m_model.Grid.SubDomainTopology(m_decomp.Widths.ToArray(), m_decomp.Heights.ToArray());
            }
        }

        //1/4 cost of ETM solution
        var t_nETM = 0f;
        if (m_model.ISTRAN[0] > 0)
        {
            t_nETM++;
        }

        //1/4 cost of BETM solution
        if (m_model.ISTRAN[1] > 0)
        {
            t_nETM++;
        }

        if (m_model.ISTRAN[2] > 0)
        {
            t_nETM += m_model.NDYE;
        } //1/4 cost of Temp
        if (m_model.ISTRAN[3] > 0)
        {
            t_nETM++;
        } //1/4 cost of Toxics
        if (m_model.ISTRAN[4] > 0)
        {
            t_nETM += m_model.NTOX;
        } //2/4 cost of Solids
        if (m_model.ISTRAN[5] > 0)
        {
            t_nETM += m_model.NSED;
        } //1/4 cost of Dye
        if (m_model.ISTRAN[6] > 0)
        {
            t_nETM += m_model.NDYE;
        } //1/4 cost of Dye
        if (m_model.ISTRAN[8] > 0)
        {
            t_nETM += m_model.WQModule.NWQV;
        } //1/4 cost of WQ

        //SET up temp variables
        var t_arrLoad = new int[t_iMaxNode]; //estimated load on each node
        var t_arrI1 = new int[t_iMaxNode]; //starting index for I's for each proc
        var t_arrIS = new int[t_iMaxNode]; //ending index for I's for each proc


        Cell c = null;
        if (t_iIn <= 1) //use I
        {
            t_NIorJ = m_model.Grid.JC; //set loop size
            t_arrL = new int[t_NIorJ];
            t_farrLoad = new float[t_NIorJ];
            t_fTotalSum = 0;
            //for each column of I/J's count the number of w cells along direction
            for (var iIorJ = 1; iIorJ < m_model.Grid.JC; iIorJ++)
            {
                t_iProc = 0;
                t_fLoad = 0;
                var iFrozen = 0;
                for (k = 1; k < m_model.Grid.IC; k++)
                {
                    c = m_model.Grid.Cell(k, iIorJ);
                    if (c != null)
                    {
                        t_iProc++;
                        t_fLoad++; //load from W/D cells
                        //load from layered cells
                        t_fWt = 3 * (m_model.Grid.KC - c.KL + 1);
                        t_fLoad += t_fWt;

                        // load for Frozen Cells (0.5)
                        if (m_model.IsSedimentOn && m_model.SedimentBed.ISBEDMAP > 0 &&
                            m_model.SedimentBed.BedMap[c.ID - 1] > 0)
                        {
                            t_fLoad += 0.5f;
                            iFrozen++;
                        }
                    }
                }

                //store the # of wet cells
                t_arrL[iIorJ] = t_iProc;
                //store the sum of all I's for proc
                t_farrLoad[iIorJ] = t_fLoad;
                //store the overall sum of the I's
                t_fTotalSum += t_fLoad;
            }
        }
        else //use J
        {
            t_NIorJ = m_model.Grid.IC; //set loop size
            t_arrL = new int[t_NIorJ];
            t_farrLoad = new float[t_NIorJ];
            t_fTotalSum = 0;
            for (var iIorJ = 1; iIorJ < m_model.Grid.IC; iIorJ++) //for each col of I/J's
            {
                //count the number of w cells along direction
                t_iProc = 0;
                t_fLoad = 0;
                var iFrozen = 0;
                for (k = 1; k <= m_model.Grid.JC; k++)
                {
                    c = m_model.Grid.Cell(iIorJ, k);
                    if (c != null)
                    {
                        t_iProc++;
                        t_fLoad++; //load from W/D cells
                        //load from layered cells
                        t_fWt = 0.1f * t_nETM * (m_model.Grid.KC - c.KL + 1);
                        t_fLoad += t_fWt;

                        // load for Frozen Cells (0.5)
                        if (m_model.IsSedimentOn && m_model.SedimentBed.ISBEDMAP > 0 &&
                            m_model.SedimentBed.BedMap[c.ID - 1] > 0)
                        {
                            t_fLoad += 0.5f;
                            iFrozen++;
                        }
                    }
                }
                //store the # of wet cells
                t_arrL[iIorJ] = t_iProc;
                //store the sum of all I's for proc
                t_farrLoad[iIorJ] = t_fLoad;
                //store the overall sum of the I's
                t_fTotalSum += t_fLoad;
            }
        }


        // The first goal is an even share of the total load. Each pass then averages the goal with
        // the achieved mean per node.
        t_fGoalLoad = t_fTotalSum / t_iMaxNode;
        t_fGoalOld = t_fGoalLoad;
        do //regain loop
        {
            //for runs with fewer the the max # of core reset the tracking array
            for (j = 0; j < t_iMaxNode; j++) //for each proc
            {
                t_arrI1[j] = 1;
                t_arrIS[j] = t_NIorJ;
            }

            //now start counting w and d cells
            t_fTotalSum = 0;
            for (j = 0; j < t_iMaxNode; j++)
            {
                t_fLoad = 0;
                t_iProc = 0;
                t_iSum = 0;
                for (i = t_arrI1[j]; i < t_arrIS[j]; i++)
                {
                    t_iSum += t_arrL[i];
                    t_fLoad += t_farrLoad[i];
                    t_iProc++;
                    if (t_fLoad >= t_fGoalLoad && j < t_iMaxNode - 1)
                    {
                        break; //load per proceed have been meet
                    }
                }

                //correct for end of row load
                if (j < (t_iMaxNode - 1))
                {
                    // The last strip is dropped back to the next node when including it overshoots
                    // the goal by more than half that strip.
                    if (t_fGoalLoad > (t_fLoad - (t_farrLoad[i] / 2)) || (j > 0 && i - 1 == t_arrIS[j - 1]))
                    {
                        t_arrLoad[j] = t_iSum;
                    }
                    else
                    {
                        t_iSum -= t_arrL[i];
                        t_fLoad -= t_farrLoad[i];
                        t_iProc--;
                        i--;
                    }

                    // The next node starts 3 strips before this one ends, so the ranges overlap.
                    t_arrI1[j + 1] = i - 3;
                }

                t_arrIS[j] = i;
                t_arrLoad[j] = t_iSum;

                t_fTotalSum += t_fLoad;
            }

            t_iLoop++;
            t_fTotalSum /= t_iMaxNode;
            //check load
            if (t_fTotalSum == t_fGoalLoad ||
                t_fTotalSum == t_fGoalOld ||
                Math.Abs(t_fTotalSum - t_fGoalLoad) <= 2.0 && t_iLoop > 5 ||
                t_iLoop > 50)
            {
                break;
            }

            t_fGoalOld = t_fGoalLoad;
            t_fGoalLoad = (t_fGoalLoad + (int)t_fTotalSum) / 2f;
        } while (true);

        j = 0;

        //NX is larger
        if (t_iIn > t_iJn)
        {
            // End pieces take off 2 and interior pieces take off 4. For example, range 1..30 at an
            // end gives 28.
            txtSubI.Text = (t_arrIS[j] - t_arrI1[j] + 1 - 2).ToString();
            for (j = 1; j < t_iMaxNode - 1; j++)
            {
                txtSubI.Text += ", " + (t_arrIS[j] - t_arrI1[j] + 1 - 4);
            }

            txtSubI.Text += ", " + (t_arrIS[j] - t_arrI1[j] + 1 - 2);
            txtSubJ.Text = m_model.Grid.JC.ToString();
        }
        //Ny is larger
        else if (t_iIn < t_iJn)
        {
            txtSubJ.Text = (t_arrIS[j] - t_arrI1[j] + 1 - 2).ToString();
            for (j = 1; j < t_iMaxNode - 1; j++)
            {
                txtSubJ.Text += ", " + (t_arrIS[j] - t_arrI1[j] + 1 - 4);
            }

            txtSubJ.Text += ", " + (t_arrIS[j] - t_arrI1[j] + 1 - 2);
            txtSubI.Text = m_model.Grid.IC.ToString();
        }
        else if (t_iIn == 1 && t_iJn == 1) //only 1 Node
        {
            txtSubJ.Text = m_model.Grid.JC.ToString();
            txtSubI.Text = m_model.Grid.IC.ToString();
        }
    }

    /// <summary>
    /// Keeps the dialog open whenever btnRun_Click decided not to run.
    /// </summary>
    private void frmRun_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (m_SkipRun > 0)
        {
            e.Cancel = true;
        }
    }

    private void btnLORP_Click(object sender, EventArgs e)
    {
        var nRequested = (int)nudDomains.Value;
        if (nRequested < 1)
        {
            DialogService.Show(
                "The number of subdomains should be greater than zero!",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        Cursor = Cursors.WaitCursor;
        // DecomposeLORP may change the current directory, so it is restored afterwards.
        var dir = Directory.GetCurrentDirectory();

        // Determine Step sizes for Sub-domain Alignments

        var domain = new MPI_Gorp();
        var results = domain.DecomposeLORP(m_model.Grid, nRequested);
        cbxDecomp.DataSource = new BindingSource(results, null);
        cbxDecomp.Enabled = results is { Count: > 0 };

        Directory.SetCurrentDirectory(dir);
        Cursor = Cursors.Default;
    }

    private void cbxDecomp_SelectedIndexChanged(object sender, EventArgs e)
    {
        // get the number of domains and set the sub domain topology if valid
        var layout = (MPI_Layout)cbxDecomp.SelectedItem;
        if (layout != null &&
            m_decomp != null)
        {
            m_decomp.NH = layout.NHCuts;
            m_decomp.NV = layout.NVCuts;
            m_decomp.ND = layout.NActivePartitions;
            // The lists are copied so later edits to the decomposition do not change the chosen
            // layout.
            m_decomp.Widths = new List<int>(layout.HCuts);
            m_decomp.Heights = new List<int>(layout.VCuts);
            try
            {
                // A value outside the control's range throws, and the control keeps its old value.
                // Setting NX/NY fires nudNX_ValueChanged, which clears the size lists. That is why
                // the text boxes are filled only after these assignments.
                nudNX.Value = m_decomp.NH;
            }
            catch
            {
            }

            try
            {
                nudNY.Value = m_decomp.NV;
            }
            catch
            {
            }

            txtSubI.Text = m_decomp.WidthList;
            txtSubJ.Text = m_decomp.HeightList;
        }
    }

    private void nudDomains_ValueChanged(object sender, EventArgs e)
    {
        var omp = (int)nudOMP.Value;
        var doms = (int)nudDomains.Value;
        if (doms < 1)
        {
            doms = 1;
        }

        var cores = doms * omp;
        txtCores.Text = cores.ToString();
    }

    private void nudNX_ValueChanged(object sender, EventArgs e)
    {
        var xcuts = (int)nudNX.Value;
        var ycuts = (int)nudNY.Value;
        if (xcuts < 1)
        {
            xcuts = 1;
        }

        if (ycuts < 1)
        {
            ycuts = 1;
        }

        var doms = xcuts * ycuts;
        try
        {
            nudDomains.Value = doms;
        }
        catch
        {
        }

        if (Convert.ToInt32((sender as NumericUpDown).Tag) == 2)
        {
            txtSubJ.Text = "";
        }
        else
        {
            txtSubI.Text = "";
        }
    }

    private void chkUseMPI_CheckedChanged(object sender, EventArgs e)
    {
        lblKMP_Offset.Visible = !chkUseMPI.Checked;
        txtKMP_Offset.Visible = !chkUseMPI.Checked;
        // The form grows or shrinks by the MPI group height. Each check state change must
        // alternate with the opposite one, or the layout drifts.
        if (chkUseMPI.Checked)
        {
            grbHybridOptions.Height += grbMPI.Height;
            grbEXE.Top += grbMPI.Height;
            grbGeneral.Top += grbMPI.Height;
            Height += grbMPI.Height;
            GetDecompValues();
        }
        else
        {
            grbHybridOptions.Height -= grbMPI.Height;
            grbEXE.Top -= grbMPI.Height;
            grbGeneral.Top -= grbMPI.Height;
            Height -= grbMPI.Height;
            m_decomp?.Init();
        }

        grbMPI.Visible = chkUseMPI.Checked;
    }

    private void frmRun_Validated(object sender, EventArgs e)
    {
        // Restores the check state from the domain count loaded in ShowValues.
        chkUseMPI.Checked = numDomains > 1;
    }

    private void txtSubI_TextChanged(object sender, EventArgs e)
    {
        // Entries that do not parse count as 0. For example "20, 30" sums to 50 and shows black
        // when IC is 50.
        var strSplit = InputUtilities.ParseDataLine(txtSubI.Text, out var values, out _);
        var sum = 0;
        if (strSplit > 0)
        {
            for (var i = 0; i < strSplit; i++)
            {
                var len = 0;
                int.TryParse(values[i], out len);
                sum += len;
            }
        }

        if (sum == m_model.Grid.IC)
        {
            lblSumIC.ForeColor = Color.Black;
        }
        else
        {
            lblSumIC.ForeColor = Color.Red;
        }

        lblSumIC.Text = sum.ToString();
    }

    private void txtSubJ_TextChanged(object sender, EventArgs e)
    {
        var strSplit = InputUtilities.ParseDataLine(txtSubJ.Text, out var values, out _);
        var sum = 0;
        if (strSplit > 0)
        {
            for (var i = 0; i < strSplit; i++)
            {
                var len = 0;
                int.TryParse(values[i], out len);
                sum += len;
            }
        }

        if (sum == m_model.Grid.JC)
        {
            lblSumJC.ForeColor = Color.Black;
        }
        else
        {
            lblSumJC.ForeColor = Color.Red;
        }

        lblSumJC.Text = sum.ToString();
    }

    private void nudOMP_ValueChanged(object sender, EventArgs e)
    {
    }
}

#pragma warning restore CA1416
