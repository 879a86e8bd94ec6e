/*
 * Work-log window that captures Console output into an owner-drawn list box, colours each line by
 * its text, and counts errors and warnings since the last model load. The constructor redirects
 * Console.Out to a ListBoxWriter over the list box, and SetLogConsole points it there again.
 * Closing only hides the window and stores its location in Position, which Load and ShowForm
 * restore, so the form and its lines stay alive. The toolbar hides the window, saves all lines to
 * a log file and opens it in an editor, or clears the list; the ini methods save and restore the
 * window placement.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
  public class frmLogs : Form
  {
    #region Public Fields

    public System.Drawing.Point Position;
    /// <summary>
    /// Base folder for the saved log file; toolStripButton2_Click appends EVRALIX\EEMS\Logs to it.
    /// </summary>
    public string LogLocation = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    #endregion Public Fields

    #region Private Fields

    /// <summary>
    /// Kept so SetLogConsole can point Console output back to the same writer and list box.
    /// </summary>
    private ListBoxWriter writer;
    private System.ComponentModel.IContainer components = null;
    private ToolStrip toolStrip1;
    private ListBox listBox1;
    private ToolStripButton toolStripButton1;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButton2;
    private ToolStripButton toolStripButton3;

    #endregion Private Fields

    #region Public Constructors

    public frmLogs()
    {
      this.InitializeComponent();
      this.writer = new ListBoxWriter(listBox1);
      Console.SetOut(this.writer);
    }

    #endregion Public Constructors

    #region Public Methods

    /// <summary>
    /// Scans from the newest line back to the most recent line containing "Loading EFDC+ model in",
    /// so only messages from the latest load are counted; with no such line, the whole list is
    /// scanned.
    /// </summary>
    public void GetError_Warning(out int ErrCnt, out int WarnCnt)
    {
      ErrCnt = 0;
      WarnCnt = 0;

      if (listBox1.Items != null)
      {
        for (int i = listBox1.Items.Count - 1; i >= 0; i--)
        {
          string Text = listBox1.Items[i].ToString();
          if (Text.Contains("Loading EFDC+ model in"))
            break;
          // A line containing "Warning" counts as a warning even if it also contains "Error". The
          // bad-SGZ layering warning is counted and then subtracted, so it adds nothing. Example:
          // "Error X", "Warning Y" and that SGZ warning give ErrCnt 1 and WarnCnt 1.
          if (Text.Contains("Warning"))
            WarnCnt++;
          else if (Text.Contains("Error"))
            ErrCnt++;
          if (Text.Contains("Warning: Found bad SGZ layering cells."))
            WarnCnt--;
        }
      }
    }

    public void SetLogConsole()
    {
      Console.SetOut(this.writer);
    }

    #endregion Public Methods

    #region Private Methods

    private void frm_Logs_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Cancelling the close keeps the form and its lines; the window is only hidden, and its
      // location is saved for ShowForm and Load.
      Position = this.Location;
      this.Visible = false;
      e.Cancel = true;
    }

    private void frmLogs_Load(object sender, EventArgs e)
    {
      this.Location = Position;
      listBox1.Refresh();
      listBox1.ItemHeight = this.Font.Height + 3;
      UpdateToolStrip1();
    }

    private void UpdateToolStrip1()
    {
      this.toolStrip1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
      // Icon size is twice the font height minus the strip's vertical margin, which was just set
      // to zero; a 16-pixel font gives 32x32 images.
      int size = this.FontHeight * 2 - this.toolStrip1.Margin.Vertical;
      this.toolStrip1.AutoSize = false;
      this.toolStrip1.ImageScalingSize = new System.Drawing.Size(size, size);

      // AutoSize is switched back on after the new image size is in place, so the strip can size
      // itself to it.
      this.toolStrip1.ResumeLayout();
      this.toolStrip1.AutoSize = true;
    }

    private void frmLogs_Resize(object sender, EventArgs e)
    {
      listBox1.Refresh();
    }

    private void listBox1_Click(object sender, EventArgs e)
    {
      this.Activate();
    }

    private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Need this to make room
      listBox1.ItemHeight = e.Font.Height + 3;

      // This will clear region and fill appropriately
      e.DrawBackground();

      // Make sure the listBox1.Itemms exist or crash
      int index = e.Index;
      if (index < 0) { return; }

      // Every item must be a ComboboxItem whose Text is the message and whose Value is formatted
      // as a time; any other item type throws here.
      Common.ComboboxItem item = (Common.ComboboxItem)listBox1.Items[index];
      string itemText = item.Text;
      // Gray is the default. The chain below checks in order, so earlier matches win: a
      // zero-error, zero-warning summary is blue, any other zero-error summary is orange, "Error"
      // and "Failed" are red, "Warning" is orange, and then lines containing "EFDC" are blue,
      // "HTBED2" orange and "Done" green.
      Color onMyOwn = System.Drawing.Color.Gray;
      if (itemText.StartsWith("Error"))
        onMyOwn = System.Drawing.Color.Red;

      if (itemText.StartsWith("Error list: 0 Errors, 0 Warnings"))
        onMyOwn = System.Drawing.Color.Blue;
      else if (itemText.StartsWith("Error list: 0 Errors"))
        onMyOwn = System.Drawing.Color.Orange;
      else if (itemText.StartsWith("Error"))
        onMyOwn = System.Drawing.Color.Red;
      else if (itemText.StartsWith("Failed"))
        onMyOwn = System.Drawing.Color.Red;
      else if (itemText.StartsWith("Warning"))
        onMyOwn = System.Drawing.Color.Orange;
      else if (itemText.Contains("EFDC"))
        onMyOwn = System.Drawing.Color.Blue;
      else if (itemText.Contains("HTBED2"))
        onMyOwn = System.Drawing.Color.Orange;
      else if (itemText.Contains("Done"))
        onMyOwn = System.Drawing.Color.Green;

      // The time prefix is added only for display; the stored Text and the saved log file do not
      // include it.
      itemText = $"{item.Value:HH:mm:ss} - " + item.Text;

      // Drawn with the form's font inside a rectangle one ItemHeight tall at the item's bounds.
      e.Graphics.DrawString(// draws the text
                    itemText,
                    this.Font,
        // Setting font manually because item is acting weird
        new SolidBrush(onMyOwn),//Modify this to change the look of item's text
        new RectangleF(e.Bounds.X,
                       e.Bounds.Y,
                       e.Bounds.Width,
                       listBox1.ItemHeight));
    }

    private void listBox1_MeasureItem(object sender, MeasureItemEventArgs e)
    {
      //// Need this to make room
      listBox1.ItemHeight = this.Font.Height + 3;
    }

    private void toolStripButton1_Click(object sender, EventArgs e)
    {
      Position = this.Location;
      this.Visible = false;
    }

    private void toolStripButton2_Click(object sender, EventArgs e)
    {
      String logText = "";
      // The saved text has one item per line, with CRLF endings and no timestamps.
      foreach (Common.ComboboxItem myText in listBox1.Items)
      {
        logText = logText + myText.Text + "\r\n";
      }

      var LogDir = Path.Combine(LogLocation, "EVRALIX\\EEMS", "Logs");
      var LogFilename = Path.Combine(LogDir, CommonLib.WorkLogFileName);

      //// Check if a folder exists.
      if (!CommonLib.CreateDirectory(LogDir)) return;

      //// see if the file exists
      if (!File.Exists(LogFilename))
      {
        //// Create a file to write to.
        File.Create(LogFilename).Close();
      }

      //// Open the stream and read it back.
      using (StreamWriter sw = new(LogFilename))
      {
        // The StreamWriter replaces any earlier file content, so the file holds only the current
        // list.
        sw.Write(logText);
      }

      if (File.Exists(LogFilename))
      {
        // A non-empty textEditorPath setting opens the file in that program with the path quoted;
        // otherwise Notepad opens it.
        string EditorPath = CommonLib.GetSetting("textEditorPath", string.Empty);
        if (EditorPath != string.Empty)
        {
          Process.Start(EditorPath, "\"" + LogFilename + "\"");
          return;
        }

        Process.Start("notepad.exe", LogFilename);
      }
    }

    private void toolStripButton3_Click(object sender, EventArgs e)
    {
      // Clearing also resets what GetError_Warning can count, because it reads only this list.
      listBox1.Items.Clear();
    }

    /// <summary>
    /// Display log window depending on its visibility state
    /// </summary>
    public void ShowForm()
    {
      // When called from another thread, the call is marshalled to the UI thread and runs again
      // there.
      if (this.InvokeRequired)
      {
        this.Invoke(new System.Action(ShowForm));
        return;
      }
      this.Location = this.Position;
      this.Visible = true;
    }

    /// <summary>
    /// Write window data to form files.ini
    /// </summary>
    /// <param name="fo">FileStream open for writing</param>
    /// <param name="Section">Name of the frmform section</param>
    public void WriteIniFile(StreamWriter fo, string Section)
    {
      fo.WriteLine("[{0}]", Section);
      // This overload writes the section header line itself before the control data.
      IniWriter.WriteControl(fo, "Form", this);
    }

    /// <summary>
    /// Write window data to form files.ini
    /// </summary>
    /// <param name="fi">General IniFile object</param>
    /// <param name="Section">Name of the ini section</param>
    public void WriteIniFile(IniFile fi, string Section)
    {
      //// Write the form placement data
      string cName = "Form";
      // Stored under the key Form.CTL within the given section.
      fi.WriteControl(Section, cName + ".CTL", this);
    }

    /// <summary>
    /// Read window data from form files.ini and apply
    /// </summary>
    /// <param name="fi">IniFile object</param>
    /// <param name="Section">Name of the frmform section</param>
    public void ReadIniFile(IniFile fi, string Section)
    {
      //// Find the frmform Window position
      string cName = "Form";
      // Reads the same Form.CTL key that WriteIniFile(IniFile, ...) writes.
      fi.ReadControl(this, Section, cName + ".CTL", true, true);
    }

    #endregion Private Methods

    #region base code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogs));
      this.toolStrip1 = new ToolStrip();
      this.toolStripButton1 = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.toolStripButton2 = new ToolStripButton();
      this.toolStripButton3 = new ToolStripButton();
      this.listBox1 = new ListBox();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      //
      // toolStrip1
      //
      this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.toolStripButton1,
        this.toolStripSeparator1,
        this.toolStripButton2,
        this.toolStripButton3});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Padding = new Padding(0, 0, 3, 0);
      this.toolStrip1.Size = new System.Drawing.Size(683, 33);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      //
      // toolStripButton1
      //
      this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
      this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Size = new System.Drawing.Size(34, 28);
      this.toolStripButton1.Text = "Hide This Window";
      this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
      //
      // toolStripSeparator1
      //
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 33);
      //
      // toolStripButton2
      //
      this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButton2.Image = (Image)resources.GetObject("toolStripButton2.Image");
      this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2.Name = "toolStripButton2";
      this.toolStripButton2.Size = new System.Drawing.Size(34, 28);
      this.toolStripButton2.Text = "Open Log File";
      this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
      //
      // toolStripButton3
      //
      this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButton3.Image = (Image)resources.GetObject("toolStripButton3.Image");
      this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton3.Name = "toolStripButton3";
      this.toolStripButton3.Size = new System.Drawing.Size(34, 28);
      this.toolStripButton3.Text = "Clear All Logs";
      this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
      //
      // listBox1
      //
      this.listBox1.Dock = DockStyle.Fill;
      this.listBox1.DrawMode = DrawMode.OwnerDrawVariable;
      this.listBox1.FormattingEnabled = true;
      this.listBox1.Location = new System.Drawing.Point(0, 33);
      this.listBox1.Margin = new Padding(5, 6, 5, 6);
      this.listBox1.Name = "listBox1";
      this.listBox1.Size = new System.Drawing.Size(683, 405);
      this.listBox1.TabIndex = 1;
      this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
      this.listBox1.DrawItem += new DrawItemEventHandler(this.listBox1_DrawItem);
      this.listBox1.MeasureItem += new MeasureItemEventHandler(this.listBox1_MeasureItem);
      //
      // frmLogs
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(683, 438);
      this.Controls.Add(this.listBox1);
      this.Controls.Add(this.toolStrip1);
      this.DoubleBuffered = true;
      this.Icon = (Icon)resources.GetObject("$this.Icon");
      this.Margin = new Padding(5, 6, 5, 6);
      this.Name = "frmLogs";
      this.Text = "Work Logs";
      this.FormClosing += new FormClosingEventHandler(this.frm_Logs_FormClosing);
      this.Load += new System.EventHandler(this.frmLogs_Load);
      this.Resize += new System.EventHandler(this.frmLogs_Resize);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion base code
  }
}
