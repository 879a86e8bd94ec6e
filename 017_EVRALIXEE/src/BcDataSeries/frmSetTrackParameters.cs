/*
 * Works on the ship list passed to the constructor, editing its track points in place.
 * btnTrackFill_Click first builds the candidate points from the ship or track mode and the
 * optional polygon test. It then calls TrackFill once per ship, and TrackFill applies the checked
 * parameter mode and the three criteria rows and returns how many points it changed. Those counts
 * are summed into a closing message. Three pieces of state tie the handlers together: m_ships,
 * whose order matches cbxShips indices once bound; m_polygons, which the browse button replaces;
 * and the radio groups that the Enable helpers read. btnModifyTracks_Click shifts every point's
 * time and ignores all filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using static EVRALIX.EE_General;
using EVRALIX.Common.Graphics;

namespace EVRALIX.EE.BcDataSeries
{
    /// <summary>
    /// Lets the user select track points (by ship, track, criteria and polygon) and either compute
    /// or set a track point parameter, or shift the time of all tracks.
    /// </summary>
    public partial class frmSetTrackParameters : frmBase
    {
        /// <summary> The model being updated. </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary> Ships whose tracks are processed. </summary>
        protected List<EVRALIX.EFDC.ShipInfo> m_ships;
        /// <summary>Polygon overlay for the spatial selection.</summary>
        OverlayLayer m_polygons = new OverlayLayer();


        /// <summary> Parameterless constructor for the Designer. </summary>
        public frmSetTrackParameters()
        {
            // Assigns no model or ship list, so m_ships stays null; the Load handler and the other
            // handlers read it, so runtime use goes through the two-argument constructor.
            InitializeComponent();
        }

        public frmSetTrackParameters(EVRALIX.EFDC.Model model, List<EVRALIX.EFDC.ShipInfo> ships)
        {
            InitializeComponent();
            m_model = model;
            // The list is kept by reference and its points are edited in place. Its order is also
            // the index order cbxShips gets once bound, which is why
            // m_ships[cbxShips.SelectedIndex] picks the ship shown in the combo.
            m_ships = ships;
            Icons.ApplyDialogIcon(this);
            btnSearchShip.Image = Icons.Render("search", 16, this);

            // Index 0 of every criteria list is "No Criteria", so all three rows start out
            // inactive and the first run filters nothing.
            cbxCriteria1.SelectedIndex = 0;
            cbxCriteria2.SelectedIndex = 0;
            cbxCriteria3.SelectedIndex = 0;
            // Index 0 of the operator lists is "="; an operator only matters once its row has a
            // criterion other than index 0.
            cbxOperator1.SelectedIndex = 0;
            cbxOperator2.SelectedIndex = 0;
            cbxOperator3.SelectedIndex = 0;
        }

        private void frmProcessPropWashTracks_Load(object sender, EventArgs e)
        {
            // Control states are set first, then the vessel list is filled. EnableSearchFrame
            // enables the criteria rows because the designer starts with Compute Speed checked.
            EnableControlForPolygon();
            EnableControlForTracks();
            BindVesselType();
            EnableSearchFrame();
        }

        #region Functions
        /// <summary>
        /// Returns the number of points written for one ship; a null ship gives 0. TrackPoints null
        /// makes every point a candidate, while any non-null list, even an empty one, limits
        /// candidates to its members by reference through Contains. A candidate must also pass all
        /// three criteria rows. Each row is evaluated by CheckCriteria against the point and the
        /// point before it in the same track.
        /// </summary>
        private int TrackFill(ShipInfo m_ship, List<ShipTrackPoint> TrackPoints = null)
        {
            if (m_ship == null) { return 0; }
            // With overwrite off, only values counted as missing are replaced. What counts as
            // missing differs by mode: the compute-heading and compute-course modes also treat
            // values above 360 as missing.
            bool bOverwrite = this.chkOverwrite_CHS.Checked;
            int iLogic1 = cbxCriteria1.SelectedIndex;
            int iLogic2 = cbxCriteria2.SelectedIndex;
            int iLogic3 = cbxCriteria3.SelectedIndex;
            int iSelect1 = cbxOperator1.SelectedIndex;
            int iSelect2 = cbxOperator2.SelectedIndex;
            int iSelect3 = cbxOperator3.SelectedIndex;
            float fCompare1 = 0;
            float fCompare2 = 0;
            float fCompare3 = 0;
            // TryParse leaves 0 when the text does not parse, so a threshold such as "abc" is
            // compared as 0 rather than raising an error.
            float.TryParse(txtCriteria1.Text, out fCompare1);
            float.TryParse(txtCriteria2.Text, out fCompare2);
            float.TryParse(txtCriteria3.Text, out fCompare3);

            // Every branch reassigns these before reading them.
            bool bSelectPoint1 = true;
            bool bSelectPoint2 = true;
            int iLoop = 0;
            #region Heading
            // Compute Heading: each selected point whose value is missing (or any selected point
            // when overwriting) gets a bearing from the track geometry, or a copy of its course
            // when Use Course Data is checked.
            if (rdbShipHeading.Checked)
            {
                iLoop = 0;
                double dx;
                double dy;
                // m_point1 holds the preceding point for the criteria rows. It is reset for each
                // track so the first point of every track is tested with a null predecessor.
                ShipTrackPoint m_point, m_point1 = null;
                
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    m_point1 = null;
                    // Tracks with fewer than two points are left untouched and uncounted, because
                    // the direction needs a neighbour at i-1 or i+1.
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            m_point = track.track[i];
                            bool m_continue = false;
                            // Contains is a linear reference search, so the cost grows with the
                            // candidate list size multiplied by the number of track points.
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                            {
                                // m_point1 is the point that truly precedes this one in the track,
                                // not the last candidate, so difference and rate criteria use real
                                // neighbours.
                                bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                {
                                    // Use Course Data copies c into h with no geometry, so the
                                    // copied value can itself be NaN or -999 if c was missing.
                                    if (chkUseExistingCourse.Checked)
                                    {

                                        if (bOverwrite)
                                        {
                                            m_continue = true;
                                            m_point.h = m_point.c;
                                        }
                                        else if (float.IsNaN(m_point.h) || m_point.h == -999 || m_point.h > 360)
                                        {
                                            // In this branch a heading is missing when it is NaN,
                                            // -999 or above 360; an existing value from 0 to 360
                                            // is kept unless overwriting.
                                            m_continue = true;
                                            m_point.h = m_point.c;
                                        }
                                    }
                                    else if ((float.IsNaN(m_point.h) || m_point.h == -999 || m_point.h > 360) || bOverwrite)
                                    {
                                        // The last point has no successor, so it takes the
                                        // direction from the previous point to itself. Every other
                                        // point takes the direction to the next point. In a
                                        // 3-point track, index 2 reuses the 1→2 vector.
                                        if (i == track.track.Count - 1)
                                        {
                                            double dt = m_point.t - track.track[i - 1].t;
                                            dx = m_point.x - track.track[i - 1].x;
                                            dy = m_point.y - track.track[i - 1].y;
                                        }
                                        else
                                        {
                                            double dt = track.track[i + 1].t - m_point.t;
                                            dx = track.track[i + 1].x - m_point.x;
                                            dy = track.track[i + 1].y - m_point.y;
                                        }
                                        // Converts the mathematical angle (counter-clockwise from
                                        // +x) into a bearing measured clockwise from +y. For
                                        // example, dx=0, dy=1 gives 90-90=0; dx=1, dy=0 gives 90;
                                        // dx=0, dy=-1 gives 90-(-90)=180.
                                        m_point.h = 90f - (float)(Math.Atan2(dy, dx) * 180.0 / Math.PI);
                                        // Atan2 lies in (-180, 180], so 90 minus it lies in [-90,
                                        // 270); adding 360 to negatives maps the result into [0,
                                        // 360). For example, dx=-1, dy=0 gives -90 and then 270.
                                        if (m_point.h < 0) { m_point.h += 360; }
                                        m_continue = true;
                                    }

                                    if (m_continue)
                                    {
                                        // Only points actually written are counted; selected
                                        // points that keep their value are not.
                                        iLoop++;
                                    }
                                }
                            }
                            // Advanced for every point, selected or not, so the next point's
                            // criteria always see its true predecessor.
                            m_point1 = m_point;
                        }
                    }
                }
            }
            #endregion
            #region Course
            // Compute Course runs the same selection and bearing formula as the heading block but
            // writes c, and has no copy option. The following branches form one else-if chain
            // after it; all five parameter radios share grbParameters, so only one mode is
            // checked.
            if (rdbShipCourse.Checked)
            {
                iLoop = 0;
                double dx;
                double dy;
                ShipTrackPoint m_point, m_point1 = null;
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    m_point1 = null;
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            m_point = track.track[i];
                            bool m_continue = false;
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                            {
                                bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                {
                                    // A course counts as missing when it is NaN, -999 or above
                                    // 360.
                                    if ((float.IsNaN(m_point.c) || m_point.c == -999 || m_point.c > 360) || bOverwrite)
                                    {
                                        if (i == track.track.Count - 1)
                                        {
                                            dx = m_point.x - track.track[i - 1].x;
                                            dy = m_point.y - track.track[i - 1].y;
                                        }
                                        else
                                        {
                                            dx = track.track[i + 1].x - m_point.x;
                                            dy = track.track[i + 1].y - m_point.y;
                                        }
                                        // Same bearing conversion as for heading: dx=3, dy=3 gives
                                        // 90-45=45.
                                        m_point.c = 90f - (float)(Math.Atan2(dy, dx) * 180.0 / Math.PI);
                                        if (m_point.c < 0) { m_point.c += 360; }
                                        m_continue = true;
                                    }

                                    if (m_continue)
                                    {
                                        iLoop++;
                                    }
                                }
                            }
                            m_point1 = m_point;
                        }
                    }
                }

            }
            #endregion
            #region Speed
            else if (rdbShipSpeed.Checked)
            {
                // Compute Speed: the distance to the neighbour point divided by the time between
                // them, with the same last-point rule as the bearing modes.
                iLoop = 0;
                double dt;
                double dx;
                double dy;
                double ds;
                ShipTrackPoint m_point, m_point1 = null;
                int iTooBig = 0;
                foreach (ShipTrack track in m_ship.Tracks)
                {
                    m_point1 = null;
                    if (track.track.Count >= 2)
                    {
                        for (int i = 0; i < track.track.Count; i++)
                        {
                            m_point = track.track[i];
                            if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                            {
                                bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                {
                                    // Speed counts as missing only when it is NaN or -999; there
                                    // is no upper bound test as there is for the angles.
                                    if ((float.IsNaN(m_point.s) || m_point.s == -999) || bOverwrite)
                                    {
                                        bool m_continue = false;
                                        if ((float.IsNaN(m_point.s) || m_point.s == -999) || bOverwrite)
                                        {
                                            if (i == track.track.Count - 1)
                                            {
                                                // For the last point the time and distance come from
                                                // the previous point to this one, mirroring the
                                                // bearing modes.
                                                dt = m_point.t - track.track[i - 1].t;
                                                dx = m_point.x - track.track[i - 1].x;
                                                dy = m_point.y - track.track[i - 1].y;
                                            }
                                            else
                                            {
                                                dt = track.track[i + 1].t - m_point.t;
                                                dx = track.track[i + 1].x - m_point.x;
                                                dy = track.track[i + 1].y - m_point.y;
                                            }
                                            // Points whose neighbour has the same time are skipped
                                            // and not counted, so a duplicated timestamp leaves
                                            // the old value in place instead of dividing by zero.
                                            if (dt != 0)
                                            {
                                                ds = Math.Sqrt(dx * dx + dy * dy);
                                                // Time differences are in days
                                                // (btnModifyTracks_Click adds hours divided by 24),
                                                // so 86400*dt turns them into seconds. For example,
                                                // dx=3000, dy=4000, dt=1/24 gives 5000/3600 ≈ 1.39.
                                                m_point.s = (float)(ds / (86400 * dt));
                                                if (m_point.s > 15)
                                                {
                                                    iTooBig++;
                                                }
                                                m_continue = true;
                                            }
                                        }

                                        if (m_continue)
                                        {
                                            iLoop++;
                                        }
                                    }
                                }
                            }
                            m_point1 = m_point;
                        }
                    }
                }
            }

            #endregion
            #region ShipInterp
            else if (rdbShipInterp.Checked)
            {
                // Interpolation ignores TrackPoints and all three criteria rows; the whole ship is
                // handed to Interpolate, and its return value becomes this ship's count.
                bool bSpecial = this.chkShipExtra.Checked;
                iLoop = m_ship.Interpolate(bSpecial);
            }
            #endregion
            #region ShipDefault
            else if (rdbShipDefault.Checked)
            {
                float fDefault = 0;
                // A value that does not parse is assigned as 0.
                float.TryParse(txtDefault.Text, out fDefault);
                ShipTrackPoint m_point, m_point1;
                // The cases follow the order of the cbxFill items and write s, c, h, d, o and p in
                // turn. cbxFill gets no initial selection here, so SelectedIndex -1 matches no
                // case and the ship reports 0 changes.
                switch (cbxFill.SelectedIndex)
                {
                    case 0:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        // In Set Value mode a value counts as missing only when it
                                        // is NaN or -999, in every case; unlike the compute modes,
                                        // an angle above 360 is not replaced without overwrite.
                                        if ((float.IsNaN(m_point.s) || m_point.s == -999) || bOverwrite)
                                        {
                                            m_point.s = fDefault;
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                    case 1:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        if ((float.IsNaN(m_point.c) || m_point.c == -999) || bOverwrite)
                                        {
                                            m_point.c = fDefault;
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                    case 2:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        if ((float.IsNaN(m_point.h) || 
                                            m_point.h == -999) || bOverwrite)
                                        {
                                            m_point.h = fDefault;
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                    case 3:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        if ((float.IsNaN(m_point.d) || m_point.d == -999) || bOverwrite)
                                        {
                                            m_point.d = fDefault;
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                    case 4:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        if ((float.IsNaN(m_point.o) || m_point.o == -999) || bOverwrite)
                                        {
                                            m_point.o = fDefault;
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                    case 5:
                        iLoop = 0;
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            m_point1 = null;
                            for (int i = 0; i < track.track.Count; i++)
                            {
                                m_point = track.track[i];
                                if (TrackPoints == null || (TrackPoints != null && TrackPoints.Contains(m_point)))
                                {
                                    bSelectPoint1 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic1, fCompare1, iSelect1);
                                    bSelectPoint2 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic2, fCompare2, iSelect2);
                                    bool bSelectPoint3 = EVRALIX.EFDC.PropWashModule.CheckCriteria(m_point, m_point1, iLogic3, fCompare3, iSelect3);
                                    if (bSelectPoint1 && bSelectPoint2 && bSelectPoint3)
                                    {
                                        if ((float.IsNaN(m_point.p) || m_point.p == -999) || bOverwrite)
                                        {
                                            // Criterion index 7 is "Course (deg.)" in the criteria
                                            // lists. When any row uses it and the point is not the
                                            // first of its track, the value goes to the preceding
                                            // point, while the missing test above still reads the
                                            // matched point's p. For example, if point 4 matches,
                                            // point 3's p is set and one change is counted.
                                            if (i > 0 && (iLogic1 == 7 || iLogic2 == 7 || iLogic3 == 7))
                                            {
                                                track.track[i-1].p = fDefault;
                                            }
                                            else
                                            {
                                                m_point.p = fDefault;
                                            }
                                            ++iLoop;
                                        }
                                    }
                                }
                                m_point1 = m_point;
                            }
                        }
                        break;
                }
            }
            #endregion

            // Counts writes only, except in interpolation mode, where the count comes from
            // Interpolate.
            return iLoop;

        }
        #endregion

        /// <summary>
        /// Builds the vessel list with "All" first, followed by each display name once, in order of
        /// first appearance and compared without case. For example, names Tug, tug and Cargo give
        /// All, Tug, Cargo.
        /// </summary>
        private void BindVesselType()
        {
            List<string> source = new List<string>();
            source.Add("All");
            foreach (ShipInfo info in m_ships)
            {
                string sDisplayName = VesselTypeDisplay.Name(info.ShipInfoData.type);
                if (!source.Exists(v => string.Equals(v, sDisplayName, StringComparison.OrdinalIgnoreCase)))
                {
                    source.Add(sDisplayName);
                }
            }

            BindingSource bindingSource = new BindingSource();            
            bindingSource.DataSource = source;
            // "All" is at index 0, so it is the default selection, and it is the literal
            // btnTrackFill_Click compares against.
            cbxVesselType.DataSource = bindingSource;
        }

        /// <summary>
        /// Runs TrackFill according to the ship mode (all, specific ship, specific track) and the
        /// polygon mode (none, inside, outside), sums the per-ship counts, and shows one summary.
        /// All-track modes without a polygon are handled in the first branch; the specific modes
        /// without a polygon are handled by the two separate blocks after the chain.
        /// </summary>
        private void btnTrackFill_Click(object sender, EventArgs e)
        {
            int iCount = 0; int iLoop;
            int iTrackCount = 0;
            string TrackInterpolate = null;
            // Trimmed so that stray spaces cannot stop the "All" comparison from matching.
            string sVesselType = cbxVesselType.Text.Trim();
            if (rdbSpecificShip.Checked || rdbSpecificTrack.Checked)
            {
                // Both specific modes index m_ships with this value, so a missing selection (-1)
                // ends the run here before any point changes.
                if (cbxShips.SelectedIndex < 0 || cbxShips.SelectedIndex >= m_ships.Count)
                {
                    DialogService.Show("Select a ship from the list first.", "Ship Track Interpolation",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // The wait cursor is reset in the finally block even if processing throws; the summary
            // is shown only after that block.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (rdbAllTracks.Checked && !rdbInsidePolygon.Checked && !rdbOutsidePolygon.Checked)
                {
                    foreach (ShipInfo m_ship in m_ships)
                    {

                        // When the vessel filter is not "All", only ships whose type IsShownAs the
                        // chosen display name are processed; the rest add nothing to either count.
                        if (sVesselType == "All" ||
                            (sVesselType != "All" && VesselTypeDisplay.IsShownAs(m_ship.ShipInfoData.type, sVesselType)))
                        {
                            iLoop = TrackFill(m_ship,null);
                            // Adds every track of the ship, including tracks skipped for having
                            // fewer than two points or with no changed point.
                            iTrackCount += m_ship.Tracks.Count;
                            iCount += iLoop;
                        }
                    }
                    TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                }
                else if (rdbInsidePolygon.Checked)
                {
                    if (rdbAllTracks.Checked)
                    {
                        foreach (ShipInfo m_ship in m_ships)
                        {
                            if (sVesselType == "All" ||
                                (sVesselType != "All" && VesselTypeDisplay.IsShownAs(m_ship.ShipInfoData.type, sVesselType)))
                            {
                                // One candidate list is built per ship. Each point is added at
                                // most once, because the polygon loop breaks at the first polygon
                                // that contains it, so overlapping polygons do not produce
                                // duplicates.
                                List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                                foreach (ShipTrack track in m_ship.Tracks)
                                {
                                    for (int i = 0, ii = track.track.Count; i < ii; i++)
                                    {
                                        foreach (object obj in this.m_polygons.Objects)
                                        {
                                            // Only Polyline3D objects are tested and other overlay
                                            // objects are ignored. If the layer holds none, the
                                            // list stays empty and TrackFill changes no point in
                                            // the modes that honour the list.
                                            if (obj is Polyline3D)
                                            {
                                                Polyline3D polygon = (Polyline3D)obj;
                                                // The test is made in x and y only; the point is
                                                // given z 0.
                                                if (PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), polygon.Points, false))
                                                {
                                                    TrackPoints.Add(track.track[i]);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                iLoop = TrackFill(m_ship, TrackPoints);
                                iTrackCount += m_ship.Tracks.Count;
                                iCount += iLoop;
                            }
                        }
                        TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                    }
                    else if (rdbSpecificShip.Checked)
                    {
                        // The specific-ship branch skips the vessel-type filter; the ship comes
                        // straight from the combo index validated above.
                        ShipInfo m_ship = m_ships[cbxShips.SelectedIndex];
                        List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            for (int i = 0, ii = track.track.Count; i < ii; i++)
                            {
                                foreach (object obj in this.m_polygons.Objects)
                                {
                                    if (obj is Polyline3D)
                                    {
                                        Polyline3D polygon = (Polyline3D)obj;
                                        if (PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), polygon.Points, false))
                                        {
                                            TrackPoints.Add(track.track[i]);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        iLoop = TrackFill(m_ship, TrackPoints);
                        iTrackCount += m_ship.Tracks.Count;
                        iCount += iLoop;
                        TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                    }
                    else if (rdbSpecificTrack.Checked)
                    {
                        // nudTrack is 1-based, so this is the track index. A value of 0 (a ship
                        // with no tracks) gives -1, and then nothing runs and no summary is shown.
                        int i = (int)nudTrack.Value - 1;
                        List<ShipTrackPoint> EntireTrackPoints = new List<ShipTrackPoint>();
                        ShipInfo ship = m_ships[cbxShips.SelectedIndex];
                        if (i >= 0)
                        {
                            // A copy of the chosen track's points, used only for the Contains
                            // checks below.
                            foreach (ShipTrackPoint point in ship.Tracks[i].track)
                            {
                                EntireTrackPoints.Add(point);
                            }
                            // Every ship is scanned, but only points of the chosen track can pass
                            // the Contains check. Other ships therefore get empty lists and change
                            // nothing in the modes that honour the list.
                            foreach (ShipInfo m_ship in m_ships)
                            {
                                List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                                foreach (ShipTrack track in m_ship.Tracks)
                                {
                                    for (int i1 = 0, ii = track.track.Count; i1 < ii; i1++)
                                    {
                                        foreach (object obj in this.m_polygons.Objects)
                                        {
                                            if (obj is Polyline3D)
                                            {
                                                Polyline3D polygon = (Polyline3D)obj;
                                                if (PointInPolygon.CrossingsTest(new Point3D(track.track[i1].x, track.track[i1].y, 0), polygon.Points, false))
                                                {
                                                    if (EntireTrackPoints.Contains(track.track[i1]))
                                                    {
                                                        TrackPoints.Add(track.track[i1]);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                iLoop = TrackFill(m_ship, TrackPoints);
                                iTrackCount += m_ship.Tracks.Count;
                                iCount += iLoop;
                            }
                            // This message has no track count because iTrackCount is not
                            // meaningful for a single track.
                            TrackInterpolate = string.Format("Complete ship track interpolation for {0} points", iCount);
                        }
                    }
                }
                else if (rdbOutsidePolygon.Checked)
                {
                    #region rdbOutsidePolygon
                    if (rdbAllTracks.Checked)
                    {
                        foreach (ShipInfo m_ship in m_ships)
                        {
                            if (sVesselType == "All" ||
                                (sVesselType != "All" && VesselTypeDisplay.IsShownAs(m_ship.ShipInfoData.type, sVesselType)))
                            {
                                List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                                foreach (ShipTrack track in m_ship.Tracks)
                                {
                                    for (int i = 0, ii = track.track.Count; i < ii; i++)
                                    {
                                        // Despite its name, IsInside stays true only when no
                                        // Polyline3D contains the point, so it marks points
                                        // outside every polygon. With no polygons loaded, every
                                        // point qualifies.
                                        bool IsInside = true;
                                        foreach (object obj in this.m_polygons.Objects)
                                        {
                                            if (obj is Polyline3D)
                                            {
                                                Polyline3D polygon = (Polyline3D)obj;
                                                if (PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), polygon.Points, false))
                                                {
                                                    IsInside = false;
                                                    break;
                                                }
                                            }
                                        }
                                        if (IsInside)
                                        {
                                            TrackPoints.Add(track.track[i]);
                                        }

                                    }
                                }
                                // Each ship gets its outside-only list; an empty list means none
                                // of its points is changed.
                                iLoop = TrackFill(m_ship, TrackPoints);
                                iTrackCount += m_ship.Tracks.Count;
                                iCount += iLoop;
                            }
                        }
                        TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                    }
                    else if (rdbSpecificShip.Checked)
                    {
                        // The ship comes from the validated combo index; the vessel filter is not
                        // applied.
                        ShipInfo m_ship = m_ships[cbxShips.SelectedIndex];
                        List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                        foreach (ShipTrack track in m_ship.Tracks)
                        {
                            for (int i = 0, ii = track.track.Count; i < ii; i++)
                            {
                                bool IsInside = true;
                                foreach (object obj in this.m_polygons.Objects)
                                {
                                    if (obj is Polyline3D)
                                    {
                                        Polyline3D polygon = (Polyline3D)obj;
                                        if (PointInPolygon.CrossingsTest(new Point3D(track.track[i].x, track.track[i].y, 0), polygon.Points, false))
                                        {
                                            IsInside = false;
                                            break;
                                        }
                                    }
                                }
                                if (IsInside)
                                {
                                    TrackPoints.Add(track.track[i]);
                                }
                            }
                        }
                        iLoop = TrackFill(m_ship, TrackPoints);
                        iTrackCount += m_ship.Tracks.Count;
                        iCount += iLoop;
                        TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                    }
                    else if (rdbSpecificTrack.Checked)
                    {
                        // Same 1-based conversion and zero-track guard as the inside-polygon
                        // branch.
                        int i = (int)nudTrack.Value - 1;
                        List<ShipTrackPoint> EntireTrackPoints = new List<ShipTrackPoint>();
                        ShipInfo ship = m_ships[cbxShips.SelectedIndex];
                        if (i >= 0)
                        {
                            foreach (ShipTrackPoint point in ship.Tracks[i].track)
                            {
                                EntireTrackPoints.Add(point);
                            }
                            foreach (ShipInfo m_ship in m_ships)
                            {
                                List<ShipTrackPoint> TrackPoints = new List<ShipTrackPoint>();
                                foreach (ShipTrack track in m_ship.Tracks)
                                {
                                    for (int i1 = 0, ii = track.track.Count; i1 < ii; i1++)
                                    {
                                        bool IsInside = true;
                                        foreach (object obj in this.m_polygons.Objects)
                                        {
                                            if (obj is Polyline3D)
                                            {
                                                Polyline3D polygon = (Polyline3D)obj;
                                                if (PointInPolygon.CrossingsTest(new Point3D(track.track[i1].x, track.track[i1].y, 0), polygon.Points, false))
                                                {
                                                    IsInside = false;
                                                    break;
                                                }
                                            }
                                        }
                                        if (IsInside)
                                        {
                                            if (EntireTrackPoints.Contains(track.track[i1]))
                                            {
                                                TrackPoints.Add(track.track[i1]);
                                            }
                                        }
                                    }
                                }
                                // iTrackCount is not updated here; the message below reports only
                                // points.
                                iLoop = TrackFill(m_ship, TrackPoints);
                                iCount += iLoop;
                            }
                            TrackInterpolate = string.Format("Complete ship track interpolation for {0} points", iCount);
                        }
                    }
                    #endregion
                }

                // The specific track without a polygon: only that track's points are candidates,
                // so the ship's other tracks keep their values.
                if (rdbSpecificTrack.Checked && !rdbInsidePolygon.Checked && !rdbOutsidePolygon.Checked)
                {
                    int i = (int)nudTrack.Value - 1;
                    List<ShipTrackPoint> EntireTrackPoints = new List<ShipTrackPoint>();
                    ShipInfo ship = m_ships[cbxShips.SelectedIndex];
                    if (i >= 0)
                    {
                        foreach (ShipTrackPoint point in ship.Tracks[i].track)
                        {
                            EntireTrackPoints.Add(point);
                        }
                        // The ship is passed with the track's own points as the list, so TrackFill
                        // still walks every track but writes only those points.
                        iLoop = TrackFill(ship, EntireTrackPoints);
                        iCount += iLoop;
                        TrackInterpolate = string.Format("Complete ship track interpolation for {0} points", iCount);
                    }
                }


                // The specific ship without a polygon passes no list, so every point of the ship
                // is a candidate.
                if (rdbSpecificShip.Checked && !rdbInsidePolygon.Checked && !rdbOutsidePolygon.Checked)
                {
                    ShipInfo m_ship = m_ships[cbxShips.SelectedIndex];
                    iLoop = TrackFill(m_ship);
                    iTrackCount += m_ship.Tracks.Count;
                    iCount += iLoop;
                    TrackInterpolate = string.Format("Complete ship track interpolation for {0} points in {1} tracks", iCount, iTrackCount);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // Remains null only when the specific-track index was below 0, in which case no
            // message appears.
            if (TrackInterpolate != null)
            {
                DialogService.Show(TrackInterpolate, "Ship Track Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }

        /// <summary>
        /// Lets the user pick an overlay file and loads its polygons for the inside and outside
        /// selections.
        /// </summary>
        private void btnPolyFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog odlg = new OpenFileDialog();
            odlg.Title = "Open Polygon File";
            odlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
            odlg.FilterIndex = 1;
            odlg.Multiselect = false;
            odlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
            if (odlg.ShowDialog(this) == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // A new layer replaces the old one, so polygons from a previously chosen file
                    // are dropped rather than added to.
                    m_polygons = new EVRALIX.Common.ViewLayers.OverlayLayer();
                    m_polygons.ReadFromFile(odlg.FileName, true);
                    // The path is shown only after ReadFromFile returns. Typing in txtFile loads
                    // nothing, because the selection reads m_polygons.
                    this.txtFile.Text = odlg.FileName;
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// The three criteria rows are enabled in every mode except interpolation, which ignores
        /// them in TrackFill. With one of the five parameter radios always checked, the expression
        /// equals !rdbShipInterp.Checked.
        /// </summary>
        private void EnableSearchFrame()
        {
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
        /// Wired to all five parameter radios. Overwrite is disabled for interpolation, which has
        /// its own extrapolation option. The value box and field list apply only to Set Value, and
        /// the course-copy option shows only for heading.
        /// </summary>
        private void rdbShipInterp_CheckedChanged(object sender, EventArgs e)
        {
            chkOverwrite_CHS.Enabled = !rdbShipInterp.Checked;
            chkShipExtra.Enabled = rdbShipInterp.Checked;
            txtDefault.Enabled = rdbShipDefault.Checked;
            cbxFill.Enabled = rdbShipDefault.Checked;
            EnableSearchFrame();
            chkUseExistingCourse.Visible = rdbShipHeading.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Track edits were made in place as each action ran, so closing keeps them.
            this.Close();
        }

        private void rdbInsidePolygon_CheckedChanged(object sender, EventArgs e)
        {
            EnableControlForPolygon();
        }

        private void rdbOutsidePolygon_CheckedChanged(object sender, EventArgs e)
        {
            EnableControlForPolygon();
        }

        /// <summary>
        /// Handles the track controls for specific-track mode; it runs on both check and uncheck,
        /// but the binding below runs only when the mode is checked.
        /// </summary>
        private void rdbSpecificTrack_CheckedChanged(object sender, EventArgs e)
        {
            EnableControlForTracks();
            if (rdbSpecificTrack.Checked)
            {
                if (m_ships.Count > 0)
                {
                    // The vessel list is cleared because only the all-tracks branches read it;
                    // rdbAllTracks_CheckedChanged rebinds it.
                    cbxVesselType.DataSource = null;
                    // Bound straight to m_ships, so combo indices equal list indices and each
                    // entry shows the ship's ToString text.
                    cbxShips.DataSource = new BindingSource(m_ships, null);

                    cbxShips.SelectedIndex = 0;
                    txtShipTracks.Text = m_ships[0].Tracks.Count.ToString();
                    // Maximum is set before Minimum. For a first ship with no tracks, Maximum
                    // becomes 0, Minimum stays at its default, and the track index later computes
                    // to -1 and is skipped.
                    nudTrack.Maximum = m_ships[0].Tracks.Count;
                    if (m_ships[0].Tracks.Count > 0)
                    {
                        nudTrack.Minimum = 1;
                    }
                }
            }
        }

        private void cbxShips_SelectedIndexChanged(object sender, EventArgs e)
        {
            int iShip = 0;
            // Reacts while the combo has focus, or in specific-track mode, so selections made in
            // code there (such as by SearchByName) also update the track count and track number.
            if (cbxShips.Focused || rdbSpecificTrack.Checked)
            {
                iShip = cbxShips.SelectedIndex;
                if (iShip < 0) { return; }
                // The track count shown for the selected ship, which also sets the upper bound of
                // nudTrack.
                txtShipTracks.Text = m_ships[iShip].Tracks.Count.ToString();
                // Maximum is set before Minimum. When the previous ship had Minimum 1 and this
                // ship has 0 tracks, NumericUpDown lowers Minimum to 0 and clamps Value to 0,
                // which btnTrackFill_Click treats as no track.
                nudTrack.Maximum = m_ships[iShip].Tracks.Count;
                if (m_ships[iShip].Tracks.Count > 0)
                {
                    nudTrack.Minimum = 1;
                    // Each ship change resets the choice to the first track, so a track number
                    // from the previous ship is never carried over.
                    nudTrack.Value = 1;
                }
            }
        }

        private void rdbAllTracks_CheckedChanged(object sender, EventArgs e)
        {
            // Rebinding restores the vessel list that the specific modes clear, with "All"
            // selected again.
            BindVesselType();
            EnableControlForTracks();
        }

        /// <summary>
        /// nudTrack is only for specific-track mode, the ship picker and search for either specific
        /// mode, and the vessel filter only for all-tracks mode.
        /// </summary>
        private void EnableControlForTracks()
        {
            nudTrack.Enabled = rdbSpecificTrack.Checked;
            cbxShips.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            txtFindShipByName.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            btnSearchShip.Enabled = rdbSpecificTrack.Checked || rdbSpecificShip.Checked;
            cbxVesselType.Enabled = rdbAllTracks.Checked;
        }
        /// <summary>
        /// The file box and browse button are enabled only for the inside and outside modes; the
        /// later check keeps them off when Don't use Polygon is checked.
        /// </summary>
        private void EnableControlForPolygon()
        {
            txtFile.Enabled = (rdbInsidePolygon.Checked || rdbOutsidePolygon.Checked);
            btnPolyFile.Enabled = (rdbInsidePolygon.Checked || rdbOutsidePolygon.Checked);
            if (rdbDontUsePolygon.Checked)
            {
                txtFile.Enabled = false;
                btnPolyFile.Enabled = false;
            }
        }
        private void rdbDontUsePolygon_CheckedChanged(object sender, EventArgs e)
        {
            EnableControlForPolygon();
        }

        /// <summary>
        /// Does not call EnableControlForTracks itself. Checking this radio unchecks a sibling in
        /// grbShips, and that sibling's handler refreshes the enable states.
        /// </summary>
        private void rdbSpecificShip_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSpecificShip.Checked)
            {
                if (m_ships.Count > 0)
                {
                    cbxVesselType.DataSource = null;
                    cbxShips.DataSource = new BindingSource(m_ships, null);
                    cbxShips.SelectedIndex = 0;
                    // The track fields are blanked. After this they update only when the combo has
                    // focus, because this mode is not specific-track.
                    nudTrack.Text = "";
                    this.txtShipTracks.Text = "";
                    // Stays disabled here, since rdbAllTracks is not checked while this radio is.
                    cbxVesselType.Enabled = rdbAllTracks.Checked;
                }
            }
        }

        /// <summary>
        /// Selects the last ship whose ToString text contains the search text, ignoring case. For
        /// example, with ships "Alpha" and "Beta Alpha", searching "ALPHA" selects index 1. An
        /// empty search or no match leaves the selection unchanged.
        /// </summary>
        private void SearchByName(string search)
        {
            int iNonzerostate = 0;
            string searchname = search.ToLower();
            if (!string.IsNullOrEmpty(searchname))
            {
                int objcount = m_ships.Count;
                int searchcount = 0;
                for (int i = 0; i < objcount; i++)
                {
                    if (m_ships[i].ToString().ToLower().Contains(searchname))
                    {
                        searchcount++;
                        iNonzerostate = i;
                    }
                }
                if (searchcount > 0)
                {
                    // Setting the index fires cbxShips_SelectedIndexChanged, which updates the
                    // track fields only under the conditions noted there.
                    cbxShips.SelectedIndex = iNonzerostate;
                }
            }
        }
        private void btnSearchShip_Click(object sender, EventArgs e)
        {
            SearchByName(txtFindShipByName.Text);
        }

        private void txtFindShipByName_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search; other keys edit the text as usual.
            if (e.KeyCode == Keys.Enter)
            {
                SearchByName(txtFindShipByName.Text);
            }
        }

        /// <summary>
        /// Asks for a number of hours and adds it to the time of every point of every ship. The
        /// filters, ship selection and vessel type are not used.
        /// </summary>
        private void btnModifyTracks_Click(object sender, EventArgs e)
        {
            // GenOpts is shared static state and is filled in before the dialog opens; the entry
            // is read back from GenOpts.Def[0] after the dialog returns OK.
            GenOpts.Caption = "Shift Time";
            GenOpts.nOpts = 1;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Shift Time (hours):";
            GenOpts.Def[0] = "0";
            EVRALIX.frmOptionView gefrmoptview = new EVRALIX.frmOptionView(null, false);
            gefrmoptview.DataGridNoHeader = true;
            EVRALIX.Common.Utilities.SetControlCenter(this, gefrmoptview);
            float fTime = 0;
            if (gefrmoptview.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Text that does not parse gives 0, which, like an entered 0, changes nothing and
                // shows no message.
                float.TryParse(GenOpts.Def[0], out fTime);
                if (fTime != 0)
                {
                    // Times are kept in days, so hours are divided by 24: 6 becomes 0.25 and -12
                    // becomes -0.5.
                    fTime = fTime / 24f;

                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        foreach (ShipInfo m_ship in m_ships)
                        {
                            foreach (ShipTrack track in m_ship.Tracks)
                            {
                                for (int i = 0; i < track.track.Count; i++)
                                {
                                    // Every point's time is shifted by the same amount, so the
                                    // spacing within tracks is unchanged and speeds computed later
                                    // keep their values.
                                    track.track[i].t += fTime;
                                }
                            }
                        }
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                    // Shown only when a non-zero shift was applied.
                    DialogService.Show("Modify all ship tracks successfully.", "Modify Ship Track Data",
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }
    }
}
