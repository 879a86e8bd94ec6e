/*
 * Builds 2D and 3D map layers of propeller-wash sub-grid results for ships that have output
 * meshes. It can show one ship or all ships at once. A class option of -1 selects all ships. Any
 * other value indexes the list from GetShipsWithOutputMesh, which GetShip and both build methods
 * share. For each chosen ship the build methods create its mesh on demand, read a snapshot for the
 * current time and layer option, and pass the grids and each mesh origin to a PropWashMeshLayer.
 * The origin arrays m_x0 and m_y0 are reallocated on every build with one slot per ship, and
 * GetSnapShot also writes into them, so they must be allocated before it runs.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Trees;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using Sentry;
using System;
using System.IO;
using System.Linq;
using Point3D = EVRALIX.Common.Geometry.Point3D;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_Mesh : Parameter
    {
        /// <summary>
        /// Grid origin of each ship's mesh, indexed like the ship list; in single-ship mode only
        /// slot 0 is filled.
        /// </summary>
        protected int[] m_x0;
        protected int[] m_y0;

        /// <summary>
        /// Starts with one class and four layers; BuildLayer2DH and BuildLayer3D later reset m_NC
        /// to the number of ships with output meshes.
        /// </summary>
        public PropWash_Mesh(Model model) : base(model, Parameters.PropWashMesh)
        {

            Name = "Propeller Wash Sub-Grid";
            Desc = "Propeller Wash Sub-Grid";
            Abbr = "";

            m_NC = 1; // Number of classes
            m_NK = 4; // Number of vertical layers
            Group = Group.PropWash;

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

            m_3D = View3DType.BottomTrack;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// A negative class option returns the times of all ships. Otherwise the times come from
        /// the first ship that PropWash.GetShip returns for that option, or null when none matches;
        /// forced is passed on to GetMeshTimes.
        /// </summary>
        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.PropWash == null)
                return null;
            if (m_clsOpt < 0)
                return m_model.PropWash.GetAlltimes();
            var ship = m_model.PropWash.GetShip(m_clsOpt,true);
            if (ship != null && ship.Count > 0)
            {
                return m_model.PropWash.GetMeshTimes(ship[0],null,forced);
            }
            return null;
        }

        /// <summary>
        /// Returns the ship at position clsOpt in the output-mesh ship list, or null for an
        /// out-of-range option; with three ships, clsOpt 2 gives the third ship and clsOpt 3 or -1
        /// gives null.
        /// </summary>
        public ShipInfo GetShip(int clsOpt)
        {
            var ships = m_model.PropWash.GetShipsWithOutputMesh();
            int ii = 0;
            foreach (var item in ships)
            {
                if (Utilities.IsBetween(clsOpt, 0, ships.Count - 1) && ii == clsOpt)
                    return item;
                ii++;
            }
            return null;
        }

        /// <summary>
        /// Fills a PropWashMeshLayer with wash values at the given time, creating the layer when it
        /// is null. Labels are added only to a newly created layer, so rebuilding an existing layer
        /// at later times does not stack duplicate labels. When there are no ships with output
        /// meshes it returns after setting the layer's base properties, leaving the data untouched.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            float snapShotTime = float.NaN;  
            if (m_model.PropWash == null)
                return;
            bool created = false;
            if (layer == null)
            {
                layer = new PropWashMeshLayer(0, m_model, lyrOpts.ClassOption);
                created = true;
            }
            else
            {
                // A new class option clears the times the layer holds, since they belong to the
                // previous selection.
                if (layer.ClassOption != lyrOpts.ClassOption)
                {
                    layer.Times = null;
                }
            }
            layer.Parameter = this;
            layer.Group = Group;
            layer.FixedLayer = false;
            layer.ClassOption = lyrOpts.ClassOption;
            layer.Time = time;
            layer.TimeIdx = timeIdx;
            layer.LayerOption = lyrOpts.LayerOption;
            var ships = m_model.PropWash.GetShipsWithOutputMesh();
            if (ships == null || ships.Count == 0)
                return;
            // m_NC follows the number of ships found, since each ship is one class option.
            m_NC = ships != null ? ships.Count : 1;
            var ship = lyrOpts.ClassOption == -1 ? ships[0] : GetShip(lyrOpts.ClassOption);
            m_x0 = new int[ships.Count];
            m_y0 = new int[ships.Count];
            if (lyrOpts.ClassOption == -1)
            {                
                int ii = 0;

                // One slot per ship; a slot stays null when the ship is outside all its tracks at
                // this time or no snapshot could be read.
                var snapshot = new float[ships.Count][,,];
                foreach (var shipitr in ships)
                {
                    ShipTrackPoint pos = null;
                    if (shipitr.Times != null)
                    {                        
                        // time is in days from the layer's BaseDate; for example, time 1.5 gives
                        // BaseDate plus 36 hours, and the ship position at that moment places its
                        // label.
                        var utctime = ((PropWashMeshLayer)layer).BaseDate.AddDays(time);
                        pos = shipitr.GetPosition(utctime, ((PropWashMeshLayer)layer).BaseDate);
                    }
                    // The mesh is created on first use and kept on the ship for later calls.
                    if (shipitr.Mesh == null)
                        shipitr.Mesh = new PropWashMesh(m_model, shipitr);
                    shipitr.Mesh.IsInterp = ((PropWashMeshLayer)layer).IsInterp;
                    m_x0[ii] = shipitr.Mesh.X0;
                    m_y0[ii] = shipitr.Mesh.Y0;

                    // Snapshots are read only while the time lies within one of the ship's tracks.
                    if (InTrack(shipitr, time))
                    {
                        float[,,] layerOption = shipitr.Mesh.ReadSnapshot(time, lyrOpts.LayerOption, out snapShotTime);
                        if (layerOption != null)
                            snapshot[ii] = layerOption.DeepClone();
                    }
                    // A ship whose position is unknown because it has no Times gets no label here.
                    if (created && pos != null)
                        ((PropWashMeshLayer)layer).Labels.Add(new TextLabel(new Point3D(pos.x, pos.y, 0), shipitr.ToString(), new LabelStyle()));
                    ii++;
                }
                ((PropWashMeshLayer)layer).UpdateData(ships.Count,  snapshot, m_x0, m_y0);             
                ((PropWashMeshLayer)layer).LayerUnits = ((PropWashMeshLayer)layer).GetParUnits();
                string text = string.Format("{0} ({1})", ((PropWashMeshLayer)layer).GetParName(), "(All Ships)");
                if(!layer.IsUserChanged)
                    layer.Name = text;
                // Units follow the chosen layer option, so they change whenever a different layer
                // option is picked.
                m_units = PropWashMeshLayer.GetUnits(lyrOpts.LayerOption);
                layer.Name = Name + " (All Ships)";
            }
            else
            {
                // In single-ship mode the mesh is read whether or not the time is within a track,
                // unlike the all-ships path, and it goes in slot 0.
                if (m_model.PropWash.Ships != null && ship != null && layer is PropWashMeshLayer)
                {
                    float[][,,] snapshot = new float[1][,,];
                    if (ship.Mesh == null)
                        ship.Mesh = new PropWashMesh(m_model, ship);
                    ship.Mesh.IsInterp = ((PropWashMeshLayer)layer).IsInterp;
                    m_x0[0] = ship.Mesh.X0;
                    m_y0[0] = ship.Mesh.Y0;
                    snapshot[0] = ship.Mesh.ReadSnapshot(time, lyrOpts.LayerOption, out snapShotTime);
                    ((PropWashMeshLayer)layer).UpdateData(1, snapshot, m_x0, m_y0);
                    // The label sits at the mesh origin rather than at a ship position.
                    if(created)                      
                        ((PropWashMeshLayer)layer).Labels.Add(new TextLabel(new Point3D(m_x0[0], m_y0[0], 0), ship.ToString(), new LabelStyle()));
                    ((PropWashMeshLayer)layer).LayerUnits = ((PropWashMeshLayer)layer).GetParUnits();
                    string text = string.Format("{0} ({1})", ((PropWashMeshLayer)layer).GetParName(), ship.ToString());
                    if (!layer.IsUserChanged)
                        layer.Name = text;
                    m_units = PropWashMeshLayer.GetUnits(lyrOpts.LayerOption);
                }
                else
                {
                    // With no matching ship, an unchanged name is reset to the parameter name; for
                    // a user-named layer the data is instead replaced with a null snapshot.
                    if(!layer.IsUserChanged)
                        layer.Name = Name;
                    else
                        ((PropWashMeshLayer)layer).UpdateData(1, null, m_x0, m_y0);
                }
            }
        }

        /// <summary>
        /// True when time falls between the first and last point times of any of the ship's tracks;
        /// a ship with no tracks is never in track.
        /// </summary>
        private bool InTrack(ShipInfo ship, double time)
        {
            foreach (var track in ship.Tracks)
            {
                if (time.IsBetween(track.track[0].t, track.track[track.track.Count - 1].t))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads one time record of a ship's mesh file from the model's "#output" folder and
        /// returns three nxl by nyl grids. Planes 0 and 1 are the first two grids of the record,
        /// and plane 2 is the grid picked by lyrOpt. As a side effect it stores the mesh origin in
        /// m_x0[n] and m_y0[n], so those arrays need at least n+1 slots. It returns null when the
        /// file is missing or empty, or when the requested record runs past the end of the file.
        /// </summary>
        public float[,,] GetSnapShot(ShipInfo ship, int timeIdx, int lyrOpt, int n)
        {
            byte[] byteArr;
            float[,,] value = null;
            try
            {
                string path = Path.Combine(m_model.WorkPath, "#output\\", ship.MeshFileName());
                if (File.Exists(path))
                {
                    var fileInfo = new FileInfo(path);
                    var fileSize = fileInfo.Length;
                    if (fileSize > 0)
                    {
                        // FileShare.ReadWrite lets the file be read while another process still
                        // has it open for writing.
                        var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        try
                        {
                            BinaryReader br = new BinaryReader(fs);
                            int z = br.ReadInt32();    // signature for projectpath
                            // The header gives the offset of the first record and the byte size of
                            // each record.
                            int iheadersize = br.ReadInt32();  //offset to snapshot
                            int recordSize = br.ReadInt32();
                            // Grid size and origin are read from byte 52 onward.
                            fs.Seek(52, SeekOrigin.Begin);
                            int numTimeSlices;
                            // With a 20,100-byte file, a 100-byte header and 5,000-byte records,
                            // this gives floor(20000 / 5000) = 4 records.
                            numTimeSlices = recordSize <= 0 ? 0 : (int)Math.Floor((double)(fileSize - iheadersize) / recordSize);

                            int nxl = br.ReadInt32();
                            int nyl = br.ReadInt32();
                            double timeDay = 0;
                            m_x0[n] = br.ReadInt32();
                            m_y0[n] = br.ReadInt32();

                            // loc in file for given snapshot
                            Int64 loc = iheadersize + timeIdx * recordSize;
                            // Each grid is nxl * nyl 4-byte floats, so a 10 by 20 grid takes 800
                            // bytes.
                            int recSize = nxl * nyl * 4;
                            // Record timeIdx starts at iheadersize + timeIdx * recordSize; with a
                            // 100-byte header and 5,000-byte records, index 2 starts at byte
                            // 10,100, and the whole record must lie within the file.
                            if (loc + recordSize <= fileSize)
                            {
                                value = new float[3, nxl, nyl];
                                fs.Seek(loc, SeekOrigin.Begin);
                                timeDay = br.ReadDouble();
                                // Grid data starts 40 bytes after the record start.
                                loc += 40;
                                fs.Seek(loc, SeekOrigin.Begin);
                                byteArr = br.ReadBytes(recSize);
                                int x = 0;
                                int lByteIndex = 0;
                                // Grids are stored with y varying fastest, so the loops fill
                                // value[plane, x, y] with x outer and y inner.
                                for (; x < nxl; x++)
                                {
                                    for (int y = 0; y < nyl; y++)
                                    {
                                        value[0, x, y] = BitConverter.ToSingle(byteArr, lByteIndex);
                                        lByteIndex += 4;
                                    }
                                }

                                // The second grid follows straight after the first, so no seek is
                                // needed.
                                byteArr = br.ReadBytes(recSize);
                                int j = 0;
                                int jByteIndex = 0;
                                for (; j < nxl; j++)
                                {
                                    for (int k = 0; k < nyl; k++)
                                    {
                                        value[1, j, k] = BitConverter.ToSingle(byteArr, jByteIndex);
                                        jByteIndex += 4;
                                    }
                                }
                                // skip gage and travel frequency
                                loc = loc + (2 + lyrOpt) * recSize;
                                // loc still points at the first grid, so (2 + lyrOpt) grids are
                                // skipped; with 800-byte grids and lyrOpt 1, the read starts 2,400
                                // bytes past the first grid.
                                fs.Seek(loc, SeekOrigin.Begin);
                                byteArr = br.ReadBytes(recSize);
                                int nIndex = 0;
                                int nByteIndex = 0;
                                for (; nIndex < nxl; nIndex++)
                                {
                                    for (int k = 0; k < nyl; k++)
                                    {
                                        value[2, nIndex, k] = BitConverter.ToSingle(byteArr, nByteIndex);
                                        // For layer option 3 the values are multiplied by 1000
                                        // before being returned.
                                        if(lyrOpt == 3)
                                            value[2, nIndex, k] *= 1000;
                                        nByteIndex += 4;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Closes the stream whether or not reading succeeded.
                            if (fs != null)
                                fs.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to Sentry rather than thrown, and value is returned as it
                // stands, which is null if the failure came before the grids were allocated.
                SentrySdk.CaptureException(ex);
            }
            return value;
        }

        /// <summary>
        /// Resolves the time index, then returns the bottom elevation as a one-element jagged
        /// array, or null when no elevation is available.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts,int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            var wse = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            if (wse == null)
                return null;
            var topoSigArr = new float[][] { wse };
            return topoSigArr;
        }


        /// <summary>
        /// Builds the same ship data as BuildLayer2DH for the 3D view, then passes the water
        /// surface elevation at this time to Update3D. Nothing is built when the 3D view option is
        /// off, when there is no wash model, or when there is no water elevation.
        /// </summary>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if ((ViewOpt & VIEW_3D) == 0)
                return;
            var wse = m_model.Results.GetWaterElevation(time, timeIdx);
            float snapShotTime = float.NaN; 
            if (m_model.PropWash == null)
                return;
            bool created = false;
            if (wse != null)
            {
                if (layer == null)
                {
                    layer = new PropWashMeshLayer(0, m_model,lyrOpts.ClassOption);
                    layer.IsView3D = true;
                    created = true;                   
                }
                else
                {
                    if (layer.ClassOption != lyrOpts.ClassOption)
                    {
                        layer.Times = null;
                    }
                }

                // The cast holds for layers created here, which are always PropWashMeshLayer.
                var layers = (PropWashMeshLayer)layer;
                var ships = m_model.PropWash.GetShipsWithOutputMesh();
                if (ships == null || ships.Count == 0)
                    return;
                m_NC = ships != null ? ships.Count : 1;
                var ship = lyrOpts.ClassOption == -1 ? ships[0] : GetShip(lyrOpts.ClassOption);                
                m_x0 = new int[ships.Count];
                m_y0 = new int[ships.Count];                
                if (lyrOpts.ClassOption == -1)
                {                    
                    int ii = 0;

                    var snapshot = new float[ships.Count][,,];
                    foreach (var shipitr in ships)
                    {
                        ShipTrackPoint pos = null;
                        if (shipitr.Times != null)
                        {
                            var utctime = layers.BaseDate.AddDays(time);
                            pos = shipitr.GetPosition(utctime, layers.BaseDate);
                        }
                        if (shipitr.Mesh == null)
                            shipitr.Mesh = new PropWashMesh(m_model, shipitr);
                        shipitr.Mesh.IsInterp = layers.IsInterp;
                        m_x0[ii] = shipitr.Mesh.X0;
                        m_y0[ii] = shipitr.Mesh.Y0;
                        
                        if (InTrack(shipitr, time))
                        {
                            float[,,] layerOption = shipitr.Mesh.ReadSnapshot(time, lyrOpts.LayerOption, out snapShotTime);
                            if (layerOption != null)
                                snapshot[ii] = layerOption.DeepClone();
                        }
                        // Unlike the 2D build, a ship with no known position still gets a label,
                        // placed at a default ShipTrackPoint.
                        if (pos == null)
                            pos = new ShipTrackPoint();
                        if (created)
                            layers.Labels.Add(new TextLabel(new Point3D(pos.x, pos.y, 0), shipitr.ToString(), new LabelStyle()));
                        ii++;
                    }

                    layers.UpdateData(ships.Count, snapshot, m_x0, m_y0);
                    layers.LayerUnits = layers.GetParUnits();
                    string text = string.Format("{0} ({1})", layers.GetParName(), "(All Ships)");
                    if (!layers.IsUserChanged)
                        layers.Name = text;
                    m_units = PropWashMeshLayer.GetUnits(lyrOpts.LayerOption);
                    layer.Name = Name + " (All Ships)";
                }
                else
                {
                    if (m_model.PropWash.Ships != null && ship != null && layer is PropWashMeshLayer)
                    {
                        float[][,,] snapshot = new float[1][,,];
                        if (ship.Mesh == null)
                            ship.Mesh = new PropWashMesh(m_model, ship);
                        ship.Mesh.IsInterp = layers.IsInterp;
                        m_x0[0] = ship.Mesh.X0;
                        m_y0[0] = ship.Mesh.Y0;
                        snapshot[0] = ship.Mesh.ReadSnapshot(time, lyrOpts.LayerOption, out snapShotTime);
                        layers.UpdateData(1, snapshot, m_x0, m_y0);
                        if (created)
                            layers.Labels.Add(new TextLabel(new Point3D(m_x0[0], m_y0[0], 0), ship.ToString(), new LabelStyle()));
                        layers.LayerUnits = layers.GetParUnits();
                        string text = string.Format("{0} ({1})", layers.GetParName(), ship.ToString());
                        if (!layers.IsUserChanged)
                            layers.Name = text;
                        m_units = PropWashMeshLayer.GetUnits(lyrOpts.LayerOption);
                    }
                    else
                    {
                        if (!layer.IsUserChanged)
                            layer.Name = Name;
                        else
                            layers.UpdateData(1, null, m_x0, m_y0);
                    }
                }
                ((PropWashMeshLayer)layer).Update3D(viewer, time, timeIdx, wse, null);
                // The layer's properties are set after Update3D, and the layer is marked fixed,
                // unlike the 2D layer.
                layer.Parameter = this;
                layer.FixedLayer = true;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.ClassOption = lyrOpts.ClassOption;
                layer.Group = Group;
                layer.Level = lyrOpts.Level;
                layer.TimeIdx = timeIdx;
                layer.Time = time;
            }
        }
    }
}
