/*
 * A modal dialog edits the volatilization settings held in Data. Load copies Data into the
 * controls. While the user works, the activate check box and the option combo enable or disable
 * the five numeric text boxes. OK parses those boxes and writes them back into Data. Unchecking
 * the box resets the combo to its first item, which in turn runs the combo handler.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.WaterColumn;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE.Modules;

public class frmVolatilization : Form
{
    #region Fields - Constructors

    private IContainer components;
    private ComboBox cbxVolatile;
    private TextBox txtAtmConcentration;
    private TextBox txtMultiplier;
    private TextBox txtHenryConstant;
    private TextBox txtMolecularWeight;
    private TextBox txtTempCorrectionFactor;
    private Label label43;
    private Label label44;
    private Label label45;
    private Label label46;
    private Label label47;
    private Button btnOK;
    private Button btnCancel;
    private Label label1;
    private CheckBox chkActivate;

    #endregion

    #region Properties

    public Volatilization Data { get; set; }

    #endregion

    #region Constructors

    public frmVolatilization(Volatilization data)
    {
        Data = data;
        InitializeComponent();
    }

    #endregion

    #region Form Event Handlers

    private void cbxVolatile_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Enables the text boxes only for index 1 or 2; index 0 disables them even while the check
        // box stays checked.
        foreach (var c in Controls.Cast<Control>().OfType<TextBox>())
            c.Enabled = cbxVolatile.SelectedIndex > 0;

        // Focused limits the prompt to a choice made in the combo itself, so the resets done by
        // Load and the check box handler never ask. Answering No leaves the box checked at index
        // 0, which OK then stores as an active class with the ignore option.
        if (cbxVolatile.Focused && cbxVolatile.SelectedIndex == 0)
            if (DialogResult.Yes == DialogService.Show("You activated volatilization for this class. Do you want to ignore volatilization?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                chkActivate.Checked = false;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        // float.TryParse uses the current culture. All fields are parsed before any is stored, and
        // the dialog stays open if one is empty or non-numeric.
        float molecularWeight = 0, henrysConstant = 0, tempCoeff = 0, atmosphericCon = 0, multiplier = 0;
        if (chkActivate.Checked &&
            !(float.TryParse(txtMolecularWeight.Text, out molecularWeight) &&
              float.TryParse(txtHenryConstant.Text, out henrysConstant) &&
              float.TryParse(txtTempCorrectionFactor.Text, out tempCoeff) &&
              float.TryParse(txtAtmConcentration.Text, out atmosphericCon) &&
              float.TryParse(txtMultiplier.Text, out multiplier)))
        {
            DialogService.Show("Please enter a valid number in every field.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // btnOK.DialogResult is OK, so without resetting it to None the form would still close
            // after the warning.
            DialogResult = DialogResult.None;
            return;
        }

        Data.IsActive = chkActivate.Checked;

        if (chkActivate.Checked)
        {
            // The cast relies on the combo's item order matching the enum values, with index 0 as
            // IgnoreVolatilization.
            Data.KL_Opt = (KineticOptions)cbxVolatile.SelectedIndex;
            Data.MolecularWeight = molecularWeight;
            Data.HenrysConstant = henrysConstant;
            Data.TempCoeff = tempCoeff;
            Data.AtmosphericCon = atmosphericCon;
            Data.Multiplier = multiplier;
        }
        else
        {
            // When inactive, the numeric fields in Data keep their earlier values; only the option
            // is reset.
            cbxVolatile.SelectedIndex = 0;
            Data.KL_Opt = KineticOptions.IgnoreVolatilization;
        }

    }

    /// <summary>
    /// Closing comes from the button's DialogResult.Cancel, so Data is left as Load left it.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
    }

    private void frmVolatilization_Load(object sender, EventArgs e)
    {
        // An active class stored with the ignore option opens as O'Connor, index 1. This write to
        // Data stays even if the dialog is cancelled.
        if (Data.IsActive && Data.KL_Opt == KineticOptions.IgnoreVolatilization)
            Data.KL_Opt = KineticOptions.OConnor;

        // Setting the index runs the combo handler, which enables text boxes by index; the
        // assignments below then override that by IsActive. ToString uses the current culture, the
        // same one TryParse reads in OK.
        cbxVolatile.SelectedIndex = (int)Data.KL_Opt;
        txtAtmConcentration.Text = Data.AtmosphericCon.ToString();
        txtMolecularWeight.Text = Data.MolecularWeight.ToString();
        txtHenryConstant.Text = Data.HenrysConstant.ToString();
        txtTempCorrectionFactor.Text = Data.TempCoeff.ToString();
        txtMultiplier.Text = Data.Multiplier.ToString();

        var enabled = Data.IsActive;
        chkActivate.Checked = enabled;
        cbxVolatile.Enabled = enabled;
        txtMolecularWeight.Enabled = enabled;
        txtHenryConstant.Enabled = enabled;
        txtTempCorrectionFactor.Enabled = enabled;
        txtAtmConcentration.Enabled = enabled;
        txtMultiplier.Enabled = enabled;
    }

    private void chkActivate_CheckedChanged(object sender, EventArgs e)
    {
        bool enabled = false;

        // Index 0 runs the combo handler; the combo isn't focused here, so no prompt appears.
        if (!chkActivate.Checked)
            cbxVolatile.SelectedIndex = 0;

        if (chkActivate.Checked)
            enabled = true;

        cbxVolatile.Enabled = enabled;
        txtMolecularWeight.Enabled = enabled;
        txtHenryConstant.Enabled = enabled;
        txtTempCorrectionFactor.Enabled = enabled;
        txtAtmConcentration.Enabled = enabled;
        txtMultiplier.Enabled = enabled;
    }
    #endregion

    #region Form Designer
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        cbxVolatile = new ComboBox();
        txtAtmConcentration = new TextBox();
        txtMultiplier = new TextBox();
        txtHenryConstant = new TextBox();
        txtMolecularWeight = new TextBox();
        txtTempCorrectionFactor = new TextBox();
        label43 = new Label();
        label44 = new Label();
        label45 = new Label();
        label46 = new Label();
        label47 = new Label();
        btnOK = new Button();
        btnCancel = new Button();
        label1 = new Label();
        chkActivate = new CheckBox();
        SuspendLayout();
        // 
        // cbxVolatile
        // 
        cbxVolatile.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxVolatile.FormattingEnabled = true;
        cbxVolatile.Items.AddRange(new object[] { "Ignore Volatilization", "O'Connor", "MacKay & Yeun" });
        cbxVolatile.Location = new System.Drawing.Point(213, 50);
        cbxVolatile.Margin = new Padding(2);
        cbxVolatile.Name = "cbxVolatile";
        cbxVolatile.Size = new System.Drawing.Size(121, 23);
        cbxVolatile.TabIndex = 2;
        cbxVolatile.SelectedIndexChanged += cbxVolatile_SelectedIndexChanged;
        // 
        // txtAtmConcentration
        // 
        txtAtmConcentration.Enabled = false;
        txtAtmConcentration.Location = new System.Drawing.Point(274, 172);
        txtAtmConcentration.Margin = new Padding(2);
        txtAtmConcentration.Name = "txtAtmConcentration";
        txtAtmConcentration.Size = new System.Drawing.Size(60, 23);
        txtAtmConcentration.TabIndex = 6;
        txtAtmConcentration.Tag = "25";
        txtAtmConcentration.Text = "14";
        // 
        // txtMultiplier
        // 
        txtMultiplier.Enabled = false;
        txtMultiplier.Location = new System.Drawing.Point(274, 203);
        txtMultiplier.Margin = new Padding(2);
        txtMultiplier.Name = "txtMultiplier";
        txtMultiplier.Size = new System.Drawing.Size(60, 23);
        txtMultiplier.TabIndex = 7;
        txtMultiplier.Tag = "26";
        txtMultiplier.Text = "14";
        // 
        // txtHenryConstant
        // 
        txtHenryConstant.Enabled = false;
        txtHenryConstant.Location = new System.Drawing.Point(274, 110);
        txtHenryConstant.Margin = new Padding(2);
        txtHenryConstant.Name = "txtHenryConstant";
        txtHenryConstant.Size = new System.Drawing.Size(60, 23);
        txtHenryConstant.TabIndex = 4;
        txtHenryConstant.Tag = "24";
        txtHenryConstant.Text = "14";
        // 
        // txtMolecularWeight
        // 
        txtMolecularWeight.Enabled = false;
        txtMolecularWeight.Location = new System.Drawing.Point(274, 81);
        txtMolecularWeight.Margin = new Padding(2);
        txtMolecularWeight.Name = "txtMolecularWeight";
        txtMolecularWeight.Size = new System.Drawing.Size(60, 23);
        txtMolecularWeight.TabIndex = 3;
        txtMolecularWeight.Tag = "23";
        txtMolecularWeight.Text = "13";
        // 
        // txtTempCorrectionFactor
        // 
        txtTempCorrectionFactor.Enabled = false;
        txtTempCorrectionFactor.Location = new System.Drawing.Point(274, 141);
        txtTempCorrectionFactor.Margin = new Padding(2);
        txtTempCorrectionFactor.Name = "txtTempCorrectionFactor";
        txtTempCorrectionFactor.Size = new System.Drawing.Size(60, 23);
        txtTempCorrectionFactor.TabIndex = 5;
        txtTempCorrectionFactor.Tag = "22";
        txtTempCorrectionFactor.Text = "12";
        // 
        // label43
        // 
        label43.Location = new System.Drawing.Point(7, 174);
        label43.Margin = new Padding(2);
        label43.Name = "label43";
        label43.Size = new System.Drawing.Size(265, 19);
        label43.TabIndex = 17;
        label43.Text = "Atmospheric Concentration (μg/L):";
        label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label44
        // 
        label44.Location = new System.Drawing.Point(7, 205);
        label44.Margin = new Padding(2);
        label44.Name = "label44";
        label44.Size = new System.Drawing.Size(265, 19);
        label44.TabIndex = 18;
        label44.Text = "Multiplier:";
        label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label45
        // 
        label45.Location = new System.Drawing.Point(7, 112);
        label45.Margin = new Padding(2);
        label45.Name = "label45";
        label45.Size = new System.Drawing.Size(265, 19);
        label45.TabIndex = 19;
        label45.Text = "Henry's Constant (atm*m^3/mole):";
        label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label46
        // 
        label46.Location = new System.Drawing.Point(7, 83);
        label46.Margin = new Padding(2);
        label46.Name = "label46";
        label46.Size = new System.Drawing.Size(265, 19);
        label46.TabIndex = 20;
        label46.Text = "Molecular Weight (g/mole):";
        label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label47
        // 
        label47.Location = new System.Drawing.Point(7, 143);
        label47.Margin = new Padding(2);
        label47.Name = "label47";
        label47.Size = new System.Drawing.Size(265, 19);
        label47.TabIndex = 21;
        label47.Text = "Temperature Coefficient:";
        label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // btnOK
        // 
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Location = new System.Drawing.Point(151, 248);
        btnOK.Margin = new Padding(3, 4, 3, 4);
        btnOK.Name = "btnOK";
        btnOK.Size = new System.Drawing.Size(87, 26);
        btnOK.TabIndex = 8;
        btnOK.Text = "&OK";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += btnOK_Click;
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new System.Drawing.Point(243, 248);
        btnCancel.Margin = new Padding(3, 4, 3, 4);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new System.Drawing.Size(91, 26);
        btnCancel.TabIndex = 9;
        btnCancel.Text = "&Cancel";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // label1
        // 
        label1.Location = new System.Drawing.Point(1, 52);
        label1.Margin = new Padding(2);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(210, 19);
        label1.TabIndex = 24;
        label1.Text = "Liquid Film Coefficient Option:";
        label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // chkActivate
        // 
        chkActivate.Anchor = AnchorStyles.Right;
        chkActivate.AutoSize = true;
        chkActivate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        chkActivate.Location = new System.Drawing.Point(123, 21);
        chkActivate.Margin = new Padding(2);
        chkActivate.Name = "chkActivate";
        chkActivate.Size = new System.Drawing.Size(209, 19);
        chkActivate.TabIndex = 1;
        chkActivate.Text = "Activate Volatilization for this Class";
        chkActivate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        chkActivate.UseVisualStyleBackColor = true;
        chkActivate.CheckedChanged += chkActivate_CheckedChanged;
        // 
        // frmVolatilization
        // 
        AcceptButton = btnOK;
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new System.Drawing.Size(367, 284);
        Controls.Add(chkActivate);
        Controls.Add(label1);
        Controls.Add(btnOK);
        Controls.Add(btnCancel);
        Controls.Add(label43);
        Controls.Add(label44);
        Controls.Add(label45);
        Controls.Add(label46);
        Controls.Add(label47);
        Controls.Add(txtAtmConcentration);
        Controls.Add(txtMultiplier);
        Controls.Add(cbxVolatile);
        Controls.Add(txtHenryConstant);
        Controls.Add(txtTempCorrectionFactor);
        Controls.Add(txtMolecularWeight);
        Margin = new Padding(2);
        MaximizeBox = false;
        Name = "frmVolatilization";
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Volatilization Parameters";
        Load += frmVolatilization_Load;
        ResumeLayout(false);
        PerformLayout();

    }
    #endregion
    #endregion

}
