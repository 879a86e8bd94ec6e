/*
 * Builds and backs a modal restart-options dialog: an input group picks cold start, restart or
 * continuation plus a restart file, and an output group sets restart writing, its interval and
 * per-item output flags. The interval check and its highlight apply the same zero-interval rule.
 * ConstituentEntry is a list item that reaches its input and output flags only through delegates
 * and shows its name as the item's text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace EVRALIX.EE
{
    public partial class frmLinkageRestart : frmBase
    {
        /// <summary>
        /// The button's DialogResult of Cancel closes a modal dialog without code here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void chkISDIVEX_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void numOutputInterval_ValueChanged(object sender, EventArgs e)
        {
            // Highlights the same case ValidateOutputInterval rejects: zero periods and no
            // end-of-run write.
            numOutputInterval.BackColor = numOutputInterval.Value == decimal.Zero && !chkWriteEnd.Checked
                ? Color.MistyRose
                : SystemColors.Window;
        }

        /// <summary>
        /// The range is 0 to 1000, set in InitializeComponent: 0 with chkWriteEnd unchecked returns
        /// false, while 12 returns true either way.
        /// </summary>
        private bool ValidateOutputInterval()
        {
            // A zero interval passes only with the end-of-run write checked, so some restart
            // output is always requested.
            return (int)numOutputInterval.Value > 0 || chkWriteEnd.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns both tooltips, so they are released with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs after components is disposed, so the form's own controls are released last.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Click, CheckedChanged, ValueChanged, Load and Help handlers. Cold Start starts
        /// checked, so the radio group always has a selection.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            groupBox1 = new GroupBox();
            grbRestart_In = new GroupBox();
            lstIn = new CheckedListBox();
            cbxRestartFiles = new ComboBox();
            btnSetFiles = new Button();
            txtRestartFileDate = new TextBox();
            lblRestartFileDate = new Label();
            rdbContinuation = new RadioButton();
            rdbRestart = new RadioButton();
            rdbColdStart = new RadioButton();
            groupBox2 = new GroupBox();
            grbRestart_Out = new GroupBox();
            lstOut = new CheckedListBox();
            grpOutputInterval = new GroupBox();
            lblOutputInterval = new Label();
            chkWriteEnd = new CheckBox();
            numOutputInterval = new NumericUpDown();
            chkDateStamp = new CheckBox();
            chkUseRestart = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            toolTip1 = new ToolTip(components);
            toolTip2 = new ToolTip(components);
            groupBox1.SuspendLayout();
            grbRestart_In.SuspendLayout();
            groupBox2.SuspendLayout();
            grbRestart_Out.SuspendLayout();
            grpOutputInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numOutputInterval).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(grbRestart_In);
            groupBox1.Controls.Add(cbxRestartFiles);
            groupBox1.Controls.Add(btnSetFiles);
            groupBox1.Controls.Add(txtRestartFileDate);
            groupBox1.Controls.Add(lblRestartFileDate);
            groupBox1.Controls.Add(rdbContinuation);
            groupBox1.Controls.Add(rdbRestart);
            groupBox1.Controls.Add(rdbColdStart);
            groupBox1.Location = new Point(14, 14);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new Size(679, 221);
            groupBox1.TabIndex = 9;
            groupBox1.TabStop = false;
            groupBox1.Text = "Input Options for Restart Files (i.e. Model Hot Start)";
            // 
            // grbRestart_In
            // 
            grbRestart_In.Controls.Add(lstIn);
            grbRestart_In.Location = new Point(482, 22);
            grbRestart_In.Name = "grbRestart_In";
            grbRestart_In.Size = new Size(182, 183);
            grbRestart_In.TabIndex = 18;
            grbRestart_In.TabStop = false;
            grbRestart_In.Text = "Restart Input Flag";
            // 
            // lstIn
            // 
            lstIn.CheckOnClick = true;
            lstIn.FormattingEnabled = true;
            lstIn.Location = new Point(14, 22);
            lstIn.Name = "lstIn";
            lstIn.Size = new Size(153, 148);
            lstIn.TabIndex = 12;
            toolTip1.SetToolTip(lstIn, "Check to use the data from the RESTART.INP file");
            // 
            // cbxRestartFiles
            // 
            cbxRestartFiles.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxRestartFiles.FormattingEnabled = true;
            cbxRestartFiles.Location = new Point(113, 99);
            cbxRestartFiles.Margin = new Padding(4, 3, 4, 3);
            cbxRestartFiles.Name = "cbxRestartFiles";
            cbxRestartFiles.Size = new Size(206, 23);
            cbxRestartFiles.TabIndex = 7;
            toolTip1.SetToolTip(cbxRestartFiles, "Select restart file to use for run continuation.");
            cbxRestartFiles.SelectedIndexChanged += new EventHandler(cbxRestartFiles_SelectedIndexChanged);
            // 
            // btnSetFiles
            // 
            btnSetFiles.Location = new Point(113, 59);
            btnSetFiles.Margin = new Padding(4, 3, 4, 3);
            btnSetFiles.Name = "btnSetFiles";
            btnSetFiles.Size = new Size(91, 27);
            btnSetFiles.TabIndex = 4;
            btnSetFiles.Text = "&Set files";
            btnSetFiles.UseVisualStyleBackColor = true;
            btnSetFiles.Click += new EventHandler(btnSetFiles_Click);
            // 
            // txtRestartFileDate
            // 
            txtRestartFileDate.Enabled = false;
            txtRestartFileDate.Location = new Point(226, 140);
            txtRestartFileDate.Margin = new Padding(4, 3, 4, 3);
            txtRestartFileDate.Name = "txtRestartFileDate";
            txtRestartFileDate.Size = new Size(93, 23);
            txtRestartFileDate.TabIndex = 9;
            // 
            // lblRestartFileDate
            // 
            lblRestartFileDate.Location = new Point(21, 140);
            lblRestartFileDate.Margin = new Padding(4, 0, 4, 0);
            lblRestartFileDate.Name = "lblRestartFileDate";
            lblRestartFileDate.Size = new Size(202, 23);
            lblRestartFileDate.TabIndex = 8;
            lblRestartFileDate.Text = "Julian Date (from selected file):";
            lblRestartFileDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // rdbContinuation
            // 
            rdbContinuation.AutoSize = true;
            rdbContinuation.Location = new Point(15, 101);
            rdbContinuation.Margin = new Padding(4, 3, 4, 3);
            rdbContinuation.Name = "rdbContinuation";
            rdbContinuation.Size = new Size(95, 19);
            rdbContinuation.TabIndex = 3;
            rdbContinuation.Text = "Continuation";
            toolTip1.SetToolTip(rdbContinuation, "Continuation requires valid restart output files");
            rdbContinuation.UseVisualStyleBackColor = true;
            rdbContinuation.CheckedChanged += new EventHandler(rdbContinuation_CheckedChanged);
            // 
            // rdbRestart
            // 
            rdbRestart.AutoSize = true;
            rdbRestart.Location = new Point(14, 63);
            rdbRestart.Margin = new Padding(4, 3, 4, 3);
            rdbRestart.Name = "rdbRestart";
            rdbRestart.Size = new Size(61, 19);
            rdbRestart.TabIndex = 2;
            rdbRestart.Text = "Restart";
            rdbRestart.UseVisualStyleBackColor = true;
            rdbRestart.CheckedChanged += new EventHandler(rdbRestart_CheckedChanged);
            // 
            // rdbColdStart
            // 
            rdbColdStart.AutoSize = true;
            rdbColdStart.Checked = true;
            rdbColdStart.Location = new Point(14, 28);
            rdbColdStart.Margin = new Padding(4, 3, 4, 3);
            rdbColdStart.Name = "rdbColdStart";
            rdbColdStart.Size = new Size(77, 19);
            rdbColdStart.TabIndex = 0;
            rdbColdStart.TabStop = true;
            rdbColdStart.Text = "Cold Start";
            rdbColdStart.UseVisualStyleBackColor = true;
            rdbColdStart.CheckedChanged += new EventHandler(rdbColdStart_CheckedChanged);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(grbRestart_Out);
            groupBox2.Controls.Add(grpOutputInterval);
            groupBox2.Controls.Add(chkDateStamp);
            groupBox2.Controls.Add(chkUseRestart);
            groupBox2.Location = new Point(14, 252);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(679, 213);
            groupBox2.TabIndex = 10;
            groupBox2.TabStop = false;
            groupBox2.Text = "Output Options for Restart Files";
            // 
            // grbRestart_Out
            // 
            grbRestart_Out.Controls.Add(lstOut);
            grbRestart_Out.Location = new Point(482, 13);
            grbRestart_Out.Name = "grbRestart_Out";
            grbRestart_Out.Size = new Size(182, 183);
            grbRestart_Out.TabIndex = 18;
            grbRestart_Out.TabStop = false;
            grbRestart_Out.Text = "Restart Output Flag";
            // 
            // lstOut
            // 
            lstOut.CheckOnClick = true;
            lstOut.FormattingEnabled = true;
            lstOut.Location = new Point(16, 22);
            lstOut.Name = "lstOut";
            lstOut.Size = new Size(153, 148);
            lstOut.TabIndex = 13;
            toolTip1.SetToolTip(lstOut, "Check to write results to the RESTART.OUT file");
            // 
            // grpOutputInterval
            // 
            grpOutputInterval.Controls.Add(lblOutputInterval);
            grpOutputInterval.Controls.Add(chkWriteEnd);
            grpOutputInterval.Controls.Add(numOutputInterval);
            grpOutputInterval.Location = new Point(14, 104);
            grpOutputInterval.Name = "grpOutputInterval";
            grpOutputInterval.Size = new Size(442, 92);
            grpOutputInterval.TabIndex = 16;
            grpOutputInterval.TabStop = false;
            grpOutputInterval.Text = "Restart Output Interval";
            // 
            // lblOutputInterval
            // 
            lblOutputInterval.Location = new Point(24, 24);
            lblOutputInterval.Margin = new Padding(4, 0, 4, 0);
            lblOutputInterval.Name = "lblOutputInterval";
            lblOutputInterval.Size = new Size(326, 23);
            lblOutputInterval.TabIndex = 3;
            lblOutputInterval.Text = "Number of Reference Periods Between Restart File Output:";
            lblOutputInterval.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkWriteEnd
            // 
            chkWriteEnd.CheckAlign = ContentAlignment.MiddleRight;
            chkWriteEnd.Location = new Point(113, 60);
            chkWriteEnd.Margin = new Padding(4, 3, 4, 3);
            chkWriteEnd.Name = "chkWriteEnd";
            chkWriteEnd.Size = new Size(284, 19);
            chkWriteEnd.TabIndex = 14;
            chkWriteEnd.Text = "Also Write Restart File at End of Run:";
            chkWriteEnd.TextAlign = ContentAlignment.MiddleRight;
            toolTip1.SetToolTip(chkWriteEnd, "When checked, EFDC+ will also write a restart file at the end of the simulation.");
            chkWriteEnd.UseVisualStyleBackColor = true;
            // 
            // numOutputInterval
            // 
            numOutputInterval.Location = new Point(353, 24);
            numOutputInterval.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            numOutputInterval.Name = "numOutputInterval";
            numOutputInterval.Size = new Size(44, 23);
            numOutputInterval.TabIndex = 15;
            toolTip1.SetToolTip(numOutputInterval, "N > 0 to write restart every N reference periods, 0 for end-of-run only (requires 'Also write at end of run')");
            numOutputInterval.ValueChanged += new EventHandler(numOutputInterval_ValueChanged);
            // 
            // chkDateStamp
            // 
            chkDateStamp.AutoSize = true;
            chkDateStamp.Location = new Point(15, 66);
            chkDateStamp.Margin = new Padding(4, 3, 4, 3);
            chkDateStamp.Name = "chkDateStamp";
            chkDateStamp.Size = new Size(233, 19);
            chkDateStamp.TabIndex = 2;
            chkDateStamp.Text = "Create Date/Time Stamped Restart Files";
            toolTip1.SetToolTip(chkDateStamp, "When enabled, each restart write creates a new timestamped file. When disabled, restart files are overwritten each time.");
            chkDateStamp.UseVisualStyleBackColor = true;
            // 
            // chkUseRestart
            // 
            chkUseRestart.AutoSize = true;
            chkUseRestart.Location = new Point(15, 30);
            chkUseRestart.Margin = new Padding(4, 3, 4, 3);
            chkUseRestart.Name = "chkUseRestart";
            chkUseRestart.Size = new Size(45, 19);
            chkUseRestart.TabIndex = 1;
            chkUseRestart.Text = "Use";
            chkUseRestart.UseVisualStyleBackColor = true;
            chkUseRestart.CheckedChanged += new EventHandler(chkUseRestart_CheckedChanged);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(487, 478);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 59;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(603, 478);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 27);
            btnCancel.TabIndex = 60;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // frmLinkageRestart
            // 
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(704, 514);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmLinkageRestart";
            StartPosition = FormStartPosition.CenterParent;
            Tag = "240222391";
            Text = "EFDC+ Model Restart Options";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmLinkageRestart_HelpButtonClicked);
            Load += new EventHandler(frmLinkageRestart_Load);
            HelpRequested += new HelpEventHandler(frmLinkageRestart_HelpRequested);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            grbRestart_In.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            grbRestart_Out.ResumeLayout(false);
            grpOutputInterval.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numOutputInterval).EndInit();
            ResumeLayout(false);
        }

        // Pairs a constituent's display name with accessors for its input and output restart flags
        private sealed class ConstituentEntry
        {
            /// <summary>
            /// Delegates let the lists read and store each flag without knowing where it lives.
            /// </summary>
            public ConstituentEntry(
                string name,
                Func<int> getIn, Action<int> setIn,
                Func<int> getOut, Action<int> setOut)
            {
                _name = name;

                GetIn = getIn;
                SetIn = setIn;

                GetOut = getOut;
                SetOut = setOut;
            }

            /// <summary>
            /// Read only by ToString, so it is the text the checked lists show.
            /// </summary>
            private string _name;

            public Func<int> GetIn { get; }
            public Action<int> SetIn { get; }

            public Func<int> GetOut { get; }
            public Action<int> SetOut { get; }

            // List displays the Constituent's name as default
            public override string ToString() => _name;
        }
    }
}
