/*
 * Reads a propeller-wash mesh file for one ship and returns x, y and one chosen data layer for a
 * requested time. Open reads the header (block layout, mesh dimensions and an origin offset) and
 * records each snapshot's time and the smallest gap between times. The public ReadSnapshot finds
 * the pair of times around the request and reads one or two blocks through the private overload.
 * It then blends them linearly and, when interpolating, rebuilds the mesh coordinates from the
 * ship's track position. GetPropellerLocation moves that point to the propeller, and SetupMesh
 * lays out a rotated grid around it. Coordinates are stored relative to X0 and Y0.
 */
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.EFDC
{
    public class PropWashMesh
    {

        protected Model m_model;
        protected ShipInfo m_ship;
        protected string m_fileName;
        protected long m_fileSize;
        protected int m_verNum;
        protected int m_headerSize;
        protected int m_blockSize;
        protected int m_fieldSize;
        protected int m_x0;
        protected int m_y0;

        /// <summary>
        /// Default mesh dimensions. Open overwrites them from the file header, and SetupMesh
        /// overwrites them from the snapshot array sizes.
        /// </summary>
        public int num_axial_elems = 50;
        public int num_radial_elems = 20;
        public float mesh_length = 60;
        public float mesh_width = 20;
        protected int m_count;
        protected double m_minDT;
        public int X0 { get { return m_x0; } }
        public int Y0 { get { return m_y0; } }

        /// <summary>
        /// Time of each snapshot, taken from the first double of its block. Entries for blocks that
        /// run past the file end stay 0.
        /// </summary>
        protected double[] m_times;
        /// <summary>
        /// When true, snapshots are blended and the mesh is rebuilt from the ship position. When
        /// false, the nearer stored snapshot is returned unchanged.
        /// </summary>
        public bool IsInterp = true;

        public PropWashMesh(Model model, ShipInfo ship)
        {
            m_model = model;
            m_ship = ship;
            // Without a ship nothing is opened, so m_count stays 0 and ReadSnapshot returns null.
            if (m_ship != null)
            {
                m_fileName = Path.Combine(m_model.WorkPath, "#output\\" + ship.MeshFileName());
                Open(m_fileName);
            }
        }

        public void Open(string fileName)
        {
            if (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                m_fileSize = fi.Length;
                if (m_fileSize > 0)
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open,
                        FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryReader rd = new BinaryReader(fs);
                        m_verNum = rd.ReadInt32();
                        m_headerSize = rd.ReadInt32();
                        m_blockSize = rd.ReadInt32();
                        // The mesh dimensions and origin follow thirteen header ints, at byte 52.
                        fs.Position = 13 * 4;
                        // Counts whole blocks after the header. Example: file 10000 bytes, header
                        // 100, block 990 gives floor(9.99) = 9. A block size of zero or less gives
                        // no snapshots.
                        m_count = (m_blockSize <= 0) ? 0 : (int)Math.Floor((m_fileSize - m_headerSize) / (double)m_blockSize);
                        num_axial_elems = rd.ReadInt32();
                        num_radial_elems = rd.ReadInt32();
                        m_x0 = rd.ReadInt32();
                        m_y0 = rd.ReadInt32();
                        // One four-byte float per axial-radial element.
                        m_fieldSize = num_axial_elems * num_radial_elems * 4;
                        m_times = new double[m_count];
                        m_minDT = double.MaxValue;
                        for (int i = 0; i < m_count; i++)
                        {
                            long pos = m_headerSize + i * m_blockSize;
                            // A trailing partial block is skipped so its time read cannot run past
                            // the end.
                            if ((pos + m_blockSize) <= m_fileSize)
                            {
                                fs.Position = pos;
                                m_times[i] = rd.ReadDouble();
                                if (i > 0)
                                {
                                    double t = m_times[i] - m_times[i - 1];
                                    if (m_minDT > t) m_minDT = t;
                                }
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Fills a [3, axial, radial] array from block timeIdx: x and y come first after a 40-byte
        /// prefix, then the chosen layer. Returns the block time. If the block is incomplete it
        /// returns NaN and leaves result null.
        /// </summary>
        private double ReadSnapshot(BinaryReader rd, int timeIdx, int lyrOpt, ref float[,,] result)
        {
            result = null;
            byte[] data1;

            Stream s = rd.BaseStream;
            double t = double.NaN;
            // A coordinate equal to -9999 shifted by the origin counts as no data and is replaced
            // by NaN.
            float no_data_x = -9999 - m_x0;
            float no_data_y = -9999 - m_y0;
            long pos = m_headerSize + timeIdx * m_blockSize;
            if ((pos + m_blockSize) <= m_fileSize)
            {
                result = new float[3, num_axial_elems, num_radial_elems];
                s.Position = pos;
                t = rd.ReadDouble();
                pos += 40;   // skip time and block header values

                s.Position = pos;
                data1 = rd.ReadBytes(m_fieldSize);
                for (int i = 0, n = 0; i < num_axial_elems; i++)
                {
                    for (int j = 0; j < num_radial_elems; j++)
                    {
                        result[0, i, j] = BitConverter.ToSingle(data1, n);
                        n += 4;
                        if (result[0, i, j] == no_data_x) result[0, i, j] = float.NaN;
                    }
                }

                // The y field follows the x field directly, so no seek is needed.
                data1 = rd.ReadBytes(m_fieldSize);
                for (int i = 0, n = 0; i < num_axial_elems; i++)
                {
                    for (int j = 0; j < num_radial_elems; j++)
                    {
                        result[1, i, j] = BitConverter.ToSingle(data1, n);
                        n += 4;
                        if (result[1, i, j] == no_data_y) result[1, i, j] = float.NaN;
                    }
                }

                // pos still points at the x field, so skipping 2 + lyrOpt fields lands on the
                // chosen layer. For example, lyrOpt 1 reads the fourth field, and lyrOpt 3 values
                // are also multiplied by 1000.
                pos += (2 + lyrOpt) * m_fieldSize;
                s.Position = pos;

                data1 = rd.ReadBytes(m_fieldSize);
                for (int i = 0, n = 0; i < num_axial_elems; i++)
                {
                    for (int j = 0; j < num_radial_elems; j++)
                    {
                        result[2, i, j] = BitConverter.ToSingle(data1, n);
                        if (lyrOpt == 3) result[2, i, j] *= 1000;
                        n += 4;
                    }
                }
            }

            return t;
        }
        /// <summary>
        /// Finds the first i with times[i] − tol ≤ time &lt; times[i+1] + tol. Example: times 0,
        /// 0.5, 1.0 and time 0.8 give i = 1 and fraction 0.6. With IsInterp false that rounds up to
        /// index 2. A time outside the range leaves null and a NaN fraction.
        /// </summary>
        public float[,,] ReadSnapshot(double time, int lyrOpt, out float fraction)
        {
            float[,,] result = null;
            fraction = float.NaN;
            if (m_count > 0)
            {
                double tol = 1e-6;
                int timeIdx = -1;
                // At least two snapshots are needed. With one, timeIdx stays −1 and null is
                // returned.
                for (int i = 0; i < m_count - 1; i++)
                {
                    if (time >= m_times[i] - tol && time < m_times[i + 1] + tol)
                    {
                        timeIdx = i;
                        fraction = (float)((time - m_times[i]) / (m_times[i + 1] - m_times[i]));
                        if (!IsInterp && fraction > 0.5)
                        {
                            timeIdx += 1;
                        }
                        break;
                    }
                }
                if (timeIdx >= 0)
                {
                    // The ship position is looked up at the date that lies time days after the
                    // model's base date.
                    ShipTrackPoint p = (IsInterp)
                                      ? m_ship.GetPosition(m_model.Timing.DateBase.AddDays(time), m_model.Timing.DateBase)
                                      : null;

                    using (FileStream fs = new FileStream(m_fileName, FileMode.Open,
                         FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryReader rd = new BinaryReader(fs);

                        ReadSnapshot(rd, timeIdx, lyrOpt, ref result);

                        // A fraction of 0 (an exact hit on a stored time) reads only one block.
                        // Without interpolation the mesh is not rebuilt.
                        if (result != null && fraction > 0 && IsInterp)
                        {
                            float[,,] result1 = null;
                            ReadSnapshot(rd, timeIdx + 1, lyrOpt, ref result1);

                            if (result1 != null)
                            {
                                for (int i = 0; i < num_axial_elems; i++)
                                {
                                    for (int j = 0; j < num_radial_elems; j++)
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            // Linear blend per component: a value of 2 moving to 6
                                            // with fraction 0.25 becomes 3.
                                            result[k, i, j] += fraction * (result1[k, i, j] - result[k, i, j]);
                                        }
                                    }
                                }
                                // The mesh is rebuilt only when both snapshots were read and a
                                // ship position was found. Otherwise the blended file coordinates
                                // are kept.
                                if (p != null)
                                {
                                    GetPropellerLocation(p);
                                    SetupMesh(m_ship, p, ref result);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Moves the track point in place, back along the heading by distToProps and forward again
        /// by distFromStern. A missing or nonpositive length falls back to 80 before halving. A
        /// negative ais_to_stern uses that half length. Example: length 100, negative ais_to_stern,
        /// dist_from_stern 5 and h = 90 shift x by −45.
        /// </summary>
        private void GetPropellerLocation(ShipTrackPoint pt)
        {
            float length = (m_ship.length.GetValueOrDefault() > 0f ? m_ship.length.GetValueOrDefault() : 80f) / 2f;
            float distToProps = m_ship.ais_to_stern.GetValueOrDefault() < 0f ? length : m_ship.ais_to_stern.GetValueOrDefault();
            float distFromStern = m_ship.dist_from_stern.GetValueOrDefault() > 0f ? m_ship.dist_from_stern.GetValueOrDefault() : 0f;

            // 90 − h turns the heading into the angle used for cos and sin, so h = 90 gives 0 and
            // the shift lies along x.
            double a = (90 - pt.h) * Math.PI / 180d;
            float sina = (float)Math.Sin(a);
            float cosa = (float)Math.Cos(a);
            float transPtX = (float)(pt.x - distToProps * cosa);
            float transPtY = (float)(pt.y - distToProps * sina);
            float x = transPtX + distFromStern * cosa;
            float y = transPtY + distFromStern * sina;
            pt.x = x;
            pt.y = y;
        }
        /// <summary>
        /// Builds a local grid: lateral offsets from mesh_b_min to mesh_b_max across the radial
        /// index, and axial distances from mesh_a_min to mesh_a_max along the axial index. It
        /// rotates the grid by the heading, moves it to pt, and writes the points into data[0] and
        /// data[1] relative to the origin. data[2] is left as read.
        /// </summary>
        private void SetupMesh(ShipInfo ship, ShipTrackPoint pt, ref float[,,] data)
        {
            double aCoord, bCoord;
            double[] aVec = new double[num_axial_elems];
            double[] bVec = new double[num_axial_elems];
            float[,] aMesh = new float[num_axial_elems, num_radial_elems];
            float[,] bMesh = new float[num_axial_elems, num_radial_elems];

            // The mesh length and width come from the model settings; the dimensions stay those of
            // the snapshot data read from the file, which the local arrays above were sized with.
            num_axial_elems = data.GetLength(1);
            num_radial_elems = data.GetLength(2);
            mesh_length = m_model.PropWash.mesh.mesh_length;
            mesh_width = m_model.PropWash.mesh.mesh_width;

            double mult = m_model.PropWash.parms.efflux_zone_mult;   // user config. param.

            double heading = pt.h;
            if (pt.p < 0)   // if going backwards need to reverse the efflux angle
                heading += 180;
            // (180 − heading) in radians. Example: heading 180 gives 0, so lateral offsets map to
            // x and axial distances to +y from the propeller.
            double rot = 2 * Math.PI * (180 - heading) / 360;
            double sinrot = Math.Sin(rot);
            double cosrot = Math.Cos(rot);

            // Span between the outermost propellers. One propeller or missing values give 0.
            double bmin_dim = ((ship.num_props ?? 0) - 1) * (ship.dist_between_props ?? 0.0);

            // Example: mesh_width 20, prop_diam 4, two propellers 6 apart give bmin_dim 6 and a
            // lateral range of −70 to 70.
            double mesh_b_min = -0.5 * mesh_width * ((ship.prop_diam ?? 0.0f) + 0.5 * bmin_dim);  // data points in the y-direction / lateral area of prop influence

            double mesh_b_max = 0.5 * mesh_width * ((ship.prop_diam ?? 0.0f) + 0.5 * bmin_dim);  // data points

            double delb = (mesh_b_max - mesh_b_min) / (num_radial_elems - 1);

            // ?? binds more loosely than *, so it applies to the whole product. Example: mult 2
            // and diameter 4 give 4, and mesh_length 60 gives mesh_a_max 240, so dela is 236 / 49
            // with 50 axial elements.
            double mesh_a_min = 0.5 * mult * ship.prop_diam ?? 0.0f;  // special a for nearfield calc

            double mesh_a_max = (mesh_length) * ship.prop_diam ?? 0.0f;  // for the wake

            double dela = (mesh_a_max - mesh_a_min) / (num_axial_elems - 1);

            for (int i = 0; i < num_axial_elems; i++)
            {
                // Centerline points have zero lateral offset and advance along the axial
                // direction.
                aVec[i] = 0;
                bVec[i] = mesh_a_min + i * dela;  // axial elements values/locations
                for (int j = 0; j < num_radial_elems; j++)
                {
                    aMesh[i, j] = (float)(mesh_b_min + j * delb); // radial element locations
                    bMesh[i, j] = (float)(mesh_a_min + i * dela); // axial element locations
                } // radial elements
            } // axial elements

            for (int i = 0; i < num_axial_elems; i++)   // axial element data
            {
                aCoord = aVec[i];
                bCoord = bVec[i];
                // Standard 2-D rotation by rot followed by a shift to the propeller position.
                aVec[i] = aCoord * cosrot - bCoord * sinrot + pt.x;  // desired x coord value
                bVec[i] = aCoord * sinrot + bCoord * cosrot + pt.y;  // desired y value
                for (int j = 0; j < num_radial_elems; j++)
                {
                    if (!float.IsNaN(aMesh[i, j]))  // radial element data
                    {
                        aCoord = aMesh[i, j];
                        bCoord = bMesh[i, j];
                        aMesh[i, j] = (float)(aCoord * cosrot - bCoord * sinrot + pt.x);
                        bMesh[i, j] = (float)(aCoord * sinrot + bCoord * cosrot + pt.y);
                    }
                } // radial elements
            } // axial elements

            for (int i = 0; i < num_axial_elems; i++)   // axial element data
            {
                for (int j = 0; j < num_radial_elems; j++)
                {
                    // Only elements whose x read from the file is valid get new coordinates, so
                    // no-data elements stay NaN.
                    if (!float.IsNaN(data[0, i, j]))  // radial element data
                    {
                        data[0, i, j] = aMesh[i, j] - m_x0;
                        data[1, i, j] = bMesh[i, j] - m_y0;
                    }
                } // radial elements
            } // axial elements

        }

    }
}
