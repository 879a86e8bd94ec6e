using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
    /// <summary>
    /// Photo viewer.  A zoom-to-fit dialog over a dark matte, closed with Escape.
    ///
    /// The file is read into a MemoryStream which stays open for the life of the dialog, because
    /// Image.FromFile locks the file for as long as the Image is alive.
    /// </summary>
    public class frmPhotoViewer : Form
    {
        private readonly PictureBox m_picture;
        private readonly Image m_image;
        /// <summary>
        /// Image.FromStream needs its stream open for as long as the Image lives, so the viewer
        /// owns both and disposes them together.
        /// </summary>
        private readonly Stream m_source;

        private frmPhotoViewer(Image image, Stream source, string fileName)
        {
            m_image = image;
            m_source = source;

            Text = string.Format("{0}  -  {1} x {2}", fileName, image.Width, image.Height);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            MinimumSize = new Size(320, 240);
            BackColor = Color.FromArgb(32, 32, 32);
            // Lets the form's OnKeyDown see Escape whichever control has focus.
            KeyPreview = true;

            m_picture = new PictureBox();
            m_picture.Dock = DockStyle.Fill;
            m_picture.SizeMode = PictureBoxSizeMode.Zoom; // fits to the client and scales up too
            m_picture.BackColor = BackColor;
            m_picture.Image = image;
            Controls.Add(m_picture);
        }

        /// <summary>
        /// Reads the photo and shows it in this viewer, telling the user when the file
        /// is missing or cannot be read.
        /// </summary>
        public static void ShowPhoto(IWin32Window owner, PhotoImage photo)
        {
            if (photo == null)
            {
                return;
            }

            // Null parts become empty so Path.Combine gets no null; an empty name leaves only the
            // folder, which the next check turns away.
            string path = Path.Combine(photo.Folder ?? "", photo.FileName ?? "");
            if (string.IsNullOrEmpty(photo.FileName) || !File.Exists(path))
            {
                MessageBox.Show(owner, string.Format("{0} could not be found.", path), "Open Photo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Stream source = null;
            Image image = null;
            try
            {
                // Reading the whole file into memory leaves nothing open on the file while the
                // dialog shows.
                source = new MemoryStream(File.ReadAllBytes(path));
                image = Image.FromStream(source);
                EVRALIX.ExifOrientation.Apply(image);
            }
            catch (Exception ex)
            {
                // The image is non-null here only when decoding succeeded and a later step threw.
                if (image != null)
                {
                    image.Dispose();
                }
                if (source != null)
                {
                    source.Dispose();
                }
                MessageBox.Show(owner, string.Format("{0} could not be opened.\r\n\r\n{1}", path, ex.Message), "Open Photo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A dialog shown with ShowDialog is hidden on close, not disposed, so the using
            // releases the image and stream.
            using (frmPhotoViewer viewer = new frmPhotoViewer(image, source, photo.FileName))
            {
                viewer.ShowDialog(owner);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Screen screen = Screen.FromControl(this);
            Rectangle work = screen.WorkingArea;

            // A photograph is interesting at its natural size, so start there - shrinking only
            // when it will not fit - up to 80% of the working area.  Anchoring on the smaller
            // axis keeps an oddly shaped photo inside the screen.
            double fit = Math.Min(Math.Min(work.Width * 0.8 / m_image.Width, work.Height * 0.8 / m_image.Height), 1.0);
            // For a 1920x1040 working area the bound is 1536x832; a 4000x3000 photo gets fit
            // 0.2773 and a 1109x832 client. A 100x50 photo keeps fit 1.0 but is raised to 320x240,
            // which Zoom then fills by scaling up.
            int width = Math.Max(MinimumSize.Width, (int)Math.Round(m_image.Width * fit));
            int height = Math.Max(MinimumSize.Height, (int)Math.Round(m_image.Height * fit));

            ClientSize = new Size(width, height);
            // Recentres for the size just set.
            CenterToParent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The PictureBox still references the Image, so detach before disposing it.
                if (m_picture != null)
                {
                    m_picture.Image = null;
                }
                if (m_image != null)
                {
                    m_image.Dispose();
                }
                // The stream goes last because the image reads from it.
                if (m_source != null)
                {
                    m_source.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
