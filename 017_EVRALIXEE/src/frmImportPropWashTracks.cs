/*
 * Lets the user pick a comma-, semicolon- or tab-delimited ship track file, preview its first
 * rows, and import every row into a list of ShipInfo objects keyed by MMSI, adding a track point
 * per row when Time, X and Y columns are set. The 1-based column numbers live in fields shared by
 * three paths: Preview fills any still-zero column from header text, ShowValues copies the fields
 * into the controls, and GetValues copies the controls back just before ImportShipTracks reads the
 * file. After reading, each ship's points and tracks are sorted, and UpdateTimeTrackPoint spreads
 * out runs of equal times.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.Common;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmImportPropWashTracks : frmBase
    {
        /// <summary>
        /// Model whose PropWash module, base date and GeoToModel projection the import uses; the
        /// constructor creates the module when it is absent.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        string m_fileName;
        /// <summary>
        /// Column numbers are 1-based, with 0 meaning the column is not used. colCall and colUSCG
        /// have no controls, so only header detection in Preview sets them. coordSys is 1 for
        /// longitude/latitude in degrees, which are projected, and 0 for coordinates already in
        /// meters.
        /// </summary>
        int colMMSI, colIMO, colName, colType, colCall, colUSCG, colTime, colSpeed, colX, colY, colCourse,
            colHeading, colDraft, colLength, colWidth, colHullDepth, coordSys;
        /// <summary>
        /// Any of these characters ends a field. Quotes get no special handling, so a delimiter
        /// inside a quoted value shifts the later columns. Quote characters are stripped only from
        /// the MMSI, type and time fields.
        /// </summary>
        char[] delimiters = new char[] { ',', ';', '\t' };
        /// <summary>
        /// Number of lines skipped before data in the import. Preview sets it to one past the row
        /// where an MMSI or name header is found.
        /// </summary>
        int skipHeaders;
        int colStatus;
        /// <summary>
        /// Refers to the caller's list when one is passed, otherwise to the model's PropWash.Ships,
        /// so ships are added to and cleared from that list in place.
        /// </summary>
        List<ShipInfo> m_ships; //Ship list to be imported to
        /// <summary>
        /// Multipliers applied to the speed and draft columns. Preview may set them from header
        /// text, and GetValues replaces them only when the text boxes parse as floats.
        /// </summary>
        float convSpeed = 1, convDraft = 1;

        /// <summary>
        /// Stays false when the import throws or stops before finishing, and when only ship
        /// information is read.
        /// </summary>
        public bool TracksImported { get; private set; }    //Set on import when track points were added

        /// <summary>
        /// Passing ships imports into that list instead of the model's. With a null model, m_ships
        /// stays null and only the default values are shown.
        /// </summary>
        public frmImportPropWashTracks(Model model, List<ShipInfo> ships = null)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_model = model;
            if (m_model != null)
            {
                if (m_model.PropWash == null)
                {
                    m_model.PropWash = new PropWashModule(m_model);
                    m_model.PropWash.ActiveParameters();
                }
                m_ships = ships != null ? ships : m_model.PropWash.Ships;
                // The base date box starts from the model's base date; ImportShipTracks writes the
                // parsed value back to the model.
                txtBaseDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.ToString(StringConstants.FormatDate);
            }

            // Every column field is still 0 here, so each column starts as not used and the
            // coordinate choice starts as meters (coordSys 0 checks rdbUTM).
            ShowValues();
        }

        /// <summary>
        /// Copies the fields into the controls. The designer sets no Minimum or Maximum, so the
        /// NumericUpDown controls keep their default range of 0 to 100 for column numbers and
        /// header rows.
        /// </summary>
        void ShowValues()
        {
            nudName.Value = colName;
            nudType.Value = colType;
            nudMMSI.Value = colMMSI;
            nudIMO.Value = colIMO;
            nudTime.Value = colTime;
            nudX.Value = colX;
            nudY.Value = colY;
            nudStatus.Value = colStatus;
            nudSpeed.Value = colSpeed;
            nudCourse.Value = colCourse;
            nudHeading.Value = colHeading;
            nudLength.Value = colLength;
            nudWidth.Value = colWidth;
            nudHullDepth.Value = colHullDepth;
            nudDraft.Value = colDraft;
            rdbGeo.Checked = coordSys == 1;
            rdbUTM.Checked = coordSys == 0;
            txtSpeedCnv.Text = convSpeed.ToString();
            txtDraftCnv.Text = convDraft.ToString();
            nudHeaders.Value = skipHeaders;
        }

        /// <summary>
        /// Reads the controls back into the fields, so that ImportShipTracks works only from the
        /// fields. It must run before the MMSI and Time/X/Y checks in btnOK_Click.
        /// </summary>
        void GetValues()
        {
            colName = (int)nudName.Value;
            colType = (int)nudType.Value;
            colMMSI = (int)nudMMSI.Value;
            colIMO = (int)nudIMO.Value;
            colTime = (int)nudTime.Value;
            colX = (int)nudX.Value;
            colY = (int)nudY.Value;
            colStatus = (int)nudStatus.Value;
            colSpeed = (int)nudSpeed.Value;
            colCourse = (int)nudCourse.Value;
            colHeading = (int)nudHeading.Value;
            colLength = (int)nudLength.Value;
            colWidth = (int)nudWidth.Value;
            colHullDepth = (int)nudHullDepth.Value;
            colDraft = (int)nudDraft.Value;
            coordSys = rdbGeo.Checked ? 1 : 0;
            // A multiplier that fails to parse leaves the previous factor in place. For example,
            // "abc" keeps 1 or the value that Preview detected.
            if (float.TryParse(txtSpeedCnv.Text, out float cnv))
                convSpeed = cnv;
            if (float.TryParse(txtDraftCnv.Text, out cnv))
                convDraft = cnv;
            skipHeaders = (int)nudHeaders.Value;
        }

        private void rdbUTM_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rdbGeo_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Preview detects columns into the fields, and ShowValues then shows them. Columns already
        /// non-zero from an earlier file are kept, because detection only fills fields that are
        /// still zero.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Ship Track Files|*.csv;*.txt|All files|*.*";
            ofd.InitialDirectory = FolderSettings.GetWorkingFolder();
            ofd.CheckFileExists = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                m_fileName = ofd.FileName;
                txtFileName.Text = m_fileName;
                Cursor = Cursors.WaitCursor;
                try { Preview(); ShowValues(); }
                finally { Cursor = Cursors.Default; }
            }
        }

        /// <summary>
        /// Reads up to nudHeaders.Value + 10 lines (11 with one header row) and splits each line on
        /// the delimiters. It guesses columns from every field of every line read, then shows the
        /// lines in a grid as wide as the widest line. It works from the fields, not the controls,
        /// and the ShowValues call after it overwrites the controls with the field values.
        /// </summary>
        void Preview()
        {
            if (!File.Exists(m_fileName))
                return;
            string[] line;
            int maxLines = (int)nudHeaders.Value + 10;
            int lines = 0, cols = 0;
            List<string[]> content = new List<string[]>();
            try
            {
                using (StreamReader sr = new StreamReader(m_fileName))
                {
                    //Read and show some records
                    for (int rows = 0; rows < maxLines && !sr.EndOfStream; rows++)
                    {
                        // EndOfStream was checked by the loop condition, so ReadLine returns a
                        // line here.
                        line = sr.ReadLine().Split(delimiters);
                        content.Add(line);
                        lines++;
                        if (cols < line.Length)
                            cols = line.Length;

                        for (int i = 0; i < line.Length; i++)
                        {
                            // Matching is case-insensitive through upper-casing. MMSI and IMO need
                            // a whole field, while the other keywords only need to be contained,
                            // so "BaseDateTime" sets colTime and "VesselName" sets colName. The
                            // first match in row order, then left-to-right, wins because each
                            // column is set only while it is still 0.
                            string field = line[i].ToUpper();
                            if (colMMSI == 0 && field == "MMSI")
                            {
                                colMMSI = i + 1;
                                // A header at row index 0 gives skipHeaders 1, so the import
                                // starts at the second line.
                                skipHeaders = rows + 1;
                            }
                            if (colIMO == 0 && field == "IMO")
                            {
                                colIMO = i + 1;
                            }
                            if (colName == 0 && field.Contains("NAME"))
                            {
                                colName = i + 1;
                                skipHeaders = rows + 1;
                            }
                            if (colType == 0 && field.Contains("TYPE"))
                            {
                                colType = i + 1;
                            }
                            if (colCall == 0 && field.Contains("CALL"))
                            {
                                colCall = i + 1;
                            }
                            if (colUSCG == 0 && field.Contains("USCG"))
                            {
                                colUSCG = i + 1;
                            }
                            if (colTime == 0 && field.Contains("TIME"))
                            {
                                colTime = i + 1;
                            }
                            if (colSpeed == 0 && (field.Contains("SPEED") || field.Contains("SOG")))
                            {
                                colSpeed = i + 1;
                                // For example, a "SPEED_KNOTS_X10" header gives 0.5144445 * 0.1 =
                                // 0.05144445, so a stored 120 imports as about 6.17 m/s. A plain
                                // "SOG" header leaves convSpeed unchanged.
                                bool knots = field.Contains("KNOT");
                                bool spdX10 = field.Contains("X10");
                                if (knots || spdX10)
                                    convSpeed = (knots ? 0.5144445F : 1) * (spdX10 ? 0.1F : 1);  //Multiplier to meters/s
                            }
                            if (colX == 0 && field.Contains("LON")) //Longitude
                            {
                                colX = i + 1;
                                // Finding LON or LAT marks the input as geographic degrees, and
                                // import then projects those points through GeoToModel.
                                coordSys = 1;
                            }
                            if (colY == 0 && field.Contains("LAT")) //Latitude
                            {
                                colY = i + 1;
                                coordSys = 1;
                            }
                            if (colStatus == 0 && field.Contains("STATUS"))
                            {
                                colStatus = i + 1;
                            }
                            if (colCourse == 0 && (field.Contains("COURSE") || field.Contains("COG")))
                            {
                                colCourse = i + 1;
                            }
                            if (colHeading == 0 && field.Contains("HEADING"))
                            {
                                colHeading = i + 1;
                            }
                            if (colLength == 0 && field.Contains("LENGTH"))    //Same for Length
                            {
                                colLength = i + 1;
                            }
                            if (colWidth == 0 && (field.Contains("WIDTH") || field.Contains("BEAM") || field.Contains("BREADTH"))) //Same for Width
                            {
                                colWidth = i + 1;
                            }
                            if (colHullDepth == 0 && field.Contains("DEPTH"))  //Same for Hull Depth
                            {
                                // Any header containing DEPTH counts, so the first such field
                                // becomes the hull depth column.
                                colHullDepth = i + 1;
                            }
                            if (colDraft == 0 && (field.Contains("DRAUGHT") || field.Contains("DRAFT")))  //Same for Draft
                            {
                                colDraft = i + 1;
                                if (field.Contains("_FT") || field.Contains("FEET"))
                                {
                                    // 0.3048 meters per foot, so a 30 ft draft imports as 9.144 m.
                                    convDraft = 0.3048F;
                                }
                            }
                        }
                        //Fall back to X Coordinate and Y Coordinate Defaults
                        for (int i = 0; i < line.Length; i++)
                        {
                            // Only X or Y columns still unset after the keyword pass are filled
                            // here. Any field starting with X or Y counts, so headers "X,Y" give
                            // columns 1 and 2 with coordSys 0. This pass runs on every previewed
                            // line, data rows included.
                            string field = line[i].ToUpper();
                            if (colX == 0 && field.StartsWith("X")) //X Coordinate
                            {
                                colX = i + 1;
                                coordSys = 0;       //Meters
                            }
                            if (colY == 0 && field.StartsWith("Y")) //Y Coordinate
                            {
                                colY = i + 1;
                                coordSys = 0;
                            }
                        }
                    }
                }//File Closed

                //Fill the Data Grid View with Preview Data
                dgvPreview.AllowUserToAddRows = false;
                // Rows shorter than the widest line leave their trailing cells empty.
                dgvPreview.ColumnCount = cols;
                dgvPreview.RowCount = lines;
                //Column Headers
                for (int i = 0; i < cols; i++)
                {
                    // Header numbers match the 1-based Column # fields.
                    dgvPreview.Columns[i].HeaderText = $"Column {i + 1}";
                }
                //Data in the cells
                for (int rows = 0; rows < lines; rows++)
                {
                    line = content[rows];
                    for (int i = 0; i < cols && i < line.Length; i++)
                    {
                        dgvPreview.Rows[rows].Cells[i].Value = line[i];
                    }
                }
            }
            catch (Exception e)
            {
                // The cursor is reset before the message box so that the box is not shown under a
                // wait cursor.
                Cursor = Cursors.Default;
                DialogService.Show("Error: " + e.Message);
            }
        }

        private void dgvPreview_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
           EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID(sender as DataGridView, e);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler unless DialogResult
        /// is set to None. Each failure path sets None to keep the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
            // The MMSI links rows to ships, so without it no row can be matched or stored.
            if (colMMSI == 0)
            {
                DialogService.Show("You must specify the column for MMSI!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
            // Choosing OK continues into ImportShipTracks, which then treats the file as ship
            // information only.
            if (colTime == 0 || colX == 0 || colY == 0)  //Ship information only readings, no track points
            {
                if (DialogService.Show($"The Time, X and Y columns are not all specified, so this is not a ship track file." +
                    $"\n\nOnly ship information (MMSI, name, type, dimensions...) will be imported. No track points will be added," +
                    $" so nothing new will show on the 2DH PropWash ship track layer, and existing tracks are kept even if \"{chkClearTrack.Text}\" is checked." +
                    $"\n\nContinue?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            Cursor = Cursors.WaitCursor;
            pbImport.Value = 0;
            pbImport.Visible = true;    //Progress bar tracks the file read position
            try { ImportShipTracks(); }   //Reads m_fileName with the column settings and fills m_ships
            catch (Exception ex)
            {
                // Ships added or cleared before the exception stay as they are, and the dialog
                // stays open so the settings can be changed.
                Cursor = Cursors.Default;
                DialogService.Show("Error: " + ex.Message);
                this.DialogResult = DialogResult.None;
            }
            finally { pbImport.Visible = false; Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Returns the catalog's group for a known code. An unknown positive code, such as 999,
        /// comes back as "999". Zero or a negative code gives "Not Available" unless the catalog
        /// has an entry for it.
        /// </summary>
        static string ConvertVesselType(int VesselID)
        {
            if (EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.Default.TryGet(VesselID, out var entry))
                return entry.Group;
            return VesselID > 0 ? VesselID.ToString() : "Not Available";
        }

        /// <summary>
        /// Parses the base date and time shift, optionally clears all ships, and skips the header
        /// lines. For each row, it finds or creates the ship by MMSI, overwrites its particulars
        /// from the row, and, unless only ship information is imported, appends a track point to
        /// the ship's last track. Afterwards it sorts points and tracks and spreads out equal
        /// times.
        /// </summary>
        void ImportShipTracks()
        {
            string dateFmt = txtDateFmt.Text.Trim();
            EVRALIX.EFDC.ShipInfo ship = null;
            EVRALIX.Data.InputDataModels.Propwash.ShipTrack track;
            DateTime time, basedate;
            string strMMSI = "";
            double x, y;
            int status;
            long mmsi = 0;
            float f;
            // An invalid base date stops the import before any ship is touched or the model
            // changes.
            if (!DateTime.TryParse(txtBaseDate.Text, out basedate))
            {
                DialogService.Show("The base date is not valid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
            // The model's base date is set here, before any row is read, so it keeps the new value
            // even if reading fails later.
            m_model.JsonInputData.RunControl.Timing.BaseDate = basedate;
            double timeshift;
            double.TryParse(txtTimeShift.Text, out timeshift);
            // Moving the base date earlier adds the shift to every t. For example, a point 36
            // hours after the base date with a shift of 3 gets t = 39 / 24 = 1.625 days. A shift
            // that fails to parse counts as 0.
            basedate = basedate.AddHours(-timeshift);
            bool newTrack = false;

            m_model.PropWash.Enabled = true;
            //No Time/X/Y columns specified: only ship information (MMSI, name...) is imported, no track points (OK_Click warns about this case)
            bool shipInfoOnly = colTime == 0 || colX == 0 || colY == 0;
            bool clearTracks = chkClearTrack.Checked && !shipInfoOnly;  //Clearing tracks is skipped for ship information only imports
            StreamReader reader = new StreamReader(m_fileName);   //Opened before clearing, so a file that cannot be opened leaves the ships as they were
            if (clearTracks)
            {
                foreach (var gc in m_ships)
                {
                    gc.Tracks.Clear();
                }
                // After this clear, every MMSI in the file gets a new ShipInfo.
                m_ships.Clear();
            }
            bool[] shipCleared = null;
            if (m_ships != null)
                shipCleared = new bool[m_ships.Count];
            string content = "";
            int rows = 0;
            int pbPercent = -1;
            HashSet<long> mmsiSet = new HashSet<long>();    //MMSIs seen while reading, used for the import summary
            ShowImportStatus("Reading " + Path.GetFileName(m_fileName) + "...");   //Shown in the import status label
            using (StreamReader sr = reader)
            {
                //Skip header lines
                for (int rec = 0; rec < skipHeaders; rec++)
                {
                    if (!sr.EndOfStream)
                        sr.ReadLine();
                }
                // Math.Max keeps the divisor at least 1 for an empty file.
                long fileLength = Math.Max(1, sr.BaseStream.Length);    //File length in bytes, used to estimate how much has been read
                while (!sr.EndOfStream)
                {
                    content = sr.ReadLine();
                    rows++;
                    //Progress bar based on the read position of the file
                    int pbPercentNow = (int)(100 * sr.BaseStream.Position / fileLength);
                    if (pbPercentNow != pbPercent)
                    {
                        pbPercent = pbPercentNow;
                        pbImport.Value = Math.Min(100, pbPercentNow);
                        ShowImportStatus($"Reading tracks: {rows:N0} rows, {mmsiSet.Count} ships ({pbPercentNow}%)");
                    }

                    string[] splitLine = content.Split(delimiters);
                    int Count = splitLine.Length;
                    // colMMSI is non-zero here, because btnOK_Click checks it. Rows too short for
                    // the MMSI column, or whose MMSI is empty or not an integer after removing
                    // quotes, are skipped entirely.
                    if (colMMSI <= Count)
                    {
                        strMMSI = splitLine[colMMSI - 1].Replace(@"""", "");
                        if (!string.IsNullOrEmpty(strMMSI) && long.TryParse(strMMSI, out mmsi))
                        {
                            mmsiSet.Add(mmsi);
                            ship = null;
                            //Find Ship based on MMSI - if ship does not exist, add it to the list
                            int shipIndex = 0;  //Index of the ship so its tracks are cleared only once per import
                            // Linear search per row; the first ship with a matching mmsi is used.
                            foreach (ShipInfo sh in m_ships)
                            {
                                if (sh.ShipInfoData.mmsi == mmsi)
                                {
                                    if (clearTracks && shipCleared != null && shipIndex < shipCleared.Length && !shipCleared[shipIndex])
                                    {
                                        sh.Tracks.Clear(); shipCleared[shipIndex] = true;
                                    }
                                    ship = sh; break;
                                }
                                shipIndex++;
                            }
                            if (ship == null)
                            {
                                // A new ship starts with only its MMSI; this row and later rows
                                // fill in its particulars.
                                ship = new ShipInfo(m_model) { ShipInfoData = { mmsi = mmsi } };
                                m_ships.Add(ship);
                            }
                            //Track point position data: only imported if the Time/X/Y columns are specified
                            if (shipInfoOnly)
                                track = null;
                            else if (ship.Tracks.Count > 0)
                            {
                                // Points always go to the ship's last track. A new track is made
                                // only when the ship has none, and newTrack adds it to ship.Tracks
                                // after its first point, so the ship's next row finds it as the
                                // last track.
                                track = ship.Tracks[ship.Tracks.Count - 1]; newTrack = false;
                            }
                            else
                            {
                                newTrack = true;
                                track = new EVRALIX.Data.InputDataModels.Propwash.ShipTrack() { track = new List<EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint>() };
                            }   //If no track exists already then add a new one
                            {
                                EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint point = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint();
                                // -999 stays on speed, course, heading, draft and passflag when a
                                // column is unused or its value does not parse. This import never
                                // sets passflag.
                                point.s = -999;    //speed
                                point.c = -999;    //course
                                point.h = -999;    //heading
                                point.d = -999;    //draft
                                point.p = -999;    //passflag
                                //Ship information
                                if (colIMO > 0 && colIMO <= Count)
                                {
                                    // Each row overwrites the IMO, name, call sign and USCG
                                    // values, even with an empty field, so the ship's last row
                                    // wins.
                                    ship.ShipInfoData.IMO = EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.NormalizeImo(splitLine[colIMO - 1]);
                                }
                                if (colName > 0 && colName <= Count)
                                {
                                    ship.ShipInfoData.name = splitLine[colName - 1];
                                }
                                if (colType > 0 && colType <= Count)
                                {
                                    string vt = splitLine[colType - 1].Replace(@"""", "").Trim();   //Numeric code -> category; otherwise a known group name; else keep reported type
                                    if (float.TryParse(vt, out f))
                                    {
                                        // A numeric code replaces the type only while the current
                                        // type counts as coarse, so a detailed type from an
                                        // earlier row is kept. Otherwise, an empty type is filled
                                        // with ConvertVesselType(0).
                                        if (f > 0 && EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.IsCoarseType(ship.ShipInfoData.type))
                                            ship.ShipInfoData.type = ConvertVesselType((int)Math.Round((double)f));
                                        else if (string.IsNullOrEmpty(ship.ShipInfoData.type))
                                            ship.ShipInfoData.type = ConvertVesselType(0);
                                    }
                                    else if (vt.Length > 0 && !EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.IsPlaceholderType(vt))
                                    {
                                        // A text type replaces the current one when the current
                                        // type is coarse or the new one is not. FindGroupName maps
                                        // it to a known group, and unmatched text is kept as
                                        // written.
                                        if (EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.IsCoarseType(ship.ShipInfoData.type)
                                            || !EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.IsCoarseType(vt))
                                            ship.ShipInfoData.type = EVRALIX.Data.InputDataModels.Propwash.VesselTypeCatalog.FindGroupName(vt) ?? vt;
                                    }
                                    else if (string.IsNullOrEmpty(ship.ShipInfoData.type))
                                    {
                                        ship.ShipInfoData.type = ConvertVesselType(0);
                                    }
                                }
                                if (colLength > 0 && colLength <= Count && float.TryParse(splitLine[colLength - 1], out f) && f > 0)    //Non-positive AIS dimensions are reported as unknown
                                {
                                    // Only positive values overwrite, so a later row with 0 keeps
                                    // an earlier positive length; the same holds for beam and hull
                                    // depth.
                                    ship.ShipInfoData.length = f;
                                }
                                if (colWidth > 0 && colWidth <= Count && float.TryParse(splitLine[colWidth - 1], out f) && f > 0)
                                {
                                    ship.ShipInfoData.beam = f;
                                }
                                if (colHullDepth > 0 && colHullDepth <= Count && float.TryParse(splitLine[colHullDepth - 1], out f) && f > 0)
                                {
                                    ship.ShipInfoData.hull_depth = f;
                                }
                                if (colCall > 0 && colCall <= Count)
                                {
                                    ship.ShipInfoData.call_sign = splitLine[colCall - 1];
                                }
                                if (colUSCG > 0 && colUSCG <= Count)
                                {
                                    ship.ShipInfoData.USCG = splitLine[colUSCG - 1];
                                }
                                //Track point position data: skipped for ship information only imports (Time/X/Y columns not specified)
                                if (!shipInfoOnly)
                                {
                                    // colTime, colX and colY are non-zero whenever shipInfoOnly is
                                    // false, so only the upper bound is checked.
                                    if (colTime <= Count)
                                    {
                                        string strTime = splitLine[colTime - 1].Replace(@"""", "");
                                        // The exact format is tried first with the invariant
                                        // culture. When the format is blank or does not match,
                                        // DateTime.TryParse with the current culture is tried.
                                        if ((!string.IsNullOrWhiteSpace(dateFmt) && DateTime.TryParseExact(strTime, dateFmt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out time))
                                            || DateTime.TryParse(strTime, out time))
                                        {
                                            point.UTC = time;
                                            point.t = time.Subtract(basedate).TotalDays;
                                        }
                                    }
                                    // Both X and Y must parse; otherwise x and y are left as the
                                    // point was created.
                                    if (colX <= Count && colY <= Count && double.TryParse(splitLine[colX - 1], out x) && double.TryParse(splitLine[colY - 1], out y))
                                    {
                                        if (coordSys == 1)
                                        {
                                            // With degrees, the raw values are kept in Lng/Lat as
                                            // floats, and x/y receive the projected model
                                            // coordinates.
                                            point.Lng = (float)x;
                                            point.Lat = (float)y;
                                            m_model.GeoToModel(point.Lng, point.Lat, out x, out y);
                                        }
                                        point.x = x;
                                        point.y = y;
                                    }
                                    if (colStatus > 0 && colStatus <= Count && int.TryParse(splitLine[colStatus - 1], out status))
                                    {
                                        point.n = status;
                                    }
                                    if (colSpeed > 0 && colSpeed <= Count && float.TryParse(splitLine[colSpeed - 1], out f))
                                    {
                                        point.s = convSpeed * f;
                                    }
                                    if (colCourse > 0 && colCourse <= Count && float.TryParse(splitLine[colCourse - 1], out f))
                                    {
                                        point.c = f;
                                    }
                                    if (colHeading > 0 && colHeading <= Count && float.TryParse(splitLine[colHeading - 1], out f))
                                    {
                                        point.h = f;
                                    }
                                    if (colDraft > 0 && colDraft <= Count && float.TryParse(splitLine[colDraft - 1], out f))
                                    {
                                        point.d = convDraft * f;
                                    }
                                    if (track.track == null) //To avoid possible null exception
                                        track.track = new List<EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint>();
                                    // The point is added even when its time or position did not
                                    // parse.
                                    track.track.Add(point);
                                    // newTrack is true only for the row that created the track, so
                                    // each track is added to the ship once.
                                    if (newTrack)
                                        ship.Tracks.Add(track);
                                }
                            }
                        }
                    }
                } //EOF
                // The position-based estimate can end short of 100, so the bar is set to full once
                // the read loop ends.
                pbImport.Value = 100;
                ShowImportStatus($"Sorting tracks of {mmsiSet.Count} ships...");    //shown in the import status label
                //Tracks may not be in time order: sort points within each track, then order a ship with
                //multiple tracks by the start time of its earliest one
                foreach (ShipInfo ship1 in m_ships)
                {
                    // Uses ShipTrackPoint's own ordering.
                    foreach (var tr in ship1.Tracks)
                        tr.track.Sort();
                    if (ship1.Tracks.Count > 1)
                    {
                        // Tracks with no points sort last through double.MaxValue. Clear and
                        // AddRange refill the same Tracks list object rather than replacing it.
                        var ordered = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(ship1.Tracks,
                            u => u.track.Count > 0 ? u.track[0].t : double.MaxValue));
                        ship1.Tracks.Clear();
                        ship1.Tracks.AddRange(ordered);
                    }
                }
                //Deal with equal timestamps by interpolation
                UpdateTimeTrackPoint();
                TracksImported = !shipInfoOnly; //A ship-information-only import adds no track points
                ShowImportStatus(shipInfoOnly
                    ? $"Imported ship information from {rows:N0} rows for {mmsiSet.Count} ships (no tracks)."
                    : $"Imported {rows:N0} rows for {mmsiSet.Count} ships.");
            }//File is automatically closed
        }//ImportShipTracks

        //Show import status while reading: sets the status label and refreshes before a potentially long read
        void ShowImportStatus(string text)
        {
            // The import runs on the UI thread inside the click handler, so without these Refresh
            // calls the label and bar would not repaint until the handler returns.
            lblImportStatus.Text = text;
            lblImportStatus.Refresh();
            pbImport.Refresh();
        }

        /// <summary>
        /// Spreads each run of equal times evenly up to the next larger time. For example, with t =
        /// 1.0, 1.0, 1.0, 1.3, the run starts at 0; at i = 2 the step to 1.3 is positive, so points
        /// 1 and 2 become 1.0 + 0.3 / 3 * 1 = 1.1 and 1.0 + 0.3 / 3 * 2 = 1.2. A run at the end of
        /// a track, with no larger time after it, keeps its equal times.
        /// </summary>
        void UpdateTimeTrackPoint()
        {
            foreach (ShipInfo ship1 in m_ships)
            {
                foreach (var track1 in ship1.Tracks)
                {
                    int firstSame = -1;
                    // Tracks with fewer than two points skip the loop.
                    for (int i = 0; i < track1.track.Count - 1; i++)
                    {
                        if (track1.track[i + 1].t - track1.track[i].t == 0 && firstSame == -1)
                        {
                            //Mark the one point with same time and save it
                            firstSame = i;
                        }
                        else if (track1.track[i + 1].t - track1.track[i].t > 0 && firstSame > -1)
                        {
                            //Update all the same time points between FirstSame and i
                            for (int j = firstSame + 1; j < i + 1; j++)
                            {
                                // track1.track[firstSame].t is not changed inside this loop, so
                                // every point in the run is offset from the same start time.
                                track1.track[j].t = track1.track[j].t + (track1.track[i + 1].t - track1.track[firstSame].t) / (i - firstSame + 1) * (j - firstSame);
                            }
                            firstSame = -1;
                        }
                    }
                }
            }
        }
    }
}
