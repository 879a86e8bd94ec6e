/*
 * Collects the settings for exporting a control's image to a file: target path, file type, pixel
 * size, pixels per inch, and two optional save flags. The constructor takes the control's bounds
 * as both the starting pixel size and the fixed aspect ratio, then reads screen details into the
 * form. The pixel fields numX and numY are kept in step with the inch fields numX2 and numY2
 * through Pixel2Inch and Inch2Pixels. The isLoading flag and temporarily detached handlers stop
 * each update from triggering the other again. Changing the DPI selection scales the pixel size so
 * the inch size stays the same. Callers read the properties after OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Settings
{
    public partial class frmGraphicsExport : Form
    {
        /// <summary>
        /// Bounds of the source control, captured once in the constructor. Both lock-ratio
        /// calculations use its width and height, not the current field values.
        /// </summary>
        protected Rectangle m_rect;
        protected string m_filename;
        /// <summary>
        /// Re-entrancy guard. It is set while code writes to the size fields, so the ValueChanged
        /// handlers those writes fire return at once instead of recomputing again.
        /// </summary>
        bool isLoading = false;
        protected Control m_control;
        protected Size m_size;
        /// <summary>
        /// Pixels per inch that the current pixel size refers to. cboDPI_SelectedIndexChanged
        /// scales from this value to the new one and then stores the new one.
        /// </summary>
        protected int m_resolution;
        private bool m_SaveData;
        private bool m_SaveLayout;
        public string FileName
        {
            get { return m_filename; }
        }
        public Rectangle Rect
        {
            get { return m_rect; }
        }
        public bool bSaveData
        {
            get { return m_SaveData; }
        }
        public bool bSaveLayout
        {
            get { return m_SaveLayout; }
        }
        public Size BitmapSize
        {
            get { return m_size; }
        }
        /// <summary>
        /// The pixels-per-inch chosen for the exported bitmap.
        /// </summary>
        public int DPI
        {
            get { return m_resolution; }
        }

        public frmGraphicsExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// iSaveData and iSaveLayout each act as a three-way switch: a negative value hides the
        /// box, 0 shows it unchecked, and 1 shows it checked. With isEMF false, the first file type
        /// item, ".emf", is removed.
        /// </summary>
        public frmGraphicsExport(string fileName, Control control, int iSaveData, int iSaveLayout, bool isEMF = true)
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            txtFileName.Text = fileName;
            m_control = control;
            m_rect = control.Bounds;
           
            this.chkSaveLayout.Visible = (iSaveLayout >= 0);
            if (iSaveLayout == 1)
                this.chkSaveLayout.Checked = (iSaveLayout == 1);

            this.chkSaveData.Visible = (iSaveData >= 0);
            if (iSaveData == 1)
                this.chkSaveData.Checked = (iSaveData == 1);
            
            GetBitmapControlSize();

            if (!isEMF)
                this.cbxFileType.Items.RemoveAt(0);

            // The extension must match a list item exactly, including case, for the selection
            // below to change. When it does change, cbxFileType_SelectedIndexChanged runs and
            // rewrites txtFileName and m_filename.
            string sFileType = Path.GetExtension(fileName);
            grpSettings.Enabled = sFileType.ToLower() != ".emf";

            cbxFileType.SelectedItem = sFileType;

            // Index 4 is "300". m_resolution is still 0 at this point, so the DPI handler returns
            // without rescaling, and the parsed 300 becomes the base for later DPI changes.
            cboDPI.SelectedIndex = 4;
            int.TryParse(cboDPI.Text, out m_resolution);
        }

        private void frmBitmapExport_Load(object sender, EventArgs e)
        {

        }

        private void GetBitmapControlSize()
        {
            grpGLControlSize.Visible = true;
            // The screen size is shown in a disabled box. The DPI box then ends up holding the
            // horizontal DPI reported by a Graphics created for a null window handle.
            txtScreenResolution.Text = $"{Screen.PrimaryScreen.Bounds.Width} x {Screen.PrimaryScreen.Bounds.Height}";
            cboDPI.Text = Screen.PrimaryScreen.Bounds.Height.ToString();
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                cboDPI.Text = g.DpiX.ToString();
            }

            Rectangle rect = m_control.Bounds;
            // The guard makes the pixel handlers skip their rounding to tens, so the control's
            // exact size is kept. Pixel2Inch then fills the inch fields using that screen DPI.
            isLoading = true;
            numX.Value = rect.Width;
            numY.Value = rect.Height;

            Pixel2Inch();
            isLoading = false;
        }

        /// <summary>
        /// Rounds down to a multiple of 10 and, with the ratio locked, derives the height from
        /// m_rect. For example, 1234 on an 800 x 600 control becomes 1230, and the height becomes
        /// 1230*600/800 = 922 with integer division. Writing back into numX and numY fires
        /// ValueChanged again, which isLoading turns away.
        /// </summary>
        private void numX_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;

            long iHeight;

            if (long.TryParse(numX.Value.ToString(), out iHeight))
            {
                isLoading = true;
                iHeight = (iHeight / 10) * 10;
                numX.Value = iHeight;
                if (chkRatio.Checked && m_rect.Width != 0)
                {
                    numY.Value = (iHeight * m_rect.Height) / m_rect.Width;
                }

                Pixel2Inch();
                isLoading = false;
            }
        }

        /// <summary>
        /// Mirror of numX_ValueChanged: the height is rounded down to tens, and with the ratio
        /// locked the width becomes height * m_rect.Width / m_rect.Height.
        /// </summary>
        private  void numY_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;

            long iHeight;

            if (long.TryParse(numY.Value.ToString(), out iHeight))
            {
                iHeight = (iHeight / 10) * 10;
                isLoading = true;
                numY.Value = iHeight;
                if (chkRatio.Checked && m_rect.Height != 0)
                {
                    numX.Value = (iHeight * m_rect.Width) / m_rect.Height;
                }

                Pixel2Inch();
                isLoading = false;
            }
        }

        /// <summary>
        /// Runs on TextChanged of the inch width, which Pixel2Inch attaches. With the ratio locked,
        /// 4 inches of width on an 800 x 600 control gives a height of "3.000". Inch2Pixels then
        /// converts both inch values at the DPI box value.
        /// </summary>
        private void numX2_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;

            decimal iHeight;

            if (decimal.TryParse(numX2.Text, out iHeight))
            {
                isLoading = true;
                if (chkRatio.Checked && m_rect.Width != 0)
                {
                    numY2.Text = $"{(iHeight * m_rect.Height) / m_rect.Width:F3}";
                }

                Inch2Pixels();
                isLoading = false;
            }
        }

        /// <summary>
        /// Mirror of numX2_ValueChanged for the inch height, deriving the inch width with three
        /// decimals.
        /// </summary>
        private void numY2_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            decimal iHeight;

            if (decimal.TryParse(numY2.Text, out iHeight))
            {
                isLoading = true;
                
                if (chkRatio.Checked && m_rect.Height != 0)
                {
                    numX2.Text = $"{(iHeight * m_rect.Width) / m_rect.Height:F3}";
                }

                Inch2Pixels();
                isLoading = false;
            }
        }

        /// <summary>
        /// Recomputes the inch text as pixels divided by DPI; for example, 1230 px at 300 gives
        /// "4.100". The inch handlers are detached while writing, so this update does not loop back
        /// into Inch2Pixels. Because each call removes the handlers before adding them, repeated
        /// calls leave each one attached once, and the first call is what attaches them.
        /// </summary>
        private void Pixel2Inch()
        {
            decimal iWidth = numX.Value;
            decimal iHeight = numY.Value;

            // Non-numeric text in the DPI box gives 0.
            int iRes;
            int.TryParse(cboDPI.Text, out iRes);

            numX2.TextChanged -= new System.EventHandler(this.numX2_ValueChanged);
            numY2.TextChanged -= new System.EventHandler(this.numY2_ValueChanged);

            if (iRes != 0)
            {
                numX2.Text = $"{(iWidth / iRes):F3}";
                numY2.Text = $"{(iHeight / iRes):F3}";
            }
            numX2.TextChanged += new System.EventHandler(this.numX2_ValueChanged);
            numY2.TextChanged += new System.EventHandler(this.numY2_ValueChanged);
        }

        /// <summary>
        /// The pixel handlers are detached while writing, so pixel values set from inches skip both
        /// the rounding to tens and the ratio recalculation.
        /// </summary>
        private void Inch2Pixels()
        {
            decimal dWidth, dHeight;
            int iRes;

            // Non-numeric text in the DPI box leaves the pixel fields unchanged.
            if (decimal.TryParse(numX2.Text, out dWidth) && decimal.TryParse(numY2.Text, out dHeight) && int.TryParse(cboDPI.Text, out iRes))
            {
                numX.ValueChanged -= new System.EventHandler(this.numX_ValueChanged);
                numY.ValueChanged -= new System.EventHandler(this.numY_ValueChanged);

                // Truncated and kept within the fields' range, e.g. 3.333 in at 300 ppi gives 999 px.
                numX.Value = Math.Min(numX.Maximum, Math.Max(numX.Minimum, decimal.Truncate(dWidth * iRes)));
                numY.Value = Math.Min(numY.Maximum, Math.Max(numY.Minimum, decimal.Truncate(dHeight * iRes)));

                numX.ValueChanged += new System.EventHandler(this.numX_ValueChanged);
                numY.ValueChanged += new System.EventHandler(this.numY_ValueChanged);
            }
        }

        /// <summary>
        /// Rescales the pixels so the physical size stays the same. For example, 800 px at an
        /// m_resolution of 96, switched to 300, gives 300*800/96 = 2500 px. The inch fields are
        /// then recomputed at the new DPI.
        /// </summary>
        private void cboDPI_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoading) return;

            int iResolution = 0;
            long iWidth = (long) numX.Value;
            long iHeight = (long) numY.Value;

            if (int.TryParse(cboDPI.Text, out iResolution) && (m_resolution != 0))
            {
                isLoading = true;

                numX.Value = Math.Min(numX.Maximum, Math.Max(numX.Minimum, (decimal)(iResolution * iWidth / m_resolution)));
                numY.Value = Math.Min(numY.Maximum, Math.Max(numY.Minimum, (decimal)(iResolution * iHeight / m_resolution)));
                m_resolution = iResolution;

                Pixel2Inch();

                isLoading = false;
            }
        }
        
        /// <summary>
        /// The OK button also carries DialogResult.OK, so setting None here is what keeps the form
        /// open when CommonLib.IsValidPath rejects the path. BitmapSize and both save flags are
        /// filled only here.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!CommonLib.IsValidPath(txtFileName.Text, true))
            {
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            m_size = new Size((int)numX.Value, (int)numY.Value);
               
            m_filename = txtFileName.Text;
            m_SaveData = chkSaveData.Checked;
            m_SaveLayout = chkSaveLayout.Checked;
            DialogResult = DialogResult.OK;

        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The starting folder is "#analysis" under the model folder, and it is created
                // before the dialog opens.
                string sPath = FolderSettings.ModelFolder;
                sPath = Path.Combine(sPath,@"#analysis\");
                CommonLib.CreateDirectory(sPath);

                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp|Window Metafiles (*.emf)|*.emf";
                fileDialog.FilterIndex = 1;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "Export Graphic to File";
                fileDialog.FileName = txtFileName.Text;

                if (!string.IsNullOrEmpty(sPath))
                {
                    fileDialog.InitialDirectory = sPath;
                    fileDialog.FileName = m_filename;
                }

                // Picks the filter matching the current extension, numbered from 1 in filter
                // order. Extensions not listed, such as ".jpeg" or ".tiff", keep index 1.
                string sFileType = Path.GetExtension(fileDialog.FileName);
                switch (sFileType.ToLower())
                {
                    case ".png":
                        fileDialog.FilterIndex = 1;
                        break;
                    case ".jpg":
                        fileDialog.FilterIndex = 2;
                        break;
                    case ".tif":
                        fileDialog.FilterIndex = 3;
                        break;
                    case ".gif":
                        fileDialog.FilterIndex = 4;
                        break;
                    case ".bmp":
                        fileDialog.FilterIndex = 5;
                        break;
                    case ".emf":
                        fileDialog.FilterIndex = 6;
                        break;
                }

                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileDialog.FileName));
                    txtFileName.Text = fileDialog.FileName;
                    m_filename = fileDialog.FileName;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileDialog.FileName));

                    sFileType = Path.GetExtension(fileDialog.FileName);
                    grpSettings.Enabled = (sFileType.ToLower() != ".emf");
                    // Lower-cased so it can match the list items. The resulting selection change
                    // rewrites the name with the same extension.
                    cbxFileType.SelectedItem = sFileType.ToLower();

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from creating the folder, is shown in an error box
                // rather than propagated.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Swaps the extension and keeps the folder, so "C:\out\plot.png" with ".jpg" becomes
        /// "C:\out\plot.jpg". An empty name is left alone, and the bitmap settings are disabled for
        /// ".emf".
        /// </summary>
        private void cbxFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(txtFileName.Text)) return;

            string iFileType = cbxFileType.Text;
            txtFileName.Text = Path.Combine(Path.GetDirectoryName(txtFileName.Text),Path.GetFileNameWithoutExtension(txtFileName.Text) +  iFileType);
            m_filename = txtFileName.Text;
            grpSettings.Enabled = iFileType.ToLower() != ".emf";
        }
    }
}
