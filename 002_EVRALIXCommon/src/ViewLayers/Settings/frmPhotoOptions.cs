/*
 * Lets the user manage the photos of a PhotoLayer: the list on the left is bound to the layer's
 * Objects, and selecting an entry stores it in _photo, fills the mostly read-only fields and
 * repaints a preview panel through PhotoImage.Draw. Add opens image files into new photos, Load
 * rebuilds the layer from a JSON array, and Save writes the layer out as such an array. OK copies
 * the description and the two check boxes back into the selected photo. The constructor and the
 * Add, Load and Save handlers do nothing with the layer when it was passed in as null.
 */
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
    /// <summary>
    /// Photo options dialog class
    /// </summary>
    public class frmPhotoOptions : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox grpPhoto;
        private System.Windows.Forms.ListBox lstPhoto;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRemve;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtLon;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.TextBox txtLat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDesc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkThumbnail;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;

        /// <summary>
        /// Layer given to the constructor; when it is null the list stays unbound and Add, Load and
        /// Save return at once.
        /// </summary>
        private PhotoLayer _layer;
        /// <summary>
        /// Photo currently selected in the list; it is null when nothing is selected or after a
        /// load, and both the preview and OK act only when it is set.
        /// </summary>
        private PhotoImage _photo;
        public frmPhotoOptions(PhotoLayer layer)
        {
            InitializeComponent();

            _layer = layer;
            if (_layer != null)
            {
                // No DisplayMember is set, so the list shows each photo through its ToString.
                lstPhoto.DataSource = new BindingSource(_layer.Objects, null);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (_layer == null) return;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Each chosen file becomes its own photo, so picking three files adds three photos
                // in the order the dialog returns them.
                foreach (string filename in dlg.FileNames)
                {
                    PhotoImage photo = new PhotoImage();
                    photo.Open(filename);
                    _layer.Add(photo);
                }
            }
            // A fresh BindingSource is set so the list shows the new photos; this also runs when
            // the dialog was cancelled.
            lstPhoto.DataSource = new BindingSource(_layer.Objects, null);
        }

        private void lstPhoto_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With multiple selection allowed, SelectedItem is the first selected photo, or null
            // when none is.
            _photo = (PhotoImage)lstPhoto.SelectedItem;
            // The repaint is requested before the null check, so a cleared selection also blanks
            // the preview, because panel2_Paint draws nothing then.
            panel2.Invalidate();
            if (_photo == null) return;

            txtFile.Text = _photo.FileName;
            txtFolder.Text = _photo.Folder;
            txtDesc.Text = _photo.Desc;
            // A missing time or coordinate shows as empty text; coordinates show six decimals, so
            // 12.5 appears as 12.500000 with the current culture's separator.
            txtTime.Text = _photo.Time.HasValue ? string.Format("{0:yyyy-MM-dd HH:mm:ss}", _photo.Time.Value) : "";
            txtLon.Text = _photo.Longitude.HasValue ? string.Format("{0:F6}", _photo.Longitude.Value) : "";
            txtLat.Text = _photo.Latitude.HasValue ? string.Format("{0:F6}", _photo.Latitude.Value) : "";
            chkVisible.Checked = _photo.Visible;
            chkThumbnail.Checked = _photo.ShowThumbnail;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The photo shown in the fields takes its description and flags.
            if (_photo == null) return;
            _photo.Desc = txtDesc.Text;
            _photo.Visible = chkVisible.Checked;
            _photo.ShowThumbnail = chkThumbnail.Checked;
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            if (_photo == null) return;

            // The photo is drawn over the panel's whole client area, with the panel's back color
            // passed along to Draw.
            _photo.Draw(e.Graphics, panel2.ClientRectangle, panel2.BackColor);
        }

        private void btnRemve_Click(object sender, EventArgs e)
        {
            DialogService.Show("TO DO");
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (_layer == null) return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Photo collection (*.json)|*.json|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // read the json file 
                // The layer is cleared only after the file is read and parsed, so a read or parse
                // failure leaves its photos in place.
                string filename = dlg.FileName;
                JArray array;
                try
                {
                    string json = File.ReadAllText(filename);

                    // The root must be a JSON array. An empty array leaves the layer empty, because
                    // it is cleared below.
                    array = JArray.Parse(json);
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message);
                    return;
                }
                _layer.Objects.Clear();
                for (int i = 0; i < array.Count; i++)
                {
                    // Each element must be a JSON object; only the keys checked below are read, so
                    // time and the coordinates in the file are ignored here.
                    JObject obj = (JObject)array[i];
                    PhotoImage photo = new PhotoImage();
                    if (obj.ContainsKey("file"))
                    {
                        photo.FileName = obj["file"].ToString();
                    }
                    if (obj.ContainsKey("folder"))
                    {
                        photo.Folder = obj["folder"].ToString();
                    }
                    if (obj.ContainsKey("desc"))
                    {
                        photo.Desc = obj["desc"].ToString();
                    }
                    if (obj.ContainsKey("visible"))
                    {
                        // Only the value 1 counts as true: "1" or 1 gives true, "0" or 2 gives
                        // false, and text that is not an integer makes int.Parse throw.
                        photo.Visible = int.Parse(obj["visible"].ToString()) == 1;
                    }
                    if (obj.ContainsKey("thumbnail"))
                    {
                        photo.ShowThumbnail = int.Parse(obj["thumbnail"].ToString()) == 1;
                    }
                    // The photo is opened from folder plus file, so folder C:\pics and file a.jpg
                    // give C:\pics\a.jpg; entries whose file does not exist are dropped without a
                    // message.
                    string fielname = Path.Combine(photo.Folder, photo.FileName);
                    if (File.Exists(fielname))
                    {
                        photo.Open(fielname);
                        _layer.Add(photo);
                    }
                }
                // The old selection was cleared from the layer with the rest, so it is dropped and
                // the preview repaints blank.
                _photo = null;
                panel2.Invalidate();
                lstPhoto.DataSource = new BindingSource(_layer.Objects, null);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (_layer == null) return;
            // An empty layer writes no file at all.
            if (_layer.Objects.Count == 0) return;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Photo collection (*.json)|*.json|All Files (*.*)|*.*";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                using (StreamWriter writer = new StreamWriter(dlg.FileName))
                {
                    int n = _layer.Objects.Count;
                    writer.WriteLine("[");
                    for (int i = 0; i < n; i++)
                    {
                        PhotoImage photo = (PhotoImage)_layer.Objects[i];
                        writer.WriteLine("{");
                        // JsonConvert.ToString quotes and escapes the text, and a null value is
                        // written as an empty string.
                        writer.WriteLine("\"file\": {0},", JsonConvert.ToString(photo.FileName ?? ""));
                        writer.WriteLine("\"folder\": {0},", JsonConvert.ToString(photo.Folder ?? ""));
                        writer.WriteLine("\"desc\": {0},", JsonConvert.ToString(photo.Desc ?? ""));
                        if (photo.Time != null)
                        {
                            writer.WriteLine("\"time\": \"{0:yyyy-MM-dd HH:mm:ss}\",", photo.Time.Value);
                        }
                        if (photo.Longitude != null)
                        {
                            // The invariant culture keeps a dot as the decimal separator whatever
                            // the user's locale.
                            writer.WriteLine("\"longitude\": {0},", photo.Longitude.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        if (photo.Latitude != null)
                        {
                            writer.WriteLine("\"latitude\": {0},", photo.Latitude.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        if (photo.Marker != null)
                        {
                            // Only the presence of a marker is recorded, as an empty object.
                            writer.WriteLine("\"marker\": { },");
                        }
                        // Flags are written as the strings "1" or "0", the form that Load reads
                        // back through int.Parse.
                        writer.WriteLine("\"visible\": \"{0}\",", photo.Visible ? 1 : 0);
                        writer.WriteLine("\"thumbnail\": \"{0}\",", photo.ShowThumbnail ? 1 : 0);
                        writer.Write("}");
                        // A comma follows every object but the last: with three photos, objects 0
                        // and 1 get one and object 2 ends its line bare.
                        writer.WriteLine(i < n - 1 ? "," : "");
                    }
                    writer.WriteLine("]");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, and then the form
            // disposes its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: buttons docked at the bottom, the list on the left, and on
        /// the right the detail fields above the preview panel. OK and Cancel carry dialog results,
        /// so either one closes a modally shown form.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            splitContainer1 = new SplitContainer();
            grpPhoto = new GroupBox();
            lstPhoto = new ListBox();
            btnCancel = new Button();
            btnRemve = new Button();
            btnAdd = new Button();
            btnOK = new Button();
            splitContainer2 = new SplitContainer();
            panel2 = new Panel();
            txtFile = new TextBox();
            lblX = new Label();
            label1 = new Label();
            txtTime = new TextBox();
            label2 = new Label();
            txtLon = new TextBox();
            label3 = new Label();
            txtLat = new TextBox();
            label4 = new Label();
            txtDesc = new TextBox();
            label5 = new Label();
            txtFolder = new TextBox();
            chkVisible = new CheckBox();
            chkThumbnail = new CheckBox();
            btnLoad = new Button();
            btnSave = new Button();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            grpPhoto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnSave);
            panel1.Controls.Add(btnLoad);
            panel1.Controls.Add(btnRemve);
            panel1.Controls.Add(btnAdd);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 591);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(925, 47);
            panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(grpPhoto);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer1.Size = new System.Drawing.Size(925, 591);
            splitContainer1.SplitterDistance = 308;
            splitContainer1.TabIndex = 1;
            // 
            // grpPhoto
            // 
            grpPhoto.Controls.Add(lstPhoto);
            grpPhoto.Dock = DockStyle.Fill;
            grpPhoto.Location = new System.Drawing.Point(0, 0);
            grpPhoto.Margin = new Padding(4);
            grpPhoto.Name = "grpPhoto";
            grpPhoto.Padding = new Padding(4);
            grpPhoto.Size = new System.Drawing.Size(308, 591);
            grpPhoto.TabIndex = 2;
            grpPhoto.TabStop = false;
            grpPhoto.Text = "Labels";
            // 
            // lstPhoto
            // 
            lstPhoto.Dock = DockStyle.Fill;
            lstPhoto.FormattingEnabled = true;
            lstPhoto.ItemHeight = 16;
            lstPhoto.Location = new System.Drawing.Point(4, 19);
            lstPhoto.Margin = new Padding(4);
            lstPhoto.Name = "lstPhoto";
            lstPhoto.SelectionMode = SelectionMode.MultiExtended;
            lstPhoto.Size = new System.Drawing.Size(300, 568);
            lstPhoto.TabIndex = 5;
            lstPhoto.SelectedIndexChanged += lstPhoto_SelectedIndexChanged;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(812, 9);
            btnCancel.Margin = new Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 28);
            btnCancel.TabIndex = 21;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnRemve
            // 
            btnRemve.Location = new System.Drawing.Point(162, 9);
            btnRemve.Margin = new Padding(4);
            btnRemve.Name = "btnRemve";
            btnRemve.Size = new System.Drawing.Size(100, 28);
            btnRemve.TabIndex = 18;
            btnRemve.Text = "Remove";
            btnRemve.UseVisualStyleBackColor = true;
            btnRemve.Click += btnRemve_Click;
            // 
            // btnAdd
            // 
            btnAdd.Location = new System.Drawing.Point(13, 9);
            btnAdd.Margin = new Padding(4);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(100, 28);
            btnAdd.TabIndex = 19;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Visible = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(653, 9);
            btnOK.Margin = new Padding(4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(100, 28);
            btnOK.TabIndex = 20;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new System.Drawing.Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(chkThumbnail);
            splitContainer2.Panel1.Controls.Add(chkVisible);
            splitContainer2.Panel1.Controls.Add(txtLat);
            splitContainer2.Panel1.Controls.Add(label3);
            splitContainer2.Panel1.Controls.Add(txtLon);
            splitContainer2.Panel1.Controls.Add(label2);
            splitContainer2.Panel1.Controls.Add(txtTime);
            splitContainer2.Panel1.Controls.Add(label1);
            splitContainer2.Panel1.Controls.Add(txtFolder);
            splitContainer2.Panel1.Controls.Add(label5);
            splitContainer2.Panel1.Controls.Add(txtDesc);
            splitContainer2.Panel1.Controls.Add(label4);
            splitContainer2.Panel1.Controls.Add(txtFile);
            splitContainer2.Panel1.Controls.Add(lblX);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(panel2);
            splitContainer2.Size = new System.Drawing.Size(613, 591);
            splitContainer2.SplitterDistance = 183;
            splitContainer2.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(613, 404);
            panel2.TabIndex = 0;
            panel2.Paint += panel2_Paint;
            // 
            // txtFile
            // 
            txtFile.Location = new System.Drawing.Point(111, 13);
            txtFile.Margin = new Padding(4);
            txtFile.Name = "txtFile";
            txtFile.ReadOnly = true;
            txtFile.Size = new System.Drawing.Size(150, 22);
            txtFile.TabIndex = 4;
            // 
            // lblX
            // 
            lblX.Location = new System.Drawing.Point(18, 12);
            lblX.Margin = new Padding(4, 0, 4, 0);
            lblX.Name = "lblX";
            lblX.Size = new System.Drawing.Size(85, 25);
            lblX.TabIndex = 3;
            lblX.Text = "File Name:";
            lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(310, 13);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(85, 25);
            label1.TabIndex = 3;
            label1.Text = "Time:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTime
            // 
            txtTime.Location = new System.Drawing.Point(403, 13);
            txtTime.Margin = new Padding(4);
            txtTime.Name = "txtTime";
            txtTime.ReadOnly = true;
            txtTime.Size = new System.Drawing.Size(150, 22);
            txtTime.TabIndex = 4;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(18, 101);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(85, 25);
            label2.TabIndex = 3;
            label2.Text = "Longitude:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLon
            // 
            txtLon.Location = new System.Drawing.Point(111, 102);
            txtLon.Margin = new Padding(4);
            txtLon.Name = "txtLon";
            txtLon.ReadOnly = true;
            txtLon.Size = new System.Drawing.Size(150, 22);
            txtLon.TabIndex = 4;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(310, 101);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(85, 25);
            label3.TabIndex = 3;
            label3.Text = "Latitude:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLat
            // 
            txtLat.Location = new System.Drawing.Point(403, 102);
            txtLat.Margin = new Padding(4);
            txtLat.Name = "txtLat";
            txtLat.ReadOnly = true;
            txtLat.Size = new System.Drawing.Size(150, 22);
            txtLat.TabIndex = 4;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(18, 42);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(85, 25);
            label4.TabIndex = 3;
            label4.Text = "Description:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDesc
            // 
            txtDesc.Location = new System.Drawing.Point(111, 43);
            txtDesc.Margin = new Padding(4);
            txtDesc.Name = "txtDesc";
            txtDesc.ReadOnly = false;
            txtDesc.Size = new System.Drawing.Size(442, 22);
            txtDesc.TabIndex = 4;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(18, 71);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(85, 25);
            label5.TabIndex = 3;
            label5.Text = "Folder:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFolder
            // 
            txtFolder.Location = new System.Drawing.Point(111, 72);
            txtFolder.Margin = new Padding(4);
            txtFolder.Name = "txtFolder";
            txtFolder.ReadOnly = true;
            txtFolder.Size = new System.Drawing.Size(442, 22);
            txtFolder.TabIndex = 4;
            // 
            // chkVisible
            // 
            chkVisible.AutoSize = true;
            chkVisible.Location = new System.Drawing.Point(111, 131);
            chkVisible.Name = "chkVisible";
            chkVisible.Size = new System.Drawing.Size(71, 21);
            chkVisible.TabIndex = 5;
            chkVisible.Text = "Visible";
            chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkThumbnail
            // 
            chkThumbnail.AutoSize = true;
            chkThumbnail.Location = new System.Drawing.Point(403, 131);
            chkThumbnail.Name = "chkThumbnail";
            chkThumbnail.Size = new System.Drawing.Size(134, 21);
            chkThumbnail.TabIndex = 5;
            chkThumbnail.Text = "Show Thumbnail";
            chkThumbnail.UseVisualStyleBackColor = true;
            // 
            // btnLoad
            // 
            btnLoad.Location = new System.Drawing.Point(312, 9);
            btnLoad.Margin = new Padding(4);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new System.Drawing.Size(100, 28);
            btnLoad.TabIndex = 18;
            btnLoad.Text = "Load";
            btnLoad.UseVisualStyleBackColor = true;
            btnLoad.Click += btnLoad_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(456, 9);
            btnSave.Margin = new Padding(4);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 28);
            btnSave.TabIndex = 18;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // frmPhotoOptions
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(925, 638);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmPhotoOptions";
            ShowIcon = false;
            Text = "Photo Options";
            panel1.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            grpPhoto.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel1.PerformLayout();
            splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
