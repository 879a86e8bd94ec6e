/*
 * A dialog that edits ship track points in place, on the ShipInfo objects handed to its
 * constructor. It can compute speed, course or heading from neighbouring points, set a constant in
 * one field, call ShipInfo.Interpolate, or shift every point's time. btnTrackFill_Click decides
 * which ships and points to process from the track-selection and polygon radio buttons, gathers
 * the points into a list and passes it to TrackFill. TrackFill reads the fill-method controls and
 * the three criterion rows, tests each point with PropWashModule.CheckCriteria, writes the chosen
 * field and returns a count that the click handler sums into a message. The polygon options test
 * points against m_polygons, so a polygon file should be loaded through btnPolyFile_Click before
 * they are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Data.InputDataModels.Propwash;

namespace EVRALIX.EE.BcDataSeries {
    /// <summary>
    /// Dialog state is the ship list, the polygon layer and the control values; TrackFill reads the
    /// controls when it runs, so every setting takes effect at the moment Process is clicked.
    /// </summary>
    public class frmFillShipTracks : EVRALIX.Common.frmBase {

        #region Form Variables

        private IContainer components;
        protected EVRALIX.EFDC.Model m_model = null;

        // Lists
        protected List<EFDC.ShipInfo> m_ships = null;
        private ComboBox cbxOperator1;
        private ComboBox cbxCriteria1;
        private TextBox txtCriteria1;
        /// <summary>
        /// Read as bKeepValues in TrackFill: when checked, every matching point is rewritten; when
        /// unchecked, only points whose target field is missing are written.
        /// </summary>
        private CheckBox chkOverwrite_CHS;
        /// <summary>
        /// Passed to ShipInfo.Interpolate as its extrapolation flag; only the interpolate method
        /// uses it.
        /// </summary>
        private CheckBox chkShipExtra;
        private Button btnTrackFill;
        private ComboBox cbxFill;
        private RadioButton rdbShipDefault;
        private RadioButton rdbShipInterp;
        private RadioButton rdbShipHeading;
        private TextBox txtDefault;
        private Label label49;
        private Button btnClose;
        private CheckBox chkProcessAll;
        private GroupBox groupBox2;
        private RadioButton rdbAllTracks;
        private RadioButton rdbInsidePolygon;
        private RadioButton rdbOutsidePolygon;
        private RadioButton rdbSpecificTrack;
        private GroupBox groupBox3;
        private Button btnPolyFile;
        private Label lblPolygonFile;
        private TextBox txtFile;
        private ComboBox cbxShips;
        private NumericUpDown nudTrack;
        private TextBox txtShipTracks;
        private Label label1;
        private Label label50;
        private Label label58;
        private RadioButton rdbDontUsePolygon;
        private RadioButton rdbShipSpeed;
        private RadioButton rdbSpecificShip;
        private TextBox txtFindShipByName;
        private Button btnSearchShip;
        private Label label2;
        private RadioButton rdbShipCourse;
        private Label label3;
        private TextBox txtCriteria2;
        private ComboBox cbxCriteria2;
        private ComboBox cbxOperator2;
        private Label label4;
        private ToolTip toolTip1;
        private CheckBox chkUseExistingCourse;
        private TextBox txtCriteria3;
        private ComboBox cbxCriteria3;
        private ComboBox cbxOperator3;
        private Label label5;
        private Label label6;
        private ComboBox cbxVesselType;
        private Button btnModifyTracks;
        private GroupBox groupBox1;
        private Label label7;
        /// <summary>
        /// Polygons used by the inside and outside selections. btnPolyFile_Click replaces this
        /// layer, and only its Polyline3D objects are tested.
        /// </summary>
        private OverlayLayer m_polygons = new OverlayLayer();

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls only; the ship list that the other handlers work on comes from the
        /// two-argument constructor.
        /// </summary>
        public frmFillShipTracks() {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps references to the caller's model and ship list, so the edits TrackFill makes to
        /// track points reach the caller's ShipInfo objects.
        /// </summary>
        public frmFillShipTracks(EFDC.Model model, List<EFDC.ShipInfo> ships) {
            InitializeComponent();

            m_model = model;
            m_ships = ships;

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            // Index 0 is "No Criteria" in each criterion list, so each row starts with a defined
            // selection. The operator combos are not set here and keep SelectedIndex -1 until the
            // user picks one, and TrackFill passes that value to CheckCriteria unchanged.
            cbxCriteria1.SelectedIndex = 0;
            cbxCriteria2.SelectedIndex = 0;
            cbxCriteria3.SelectedIndex = 0;
        }

        #endregion

        #region Form events

        /// <summary>
        /// Brings the enabled state of the polygon, track and criterion controls into line with the
        /// designer defaults (All Ship Tracks, Don't use Polygon, Compute Speed), and fills the
        /// vessel type list before the user can press Process.
        /// </summary>
        private void frmProcessPropWashTracks_Load(object sender, EventArgs e) {
            EnableControlForPolygon();
            EnableControlForTracks();

            BindVesselType();

            EnableSearchFrame();
        }

        /// <summary>
        ///     Update the shiptrack points if operation is successful
        /// </summary>
        /// <param name="m_ship">Ship track</param>
        /// <param name="TrackPoints">Null if all</param>
        /// <returns>The number of total points updated</returns>
        private int TrackFill(EFDC.ShipInfo m_ship, List<ShipTrackPoint> TrackPoints = null) {
            // With a null ship nothing is touched and 0 is returned. The count is reset inside
            // each method branch and counts points written, not points tested.
            int updateTotal = 0;
            if (m_ship == null)
            {
                return updateTotal;
            }

            // Unchecked means "fill missing only". A missing value is NaN or -999; for the
            // computed course and heading, a value above 360 also counts as missing.
            bool bKeepValues = chkOverwrite_CHS.Checked;
            // The criterion and operator combos are read by index, and those indexes go straight
            // to CheckCriteria. In the criterion lists, 0 is No Criteria and 7 is Course.
            int iCriteria1 = cbxCriteria1.SelectedIndex;
            int iCriteria2 = cbxCriteria2.SelectedIndex;
            int iCriteria3 = cbxCriteria3.SelectedIndex;
            int iOperator1 = cbxOperator1.SelectedIndex;
            int iOperator2 = cbxOperator2.SelectedIndex;
            int iOperator3 = cbxOperator3.SelectedIndex;
            float fCriteria1 = 0, fCriteria2 = 0, fCriteria3 = 0;
            // TryParse leaves 0 when the text is not a number, so a blank criterion box compares
            // against 0.
            float.TryParse(txtCriteria1.Text, out fCriteria1);
            float.TryParse(txtCriteria2.Text, out fCriteria2);
            float.TryParse(txtCriteria3.Text, out fCriteria3);

            // Each point overwrites bCond2 and bCond3, so these starting values only matter before
            // the first point is tested.
            bool bCond2 = true, bCond3 = true;

            // The method radio buttons all sit directly on the form, so only one is checked at a
            // time. The branches below are therefore exclusive even though this one is a separate
            // if.
            if (rdbShipHeading.Checked)
            {
                ShipTrackPoint prev;
                updateTotal = 0;
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    ShipTrackPoint prevTrack = null;
                    // A direction needs two points, so tracks with fewer than two points are
                    // skipped and stay unchanged.
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            ShipTrackPoint pt = track.track[i];
                            bool shouldupd = false;
                            // A null list means every point of the ship. Otherwise each point is
                            // looked up in the list with a linear List.Contains.
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                            {
                                // prevTrack is the previous point that passed the selection test,
                                // not necessarily the adjacent point. It is null for the first
                                // selected point of each track, and difference criteria are
                                // evaluated against it.
                                bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria1, fCriteria1, iOperator1);
                                bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria2, fCriteria2, iOperator2);
                                bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria3, fCriteria3, iOperator3);
                                if (bFirstCond && bCond2 && bCond3)
                                {
                                    // With "Use Course Data" the heading is copied from the
                                    // point's course rather than computed. Overwrite copies it for
                                    // every matching point; otherwise it is copied only where the
                                    // heading is missing.
                                    if (chkUseExistingCourse.Checked)
                                    {
                                        if (bKeepValues)
                                        {
                                            shouldupd = true;
                                            pt.h = pt.c;
                                        }
                                        else if (Double.IsNaN(pt.h) || pt.h == -999.0 || pt.h > 360)
                                        {
                                            shouldupd = true;
                                            pt.h = pt.c;
                                        }
                                    }
                                    else if ((Double.IsNaN(pt.h) || pt.h == -999.0 || pt.h > 360) || bKeepValues)
                                    {
                                        // The direction runs from this point to the next one. The
                                        // last point has no successor, so it uses the segment from
                                        // the previous point to itself, and its value matches the
                                        // segment before it.
                                        double y = 0, x = 0;
                                        if (i == track.track.Count - 1)
                                        {
                                            prev = track.track[i - 1];
                                            x = pt.x - prev.x;
                                            y = pt.y - prev.y;
                                        }
                                        else
                                        {
                                            prev = track.track[i + 1];
                                            x = prev.x - pt.x;
                                            y = prev.y - pt.y;
                                        }
                                        // Turns the math angle (counter-clockwise from +x) into a
                                        // compass bearing (clockwise from +y). For dx=0, dy=1:
                                        // atan2 = 90, so h = 0. For dx=1, dy=0: h = 90. For dx=-1,
                                        // dy=0: atan2 = 180, so h = -90, which the next step lifts
                                        // to 270. Coincident points give atan2(0,0) = 0, so h =
                                        // 90.
                                        pt.h = 90f - (float)(Math.Atan2(y, x) * 180.0 / Math.PI);
                                        // atan2 lies in (-180, 180], so 90 minus it lies in [-90,
                                        // 270); adding 360 to negative values keeps the result in
                                        // [0, 360).
                                        if (pt.h < 0)
                                        {
                                            pt.h = pt.h + 360;
                                        }

                                        shouldupd = true;
                                    }

                                    if (shouldupd)
                                    {
                                        updateTotal++;
                                    }
                                }
                                prevTrack = pt;
                            }
                        }
                    }
                }
            }
            // The course branch uses the same bearing formula and neighbour choice as the heading
            // branch, but writes c and has no copy-from-other-field option.
            if (rdbShipCourse.Checked)
            {
                ShipTrackPoint prev;
                updateTotal = 0;
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    ShipTrackPoint prevTrack = null;
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            ShipTrackPoint pt = track.track[i];
                            bool shouldupd = false;
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                            {
                                bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria1, fCriteria1, iOperator1);
                                bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria2, fCriteria2, iOperator2);
                                bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria3, fCriteria3, iOperator3);
                                if (bFirstCond && bCond2 && bCond3)
                                {
                                    // As in the heading branch, a course above 360 counts as
                                    // missing, along with NaN and -999.
                                    if ((Double.IsNaN(pt.c) || pt.c == -999.0 || pt.c > 360) || bKeepValues)
                                    {
                                        double y = 0, x = 0;
                                        if (i == track.track.Count - 1)
                                        {
                                            prev = track.track[i - 1];
                                            x = pt.x - prev.x;
                                            y = pt.y - prev.y;
                                        }
                                        else
                                        {
                                            prev = track.track[i + 1];
                                            x = prev.x - pt.x;
                                            y = prev.y - pt.y;
                                        }
                                        // Example: a next point 10 east and 10 north gives atan2 =
                                        // 45, so c = 45. A next point directly south gives atan2 =
                                        // -90, so c = 180.
                                        pt.c = 90f - (float)(Math.Atan2(y, x) * 180.0 / Math.PI);
                                        if (pt.c < 0)
                                        {
                                            pt.c = pt.c + 360;
                                        }

                                        shouldupd = true;
                                    }

                                    if (shouldupd)
                                    {
                                        updateTotal++;
                                    }
                                }
                                prevTrack = pt;
                            }
                        }
                    }
                }
            }
            else if (rdbShipSpeed.Checked)
            {
                // Speed is the straight-line distance to the next point, or from the previous
                // point for the last one, divided by the time between them.
                updateTotal = 0;
                double timediff, xdiff, ydiff, dist;
                int speedcount = 0;
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    ShipTrackPoint prevTrack = null;
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            ShipTrackPoint pt = track.track[i];
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                            {
                                bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria1, fCriteria1, iOperator1);
                                bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria2, fCriteria2, iOperator2);
                                bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prevTrack, iCriteria3, fCriteria3, iOperator3);
                                if (bFirstCond && bCond2 && bCond3)
                                {
                                    // For speed, only NaN and -999 count as missing; no upper
                                    // bound is checked.
                                    if ((Double.IsNaN(pt.s) || pt.s == -999.0) || bKeepValues)
                                    {
                                        bool shouldupd = false;
                                        if ((Double.IsNaN(pt.s) || pt.s == -999.0) || bKeepValues)
                                        {
                                            if (i == track.track.Count - 1)
                                            {
                                                timediff = pt.t - track.track[i - 1].t;
                                                xdiff = pt.x - track.track[i - 1].x;
                                                ydiff = pt.y - track.track[i - 1].y;
                                            }
                                            else
                                            {
                                                timediff = track.track[i + 1].t - pt.t;
                                                xdiff = track.track[i + 1].x - pt.x;
                                                ydiff = track.track[i + 1].y - pt.y;
                                            }
                                            dist = Math.Sqrt(xdiff * xdiff + ydiff * ydiff);
                                            // t is treated as days, consistent with the time
                                            // shift, which divides hours by 24; 86400 * timediff
                                            // is therefore seconds. Example: points 3600 apart in
                                            // x/y with t differing by 1/24 day give 3600 / 3600 =
                                            // 1 per second (m/s when coordinates are metres).
                                            // Equal times make this a double division by zero,
                                            // giving Infinity, or NaN when the points also
                                            // coincide.
                                            pt.s = (float)(dist / (86400.0 * timediff));
                                            if (pt.s > 15)
                                            {
                                                speedcount++;
                                            }

                                            shouldupd = true;
                                        }

                                        if (shouldupd)
                                        {
                                            updateTotal++;
                                        }
                                    }
                                }
                            }
                            // Unlike the heading and course branches, prevTrack here advances on
                            // every point, selected or not, so CheckCriteria sees the true
                            // preceding point.
                            prevTrack = pt;
                        }
                    }
                }
            }
            else if (rdbShipInterp.Checked)
            {
                // Interpolation is delegated to the ship as a whole. The point list and the
                // criteria are not used here, so every track of the ship is processed, and the
                // count is whatever Interpolate returns. The radio button is hidden by its
                // designer settings.
                bool bExtrap = chkShipExtra.Checked;
                updateTotal = m_ship.Interpolate(bExtrap);
            }
            else if (rdbShipDefault.Checked)
            {
                // The value to write is parsed from the Set Value box; text that is not a number
                // writes 0.
                float val = 0;
                float.TryParse(txtDefault.Text, out val);
                // Cases follow the order of the cbxFill items: Speed, Course, Heading, Draft,
                // Output Frequency, Power Factor. With no item chosen the index is -1, no case
                // runs and 0 is returned.
                switch (cbxFill.SelectedIndex)
                {
                    case 0: //Speed
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        // For set value, missing means NaN or -999 for every
                                        // field; unlike the computed angles, course and heading
                                        // above 360 are not treated as missing here.
                                        if ((Double.IsNaN(pt.s) || pt.s == -999.0) || bKeepValues)
                                        {
                                            pt.s = val;
                                            updateTotal++;
                                        }
                                    }
                                }
                                prev = pt;
                            }
                        }
                        break;
                    case 1: //Course
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        if ((Double.IsNaN(pt.c) || pt.c == -999.0) || bKeepValues)
                                        {
                                            pt.c = val;
                                            updateTotal++;
                                        }
                                    }
                                }
                                prev = pt;
                            }
                        }
                        break;
                    case 2: //Heading
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        if ((Double.IsNaN(pt.h) || pt.h == -999.0) || bKeepValues)
                                        {
                                            pt.h = val;
                                            updateTotal++;
                                        }
                                    }
                                }
                                prev = pt;
                            }
                        }
                        break;
                    case 3: //Draft
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        if ((Double.IsNaN(pt.d) || pt.d == -999.0) || bKeepValues)
                                        {
                                            pt.d = val;
                                            updateTotal++;
                                        }
                                    }
                                    // In the draft case prev advances only on selected points,
                                    // whereas the other set-value cases advance it on every point;
                                    // this changes which point difference criteria compare
                                    // against.
                                    prev = pt;
                                }
                            }
                        }
                        break;
                    case 4: //Output frequency
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        if ((Double.IsNaN(pt.o) || pt.o == -999.0) || bKeepValues)
                                        {
                                            pt.o = val;
                                            updateTotal++;
                                        }
                                    }
                                }
                                prev = pt;
                            }
                        }
                        break;
                    case 5: //Power Factor
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            ShipTrackPoint prev = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                ShipTrackPoint pt = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(pt)))
                                {
                                    bool bFirstCond = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria1, fCriteria1, iOperator1);
                                    bCond2 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria2, fCriteria2, iOperator2);
                                    bCond3 = EFDC.PropWashModule.CheckCriteria(pt, prev, iCriteria3, fCriteria3, iOperator3);
                                    if (bFirstCond && bCond2 && bCond3)
                                    {
                                        if ((Double.IsNaN(pt.p) || pt.p == -999.0) || bKeepValues)
                                        {
                                            // When any criterion row is Course (index 7), the
                                            // value goes to the previous point in the track
                                            // instead of the tested one, while the missing-value
                                            // test above still looks at the tested point. On the
                                            // first point (i = 0) it is written to the point
                                            // itself.
                                            if (i > 0 && (iCriteria1 == 7 || iCriteria2 == 7 || iCriteria3 == 7))
                                            {
                                                track.track[i - 1].p = val;
                                            }
                                            else
                                            {
                                                pt.p = val;
                                            }
                                            updateTotal++;
                                        }
                                    }
                                }
                                prev = pt;
                            }
                        }
                        break;
                }
            }

            return updateTotal;
        }

        /// <summary>
        /// Binding Vessel Type
        /// </summary>
        private void BindVesselType()
        {
            // "All" is always first, followed by each distinct ShipInfoData.type in the order
            // first met. Matching is exact and case-sensitive, so types differing only in case
            // appear separately.
            List<string> vesseltypes = new List<string>();
            vesseltypes.Add("All");
            foreach (EFDC.ShipInfo info in m_ships)
            {
                if (!vesseltypes.Contains(info.ShipInfoData.type))
                {
                    vesseltypes.Add(info.ShipInfoData.type);
                }
            }

            BindingSource src = new BindingSource();
            src.DataSource = vesseltypes;

            // Rebinding replaces any list cleared by the specific ship or track handlers, which
            // set DataSource to null.
            cbxVesselType.DataSource = src;
        }

        private void btnTrackFill_Click(object sender, EventArgs e) {
            int totaltracks = 0;
            int iTotalPointsUpdated = 0;
            int count = 0;
            // The vessel type filter applies only to the All Ship Tracks paths; the specific ship
            // and track paths ignore it.
            string vtype = cbxVesselType.Text.Trim();

            //Just None
            if (rdbAllTracks.Checked && rdbInsidePolygon.Checked == false && rdbOutsidePolygon.Checked == false)
            {
                foreach (EFDC.ShipInfo info in m_ships)
                {
                    if(vtype == "All" || (vtype != "All" && info.ShipInfoData.type == vtype))
                    {
                        count = TrackFill(info);
                        totaltracks += info.Tracks.Count;
                        iTotalPointsUpdated += count;
                    }
                }

                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            //polygonal options
            #region polygonal options
            else if (rdbInsidePolygon.Checked)
            {
                if (rdbAllTracks.Checked)
                {
                    foreach (EFDC.ShipInfo info in m_ships)
                    {
                        if (vtype == "All" || (vtype != "All" && info.ShipInfoData.type == vtype))
                        {
                            List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                            foreach (ShipTrack track in info.Tracks)
                            {
                                int trackcount = track.track.Count;
                                for (int i = 0; i < trackcount; i++)
                                {
                                    // The break after a hit stops at the first containing polygon,
                                    // so a point inside overlapping polygons is added once. The z
                                    // of 0 is a placeholder for a 2D test.
                                    foreach (object obj in m_polygons.Objects)
                                    {
                                        if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                        {
                                            EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                            if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                            {
                                                points.Add(track.track[i]);

                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            count = TrackFill(info, points);
                            totaltracks += info.Tracks.Count;
                            iTotalPointsUpdated += count;
                        }
                    }

                    EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                else if (rdbSpecificShip.Checked)
                {
                    // cbxShips is bound to m_ships in the same order, so its SelectedIndex indexes
                    // m_ships directly.
                    EFDC.ShipInfo shipinfo = m_ships[cbxShips.SelectedIndex];
                    List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                    foreach (ShipTrack track in shipinfo.Tracks)
                    {
                        int trackcount = track.track.Count;
                        for (int i = 0; i < trackcount; i++)
                        {
                            foreach (object obj in m_polygons.Objects)
                            {
                                if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                {
                                    EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                    if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                    {
                                        points.Add(track.track[i]);

                                        break;
                                    }
                                }
                            }
                        }
                    }

                    count = TrackFill(shipinfo, points);
                    totaltracks += shipinfo.Tracks.Count;
                    iTotalPointsUpdated += count;

                    EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                else if (rdbSpecificTrack.Checked)
                {
                    // The track spinner is 1-based; subtracting 1 gives the list index. A result
                    // below 0 (spinner at 0, as when a ship has no tracks) skips processing and
                    // shows no message.
                    int shipTrack = (Int32)nudTrack.Value - 1;
                    List<ShipTrackPoint> selectedpoints = new List<ShipTrackPoint>();
                    EFDC.ShipInfo info = m_ships[cbxShips.SelectedIndex];
                    if (shipTrack >= 0)
                    {
                        foreach (ShipTrackPoint pts in info.Tracks[shipTrack].track)
                        {
                            selectedpoints.Add(pts);
                        }
                        // Every ship is scanned, but only points from the chosen track survive the
                        // Contains test, so only the chosen ship gets a non-empty list. The other
                        // ships get empty lists, which match no point in the compute and set-value
                        // branches of TrackFill.
                        foreach (EFDC.ShipInfo info1 in m_ships)
                        {
                            List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                            foreach (ShipTrack track in info1.Tracks)
                            {
                                int trackcount = track.track.Count;
                                for (int i = 0; i < trackcount; i++)
                                {
                                    foreach (object obj in m_polygons.Objects)
                                    {
                                        if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                        {
                                            EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                            if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                            {
                                                if (selectedpoints.Contains(track.track[i]))
                                                {
                                                    points.Add(track.track[i]);

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            count = TrackFill(info1, points);
                            totaltracks += info1.Tracks.Count;
                            iTotalPointsUpdated += count;
                        }

                        EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points", iTotalPointsUpdated), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                }
            }
            else if (rdbOutsidePolygon.Checked)
            {
                // Outside polygon: a point is kept only if no loaded polygon contains it. With no
                // Polyline3D in the layer, every point is kept.
                if (rdbAllTracks.Checked)
                {
                    foreach (EFDC.ShipInfo info in m_ships)
                    {
                        if (vtype == "All" || (vtype != "All" && info.ShipInfoData.type == vtype))
                        {
                            List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                            foreach (ShipTrack track in info.Tracks)
                            {
                                int trackcount = track.track.Count;
                                for (int i = 0; i < trackcount; i++)
                                {
                                    // bAllGood starts true and is cleared by the first polygon
                                    // containing the point; the break skips the rest.
                                    bool bAllGood = true;
                                    foreach (object obj in m_polygons.Objects)
                                    {
                                        if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                        {
                                            EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                            if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                            {
                                                bAllGood = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (bAllGood)
                                    {
                                        points.Add(track.track[i]);
                                    }
                                }
                            }

                            count = TrackFill(info, points);
                            totaltracks += info.Tracks.Count;
                            iTotalPointsUpdated += count;
                        }
                    }

                    EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                else if (rdbSpecificShip.Checked)
                {
                    EFDC.ShipInfo shipinfo = m_ships[cbxShips.SelectedIndex];
                    List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                    foreach (ShipTrack track in shipinfo.Tracks)
                    {
                        int trackcount = track.track.Count;
                        for (int i = 0; i < trackcount; i++)
                        {
                            bool bAllGood = true;
                            foreach (object obj in m_polygons.Objects)
                            {
                                if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                {
                                    EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                    if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                    {
                                        bAllGood = false;
                                        break;
                                    }
                                }
                            }
                            if (bAllGood)
                            {
                                points.Add(track.track[i]);
                            }
                        }
                    }

                    count = TrackFill(shipinfo, points);
                    totaltracks += shipinfo.Tracks.Count;
                    iTotalPointsUpdated += count;

                    EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                else if (rdbSpecificTrack.Checked)
                {
                    int shipTrack = (Int32)nudTrack.Value - 1;
                    List<ShipTrackPoint> selectedpoints = new List<ShipTrackPoint>();
                    EFDC.ShipInfo info = m_ships[cbxShips.SelectedIndex];
                    if (shipTrack >= 0)
                    {
                        foreach (ShipTrackPoint pts in info.Tracks[shipTrack].track)
                        {
                            selectedpoints.Add(pts);
                        }
                        foreach (EFDC.ShipInfo info1 in m_ships)
                        {
                            List<ShipTrackPoint> points = new List<ShipTrackPoint>();
                            foreach (ShipTrack track in info1.Tracks)
                            {
                                int trackcount = track.track.Count;
                                for (int i = 0; i < trackcount; i++)
                                {
                                    bool bAllGood = true;
                                    foreach (object obj in m_polygons.Objects)
                                    {
                                        if (obj is EVRALIX.Common.Geometry.Polyline3D)
                                        {
                                            EVRALIX.Common.Geometry.Polyline3D pl = (EVRALIX.Common.Geometry.Polyline3D)obj;
                                            if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), pl.Points))
                                            {
                                                bAllGood = false;
                                                break;
                                            }
                                        }
                                    }
                                    // Points must pass both tests, outside every polygon and part
                                    // of the chosen track, to be passed to TrackFill.
                                    if (bAllGood)
                                    {
                                        if (selectedpoints.Contains(track.track[i]))
                                        {
                                            points.Add(track.track[i]);
                                        }
                                    }
                                }
                            }

                            count = TrackFill(info1, points);
                            iTotalPointsUpdated += count;
                        }

                        EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points", iTotalPointsUpdated), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                }
            }
            #endregion

            //non-polygonal options
            #region non-polygonal options
            if (rdbSpecificTrack.Checked && rdbInsidePolygon.Checked == false && rdbOutsidePolygon.Checked == false)
            {
                // The specific track path passes only the points of the chosen track, so other
                // tracks of the same ship are untouched.
                int shipTrack = (Int32)nudTrack.Value - 1;
                List<ShipTrackPoint> selectedpoints = new List<ShipTrackPoint>();
                EFDC.ShipInfo info = m_ships[cbxShips.SelectedIndex];
                if (shipTrack >= 0)
                {
                    foreach (ShipTrackPoint pts in info.Tracks[shipTrack].track)
                    {
                        selectedpoints.Add(pts);
                    }
                    count = TrackFill(info, selectedpoints);
                    iTotalPointsUpdated += count;

                    EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points", iTotalPointsUpdated), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            // The specific ship path passes a null list, so every point of that ship is eligible.
            if (rdbSpecificShip.Checked && rdbInsidePolygon.Checked == false && rdbOutsidePolygon.Checked == false)
            {
                EFDC.ShipInfo info = m_ships[cbxShips.SelectedIndex];

                count = TrackFill(info);
                totaltracks += info.Tracks.Count;
                iTotalPointsUpdated += count;

                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Complete ship track interpolation for {0} points in {1} tracks", iTotalPointsUpdated, totaltracks), "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            #endregion
        }
        /// <summary>
        /// A new layer replaces the old one, so polygons from a previously loaded file do not
        /// linger. Cancelling the dialog keeps the current layer.
        /// </summary>
        private void btnPolyFile_Click(object sender, EventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Open Polygon File";
            dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
            dlg.FilterIndex = 1;
            dlg.Multiselect = true;
            dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                m_polygons = new OverlayLayer();
                m_polygons.ReadFromFile(dlg.FileName, true);
                txtFile.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Criteria apply to set value, speed, heading and course. For interpolation they are
        /// disabled, since that branch of TrackFill does not read them.
        /// </summary>
        private void EnableSearchFrame() {
            cbxCriteria1.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            cbxOperator1.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            txtCriteria1.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            cbxCriteria2.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            cbxOperator2.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            txtCriteria2.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            cbxCriteria3.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            cbxOperator3.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
            txtCriteria3.Enabled = rdbShipDefault.Checked || rdbShipSpeed.Checked || rdbShipHeading.Checked || rdbShipCourse.Checked;
        }

        /// <summary>
        /// Shared CheckedChanged handler for all five fill-method buttons. It fires for both the
        /// button being unchecked and the one being checked, and each call recomputes every control
        /// from the current states, so the end result is the same either way.
        /// </summary>
        private void rdbShipInterp_CheckedChanged(object sender, EventArgs e) {
            // Interpolation does not read the overwrite flag, so the checkbox is disabled while it
            // is chosen.
            chkOverwrite_CHS.Enabled = !rdbShipInterp.Checked;

            chkShipExtra.Enabled = rdbShipInterp.Checked;
            txtDefault.Enabled = rdbShipDefault.Checked;
            cbxFill.Enabled = rdbShipDefault.Checked;
            EnableSearchFrame();
            // Copying course into heading only exists in the heading branch, so the checkbox is
            // shown only there.
            chkUseExistingCourse.Visible = rdbShipHeading.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void rdbInsidePolygon_CheckedChanged(object sender, EventArgs e) {
            EnableControlForPolygon();
        }

        private void rdbOutsidePolygon_CheckedChanged(object sender, EventArgs e) {
            EnableControlForPolygon();
        }

        /// <summary>
        /// Binding cbxShips straight to m_ships keeps its indexes equal to m_ships indexes, which
        /// the Process handler relies on. The spinner range becomes 1 to the first ship's track
        /// count. If that ship has no tracks, Maximum is 0 and Minimum is not raised, which leaves
        /// the spinner at 0, a value Process ignores.
        /// </summary>
        private void rdbSpecificTrack_CheckedChanged(object sender, EventArgs e) {
            EnableControlForTracks();
            if (rdbSpecificTrack.Checked && m_ships.Count > 0)
            {
                cbxVesselType.DataSource = null;
                cbxShips.DataSource = new BindingSource(m_ships, null);
                cbxShips.SelectedIndex = 0;
                txtShipTracks.Text = m_ships[0].Tracks.Count.ToString();
                nudTrack.Maximum = m_ships[0].Tracks.Count;
                if (m_ships[0].Tracks.Count > 0)
                {
                    nudTrack.Minimum = 1;
                }
            }
        }

        /// <summary>
        /// Runs its update only when the combo has focus, i.e. a user selection. Index changes made
        /// in code, such as the handlers selecting index 0 or SearchByName, leave the track count
        /// and spinner range as they were.
        /// </summary>
        private void cbxShips_SelectedIndexChanged(object sender, EventArgs e) {
            int index = 0;
            if (cbxShips.Focused)
            {
                index = cbxShips.SelectedIndex;
                txtShipTracks.Text = m_ships[index].Tracks.Count.ToString();
                // Setting Maximum below the current Minimum pulls Minimum down with it
                // (NumericUpDown behaviour). Minimum and Value are raised back to 1 only when the
                // ship has tracks.
                nudTrack.Maximum = m_ships[index].Tracks.Count;

                if (m_ships[index].Tracks.Count > 0)
                {
                    nudTrack.Minimum = 1;
                    nudTrack.Value = 1;
                }
            }
        }

        /// <summary>
        /// Fires on both check and uncheck. Rebinding restores the vessel type list that the
        /// specific ship and track handlers clear.
        /// </summary>
        private void rdbAllTracks_CheckedChanged(object sender, EventArgs e) {
            BindVesselType(); 
            EnableControlForTracks();
        }

        /// <summary>
        /// Choosing Specific Ship unchecks All or Specific Track, and that button's handler calls
        /// this method, so the controls also update for Specific Ship.
        /// </summary>
        private void EnableControlForTracks() {
            nudTrack.Enabled = rdbSpecificTrack.Checked;
            cbxShips.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            txtFindShipByName.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            btnSearchShip.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            cbxVesselType.Enabled = rdbAllTracks.Checked;
        }

        /// <summary>
        /// The file box and browse button are enabled only while an inside or outside option is
        /// chosen.
        /// </summary>
        private void EnableControlForPolygon() {
            txtFile.Enabled = rdbInsidePolygon.Checked || rdbOutsidePolygon.Checked;
            btnPolyFile.Enabled = rdbInsidePolygon.Checked || rdbOutsidePolygon.Checked;
            if (rdbDontUsePolygon.Checked)
            {
                txtFile.Enabled = false;
                btnPolyFile.Enabled = false;
            }
        }

        private void rdbDontUsePolygon_CheckedChanged(object sender, EventArgs e) {
            EnableControlForPolygon();
        }

        /// <summary>
        /// Specific Ship uses no track number, so the spinner text and track count are blanked. The
        /// ship list is bound in the same order as m_ships, as in the specific track handler.
        /// </summary>
        private void rdbSpecificShip_CheckedChanged(object sender, EventArgs e) {
            if (rdbSpecificShip.Checked && m_ships.Count > 0)
            {
                cbxVesselType.DataSource = null;
                cbxShips.DataSource = new BindingSource(m_ships, null);
                cbxShips.SelectedIndex = 0;
                nudTrack.Text = "";
                txtShipTracks.Text = "";
                cbxVesselType.Enabled = rdbAllTracks.Checked;
            }
        }

        /// <summary>
        /// Case-insensitive substring match on each ship's ToString. When several ships match, the
        /// last one wins. Example: ships "Alpha", "Beta", "Alphabet" and search "alpha" select
        /// index 2. Empty text, or no match, leaves the selection unchanged. The search controls
        /// are hidden by their designer settings.
        /// </summary>
        private void SearchByName(string search) {
            int foundindex = 0;
            string findName = search.ToLower();
            if (!String.IsNullOrEmpty(findName))
            {
                int count = 0;
                int limit = m_ships.Count;
                for (int i = 0; i < limit; i++)
                {
                    if (m_ships[i].ToString().ToLower().Contains(findName))
                    {
                        count++;
                        foundindex = i;
                    }
                }
                if (count > 0)
                {
                    cbxShips.SelectedIndex = foundindex;
                }
            }  
        }

        private void btnSearchShip_Click(object sender, EventArgs e) {
            SearchByName(txtFindShipByName.Text);
        }

        /// <summary>
        /// Enter in the search box runs the same search as the button.
        /// </summary>
        private void txtFindShipByName_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter)
            {
                SearchByName(txtFindShipByName.Text);
            }
        }

        /// <summary>
        /// Passes the prompt and default through the static GenOpts fields that frmOptionView
        /// reads. After OK, the edited text is read back from GenOpts.Def[0].
        /// </summary>
        private void btnModifyTracks_Click(object sender, EventArgs e) {
            EVRALIX.EE_General.GenOpts.Caption = "Shift Time";
            EVRALIX.EE_General.GenOpts.nOpts = 1;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Shift Time (hours):";
            EVRALIX.EE_General.GenOpts.Def[0] = "0";

            EVRALIX.frmOptionView frmOpt = new EVRALIX.frmOptionView(null, false);
            frmOpt.DataGridNoHeader = true;
            Common.Utilities.SetControlCenter(this, frmOpt);

            float timeshift = 0;
            if (frmOpt.ShowDialog(this) == DialogResult.OK)
            {
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out timeshift);
                // Zero or unparsable input leaves every time unchanged and shows no message.
                if (timeshift != 0)
                {
                    // Hours become days, the unit of t. Example: 6 hours gives 0.25, added to
                    // every point. The shift applies to all ships and tracks regardless of the
                    // selection options on the form.
                    timeshift = timeshift / 24f;
                    foreach (var ship in m_ships)
                    {
                        foreach (var shiptrack in ship.Tracks)
                        {
                            for (int i = 0; i < shiptrack.track.Count; i++)
                            {
                                shiptrack.track[i].t += timeshift;
                            }
                        }
                    }
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Modify all ship tracks successfully.", "Modify Ship Track Data", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes the components container, which holds the tooltip, before the base form
            // disposes the controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtCriteria3 = new System.Windows.Forms.TextBox();
            this.cbxCriteria3 = new System.Windows.Forms.ComboBox();
            this.cbxOperator3 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCriteria2 = new System.Windows.Forms.TextBox();
            this.txtCriteria1 = new System.Windows.Forms.TextBox();
            this.cbxCriteria2 = new System.Windows.Forms.ComboBox();
            this.cbxOperator2 = new System.Windows.Forms.ComboBox();
            this.cbxCriteria1 = new System.Windows.Forms.ComboBox();
            this.cbxOperator1 = new System.Windows.Forms.ComboBox();
            this.rdbShipSpeed = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbDontUsePolygon = new System.Windows.Forms.RadioButton();
            this.btnPolyFile = new System.Windows.Forms.Button();
            this.lblPolygonFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.rdbInsidePolygon = new System.Windows.Forms.RadioButton();
            this.rdbOutsidePolygon = new System.Windows.Forms.RadioButton();
            this.txtDefault = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtFindShipByName = new System.Windows.Forms.TextBox();
            this.btnSearchShip = new System.Windows.Forms.Button();
            this.cbxVesselType = new System.Windows.Forms.ComboBox();
            this.cbxShips = new System.Windows.Forms.ComboBox();
            this.nudTrack = new System.Windows.Forms.NumericUpDown();
            this.txtShipTracks = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.rdbSpecificShip = new System.Windows.Forms.RadioButton();
            this.rdbSpecificTrack = new System.Windows.Forms.RadioButton();
            this.rdbAllTracks = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.chkProcessAll = new System.Windows.Forms.CheckBox();
            this.cbxFill = new System.Windows.Forms.ComboBox();
            this.chkUseExistingCourse = new System.Windows.Forms.CheckBox();
            this.chkOverwrite_CHS = new System.Windows.Forms.CheckBox();
            this.chkShipExtra = new System.Windows.Forms.CheckBox();
            this.rdbShipDefault = new System.Windows.Forms.RadioButton();
            this.rdbShipInterp = new System.Windows.Forms.RadioButton();
            this.rdbShipCourse = new System.Windows.Forms.RadioButton();
            this.rdbShipHeading = new System.Windows.Forms.RadioButton();
            this.btnTrackFill = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTip1 = new ToolTip(this.components);
            this.btnModifyTracks = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtCriteria3
            // 
            this.txtCriteria3.Enabled = false;
            this.txtCriteria3.Location = new System.Drawing.Point(455, 84);
            this.txtCriteria3.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria3.Name = "txtCriteria3";
            this.txtCriteria3.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria3.TabIndex = 25;
            this.txtCriteria3.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria3, "Units of criteria are based on the type of criteria");
            // 
            // cbxCriteria3
            // 
            this.cbxCriteria3.Enabled = false;
            this.cbxCriteria3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria3.FormattingEnabled = true;
            this.cbxCriteria3.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria3.Location = new System.Drawing.Point(117, 85);
            this.cbxCriteria3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria3.Name = "cbxCriteria3";
            this.cbxCriteria3.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria3.TabIndex = 23;
            // 
            // cbxOperator3
            // 
            this.cbxOperator3.Enabled = false;
            this.cbxOperator3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator3.FormattingEnabled = true;
            this.cbxOperator3.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator3.Location = new System.Drawing.Point(358, 85);
            this.cbxOperator3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator3.Name = "cbxOperator3";
            this.cbxOperator3.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator3.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(68, 85);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 23);
            this.label5.TabIndex = 32;
            this.label5.Text = "And";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Enabled = false;
            this.txtCriteria2.Location = new System.Drawing.Point(455, 53);
            this.txtCriteria2.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria2.TabIndex = 22;
            this.txtCriteria2.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria2, "Units of criteria are based on the type of criteria");
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Enabled = false;
            this.txtCriteria1.Location = new System.Drawing.Point(455, 23);
            this.txtCriteria1.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria1.TabIndex = 19;
            this.txtCriteria1.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria1, "Units of criteria are based on the type of criteria");
            // 
            // cbxCriteria2
            // 
            this.cbxCriteria2.Enabled = false;
            this.cbxCriteria2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria2.FormattingEnabled = true;
            this.cbxCriteria2.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria2.Location = new System.Drawing.Point(117, 54);
            this.cbxCriteria2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria2.Name = "cbxCriteria2";
            this.cbxCriteria2.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria2.TabIndex = 20;
            // 
            // cbxOperator2
            // 
            this.cbxOperator2.Enabled = false;
            this.cbxOperator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator2.FormattingEnabled = true;
            this.cbxOperator2.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator2.Location = new System.Drawing.Point(358, 54);
            this.cbxOperator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator2.Name = "cbxOperator2";
            this.cbxOperator2.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator2.TabIndex = 21;
            // 
            // cbxCriteria1
            // 
            this.cbxCriteria1.Enabled = false;
            this.cbxCriteria1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria1.FormattingEnabled = true;
            this.cbxCriteria1.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria1.Location = new System.Drawing.Point(117, 24);
            this.cbxCriteria1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria1.Name = "cbxCriteria1";
            this.cbxCriteria1.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria1.TabIndex = 20;
            // 
            // cbxOperator1
            // 
            this.cbxOperator1.Enabled = false;
            this.cbxOperator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator1.FormattingEnabled = true;
            this.cbxOperator1.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator1.Location = new System.Drawing.Point(358, 24);
            this.cbxOperator1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator1.Name = "cbxOperator1";
            this.cbxOperator1.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator1.TabIndex = 21;
            // 
            // rdbShipSpeed
            // 
            this.rdbShipSpeed.AutoSize = true;
            this.rdbShipSpeed.Checked = true;
            this.rdbShipSpeed.Location = new System.Drawing.Point(28, 9);
            this.rdbShipSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipSpeed.Name = "rdbShipSpeed";
            this.rdbShipSpeed.Size = new System.Drawing.Size(110, 19);
            this.rdbShipSpeed.TabIndex = 0;
            this.rdbShipSpeed.TabStop = true;
            this.rdbShipSpeed.Text = "Compute Speed";
            this.rdbShipSpeed.UseVisualStyleBackColor = true;
            this.rdbShipSpeed.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbDontUsePolygon);
            this.groupBox3.Controls.Add(this.btnPolyFile);
            this.groupBox3.Controls.Add(this.lblPolygonFile);
            this.groupBox3.Controls.Add(this.txtFile);
            this.groupBox3.Controls.Add(this.rdbInsidePolygon);
            this.groupBox3.Controls.Add(this.rdbOutsidePolygon);
            this.groupBox3.Location = new System.Drawing.Point(15, 255);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(578, 92);
            this.groupBox3.TabIndex = 24;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Select by Polygon";
            // 
            // rdbDontUsePolygon
            // 
            this.rdbDontUsePolygon.AutoSize = true;
            this.rdbDontUsePolygon.Checked = true;
            this.rdbDontUsePolygon.Location = new System.Drawing.Point(18, 27);
            this.rdbDontUsePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbDontUsePolygon.Name = "rdbDontUsePolygon";
            this.rdbDontUsePolygon.Size = new System.Drawing.Size(122, 19);
            this.rdbDontUsePolygon.TabIndex = 33;
            this.rdbDontUsePolygon.TabStop = true;
            this.rdbDontUsePolygon.Text = "Don\'t use Polygon";
            this.rdbDontUsePolygon.UseVisualStyleBackColor = true;
            this.rdbDontUsePolygon.CheckedChanged += new System.EventHandler(this.rdbDontUsePolygon_CheckedChanged);
            // 
            // btnPolyFile
            // 
            this.btnPolyFile.Location = new System.Drawing.Point(528, 53);
            this.btnPolyFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnPolyFile.Name = "btnPolyFile";
            this.btnPolyFile.Size = new System.Drawing.Size(34, 25);
            this.btnPolyFile.TabIndex = 37;
            this.btnPolyFile.Text = "...";
            this.btnPolyFile.UseVisualStyleBackColor = true;
            this.btnPolyFile.Click += new System.EventHandler(this.btnPolyFile_Click);
            // 
            // lblPolygonFile
            // 
            this.lblPolygonFile.Location = new System.Drawing.Point(9, 53);
            this.lblPolygonFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPolygonFile.Name = "lblPolygonFile";
            this.lblPolygonFile.Size = new System.Drawing.Size(79, 23);
            this.lblPolygonFile.TabIndex = 27;
            this.lblPolygonFile.Text = "Polygon File:";
            this.lblPolygonFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(94, 54);
            this.txtFile.Margin = new System.Windows.Forms.Padding(2);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(429, 23);
            this.txtFile.TabIndex = 36;
            // 
            // rdbInsidePolygon
            // 
            this.rdbInsidePolygon.AutoSize = true;
            this.rdbInsidePolygon.Location = new System.Drawing.Point(191, 27);
            this.rdbInsidePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbInsidePolygon.Name = "rdbInsidePolygon";
            this.rdbInsidePolygon.Size = new System.Drawing.Size(139, 19);
            this.rdbInsidePolygon.TabIndex = 34;
            this.rdbInsidePolygon.Text = "Points Inside Polygon";
            this.rdbInsidePolygon.UseVisualStyleBackColor = true;
            this.rdbInsidePolygon.CheckedChanged += new System.EventHandler(this.rdbInsidePolygon_CheckedChanged);
            // 
            // rdbOutsidePolygon
            // 
            this.rdbOutsidePolygon.AutoSize = true;
            this.rdbOutsidePolygon.Location = new System.Drawing.Point(390, 27);
            this.rdbOutsidePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbOutsidePolygon.Name = "rdbOutsidePolygon";
            this.rdbOutsidePolygon.Size = new System.Drawing.Size(149, 19);
            this.rdbOutsidePolygon.TabIndex = 35;
            this.rdbOutsidePolygon.Text = "Points Outside Polygon";
            this.rdbOutsidePolygon.UseVisualStyleBackColor = true;
            this.rdbOutsidePolygon.CheckedChanged += new System.EventHandler(this.rdbOutsidePolygon_CheckedChanged);
            // 
            // txtDefault
            // 
            this.txtDefault.Enabled = false;
            this.txtDefault.Location = new System.Drawing.Point(130, 83);
            this.txtDefault.Margin = new System.Windows.Forms.Padding(2);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.Size = new System.Drawing.Size(125, 23);
            this.txtDefault.TabIndex = 4;
            this.txtDefault.Text = "0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(64, 54);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 23);
            this.label4.TabIndex = 28;
            this.label4.Text = "And";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtFindShipByName);
            this.groupBox2.Controls.Add(this.btnSearchShip);
            this.groupBox2.Controls.Add(this.cbxVesselType);
            this.groupBox2.Controls.Add(this.cbxShips);
            this.groupBox2.Controls.Add(this.nudTrack);
            this.groupBox2.Controls.Add(this.txtShipTracks);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label50);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label58);
            this.groupBox2.Controls.Add(this.rdbSpecificShip);
            this.groupBox2.Controls.Add(this.rdbSpecificTrack);
            this.groupBox2.Controls.Add(this.rdbAllTracks);
            this.groupBox2.Location = new System.Drawing.Point(15, 118);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(578, 129);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select by Ship Tracks";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(343, 92);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(12, 23);
            this.label7.TabIndex = 34;
            this.label7.Text = "/";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFindShipByName
            // 
            this.txtFindShipByName.Location = new System.Drawing.Point(264, 132);
            this.txtFindShipByName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFindShipByName.Name = "txtFindShipByName";
            this.txtFindShipByName.Size = new System.Drawing.Size(160, 23);
            this.txtFindShipByName.TabIndex = 24;
            this.txtFindShipByName.Visible = false;
            this.txtFindShipByName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFindShipByName_KeyDown);
            // 
            // btnSearchShip
            // 
            this.btnSearchShip.Image = global::EVRALIX.EE.Properties.Resources.zoom;
            this.btnSearchShip.Location = new System.Drawing.Point(426, 129);
            this.btnSearchShip.Margin = new System.Windows.Forms.Padding(2);
            this.btnSearchShip.Name = "btnSearchShip";
            this.btnSearchShip.Size = new System.Drawing.Size(28, 25);
            this.btnSearchShip.TabIndex = 23;
            this.btnSearchShip.UseVisualStyleBackColor = true;
            this.btnSearchShip.Visible = false;
            this.btnSearchShip.Click += new System.EventHandler(this.btnSearchShip_Click);
            // 
            // cbxVesselType
            // 
            this.cbxVesselType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVesselType.FormattingEnabled = true;
            this.cbxVesselType.ItemHeight = 15;
            this.cbxVesselType.Location = new System.Drawing.Point(267, 27);
            this.cbxVesselType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxVesselType.Name = "cbxVesselType";
            this.cbxVesselType.Size = new System.Drawing.Size(160, 23);
            this.cbxVesselType.TabIndex = 33;
            // 
            // cbxShips
            // 
            this.cbxShips.FormattingEnabled = true;
            this.cbxShips.Location = new System.Drawing.Point(267, 61);
            this.cbxShips.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxShips.Name = "cbxShips";
            this.cbxShips.Size = new System.Drawing.Size(160, 23);
            this.cbxShips.TabIndex = 30;
            this.cbxShips.SelectedIndexChanged += new System.EventHandler(this.cbxShips_SelectedIndexChanged);
            // 
            // nudTrack
            // 
            this.nudTrack.Location = new System.Drawing.Point(267, 93);
            this.nudTrack.Margin = new System.Windows.Forms.Padding(2);
            this.nudTrack.Name = "nudTrack";
            this.nudTrack.Size = new System.Drawing.Size(71, 23);
            this.nudTrack.TabIndex = 31;
            // 
            // txtShipTracks
            // 
            this.txtShipTracks.Location = new System.Drawing.Point(426, 93);
            this.txtShipTracks.Margin = new System.Windows.Forms.Padding(2);
            this.txtShipTracks.Name = "txtShipTracks";
            this.txtShipTracks.ReadOnly = true;
            this.txtShipTracks.Size = new System.Drawing.Size(76, 23);
            this.txtShipTracks.TabIndex = 32;
            this.txtShipTracks.Text = "0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(217, 61);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 23);
            this.label1.TabIndex = 29;
            this.label1.Text = "Ship:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(135, 27);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(126, 23);
            this.label6.TabIndex = 28;
            this.label6.Text = "Vessel Type:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(215, 92);
            this.label50.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(49, 23);
            this.label50.TabIndex = 30;
            this.label50.Text = "Track:";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(132, 132);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 23);
            this.label2.TabIndex = 28;
            this.label2.Text = "Search Ship Name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(359, 92);
            this.label58.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(62, 23);
            this.label58.TabIndex = 28;
            this.label58.Text = "# Tracks:";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbSpecificShip
            // 
            this.rdbSpecificShip.AutoSize = true;
            this.rdbSpecificShip.Location = new System.Drawing.Point(16, 60);
            this.rdbSpecificShip.Margin = new System.Windows.Forms.Padding(2);
            this.rdbSpecificShip.Name = "rdbSpecificShip";
            this.rdbSpecificShip.Size = new System.Drawing.Size(92, 19);
            this.rdbSpecificShip.TabIndex = 27;
            this.rdbSpecificShip.Text = "Specific Ship";
            this.rdbSpecificShip.UseVisualStyleBackColor = true;
            this.rdbSpecificShip.CheckedChanged += new System.EventHandler(this.rdbSpecificShip_CheckedChanged);
            // 
            // rdbSpecificTrack
            // 
            this.rdbSpecificTrack.AutoSize = true;
            this.rdbSpecificTrack.Location = new System.Drawing.Point(16, 95);
            this.rdbSpecificTrack.Margin = new System.Windows.Forms.Padding(2);
            this.rdbSpecificTrack.Name = "rdbSpecificTrack";
            this.rdbSpecificTrack.Size = new System.Drawing.Size(96, 19);
            this.rdbSpecificTrack.TabIndex = 28;
            this.rdbSpecificTrack.Text = "Specific Track";
            this.rdbSpecificTrack.UseVisualStyleBackColor = true;
            this.rdbSpecificTrack.CheckedChanged += new System.EventHandler(this.rdbSpecificTrack_CheckedChanged);
            // 
            // rdbAllTracks
            // 
            this.rdbAllTracks.AutoSize = true;
            this.rdbAllTracks.Checked = true;
            this.rdbAllTracks.Location = new System.Drawing.Point(16, 28);
            this.rdbAllTracks.Margin = new System.Windows.Forms.Padding(2);
            this.rdbAllTracks.Name = "rdbAllTracks";
            this.rdbAllTracks.Size = new System.Drawing.Size(100, 19);
            this.rdbAllTracks.TabIndex = 26;
            this.rdbAllTracks.TabStop = true;
            this.rdbAllTracks.Text = "All Ship Tracks";
            this.rdbAllTracks.UseVisualStyleBackColor = true;
            this.rdbAllTracks.CheckedChanged += new System.EventHandler(this.rdbAllTracks_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(41, 23);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 23);
            this.label3.TabIndex = 28;
            this.label3.Text = "Select If";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(259, 85);
            this.label49.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(22, 15);
            this.label49.TabIndex = 5;
            this.label49.Text = "for";
            // 
            // chkProcessAll
            // 
            this.chkProcessAll.AutoSize = true;
            this.chkProcessAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkProcessAll.Location = new System.Drawing.Point(481, 1402);
            this.chkProcessAll.Margin = new System.Windows.Forms.Padding(2);
            this.chkProcessAll.Name = "chkProcessAll";
            this.chkProcessAll.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkProcessAll.Size = new System.Drawing.Size(118, 19);
            this.chkProcessAll.TabIndex = 23;
            this.chkProcessAll.Text = "Process All Tracks";
            this.chkProcessAll.UseVisualStyleBackColor = true;
            // 
            // cbxFill
            // 
            this.cbxFill.Enabled = false;
            this.cbxFill.FormattingEnabled = true;
            this.cbxFill.Items.AddRange(new object[] {
            "Speed (m/s)",
            "Course (degrees)",
            "Heading (degrees)",
            "Draft (meters)",
            "Output Frequency (minutes)",
            "Applied Power Factor (fraction)"});
            this.cbxFill.Location = new System.Drawing.Point(288, 83);
            this.cbxFill.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFill.Name = "cbxFill";
            this.cbxFill.Size = new System.Drawing.Size(174, 23);
            this.cbxFill.TabIndex = 5;
            // 
            // chkUseExistingCourse
            // 
            this.chkUseExistingCourse.AutoSize = true;
            this.chkUseExistingCourse.Location = new System.Drawing.Point(288, 58);
            this.chkUseExistingCourse.Margin = new System.Windows.Forms.Padding(2);
            this.chkUseExistingCourse.Name = "chkUseExistingCourse";
            this.chkUseExistingCourse.Size = new System.Drawing.Size(112, 19);
            this.chkUseExistingCourse.TabIndex = 18;
            this.chkUseExistingCourse.Text = "Use Course Data";
            this.chkUseExistingCourse.UseVisualStyleBackColor = true;
            this.chkUseExistingCourse.Visible = false;
            // 
            // chkOverwrite_CHS
            // 
            this.chkOverwrite_CHS.AutoSize = true;
            this.chkOverwrite_CHS.Location = new System.Drawing.Point(142, 489);
            this.chkOverwrite_CHS.Margin = new System.Windows.Forms.Padding(2);
            this.chkOverwrite_CHS.Name = "chkOverwrite_CHS";
            this.chkOverwrite_CHS.Size = new System.Drawing.Size(157, 19);
            this.chkOverwrite_CHS.TabIndex = 39;
            this.chkOverwrite_CHS.Text = "Overwrite Existing Values";
            this.toolTip1.SetToolTip(this.chkOverwrite_CHS, "If not checked, the \"Process\" will only update missing values of the specified parameter.");
            this.chkOverwrite_CHS.UseVisualStyleBackColor = true;
            // 
            // chkShipExtra
            // 
            this.chkShipExtra.AutoSize = true;
            this.chkShipExtra.Checked = true;
            this.chkShipExtra.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShipExtra.Enabled = false;
            this.chkShipExtra.Location = new System.Drawing.Point(288, 9);
            this.chkShipExtra.Margin = new System.Windows.Forms.Padding(2);
            this.chkShipExtra.Name = "chkShipExtra";
            this.chkShipExtra.Size = new System.Drawing.Size(96, 19);
            this.chkShipExtra.TabIndex = 17;
            this.chkShipExtra.Text = "Extrapolation";
            this.chkShipExtra.UseVisualStyleBackColor = true;
            this.chkShipExtra.Visible = false;
            // 
            // rdbShipDefault
            // 
            this.rdbShipDefault.AutoSize = true;
            this.rdbShipDefault.Location = new System.Drawing.Point(28, 83);
            this.rdbShipDefault.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipDefault.Name = "rdbShipDefault";
            this.rdbShipDefault.Size = new System.Drawing.Size(72, 19);
            this.rdbShipDefault.TabIndex = 3;
            this.rdbShipDefault.Text = "Set Value";
            this.rdbShipDefault.UseVisualStyleBackColor = true;
            this.rdbShipDefault.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipInterp
            // 
            this.rdbShipInterp.AutoSize = true;
            this.rdbShipInterp.Location = new System.Drawing.Point(462, 58);
            this.rdbShipInterp.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipInterp.Name = "rdbShipInterp";
            this.rdbShipInterp.Size = new System.Drawing.Size(153, 19);
            this.rdbShipInterp.TabIndex = 0;
            this.rdbShipInterp.Text = "Interpolate Missing Data";
            this.rdbShipInterp.UseVisualStyleBackColor = true;
            this.rdbShipInterp.Visible = false;
            this.rdbShipInterp.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipCourse
            // 
            this.rdbShipCourse.AutoSize = true;
            this.rdbShipCourse.Location = new System.Drawing.Point(28, 33);
            this.rdbShipCourse.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipCourse.Name = "rdbShipCourse";
            this.rdbShipCourse.Size = new System.Drawing.Size(115, 19);
            this.rdbShipCourse.TabIndex = 1;
            this.rdbShipCourse.Text = "Compute Course";
            this.rdbShipCourse.UseVisualStyleBackColor = true;
            this.rdbShipCourse.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipHeading
            // 
            this.rdbShipHeading.AutoSize = true;
            this.rdbShipHeading.Location = new System.Drawing.Point(28, 59);
            this.rdbShipHeading.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipHeading.Name = "rdbShipHeading";
            this.rdbShipHeading.Size = new System.Drawing.Size(123, 19);
            this.rdbShipHeading.TabIndex = 2;
            this.rdbShipHeading.Text = "Compute Heading";
            this.rdbShipHeading.UseVisualStyleBackColor = true;
            this.rdbShipHeading.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // btnTrackFill
            // 
            this.btnTrackFill.Location = new System.Drawing.Point(14, 486);
            this.btnTrackFill.Margin = new System.Windows.Forms.Padding(2);
            this.btnTrackFill.Name = "btnTrackFill";
            this.btnTrackFill.Size = new System.Drawing.Size(110, 25);
            this.btnTrackFill.TabIndex = 38;
            this.btnTrackFill.Text = "Process";
            this.btnTrackFill.UseVisualStyleBackColor = true;
            this.btnTrackFill.Click += new System.EventHandler(this.btnTrackFill_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(514, 486);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(110, 25);
            this.btnClose.TabIndex = 40;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnModifyTracks
            // 
            this.btnModifyTracks.Location = new System.Drawing.Point(514, 6);
            this.btnModifyTracks.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnModifyTracks.Name = "btnModifyTracks";
            this.btnModifyTracks.Size = new System.Drawing.Size(110, 25);
            this.btnModifyTracks.TabIndex = 23;
            this.btnModifyTracks.Text = "Shift Time";
            this.btnModifyTracks.UseVisualStyleBackColor = true;
            this.btnModifyTracks.Click += new System.EventHandler(this.btnModifyTracks_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.txtCriteria3);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.cbxCriteria1);
            this.groupBox1.Controls.Add(this.cbxCriteria3);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbxOperator3);
            this.groupBox1.Controls.Add(this.cbxOperator1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbxOperator2);
            this.groupBox1.Controls.Add(this.cbxCriteria2);
            this.groupBox1.Controls.Add(this.txtCriteria2);
            this.groupBox1.Controls.Add(this.txtCriteria1);
            this.groupBox1.Location = new System.Drawing.Point(13, 113);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(611, 359);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Fill Track Point Values by Selection";
            // 
            // frmFillShipTracks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 522);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnModifyTracks);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnTrackFill);
            this.Controls.Add(this.rdbShipInterp);
            this.Controls.Add(this.rdbShipHeading);
            this.Controls.Add(this.rdbShipCourse);
            this.Controls.Add(this.rdbShipDefault);
            this.Controls.Add(this.chkShipExtra);
            this.Controls.Add(this.chkOverwrite_CHS);
            this.Controls.Add(this.rdbShipSpeed);
            this.Controls.Add(this.chkUseExistingCourse);
            this.Controls.Add(this.cbxFill);
            this.Controls.Add(this.txtDefault);
            this.Controls.Add(this.chkProcessAll);
            this.Controls.Add(this.label49);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.Name = "frmFillShipTracks";
            this.Text = "Fill Missing Data Values for Global Ship Track Points";
            this.Load += new System.EventHandler(this.frmProcessPropWashTracks_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
