/*
 * Shows a model's output and linkage options in a tabbed dialog and writes them back into the
 * model in btnOK_Click. SetControls copies model fields into the controls, turning coded values
 * into check states, minutes and list selections, and btnOK_Click runs the reverse conversions in
 * a fixed order where later blocks read flags that earlier blocks set. The model reference stored
 * by SetControls is shared by every handler, so a model has to be set before any of them runs. Two
 * check-box trees list NetCDF and array outputs; their checks cascade to child nodes and are read
 * back into model flags by node tag. The remaining handlers keep the cell position boxes, the
 * parameter and class lists and the help topic in step with what the user picks.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Settings dialog that loads output and linkage options from a Model in SetControls and writes
    /// them back only in btnOK_Click. Cancel leaves the model untouched.
    /// </summary>
    public class frmLinkage : frmBase
    {
        #region Variables
        /// <summary>
        /// The model being edited. It is set only by SetControls with a non-null model; btnOK_Click
        /// and the other handlers all read and write through it.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        const int TVM_SETITEM = 0x110D;
        const int TVIF_STATE = 0x0008;
        const int TVIS_STATEIMAGEMASK = 0xF000;

        int tempISINWV = 0;
        int tempINVAR = 0;
        int tempHYD = 0;
        int tempTURB = 0;
        int tempHEAT = 0;
        int tempWQ = 0;
        #endregion

        #region Form Components

        /// <summary>
        /// Win32 SendMessage overload that passes a TVITEM by reference, so the native side reads
        /// the fields named in its mask; CharSet.Auto matches the struct's own text marshalling.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        #region TVITEM Structure

        /// <summary>
        /// Sequential layout with auto charset so the struct can be passed by reference to
        /// SendMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        struct TVITEM
        {
            /// <summary>
            /// Bit flags telling the receiver which of the fields below are valid; TVIF_STATE marks
            /// state and stateMask as set.
            /// </summary>
            public int mask;
            /// <summary>
            /// Native handle of the tree item the message applies to.
            /// </summary>
            public IntPtr hItem;
            /// <summary>
            /// Only the bits that are also set in stateMask are applied from this value.
            /// </summary>
            public int state;
            /// <summary>
            /// With TVIS_STATEIMAGEMASK only the state-image bits are selected, which hold a tree
            /// item's check box image.
            /// </summary>
            public int stateMask;
            /// <summary>
            /// Marshalled as a pointer to a platform-width string, matching CharSet.Auto on the
            /// struct.
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;
            /// <summary>
            /// Size of the pszText buffer in characters.
            /// </summary>
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            /// <summary>
            /// Application value stored with the item, pointer-sized so the layout matches the
            /// native struct on both 32-bit and 64-bit processes.
            /// </summary>
            public IntPtr lParam;
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public frmLinkage()
        {
            // Creates and lays out every control; SetControls in the other constructor depends on
            // them existing.
            this.InitializeComponent();
            //reset form icon
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Form overload for input messages coming from the Model
        /// </summary>
        /// <param name="model"></param>
        public frmLinkage(EVRALIX.EFDC.Model model)
            : this()
        {
            // Runs after this(), so the controls it fills are already built.
            this.SetControls(model);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Sets the form controls.
        /// </summary>
        /// <param name="model"></param>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            // Reused by the linkage and velocity blocks below as a per-reference-period output
            // count; each block clamps it to at least 1 before dividing.
            int freq = 0;
            // With no model, the controls keep their designer defaults and m_model stays null, so
            // later handlers that read m_model need a model to have been set first.
            if (model == null)
            {
                return;
            }
            // Stored before BindDisplayParams and the other helpers, which all read m_model rather
            // than the argument.
            m_model = model;

            // Fills the parameter list; it must run before cbxParam.Text is set further down,
            // because the name chosen there can only select an entry that this list already holds.
            this.BindDisplayParams();
            #region General Tab
            //show grid_cell
            this.txtShowI.Text = m_model.ICShow.ToString();
            this.txtShowJ.Text = m_model.JCShow.ToString();

            //write EE_Array
            this.chkWriteEEArray.Checked = m_model.HydroModule.ISINWV == 2;
            // The array-out tree is editable only while the array file option is on, the same rule
            // chkWriteEEArray_CheckedChanged applies later.
            this.trvArrayOut.Enabled = this.chkWriteEEArray.Checked;

            // The text was just filled from the model, so parsing normally returns the same
            // values; the model values are the fallback.
            int col = EVRALIX.Common.Utilities.ParseInt(this.txtShowI.Text, m_model.ICShow);
            int row = EVRALIX.Common.Utilities.ParseInt(this.txtShowJ.Text, m_model.JCShow);
            // Cell may give null for a column and row pair with no cell, in which case the L box
            // keeps its designer text.
            EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(col, row);
            // The L box is 1-based, so a cell with ID 0 shows as 1; txtShowL_Leave undoes this
            // with L - 1.
            if (cell != null)
                this.txtShowL.Text = (cell.ID + 1).ToString();

            //linkage output
            if (m_model.Linkage.ISPPH > 0 && m_model.Linkage.IPPHXY == 3)
            {
                // Water surface counts as on only when the output switch is positive and the
                // format code is 3; any other format leaves the box unchecked.
                this.chkWS.Checked = true;
                freq = m_model.Linkage.NPPPH;
                if (freq < 1)
                    freq = 1;
                // Converts the per-reference-period count into minutes between outputs. For
                // example, TREF 86400 with NPPPH 24 gives 86400 / 24 / 60 = 60. A count below 1 is
                // treated as 1 to avoid dividing by zero.
                this.txtFreq.Text = (m_model.Timing.TREF / freq / 60).ToString();
            }
            else
            {
                // With water surface off, the frequency is shown from the water column slot 3
                // count instead, so txtFreq always gets a value.
                this.chkWS.Checked = false;

                // For example, NPSPH[3] of 48 with TREF 86400 shows 86400 / 48 / 60 = 30 minutes.
                freq = m_model.Dummy.NPSPH[3];
                if (freq < 1)
                    freq = 1;
                this.txtFreq.Text = (m_model.Timing.TREF / freq / 60).ToString();
            }

            //velocity
            if (m_model.Dummy.ISVPH > 0 && m_model.Dummy.IVPHXY == 3)
            {
                // Velocity uses the same on rule as water surface: a positive switch and format 3.
                this.chkVel.Checked = true;
                freq = m_model.Dummy.NPVPH;
                if (freq < 1)
                    freq = 1;
                // When velocity is on, its count replaces the minutes just written by the linkage
                // block, so txtFreq ends up showing the velocity interval.
                this.txtFreq.Text = (m_model.Timing.TREF / freq / 60).ToString();
            }
            else
            {
                this.chkVel.Checked = false;
            }

            //water column
            if (m_model.Dummy.ISSPH[3] > 0 && m_model.Dummy.ISPHXY[3] == 3)
            {
                // Slot 3 of the per-slot switches is the water column output; btnOK_Click writes
                // the same slot.
                this.chkWC.Checked = true;
            }
            else
            {
                this.chkWC.Checked = false;
            }

            //bed layer
            this.txtBedLay_Interval.Text = m_model.Linkage.ISBEXP.ToString();
            // Bed-layer output counts as on only when the water column slot is on and the bed
            // export interval is positive; the interval box is editable only in that case.
            if (m_model.Dummy.ISSPH[3] > 0 && m_model.Linkage.ISBEXP > 0)
            {
                this.chkBedLay.Checked = true;
                this.txtBedLay_Interval.Enabled = true;
            }
            else
            {
                this.chkBedLay.Checked = false;
                this.txtBedLay_Interval.Enabled = false;
            }

            //use linkage
            if (chkWC.Checked || chkWS.Checked || chkVel.Checked || chkBedLay.Checked)
                this.chkLinktoEE.Checked = true;
            else
                this.chkLinktoEE.Checked = false;

            // Bed-layer output is unavailable when neither ISTRAN slot 6 nor 7 is on and KB is
            // below 1.
            if (m_model.ISTRAN[6] < 1 && m_model.ISTRAN[7] < 1 && m_model.KB < 1)
                this.chkBedLay.Enabled = false;

            //sediment diagnosis
            if (m_model.WQModule != null) {
                // The sign of ISSDBIN carries the on state, so the box shows only its size; for
                // example -5 shows as 5.
                this.txtSedDiag_Interval.Text = Math.Abs(m_model.WQModule.SD.ISSDBIN).ToString();
                this.txtRPEM_Interval.Text = m_model.WQModule.RPEM.NRPEMEE.ToString();

                // Diagnosis needs benthic flux on (IWQBEN not 0) and water quality enabled.
                if (m_model.WQModule.IWQBEN == 0 || !m_model.IsWaterQualityOn) {
                    // The check box keeps its designer state here, since only Enabled is changed.
                    this.chkSedDiag.Enabled = false;
                    this.txtSedDiag_Interval.Enabled = false;
                } else {
                    // Enabled only when benthic flux and water quality are both on.
                    this.chkSedDiag.Enabled = true;
                    // A negative ISSDBIN is how the on state is stored; see btnOK_Click.
                    if (m_model.WQModule.SD.ISSDBIN < 0) {
                        this.chkSedDiag.Checked = true;
                    } else {
                        this.chkSedDiag.Checked = false;
                    }
                }
                //rooted plant and epiphyte model
                if (m_model.WQModule.RPEM.NRPEMEE < 1 || !m_model.IsWaterQualityOn) {
                    // A count below 1 means the rooted plant model is off; the box is then cleared
                    // and locked, and any count of 1 or more checks it.
                    this.chkRPEM.Enabled = false;
                    this.chkRPEM.Checked = false;
                    this.txtRPEM_Interval.Enabled = false;
                } else {
                    this.chkRPEM.Enabled = true;
                    this.chkRPEM.Checked = true;
                    this.txtRPEM_Interval.Enabled = true;
                }
            }
            #endregion General Tab

            #region High Frequency
            // Setting these raises the matching CheckedChanged handlers only when the state
            // actually changes.
            this.chkDomain.Checked = m_model.Linkage.UseSnapShots;
            // Only an HFREOUT of exactly 1 counts as on; btnOK_Click writes back 1 or 0.
            this.chkCells.Checked = m_model.Linkage.HFREOUT == 1;

            // Repeats what chkDomain_CheckedChanged does, because that handler does not run when
            // Checked is set to the state it already had.
            if (this.chkDomain.Checked)
            {
                this.btnDm_Setdate.Enabled = true;
                // The textbox shows how many dates are defined, not a date.
                this.txtDomain_Date.Text = m_model.Linkage.Snapshots.Count.ToString();
            }
            else
            {
                this.btnDm_Setdate.Enabled = false;
            }

            if (this.chkCells.Checked)
            {
                this.btnCells_Setdate.Enabled = true;
                // Shows how many cell subsets are defined, in the same way as the domain snapshot
                // count above.
                this.txtCell_Date.Text = m_model.Linkage.Subsets.Count.ToString();
            }
            else
            {
                this.btnCells_Setdate.Enabled = false;
            }
            #endregion High Frequency

            #region WASP/WQ
            // ISWASP codes: 99 maps to CE-QUAL-ICM, 10 to RCA, and 4 to 9 or 17 to WASP.
            // Everything else counts as none.
            if (m_model.HydroModule.ISWASP == 99)
                this.rdbcequalicm.Checked = true;
            else if (m_model.HydroModule.ISWASP == 10)
                this.rdbRCA.Checked = true;
            else if (m_model.HydroModule.ISWASP > 3 && m_model.HydroModule.ISWASP < 10 || m_model.HydroModule.ISWASP == 17)
                this.rdbWASP.Checked = true;
            else
                this.rdbNone.Checked = true;

            // The minutes box is hidden when no water quality model is chosen, matching the radio
            // button handlers.
            this.txtWASPTime.Visible = !this.rdbNone.Checked;
            // RESSTEP is held in seconds and shown in minutes. btnOK_Click multiplies by 60 when
            // saving.
            this.txtWASPTime.Text = (m_model.HydroModule.RESSTEP / 60).ToString("g6");
            #endregion

            #region Time series - Use MLTSMR instead this part
            // Shown only: the box is disabled in the designer and btnOK_Click never reads it.
            this.txtMLTMSR.Text = m_model.Linkage.MLTMSR.ToString();
            // Any positive ISTMSR checks the box; btnOK_Click writes back exactly 1 or 0.
            this.chkTimeseries.Checked = (m_model.Linkage.ISTMSR > 0);
            #endregion

            // Array_Out
            EVRALIX.EFDC.ArrayOutTreeView trvArrayOutManager = new EVRALIX.EFDC.ArrayOutTreeView(trvArrayOut, m_model);

            #region NetCDF
            // Without NetCDF settings the whole NetCDF tab keeps its designer values.
            if (m_model.NetCDFBase != null)
            {
                this.chkCDFOut.Checked = m_model.NetCDFBase.INCOUT == 1;
                // Called directly because setting Checked to its current value does not raise
                // CheckedChanged, so the NetCDF groups would otherwise keep their designer enabled
                // state.
                this.chkCDFOut_CheckedChanged(null, null);
                // Deflate level, which btnOK_Click later limits to 0 to 9.
                this.txtCDFCompression.Text = m_model.NetCDFBase.DEFLEV.ToString();
                this.txtNcFreq.Text = m_model.NetCDFBase.NCFREQ.ToString();
                // Hands the NetCDF tree and the model to NetCDFTreeView; UpdateNetCDFOutputFlags
                // later reads this tree's node tags and checks back into Flags.
                EVRALIX.EFDC.NetCDFTreeView manager = new EVRALIX.EFDC.NetCDFTreeView(this.trvNcOut, m_model);

                // Type 1 selects a single file; every other value selects multiple daily files.
                if (m_model.NetCDFBase.Type == 1)
                    this.rdCDFSingle.Checked = true;
                else
                    this.rdCDFMultiple.Checked = true;

                // Window bounds are shown as stored; CheckTimes below may replace them with the
                // model range.
                this.txtNcStart.Text = m_model.NetCDFBase.TBegin.ToString();
                this.txtNcEnd.Text = m_model.NetCDFBase.TEnd.ToString();
            }
            // Runs even without NetCDF settings, pulling the designer default times into the model
            // range if both fall outside it.
            CheckTimes(false);

            // Only ROTA 1 checks the box; btnOK_Click writes 1 or 0.
            this.chkCDFVelocityRotation.Checked = m_model.ROTA == 1;

            int param = 0;
            if (m_model.NSTYPE > 100) // Multi-class parameter
            {
                // Multi-class NSTYPE keeps the parameter group in the hundreds digit. Groups above
                // 4 shift down by one to undo the save encoding, where index 3 is stored as 300
                // but indices 4 to 7 are stored as 500 to 800. For example, 603 gives 6 and then 5
                // (Cohesives), 503 gives 4 (Chemical Fate and Transport), and 302 gives 3 (Dye).
                param = m_model.NSTYPE / 100 > 4 ? (m_model.NSTYPE / 100) - 1 : m_model.NSTYPE / 100;
            }
            else
            {
                param = m_model.NSTYPE;
            }
            // Maps the code to a list name, for example NSTYPE 2 gives "Temperature"; the name
            // selects an entry only when BindDisplayParams listed that parameter.
            this.cbxParam.Text = GetDisplayParamValue(param);
            // Called directly so the class list and its selection are bound whether or not setting
            // the text raised SelectedIndexChanged.
            this.BindCbxClass();
            // Print interval, written back as a whole number by btnOK_Click.
            this.txtInterval.Text = m_model.ISHPRT.ToString();
            #endregion

            // Same rule as chkWriteEEArray above: checked only when ISINWV is 2.
            this.chkEEArrays.Checked = m_model.HydroModule.ISINWV == 2;
        }

        /// <summary>
        /// Checks input times are real.
        /// </summary>
        private void CheckTimes(bool showMsg)
        {
            // Both stay 0 when their text does not parse.
            double start = 0;
            double end = 0;

            // A failed parse leaves 0, which is then compared like any other time.
            double.TryParse(this.txtNcStart.Text, out start);
            double.TryParse(this.txtNcEnd.Text, out end);

            // Resets only when both ends lie on the same side outside the model range. A window
            // that only partly overlaps the range is kept as entered.
            if ((start < m_model.Timing.TBEGIN && end < m_model.Timing.TBEGIN) || (start > m_model.Timing.TEND && end > m_model.Timing.TEND))
            {
                // The message is shown only on save; while loading the window is reset silently.
                if (showMsg)
                    DialogService.Show("The NetCDF time (" + start + " to " + end + ") here is outside the model time range (" + m_model.Timing.TBEGIN + " - " + m_model.Timing.TEND + ").\nThe NetCDF time will be reset.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // For example, with a model range of 0 to 10, a window of 12 to 15 becomes 0 to
                // 10, while 5 to 15 is kept.
                this.txtNcStart.Text = m_model.Timing.TBEGIN.ToString();
                this.txtNcEnd.Text = m_model.Timing.TEND.ToString();
            }
        }

        /// <summary>
        /// Saves form to model object.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // TryParse writes 0 into the model field when the text does not parse.
            int.TryParse(this.txtShowI.Text, out m_model.ICShow);
            int.TryParse(this.txtShowJ.Text, out m_model.JCShow);

            // These two flags simply mirror the check boxes, unlike the coded output fields below.
            m_model.settingFormInfo.LinkToEE = this.chkLinktoEE.Checked;
            m_model.settingFormInfo.VelVech = this.chkVel.Checked;

            // Reset runs before the linkage block so that the linkage settings below can turn
            // their own outputs back on afterwards.
            if (this.chkResetOutput.Checked)
            {
                // Turns off the other output groups before the linkage settings are applied, so
                // only the outputs switched on later in this method stay active.
                m_model.Dummy.ISECSPV = 0;
                m_model.Dummy.ISECVPV = 0;
                m_model.Dummy.IS3DO = 0;
                m_model.Linkage.ISTMSR = 0;
                m_model.Dummy.ISDUMP = 0;
                m_model.Dummy.ISBPH = 0;
                m_model.Linkage.ISPPH = 0;
                m_model.Linkage.IPPHXY = 0;
                m_model.Dummy.ISVPH = 0;
                // Clears all seven per-slot entries; the NPSPV counts go back to 1 rather than 0.
                for (int L = 0; L < 7; L++)
                {
                    m_model.Dummy.ISSPH[L] = 0;
                    m_model.Dummy.NPSPV[L] = 1;
                }
                // Like the NPSPV counts, the velocity count goes back to 1 rather than 0.
                m_model.Dummy.NPVPV = 1;
                m_model.Dummy.ISLSHA = 0;
                m_model.Dummy.MLLSHA = 0;
                m_model.ISVSFP = 0;
                m_model.MDVSFP = 0;
                m_model.MLVSFP = 0;

                // Water quality fields are touched only when that module is on.
                if (m_model.IsWaterQualityOn)
                {
                    m_model.WQModule.IWQTS = 0;
                    m_model.WQModule.TWQTSE = 0;
                    m_model.WQModule.TWQTSB = 0;
                    m_model.WQModule.SD.TSMTSB = 0;
                    m_model.WQModule.SD.TSMTSE = 0;
                    m_model.WQModule.isWQAVG = 0;
                    m_model.WQModule.isWQMIN = 0;
                    m_model.WQModule.isWQMAX = 0;
                    m_model.WQModule.SD.ISMTS = 0;
                    m_model.WQModule.NSMTS = 0;
                    m_model.WQModule.isCOMP = 0;
                    m_model.WQModule.RPEM.ISRPEMSPAC = 0;
                    // The frequency fields are reset to 1 while their on switches go to 0.
                    m_model.WQModule.RPEM.ISRPEMSPFR = 1;
                    m_model.WQModule.RPEM.ISRPEMTIME = 0;
                    m_model.WQModule.RPEM.ISRPEMTIFR = 1;
                    m_model.WQModule.RPEM.ISRPEMTILC = 0;
                }

                // Clears the time series count and cell count together with the other outputs.
                m_model.Linkage.NTSSTSP = 0;
                m_model.Linkage.MLTMSR = 0;
                // Checks the output boxes so that, when linkage is on, the frequency block below
                // turns these outputs back on; when linkage is off, the else branch below clears
                // them again.
                this.chkWC.Checked = true;
                this.chkWS.Checked = true;
                this.chkVel.Checked = true;
                // Bed layers are checked only when the model has more than one bed layer.
                if (m_model.KB > 1)
                    chkBedLay.Checked = true;
            }

            //linkage to EE
            if (chkLinktoEE.Checked)
            {
                // The count is set to 24 before the frequency block, so a frequency text that does
                // not parse falls back to TREF / (60 × 24) minutes, which is 60 for TREF 86400.
                m_model.Linkage.NPPPH = 24;
                m_model.Linkage.ISPPH = 1;
                m_model.Linkage.IPPHXY = 3;
                // Velocity gets the on switch, count 1 and format 3; the velocity block below may
                // still switch it off and replaces the count with NPPPH.
                m_model.Dummy.NPVPH = 1;
                m_model.Dummy.ISVPH = 1;
                m_model.Dummy.IVPHXY = 3;

                // Every slot is first switched off with count 1 and format 3; only slot 3 is
                // re-enabled just below.
                for (int L = 0; L < 7; L++)
                {
                    m_model.Dummy.ISSPH[L] = 0;
                    m_model.Dummy.NPSPH[L] = 1;
                    m_model.Dummy.ISPHXY[L] = 3;
                }

                // Slot 3 is the one read back as the water column flag in SetControls and written
                // from NPPPH further down.
                m_model.Dummy.ISSPH[3] = 1;
                // Default bed export interval; it is replaced from the text box when bed layers
                // are checked and set to 0 when they are not.
                m_model.Linkage.ISBEXP = 1;
            }
            else
            {
                // Unchecking the linkage also clears all four output boxes, so the frequency block
                // below sets ISPPH to 0.
                m_model.Linkage.IPPHXY = 2;
                // Clearing these boxes is what makes the later blocks switch velocity, water
                // column and bed output off.
                this.chkWC.Checked = false;
                this.chkWS.Checked = false;
                this.chkVel.Checked = false;
                this.chkBedLay.Checked = false;
            }

            // Linkage output frequency
            if (this.chkWS.Checked || this.chkVel.Checked || this.chkWC.Checked || this.chkBedLay.Checked)
            {
                // Any one of the four outputs switches the linkage output on.
                m_model.Linkage.ISPPH = 1;

                // Default minutes come from the current NPPPH. This is used when txtFreq does not
                // parse.
                double freq = m_model.Timing.TREF / (60 * m_model.Linkage.NPPPH);
                // A parsable text wins; otherwise the minutes derived from the current count are
                // kept.
                freq = EVRALIX.Common.Utilities.ParseDblSafe(this.txtFreq.Text, freq);

                // A zero or negative frequency leaves NPPPH unchanged rather than dividing by
                // zero.
                if (freq > 0)
                {
                    // Inverse of the load formula, rounded to a whole count. For example, TREF
                    // 86400 at 30 minutes gives 86400 / 1800 = 48.
                    m_model.Linkage.NPPPH = (int)Math.Round(m_model.Timing.TREF / (freq * 60), 0);
                }
            }
            else
            {
                // With no output box checked, the water column slot below is also switched off,
                // since it follows ISPPH.
                m_model.Linkage.ISPPH = 0;
            }

            if (this.chkLinktoEE.Checked)
            {
                // Runs only when linkage is on and the frequency block left a count below 1, for
                // example after a frequency of 0 was entered with a stored count of 0.
                if (m_model.Linkage.NPPPH < 1)
                {
                    // Fallback when no valid count was set while linkage is on: the count becomes
                    // TREF / 1440, and the textbox is set to 60.
                    m_model.Linkage.NPPPH = (int)Math.Round(m_model.Timing.TREF / 1440, 0);
                    // For TREF 86400 the count becomes 60, and the box text is set to "60"
                    // whatever the count works out to.
                    this.txtFreq.Text = "60";
                }
            }

            //velocity
            if (this.chkVel.Checked)
            {
                // Velocity output depends on ISPPH being 1. When ISPPH is not 1, the user is told
                // and velocity is switched off, but the box state is not changed.
                if (m_model.Linkage.ISPPH != 1)
                {
                    // The check box stays checked even though velocity output is turned off in the
                    // model.
                    DialogService.Show("You cannot view velocities without the EE_WS and EE_WC files are also generated.  Disabling Velocities");
                    m_model.Dummy.ISVPH = 0;
                }
                else
                    m_model.Dummy.ISVPH = 1;

                // Velocity shares the linkage output count in every case.
                m_model.Dummy.NPVPH = m_model.Linkage.NPPPH;
            }
            else
            {
                // Unchecked velocity leaves NPVPH at its last value and turns only the switch off.
                m_model.Dummy.ISVPH = 0;
            }

            //water column
            if (m_model.Linkage.ISPPH != 0)
            {
                // The water column slot follows ISPPH rather than chkWC, so any checked output box
                // turns it on with the linkage count.
                m_model.Dummy.ISSPH[3] = 1;
                m_model.Dummy.NPSPH[3] = m_model.Linkage.NPPPH;
            }
            else
            {
                // NPSPH[3] is not reset when the slot is switched off.
                m_model.Dummy.ISSPH[3] = 0;
            }

            //bedlayers
            if (this.chkBedLay.Checked)
            {
                // When linkage is on, the fallback here is the 1 set above; otherwise it is the
                // stored interval.
                m_model.Linkage.ISBEXP = EVRALIX.Common.Utilities.ParseInt(this.txtBedLay_Interval.Text, m_model.Linkage.ISBEXP);
                // A checked bed-layer box always stores an interval of at least 1; 0 is the value
                // meaning off.
                if (m_model.Linkage.ISBEXP < 1)
                    m_model.Linkage.ISBEXP = 1;

                // Bed layer output shares the water column slot, so its count is set to the
                // linkage count as well.
                m_model.Dummy.NPSPH[3] = m_model.Linkage.NPPPH;
            }
            else
            {
                m_model.Linkage.ISBEXP = 0;
            }

            // Stored as exactly 1 or 0, while SetControls treats any positive value as on.
            if (this.chkTimeseries.Checked)
                m_model.Linkage.ISTMSR = 1;
            else
                m_model.Linkage.ISTMSR = 0;

            if (m_model.Linkage.NPPPH > 0)
            {
                // Minutes per linkage step for later use. For example, TREF 86400 with NPPPH 24
                // gives 60. Without a positive count it defaults to 60.
                m_model.Linkage.Linkage_Minutes = (float)(m_model.Timing.TREF / m_model.Linkage.NPPPH / 60);
            }
            else
            {
                m_model.Linkage.Linkage_Minutes = 60;
            }

            // Cleared before the choice below; only the None option sets it to 2.
            m_model.HydroModule.ISSSMMT = 0;
            // Only one radio button can be checked, so at most one branch runs; with none checked
            // ISWASP keeps its stored value.
            if (rdbRCA.Checked)
                m_model.HydroModule.ISWASP = 10;
            else if (rdbcequalicm.Checked)
                m_model.HydroModule.ISWASP = 99;
            else if (rdbWASP.Checked)
            {
                m_model.HydroModule.ISWASP = 10;
                m_model.HydroModule.ISWASP = 17;
            }
            else if (rdbNone.Checked)
            {
                // Choosing none also sets ISSSMMT to 2, the only branch that sets it.
                m_model.HydroModule.ISWASP = 0;
                m_model.HydroModule.ISSSMMT = 2;
            }

            // For example, 15 minutes entered gives a RESSTEP of 900 seconds.
            if (!rdbNone.Checked)
            {
                // Converts entered minutes back to seconds; unparsable text keeps the stored
                // value.
                m_model.HydroModule.RESSTEP = EVRALIX.Common.Utilities.ParseDblSafe(this.txtWASPTime.Text, m_model.HydroModule.RESSTEP) * 60;
            }

            if (m_model.IsWaterQualityOn)
            {
                // The interval is stored unsigned here; the sign is applied below only when the
                // box is checked.
                m_model.WQModule.SD.ISSDBIN = Math.Abs(EVRALIX.Common.Utilities.ParseInt(this.txtSedDiag_Interval.Text, m_model.WQModule.SD.ISSDBIN));
                if (this.chkSedDiag.Checked)
                {
                    if (m_model.WQModule.SD.ISSDBIN == 0)
                        m_model.WQModule.SD.ISSDBIN = 1;
                    // The sign of ISSDBIN carries the on/off state and its magnitude is the
                    // interval, so a negative value means diagnosis output is enabled. Zero is
                    // raised to 1 first so that the negation still marks it as enabled.
                    // SetControls reads it back with Math.Abs and a check for values below 0.
                    m_model.WQModule.SD.ISSDBIN = -1 * m_model.WQModule.SD.ISSDBIN;
                }

                // Stored as a positive count whatever sign is typed; for example -6 is saved as 6.
                m_model.WQModule.RPEM.NRPEMEE = Math.Abs(EVRALIX.Common.Utilities.ParseInt(this.txtRPEM_Interval.Text, m_model.WQModule.RPEM.NRPEMEE));
                // The RPEM interval is kept at 1 or more; SetControls treats a value below 1 as
                // disabled.
                if (m_model.WQModule.RPEM.NRPEMEE < 1)
                    m_model.WQModule.RPEM.NRPEMEE = 1;
            }

            // High Freq
            m_model.Linkage.UseSnapShots = this.chkDomain.Checked;
            // HFREOUT is written as 1 or 0, matching the read in SetControls.
            m_model.Linkage.HFREOUT = this.chkCells.Checked ? 1 : 0;

            // Netcdf
            if (m_model.NetCDFBase != null)
            {
                // All NetCDF fields are saved only when the model has NetCDF settings.
                m_model.NetCDFBase.INCOUT = chkCDFOut.Checked ? 1 : 0;
                // int.TryParse sets dEFLEV to 0 when the text does not parse, so the 2 here is
                // used only through the reset below.
                int dEFLEV = 2;
                int.TryParse(txtCDFCompression.Text, out dEFLEV);
                // Out-of-range levels are replaced by 2 both in the text box and in the value
                // saved.
                if (dEFLEV < 0 || dEFLEV > 9)
                {
                    DialogService.Show("Deflate Level is invalid. This value should be from 0 to 9.");
                    txtCDFCompression.Text = "2";
                    dEFLEV = 2;
                }
                // Any value from 0 to 9 is stored as entered.
                m_model.NetCDFBase.DEFLEV = dEFLEV;
                // An unparsable frequency keeps the stored NCFREQ.
                m_model.NetCDFBase.NCFREQ = EVRALIX.Common.Utilities.ParseDbl(txtNcFreq.Text, m_model.NetCDFBase.NCFREQ);
                // Expects at least one root node in the tree; Nodes[0] throws on an empty tree.
                UpdateNetCDFOutputFlags(this.trvNcOut.Nodes[0]);
                // Array-out group flags are written inside this block, so they are saved only when
                // the model has NetCDF settings.
                UpdateArrayOutFlags();

                // Single file is stored as 1 and multiple files as 0, the reverse of the read in
                // SetControls.
                m_model.NetCDFBase.Type = this.rdCDFSingle.Checked ? 1 : 0;

                // Runs before parsing so that a window reset here is what gets stored in TBegin
                // and TEnd.
                CheckTimes(true);
                // CheckTimes above has already replaced a window that lay fully outside the model
                // range.
                m_model.NetCDFBase.TBegin = EVRALIX.Common.Utilities.ParseDbl(this.txtNcStart.Text, m_model.NetCDFBase.TBegin);
                m_model.NetCDFBase.TEnd = EVRALIX.Common.Utilities.ParseDbl(this.txtNcEnd.Text, m_model.NetCDFBase.TEnd);
            }

            // Saved outside the NetCDF block, so the rotation flag is written even when the model
            // has no NetCDF settings.
            m_model.ROTA = this.chkCDFVelocityRotation.Checked ? 1 : 0;

            // Index from the displayed text; -1 for an empty or unknown selection leaves NSTYPE as
            // it was.
            int param = GetDisplayParamIndex();
            switch (param)
            {
                // Single-class parameters store their index directly: TSS 0, salinity 1,
                // temperature 2.
                case 0:
                case 1:
                case 2:
                    m_model.NSTYPE = param;
                    break;
                // No class selected gives SelectedIndex -1, so the stored value is the bare
                // hundreds code, for example 300.
                case 3:
                    // Stored value is the hundreds code plus the 1-based class position. For
                    // example, the second dye class gives 302. BindCbxClass recovers the class
                    // with NSTYPE % 100.
                    m_model.NSTYPE = 300 + (this.cbxClass.SelectedIndex + 1);
                    break;
                // For example, the first chemical class gives 501, which SetControls maps back
                // through 5 - 1 = 4.
                case 4:
                    m_model.NSTYPE = 500 + (this.cbxClass.SelectedIndex + 1);
                    break;
                // Cohesive classes are stored from 601, for example the third as 603.
                case 5:
                    m_model.NSTYPE = 600 + (this.cbxClass.SelectedIndex + 1);
                    break;
                // Non-cohesive classes are stored from 701, counted from the first non-cohesive
                // class in cbxClass.
                case 6:
                    m_model.NSTYPE = 700 + (this.cbxClass.SelectedIndex + 1);
                    break;
                // Water quality classes are stored from 801; cbxClass index 0 is group 1 because
                // BindCbxClass skips group 0.
                case 7:
                    m_model.NSTYPE = 800 + (this.cbxClass.SelectedIndex + 1);
                    break;
                // Unknown selections (-1) fall through without changing NSTYPE.
                default:
                    break;
            }

            // TryParse writes 0 into ISHPRT when the text is not a whole number.
            long.TryParse(this.txtInterval.Text, out m_model.ISHPRT);

            // Only chkWriteEEArray is written back to ISINWV; chkEEArrays on the first tab is read
            // in SetControls but not here.
            m_model.HydroModule.ISINWV = this.chkWriteEEArray.Checked ? 2 : 0;
        }

        /// <summary>
        /// Pre-order search: a node is checked before its children, and earlier siblings with all
        /// their descendants are searched before later siblings.
        /// </summary>
        public TreeNode FindNodeByTag(TreeNodeCollection nodes, string searchTag)
        {
            // Depth-first search that returns the first node whose tag text matches, or null when
            // none does.
            foreach (TreeNode node in nodes)
            {
                // The tag is compared by its text, so an integer tag 5 matches the string "5".
                if (node.Tag != null && node.Tag.ToString() == searchTag)
                    return node;

                // The recursive result is passed straight up, so the search stops at the first
                // match.
                TreeNode foundNode = FindNodeByTag(node.Nodes, searchTag);

                if (foundNode != null)
                    return foundNode;
            }
            // Also returned for an empty collection.
            return null;
        }

        /// <summary>
        /// Copies five group check states from the array-out tree into ArrayOutBase as 1 or 0,
        /// finding each group by its tag text.
        /// </summary>
        private void UpdateArrayOutFlags()
        {
            // Each group flag is written only when its tagged node exists; missing groups keep
            // their previous model value.
            TreeNode invNode = FindNodeByTag(this.trvArrayOut.Nodes, "Invariant");
            // A missing group node leaves its model flag as it was.
            if (invNode != null)
                m_model.ArrayOutBase.INVAR = invNode.Checked ? 1 : 0;

            TreeNode hyNode = FindNodeByTag(this.trvArrayOut.Nodes, "Hydrodynamic");
            if (hyNode != null)
                m_model.ArrayOutBase.HYD = hyNode.Checked ? 1 : 0;

            TreeNode trNode = FindNodeByTag(this.trvArrayOut.Nodes, "Turbulence");
            if (trNode != null)
                m_model.ArrayOutBase.TURB = trNode.Checked ? 1 : 0;

            TreeNode thNode = FindNodeByTag(this.trvArrayOut.Nodes, "Thermal");
            if (thNode != null)
                m_model.ArrayOutBase.HEAT = thNode.Checked ? 1 : 0;

            TreeNode wqNode = FindNodeByTag(this.trvArrayOut.Nodes, "WaterQuality");
            if (wqNode != null)
                m_model.ArrayOutBase.WQ = wqNode.Checked ? 1 : 0;
        }

        /// <summary>
        /// Sets output flags associated with the child nodes of the root node. These nodes are
        /// stored in an array by tag.
        /// </summary>
        /// <param name="root"></param>
        private void UpdateNetCDFOutputFlags(TreeNode root)
        {
            // Node tags are indexes into Flags. Tags of 1000 or more mark grouping nodes that have
            // no flag of their own, but their children are still visited.
            int tag = Convert.ToInt32(root.Tag);
            // A node with no tag converts to 0 and so writes Flags[0].
            if (tag < 1000)
                m_model.NetCDFBase.Flags[tag] = root.Checked ? 1 : 0;

            // Recursion covers the whole subtree below the root, grouping nodes included.
            foreach (TreeNode child in root.Nodes)
                this.UpdateNetCDFOutputFlags(child);
        }

        /// <summary>
        /// Keeps a parent and its children in the same check state in the NetCDF tree.
        /// </summary>
        private void trvNcOut_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;

            // Read once, so every child gets the parent's state at the time of the event.
            bool isChecked = node.Checked;
            // Cascades the parent's state to its children. Each child's own AfterCheck then
            // repeats this down the tree.
            foreach (TreeNode childNode in node.Nodes)
            {
                childNode.Checked = isChecked;
            }
        }

        /// <summary>
        /// Fills and selects the class combo box for the parameter shown in cbxParam; it runs from
        /// SetControls and again on every parameter change.
        /// </summary>
        private void BindCbxClass()
        {
            //selected class, only for multi-class parameters
            int selectedIndex = m_model.NSTYPE > 100 ? m_model.NSTYPE % 100 : -1;

            //fill the class combobox
            this.lblClass.Visible = true;
            // Both are shown first and hidden again below for parameters that have no class list.
            this.cbxClass.Visible = true;
            // DataSource is cleared before rebinding so the class list from the previous parameter
            // does not remain.
            this.cbxClass.DataSource = null;

            // Matched by displayed text, so the result does not depend on which parameters
            // BindDisplayParams listed.
            if (this.cbxParam.Text == "Dye")
            {
                // Dye and chemical classes are bound straight from the module lists.
                this.cbxClass.DataSource = m_model.DyeModule.Classes;
            }
            else if (this.cbxParam.Text == "Chemical Fate and Transport")
            {
                this.cbxClass.DataSource = m_model.ToxicModule.Classes;
            }
            else if (this.cbxParam.Text == "Cohesives")
            {
                // The first NSED sediment classes are the cohesive ones; Skip(NSED) below gives
                // the non-cohesive rest.
                this.cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList<SedimentClass>(); ;
            }
            else if (this.cbxParam.Text == "Non-Cohesives")
            {
                // For example, with 5 classes and NSED 2, Take lists classes 0 and 1 as cohesive
                // and Skip lists classes 2 to 4 as non-cohesive.
                this.cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList<SedimentClass>(); ;
            }
            else if (this.cbxParam.Text == "Water Quality")
            {
                // Water quality entries are built as text and value pairs because the list comes
                // from group names, not class objects.
                List<string> quantityGroupNames = new List<string>();
                List<ComboboxItem> displayItems = new List<ComboboxItem>();
                // The index i is used into this name list, so it has to hold at least NWQV
                // entries.
                quantityGroupNames = m_model.Parameters.QuantityGroupsWQ(false);
                // Starts at 1, so entry 0 of the water quality groups is never listed; the item
                // value keeps the original index.
                for (int i = 1; i < m_model.WQModule.NWQV; i++)
                {
                    // Value keeps the group index as text, for example "3" for the third group.
                    ComboboxItem item = new ComboboxItem();
                    item.Text = quantityGroupNames[i];
                    item.Value = i.ToString();
                    displayItems.Add(item);
                }
                // Binding a new list replaces whatever the previous parameter had bound.
                this.cbxClass.DataSource = displayItems;
            }
            else
            {
                // Single-class parameters hide the class controls.
                this.lblClass.Visible = false;
                this.cbxClass.Visible = false;
            }

            // A selection is applied only when there are classes and the stored index is in range.
            if (this.cbxClass.Items.Count > 0)
            {
                // selectedIndex is -1 for single-class codes, so only a stored class number can
                // pass this check.
                if (EVRALIX.Common.Utilities.IsBetween(selectedIndex, 0, this.cbxClass.Items.Count))
                {
                    // Stored class numbers are 1-based; for example, NSTYPE 302 gives class 2 and
                    // combo index 1.
                    this.cbxClass.SelectedIndex = selectedIndex - 1;
                }
            }
        }

        /// <summary>
        /// Opens the snapshot date editor on the same model and refreshes the shown count after it
        /// closes.
        /// </summary>
        private void btnDm_Setdate_Click(object sender, EventArgs e)
        {
            try
            {
                //show high frequency dates
                frmHiFreqSnapshots frmHFreq = new frmHiFreqSnapshots(this, m_model);
                // Centres the child dialog over this form before it is shown.
                EVRALIX.Common.Utilities.SetControlCenter(this, frmHFreq);
                // Modal with this form as owner, so the count below is read only after the editor
                // closes.
                frmHFreq.ShowDialog(this);
                // The box shows the number of snapshots, not a date.
                this.txtDomain_Date.Text = m_model.Linkage.Snapshots.Count.ToString();
            }
            catch (Exception ex)
            {
                // The exception is reported to Sentry and swallowed, so this dialog stays open and
                // keeps its state.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Enables the date button only while domain snapshots are on and shows their current
        /// count.
        /// </summary>
        private void chkDomain_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkDomain.Checked)
            {
                this.btnDm_Setdate.Enabled = true;
                this.txtDomain_Date.Text = m_model.Linkage.Snapshots.Count.ToString();
            }
            else
            {
                this.btnDm_Setdate.Enabled = false;
            }
        }

        /// <summary>
        /// Same pattern for cell subsets: the button is usable only while the option is checked.
        /// </summary>
        private void chkCells_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkCells.Checked)
            {
                this.btnCells_Setdate.Enabled = true;
                this.txtCell_Date.Text = m_model.Linkage.Subsets.Count.ToString();
            }
            else
            {
                this.btnCells_Setdate.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the subset editor on the same model and refreshes the subset count after it
        /// closes.
        /// </summary>
        private void btnCells_Setdate_Click(object sender, EventArgs e)
        {
            frmHiFreqSubset frmHFreqSub = new frmHiFreqSubset(this, m_model);
            EVRALIX.Common.Utilities.SetControlCenter(this, frmHFreqSub);
            frmHFreqSub.ShowDialog(this);
            // Read after the modal dialog returns, so it reflects any subsets added or removed
            // there.
            this.txtCell_Date.Text = m_model.Linkage.Subsets.Count.ToString();
        }

        /// <summary>
        /// A radio button change raises CheckedChanged on both the button that gains and the one
        /// that loses the check, so the handlers on the other three buttons also catch a switch to
        /// or from None.
        /// </summary>
        private void rdbWASP_CheckedChanged(object sender, EventArgs e)
        {
            this.txtWASPTime.Visible = !this.rdbNone.Checked;
        }

        /// <summary>
        /// Also raised by SetControls when it sets chkLinktoEE to a new state, which then checks
        /// water surface and water column in the dialog.
        /// </summary>
        private void chkLinktoEE_CheckedChanged(object sender, EventArgs e)
        {
            // Any toggle, on or off, checks both water surface and water column.
            this.chkWS.Checked = true;
            // Neither box has its own handler, so nothing else reacts to this change.
            this.chkWC.Checked = true;
        }

        private void txtShowL_Leave(object sender, EventArgs e)
        {
            if (this.txtShowL.Text.Trim() != "")
            {
                int val = -1;
                // Text that does not parse gives 0, which the range check below rejects.
                int.TryParse(this.txtShowL.Text, out val);

                // The L box is 1-based and must be between 1 and LC; Cell(L - 1) takes the 0-based
                // index.
                if (val != -1 && val > 0 && val <= m_model.Grid.LC)
                {
                    // Parsed again with a fallback of 1, though the check above has already proved
                    // the text valid.
                    int L = EVRALIX.Common.Utilities.ParseInt(this.txtShowL.Text, 1);
                    // For example, an L of 5 looks up the cell with index 4.
                    EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(L - 1);
                    if (cell != null)
                    {
                        this.txtShowI.Text = cell.Col.ToString();
                        this.txtShowJ.Text = cell.Row.ToString();
                        // Rewrites all three boxes from the found cell so that I, J and L stay
                        // consistent.
                        this.txtShowL.Text = (cell.ID + 1).ToString();
                    }
                }
            }
        }

        private void txtShowI_Leave(object sender, EventArgs e)
        {
            if (this.txtShowI.Text.Trim() != "" && this.txtShowJ.Text != "")
            {
                int val = -1;
                int.TryParse(this.txtShowI.Text, out val);

                if (val != -1 && val > 0 && val <= m_model.Grid.IC)
                {
                    // Fallbacks of 0 fall outside the checked range, so they only matter for J.
                    int I = EVRALIX.Common.Utilities.ParseInt(this.txtShowI.Text, 0);
                    int J = EVRALIX.Common.Utilities.ParseInt(this.txtShowJ.Text, 0);
                    // No cell at that position leaves all three boxes as typed.
                    EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(I, J);
                    if (cell != null)
                    {
                        this.txtShowI.Text = cell.Col.ToString();
                        this.txtShowJ.Text = cell.Row.ToString();

                        this.txtShowL.Text = (cell.ID + 1).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of txtShowI_Leave, with J checked against JC instead.
        /// </summary>
        private void txtShowJ_Leave(object sender, EventArgs e)
        {
            if (this.txtShowI.Text.Trim() != "" && this.txtShowJ.Text != "")
            {
                int val = -1;
                int.TryParse(this.txtShowJ.Text, out val);

                if (val != -1 && val > 0 && val <= m_model.Grid.JC)
                {
                    int I = EVRALIX.Common.Utilities.ParseInt(this.txtShowI.Text, 0);
                    int J = EVRALIX.Common.Utilities.ParseInt(this.txtShowJ.Text, 0);
                    EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(I, J);
                    if (cell != null)
                    {
                        this.txtShowI.Text = cell.Col.ToString();
                        this.txtShowJ.Text = cell.Row.ToString();

                        this.txtShowL.Text = (cell.ID + 1).ToString() ;
                    }
                }
            }
        }

        /// <summary>
        /// Locks or unlocks every NetCDF control together; SetControls calls it directly so the
        /// state also matches when Checked did not change.
        /// </summary>
        private void chkCDFOut_CheckedChanged(object sender, EventArgs e)
        {
            this.grpCDFFileOpt.Enabled = this.chkCDFOut.Checked;
            this.grpCDFParameters.Enabled = this.chkCDFOut.Checked;
            this.grpCDFTimes.Enabled = this.chkCDFOut.Checked;
            // Velocity rotation is locked together with the NetCDF output.
            this.chkCDFVelocityRotation.Enabled = this.chkCDFOut.Checked;
            this.txtCDFCompression.Enabled = this.chkCDFOut.Checked;
        }

        private void rdbcequalicm_CheckedChanged(object sender, EventArgs e)
        {
            this.txtWASPTime.Visible = !this.rdbNone.Checked;
        }

        private void rdbRCA_CheckedChanged(object sender, EventArgs e)
        {
            this.txtWASPTime.Visible = !this.rdbNone.Checked;
        }

        /// <summary>
        /// Rebinds the class list before the log type is computed, because ShowLogType reads the
        /// class selection.
        /// </summary>
        private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindCbxClass();
            this.ShowLogType();
        }

        /// <summary>
        /// Shows, read-only, the code that the current parameter and class selection stand for.
        /// </summary>
        private void ShowLogType()
        {
            int log_type = 0;
            // Positions from 3 up are treated as multi-class, building the same hundreds code as
            // NSTYPE: positions 3 and 4 use index × 100, and later ones use (index + 1) × 100.
            // With no classes the box is left blank.
            if (this.cbxParam.SelectedIndex >= 3)//multi-class
            {
                // A multi-class parameter with no classes shows an empty box.
                if (this.cbxClass.Items.Count > 0)
                {
                    // For example, position 3 with the second class gives 302, and position 5 with
                    // the first class gives 601.
                    if (this.cbxParam.SelectedIndex <= 4)
                        log_type = this.cbxParam.SelectedIndex * 100 + this.cbxClass.SelectedIndex + 1;
                    else
                        log_type = (this.cbxParam.SelectedIndex + 1) * 100 + this.cbxClass.SelectedIndex + 1;
                }
                else
                {
                    // Marks the empty case for the display line below.
                    log_type = -1;
                }
            }
            else //single class
            {
                // The list position is shown directly, which equals the stored code only when all
                // eight parameters are listed.
                log_type = this.cbxParam.SelectedIndex;
            }

            // -1 shows as empty text; every other code is shown as a number.
            this.txtLogType.Text = log_type != -1 ? log_type.ToString() : string.Empty;
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A class change only refreshes the shown code.
            this.ShowLogType();
        }

        /// <summary>
        /// Help topic key per tab; ShowHelp reads it from the form Tag. Tabs beyond 2 keep whatever
        /// Tag was set last.
        /// </summary>
        private void SetHelpTag()
        {
            // SelectedIndex follows the order in which the designer added the tabs.
            switch (this.tabLinkage.SelectedIndex)
            {
                case 0:
                    this.Tag = "240287972";
                    break;
                case 1:
                    this.Tag = "240222773";
                    break;
                case 2:
                    this.Tag = "243695773";
                    break;
                // Other tabs leave Tag as it is.
                default:
                    break;
            }
        }

        /// <summary>
        /// The help button and F1 both refresh the tag from the current tab before opening help.
        /// </summary>
        private void frmLinkage_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            this.SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmLinkage_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marks F1 as handled so the request goes no further up the control chain.
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Maps by displayed text, so the code stays correct when BindDisplayParams leaves out
        /// disabled parameters and the list positions shift. Returns -1 for an empty or unknown
        /// selection, which leaves NSTYPE unchanged.
        /// </summary>
        private int GetDisplayParamIndex()
        {
            // Equals is an exact, case-sensitive match, so these names must match
            // BindDisplayParams and BindCbxClass letter for letter.
            if (cbxParam.Text.Equals("TSS"))
            {
                return 0;
            }
            else if (cbxParam.Text.Equals("Salinity"))
            {
                return 1;
            }
            else if (cbxParam.Text.Equals("Temperature"))
            {
                return 2;
            }
            else if (cbxParam.Text.Equals("Dye"))
            {
                return 3;
            }
            else if (cbxParam.Text.Equals("Chemical Fate and Transport"))
            {
                return 4;
            }
            else if (cbxParam.Text.Equals("Cohesives"))
            {
                return 5;
            }
            else if (cbxParam.Text.Equals("Non-Cohesives"))
            {
                return 6;
            }
            else if (cbxParam.Text.Equals("Water Quality"))
            {
                return 7;
            }
            // Also returned when nothing is selected and Text is empty.
            return -1;
        }
        /// <summary>
        /// Reverse of GetDisplayParamIndex; an unknown code gives an empty string, leaving no
        /// parameter selected.
        /// </summary>
        private string GetDisplayParamValue(int value)
        {
            // The same eight names in the same order as GetDisplayParamIndex, so the two map back
            // and forth.
            if (value == 0)
            {
                return "TSS";
            }
            else if (value == 1)
            {
                return "Salinity";
            }
            else if (value == 2)
            {
                return "Temperature";
            }
            else if (value == 3)
            {
                return "Dye";
            }
            else if (value == 4)
            {
                return "Chemical Fate and Transport";
            }
            else if (value == 5)
            {
                return "Cohesives";
            }
            else if (value == 6)
            {
                return "Non-Cohesives";
            }
            else if (value == 7)
            {
                return "Water Quality";
            }
            // Also returned for -1 and for codes above 7.
            return "";
        }
        /// <summary>
        /// Only parameters of modules that are switched on are listed, in a fixed order.
        /// </summary>
        private void BindDisplayParams()
        {
            // Cleared first so repeated calls do not list a parameter twice.
            this.cbxParam.Items.Clear();
            // Each parameter is listed only when its module is on, so the list positions shift
            // when modules are off.
            if (m_model.IsSedimentOn)
                this.cbxParam.Items.Add("TSS");
            if (m_model.IsSalinityOn)
                this.cbxParam.Items.Add("Salinity");
            if (m_model.IsTemperatureOn)
                this.cbxParam.Items.Add("Temperature");
            if (m_model.IsDyeOn)
                this.cbxParam.Items.Add("Dye");
            if (m_model.IsToxicsOn)
                this.cbxParam.Items.Add("Chemical Fate and Transport");
            if (m_model.IsCohesiveOn)
                this.cbxParam.Items.Add("Cohesives");
            if (m_model.IsNoncohesiveOn)
                this.cbxParam.Items.Add("Non-Cohesives");
            if (m_model.IsWaterQualityOn)
                this.cbxParam.Items.Add("Water Quality");
        }
        /// <summary>
        /// Same cascade as the NetCDF tree, for the array-out tree.
        /// </summary>
        private void trvArrayOut_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;

            bool isChecked = node.Checked;
            // Setting a leaf child is cancelled by trvArrayOut_BeforeCheck, so only children with
            // their own children change.
            foreach (TreeNode childNode in node.Nodes)
            {
                childNode.Checked = isChecked;
            }
        }

        /// <summary>
        /// Leaves therefore keep whatever check state they already have, through cascades and
        /// UncheckAllNodes alike.
        /// </summary>
        private void trvArrayOut_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Any check change on a leaf node is cancelled, whether made by the user or in code.
            if (e.Node.Nodes.Count == 0)
            {
                // Cancel stops the change before AfterCheck, so no cascade starts from a leaf.
                e.Cancel = true;
            }
        }

        private void trvArrayOut_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// True only when a node's tag text is one of the four listed values; a null tag gives
        /// false.
        /// </summary>
        private bool ShouldDisableCheckBox(TreeNode node)
        {
            // Tags are compared as text, so the tag values must be stored as these exact strings.
            HashSet<string> stateVariable1 = new HashSet<string> { "20", "21", "22", "23" };

            return node.Tag != null && stateVariable1.Contains(node.Tag.ToString());
        }

        /// <summary>
        /// Depth-first walk that sets Checked to false on every node.
        /// </summary>
        private void UncheckAllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // For leaves in the array-out tree this change is cancelled by
                // trvArrayOut_BeforeCheck.
                node.Checked = false;
                if (node.Nodes.Count > 0)
                    UncheckAllNodes(node.Nodes);
            }
        }

        /// <summary>
        /// Keeps the array-out tree usable only while the array file option is checked.
        /// </summary>
        private void chkWriteEEArray_CheckedChanged(object sender, EventArgs e)
        {
            // The tree is disabled first, then cleared when the option is off.
            trvArrayOut.Enabled = chkWriteEEArray.Checked;
            if (!chkWriteEEArray.Checked)
            {
                // Turning the array file off clears every node so that no group flag stays set
                // while the tree is disabled.
                UncheckAllNodes(trvArrayOut.Nodes);
            }
        }

        /// <summary>
        /// Draws node text in OwnerDrawText mode; tree lines, check boxes and icons are still drawn
        /// by the control.
        /// </summary>
        private void trvArrayOut_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Owner-drawn text only: the label is drawn in black, 5 pixels in from the node
            // bounds, whatever the node state.
            e.DrawDefault = false;
            // Together these place the text 5 pixels right of the node bounds, for example at x 45
            // for bounds starting at 40.
            int indentAmount = 4;
            int extraOffset = 1;
            int textLeft = e.Bounds.Left + indentAmount + extraOffset;

            // Uses the tree's font and a fixed black brush, with the top of the text on the top of
            // the node bounds.
            e.Graphics.DrawString(e.Node.Text, trvArrayOut.Font, Brushes.Black, textLeft, e.Bounds.Top);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            //Nothing is saved on cancel.
        }
        #endregion
        #region Form Components

        /// <summary>
        /// components owns toolTip1, so disposing it releases the tooltip along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called, whether or not disposing, so the base form releases its own
            // resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, lays out the six tabs and wires the event handlers; because
        /// tabPage6 is added before tabPage5, tab index 4 is Array Out and tab index 5 is Show.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkEEArrays = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.chkLinktoEE = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRPEM_Interval = new System.Windows.Forms.TextBox();
            this.chkRPEM = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkWC = new System.Windows.Forms.CheckBox();
            this.chkVel = new System.Windows.Forms.CheckBox();
            this.chkWS = new System.Windows.Forms.CheckBox();
            this.chkResetOutput = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBedLay_Interval = new System.Windows.Forms.TextBox();
            this.chkBedLay = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSedDiag_Interval = new System.Windows.Forms.TextBox();
            this.chkSedDiag = new System.Windows.Forms.CheckBox();
            this.tabLinkage = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.btnCells_Setdate = new System.Windows.Forms.Button();
            this.btnDm_Setdate = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtCell_Date = new System.Windows.Forms.TextBox();
            this.chkCells = new System.Windows.Forms.CheckBox();
            this.txtDomain_Date = new System.Windows.Forms.TextBox();
            this.chkDomain = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMLTMSR = new System.Windows.Forms.TextBox();
            this.chkTimeseries = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.rdbRCA = new System.Windows.Forms.RadioButton();
            this.rdbcequalicm = new System.Windows.Forms.RadioButton();
            this.rdbWASP = new System.Windows.Forms.RadioButton();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.txtWASPTime = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.grpCDFTimes = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtNcFreq = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtNcEnd = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtNcStart = new System.Windows.Forms.TextBox();
            this.grpCDFFileOpt = new System.Windows.Forms.GroupBox();
            this.rdCDFMultiple = new System.Windows.Forms.RadioButton();
            this.rdCDFSingle = new System.Windows.Forms.RadioButton();
            this.grpCDFParameters = new System.Windows.Forms.GroupBox();
            this.trvNcOut = new System.Windows.Forms.TreeView();
            this.chkCDFVelocityRotation = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtCDFCompression = new System.Windows.Forms.TextBox();
            this.chkCDFOut = new System.Windows.Forms.CheckBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.chkWriteEEArray = new System.Windows.Forms.CheckBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.trvArrayOut = new CustomTreeView();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxParam = new System.Windows.Forms.ComboBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtLogType = new System.Windows.Forms.TextBox();
            this.txtShowL = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtShowI = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtShowJ = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabLinkage.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.grpCDFTimes.SuspendLayout();
            this.grpCDFFileOpt.SuspendLayout();
            this.grpCDFParameters.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkEEArrays);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtFreq);
            this.groupBox1.Controls.Add(this.chkLinktoEE);
            this.groupBox1.Location = new System.Drawing.Point(12, 7);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(316, 108);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "EFDC+ Explorer Linkage";
            // 
            // chkEEArrays
            // 
            this.chkEEArrays.AutoSize = true;
            this.chkEEArrays.Location = new System.Drawing.Point(7, 82);
            this.chkEEArrays.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEEArrays.Name = "chkEEArrays";
            this.chkEEArrays.Size = new System.Drawing.Size(246, 19);
            this.chkEEArrays.TabIndex = 30;
            this.chkEEArrays.Text = "Write EE_Arrays.out Linkage file (optional)";
            this.chkEEArrays.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 50);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(242, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Linkage Output Frequency (min.):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFreq
            // 
            this.txtFreq.Location = new System.Drawing.Point(248, 50);
            this.txtFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.Size = new System.Drawing.Size(60, 23);
            this.txtFreq.TabIndex = 2;
            // 
            // chkLinktoEE
            // 
            this.chkLinktoEE.AutoSize = true;
            this.chkLinktoEE.Location = new System.Drawing.Point(7, 23);
            this.chkLinktoEE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLinktoEE.Name = "chkLinktoEE";
            this.chkLinktoEE.Size = new System.Drawing.Size(225, 19);
            this.chkLinktoEE.TabIndex = 0;
            this.chkLinktoEE.Text = "Link EFDC+ Results to EFDC+ Explorer";
            this.chkLinktoEE.UseVisualStyleBackColor = true;
            this.chkLinktoEE.CheckedChanged += new System.EventHandler(this.chkLinktoEE_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtRPEM_Interval);
            this.groupBox2.Controls.Add(this.chkRPEM);
            this.groupBox2.Location = new System.Drawing.Point(12, 178);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(316, 51);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Rooted Plant && Epiphyte Model";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(101, 23);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Output Interval:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRPEM_Interval
            // 
            this.txtRPEM_Interval.Location = new System.Drawing.Point(248, 23);
            this.txtRPEM_Interval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRPEM_Interval.Name = "txtRPEM_Interval";
            this.txtRPEM_Interval.Size = new System.Drawing.Size(60, 23);
            this.txtRPEM_Interval.TabIndex = 3;
            // 
            // chkRPEM
            // 
            this.chkRPEM.AutoSize = true;
            this.chkRPEM.Location = new System.Drawing.Point(26, 23);
            this.chkRPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkRPEM.Name = "chkRPEM";
            this.chkRPEM.Size = new System.Drawing.Size(45, 19);
            this.chkRPEM.TabIndex = 1;
            this.chkRPEM.Text = "Use";
            this.chkRPEM.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkWC);
            this.groupBox3.Controls.Add(this.chkVel);
            this.groupBox3.Controls.Add(this.chkWS);
            this.groupBox3.Controls.Add(this.chkResetOutput);
            this.groupBox3.Location = new System.Drawing.Point(335, 7);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(376, 87);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Primary Model Results Linkage Options";
            // 
            // chkWC
            // 
            this.chkWC.AutoSize = true;
            this.chkWC.Location = new System.Drawing.Point(246, 51);
            this.chkWC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWC.Name = "chkWC";
            this.chkWC.Size = new System.Drawing.Size(103, 19);
            this.chkWC.TabIndex = 4;
            this.chkWC.Text = "Water Column";
            this.toolTip1.SetToolTip(this.chkWC, "Water Column & Bottom Boundary Layer File  (BED_TOP/ee_wc)");
            this.chkWC.UseVisualStyleBackColor = true;
            // 
            // chkVel
            // 
            this.chkVel.AutoSize = true;
            this.chkVel.Location = new System.Drawing.Point(9, 51);
            this.chkVel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVel.Name = "chkVel";
            this.chkVel.Size = new System.Drawing.Size(75, 19);
            this.chkVel.TabIndex = 3;
            this.chkVel.Text = "Velocities";
            this.chkVel.UseVisualStyleBackColor = true;
            // 
            // chkWS
            // 
            this.chkWS.AutoSize = true;
            this.chkWS.Location = new System.Drawing.Point(246, 23);
            this.chkWS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWS.Name = "chkWS";
            this.chkWS.Size = new System.Drawing.Size(99, 19);
            this.chkWS.TabIndex = 2;
            this.chkWS.Text = "Water Surface";
            this.toolTip1.SetToolTip(this.chkWS, "Water Surface Elevation File (SURFCON/ee_ws)");
            this.chkWS.UseVisualStyleBackColor = true;
            // 
            // chkResetOutput
            // 
            this.chkResetOutput.AutoSize = true;
            this.chkResetOutput.Location = new System.Drawing.Point(9, 23);
            this.chkResetOutput.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkResetOutput.Name = "chkResetOutput";
            this.chkResetOutput.Size = new System.Drawing.Size(190, 19);
            this.chkResetOutput.TabIndex = 1;
            this.chkResetOutput.Text = "Reset All Other Output Options";
            this.toolTip1.SetToolTip(this.chkResetOutput, "Eliminates all other EFDC+ Ouput options other than EFDC+ Explorer operational opt" +
        "ions.");
            this.chkResetOutput.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.txtBedLay_Interval);
            this.groupBox4.Controls.Add(this.chkBedLay);
            this.groupBox4.Location = new System.Drawing.Point(12, 122);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(316, 50);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Sediment Bed Layers (Inorganic Sediments)";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(98, 22);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(148, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "Output Interval:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBedLay_Interval
            // 
            this.txtBedLay_Interval.Location = new System.Drawing.Point(248, 22);
            this.txtBedLay_Interval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBedLay_Interval.Name = "txtBedLay_Interval";
            this.txtBedLay_Interval.Size = new System.Drawing.Size(60, 23);
            this.txtBedLay_Interval.TabIndex = 3;
            // 
            // chkBedLay
            // 
            this.chkBedLay.AutoSize = true;
            this.chkBedLay.Location = new System.Drawing.Point(26, 23);
            this.chkBedLay.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedLay.Name = "chkBedLay";
            this.chkBedLay.Size = new System.Drawing.Size(45, 19);
            this.chkBedLay.TabIndex = 1;
            this.chkBedLay.Text = "Use";
            this.chkBedLay.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.txtSedDiag_Interval);
            this.groupBox5.Controls.Add(this.chkSedDiag);
            this.groupBox5.Location = new System.Drawing.Point(12, 233);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(316, 53);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Sediment Diagenesis";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(107, 23);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(139, 23);
            this.label5.TabIndex = 2;
            this.label5.Text = "Output Interval:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSedDiag_Interval
            // 
            this.txtSedDiag_Interval.Location = new System.Drawing.Point(248, 23);
            this.txtSedDiag_Interval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSedDiag_Interval.Name = "txtSedDiag_Interval";
            this.txtSedDiag_Interval.Size = new System.Drawing.Size(60, 23);
            this.txtSedDiag_Interval.TabIndex = 3;
            // 
            // chkSedDiag
            // 
            this.chkSedDiag.AutoSize = true;
            this.chkSedDiag.Location = new System.Drawing.Point(26, 23);
            this.chkSedDiag.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSedDiag.Name = "chkSedDiag";
            this.chkSedDiag.Size = new System.Drawing.Size(45, 19);
            this.chkSedDiag.TabIndex = 1;
            this.chkSedDiag.Text = "Use";
            this.chkSedDiag.UseVisualStyleBackColor = true;
            // 
            // tabLinkage
            // 
            this.tabLinkage.Controls.Add(this.tabPage1);
            this.tabLinkage.Controls.Add(this.tabPage2);
            this.tabLinkage.Controls.Add(this.tabPage3);
            this.tabLinkage.Controls.Add(this.tabPage4);
            this.tabLinkage.Controls.Add(this.tabPage6);
            this.tabLinkage.Controls.Add(this.tabPage5);
            this.tabLinkage.Location = new System.Drawing.Point(14, -1);
            this.tabLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabLinkage.Name = "tabLinkage";
            this.tabLinkage.SelectedIndex = 0;
            this.tabLinkage.Size = new System.Drawing.Size(729, 324);
            this.tabLinkage.TabIndex = 29;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox12);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(721, 296);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "EFDC+ Explorer Linkage";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.btnCells_Setdate);
            this.groupBox12.Controls.Add(this.btnDm_Setdate);
            this.groupBox12.Controls.Add(this.label11);
            this.groupBox12.Controls.Add(this.label12);
            this.groupBox12.Controls.Add(this.txtCell_Date);
            this.groupBox12.Controls.Add(this.chkCells);
            this.groupBox12.Controls.Add(this.txtDomain_Date);
            this.groupBox12.Controls.Add(this.chkDomain);
            this.groupBox12.Location = new System.Drawing.Point(335, 100);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(376, 87);
            this.groupBox12.TabIndex = 4;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "High Frequency Dates";
            // 
            // btnCells_Setdate
            // 
            this.btnCells_Setdate.Location = new System.Drawing.Point(251, 53);
            this.btnCells_Setdate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCells_Setdate.Name = "btnCells_Setdate";
            this.btnCells_Setdate.Size = new System.Drawing.Size(88, 27);
            this.btnCells_Setdate.TabIndex = 8;
            this.btnCells_Setdate.Text = "Set Date";
            this.btnCells_Setdate.UseVisualStyleBackColor = true;
            this.btnCells_Setdate.Click += new System.EventHandler(this.btnCells_Setdate_Click);
            // 
            // btnDm_Setdate
            // 
            this.btnDm_Setdate.Location = new System.Drawing.Point(251, 17);
            this.btnDm_Setdate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDm_Setdate.Name = "btnDm_Setdate";
            this.btnDm_Setdate.Size = new System.Drawing.Size(88, 27);
            this.btnDm_Setdate.TabIndex = 4;
            this.btnDm_Setdate.Text = "Set Date";
            this.btnDm_Setdate.UseVisualStyleBackColor = true;
            this.btnDm_Setdate.Click += new System.EventHandler(this.btnDm_Setdate_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(103, 54);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(77, 23);
            this.label11.TabIndex = 6;
            this.label11.Text = "# Dates:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(115, 18);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(64, 23);
            this.label12.TabIndex = 2;
            this.label12.Text = "# Dates:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCell_Date
            // 
            this.txtCell_Date.Enabled = false;
            this.txtCell_Date.Location = new System.Drawing.Point(181, 54);
            this.txtCell_Date.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCell_Date.Name = "txtCell_Date";
            this.txtCell_Date.Size = new System.Drawing.Size(60, 23);
            this.txtCell_Date.TabIndex = 7;
            // 
            // chkCells
            // 
            this.chkCells.AutoSize = true;
            this.chkCells.Location = new System.Drawing.Point(10, 57);
            this.chkCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCells.Name = "chkCells";
            this.chkCells.Size = new System.Drawing.Size(51, 19);
            this.chkCells.TabIndex = 5;
            this.chkCells.Text = "Cells";
            this.chkCells.UseVisualStyleBackColor = true;
            this.chkCells.CheckedChanged += new System.EventHandler(this.chkCells_CheckedChanged);
            // 
            // txtDomain_Date
            // 
            this.txtDomain_Date.Enabled = false;
            this.txtDomain_Date.Location = new System.Drawing.Point(181, 18);
            this.txtDomain_Date.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDomain_Date.Name = "txtDomain_Date";
            this.txtDomain_Date.Size = new System.Drawing.Size(60, 23);
            this.txtDomain_Date.TabIndex = 3;
            // 
            // chkDomain
            // 
            this.chkDomain.AutoSize = true;
            this.chkDomain.Location = new System.Drawing.Point(10, 21);
            this.chkDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkDomain.Name = "chkDomain";
            this.chkDomain.Size = new System.Drawing.Size(101, 19);
            this.chkDomain.TabIndex = 1;
            this.chkDomain.Text = "Entire Domain";
            this.chkDomain.UseVisualStyleBackColor = true;
            this.chkDomain.CheckedChanged += new System.EventHandler(this.chkDomain_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(721, 296);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Legacy Output";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.button1);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.txtMLTMSR);
            this.groupBox6.Controls.Add(this.chkTimeseries);
            this.groupBox6.Location = new System.Drawing.Point(7, 22);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(470, 65);
            this.groupBox6.TabIndex = 29;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "EFDC+ Generated Time Series";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(354, 24);
            this.button1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 27);
            this.button1.TabIndex = 4;
            this.button1.Text = "Set Dates";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(70, 25);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(214, 23);
            this.label4.TabIndex = 2;
            this.label4.Text = "Currently Defined Cells:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMLTMSR
            // 
            this.txtMLTMSR.Enabled = false;
            this.txtMLTMSR.Location = new System.Drawing.Point(287, 25);
            this.txtMLTMSR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMLTMSR.Name = "txtMLTMSR";
            this.txtMLTMSR.Size = new System.Drawing.Size(60, 23);
            this.txtMLTMSR.TabIndex = 3;
            // 
            // chkTimeseries
            // 
            this.chkTimeseries.AutoSize = true;
            this.chkTimeseries.Location = new System.Drawing.Point(7, 27);
            this.chkTimeseries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTimeseries.Name = "chkTimeseries";
            this.chkTimeseries.Size = new System.Drawing.Size(45, 19);
            this.chkTimeseries.TabIndex = 1;
            this.chkTimeseries.Text = "Use";
            this.chkTimeseries.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox7);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Size = new System.Drawing.Size(721, 296);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "WASP Linkage";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.rdbRCA);
            this.groupBox7.Controls.Add(this.rdbcequalicm);
            this.groupBox7.Controls.Add(this.rdbWASP);
            this.groupBox7.Controls.Add(this.rdbNone);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.txtWASPTime);
            this.groupBox7.Location = new System.Drawing.Point(16, 16);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(388, 166);
            this.groupBox7.TabIndex = 29;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Linkage to Water Quality Models";
            // 
            // rdbRCA
            // 
            this.rdbRCA.AutoSize = true;
            this.rdbRCA.Location = new System.Drawing.Point(15, 103);
            this.rdbRCA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRCA.Name = "rdbRCA";
            this.rdbRCA.Size = new System.Drawing.Size(240, 19);
            this.rdbRCA.TabIndex = 4;
            this.rdbRCA.TabStop = true;
            this.rdbRCA.Text = "RCA Model (WCA2A Production Version)";
            this.rdbRCA.UseVisualStyleBackColor = true;
            this.rdbRCA.CheckedChanged += new System.EventHandler(this.rdbRCA_CheckedChanged);
            // 
            // rdbcequalicm
            // 
            this.rdbcequalicm.AutoSize = true;
            this.rdbcequalicm.Location = new System.Drawing.Point(15, 76);
            this.rdbcequalicm.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbcequalicm.Name = "rdbcequalicm";
            this.rdbcequalicm.Size = new System.Drawing.Size(102, 19);
            this.rdbcequalicm.TabIndex = 3;
            this.rdbcequalicm.TabStop = true;
            this.rdbcequalicm.Text = "CE-QUAL_ICM";
            this.rdbcequalicm.UseVisualStyleBackColor = true;
            this.rdbcequalicm.CheckedChanged += new System.EventHandler(this.rdbcequalicm_CheckedChanged);
            // 
            // rdbWASP
            // 
            this.rdbWASP.AutoSize = true;
            this.rdbWASP.Location = new System.Drawing.Point(15, 50);
            this.rdbWASP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbWASP.Name = "rdbWASP";
            this.rdbWASP.Size = new System.Drawing.Size(77, 19);
            this.rdbWASP.TabIndex = 2;
            this.rdbWASP.TabStop = true;
            this.rdbWASP.Text = "WASP 7/8";
            this.rdbWASP.UseVisualStyleBackColor = true;
            this.rdbWASP.CheckedChanged += new System.EventHandler(this.rdbWASP_CheckedChanged);
            // 
            // rdbNone
            // 
            this.rdbNone.AutoSize = true;
            this.rdbNone.Location = new System.Drawing.Point(15, 23);
            this.rdbNone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(54, 19);
            this.rdbNone.TabIndex = 1;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "None";
            this.rdbNone.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(31, 134);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(286, 23);
            this.label7.TabIndex = 6;
            this.label7.Text = "Number of Minutes to Average per Linkage Step:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWASPTime
            // 
            this.txtWASPTime.Location = new System.Drawing.Point(321, 134);
            this.txtWASPTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWASPTime.Name = "txtWASPTime";
            this.txtWASPTime.Size = new System.Drawing.Size(60, 23);
            this.txtWASPTime.TabIndex = 7;
            this.txtWASPTime.Text = "0";
            this.txtWASPTime.Visible = false;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.grpCDFTimes);
            this.tabPage4.Controls.Add(this.grpCDFFileOpt);
            this.tabPage4.Controls.Add(this.grpCDFParameters);
            this.tabPage4.Controls.Add(this.chkCDFVelocityRotation);
            this.tabPage4.Controls.Add(this.label13);
            this.tabPage4.Controls.Add(this.txtCDFCompression);
            this.tabPage4.Controls.Add(this.chkCDFOut);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(721, 296);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "NetCDF";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // grpCDFTimes
            // 
            this.grpCDFTimes.Controls.Add(this.label18);
            this.grpCDFTimes.Controls.Add(this.txtNcFreq);
            this.grpCDFTimes.Controls.Add(this.label15);
            this.grpCDFTimes.Controls.Add(this.txtNcEnd);
            this.grpCDFTimes.Controls.Add(this.label14);
            this.grpCDFTimes.Controls.Add(this.txtNcStart);
            this.grpCDFTimes.Location = new System.Drawing.Point(407, 75);
            this.grpCDFTimes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFTimes.Name = "grpCDFTimes";
            this.grpCDFTimes.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFTimes.Size = new System.Drawing.Size(304, 114);
            this.grpCDFTimes.TabIndex = 32;
            this.grpCDFTimes.TabStop = false;
            this.grpCDFTimes.Text = "Time";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(36, 77);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(155, 23);
            this.label18.TabIndex = 10;
            this.label18.Text = "Output Frequency (min.):";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNcFreq
            // 
            this.txtNcFreq.Location = new System.Drawing.Point(191, 77);
            this.txtNcFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNcFreq.Name = "txtNcFreq";
            this.txtNcFreq.Size = new System.Drawing.Size(98, 23);
            this.txtNcFreq.TabIndex = 11;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(51, 48);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(133, 23);
            this.label15.TabIndex = 8;
            this.label15.Text = "Julian Day To:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNcEnd
            // 
            this.txtNcEnd.Location = new System.Drawing.Point(191, 50);
            this.txtNcEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNcEnd.Name = "txtNcEnd";
            this.txtNcEnd.Size = new System.Drawing.Size(98, 23);
            this.txtNcEnd.TabIndex = 9;
            this.txtNcEnd.Text = "2";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(48, 21);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(139, 23);
            this.label14.TabIndex = 6;
            this.label14.Text = "Julian Day From:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNcStart
            // 
            this.txtNcStart.Location = new System.Drawing.Point(191, 22);
            this.txtNcStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNcStart.Name = "txtNcStart";
            this.txtNcStart.Size = new System.Drawing.Size(98, 23);
            this.txtNcStart.TabIndex = 7;
            this.txtNcStart.Text = "2";
            // 
            // grpCDFFileOpt
            // 
            this.grpCDFFileOpt.Controls.Add(this.rdCDFMultiple);
            this.grpCDFFileOpt.Controls.Add(this.rdCDFSingle);
            this.grpCDFFileOpt.Location = new System.Drawing.Point(407, 197);
            this.grpCDFFileOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFFileOpt.Name = "grpCDFFileOpt";
            this.grpCDFFileOpt.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFFileOpt.Size = new System.Drawing.Size(304, 82);
            this.grpCDFFileOpt.TabIndex = 31;
            this.grpCDFFileOpt.TabStop = false;
            this.grpCDFFileOpt.Text = "File Creation";
            // 
            // rdCDFMultiple
            // 
            this.rdCDFMultiple.AutoSize = true;
            this.rdCDFMultiple.Location = new System.Drawing.Point(26, 53);
            this.rdCDFMultiple.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdCDFMultiple.Name = "rdCDFMultiple";
            this.rdCDFMultiple.Size = new System.Drawing.Size(124, 19);
            this.rdCDFMultiple.TabIndex = 32;
            this.rdCDFMultiple.Text = "Multiple Daily Files";
            this.rdCDFMultiple.UseVisualStyleBackColor = true;
            // 
            // rdCDFSingle
            // 
            this.rdCDFSingle.AutoSize = true;
            this.rdCDFSingle.Checked = true;
            this.rdCDFSingle.Location = new System.Drawing.Point(26, 25);
            this.rdCDFSingle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdCDFSingle.Name = "rdCDFSingle";
            this.rdCDFSingle.Size = new System.Drawing.Size(78, 19);
            this.rdCDFSingle.TabIndex = 31;
            this.rdCDFSingle.TabStop = true;
            this.rdCDFSingle.Text = "Single File";
            this.rdCDFSingle.UseVisualStyleBackColor = true;
            // 
            // grpCDFParameters
            // 
            this.grpCDFParameters.Controls.Add(this.trvNcOut);
            this.grpCDFParameters.Location = new System.Drawing.Point(12, 10);
            this.grpCDFParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFParameters.Name = "grpCDFParameters";
            this.grpCDFParameters.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCDFParameters.Size = new System.Drawing.Size(373, 272);
            this.grpCDFParameters.TabIndex = 5;
            this.grpCDFParameters.TabStop = false;
            this.grpCDFParameters.Text = "Output Parameters";
            // 
            // trvNcOut
            // 
            this.trvNcOut.CheckBoxes = true;
            this.trvNcOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvNcOut.Location = new System.Drawing.Point(4, 19);
            this.trvNcOut.Margin = new System.Windows.Forms.Padding(2);
            this.trvNcOut.Name = "trvNcOut";
            this.trvNcOut.Size = new System.Drawing.Size(365, 250);
            this.trvNcOut.TabIndex = 0;
            this.trvNcOut.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvNcOut_AfterCheck);
            // 
            // chkCDFVelocityRotation
            // 
            this.chkCDFVelocityRotation.AutoSize = true;
            this.chkCDFVelocityRotation.Checked = true;
            this.chkCDFVelocityRotation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCDFVelocityRotation.Location = new System.Drawing.Point(426, 37);
            this.chkCDFVelocityRotation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCDFVelocityRotation.Name = "chkCDFVelocityRotation";
            this.chkCDFVelocityRotation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkCDFVelocityRotation.Size = new System.Drawing.Size(104, 19);
            this.chkCDFVelocityRotation.TabIndex = 4;
            this.chkCDFVelocityRotation.Text = "Rotate Velocity";
            this.chkCDFVelocityRotation.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.chkCDFVelocityRotation.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(559, 7);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(92, 23);
            this.label13.TabIndex = 2;
            this.label13.Text = "Deflate Level:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCDFCompression
            // 
            this.txtCDFCompression.Location = new System.Drawing.Point(652, 8);
            this.txtCDFCompression.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCDFCompression.Name = "txtCDFCompression";
            this.txtCDFCompression.Size = new System.Drawing.Size(60, 23);
            this.txtCDFCompression.TabIndex = 3;
            this.txtCDFCompression.Text = "2";
            this.toolTip1.SetToolTip(this.txtCDFCompression, "Level of compression of netcdf file from 0 to 9");
            // 
            // chkCDFOut
            // 
            this.chkCDFOut.AutoSize = true;
            this.chkCDFOut.Location = new System.Drawing.Point(408, 10);
            this.chkCDFOut.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCDFOut.Name = "chkCDFOut";
            this.chkCDFOut.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkCDFOut.Size = new System.Drawing.Size(125, 19);
            this.chkCDFOut.TabIndex = 1;
            this.chkCDFOut.Text = "Output to NetCDF ";
            this.chkCDFOut.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.chkCDFOut.UseVisualStyleBackColor = true;
            this.chkCDFOut.CheckedChanged += new System.EventHandler(this.chkCDFOut_CheckedChanged);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.chkWriteEEArray);
            this.tabPage6.Controls.Add(this.groupBox10);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(721, 296);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Array Out";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // chkWriteEEArray
            // 
            this.chkWriteEEArray.AutoSize = true;
            this.chkWriteEEArray.Location = new System.Drawing.Point(28, 13);
            this.chkWriteEEArray.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWriteEEArray.Name = "chkWriteEEArray";
            this.chkWriteEEArray.Size = new System.Drawing.Size(246, 19);
            this.chkWriteEEArray.TabIndex = 46;
            this.chkWriteEEArray.Text = "Write EE_Arrays.out Linkage file (optional)";
            this.chkWriteEEArray.UseVisualStyleBackColor = true;
            this.chkWriteEEArray.CheckedChanged += new System.EventHandler(this.chkWriteEEArray_CheckedChanged);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.trvArrayOut);
            this.groupBox10.Location = new System.Drawing.Point(28, 38);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Size = new System.Drawing.Size(656, 240);
            this.groupBox10.TabIndex = 45;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Output Parameters";
            // 
            // trvArrayOut
            // 
            this.trvArrayOut.CheckBoxes = true;
            this.trvArrayOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvArrayOut.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvArrayOut.Location = new System.Drawing.Point(4, 19);
            this.trvArrayOut.Margin = new System.Windows.Forms.Padding(2);
            this.trvArrayOut.Name = "trvArrayOut";
            this.trvArrayOut.Size = new System.Drawing.Size(648, 218);
            this.trvArrayOut.TabIndex = 0;
            this.trvArrayOut.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvArrayOut_BeforeCheck);
            this.trvArrayOut.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvArrayOut_AfterCheck);
            this.trvArrayOut.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.trvArrayOut_DrawNode);
            this.trvArrayOut.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvArrayOut_NodeMouseClick);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.txtInterval);
            this.tabPage5.Controls.Add(this.label8);
            this.tabPage5.Controls.Add(this.cbxClass);
            this.tabPage5.Controls.Add(this.cbxParam);
            this.tabPage5.Controls.Add(this.lblClass);
            this.tabPage5.Controls.Add(this.label16);
            this.tabPage5.Controls.Add(this.label17);
            this.tabPage5.Controls.Add(this.label10);
            this.tabPage5.Controls.Add(this.txtLogType);
            this.tabPage5.Controls.Add(this.txtShowL);
            this.tabPage5.Controls.Add(this.label9);
            this.tabPage5.Controls.Add(this.txtShowI);
            this.tabPage5.Controls.Add(this.label6);
            this.tabPage5.Controls.Add(this.txtShowJ);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Size = new System.Drawing.Size(721, 296);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Show";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // txtInterval
            // 
            this.txtInterval.Location = new System.Drawing.Point(172, 76);
            this.txtInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(62, 23);
            this.txtInterval.TabIndex = 12;
            this.txtInterval.Text = "50";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(30, 76);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(134, 23);
            this.label8.TabIndex = 11;
            this.label8.Text = "Print Interval:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Items.AddRange(new object[] {
            "TSS",
            "Salinity",
            "Temperature",
            "Dye",
            "Chemical Fate and Transport",
            "Cohesives",
            "Non-Cohesives",
            "Water Quality"});
            this.cbxClass.Location = new System.Drawing.Point(414, 12);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(195, 23);
            this.cbxClass.TabIndex = 4;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // cbxParam
            // 
            this.cbxParam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParam.FormattingEnabled = true;
            this.cbxParam.Location = new System.Drawing.Point(172, 12);
            this.cbxParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxParam.Name = "cbxParam";
            this.cbxParam.Size = new System.Drawing.Size(174, 23);
            this.cbxParam.TabIndex = 2;
            this.cbxParam.SelectedIndexChanged += new System.EventHandler(this.cbxParam_SelectedIndexChanged);
            // 
            // lblClass
            // 
            this.lblClass.Location = new System.Drawing.Point(365, 12);
            this.lblClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(46, 23);
            this.lblClass.TabIndex = 3;
            this.lblClass.Text = "Class:";
            this.lblClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(6, 12);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(158, 23);
            this.label16.TabIndex = 1;
            this.label16.Text = "Display Parameter:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(33, 106);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(131, 23);
            this.label17.TabIndex = 13;
            this.label17.Text = "Log Type:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(126, 46);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(38, 23);
            this.label10.TabIndex = 5;
            this.label10.Text = "L:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLogType
            // 
            this.txtLogType.Location = new System.Drawing.Point(172, 106);
            this.txtLogType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLogType.Name = "txtLogType";
            this.txtLogType.ReadOnly = true;
            this.txtLogType.Size = new System.Drawing.Size(62, 23);
            this.txtLogType.TabIndex = 14;
            this.txtLogType.Leave += new System.EventHandler(this.txtShowL_Leave);
            // 
            // txtShowL
            // 
            this.txtShowL.Location = new System.Drawing.Point(172, 46);
            this.txtShowL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowL.Name = "txtShowL";
            this.txtShowL.Size = new System.Drawing.Size(62, 23);
            this.txtShowL.TabIndex = 6;
            this.txtShowL.Leave += new System.EventHandler(this.txtShowL_Leave);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(260, 45);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(22, 23);
            this.label9.TabIndex = 7;
            this.label9.Text = "I:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtShowI
            // 
            this.txtShowI.Location = new System.Drawing.Point(284, 45);
            this.txtShowI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowI.Name = "txtShowI";
            this.txtShowI.Size = new System.Drawing.Size(62, 23);
            this.txtShowI.TabIndex = 8;
            this.txtShowI.Leave += new System.EventHandler(this.txtShowI_Leave);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(362, 44);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "J:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtShowJ
            // 
            this.txtShowJ.Location = new System.Drawing.Point(414, 44);
            this.txtShowJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowJ.Name = "txtShowJ";
            this.txtShowJ.Size = new System.Drawing.Size(62, 23);
            this.txtShowJ.TabIndex = 10;
            this.txtShowJ.Leave += new System.EventHandler(this.txtShowJ_Leave);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(507, 336);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 57;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(642, 336);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 58;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmLinkage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(750, 375);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabLinkage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLinkage";
            this.Tag = "240287972";
            this.Text = "EFDC+ Model Linkages";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmLinkage_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmLinkage_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabLinkage.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.grpCDFTimes.ResumeLayout(false);
            this.grpCDFTimes.PerformLayout();
            this.grpCDFFileOpt.ResumeLayout(false);
            this.grpCDFFileOpt.PerformLayout();
            this.grpCDFParameters.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container for components that are not controls, such as toolTip1; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Raises chkLinktoEE_CheckedChanged, which checks water surface and water column on every
        /// change.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLinktoEE;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtRPEM_Interval;
        private System.Windows.Forms.CheckBox chkRPEM;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// When checked on save, btnOK_Click zeroes the other output switches before applying
        /// linkage.
        /// </summary>
        private System.Windows.Forms.CheckBox chkResetOutput;
        private System.Windows.Forms.CheckBox chkWC;
        private System.Windows.Forms.CheckBox chkVel;
        private System.Windows.Forms.CheckBox chkWS;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBedLay_Interval;
        private System.Windows.Forms.CheckBox chkBedLay;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSedDiag_Interval;
        private System.Windows.Forms.CheckBox chkSedDiag;
        private System.Windows.Forms.TabControl tabLinkage;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtCell_Date;
        private System.Windows.Forms.CheckBox chkCells;
        private System.Windows.Forms.TextBox txtDomain_Date;
        private System.Windows.Forms.CheckBox chkDomain;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Disabled in the designer; it only shows MLTMSR.
        /// </summary>
        private System.Windows.Forms.TextBox txtMLTMSR;
        private System.Windows.Forms.CheckBox chkTimeseries;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton rdbRCA;
        private System.Windows.Forms.RadioButton rdbcequalicm;
        private System.Windows.Forms.RadioButton rdbWASP;
        private System.Windows.Forms.RadioButton rdbNone;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Shows RESSTEP in minutes; hidden while None is selected.
        /// </summary>
        private System.Windows.Forms.TextBox txtWASPTime;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnCells_Setdate;
        private System.Windows.Forms.Button btnDm_Setdate;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TextBox txtShowI;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtShowJ;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtShowL;
        private System.Windows.Forms.GroupBox grpCDFTimes;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtNcEnd;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtNcStart;
        private System.Windows.Forms.GroupBox grpCDFFileOpt;
        private System.Windows.Forms.RadioButton rdCDFMultiple;
        private System.Windows.Forms.RadioButton rdCDFSingle;
        private System.Windows.Forms.GroupBox grpCDFParameters;
        private System.Windows.Forms.CheckBox chkCDFVelocityRotation;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtCDFCompression;
        private System.Windows.Forms.CheckBox chkCDFOut;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// Filled by BindDisplayParams with the parameters of the modules that are on.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxParam;
        /// <summary>
        /// The designer lists parameter names here, but BindCbxClass binds the class list through
        /// DataSource for multi-class parameters.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label17;
        /// <summary>
        /// Read-only; written only by ShowLogType.
        /// </summary>
        private System.Windows.Forms.TextBox txtLogType;
        /// <summary>
        /// Check-box tree whose node tags index NetCDFBase.Flags, with tags of 1000 or more for
        /// grouping nodes.
        /// </summary>
        private System.Windows.Forms.TreeView trvNcOut;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtNcFreq;
        /// <summary>
        /// Loaded from ISINWV in SetControls, while btnOK_Click writes ISINWV from chkWriteEEArray
        /// instead.
        /// </summary>
        private System.Windows.Forms.CheckBox chkEEArrays;
        private System.Windows.Forms.TabPage tabPage6;
        /// <summary>
        /// Controls whether the array-out tree is editable and whether ISINWV is saved as 2 or 0.
        /// </summary>
        private System.Windows.Forms.CheckBox chkWriteEEArray;
        private System.Windows.Forms.GroupBox groupBox10;
        /// <summary>
        /// Owner-drawn tree whose leaves cannot change check state; group flags are read from it by
        /// tag in UpdateArrayOutFlags.
        /// </summary>
        private CustomTreeView trvArrayOut;

        #endregion
    }
}
