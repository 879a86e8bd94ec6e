using OpenTK.Mathematics;
using System;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Controls;


namespace EVRALIX.Common.OpenGL
{
    public class frmObject3D : Form
    {
        public event EventHandler<EventArgs> UpdateObject;


        private EVRALIX.Common.Geometry.Point3D m_bakPos = new Point3D();
        private Vector3 m_bakScale;
        private Vector3 m_bakRot;
        private Boolean m_bakShow;
        private Boolean m_bakLegend;
        private string m_bakName;

        public frmObject3D(Object3D obj)
        {
            InitializeComponent();
            this.ShowIcon = false;
            m_obj = obj;
            BackupValues();
            SetValues();
        }

        public frmObject3D(Object3D obj,bool IsTurbine)
        {
            InitializeComponent();
            m_obj = obj;
            BackupValues();
            SetValues();
            if (IsTurbine)
            {
                grpPosition.Enabled = false;
                chkLegend.Visible= false;
                btnUpdate.Visible = false;
            }
        }

        private void BackupValues()
        {
            if (m_obj == null)
                return;

            m_bakPos = new Point3D(m_obj.Position.X, m_obj.Position.Y, m_obj.Position.Z);
            m_bakScale = new Vector3(m_obj.ScaleFactor);
            m_bakRot = new Vector3(m_obj.Rotation);
            m_bakShow = ((Object3D)m_obj).Visible;
            m_bakName = ((Object3D)m_obj).Name;
            m_bakLegend= ((Object3D)m_obj).IsLegendOn;
        }

        private void RestoreValues()
        {
            if (m_obj == null)
                return;

            m_obj.Position = m_bakPos;
            m_obj.ScaleFactor = m_bakScale;
            m_obj.Rotation = m_bakRot;
            ((Object3D)m_obj).Visible = m_bakShow;
            ((Object3D)m_obj).Name = m_bakName;
            ((Object3D)m_obj).IsLegendOn=m_bakLegend;

        }

        private void SetValues()
        {
            if (m_obj == null)
                return;
            txtName.Text = ((Object3D)m_obj).Name;
            txtPosX.Text = m_obj.Position.X.ToString();
            txtPosY.Text = m_obj.Position.Y.ToString();
            txtPosZ.Text = m_obj.Position.Z.ToString();
            txtScaleX.Text = m_obj.ScaleFactor.X.ToString();
            txtScaleY.Text = m_obj.ScaleFactor.Y.ToString();
            txtScaleZ.Text = m_obj.ScaleFactor.Z.ToString();
            txtRotX.Text = m_obj.Rotation.X.ToString();
            txtRotY.Text = m_obj.Rotation.Y.ToString();
            txtRotZ.Text = m_obj.Rotation.Z.ToString();
            chkColor.Checked = m_obj.useColor;
            colorBox1.Enabled = m_obj.useColor;
            colorBox1.Color = m_obj.ObjectColor;
            chkLegend.Checked=((Object3D)m_obj).IsLegendOn;



        }

        private void GetValues()
        {
            if (m_obj == null)
                return;
            double x,y,z;
            x=y=z=0;
            m_obj.Name = txtName.Text;
            ((Object3D)m_obj).IsLegendOn= chkLegend.Checked;
            if (double.TryParse(txtPosX.Text, out x) && double.TryParse(txtPosY.Text, out y) && double.TryParse(txtPosZ.Text, out z))
            {
                m_obj.Position = new Point3D(x, y, z);
            }

            float fx = 0, fy = 0, fz = 0;
            if (float.TryParse(txtScaleX.Text, out fx) && float.TryParse(txtScaleY.Text, out fy) && float.TryParse(txtScaleZ.Text, out fz))
            {
                m_obj.ScaleFactor = new Vector3(fx, fy, fz);
            }

            if (float.TryParse(txtRotX.Text, out fx) && float.TryParse(txtRotY.Text, out fy) && float.TryParse(txtRotZ.Text, out fz))
            {
                m_obj.Rotation = new Vector3(fx, fy, fz);
            }

            if (chkColor.Checked)
            {
                m_obj.useColor = true;
                m_obj.ObjectColor = colorBox1.Color;
            }
            else
                m_obj.useColor = false;

            m_obj.notLoadAgain = false;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            GetValues();
            UpdateObject?.Invoke(m_obj, e);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (m_obj == null)
                return;
            try
            {
                SaveFileDialog Sfd = new SaveFileDialog();
                Sfd.Filter = "3D Object Settings|*.3d|All files|*.*";

                if (Sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetValues();
                    using (System.IO.StreamWriter sr = new System.IO.StreamWriter((string)Sfd.FileName))
                    {
                        sr.WriteLine("[3D]");
                        sr.WriteLine("Name={0}", ((Object3D)m_obj).Name);
                        sr.WriteLine("File={0}", "");
                        sr.WriteLine("Visible={0}", ((Object3D)m_obj).Visible?1:0);
                        sr.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Position={0},{1},{2}", m_obj.Position.X, m_obj.Position.Y, m_obj.Position.Z));
                        sr.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Scale={0},{1},{2}", ((Object3D)m_obj).ScaleFactor.X, ((Object3D)m_obj).ScaleFactor.Y, ((Object3D)m_obj).ScaleFactor.Z));
                        sr.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Rotation={0},{1},{2}", ((Object3D)m_obj).Rotation.X, ((Object3D)m_obj).Rotation.Y, ((Object3D)m_obj).Rotation.Z));

                    }
                }

            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (m_obj == null)
                return;

            try
            {
                OpenFileDialog Ofd = new OpenFileDialog();
                Ofd.Filter = "3D Object Settings|*.3d|All files|*.*";

                if (Ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    String sec = "3D";
                    String d1, d2;

                    d1 = "0,0,0";
                    d2 = "1,1,1";

                    using (EVRALIX.Common.SystemHelpers.IniFile ini = new EVRALIX.Common.SystemHelpers.IniFile((string)Ofd.FileName))
                    {
                        
                        m_obj.Name= ini.ReadString(sec, "Name", m_obj.Name);
                        int n = ini.ReadInteger(sec, "Visible", 1);
                        m_obj.Visible=((n==0)?false:true);
                        m_obj.Position = ini.ReadPoint3D(sec, "Position", d1);
                        m_obj.ScaleFactor = ini.ReadVector3(sec, "Scale", d2);
                        m_obj.Rotation = ini.ReadVector3(sec, "Rotation", d1);
                    }
                    SetValues();
                    if(UpdateObject != null)
                        UpdateObject( m_obj, e);


                }

            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        private void chkColor_CheckedChanged(object sender, EventArgs e)
        {
            colorBox1.Enabled = chkColor.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
            this.Close();
            System.Windows.Forms.SendKeys.Send("{F5}");

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            RestoreValues();
            this.Close();
            System.Windows.Forms.SendKeys.Send("{F5}");
        }
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmObject3D));
            this.grpPosition = new System.Windows.Forms.GroupBox();
            this.txtPosX = new System.Windows.Forms.TextBox();
            this.lblAmbient = new System.Windows.Forms.Label();
            this.txtPosZ = new System.Windows.Forms.TextBox();
            this.lblSpecular = new System.Windows.Forms.Label();
            this.txtPosY = new System.Windows.Forms.TextBox();
            this.lblDiffuse = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpScale = new System.Windows.Forms.GroupBox();
            this.txtScaleX = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtScaleZ = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtScaleY = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grpRotation = new System.Windows.Forms.GroupBox();
            this.txtRotX = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtRotZ = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRotY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.chkColor = new System.Windows.Forms.CheckBox();
            this.txtColor = new System.Windows.Forms.Label();
            this.colorBox1 = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.chkLegend=new System.Windows.Forms.CheckBox();
            this.grpPosition.SuspendLayout();
            this.grpScale.SuspendLayout();
            this.grpRotation.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPosition
            // 
            this.grpPosition.Controls.Add(this.txtPosX);
            this.grpPosition.Controls.Add(this.lblAmbient);
            this.grpPosition.Controls.Add(this.txtPosZ);
            this.grpPosition.Controls.Add(this.lblSpecular);
            this.grpPosition.Controls.Add(this.txtPosY);
            this.grpPosition.Controls.Add(this.lblDiffuse);
            this.grpPosition.Location = new System.Drawing.Point(9, 40);
            this.grpPosition.Margin = new System.Windows.Forms.Padding(2);
            this.grpPosition.Name = "grpPosition";
            this.grpPosition.Padding = new System.Windows.Forms.Padding(2);
            this.grpPosition.Size = new System.Drawing.Size(126, 87);
            this.grpPosition.TabIndex = 3;
            this.grpPosition.TabStop = false;
            this.grpPosition.Text = "Position";
            // 
            // txtPosX
            // 
            this.txtPosX.Location = new System.Drawing.Point(45, 17);
            this.txtPosX.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosX.Name = "txtPosX";
            this.txtPosX.Size = new System.Drawing.Size(76, 20);
            this.txtPosX.TabIndex = 2;
            //
            // lblAmbient
            //
            this.lblAmbient.Location = new System.Drawing.Point(5, 17);
            this.lblAmbient.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAmbient.Name = "lblAmbient";
            this.lblAmbient.Size = new System.Drawing.Size(38, 20);
            this.lblAmbient.TabIndex = 1;
            this.lblAmbient.Text = "X:";
            this.lblAmbient.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtPosZ
            //
            this.txtPosZ.Location = new System.Drawing.Point(45, 63);
            this.txtPosZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosZ.Name = "txtPosZ";
            this.txtPosZ.Size = new System.Drawing.Size(76, 20);
            this.txtPosZ.TabIndex = 6;
            //
            // lblSpecular
            //
            this.lblSpecular.Location = new System.Drawing.Point(5, 63);
            this.lblSpecular.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSpecular.Name = "lblSpecular";
            this.lblSpecular.Size = new System.Drawing.Size(38, 20);
            this.lblSpecular.TabIndex = 5;
            this.lblSpecular.Text = "Z:";
            this.lblSpecular.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtPosY
            //
            this.txtPosY.Location = new System.Drawing.Point(45, 40);
            this.txtPosY.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosY.Name = "txtPosY";
            this.txtPosY.Size = new System.Drawing.Size(76, 20);
            this.txtPosY.TabIndex = 4;
            //
            // lblDiffuse
            //
            this.lblDiffuse.Location = new System.Drawing.Point(5, 40);
            this.lblDiffuse.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDiffuse.Name = "lblDiffuse";
            this.lblDiffuse.Size = new System.Drawing.Size(38, 20);
            this.lblDiffuse.TabIndex = 3;
            this.lblDiffuse.Text = "Y:";
            this.lblDiffuse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 187);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(192, 187);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpScale
            // 
            this.grpScale.Controls.Add(this.txtScaleX);
            this.grpScale.Controls.Add(this.label1);
            this.grpScale.Controls.Add(this.txtScaleZ);
            this.grpScale.Controls.Add(this.label2);
            this.grpScale.Controls.Add(this.txtScaleY);
            this.grpScale.Controls.Add(this.label3);
            this.grpScale.Location = new System.Drawing.Point(139, 40);
            this.grpScale.Margin = new System.Windows.Forms.Padding(2);
            this.grpScale.Name = "grpScale";
            this.grpScale.Padding = new System.Windows.Forms.Padding(2);
            this.grpScale.Size = new System.Drawing.Size(125, 87);
            this.grpScale.TabIndex = 4;
            this.grpScale.TabStop = false;
            this.grpScale.Text = "Scale";
            // 
            // txtScaleX
            // 
            this.txtScaleX.Location = new System.Drawing.Point(45, 16);
            this.txtScaleX.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleX.Name = "txtScaleX";
            this.txtScaleX.Size = new System.Drawing.Size(76, 20);
            this.txtScaleX.TabIndex = 2;
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(4, 16);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "X:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtScaleZ
            //
            this.txtScaleZ.Location = new System.Drawing.Point(45, 62);
            this.txtScaleZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleZ.Name = "txtScaleZ";
            this.txtScaleZ.Size = new System.Drawing.Size(76, 20);
            this.txtScaleZ.TabIndex = 6;
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(4, 62);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 20);
            this.label2.TabIndex = 5;
            this.label2.Text = "Z:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtScaleY
            //
            this.txtScaleY.Location = new System.Drawing.Point(45, 39);
            this.txtScaleY.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleY.Name = "txtScaleY";
            this.txtScaleY.Size = new System.Drawing.Size(76, 20);
            this.txtScaleY.TabIndex = 4;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(4, 39);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "Y:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpRotation
            // 
            this.grpRotation.Controls.Add(this.txtRotX);
            this.grpRotation.Controls.Add(this.label4);
            this.grpRotation.Controls.Add(this.txtRotZ);
            this.grpRotation.Controls.Add(this.label5);
            this.grpRotation.Controls.Add(this.txtRotY);
            this.grpRotation.Controls.Add(this.label6);
            this.grpRotation.Location = new System.Drawing.Point(268, 40);
            this.grpRotation.Margin = new System.Windows.Forms.Padding(2);
            this.grpRotation.Name = "grpRotation";
            this.grpRotation.Padding = new System.Windows.Forms.Padding(2);
            this.grpRotation.Size = new System.Drawing.Size(125, 87);
            this.grpRotation.TabIndex = 5;
            this.grpRotation.TabStop = false;
            this.grpRotation.Text = "Rotation";
            // 
            // txtRotX
            // 
            this.txtRotX.Location = new System.Drawing.Point(45, 18);
            this.txtRotX.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotX.Name = "txtRotX";
            this.txtRotX.Size = new System.Drawing.Size(76, 20);
            this.txtRotX.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 18);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "X:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRotZ
            // 
            this.txtRotZ.Location = new System.Drawing.Point(45, 64);
            this.txtRotZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotZ.Name = "txtRotZ";
            this.txtRotZ.Size = new System.Drawing.Size(76, 20);
            this.txtRotZ.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 64);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 20);
            this.label5.TabIndex = 5;
            this.label5.Text = "Z:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRotY
            // 
            this.txtRotY.Location = new System.Drawing.Point(45, 41);
            this.txtRotY.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotY.Name = "txtRotY";
            this.txtRotY.Size = new System.Drawing.Size(76, 20);
            this.txtRotY.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 41);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "Y:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(13, 8);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 20);
            this.label7.TabIndex = 0;
            this.label7.Text = "Name:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(77, 8);
            this.txtName.Margin = new System.Windows.Forms.Padding(2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(168, 20);
            this.txtName.TabIndex = 1;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(40, 189);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 20);
            this.btnUpdate.TabIndex = 9;
            this.btnUpdate.Text = "View";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // chkColor
            // 
            this.chkColor.AutoSize = true;
            this.chkColor.Location = new System.Drawing.Point(9, 137);
            this.chkColor.Margin = new System.Windows.Forms.Padding(2);
            this.chkColor.Name = "chkColor";
            this.chkColor.Size = new System.Drawing.Size(124, 17);
            this.chkColor.TabIndex = 13;
            this.chkColor.Text = "Change Object Color";
            this.chkColor.UseVisualStyleBackColor = true;
            this.chkColor.CheckedChanged += new System.EventHandler(this.chkColor_CheckedChanged);
            // 
            // txtColor
            // 
            this.txtColor.Location = new System.Drawing.Point(198, 135);
            this.txtColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtColor.Name = "txtColor";
            this.txtColor.Size = new System.Drawing.Size(115, 20);
            this.txtColor.TabIndex = 14;
            this.txtColor.Text = "Object Color:";
            this.txtColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 			
            // colorBox1
            // 
            this.colorBox1.AnchorSize = new System.Drawing.Size(75, 22);
            this.colorBox1.BackColor = System.Drawing.Color.White;
            this.colorBox1.Color = System.Drawing.Color.White;
            this.colorBox1.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorBox1.Location = new System.Drawing.Point(318, 134);
            this.colorBox1.Name = "colorBox1";
            this.colorBox1.Size = new System.Drawing.Size(75, 22);
            this.colorBox1.TabIndex = 12;
            //
            // chkLegend
            //
            this.chkLegend.AutoSize=true;
            this.chkLegend.Location=new System.Drawing.Point(284, 11);
            this.chkLegend.Margin=new System.Windows.Forms.Padding(2);
            this.chkLegend.Name="chkLegend";
            this.chkLegend.RightToLeft=System.Windows.Forms.RightToLeft.Yes;
            this.chkLegend.Size=new System.Drawing.Size(103,17);
            this.chkLegend.TabIndex=15;
            this.chkLegend.Text="Show in Legend";
            this.chkLegend.UseVisualStyleBackColor=true;
				// 
				// frmObject3D
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(398, 221);
				this.Controls.Add(this.chkLegend);
				this.Controls.Add(this.txtColor);
				this.Controls.Add(this.chkColor);
				this.Controls.Add(this.colorBox1);
				this.Controls.Add(this.txtName);
				this.Controls.Add(this.label7);
				this.Controls.Add(this.grpRotation);
				this.Controls.Add(this.grpScale);
				this.Controls.Add(this.grpPosition);
				this.Controls.Add(this.btnUpdate);
				this.Controls.Add(this.btnCancel);
				this.Controls.Add(this.btnOK);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.Margin = new System.Windows.Forms.Padding(2);
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "frmObject3D";
				this.Text = "3D Object Settings";
				this.TopMost = true;
				this.grpPosition.ResumeLayout(false);
				this.grpPosition.PerformLayout();
				this.grpScale.ResumeLayout(false);
				this.grpScale.PerformLayout();
				this.grpRotation.ResumeLayout(false);
				this.grpRotation.PerformLayout();
				this.ResumeLayout(false);
				this.PerformLayout();

			}
        #endregion

        private Object3D m_obj;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpPosition;
        private System.Windows.Forms.TextBox txtPosX;
        private System.Windows.Forms.Label lblAmbient;
        private System.Windows.Forms.TextBox txtPosZ;
        private System.Windows.Forms.Label lblSpecular;
        private System.Windows.Forms.TextBox txtPosY;
        private System.Windows.Forms.Label lblDiffuse;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpScale;
        private System.Windows.Forms.TextBox txtScaleX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtScaleZ;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtScaleY;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grpRotation;
        private System.Windows.Forms.TextBox txtRotX;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtRotZ;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtRotY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnUpdate;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorBox1;
        private System.Windows.Forms.CheckBox chkColor;
        private System.Windows.Forms.Label txtColor;
        private System.Windows.Forms.CheckBox chkLegend;
    }
}
