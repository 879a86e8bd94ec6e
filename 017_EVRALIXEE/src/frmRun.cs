/*
 * Runs the dialog that gathers a model run's options, writes the run input and a launch script,
 * and starts the solver process. On Load, ShowValues copies the model's run control, timing,
 * diagnostics and domain layout into the controls. Just before WriteRunInput serializes the model,
 * ApplyRunSettings copies them back. Run goes through fixed steps: timing and executable checks,
 * MPI layout refresh and validation through GetDecomp, overwrite and core-count checks, QA
 * validation, then RunEFDCPlus, which writes the script, starts the process and closes the form.
 * Console.Out points at the run log list while checks run and must be restored to
 * originalConsoleOut on each early exit. Only RefreshMpiInfo sets numDomains, which the core
 * total, the MPI checkbox and the run checks all read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Common.Windows;

using EVRALIX.Common;
using static EVRALIX.Common.Utilities;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using Sentry;
using System.Linq;
using EVRALIX.Common.Extensions;

namespace EVRALIX.EE
{
   /// <summary>
   /// Summary description for frmRun.
   /// </summary>
   public partial class frmRun : System.Windows.Forms.Form
   {
        /// <summary>
        /// Win32 edit-control message codes. ScrollFileNameBoxHome uses them to read the text
        /// length and the position of the first character, and to move the caret and scroll it into
        /// view.
        /// </summary>
        private const int EM_SETSEL = 0x00B1;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetFocus();

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// The message result comes back as an IntPtr; ScrollFileNameBoxHome narrows it to int
        /// before reading it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private const int EM_SCROLLCARET = 0x00B7;

        private const int EM_POSFROMCHAR = 0xD6;
        private const int WM_GETTEXTLENGTH = 0x000E;

        // Raised when the started run ends (joined from frmRun.OtherVersion.cs); frmMain re-scans the output.
        public event EventHandler OnExited;
        /// <summary>
        /// Reads chkAutoGen directly, so it follows the box even if Run is never pressed;
        /// btnRun_Click also copies the box into m_model.isAutoGen.
        /// </summary>
        public bool IsAutoCalib => chkAutoGen.Checked;

       /// <summary>
       /// Constructor for designer support only: it sets no model, license or refresh handler, so
       /// m_model, m_decomp and OnRefreshData stay null.
       /// </summary>
       public frmRun()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
         }
        
      public frmRun(EVRALIX.EFDC.Model model, EventHandler OnRefreshEventHandler, PelriRio.ActLicense lic)
	   {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
           // Console.Out is captured before any run redirects it to the log list, so later code
           // always has the original writer to put back.
           originalConsoleOut = Console.Out;
           m_model = model;

         // The grid must own a Decomposition before the form reads it, so a missing one is created
         // here. m_decomp then refers to the grid's own object, and btnEditDecomp_Click re-reads
         // it after the Cell Map may have replaced it.
         if (m_model.Grid.Decomp == null)
            m_model.Grid.UpdateDecomp(null);

         m_decomp = m_model.Grid.Decomp;
         m_lic = lic;
         this.OnRefreshData = OnRefreshEventHandler;
         // Settings are read once the model is in place. Assigning nudOMP fires
         // nudOMP_ValueChanged, which recomputes the core total with numDomains still at 1. The
         // stored thread count defaults to 1 and replaces the designer's 2.
         SetEFDCPlusFileName();
         nudOMP.Value = EVRALIX.Common.CommonLib.GetSetting("EFDC.OMPThreads", 1);
         INTEL_MPI_EXE = EVRALIX.Common.CommonLib.GetSetting("INTEL_MPI", INTEL_MPI_EXE);

        // Keep these right-anchored boxes inside their panel's right edge whatever width the window has.
        KeepClampedToParentRight(chkUseMPI);
        KeepClampedToParentRight(chkBypassQC);
      }

    /// <summary>
    /// Keeps a control pinned <i>within</i> its parent's right edge, re-clamping it on resize and when the form is shown.
    /// </summary>
    private void KeepClampedToParentRight(Control child) {
        // A null control is ignored, so a missing box does not stop construction.
        if (child == null) {
            return;
        }
        // Both hooks are needed. SizeChanged re-clamps whenever the box changes size, for example
        // when AutoSize re-measures it. Shown clamps once after the first layout, when the parent
        // has its final width.
        child.SizeChanged += (s, e) => ClampToParentRight(child);
        this.Shown += (s, e) => ClampToParentRight(child);
    }

    /// <summary>
    /// Moves <paramref name="child"/> so its right edge sits at <c>parent.ClientSize.Width</c> minus its own
    /// right margin, but never further left than its own left margin.
    /// </summary>
    private static void ClampToParentRight(Control child) {
        Control parent = child.Parent;
        if (parent == null) {
            return;
        }
        int marginRight = child.Margin.Right;
        // Example: parent client width 749, right margin 4, child width 213 gives 749 - 4 - 213 =
        // 532, so Left becomes 532. A parent only 200 wide gives -17, and Math.Max pins Left at
        // the child's left margin instead.
        int rightAnchored = (parent.ClientSize.Width - marginRight) - child.Width;
        child.Left = Math.Max(child.Margin.Left, rightAnchored);
    }

      void SetEFDCPlusFileName()
      {
         // The stored setting is used when it names an existing file. The static default holds a
         // wildcard, which is not a real file name, so it never passes File.Exists and the
         // fallback search runs.
         frmRun.EFDC_EXE = EVRALIX.Common.CommonLib.GetSetting("EFDC.EXE", frmRun.EFDC_EXE);
         if(!System.IO.File.Exists(frmRun.EFDC_EXE))
         {
            // Fall back to the first EFDCPlus*.exe shipped alongside this executable; a fresh install has no setting yet.
            string folder = Path.GetDirectoryName( Application.ExecutablePath );
            if(string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
               return;

            // GetFiles does not promise an order, so with several matches the file system decides
            // which one is taken. The setting is saved only when a file was found; otherwise
            // EFDC_EXE keeps the unverified value.
            string firstExe = Directory.GetFiles(folder, "*EFDCPlus*.exe").FirstOrDefault();
            if(firstExe == null)
               return;

            frmRun.EFDC_EXE = firstExe;
            EVRALIX.Common.CommonLib.SaveSetting("EFDC.EXE", frmRun.EFDC_EXE);
         }
      }

      void ShowValues()
      {
         // cbxParam is filled first, with only the enabled modules, so that the parameter name set
         // further down can match one of its entries.
         this.BindDisplayParams();

         var rc    = m_model.JsonInputData.RunControl;
         var links = m_model.JsonInputData.Linkages;
         
         // Turn on/off the overwrite check
         if( m_model.WorkPath != null )
         {
            // The overwrite box is shown, in red, only when a previous run left EE_WS.OUT in the
            // #output folder. With no WorkPath its visibility stays as designed.
            if( File.Exists( Path.Combine( m_model.WorkPath, "#output\\EE_WS.OUT")))
            {
               chkOverwrite.Visible =true;
               chkOverwrite.ForeColor = Color.Red;
            }
            else
               chkOverwrite.Visible = false;
         }

          chkEEArrays.Checked = links.Explorer.Arrays.Enable;

          this.Text = "EFDC+ Run Options for  [ " + m_model.RunID + " ]";

         txtRunTitle.Text     = m_model.RunTitle;
         txtProjectTitle.Text = m_model.ProjectTitle;

         txtExecutable.Text = Path.GetFileName( frmRun.EFDC_EXE );

         this.txtShowI.Text    = rc.RuntimeStatus.Ishow.ToString();      // control display
         this.txtShowJ.Text    = rc.RuntimeStatus.Jshow.ToString();      // control display
         // Derives the L cell number from the I/J just loaded and records it in m_shownL. Because
         // of that, an untouched L box is not applied again when the settings are saved.
         CommitShowCell( false );
         this.txtInterval.Text = rc.RuntimeStatus.EchoFreq.ToString();   // control display
         // The "R" round-trip format keeps the full double. ApplyRunSettings parses the text back
         // and compares it with Interval, so an unedited value matches and does not trigger the
         // linkage reset.
         txtFreq.Text          = links.Explorer.Interval.ToString("R");
         ShowTiming();

         this.chkEnableDiagnostics.Checked = m_model.JsonInputData.RunControl.DebugOptions.GlobalEnable;
         this.ChkWriteLog.Checked = m_model.Restart.ISLOG >= 1;
         this.ChkNegativeDepthCourant.Checked = rc.DebugOptions.CheckNegativeDepths > 0;
         this.txtSteps.Text = m_model.Timing.NTSMMT.ToString();
         chkAllTimeSeriesForTiming.Checked = m_model.CheckAllTimeSeriesForTiming;

         // The QA page starts hidden; SetRunLogHorizontalScroll adds it back once the run log has
         // items.
         tpEFDCRun.TabPages.Remove(tbQACheck);   // add/remove this page based on whether we have any messages.

        // Maps the stored ParameterId back to a display index. Codes up to 100 are used as they
        // are. Above 100 the hundreds digit is taken, and 5 and higher drop by one because no 400
        // code exists. Examples: 301 gives 3 (Tracer), 502 gives 4, 701 gives 6, 803 gives 7.
        int CSEL;
        if( rc.RuntimeStatus.ParameterId > 100 )
           CSEL = ((rc.RuntimeStatus.ParameterId / 100) > 4) ? (rc.RuntimeStatus.ParameterId / 100) - 1 : (rc.RuntimeStatus.ParameterId / 100);
        else
           CSEL = rc.RuntimeStatus.ParameterId;

         this.cbxParam.Text = GetDisplayParamValue( CSEL );
         // Must come after cbxParam.Text is set, because it picks its class list from that text.
         this.BindCbxClass();

         chkAutoGen.Checked = m_model.isAutoGen;

         // RefreshMpiInfo sets numDomains, which the MPI checkbox assignment below depends on.
         // Clearing that checkbox fires chkUseMPI_CheckedChanged, which shrinks the layout the
         // designer drew with MPI checked.
         RefreshMpiInfo();
         txtMaxOMP.Text = $"{HardwareInfo.Instance.LogicalCoreCount}";
         txtPhysicalCores.Text = $"{HardwareInfo.Instance.PhysicalCoreCount}";
         // These follow the checkbox as it stands before the assignment below; if that assignment
         // changes it, chkUseMPI_CheckedChanged sets them again.
         txtKMP_Offset.Visible = !IsDecomp;
         lblKMP_Offset.Visible = !IsDecomp;
         chkUseMPI.Checked = numDomains > 1;
        UpdateTotalCores();

      }
 
      void ShowTiming()
      {
         var timing = m_model.JsonInputData.RunControl.Timing;
         var solution_method = m_model.HydroModule.ControlData.SolutionMethod;
         var dynamic_stepping_tl = solution_method.TwoTimeLevel.DynamicStepping;
         var dynamic_stepping_3tl = solution_method.ThreeTimeLevel.DynamicStepping;
         // Display begin time in days, not the input file's unit.
         double defaultTime = timing.TimeConversion > 0 ? timing.TimeConversion / 86400.0 : 1.0;
         this.txtTBEGIN.Text = (timing.StartTime * defaultTime).ToString("g10");
         this.txtNTC.Text = timing.NumberRefPeriods.ToString();
         // RefTimePeriod is in seconds; 86400 shows as 24 hours.
         this.txtTREF.Text = (timing.RefTimePeriod / 3600.0).ToString();
         this.txtTimeStep.Text =  solution_method.FixedTimeStep.ToString();
         // A positive solution Option selects the two-time-level scheme and its dynamic stepping
         // block. Otherwise the three-time-level block applies, and a positive Method there means
         // dynamic stepping is on.
         bool use_2tl_dynmaic_stepping = solution_method.Option > 0;
         bool use_3tl_dynmaic_stepping = dynamic_stepping_3tl.Method > 0;
         bool useDynStep = use_2tl_dynmaic_stepping ? dynamic_stepping_tl.Enabled : use_3tl_dynmaic_stepping;
         // With dynamic stepping on, the fixed time step is shown greyed out.
         label14.Enabled = !useDynStep;
         txtTimeStep.Enabled = !useDynStep;
         grbDynamic2TL.Visible = use_2tl_dynmaic_stepping;
         chkISDYNSTP.Checked = dynamic_stepping_tl.Enabled;
         txtMinStep.Text =  solution_method.MinimumTimeStep.ToString();
         txtMaxStep.Text =  dynamic_stepping_tl.MaxTimeStepSeconds.ToString();
         txtDTSSFAC.Text =  dynamic_stepping_tl.SafetyFactor.ToString();
         txtDTSSDHDT.Text = dynamic_stepping_tl.DepthChangeFactor.ToString();
         txtRampupLoop.Text = dynamic_stepping_tl.RampupIterations.ToString();
         txtGrowthStep.Text = dynamic_stepping_tl.GrowthMinIterations.ToString();
         EnableSteppingValues( grbDynamic2TL, chkISDYNSTP, dynamic_stepping_tl.Enabled);
         grbDynamic3TL.Visible = !use_2tl_dynmaic_stepping;
         chk3TLDYN.Checked = use_3tl_dynmaic_stepping;
         txt3TLMinStep.Text = dynamic_stepping_3tl.MinTimeStepSeconds.ToString();
         txt3TLMaxStep.Text = dynamic_stepping_3tl.MaxTimeStepSeconds.ToString();
         txt3TLSafety.Text = dynamic_stepping_3tl.SafetyFactor.ToString();
         txt3TLDHDT.Text = dynamic_stepping_3tl.DepthChangeFactor.ToString();
         txt3TLGrowthStep.Text = dynamic_stepping_3tl.GrowthMinIterations.ToString();
         txt3TLRampupLoop.Text = dynamic_stepping_3tl.RampupIterations.ToString();
         EnableSteppingValues( grbDynamic3TL, chk3TLDYN, use_3tl_dynmaic_stepping);

         // Only one dynamic group is visible, and both groups sit at the same spot. The edit
         // button goes 8 pixels under the visible one: 215 + 245 = 460, so Top becomes 468.
         btnEditTiming.Top = (use_2tl_dynmaic_stepping ? grbDynamic2TL : grbDynamic3TL).Bottom + 8;
      }

      static void EnableSteppingValues(System.Windows.Forms.GroupBox group, System.Windows.Forms.CheckBox enabledBox, bool isEnabled)
      {
         // The checkbox itself is skipped. It is disabled in the designer and only shows the
         // state, while every other control in the group follows isEnabled.
         foreach(Control c in group.Controls)
         {
            if(c != enabledBox)
               c.Enabled = isEnabled;
         }
      }

      void btnEditTiming_Click(object sender, EventArgs e)
      {
         using(var frm = new frmModelTimes(parent, m_model))
         {
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);

            // Any result but OK leaves the display as it is. On OK the read-only timing fields are
            // reloaded from the model and the main window's model summary is refreshed.
            if(frm.ShowDialog(this) != DialogResult.OK)
               return;
         }

         ShowTiming();

         if(this.parent is frmMain frmParent)
            frmParent.UpdateActiveModelInfo();
      }

       bool GetDecomp()
      {
         // Cut-line layouts are checked and saved by GetCutDecomp. Everything below handles
         // structured layouts or MPI turned off.
         if (UsesCutLines && chkUseMPI.Checked)
            return GetCutDecomp();

         bool IsValid = true;
         var decomp_for_save = m_decomp;

         if (chkUseMPI.Checked)
         {
            // With no decomposition object there is nothing to check, so the layout counts as
            // valid.
            IsValid = m_decomp == null || StructuredLayoutError().Length == 0;

            if (IsValid)
            {
               if (m_decomp != null)
               {
                  // ND is recounted after UpdateGrid, so it matches the active sub-domains that
                  // StructuredDomainCount finds.
                  m_decomp.UpdateGrid();
                  m_decomp.ND = StructuredDomainCount();
               }
            }
            else
            {
               DialogService.Show( "Domain Decomposition is selected\nbut the Subdomain Specifications are invalid!\n\n" + StructuredLayoutError() + "\n\nUse Edit Domain Decomposition to fix it on the Cell Map.", "Invalid Subdomain Specifications", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
         }
         else if (m_decomp != null)
         {
            // With MPI off, a fresh Decomposition carrying only Method and Cut, after Init, is
            // saved instead. m_decomp itself stays unchanged for when MPI is turned back on.
            decomp_for_save = new EVRALIX.EFDC.Decomposition( m_model.Grid ) { Method = m_decomp.Method, Cut = m_decomp.Cut };
             decomp_for_save.Init();
         }

         // decomp.jnp is written whenever there is a decomposition and a work folder, even after
         // the invalid-layout message above.
         if (decomp_for_save != null && string.IsNullOrEmpty( m_model.WorkPath ) == false)
            EVRALIX.EFDC.DecompInput.SaveJSON( decomp_for_save, m_model.Grid.MpiGraph, System.IO.Path.Combine( m_model.WorkPath, "decomp.jnp" ) );

         // The owner's refresh handler is always called, whether or not the layout was valid.
         if (OnRefreshData != null)
            OnRefreshData.Invoke( null, null );

         return IsValid;
      }

      /// <summary>Number of structured (Cartesian) sub-domains, or 1 when there isn't one.</summary>
      int StructuredDomainCount()
      {
         if (m_decomp == null)
            return 1;

         // When there is one flag per cell of the NH x NV layout, only the positive flags count.
         // Example: NH 3, NV 2, six flags of which four are positive, gives 4. Otherwise ND is
         // used. Both results are at least 1.
         var flags = m_decomp.Flags;
         if (flags != null && flags.Count > 0 && flags.Count == m_decomp.NH * m_decomp.NV)
            return Math.Max(1, flags.Count(v => v > 0));

         return Math.Max(1, m_decomp.ND);
      }

      /// <summary>
      /// An explanation of why the structured decomposition cannot be run, or "" when it is valid.
      /// </summary>
      string StructuredLayoutError()
      {
         if (m_decomp == null)
            return "";

         // The count check comes first, because summing widths only means something once their
         // number matches the layout.
         if (m_decomp.IsValid(m_decomp.ND) == false)
            return "The number of I/J widths does not match the number of sub-domains in each direction.";

         // Example message: widths summing to 98 and heights to 50 on a 100 x 50 grid read "98 x
         // 50, not ... 100 x 50".
         if (m_decomp.IsValid(m_model.Grid.IC, m_model.Grid.JC) == false)
            return $"The I/J widths add up to {m_decomp.Widths.Sum()} x {m_decomp.Heights.Sum()}, not the grid's IC x JC = {m_model.Grid.IC} x {m_model.Grid.JC}.";

         return "";
      }

      /// <summary>Refreshes the MPI status readout. The layout is drawn on the Cell Map.</summary>
      void RefreshMpiInfo()
      {
         bool cutLines = UsesCutLines;
         // This is the only place numDomains is set. For cut lines it also regenerates
         // m_cutResult, which CutSummaryText and the error list below read.
         numDomains = cutLines ? RecomputeCutDecomposition() : StructuredDomainCount();

         bool multiDomain = numDomains > 1;
         lblMethod.Text = multiDomain == false ? "None - the grid is a single domain"
                        : cutLines             ? "Cut Lines"
                        :                        "Structured (Cartesian Domains)";
         lblDomains.Text = numDomains.ToString();
         // Example: "Layout: 3 (I) × 2 (J), 4 of 6 active". It is shown only for a structured
         // layout with more than one domain.
         lblLayout.Text  = (multiDomain && cutLines == false && m_decomp != null)
                         ? $"Layout: {m_decomp.NH} (I) × {m_decomp.NV} (J), {numDomains} of {m_decomp.NH * m_decomp.NV} active"
                         : "";

         // Cut-line layouts have no fixed widths, so the width rows are swapped for the cut
         // summary.
         lblWidthICaption.Visible = !cutLines;
         lblWidthI.Visible        = !cutLines;
         lblSumIC.Visible         = !cutLines;
         lblWidthJCaption.Visible = !cutLines;
         lblWidthJ.Visible        = !cutLines;
         lblSumJC.Visible         = !cutLines;
         lblCutSummary.Visible    = cutLines;

         if (cutLines)
         {
            lblCutSummary.Text = CutSummaryText();
         }
         else
         {
            lblWidthI.Text = m_decomp?.WidthList   ?? "";
            lblWidthJ.Text = m_decomp?.HeightList ?? "";
            ShowWidthSum(lblSumIC, m_decomp?.Widths,  m_model.Grid.IC, "IC");
            ShowWidthSum(lblSumJC, m_decomp?.Heights, m_model.Grid.JC, "JC");
         }

         // A single domain is never an error. The status label shows only the first line of the
         // error list, and the tooltip below holds all of it.
         string error = multiDomain == false ? "" : (cutLines ? CutDecompRows.ErrorList(m_cutResult) : StructuredLayoutError());
         string firstLine = error.Split('\n')[0].Trim();

         lblMpiStatus.Text = multiDomain == false ? "Use Edit Domain Decomposition to divide the grid."
                           : error.Length == 0    ? "✓ Ready to run"
                           :                        "✗ " + firstLine;
         lblMpiStatus.ForeColor = (multiDomain && error.Length > 0) ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
         toolTipRun.SetToolTip(lblMpiStatus, error);

         UpdateTotalCores();
      }

      static void ShowWidthSum(Label label, List<int> widths, int expected, string name)
      {
         // A null list sums to 0. Example: widths 40, 35 and 25 against IC 100 read "Σ 100 = IC"
         // in normal colour; a sum of 98 reads "Σ 98 ≠ IC" in red.
         int sum = widths != null ? widths.Sum() : 0;
         bool matches = (sum == expected);

         label.Text = $"Σ {sum} {(matches ? "=" : "≠")} {name}";
         label.ForeColor = matches ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;
      }

      void btnEditDecomp_Click(object sender, EventArgs e)
      {
         // The Cell Map needs the main window and its manager; without them the button does
         // nothing.
         if (!(parent is frmMain frmParent) || frmParent.Manager == null)
            return;

         using (var mapForm = new frmCellMap(frmParent, frmParent.Manager, false))
         {
            mapForm.StartPosition = FormStartPosition.CenterParent;
            mapForm.ShowInTaskbar = false;
            // The map opens at least 90% of the main window's size, for example 1440 wide for a
            // 1600-wide window, but never smaller than its own default.
            mapForm.Size = new Size(Math.Max(mapForm.Width, frmParent.Width * 9 / 10), Math.Max(mapForm.Height, frmParent.Height * 9 / 10));
            mapForm.ShowDialog(this);
         }

         // The map may have replaced or removed the grid's decomposition, so it is re-created if
         // missing and fetched again before the status is refreshed.
         if (m_model.Grid.Decomp == null)
            m_model.Grid.UpdateDecomp(null);

         m_decomp = m_model.Grid.Decomp;
         RefreshMpiInfo();
         if (OnRefreshData != null)
            OnRefreshData.Invoke( null, null );
      }

      // ------------------------------------------------------------- cut-line domain decomposition

      /// <summary>True when the model is laid out with the cut-line method the Cell Map's "Cut Lines" mode edits.</summary>
      bool UsesCutLines => m_decomp != null
                        && m_decomp.Method == EVRALIX.Data.InputDataModels.Decomposition.DecompositionMethod.CutLines
                        && m_decomp.Cut != null;

      /// <summary>One-line summary of the cut layout shown on the Run tab.</summary>
      string CutSummaryText()
      {
         var cut = m_decomp?.Cut;
         // Example text: three cut lines with non-empty dimensions give "Cut lines: 3 cuts · "
         // followed by those dimensions.
         int lineCount = cut?.CutLines != null ? cut.CutLines.Count : 0;

         string summary = $"Cut lines: {lineCount} cuts";

         string dimensions = CutDecompRows.SummaryText(cut, m_cutResult);
         if (dimensions.Length > 0)
            return summary + " · " + dimensions;

         return summary;
      }

      /// <summary>Recomputes m_cutResult from the model's cut lines and returns the MPI subdomain count.</summary>
      int RecomputeCutDecomposition()
      {
         // Returns 1 without touching m_cutResult when the layout is not cut lines.
         if (UsesCutLines == false)
            return 1;

         m_cutResult = EVRALIX.EFDC.MPI_CutDecomposer.Regenerate( m_model.Grid, m_decomp, true );
         // ND is read after regeneration and floored at 1.
         return Math.Max(1, m_decomp.ND);
      }

      /// <summary>Validates the cut-line decomposition and writes decomp.jnp ready for a run.</summary>
      bool GetCutDecomp()
      {
         // Regenerates m_cutResult first, so the error list checks the current cut lines and not
         // what was there when the form opened.
         RefreshMpiInfo();

         string error = CutDecompRows.ErrorList(m_cutResult);
         bool IsValid = error.Length == 0;

         // Unlike the structured path, decomp.jnp is written here only when the cut layout has no
         // errors.
         if (IsValid)
            EVRALIX.EFDC.DecompInput.SaveJSON( m_decomp, m_model.Grid.MpiGraph, System.IO.Path.Combine( m_model.WorkPath, "decomp.jnp" ) );
         else
            DialogService.Show( "The cut-line decomposition cannot be run as it stands:\n\n" + error, "MPI Sub-domain Error", MessageBoxButtons.OK, MessageBoxIcon.Error );

         if (OnRefreshData != null)
            OnRefreshData.Invoke( null, null );

         return IsValid;
      }

      void BindCbxClass()
      {
         var RuntStatus = m_model.JsonInputData.RunControl.RuntimeStatus;
        // Above 100 the last two digits are the 1-based class number, so 503 selects class index
        // 2. At 100 or below no class is selected.
        int CSEL = RuntStatus.ParameterId > 100 ? RuntStatus.ParameterId % 100 : -1;

        lblClass.Visible = true;
         cbxClass.Visible = true;
        // The old binding is cleared first so the new list replaces it and, for parameters without
        // classes, nothing is left showing.
        cbxClass.DataSource = null;
        if ( cbxParam.Text == "Tracer")
        {
           cbxClass.DataSource = m_model.TracerModule.Classes.ClassList;
        }
        else if ( cbxParam.Text == "Chemical Fate and Transport" )
        {
           cbxClass.DataSource = m_model.ChemFate.Classes.ClassList;
        }
        else if ( cbxParam.Text == "Cohesives")
        {
           // The first NSED sediment classes are shown as cohesives and the remaining ones as
           // non-cohesives.
           cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList ();
        }
        else if ( cbxParam.Text == "Non-Cohesives")
        {
           cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList ();
        }
        else if (cbxParam.Text == "Eutrophication")
        {
           // One item per water quality variable: Text is its group name and Value is its 0-based
           // index as a string. quantityGroups must hold at least NWQV entries.
           var quantityGroups = new List<string>();
           var list = new List<ComboboxItem>();
           quantityGroups = m_model.Parameters.QuantityGroupsWQ(false);
           for (var i=0; i<m_model.WQModule.NWQV;i++)
           {
              ComboboxItem item = new ComboboxItem();
              item.Text = quantityGroups[i];
              item.Value = i.ToString();
              list.Add(item);
           }
           cbxClass.DataSource = list;
         }
        else
        {
           lblClass.Visible = false;
           cbxClass.Visible = false;
        }
        // The stored class is selected only when the list has that many items; otherwise the
        // binding's default selection stays.
        if ( CSEL != -1)
        {
           if ( cbxClass.Items.Count > 0 )
            if (CSEL-1 < cbxClass.Items.Count) 
               cbxClass.SelectedIndex = CSEL -1;
        }

     }
      
      bool CreateBatchScript(string path, string strFileName)
      {
         var exe  = frmRun.EFDC_EXE;
         int icnt = ( int ) nudOMP.Value;
         int offs = 0;
         // An unparsable KMP offset counts as 0.
         offs = txtKMP_Offset.Text.ParseTo<int>(0);
         string strNT = String.Format( " -NT{0}", icnt );
         string strParam = strNT;

         try
         {
            // MPI is written into the script only when the MPI box is checked and a decomposition
            // with ND above 0 exists. The process count falls back to 1 without one.
            var batch_config = new BatchScriptConfig
            {
               OmpThreads = icnt,
               KmpOffset = offs,
               IsMpiEnabled = IsDecomp && m_decomp != null && m_decomp.ND > 0,
               MpiProcesses = m_decomp?.ND ?? 1
            };
            // The last argument asks for a pause at the end of the script unless "Do not pause" is
            // checked.
            string script = batch_config.BuildScript(path, exe, INTEL_MPI_EXE, strParam, !chkNoPause.Checked);

            using(StreamWriter fileWriter = new StreamWriter(strFileName))
            {
               fileWriter.Write(script);
            }
         }
         catch(Exception ex)
         {
            // A write failure is reported for the file and returns false, so RunEFDCPlus starts
            // nothing.
            CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            return false;
         }
         return true;
      }

      void SetRunLogHorizontalScroll()
      {
         // Does nothing when the log is empty. Otherwise the QA page is added once and brought to
         // the front, so the logged issues are visible.
         if (lstRunLogs.Items.Count > 0)
         {
            if (!tpEFDCRun.Contains(tbQACheck))
               tpEFDCRun.TabPages.Add(tbQACheck);

            lstRunLogs.IntegralHeight = true;
            this.tpEFDCRun.SelectedTab = this.tbQACheck;
         }
      }

      int GetDisplayParamIndex()
      {
         // Maps the selected parameter name to the fixed display code used by
         // ApplyStatusParameter, or -1 for no match; GetDisplayParamValue below is its inverse.
         if (cbxParam.Text.Equals("TSS"))
            return 0;

         if (cbxParam.Text.Equals("Salinity"))
            return 1;

         if (cbxParam.Text.Equals("Temperature"))
            return 2;

         if (cbxParam.Text.Equals("Tracer"))
            return 3;

         if (cbxParam.Text.Equals("Chemical Fate and Transport"))
            return 4;

         if (cbxParam.Text.Equals("Cohesives"))
            return 5;

         if (cbxParam.Text.Equals("Non-Cohesives"))
            return 6;

         if (cbxParam.Text.Equals("Eutrophication"))
            return 7;

         return -1;
      }

      string GetDisplayParamValue(int value)
      {
         // Returns "" for codes outside 0 to 7; that matches no cbxParam entry, so no parameter is
         // selected.
         if (value == 0)
            return "TSS"; 
         if (value == 1)
            return "Salinity"; 
         if (value == 2)
            return "Temperature"; 
         if (value == 3)
            return "Tracer"; 
         if (value == 4)
            return "Chemical Fate and Transport"; 
         if (value == 5)
            return "Cohesives"; 
         if (value == 6)
            return "Non-Cohesives"; 
         if (value == 7)
            return "Eutrophication"; 

         return "";
      }

      void BindDisplayParams()
      {
         // Only modules that are switched on are listed, always in this order, so positions in
         // cbxParam differ from the fixed codes when an earlier module is off.
         this.cbxParam.Items.Clear();
         if(m_model.IsSedimentOn)
            this.cbxParam.Items.Add("TSS");
         if(m_model.IsSalinityOn)
            this.cbxParam.Items.Add("Salinity");
         if(m_model.IsTemperatureOn)
            this.cbxParam.Items.Add("Temperature");
         if(m_model.TracerModule.Enabled)
            this.cbxParam.Items.Add("Tracer");

         if(m_model.ChemFate.Enabled)
            this.cbxParam.Items.Add("Chemical Fate and Transport");
         if(m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
            this.cbxParam.Items.Add("Cohesives");
         if(m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
            this.cbxParam.Items.Add("Non-Cohesives");
         if (m_model.IsWaterQualityOn)
            this.cbxParam.Items.Add("Eutrophication");
      }

       void DeleteOutputFiles( string OutputPath)
      {
         System.IO.DirectoryInfo localFolder = new System.IO.DirectoryInfo(OutputPath);

         // GetFiles with a pattern searches only this folder, not subfolders. Each file goes
         // through DeleteFile, so one undeletable file does not stop the rest.
         System.IO.FileInfo[] files = localFolder.GetFiles("*.out");
         foreach (System.IO.FileInfo file in files)
         {
            DeleteFile(file);
         }

         files = localFolder.GetFiles("*.log");
         foreach (System.IO.FileInfo file in files)
         {
            DeleteFile(file);
         }
         
         files = localFolder.GetFiles("*.txt");
         foreach (System.IO.FileInfo file in files)
         {
            DeleteFile(file);
         }

         files = localFolder.GetFiles("bedinit.*");
         foreach (System.IO.FileInfo file in files)
         {
            DeleteFile(file);
         }
      }

       /// <summary>
       /// Logs a delete warning through the original console, then routes the console back
       /// to the run log list.
       /// </summary>
       private void ShowWarningMessageWhenDeleteFile(string mesage)
      {
         // Restoring the original writer around the log call and then installing a new
         // ListBoxWriter leaves Console.Out pointing at the run log list afterwards, whatever it
         // pointed at before.
         Console.SetOut(originalConsoleOut);
         EVRALIX.Common.SystemHelpers.LimitedLogger.Log(mesage);
         Console.SetOut(new ListBoxWriter(lstRunLogs));
      }

       /// <summary>
       /// Deletes one output file, logging each permission / lock / security / unexpected failure
       /// through <see cref="ShowWarningMessageWhenDeleteFile"/>.
       /// </summary>
       void DeleteFile(System.IO.FileInfo file)
       {
           try
           {
               // Each failure becomes a warning and the method returns normally, so the callers
               // keep deleting the other files. The specific catches must stay ahead of the
               // general one.
               file.Delete();
           }
           catch (UnauthorizedAccessException)
           {
               ShowWarningMessageWhenDeleteFile($"Warning: You do not have permission to delete this file {file.Name}.");
           }
           catch (IOException)
           {
               ShowWarningMessageWhenDeleteFile($"Warning: The file {file.Name} is in use by another process or an I/O error occurred.");
           }
           catch (System.Security.SecurityException)
           {
               ShowWarningMessageWhenDeleteFile($"Warning: You do not have the required permission to delete this file {file.Name}.");
           }
           catch (Exception ex)
           {
               ShowWarningMessageWhenDeleteFile($"Warning: Cannot delete file {file.Name}. An unexpected error occurred: {ex.Message}");
           }
       }

     private void btnRun_Click(object sender, System.EventArgs e)
     {
         // A model cannot run with zero reference periods, so check it before anything else.
         var run_period_timing = m_model.JsonInputData.RunControl.Timing;
         if (run_period_timing.NumberRefPeriods < 1)
         {
             DialogService.Show(
                 "The Number of Reference Periods must be at least 1. Set the end of the run in Simulation Timing Options.",
                 "Run Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
             tpEFDCRun.SelectedTab = tpModelTiming;
             btnEditTiming.Focus();
             return;
         }

       string EFDC_PlusEXE = frmRun.EFDC_EXE;
       // The chosen file name without extension must contain this name plus the product version,
       // compared upper-cased. Answering anything but Yes stops the run.
       string strEXE = "EFDCPlus_MPI_" + Act_Program.ProdVersion;
       if ( Path.GetFileNameWithoutExtension(EFDC_PlusEXE).ToUpper().IndexOf( strEXE.ToUpper() ) < 0)
       {
         string prompt = string.Format("The EFDC+ executable selected for the EFDC+ model is not a valid EFDC+ version.\nPlease select the valid {0} executable.\nDo you want to continue?", strEXE);
         var dlgResult = DialogService.Show( prompt, "Run Error",
                              MessageBoxButtons.YesNo, MessageBoxIcon.Error);

         if ( dlgResult != DialogResult.Yes)
            return;
       }

       // A missing executable opens the browse dialog before the run goes on.
       if (!System.IO.File.Exists(EFDC_PlusEXE))
           btnBrowse_Click(sender, e); 

         // cancel collects failures that still let the other checks run, while hard stops return
         // at once. outputPathToClear holds the old-output deletion back until every check has
         // passed.
         bool cancel = false;
       string outputPathToClear = null;
       int cores;
       if (m_model.WorkPath != null)
       {
          // Bring the MPI readout and the standalone decomp.jnp in line first, so the checks below see the current layout.
          RefreshMpiInfo();

          // MPI checked with a single domain is a hard stop, because there is nothing to split.
          if (chkUseMPI.Checked && numDomains <= 1)
          {
             DialogService.Show( "Domain Decomposition (MPI) is selected, but the grid is a single domain.\nUse Edit Domain Decomposition to divide it, or turn MPI off.", "Run Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
             return;
          }

          // GetDecomp also writes decomp.jnp and refreshes the owner, even when it reports the
          // layout invalid.
          if (GetDecomp() == false)
             cancel = true;

          // MPI status is checked only when the user selected the MPI.
          if (chkUseMPI.Checked && numDomains > 1)
          {
             // Structured layouts only: cut-line models have no fixed widths.
             if (UsesCutLines == false && m_decomp != null && m_decomp.Widths != null && m_decomp.Heights != null)
                m_model.Grid.SubDomainTopology(m_decomp.Widths.ToArray(), m_decomp.Heights.ToArray(), true);

             // Any MPI restriction failure is shown and cancels the run, but the remaining checks
             // still run.
             string data_msg = "";
             if (m_model.ModelValidator.CheckMPIRestrictions( out data_msg ) == false)
             {
                DialogService.Show( data_msg, "Run Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                cancel = true;
             }
          }
        
          // From here on console output goes to the run log list; each path that leaves early has
          // to restore originalConsoleOut.
          System.IO.TextWriter console = new ListBoxWriter(lstRunLogs);
          Console.SetOut(console);
          // OutputPath ends in a separator, so the concatenation yields the #output\EE_WS.OUT
          // file.
          string OutputPath = Path.Combine(m_model.WorkPath, "#output\\");

          if (File.Exists(Path.Combine(OutputPath + "EE_WS.OUT")))
          {
             // If the overwrite check is not set, let know that EFDC+ does not start.
             if (!chkOverwrite.Checked)
             {
                DialogService.Show( EVRALIX.EFDC.Constants.EFDCWillNotStart, EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error );
                tpEFDCRun.SelectedTab = tbGeneral;
                Console.SetOut(originalConsoleOut);
                return;
             }

             // Keep the old outputs when continuing from a restart.
             if (!(m_model.JsonInputData.RunControl.RestartOptions.Read && m_model.JsonInputData.RunControl.RestartOptions.Continuation) )
                outputPathToClear = OutputPath;
          }
       }

       // The demo mode allows one core only.
       if (PelriRio.LicInfo.IsActivated && PelriRio.LicInfo.IsDemo &&  nudOMP.Value > 1)
       {
          DialogService.Show( "The Demo Mode only allows for 1 core. Contact EVRALIX (https://www.vendor.example) for an unrestricted license.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Error );
          // The thread count is forced down to 1 and nothing runs; the user presses Run again to
          // go ahead.
          nudOMP.Value = 1;
          Console.SetOut(originalConsoleOut);
          return;
       }
       else
       {
          // The limit is the logical processor count shown in txtMaxOMP, or 1 if it does not
          // parse. Asking for that many or more prompts, and any answer but Yes cancels.
          cores = EVRALIX.Common.Parse.ParseInt( txtMaxOMP.Text, 1 );
          if (nudOMP.Value >= cores && DialogService.Show( "You want to use all CPU cores for running the model.\nThis could slow down the simulation.\nYou are advised to leave at least one CPU core for the system.\"+Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) != DialogResult.Yes)
             cancel = true;
       }

       // The log is cleared before the QA check, so the list holds only this run's messages.
       lstRunLogs.Items.Clear();

       // Both flags are copied to the model even when the run is cancelled.
       m_model.CheckAllTimeSeriesForTiming = chkAllTimeSeriesForTiming.Checked;
       m_model.isAutoGen = chkAutoGen.Checked;

      if (cancel)
         Console.SetOut(originalConsoleOut);

      // Run EFDC Executable
      if (cancel == false)
      {
          // Old outputs are removed only now, once the run is going ahead, and never for a restart
          // continuation.
          if (outputPathToClear != null)
             DeleteOutputFiles(outputPathToClear);

          // The user can bypass the model data check.
          if(!chkBypassQC.Checked)
         {
            // If data check is successful or user clicked OK to run EFDC+, proceed with run.
            if(m_model.ModelValidator.CheckEFDCData(chkAllTimeSeriesForTiming.Checked) == EVRALIX.EFDC.ModelValidator.CheckEFDCDataResult.OK)
            {
               RunEFDCPlus(chkUseMPI.Checked);
            }
            else
            {
               // The QA page is brought up with the logged issues before the prompt, so the user
               // can read them before choosing.
               SetRunLogHorizontalScroll();
               if(DialogService.Show("There are some QA issues (see [Work Log] window). Do you want to continue running EFDC+?.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                  RunEFDCPlus(chkUseMPI.Checked);
            }
         }
          else
             // Check Data option is off, run EFDC+ anyway.
             RunEFDCPlus(chkUseMPI.Checked);

         (parent as frmMain).SetLogConsole();
      }   
    }

    private void ApplyRunSettings()
    {
        var runControl = m_model.JsonInputData.RunControl;
        var explorer = m_model.JsonInputData.Linkages.Explorer;

        m_model.RunTitle = txtRunTitle.Text;
        m_model.ProjectTitle = txtProjectTitle.Text;
        // ISLOG is stored as 1 or 0 from the checkbox; ShowValues treats any value of 1 or more as
        // checked.
        m_model.Restart.ISLOG = ChkWriteLog.Checked ? 1 : 0;
        runControl.DebugOptions.GlobalEnable = chkEnableDiagnostics.Checked;
        var doCheckNegativeDepths = ChkNegativeDepthCourant.Checked;
        // The single diagnostics box drives four switches together: negative-depth checking set to
        // 2, and the CFL diagnostics plus the two hydro flags set to 1, or all of them set to 0.
        runControl.DebugOptions.CheckNegativeDepths = doCheckNegativeDepths ? 2 : 0;
       runControl.DebugOptions.CFLDiagnostics = doCheckNegativeDepths ? 1 : 0;
       m_model.HydroModule.ISCCA = doCheckNegativeDepths ? 1 : 0;
       m_model.HydroModule.ISCFLM = doCheckNegativeDepths ? 1 : 0;
        // An unparsable step count is stored as 0.
        m_model.Timing.NTSMMT = this.txtSteps.Text.ParseTo<int>(0);
        // Recompute I/J from L only when L has been edited; rounding an unedited L back to I/J
        // could move the watched cell when the requested one is inactive.
        if (txtShowL.Text != m_shownL)
            CommitShowCell(true);
        // Unparsable I, J or interval text keeps the value already stored.
        runControl.RuntimeStatus.Ishow = Parse.ParseInt(this.txtShowI.Text, runControl.RuntimeStatus.Ishow);
        runControl.RuntimeStatus.Jshow = Parse.ParseInt(this.txtShowJ.Text, runControl.RuntimeStatus.Jshow);
        runControl.RuntimeStatus.EchoFreq = Parse.ParseLng(this.txtInterval.Text, runControl.RuntimeStatus.EchoFreq);
        // Writes the chosen parameter and class back as a ParameterId code.
        ApplyStatusParameter();

        explorer.Arrays.Enable = chkEEArrays.Checked;
        // The linkage and the flags below are reset only when the parsed interval differs from the
        // stored one. A non-positive or unparsable value keeps the old interval, but the flags are
        // still set.
        var frequency = StringExtensions.ParseTo<double>(this.txtFreq.Text, 0);
        if (frequency != explorer.Interval)
        {
            explorer.Interval = frequency > 0 ? frequency : explorer.Interval;
            m_model.Linkage.ISPPH = 1;
            m_model.Linkage.IPPHXY = 3;
            m_model.Dummy.NPVPH = m_model.Linkage.GetNPPPH();
            m_model.Dummy.ISVPH = 1;
            m_model.Dummy.IVPHXY = 3;
            // The first seven ISSPH entries are set to 1.
            for (var n = 0; n < 7; n++)
                m_model.Dummy.ISSPH[n] = 1;
        }
    }

    private void ApplyStatusParameter()
    {
        var runtimeStatus = m_model.JsonInputData.RunControl.RuntimeStatus;
        var index = GetDisplayParamIndex();

        // Codes are the hundreds block plus the 1-based class: Tracer with the second class gives
        // 300 + 1 + 1 = 302, Cohesives with the first gives 601. No class selected (index -1)
        // gives the bare block, for example 600. A name with no match leaves the code unchanged.
        switch (index)
        {
            case 0:
            case 1:
            case 2: // TSS / Salinity / Temperature
                runtimeStatus.ParameterId = index;
                break;
            case 3: // Tracer
                runtimeStatus.ParameterId = 300 + cbxClass.SelectedIndex + 1;
                break;
            case 4: // Chemical Fate and Transport
                runtimeStatus.ParameterId = 500 + cbxClass.SelectedIndex + 1;
                break;
            case 5: // Cohesives
                runtimeStatus.ParameterId = 600 + cbxClass.SelectedIndex + 1;
                break;
            case 6: // Non-Cohesives
                runtimeStatus.ParameterId = 700 + cbxClass.SelectedIndex + 1;
                break;
            case 7: // Eutrophication
                runtimeStatus.ParameterId = 800 + cbxClass.SelectedIndex + 1;
                break;
        }
    }

    // The cell the user has asked to watch. L is the 1-based cell ID, I and J are column and row.
    // The three refer to one cell, so whichever field changes the others are recomputed.
    void CommitShowCell(bool fromL)
    {
        // L is 1-based while cell IDs are 0-based, so an L of 25 looks up Cell(24). Text that does
        // not parse is read as 0.
        var cell = fromL
            ? m_model.Grid.Cell(Parse.ParseInt(txtShowL.Text, 0) - 1)
            : m_model.Grid.Cell(Parse.ParseInt(txtShowI.Text, 0), Parse.ParseInt(txtShowJ.Text, 0));

        if (cell != null)
        {
            txtShowI.Text = cell.Col.ToString();
            txtShowJ.Text = cell.Row.ToString();
        }
        else if (fromL)
        {
            // Not a cell - reanchor the fields to where the model is watching.
            cell = m_model.Grid.Cell(Parse.ParseInt(txtShowI.Text, 0), Parse.ParseInt(txtShowJ.Text, 0));
        }

        // m_shownL records the L now on screen, so txtShowL_Leave and ApplyRunSettings act only
        // when the user has typed something new. If neither lookup finds a cell, L is left blank.
        m_shownL = cell != null ? (cell.ID + 1).ToString() : "";
        txtShowL.Text = m_shownL;
    }

    private void txtShowI_Leave(object sender, EventArgs e) => CommitShowCell(false);

    private void txtShowJ_Leave(object sender, EventArgs e) => CommitShowCell(false);

    private void txtShowL_Leave(object sender, EventArgs e)
    {
        if (txtShowL.Text != m_shownL)
            CommitShowCell(true);
    }

    private bool WriteRunInput()
    {
        // The form's values must reach the model before it is serialized, or the file would keep
        // the old settings.
        ApplyRunSettings();
        return m_model.WriteEfdcPlusJnp(m_model.WorkPath);
    }

     void RunEFDCPlus(bool domainDecomposition)
      {
          // A telemetry event is recorded before any checks, so it counts attempts even when the
          // method stops early.
          Telemetry.Capture("model_run_launched");
          this.Cursor = Cursors.WaitCursor;
      string pathOrg = System.IO.Directory.GetCurrentDirectory();
         // Without a work path the process's current folder is used; if that is empty too, the
         // user is asked to save first.
         string path_model = (m_model.WorkPath != null) ? m_model.WorkPath : pathOrg;
         if (string.IsNullOrEmpty( path_model ))
         {
            DialogService.Show( "Please save model before running EFDC+", EVRALIX.EFDC.EE_Config.ApplicationName() );
            this.Cursor = Cursors.Default;
             return;
         }
        
      // The current folder is switched to the model folder, and each exit below resets it to the
      // application's base folder rather than the one saved in pathOrg.
      System.IO.Directory.SetCurrentDirectory(path_model);

      string strBATFile = System.IO.Path.Combine( path_model, "0run_efdc.bat" );

      // Write efdcplus.jnp from the settings on this form's tabs.
      if (!WriteRunInput())
      {
         System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
         this.Cursor = Cursors.Default;
         DialogService.Show( "EFDC+ was not started because efdcplus.jnp could not be written to\n" + path_model + "\n\nThe run would have used the settings already in that file.", "Run Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
         return;
      }

            var config = new EE_Config(m_model);
            // A change log entry is written into the model's run log before launch.
            config.WriteChangeLogWhenRunningModel(ref m_model.Run_Log, m_model.WorkPath);

            // The settings are saved only once the input file is written, so a failed write leaves
            // the stored choices unchanged.
            CommonLib.SaveSetting("EFDC.EXE", frmRun.EFDC_EXE);      
            CommonLib.SaveSetting("EFDC.OMPThreads", nudOMP.Value.ToString() );
            CommonLib.SaveSetting("INTEL_MPI", INTEL_MPI_EXE );
            CommonLib.SaveSetting("MPI_DECOMP", chkUseMPI.Checked ? "1" : "0" );

            if (this.parent is frmMain)
                (this.parent as frmMain).UpdateActiveModelInfo();

            // With no script, nothing is started, but the steps after this block still mark the
            // run as launched and close the form.
            if (CreateBatchScript(path_model, strBATFile))
            {
                try
                {
                   // Only Windows starts a .bat: elsewhere the solver is started as the script starts it (in the
                   // model folder, with the thread count), and its end comes on the main window's thread.
                   bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
                   ProcessStartInfo batStart = isWindows ? new ProcessStartInfo( strBATFile ) : new ProcessStartInfo(frmRun.EFDC_EXE, "-NT" + (int)nudOMP.Value) { WorkingDirectory = path_model, UseShellExecute = false };
                   var run = Process.Start(batStart);
                   if (run != null)
                   {
                      // Off Windows, Exited is marshalled to the parent window's thread. On
                      // Windows no SynchronizingObject is set, and Process then raises Exited on a
                      // thread-pool thread.
                      if (!isWindows) run.SynchronizingObject = this.parent;
                      run.EnableRaisingEvents = true;
                      run.Exited += pEFDCPlus_Exited;
                   }
                }
                catch (Exception ex)
                {
                    // A failure to start is only reported through Sentry; the form still closes
                    // with OK.
                    SentrySdk.CaptureException(ex);
                }
         }
         // RunFolder and isRunLaunched let the main window find and watch the run after this form
         // closes.
         m_model.RunFolder = path_model;
         m_model.isRunLaunched = true;
         (this.parent as frmMain)?.WatchRun();
      System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
      this.Cursor = Cursors.Default;

      // OK tells the caller a run was launched, and the form closes right away.
      this.DialogResult = DialogResult.OK;
      this.Close();
     }

    private void pEFDCPlus_Exited(object sender, EventArgs e)
    {
        // Shows a re-scan notice, then passes the event on with this form as sender, so the
        // listener can re-read the outputs.
        DialogService.Show("Re-Scan Model output.");
        // pass the event up one level
        if (OnExited != null)
        {
            OnExited(this, e);
        }
    }

     private void btnBrowse_Click(object sender, System.EventArgs e)
     {
        try
        {
            var frmEXE = frmRun.EFDC_EXE;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = Path.GetFileName(frmEXE);
            // The dialog opens in the folder of the current executable if that file exists, and
            // otherwise in the application's own folder.
            dlg.InitialDirectory = System.IO.File.Exists(frmEXE)
                                   ? Path.GetDirectoryName(frmEXE)
                                   : Path.GetDirectoryName(Application.ExecutablePath);
            dlg.Filter = "EFDC+ executable (*.exe)|*.exe|All files (*.*)|*.*" ;
            dlg.Title  = "Select the EFDC+ Executable";

            IntPtr fileNameBox = IntPtr.Zero;
            int    attempts    = 0;
            // While the modal dialog is open its message loop keeps this timer ticking. Every 100
            // ms the timer looks for the focused file name box and scrolls it back to the start of
            // the text.
            using (System.Windows.Forms.Timer scrollHome = new System.Windows.Forms.Timer())
            {
                scrollHome.Interval = 100;
                scrollHome.Tick += (s, args) =>
                {
                    if (fileNameBox == IntPtr.Zero)
                        fileNameBox = FocusedEditBox();

                    // Stops once the box is at its start or after 26 ticks, about 2.6 seconds,
                    // whichever comes first. The found handle is kept between ticks.
                    if (ScrollFileNameBoxHome(fileNameBox) || ++attempts > 25)
                        scrollHome.Stop();
                };
                scrollHome.Start();

                // A cancelled dialog changes nothing; the using block disposes the timer either
                // way.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
            }

            // The picked path becomes the static executable path and is saved at once, so later
            // runs and new forms use it.
            frmEXE = dlg.FileName;
             txtExecutable.Text = Path.GetFileName(frmEXE);
          EFDC_EXE = frmEXE;
            EVRALIX.Common.CommonLib.SaveSetting("EFDC.EXE", EFDC_EXE);
        }
        catch (Exception ex)
        {
            DialogService.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
        }
     }

      private static IntPtr FocusedEditBox()
      {
         // The managed focused control stands for user32's GetFocus and GetClassName, which Mono
         // does not have: an edit box is a TextBoxBase.
         Control focused = Form.ActiveForm?.ActiveControl;
         // Only a TextBoxBase counts; anything else returns zero, so the next tick tries again.
         return focused is TextBoxBase ? focused.Handle : IntPtr.Zero;
      }

      private static bool ScrollFileNameBoxHome(IntPtr fileNameBox)
      {
         if (fileNameBox == IntPtr.Zero)
            return false;

         // Nothing to scroll until the dialog has filled in the file name.
         if ((int)SendMessage(fileNameBox, WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero) == 0)
            return false;

         // EM_POSFROMCHAR for character 0 returns its position with x in the low word. Read as a
         // signed short, a non-negative x means the start of the text is already visible, so
         // nothing needs doing.
         var caret = (uint)(int)SendMessage(fileNameBox, EM_POSFROMCHAR, IntPtr.Zero, IntPtr.Zero);
         if ((short)(caret & 0xFFFF) >= 0)
            return true;

         // Otherwise the caret moves to position 0 and is scrolled into view, which brings the
         // start of the file name back on screen.
         SendMessage(fileNameBox, EM_SETSEL,        IntPtr.Zero, IntPtr.Zero);
         SendMessage(fileNameBox, EM_SCROLLCARET,   IntPtr.Zero, IntPtr.Zero);

         return true;
      }

      private void btnClose_Click(object sender, System.EventArgs e)
      {
        try
        {
            // Closing also validates and saves the decomposition. Any exception is reported
            // through Sentry so the form still closes.
            GetDecomp();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
        // Executable, thread count and MPI launcher are saved on close; the MPI on/off setting is
        // saved only by a run.
        CommonLib.SaveSetting("EFDC.EXE", frmRun.EFDC_EXE);
        EVRALIX.Common.CommonLib.SaveSetting("EFDC.OMPThreads", nudOMP.Value.ToString() );
        EVRALIX.Common.CommonLib.SaveSetting("INTEL_MPI", INTEL_MPI_EXE );
            
        this.Close();
      }
    private void frm_Run_Load(object sender, EventArgs e)
    {
        // All controls are filled from the model when the form loads, not in the constructor.
        ShowValues();
    }

     private void lstRunLogs_DrawItem(object sender, DrawItemEventArgs e)
     {
        e.DrawBackground();
        int index = e.Index;
        // A negative index means there is no item, for example in an empty list, so only the
        // background is drawn.
        if (index < 0)
           return;
        
        var item = (ComboboxItem)lstRunLogs.Items[index];
        string text = item.Text;
        // The first match decides the colour: an "Error" or "Failed" prefix is red, a "Warning"
        // prefix orange, text containing the solver name blue, "Done" green, anything else gray.
        // So "Warning: ...EFDC..." is orange.
        Color color = System.Drawing.Color.Gray;
        if (text.StartsWith("Error"))
           color = System.Drawing.Color.Red;
        else if (text.StartsWith("Failed"))
           color = System.Drawing.Color.Red;
        else if (text.StartsWith("Warning"))
           color = System.Drawing.Color.Orange;
        else if (text.Contains("EFDC"))
           color = System.Drawing.Color.Blue;
        else if (text.Contains("Done"))
           color = System.Drawing.Color.Green;

        // Each item's Value holds its time stamp, drawn before the text as HH:mm:ss.
        text = string.Format("{0:HH:mm:ss} - ", (DateTime)item.Value) + item.Text;

        e.Graphics.DrawString(text, this.Font, new SolidBrush(color), e.Bounds);
     }

     private void lstRunLogs_MeasureItem(object sender, MeasureItemEventArgs e)
     {
        try
        {
           // Each row is as tall as its text wrapped to the list's width, which lets long messages
           // use several lines.
           e.ItemHeight = (int)e.Graphics.MeasureString(lstRunLogs.Items[e.Index].ToString(), lstRunLogs.Font, lstRunLogs.Width).Height;
        }
        catch(Exception)
        {
           // Silently ignore - this can occur during form closing
        }
     }

     private void lstRunLogs_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
     {
        // Ctrl+C copies the selected lines, one per line; with nothing selected the clipboard is
        // left alone.
        if (e.Control && e.KeyCode==Keys.C)
        {
           var sb = new StringBuilder();
           foreach (var item in lstRunLogs.SelectedItems)
               sb.AppendLine(item.ToString());

           if (sb.Length > 0)
             EVRALIX.Common.CommonLib.ClipboardSetText(sb.ToString());
        }
     }

      private void ShowLogType()
      {
         int s = 0;
         // This uses the position in cbxParam, which lists only the enabled modules, so it matches
         // the fixed codes only when every earlier entry is present.
         int curSelectIndex = this.cbxParam.SelectedIndex;

         // 0: Display Parameter
         if (curSelectIndex >=3)       // if display param is tracer, fate, etc, we need classes option
         {
            // 1: Class
            int clsSelectIndex = this.cbxClass.SelectedIndex;
            if ( this.cbxClass.Items.Count > 0)
            {
               // Example: position 3 with the first class gives 3 * 100 + 1 = 301. Position 4
               // gives (4 + 1) * 100 + 1 = 501, skipping the 400 block.
               s = curSelectIndex >= 4 ? ((curSelectIndex + 1) * 100) + (clsSelectIndex + 1) :
                             curSelectIndex * 100 + (clsSelectIndex + 1);
              switch (curSelectIndex)
              {
                  case 0:   case 1:   case 2:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = curSelectIndex; 
                     break;           // TSS, salinity, temperature
                  case 3:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 300 + (clsSelectIndex + 1); 
                     break;       // tracer
                  case 4:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 500 + (clsSelectIndex + 1); 
                     break;         // fate
                  case 5:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 600 + (clsSelectIndex + 1); 
                     break;         // cohesive
                  case 6:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 700 + (clsSelectIndex + 1); 
                     break;         // non-cohesive
                  case 7:
                     m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 800 + (clsSelectIndex + 1); 
                     break;         // wq
               }
            }
            else
               s = -1;
         }
         else
             s = curSelectIndex;

         // -1 marks a parameter whose class list is empty and is shown as an empty box.
         this.txtLogType.Text = (s != -1) ? s.ToString() : string.Empty;
      }

      private void frmRun_HelpButtonClicked( object sender, System.ComponentModel.CancelEventArgs e )
      {
         EVRALIX.Common.CommonLib.ShowHelp( this );
      }

      private void frmRun_HelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
      {
         var ctl = ( Control ) sender;
         EVRALIX.Common.CommonLib.ShowHelp( this );
         // The event is marked handled, so it is not passed on to parent controls after help is
         // shown.
         hlpevent.Handled = true;
      }
      void UpdateTotalCores()
      {
         // Example: MPI on with 4 domains and 2 threads each shows 8. MPI off shows the thread
         // count alone.
         int domains = chkUseMPI.Checked ? Math.Max(1, numDomains) : 1;   // One EFDC+ run per decomposition domain
         int cpuPerDomain = (int)nudOMP.Value;                            // Threads per run
         txtTotalUsedCores.Text = (domains * cpuPerDomain).ToString();
      }

      private void chkUseMPI_CheckedChanged(object sender, System.EventArgs e)
      {
         lblKMP_Offset.Visible = !chkUseMPI.Checked;
         txtKMP_Offset.Visible = !chkUseMPI.Checked;
         if (chkUseMPI.Checked)
         {
            // Checking the box adds grbMPI's height (151) to the options group, pushes the two
            // groups below it down and grows the window. Clearing it undoes that, for example 322
            // back to 171. This stays balanced only because CheckedChanged fires on real changes
            // alone.
            this.grbHybridOptions.Height = this.grbHybridOptions.Height + this.grbMPI.Height;
            this.grbEXE.Top = this.grbEXE.Top + this.grbMPI.Height;
            this.grbGeneral.Top = this.grbGeneral.Top + this.grbMPI.Height;
            this.Height = this.Height + this.grbMPI.Height;

            // Opening the MPI panel recomputes the domains, so its readout and numDomains are
            // current.
            RefreshMpiInfo();
         }
         else
         {
            this.grbHybridOptions.Height = this.grbHybridOptions.Height - this.grbMPI.Height;
            this.grbEXE.Top = this.grbEXE.Top - this.grbMPI.Height;
            this.grbGeneral.Top = this.grbGeneral.Top - this.grbMPI.Height;
            this.Height = this.Height - this.grbMPI.Height;
         }
         grbMPI.Visible = chkUseMPI.Checked;
         UpdateTotalCores();
      }

   private void frmRun_Validated(object sender, System.EventArgs e)
   {
      // After validation the MPI box is reset to whether the grid actually has more than one
      // domain.
      chkUseMPI.Checked = numDomains > 1;
   }

   private void nudOMP_ValueChanged(object sender, EventArgs e)
   {
      // Keeps the core total in step with the thread count.
      UpdateTotalCores();

   }
   }  // end of public class frmRun
}// end of namespace EVRALIX.EE
