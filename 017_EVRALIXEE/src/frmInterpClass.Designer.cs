namespace EVRALIX.EE
{
    partial class frmInterpClass<T>
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpInterpolation;
        private System.Windows.Forms.RadioButton rdbMin;
        private System.Windows.Forms.RadioButton rdbMax;
        private System.Windows.Forms.RadioButton rdbReplace;
        private System.Windows.Forms.GroupBox grpValue2Set;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.RadioButton rdbXYZ;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.RadioButton rdbOneClass;
        private System.Windows.Forms.RadioButton rdbAllClasses;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayer;
        private System.Windows.Forms.RadioButton rdbProfile;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListBox lstPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelPoint;
        private System.Windows.Forms.Button btnAddPoint;
        private System.Windows.Forms.GroupBox grpToxicMass;
        private System.Windows.Forms.RadioButton rdbUnitArea;
        private System.Windows.Forms.RadioButton rdbMassToxSed;
        private System.Windows.Forms.RadioButton rdbUnitVolume;
        private System.Windows.Forms.RadioButton rdbBottomLayer;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            grpInterpolation = new System.Windows.Forms.GroupBox();
            btnMore = new System.Windows.Forms.Button();
            rdbMin = new System.Windows.Forms.RadioButton();
            rdbMax = new System.Windows.Forms.RadioButton();
            rdbReplace = new System.Windows.Forms.RadioButton();
            grpValue2Set = new System.Windows.Forms.GroupBox();
            rdbProfile = new System.Windows.Forms.RadioButton();
            txtLevel = new System.Windows.Forms.TextBox();
            rdbXYZ = new System.Windows.Forms.RadioButton();
            rdbConst = new System.Windows.Forms.RadioButton();
            groupBox2 = new System.Windows.Forms.GroupBox();
            rdbRegions = new System.Windows.Forms.RadioButton();
            rdbMesh = new System.Windows.Forms.RadioButton();
            groupBox1 = new System.Windows.Forms.GroupBox();
            cbxClass = new System.Windows.Forms.ComboBox();
            rdbOneClass = new System.Windows.Forms.RadioButton();
            rdbAllClasses = new System.Windows.Forms.RadioButton();
            btnClose = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            btnInterp = new System.Windows.Forms.Button();
            groupBox5 = new System.Windows.Forms.GroupBox();
            lstLine = new System.Windows.Forms.ListBox();
            panel1 = new System.Windows.Forms.Panel();
            btnDelLine = new System.Windows.Forms.Button();
            btnAddLine = new System.Windows.Forms.Button();
            groupBox7 = new System.Windows.Forms.GroupBox();
            nudLayer = new System.Windows.Forms.NumericUpDown();
            rdbOneLayer = new System.Windows.Forms.RadioButton();
            rdbAllLayer = new System.Windows.Forms.RadioButton();
            panel3 = new System.Windows.Forms.Panel();
            grpToxicMass = new System.Windows.Forms.GroupBox();
            rdbUnitArea = new System.Windows.Forms.RadioButton();
            rdbMassToxSed = new System.Windows.Forms.RadioButton();
            rdbUnitVolume = new System.Windows.Forms.RadioButton();
            panel4 = new System.Windows.Forms.Panel();
            panel6 = new System.Windows.Forms.Panel();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            groupBox8 = new System.Windows.Forms.GroupBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            lstPoint = new System.Windows.Forms.ListBox();
            panel2 = new System.Windows.Forms.Panel();
            btnDelPoint = new System.Windows.Forms.Button();
            btnAddPoint = new System.Windows.Forms.Button();
            rdbBottomLayer = new System.Windows.Forms.RadioButton();
            grpInterpolation.SuspendLayout();
            grpValue2Set.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox5.SuspendLayout();
            panel1.SuspendLayout();
            groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudLayer).BeginInit();
            panel3.SuspendLayout();
            grpToxicMass.SuspendLayout();
            panel4.SuspendLayout();
            panel6.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox6.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // grpInterpolation
            // 
            grpInterpolation.Controls.Add(btnMore);
            grpInterpolation.Controls.Add(rdbMin);
            grpInterpolation.Controls.Add(rdbMax);
            grpInterpolation.Controls.Add(rdbReplace);
            grpInterpolation.Location = new System.Drawing.Point(270, 90);
            grpInterpolation.Margin = new System.Windows.Forms.Padding(4);
            grpInterpolation.Name = "grpInterpolation";
            grpInterpolation.Padding = new System.Windows.Forms.Padding(4);
            grpInterpolation.Size = new System.Drawing.Size(290, 101);
            grpInterpolation.TabIndex = 4;
            grpInterpolation.TabStop = false;
            grpInterpolation.Text = "Interpolation Options";
            // 
            // btnMore
            // 
            btnMore.Location = new System.Drawing.Point(199, 19);
            btnMore.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            btnMore.Name = "btnMore";
            btnMore.Size = new System.Drawing.Size(74, 25);
            btnMore.TabIndex = 4;
            btnMore.Text = "More ...";
            btnMore.UseVisualStyleBackColor = true;
            btnMore.Click += btnMore_Click;
            // 
            // rdbMin
            // 
            rdbMin.AutoSize = true;
            rdbMin.Location = new System.Drawing.Point(11, 75);
            rdbMin.Margin = new System.Windows.Forms.Padding(4);
            rdbMin.Name = "rdbMin";
            rdbMin.Size = new System.Drawing.Size(109, 19);
            rdbMin.TabIndex = 2;
            rdbMin.Tag = "2";
            rdbMin.Text = "Minimum Value";
            rdbMin.UseVisualStyleBackColor = true;
            rdbMin.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // rdbMax
            // 
            rdbMax.AutoSize = true;
            rdbMax.Location = new System.Drawing.Point(11, 49);
            rdbMax.Margin = new System.Windows.Forms.Padding(4);
            rdbMax.Name = "rdbMax";
            rdbMax.Size = new System.Drawing.Size(111, 19);
            rdbMax.TabIndex = 1;
            rdbMax.Tag = "1";
            rdbMax.Text = "Maximum Value";
            rdbMax.UseVisualStyleBackColor = true;
            rdbMax.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // rdbReplace
            // 
            rdbReplace.AutoSize = true;
            rdbReplace.Checked = true;
            rdbReplace.Location = new System.Drawing.Point(11, 22);
            rdbReplace.Margin = new System.Windows.Forms.Padding(4);
            rdbReplace.Name = "rdbReplace";
            rdbReplace.Size = new System.Drawing.Size(94, 19);
            rdbReplace.TabIndex = 0;
            rdbReplace.TabStop = true;
            rdbReplace.Tag = "0";
            rdbReplace.Text = "Replacement";
            rdbReplace.UseVisualStyleBackColor = true;
            rdbReplace.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // grpValue2Set
            // 
            grpValue2Set.Controls.Add(rdbProfile);
            grpValue2Set.Controls.Add(txtLevel);
            grpValue2Set.Controls.Add(rdbXYZ);
            grpValue2Set.Controls.Add(rdbConst);
            grpValue2Set.Location = new System.Drawing.Point(4, 90);
            grpValue2Set.Margin = new System.Windows.Forms.Padding(4);
            grpValue2Set.Name = "grpValue2Set";
            grpValue2Set.Padding = new System.Windows.Forms.Padding(4);
            grpValue2Set.Size = new System.Drawing.Size(260, 101);
            grpValue2Set.TabIndex = 3;
            grpValue2Set.TabStop = false;
            grpValue2Set.Text = "Values to Set";
            // 
            // rdbProfile
            // 
            rdbProfile.AutoSize = true;
            rdbProfile.Location = new System.Drawing.Point(11, 75);
            rdbProfile.Margin = new System.Windows.Forms.Padding(4);
            rdbProfile.Name = "rdbProfile";
            rdbProfile.Size = new System.Drawing.Size(117, 19);
            rdbProfile.TabIndex = 4;
            rdbProfile.Tag = "3";
            rdbProfile.Text = "From Profile Data";
            rdbProfile.UseVisualStyleBackColor = true;
            rdbProfile.CheckedChanged += rdbFile_CheckedChanged;
            // 
            // txtLevel
            // 
            txtLevel.Location = new System.Drawing.Point(164, 22);
            txtLevel.Margin = new System.Windows.Forms.Padding(4);
            txtLevel.Name = "txtLevel";
            txtLevel.Size = new System.Drawing.Size(81, 23);
            txtLevel.TabIndex = 4;
            txtLevel.Text = "0";
            txtLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rdbXYZ
            // 
            rdbXYZ.AutoSize = true;
            rdbXYZ.Location = new System.Drawing.Point(11, 49);
            rdbXYZ.Margin = new System.Windows.Forms.Padding(4);
            rdbXYZ.Name = "rdbXYZ";
            rdbXYZ.Size = new System.Drawing.Size(151, 19);
            rdbXYZ.TabIndex = 1;
            rdbXYZ.Tag = "1";
            rdbXYZ.Text = "From Scatter (XYZ) Data";
            rdbXYZ.UseVisualStyleBackColor = true;
            rdbXYZ.CheckedChanged += rdbFile_CheckedChanged;
            // 
            // rdbConst
            // 
            rdbConst.AutoSize = true;
            rdbConst.Checked = true;
            rdbConst.Location = new System.Drawing.Point(11, 22);
            rdbConst.Margin = new System.Windows.Forms.Padding(4);
            rdbConst.Name = "rdbConst";
            rdbConst.Size = new System.Drawing.Size(73, 19);
            rdbConst.TabIndex = 0;
            rdbConst.TabStop = true;
            rdbConst.Tag = "0";
            rdbConst.Text = "Constant";
            rdbConst.UseVisualStyleBackColor = true;
            rdbConst.CheckedChanged += rdbFile_CheckedChanged;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rdbRegions);
            groupBox2.Controls.Add(rdbMesh);
            groupBox2.Location = new System.Drawing.Point(4, 4);
            groupBox2.Margin = new System.Windows.Forms.Padding(4);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(4);
            groupBox2.Size = new System.Drawing.Size(260, 80);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            rdbRegions.AutoSize = true;
            rdbRegions.Location = new System.Drawing.Point(11, 49);
            rdbRegions.Margin = new System.Windows.Forms.Padding(4);
            rdbRegions.Name = "rdbRegions";
            rdbRegions.Size = new System.Drawing.Size(189, 19);
            rdbRegions.TabIndex = 3;
            rdbRegions.Tag = "1";
            rdbRegions.Text = "Only Grid Cells Inside Polygons";
            rdbRegions.UseVisualStyleBackColor = true;
            rdbRegions.CheckedChanged += rdbMesh_CheckedChanged;
            // 
            // rdbMesh
            // 
            rdbMesh.AutoSize = true;
            rdbMesh.Checked = true;
            rdbMesh.Location = new System.Drawing.Point(11, 22);
            rdbMesh.Margin = new System.Windows.Forms.Padding(4);
            rdbMesh.Name = "rdbMesh";
            rdbMesh.Size = new System.Drawing.Size(92, 19);
            rdbMesh.TabIndex = 2;
            rdbMesh.TabStop = true;
            rdbMesh.Tag = "0";
            rdbMesh.Text = "All Grid Cells";
            rdbMesh.UseVisualStyleBackColor = true;
            rdbMesh.CheckedChanged += rdbMesh_CheckedChanged;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbxClass);
            groupBox1.Controls.Add(rdbOneClass);
            groupBox1.Controls.Add(rdbAllClasses);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            groupBox1.Location = new System.Drawing.Point(0, 201);
            groupBox1.Margin = new System.Windows.Forms.Padding(4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4);
            groupBox1.Size = new System.Drawing.Size(862, 52);
            groupBox1.TabIndex = 5;
            groupBox1.TabStop = false;
            groupBox1.Text = "Class Options";
            // 
            // cbxClass
            // 
            cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxClass.FormattingEnabled = true;
            cbxClass.Location = new System.Drawing.Point(311, 22);
            cbxClass.Margin = new System.Windows.Forms.Padding(4);
            cbxClass.Name = "cbxClass";
            cbxClass.Size = new System.Drawing.Size(249, 23);
            cbxClass.TabIndex = 3;
            cbxClass.SelectedIndexChanged += cbxClass_SelectedIndexChanged;
            // 
            // rdbOneClass
            // 
            rdbOneClass.Checked = true;
            rdbOneClass.Location = new System.Drawing.Point(150, 22);
            rdbOneClass.Margin = new System.Windows.Forms.Padding(4);
            rdbOneClass.Name = "rdbOneClass";
            rdbOneClass.Size = new System.Drawing.Size(158, 23);
            rdbOneClass.TabIndex = 2;
            rdbOneClass.TabStop = true;
            rdbOneClass.Tag = "0";
            rdbOneClass.Text = "A Specific Class:";
            rdbOneClass.UseVisualStyleBackColor = true;
            rdbOneClass.CheckedChanged += rdbOneClass_CheckedChanged;
            // 
            // rdbAllClasses
            // 
            rdbAllClasses.Location = new System.Drawing.Point(11, 22);
            rdbAllClasses.Margin = new System.Windows.Forms.Padding(4);
            rdbAllClasses.Name = "rdbAllClasses";
            rdbAllClasses.Size = new System.Drawing.Size(132, 23);
            rdbAllClasses.TabIndex = 1;
            rdbAllClasses.Tag = "0";
            rdbAllClasses.Text = "For All Classes";
            rdbAllClasses.UseVisualStyleBackColor = true;
            rdbAllClasses.CheckedChanged += rdbAllClasses_CheckedChanged;
            // 
            // btnClose
            // 
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(440, 7);
            btnClose.Margin = new System.Windows.Forms.Padding(4);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(88, 26);
            btnClose.TabIndex = 52;
            btnClose.Text = "Cancel";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnSave.Enabled = false;
            btnSave.Location = new System.Drawing.Point(323, 7);
            btnSave.Margin = new System.Windows.Forms.Padding(4);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(88, 26);
            btnSave.TabIndex = 51;
            btnSave.Text = "OK";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnInterp
            // 
            btnInterp.Location = new System.Drawing.Point(32, 7);
            btnInterp.Margin = new System.Windows.Forms.Padding(4);
            btnInterp.Name = "btnInterp";
            btnInterp.Size = new System.Drawing.Size(190, 26);
            btnInterp.TabIndex = 50;
            btnInterp.Text = "Apply Defined Conditions";
            btnInterp.UseVisualStyleBackColor = true;
            btnInterp.Click += btnInterp_Click;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(lstLine);
            groupBox5.Controls.Add(panel1);
            groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox5.Enabled = false;
            groupBox5.Location = new System.Drawing.Point(0, 0);
            groupBox5.Margin = new System.Windows.Forms.Padding(4);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new System.Windows.Forms.Padding(4);
            groupBox5.Size = new System.Drawing.Size(862, 142);
            groupBox5.TabIndex = 48;
            groupBox5.TabStop = false;
            groupBox5.Text = "Polygon Files";
            // 
            // lstLine
            // 
            lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            lstLine.FormattingEnabled = true;
            lstLine.ItemHeight = 15;
            lstLine.Location = new System.Drawing.Point(4, 20);
            lstLine.Margin = new System.Windows.Forms.Padding(4);
            lstLine.Name = "lstLine";
            lstLine.Size = new System.Drawing.Size(854, 84);
            lstLine.TabIndex = 6;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnDelLine);
            panel1.Controls.Add(btnAddLine);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(4, 104);
            panel1.Margin = new System.Windows.Forms.Padding(4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(854, 34);
            panel1.TabIndex = 6;
            // 
            // btnDelLine
            // 
            btnDelLine.Location = new System.Drawing.Point(130, 4);
            btnDelLine.Margin = new System.Windows.Forms.Padding(4);
            btnDelLine.Name = "btnDelLine";
            btnDelLine.Size = new System.Drawing.Size(88, 26);
            btnDelLine.TabIndex = 6;
            btnDelLine.Text = "Remove File";
            btnDelLine.UseVisualStyleBackColor = true;
            btnDelLine.Click += btnDelLine_Click;
            // 
            // btnAddLine
            // 
            btnAddLine.Location = new System.Drawing.Point(28, 4);
            btnAddLine.Margin = new System.Windows.Forms.Padding(4);
            btnAddLine.Name = "btnAddLine";
            btnAddLine.Size = new System.Drawing.Size(88, 26);
            btnAddLine.TabIndex = 0;
            btnAddLine.Text = "Add File";
            btnAddLine.UseVisualStyleBackColor = true;
            btnAddLine.Click += btnAddLine_Click;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(rdbBottomLayer);
            groupBox7.Controls.Add(nudLayer);
            groupBox7.Controls.Add(rdbOneLayer);
            groupBox7.Controls.Add(rdbAllLayer);
            groupBox7.Location = new System.Drawing.Point(270, 4);
            groupBox7.Margin = new System.Windows.Forms.Padding(4);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new System.Windows.Forms.Padding(4);
            groupBox7.Size = new System.Drawing.Size(290, 80);
            groupBox7.TabIndex = 2;
            groupBox7.TabStop = false;
            groupBox7.Text = "Layer Options";
            // 
            // nudLayer
            // 
            nudLayer.Enabled = false;
            nudLayer.Location = new System.Drawing.Point(203, 50);
            nudLayer.Margin = new System.Windows.Forms.Padding(4);
            nudLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudLayer.Name = "nudLayer";
            nudLayer.Size = new System.Drawing.Size(70, 23);
            nudLayer.TabIndex = 3;
            nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbOneLayer
            // 
            rdbOneLayer.AutoSize = true;
            rdbOneLayer.Location = new System.Drawing.Point(11, 49);
            rdbOneLayer.Margin = new System.Windows.Forms.Padding(4);
            rdbOneLayer.Name = "rdbOneLayer";
            rdbOneLayer.Size = new System.Drawing.Size(111, 19);
            rdbOneLayer.TabIndex = 2;
            rdbOneLayer.Tag = "0";
            rdbOneLayer.Text = "A Specific Layer:";
            rdbOneLayer.UseVisualStyleBackColor = true;
            rdbOneLayer.CheckedChanged += rdbOneLayer_CheckedChanged;
            // 
            // rdbAllLayer
            // 
            rdbAllLayer.AutoSize = true;
            rdbAllLayer.Checked = true;
            rdbAllLayer.Location = new System.Drawing.Point(11, 22);
            rdbAllLayer.Margin = new System.Windows.Forms.Padding(4);
            rdbAllLayer.Name = "rdbAllLayer";
            rdbAllLayer.Size = new System.Drawing.Size(95, 19);
            rdbAllLayer.TabIndex = 1;
            rdbAllLayer.TabStop = true;
            rdbAllLayer.Tag = "0";
            rdbAllLayer.Text = "For All Layers";
            rdbAllLayer.UseVisualStyleBackColor = true;
            rdbAllLayer.CheckedChanged += rdbOneLayer_CheckedChanged;
            // 
            // panel3
            // 
            panel3.Controls.Add(groupBox2);
            panel3.Controls.Add(grpToxicMass);
            panel3.Controls.Add(grpValue2Set);
            panel3.Controls.Add(grpInterpolation);
            panel3.Controls.Add(groupBox1);
            panel3.Controls.Add(groupBox7);
            panel3.Dock = System.Windows.Forms.DockStyle.Top;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(862, 253);
            panel3.TabIndex = 0;
            // 
            // grpToxicMass
            // 
            grpToxicMass.Controls.Add(rdbUnitArea);
            grpToxicMass.Controls.Add(rdbMassToxSed);
            grpToxicMass.Controls.Add(rdbUnitVolume);
            grpToxicMass.Location = new System.Drawing.Point(567, 92);
            grpToxicMass.Margin = new System.Windows.Forms.Padding(4);
            grpToxicMass.Name = "grpToxicMass";
            grpToxicMass.Padding = new System.Windows.Forms.Padding(4);
            grpToxicMass.Size = new System.Drawing.Size(287, 101);
            grpToxicMass.TabIndex = 3;
            grpToxicMass.TabStop = false;
            grpToxicMass.Text = "Bed Mass Specification";
            grpToxicMass.Visible = false;
            // 
            // rdbUnitArea
            // 
            rdbUnitArea.AutoSize = true;
            rdbUnitArea.Location = new System.Drawing.Point(14, 49);
            rdbUnitArea.Margin = new System.Windows.Forms.Padding(4);
            rdbUnitArea.Name = "rdbUnitArea";
            rdbUnitArea.Size = new System.Drawing.Size(228, 19);
            rdbUnitArea.TabIndex = 17;
            rdbUnitArea.Tag = "1";
            rdbUnitArea.Text = "Unit Area Contaminant Mass (mg/m2)";
            rdbUnitArea.UseVisualStyleBackColor = true;
            // 
            // rdbMassToxSed
            // 
            rdbMassToxSed.AutoSize = true;
            rdbMassToxSed.Checked = true;
            rdbMassToxSed.Location = new System.Drawing.Point(14, 75);
            rdbMassToxSed.Margin = new System.Windows.Forms.Padding(4);
            rdbMassToxSed.Name = "rdbMassToxSed";
            rdbMassToxSed.Size = new System.Drawing.Size(144, 19);
            rdbMassToxSed.TabIndex = 16;
            rdbMassToxSed.TabStop = true;
            rdbMassToxSed.Tag = "1";
            rdbMassToxSed.Text = "Mass Tox/Sed (mg/kg)";
            rdbMassToxSed.UseVisualStyleBackColor = true;
            // 
            // rdbUnitVolume
            // 
            rdbUnitVolume.AutoSize = true;
            rdbUnitVolume.Location = new System.Drawing.Point(14, 22);
            rdbUnitVolume.Margin = new System.Windows.Forms.Padding(4);
            rdbUnitVolume.Name = "rdbUnitVolume";
            rdbUnitVolume.Size = new System.Drawing.Size(244, 19);
            rdbUnitVolume.TabIndex = 15;
            rdbUnitVolume.Tag = "0";
            rdbUnitVolume.Text = "Unit Volume Contaminant Mass (mg/m3)";
            rdbUnitVolume.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            panel4.Controls.Add(groupBox5);
            panel4.Dock = System.Windows.Forms.DockStyle.Top;
            panel4.Location = new System.Drawing.Point(0, 253);
            panel4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(862, 142);
            panel4.TabIndex = 1;
            // 
            // panel6
            // 
            panel6.Controls.Add(btnInterp);
            panel6.Controls.Add(btnSave);
            panel6.Controls.Add(btnClose);
            panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel6.Location = new System.Drawing.Point(0, 605);
            panel6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(862, 40);
            panel6.TabIndex = 9;
            // 
            // progressBar1
            // 
            progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            progressBar1.Location = new System.Drawing.Point(4, 20);
            progressBar1.Margin = new System.Windows.Forms.Padding(4);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(854, 19);
            progressBar1.TabIndex = 0;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(progressBar1);
            groupBox8.Dock = System.Windows.Forms.DockStyle.Bottom;
            groupBox8.Location = new System.Drawing.Point(0, 562);
            groupBox8.Margin = new System.Windows.Forms.Padding(4);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new System.Windows.Forms.Padding(4);
            groupBox8.Size = new System.Drawing.Size(862, 43);
            groupBox8.TabIndex = 5;
            groupBox8.TabStop = false;
            groupBox8.Text = "Progress";
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(lstPoint);
            groupBox6.Controls.Add(panel2);
            groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox6.Enabled = false;
            groupBox6.Location = new System.Drawing.Point(0, 395);
            groupBox6.Margin = new System.Windows.Forms.Padding(4);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new System.Windows.Forms.Padding(4);
            groupBox6.Size = new System.Drawing.Size(862, 167);
            groupBox6.TabIndex = 3;
            groupBox6.TabStop = false;
            groupBox6.Text = "Data Files";
            // 
            // lstPoint
            // 
            lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            lstPoint.FormattingEnabled = true;
            lstPoint.ItemHeight = 15;
            lstPoint.Location = new System.Drawing.Point(4, 20);
            lstPoint.Margin = new System.Windows.Forms.Padding(4);
            lstPoint.Name = "lstPoint";
            lstPoint.Size = new System.Drawing.Size(854, 109);
            lstPoint.TabIndex = 8;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnDelPoint);
            panel2.Controls.Add(btnAddPoint);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(4, 129);
            panel2.Margin = new System.Windows.Forms.Padding(4);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(854, 34);
            panel2.TabIndex = 9;
            // 
            // btnDelPoint
            // 
            btnDelPoint.Location = new System.Drawing.Point(130, 4);
            btnDelPoint.Margin = new System.Windows.Forms.Padding(4);
            btnDelPoint.Name = "btnDelPoint";
            btnDelPoint.Size = new System.Drawing.Size(88, 26);
            btnDelPoint.TabIndex = 6;
            btnDelPoint.Text = "Remove File";
            btnDelPoint.UseVisualStyleBackColor = true;
            btnDelPoint.Click += btnDelPoint_Click;
            // 
            // btnAddPoint
            // 
            btnAddPoint.Location = new System.Drawing.Point(28, 4);
            btnAddPoint.Margin = new System.Windows.Forms.Padding(4);
            btnAddPoint.Name = "btnAddPoint";
            btnAddPoint.Size = new System.Drawing.Size(88, 26);
            btnAddPoint.TabIndex = 0;
            btnAddPoint.Text = "Add File";
            btnAddPoint.UseVisualStyleBackColor = true;
            btnAddPoint.Click += btnAddPoint_Click;
            // 
            // rdbBottomLayer
            // 
            rdbBottomLayer.Location = new System.Drawing.Point(170, 20);
            rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbBottomLayer.Name = "rdbBottomLayer";
            rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            rdbBottomLayer.TabIndex = 6;
            rdbBottomLayer.Tag = "0";
            rdbBottomLayer.Text = "Bottom Layer";
            rdbBottomLayer.UseVisualStyleBackColor = true;
            rdbBottomLayer.CheckedChanged += rdbOneLayer_CheckedChanged;
            // 
            // frmInterpClass
            // 
            AcceptButton = btnInterp;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(862, 645);
            Controls.Add(groupBox6);
            Controls.Add(groupBox8);
            Controls.Add(panel6);
            Controls.Add(panel4);
            Controls.Add(panel3);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmInterpClass";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Interpolate Classed Data";
            grpInterpolation.ResumeLayout(false);
            grpInterpolation.PerformLayout();
            grpValue2Set.ResumeLayout(false);
            grpValue2Set.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            panel1.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudLayer).EndInit();
            panel3.ResumeLayout(false);
            grpToxicMass.ResumeLayout(false);
            grpToxicMass.PerformLayout();
            panel4.ResumeLayout(false);
            panel6.ResumeLayout(false);
            groupBox8.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
