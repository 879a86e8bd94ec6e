/*
 * Turns the model's calibration station lists into a map layer of markers, labels and polylines.
 * StationGroup adds up its stations' coordinates and reports their mean as the group position.
 * CalibrationLayer picks the station list that matches its parameter and merges stations that lie
 * within a coordinate tolerance into groups. Cross-section and track stations each get their own
 * group and a polyline. UpdateGroups then builds one label per group. Draw, GetObjectAt and
 * SelectObjectAt all read the same Groups list: point parameters hit-test against group means, and
 * cross-section and track parameters hit-test against station polylines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{

    #region StationGroup Container

    /// <summary>
    /// Collects stations that share one map location; the position is kept as running sums and
    /// divided by the count when read.
    /// </summary>
    public class StationGroup
    {

        public string Name;
        public int Index;

        /// <summary>
        /// Holds the sum of the X values of every station passed to Add, not their mean.
        /// </summary>
        protected double m_X;

        /// <summary>
        /// Mean X of the grouped stations, for example stations at X=10 and X=12 give m_X=22 and
        /// X=11; it is NaN for an empty group, so callers get NaN vertices or labels rather than an
        /// exception.
        /// </summary>
        public double X
        {
            get
            {
                if (Stations == null || Stations.Count <= 0)
                {
                    return double.NaN;
                }
                return m_X / Stations.Count;
            }
        }

        protected double m_Y;
        public double Y
        {
            get
            {
                if (Stations == null || Stations.Count <= 0)
                {
                    return double.NaN;
                }
                return m_Y / Stations.Count;
            }
        }

        /// <summary>
        /// Stations added straight to this list change the divisor but not the sums, so X and Y
        /// stay correct only when stations go through Add.
        /// </summary>
        public List<Station> Stations;

        public StationGroup()
        {
            Name = "";
            m_X = 0;
            m_Y = 0;
            Stations = new List<Station>();
        }

        /// <summary>
        /// The coordinates are summed at the moment of adding, so later changes to a station's X or
        /// Y do not move the group.
        /// </summary>
        public void Add(Station stn)
        {
            m_X += stn.X;
            m_Y += stn.Y;

            Stations.Add(stn);

            // The group takes the name of the first added station whose name is not empty.
            if (string.IsNullOrEmpty(Name))
            {
                Name = stn.Name;
            }

            if (string.IsNullOrEmpty(Name) && Stations.Count > 0)
            {
                Name = Stations[0].Name;
            }
        }

    }

    #endregion

    #region CalibrationLayer

    public class CalibrationLayer : EFDC_Layer
    {
        /// <summary>
        /// Compared separately on X and Y, in the same units as the station coordinates.
        /// </summary>
        public double GrouppingTolerance = 0.000001;
        /// <summary>
        /// One entry per marker and label; each entry's position in the list becomes its
        /// StationGroup.Index.
        /// </summary>
        public List<StationGroup> Groups = new List<StationGroup>();

        #region Constructors


        /// <summary>
        /// Parameter must be set before UpdateGroups, because the grouping, the label text and the
        /// marker choice all switch on Parameter.ID.
        /// </summary>
        public CalibrationLayer(int id, Model model, EFDC.Parameter.Parameter par) : base(id, model)
        {
            InitContexMenu();
            m_type = LayerType.CalibrationMap;
            m_savelabel = true;
            ID = id;
            FixedLayer = true;
            LayerOption = 0;
            FixedTime = true;
            TimeIdx = 0;
            IsLegendOn = true;
            Parameter = par;
            Group = Group.Calibration;
            // A name the user has changed is kept; otherwise the layer is named after its
            // parameter.
            if (!IsUserChanged)
                Name = Parameter.Name;

            UpdateGroups();

            // Only point-type parameters get a circle marker; cross sections and tracks are shown
            // mainly through their polylines.
            if (Parameter.ID != Parameters.CalibXS && Parameter.ID != Parameters.CalibTracks)
            {
                Symbol = new SymbolObject(SymbolStyle.Circle, Color.Black);
                IsMarkerVisible = true;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Groups the station list that matches the parameter and then rebuilds the labels; a
        /// parameter ID outside these six cases leaves Groups as it is but still rebuilds the
        /// labels from it.
        /// </summary>
        public void UpdateGroups()
        {
            // Stations are added to the existing Groups list, which is not emptied here, so a
            // repeat call can match stations into groups built earlier.
            switch (Parameter.ID)
            {
                case Parameters.CalibTS:
                    StationGrouping(m_model.CalTS, GrouppingTolerance);
                    break;

                case Parameters.CalibCR:
                    StationGrouping(m_model.CalCP, GrouppingTolerance);
                    break;

                case Parameters.CalibHF:
                    StationGrouping(m_model.CalHF, GrouppingTolerance);
                    break;

                case Parameters.CalibVP:
                    StationGrouping(m_model.CalVP, GrouppingTolerance);
                    break;

                case Parameters.CalibXS:
                    StationGrouping(m_model.CalFlux, GrouppingTolerance);
                    break;

                case Parameters.CalibTracks:
                    StationGrouping(m_model.CalTrack, GrouppingTolerance);
                    break;
            }

            //initalize labels
            m_label_list = new LabelList();
            // Index is reassigned here so that it matches the group's current position in Groups.
            for (int i = 0; i < Groups.Count; i++)
            {
                double x, y;
                Groups[i].Index = i;
                x = Groups[i].X;
                y = Groups[i].Y;

                Point3D pt = new Point3D(x, y, 0);
                m_label_list.AddLabel(pt, Groups[i].Name, null);
            }
        }

        /// <summary>
        /// A station joins the first group whose current mean is within tolerance on both axes;
        /// with tolerance 1e-6, a station at (100.0000005, 50) joins a group at (100, 50), while
        /// one at (100.00001, 50) starts a new group.
        /// </summary>
        private void StationGrouping(List<Station> stations, double tolerance)
        {
            // This local is never changed, so TypePlot is always 1 and the cruise-data fallback
            // below always applies.
            bool isCruise = true;

            if (Parameter.ID == Parameters.CalibTracks)
            {
                // The cruise object is created once and refreshed against the current model on
                // later calls, before its station file is read.
                if (m_model.Calibration.Cruise == null)
                {
                    m_model.Calibration.Cruise = new Cruise(m_model);
                }
                else
                {
                    m_model.Calibration.Cruise.UpdateModel(m_model);
                }

                m_model.Calibration.Cruise.TypePlot = isCruise ? 1 : 2;

                // The track station file is optional; without it the cruise keeps whatever
                // stations it already holds.
                if (File.Exists(m_model.Calibration.CalTrackStationFile))
                {
                    m_model.Calibration.Cruise.GetStation(m_model.Calibration.CalTrackStationFile);
                }
            }

            foreach (Station station in stations)
            {
                StationGroup group = null;

                // Cross sections and tracks skip matching, so every station gets its own group and
                // its polyline stays separate.
                if (Parameter.ID != Parameters.CalibTracks && Parameter.ID != Parameters.CalibXS)
                {
                    foreach (StationGroup g in Groups)
                    {
                        if (Math.Abs(station.X - g.X) <= tolerance && Math.Abs(station.Y - g.Y) <= tolerance)
                        {
                            group = g;
                            break;
                        }
                    }
                }

                if (group == null)
                {
                    group = new StationGroup();
                    Groups.Add(group);
                }

                // Cross-section geometry is loaded only when it is missing, so a polyline already
                // attached is kept.
                if (Parameter.ID == Parameters.CalibXS)
                {
                    if (station.FluxPoly == null)
                    {
                        station.LoadFluxPoly(m_model.Timing.DateBase, null);
                    }

                    if (station.FluxPoly != null)
                    {
                        foreach (object obj in station.FluxPoly)
                        {
                            if (obj is Polyline3D)
                            {
                                Polyline3D pline = obj as Polyline3D;
                                // A station at exactly (0,0) counts as having no coordinates and
                                // is moved to the first point of its first non-empty polyline, so
                                // its marker and group mean land on the section.
                                if (station.X == 0 && station.Y == 0 && pline.Points.Count > 0)
                                {
                                    station.X = pline.Points[0].X;
                                    station.Y = pline.Points[0].Y;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (Parameter.ID == Parameters.CalibTracks)
                {
                    // If loading gives the station no data, it falls back to the cruise's shared
                    // data.
                    m_model.Calibration.Cruise.LoadObservationData(station, null);

                    if (isCruise && station.Data == null)
                    {
                        station.Data = m_model.Calibration.Cruise.Data;
                    }

                    // Any existing FluxPoly is replaced by one polyline through the cruise
                    // stations or through the cruise data points, depending on the station's flag.
                    station.FluxPoly = new List<Polyline3D>();
                    Polyline3D pline = new Polyline3D();
                    if (station.isCruiseUSGS)
                    {
                        for (int lcv = 0; lcv < m_model.Calibration.Cruise.CRStation.Count; lcv++)
                        {
                            CruiseStation csStation = m_model.Calibration.Cruise.CRStation[lcv];
                            pline.Add(new Point3D(csStation.X, csStation.Y, 0));
                        }
                    }
                    else
                    {
                        for (int lcv = 0; lcv < m_model.Calibration.Cruise.CRData.Count; lcv++)
                        {
                            CruiseData csData = m_model.Calibration.Cruise.CRData[lcv];
                            pline.Add(new Point3D(csData.X, csData.Y, 0));
                        }
                    }
                    station.FluxPoly.Add(pline);

                    // Uses the same (0,0) rule as cross sections, so an unplaced track station
                    // moves to the first point of its track.
                    if (station.FluxPoly != null)
                    {
                        foreach (object obj in station.FluxPoly)
                        {
                            if (obj is Polyline3D)
                            {
                                Polyline3D pline1 = obj as Polyline3D;
                                if (station.X == 0 && station.Y == 0 && pline1.Points.Count > 0)
                                {
                                    station.X = pline1.Points[0].X;
                                    station.Y = pline1.Points[0].Y;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Adding comes last so that the group sums use the final coordinates; adding
                // earlier would sum (0,0) for stations moved onto their polylines.
                group.Add(station);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Opens the calibration options dialog for this layer, modal and centered on the manager's
        /// parent window.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmCalibrationOptions fCalLayer = new frmCalibrationOptions(this);
            Utilities.SetControlCenter(Manager.Parent, fCalLayer);
            fCalLayer.ShowDialog(Manager.Parent);
        }

        public override void Draw(Viewer viewer)
        {
            if (!m_visible)
                return;
            if (m_model == null)
                return;

            // Transformations are refreshed before any vertex is issued, because every vertex and
            // polyline below uses _toViewer.
            UpdateTransformations(viewer);

            double x, y;

            switch (Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                case Parameters.CalibTracks:
                case Parameters.CalibXS:

                    // All group means go out as one point batch, using the marker's fill color and
                    // size.
                    if (IsMarkerVisible)
                    {
                        GL.Color4(m_marker.FillColor);
                        GL.Enable(EnableCap.PointSmooth);
                        GL.PointSize(m_marker.Size);
                        GL.Begin(PrimitiveType.Points);

                        for (int i = 0; i < Groups.Count; i++)
                        {
                            x = Groups[i].X;
                            y = Groups[i].Y;
                            viewer.Vertex(x, y, 0, _toViewer);
                        }

                        GL.End();
                    }

                    // Every station in every group is drawn, and each polyline's Style is
                    // overwritten with the layer's LineStyle before it is drawn.
                    if (Parameter.ID == Parameters.CalibXS || Parameter.ID == Parameters.CalibTracks)
                    {
                        for (int grp = 0; grp < Groups.Count; grp++)
                        {
                            StationGroup cgroup = Groups[grp];
                            for (int lcv = 0; lcv < cgroup.Stations.Count; lcv++)
                            {
                                Station pstation = cgroup.Stations[lcv];
                                if (pstation.FluxPoly != null)
                                {
                                    foreach (Polyline3D pline in pstation.FluxPoly)
                                    {
                                        pline.Style = LineStyle;
                                        pline.Draw(viewer, _toViewer);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // Labels are drawn after markers and lines so they appear over them.
            if (m_labeled && m_label_list != null && m_label_list.Count > 0)
                m_label_list.Draw(viewer, _toViewer, m_isView3D);
        }

        /// <summary>
        /// Returns the first hit only: a StationGroup for point parameters or a Station for cross
        /// sections and tracks; it returns null on a miss and for any other parameter ID.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            if (m_model == null) return null;

            double x, y;

            switch (Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        x = Groups[i].X;
                        y = Groups[i].Y;
                        if (point.IsCloseTo(x, y, tolerance))
                        {
                            return Groups[i];
                        }
                    }
                    break;

                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                    for (int grp = 0; grp < Groups.Count; grp++)
                    {
                        for (int lcv = 0; lcv < Groups[grp].Stations.Count; lcv++)
                        {
                            Station pstation = Groups[grp].Stations[lcv];
                            if (pstation.FluxPoly != null)
                            {
                                foreach (Polyline3D pline in pstation.FluxPoly)
                                {
                                    // Any non-zero result counts as a hit.
                                    int result = pline.IsCloseTo(point, tolerance);
                                    if (result != 0)
                                    {
                                        return pstation;
                                    }
                                }
                            }
                        }
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Collects every hit rather than the first; a station is listed once even when several of
        /// its polylines are close to the point.
        /// </summary>
        public override bool SelectObjectAt<T>(ref T sel, Point3D pt, float tolerance, bool reset = false)
        {
            if (!IsVisible || !IsSelectable) return false;
            if (m_model == null) return false;

            var l = new List<object>();
            bool selected = false;

            double x, y;

            switch (Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        x = Groups[i].X;
                        y = Groups[i].Y;
                        if (pt.IsCloseTo(x, y, tolerance))
                        {
                            l.Add(Groups[i]);
                        }
                    }
                    break;

                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                    for (int grp = 0; grp < Groups.Count; grp++)
                    {
                        for (int lcv = 0; lcv < Groups[grp].Stations.Count; lcv++)
                        {
                            Station pstation = Groups[grp].Stations[lcv];
                            if (pstation.FluxPoly != null)
                            {
                                foreach (Polyline3D pline in pstation.FluxPoly)
                                {
                                    int result = pline.IsCloseTo(pt, tolerance);
                                    if (result != 0 && !l.Contains(pstation))
                                    {
                                        l.Add(pstation);
                                    }
                                }
                            }
                        }
                    }

                    break;
            }


            // The selection is cleared and extended only when something was hit, so a miss leaves
            // it untouched even when reset is true.
            if (l.Count > 0)
            {
                if (reset)
                    sel.Clear(false);

                sel.AddRange(l);

                selected = true;
            }

            return selected;
        }

        #endregion
    }
    #endregion
}
