namespace EVRALIX.Common.OpenGL;

partial class frmLightOptions
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null!;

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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLightOptions));
        groupBox1 = new GroupBox();
        panel1 = new Panel();
        chkLightOn = new CheckBox();
        label1 = new Label();
        txtAzimuth = new TextBox();
        label2 = new Label();
        txtAltitude = new TextBox();
        btnOK = new Button();
        btnCancel = new Button();
        txtGlobal = new TextBox();
        txtSpecular = new TextBox();
        txtDiffuse = new TextBox();
        txtAmbient = new TextBox();
        lblGlobal = new Label();
        lblDiffuse = new Label();
        lblSpecular = new Label();
        lblAmbient = new Label();
        groupBox2 = new GroupBox();
        groupBox3 = new GroupBox();
        btnReset = new Button();
        toolTip1 = new ToolTip(components);
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        groupBox3.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(panel1);
        groupBox1.Location = new Point(10, 37);
        groupBox1.Margin = new Padding(2);
        groupBox1.Name = "groupBox1";
        groupBox1.Padding = new Padding(2);
        groupBox1.Size = new Size(206, 223);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop = false;
        groupBox1.Text = "Light Direction";
        // 
        // panel1
        // 
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(2, 18);
        panel1.Margin = new Padding(2);
        panel1.Name = "panel1";
        panel1.Size = new Size(202, 203);
        panel1.TabIndex = 5;
        panel1.Paint += panel1_Paint;
        panel1.MouseDown += panel1_MouseMove;
        panel1.MouseMove += panel1_MouseMove;
        // 
        // chkLightOn
        // 
        chkLightOn.Location = new Point(309, 13);
        chkLightOn.Margin = new Padding(2);
        chkLightOn.Name = "chkLightOn";
        chkLightOn.RightToLeft = RightToLeft.Yes;
        chkLightOn.Size = new Size(136, 23);
        chkLightOn.TabIndex = 1;
        chkLightOn.Text = "Light On";
        chkLightOn.UseVisualStyleBackColor = true;
        chkLightOn.CheckedChanged += chkLightOn_CheckedChanged;
        // 
        // label1
        // 
        label1.Location = new Point(12, 20);
        label1.Margin = new Padding(2, 0, 2, 0);
        label1.Name = "label1";
        label1.Size = new Size(136, 23);
        label1.TabIndex = 2;
        label1.Text = "Azimuth (°):";
        label1.TextAlign = ContentAlignment.MiddleRight;
        label1.Click += label1_Click;
        // 
        // txtAzimuth
        // 
        txtAzimuth.Location = new Point(153, 20);
        txtAzimuth.Margin = new Padding(2);
        txtAzimuth.Name = "txtAzimuth";
        txtAzimuth.Size = new Size(70, 23);
        txtAzimuth.TabIndex = 2;
        txtAzimuth.KeyDown += txtAzimuth_KeyDown;
        // 
        // label2
        // 
        label2.Location = new Point(5, 46);
        label2.Margin = new Padding(2, 0, 2, 0);
        label2.Name = "label2";
        label2.Size = new Size(144, 23);
        label2.TabIndex = 2;
        label2.Text = "Altitude (°):";
        label2.TextAlign = ContentAlignment.MiddleRight;
        label2.Click += label2_Click;
        // 
        // txtAltitude
        // 
        txtAltitude.Location = new Point(153, 46);
        txtAltitude.Margin = new Padding(2);
        txtAltitude.Name = "txtAltitude";
        txtAltitude.Size = new Size(70, 23);
        txtAltitude.TabIndex = 3;
        txtAltitude.KeyDown += txtAzimuth_KeyDown;
        // 
        // btnOK
        // 
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Location = new Point(232, 299);
        btnOK.Margin = new Padding(2);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(88, 25);
        btnOK.TabIndex = 4;
        btnOK.Text = "OK";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += btnOK_Click;
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(357, 299);
        btnCancel.Margin = new Padding(2);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(88, 25);
        btnCancel.TabIndex = 5;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // txtGlobal
        // 
        txtGlobal.Location = new Point(153, 103);
        txtGlobal.Margin = new Padding(2);
        txtGlobal.Name = "txtGlobal";
        txtGlobal.Size = new Size(70, 23);
        txtGlobal.TabIndex = 10;
        // 
        // txtSpecular
        // 
        txtSpecular.Location = new Point(153, 76);
        txtSpecular.Margin = new Padding(2);
        txtSpecular.Name = "txtSpecular";
        txtSpecular.Size = new Size(70, 23);
        txtSpecular.TabIndex = 11;
        // 
        // txtDiffuse
        // 
        txtDiffuse.Location = new Point(153, 50);
        txtDiffuse.Margin = new Padding(2);
        txtDiffuse.Name = "txtDiffuse";
        txtDiffuse.Size = new Size(70, 23);
        txtDiffuse.TabIndex = 12;
        // 
        // txtAmbient
        // 
        txtAmbient.Location = new Point(153, 23);
        txtAmbient.Margin = new Padding(2);
        txtAmbient.Name = "txtAmbient";
        txtAmbient.Size = new Size(70, 23);
        txtAmbient.TabIndex = 13;
        // 
        // lblGlobal
        // 
        lblGlobal.Location = new Point(1, 103);
        lblGlobal.Margin = new Padding(2, 0, 2, 0);
        lblGlobal.Name = "lblGlobal";
        lblGlobal.Size = new Size(146, 23);
        lblGlobal.TabIndex = 6;
        lblGlobal.Text = "Global (%):";
        lblGlobal.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblDiffuse
        // 
        lblDiffuse.Location = new Point(5, 50);
        lblDiffuse.Margin = new Padding(2, 0, 2, 0);
        lblDiffuse.Name = "lblDiffuse";
        lblDiffuse.Size = new Size(141, 23);
        lblDiffuse.TabIndex = 7;
        lblDiffuse.Text = "Diffuse (%):";
        lblDiffuse.TextAlign = ContentAlignment.MiddleRight;
        lblDiffuse.Click += lblDiffuse_Click;
        // 
        // lblSpecular
        // 
        lblSpecular.Location = new Point(15, 76);
        lblSpecular.Margin = new Padding(2, 0, 2, 0);
        lblSpecular.Name = "lblSpecular";
        lblSpecular.Size = new Size(131, 23);
        lblSpecular.TabIndex = 8;
        lblSpecular.Text = "Specular (%):";
        lblSpecular.TextAlign = ContentAlignment.MiddleRight;
        lblSpecular.Click += lblSpecular_Click;
        // 
        // lblAmbient
        // 
        lblAmbient.Location = new Point(8, 23);
        lblAmbient.Margin = new Padding(2, 0, 2, 0);
        lblAmbient.Name = "lblAmbient";
        lblAmbient.Size = new Size(138, 23);
        lblAmbient.TabIndex = 9;
        lblAmbient.Text = "Ambient (%):";
        lblAmbient.TextAlign = ContentAlignment.MiddleRight;
        lblAmbient.Click += lblAmbient_Click;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(txtAmbient);
        groupBox2.Controls.Add(txtGlobal);
        groupBox2.Controls.Add(lblAmbient);
        groupBox2.Controls.Add(txtSpecular);
        groupBox2.Controls.Add(lblSpecular);
        groupBox2.Controls.Add(txtDiffuse);
        groupBox2.Controls.Add(lblDiffuse);
        groupBox2.Controls.Add(lblGlobal);
        groupBox2.Location = new Point(222, 122);
        groupBox2.Margin = new Padding(2);
        groupBox2.Name = "groupBox2";
        groupBox2.Padding = new Padding(2);
        groupBox2.Size = new Size(229, 138);
        groupBox2.TabIndex = 14;
        groupBox2.TabStop = false;
        groupBox2.Text = "Light Properties";
        // 
        // groupBox3
        // 
        groupBox3.Controls.Add(txtAzimuth);
        groupBox3.Controls.Add(label1);
        groupBox3.Controls.Add(label2);
        groupBox3.Controls.Add(txtAltitude);
        groupBox3.Location = new Point(222, 39);
        groupBox3.Margin = new Padding(2);
        groupBox3.Name = "groupBox3";
        groupBox3.Padding = new Padding(2);
        groupBox3.Size = new Size(229, 77);
        groupBox3.TabIndex = 15;
        groupBox3.TabStop = false;
        groupBox3.Text = "Light Position";
        // 
        // btnReset
        // 
        btnReset.Location = new Point(357, 264);
        btnReset.Margin = new Padding(2);
        btnReset.Name = "btnReset";
        btnReset.Size = new Size(88, 25);
        btnReset.TabIndex = 4;
        btnReset.Text = "Reset";
        toolTip1.SetToolTip(btnReset, "Reset default values");
        btnReset.UseVisualStyleBackColor = true;
        btnReset.Click += btnReset_Click;
        // 
        // frmLightOptions
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(464, 331);
        Controls.Add(groupBox3);
        Controls.Add(groupBox2);
        Controls.Add(btnCancel);
        Controls.Add(btnReset);
        Controls.Add(btnOK);
        Controls.Add(chkLightOn);
        Controls.Add(groupBox1);
        HelpButton = true;
        Icon = (Icon)resources.GetObject("$this.Icon");
        Margin = new Padding(2);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmLightOptions";
        Tag = "276463708";
        Text = "Light Options";
        HelpButtonClicked += frmLightOptions_HelpButtonClicked;
        HelpRequested += frmLightOptions_HelpRequested;
        groupBox1.ResumeLayout(false);
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        groupBox3.ResumeLayout(false);
        groupBox3.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private GroupBox groupBox1;
    private Panel panel1;
    private CheckBox chkLightOn;
    private Label label1;
    private TextBox txtAzimuth;
    private Label label2;
    private TextBox txtAltitude;
    private Button btnOK;
    private Button btnCancel;
    private TextBox txtGlobal;
    private TextBox txtSpecular;
    private TextBox txtDiffuse;
    private TextBox txtAmbient;
    private Label lblGlobal;
    private Label lblDiffuse;
    private Label lblSpecular;
    private Label lblAmbient;
    private GroupBox groupBox2;
    private GroupBox groupBox3;
    private Button btnReset;
    private ToolTip toolTip1;
}
