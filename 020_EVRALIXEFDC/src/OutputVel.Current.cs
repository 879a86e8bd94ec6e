/*
 * Reads a binary velocity output file in several layout versions, turns face velocities into
 * cell-centre east/north velocities, and returns them as [component][cell][layer] arrays. Open
 * picks the file and lets the base class read the version. It then calls the ScanData method that
 * matches that version, which reads the header and the four RSSBC face-factor arrays and sets the
 * header, block, field and layer sizes that every later seek relies on. ReadData reads one
 * whole-domain snapshot and passes it to RotateDomainVelocities, which fills the shared m_Vel
 * array that the U, V, W and vector results are sliced from. Requests for selected cells go
 * through ReadCellData instead, which reads only those cells and their north and east neighbours
 * unrotated and rotates each one with RotateCellVelocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Velocity output reader built on Output; scanning must run before any read, since the
    /// rotation code indexes the RSSBC arrays and uses m_KC and m_LC as set by the ScanData
    /// methods.
    /// </summary>
    public class OutputVel : Output
    {
        /// <summary>
        /// Face factors read from the file header by ReadRSSBC, holding LC + 3 entries each; the
        /// rotation methods index them by cell ID, not by the zero-based cell position.
        /// </summary>
        public float[] RSSBCE;
        public float[] RSSBCW;
        public float[] RSSBCS;
        public float[] RSSBCN;
        /// <summary>
        /// Rotated whole-domain velocities as [component][cell][layer], rebuilt by every
        /// RotateDomainVelocities call and sliced by ReadData.
        /// </summary>
        protected float[][][] m_Vel;

        public OutputVel(Model model, string fileName = "")
            : base(model, fileName)
        {
            // These defaults suit the oldest layouts; the ScanData methods overwrite them once the
            // file version is known.
            m_verMax = 8400;
            m_model = model;
            m_HeaderSize = 20;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            if (string.IsNullOrEmpty(fileName))
            {
                // With no file name given, the default is the velocity file in the model's output
                // folder.
                m_FileName = System.IO.Path.Combine(model.WorkPath, @"#output\EE_VEL.OUT");
            }
            ComputedSGZ = true;
        }
        public override void Open(string fileName, bool isScan = false)
        {
            // If the expected file is missing, it falls back to the vector file name in the same
            // folder; the passed name is replaced only when it does not exist either.
            if (!File.Exists(m_FileName))
            {
                m_FileName = System.IO.Path.Combine(m_model.WorkPath, @"#output\VELVECH.OUT");
                if (!File.Exists(fileName)) fileName = m_FileName;
            }
            // A missing file ends the call quietly and leaves the reader unopened and unscanned.
            if (!File.Exists(fileName)) return;

            base.Open(fileName);
            // The header is scanned only on request and only once, so a second scan call on an
            // open reader does nothing.
            if (!m_IsOpened || !isScan || m_IsScanned)
                return;

            // Parameter entries are rebuilt from scratch, so a rescan never keeps stale items from
            // an earlier layout.
            m_items.Clear();

            if (m_ver >= 8400)
                m_IsScanned = ScanData8400();
            else if (m_ver >= 8300)
                m_IsScanned = (m_model.Grid.ControlData.GridVertical.Option != default(VerticalGridOption)) ? ScanData8300() : ScanData7300();
            else if (m_ver >= 7300)
                m_IsScanned = ScanData7300();
            else if (m_ver >= 7202)
                m_IsScanned = ScanData7202();
            else if (m_ver >= 103)
                m_IsScanned = ScanData1030();
            else if (m_ver >= 102)
                m_IsScanned = ScanData1020();
            else
                m_IsScanned = ScanData0000();

            // ForceSGZ is reset before the block size is computed, because Get_BlockSzize reads it
            // through IsSGZ.
            ForceSGZ = false;
            if (m_ver < 8400)
            {
                // Before version 8400, this recomputed size replaces the block size set by the
                // ScanData method, so sigma-zed grids get a block that skips inactive layers.
                m_BlockSize = Get_BlockSzize();
            }

            m_FileName = fileName;

            // A layer count that differs from the grid makes every offset wrong, so the file is
            // closed and marked unscanned.
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_VEL file: KC does not match!");
                Close();
                m_IsScanned = false;
            }
            if (m_IsScanned && !HeaderMatchesGrid("EE_VEL.OUT"))
            {
                m_IsScanned = false;
            }
        }
        /// <summary>
        /// Version 8400 stores its sizes in the header itself: header size, block size, vertical
        /// option and the number of active 3D cells, then the grid counts.
        /// </summary>
        public bool ScanData8400()
        {
            int k = 0;
            m_HeaderSize = m_Reader.ReadInt32();  //HeaderSize
            m_BlockSize = m_Reader.ReadInt32();   //BlockSize
            m_IGRIDV = m_Reader.ReadInt32();      //Grid vertical option
            m_Cell3D = m_Reader.ReadInt32();      //Varible 3D cells 
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            ReadRSSBC();

            m_TimeIsDouble = true;
            m_TimeOffset = 4;
            m_FieldOffset = 16; //BlockSize + TIME
            k = 0;
            // VEL is three components over 3 * m_Cell3D values; U, V and W are chained on the
            // position that AddParam returns, each covering m_Cell3D values.
            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_Cell3D, k);
            k = AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_Cell3D, k);
            k = AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_Cell3D, k);
            k = AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_Cell3D, k);

            m_LayerSize = 12; // 4 * 3
            // Cell size is zero because cells hold different numbers of layers here; the field
            // size comes from the stored block size instead.
            m_CellSize = 0;
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }
        /// <summary>
        /// Computes the byte size of one time block for layouts before 8400. Each layer holds 12
        /// bytes (U, V, W) from version 102 on and 8 bytes before it, plus a 12-byte lead and a
        /// 4-byte timestamp from 7300 on. For example, at version 7300 with KC = 2 and LC = 10 and
        /// no SGZ, the size is 12 + 12 * 2 * 10 + 4 = 256.
        /// </summary>
        public long Get_BlockSzize()
        {
            long sz = 0;

            sz = 12; //IV, N, M
            if (m_ver > 101)
            {
                // With SGZ, each cell stores only its active layers KL..KC, so a cell with KL = 2
                // and KC = 3 adds 2 * 12 = 24 bytes.
                if (IsSGZ(ForceSGZ))
                {
                    for (int l = 0; l < m_LC; l++)
                    {
                        sz += 12 * (KC - m_model.Grid.Cells[l].KL + 1);
                    }
                }
                else
                {
                    sz += 12 * KC * m_LC;
                }
            }
            else
            {
                if (IsSGZ(ForceSGZ))
                {
                    for (int l = 0; l < m_LC; l++)
                    {
                        sz += 8 * (KC - m_model.Grid.Cells[l].KL + 1);
                    }
                }
                else
                {
                    sz += 8 * KC * m_LC;
                }
            }
            if (m_ver >= 7300)
            {
                sz += 4; // +adding timestamp
            }
            return sz;
        }
        /// <summary>
        /// Reads the 8300 header, where the header size is stored in the file and the vector values
        /// are interleaved per layer.
        /// </summary>
        public bool ScanData8300()
        {
            //ver 6.2+
            long offset = m_Reader.ReadInt32();   //HeaderSize
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            ReadRSSBC();

            var total3D = TotalCells3D(LC);

            // VEL, UCON and UCONV all map to the same three-component record; U, V and W are
            // single components at byte offsets 0, 4 and 8 inside each 12-byte layer.
            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.UCON, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.UCONV, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_TimeIsDouble = true;
            m_HeaderSize = offset;
            m_TimeOffset = 4;
            m_FieldOffset = 16; //BlockSize + TIME

            //layersize =  m_KC * 4 * 3

            m_LayerSize = 12; // 4 * 3
            // Fixed stride per cell, KC layers of 12 bytes; Open replaces the block size below
            // with the Get_BlockSzize result for SGZ grids.
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        public bool ScanData7300()
        {
            //ver 6.2+
            long offset = m_Reader.ReadInt32();   //HeaderSize
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();
            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_KC, 8);

            //layersize =  m_KC * 4 * 3
            m_LayerSize = 12; // 4 * 3
            m_CellSize = m_KC * m_LayerSize;
            // The header size is computed rather than taken from the stored value; the 16 * (LC +
            // 3) term is exactly the four RSSBC arrays that ReadRSSBC reads. With LC = 100 it is
            // 24 + 16 * 103 = 1672 bytes.
            m_HeaderSize = 24 + 4 * (m_LC + 3) * 4;
            m_FieldOffset = 16; //BlockSize + TIME
            m_TimeOffset = 4;
            m_TimeIsDouble = true;

            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        public bool ScanData7202()
        {
            //ver 5.3+
            long offset = m_Reader.ReadInt32();   //HeaderSize
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_KC, 8);

            //layersize =  m_KC * 4 * 3
            m_LayerSize = 12; // 4 * 3
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 24 + 4 * (m_LC + 3) * 4;
            // This layout has no block-size field or double timestamp ahead of the data, so the
            // field starts 12 bytes into each block and the time is a float.
            m_FieldOffset = 12; //BlockSize and TIME are absent 
            m_TimeOffset = 4;
            m_TimeIsDouble = false;

            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        public bool ScanData1030()
        {
            //ver 4.0+
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();            
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_KC, 8);

            //layersize =  m_KC * 4 * 3
            m_LayerSize = 12; // 4 * 3
            m_CellSize = m_KC * m_LayerSize;
            // The header has no stored size field, so the fixed part is 4 bytes shorter than in
            // the 7202 and 7300 layouts.
            m_HeaderSize = 20 + 4 * (m_LC + 3) * 4;
            m_FieldOffset = 12; //BlockSize and TIME are absent 
            m_TimeOffset = 4;
            m_TimeIsDouble = false;

            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        /// <summary>
        /// The 1020 layout has no RSSBC arrays, so they keep whatever values they held before.
        /// </summary>
        public bool ScanData1020()
        {
            //ver 3
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();           
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            AddParam(Parameters.VEL, 3, m_KC, 1, 0, typeof(float), 3 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 3, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.W, 1, m_KC, 3, 2, typeof(float), m_KC, 8);

            //layersize =  m_KC * 4 * 3
            m_LayerSize = 12; // 4 * 3
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 20;
            m_FieldOffset = 12; //BlockSize and TIME are absent 
            m_TimeOffset = 4;
            m_TimeIsDouble = false;

            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        public bool ScanData0000()
        {
            //ver 2
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            // The oldest layout stores only U and V, so VEL has two components and each layer
            // takes 8 bytes.
            AddParam(Parameters.VEL, 2, m_KC, 1, 0, typeof(float), 2 * m_KC, 0);
            AddParam(Parameters.U, 1, m_KC, 2, 0, typeof(float), m_KC, 0);
            AddParam(Parameters.V, 1, m_KC, 2, 1, typeof(float), m_KC, 4);

            //layersize =  m_KC * 4 * 2
            m_LayerSize = 8; // 4 * 2
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 20;
            m_FieldOffset = 12; //BlockSize and TIME are absent 
            m_TimeOffset = 4;
            m_TimeIsDouble = false;

            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }
        /// <summary>
        /// Reads four consecutive float arrays of LC + 3 entries (east, west, south, north) in one
        /// ReadBytes call and splits that buffer with BlockCopy.
        /// </summary>
        void ReadRSSBC()
        {
            var n = m_LC + 3; //IV, N, M

            RSSBCE = new float[n];
            RSSBCW = new float[n];
            RSSBCS = new float[n];
            RSSBCN = new float[n];

            var bytesToRead = n * 4;

            // Four arrays of n floats each take 4 * n * 4 bytes, which is why the read size is
            // four times bytesToRead.
            var data = m_Reader.ReadBytes(4 * bytesToRead);

            Buffer.BlockCopy(data, 0, RSSBCE, 0, bytesToRead);
            Buffer.BlockCopy(data, bytesToRead, RSSBCW, 0, bytesToRead);
            Buffer.BlockCopy(data, 2 * bytesToRead, RSSBCS, 0, bytesToRead);
            Buffer.BlockCopy(data, 3 * bytesToRead, RSSBCN, 0, bytesToRead);
        }
        /// <summary>
        /// Unpacks a version 8400 block laid out by component: every active U value for all 3D
        /// cells first, then every V value, then every W value. Each block is m_Cell3D floats long.
        /// </summary>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Vel != null && m_TimeIdx == timeIdx)
                return m_Vel;
            ReadBuffer(timeIdx);
   
            float[][][] values = new float[3][][];
            for (var i = 0; i < 3; i++) values[i] = new float[m_LC][];

            int bufSz = m_Cell3D;
            int ps = 0;
            for (int j = 0; j < m_LC; j++)
            {
                var cell = m_model.Grid.Cells[j];

                // Only layers KL..KC are stored; they are copied into slots KL - 1 onward. For
                // example, with KL = 2 and KC = 3, two values land in slots 1 and 2, and the next
                // cell starts two values later in the file.
                int sk = cell.KL - 1;
                int n = m_KC - cell.KL + 1;

                for (int i = 0; i < 3; i++)
                {
                    values[i][j] = new float[m_KC];
                    Buffer.BlockCopy(m_Buffer, (ps + i * bufSz) * 4, values[i][j], sk * 4, n * 4);
                }
                ps += n;
            }
            return values;
        }
        /// <summary>
        /// Unpacks the 8300 SGZ layout, where each cell stores its active layers one after another
        /// and each layer holds U, V and W side by side.
        /// </summary>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Vel != null && m_TimeIdx == timeIdx)
                return m_Vel;
            ReadBuffer(timeIdx);

            float[][][] values;
            values = ArrayResize.New<float>(3, m_LC, m_KC);

            int k, i;
            int offset = 0;
            int q = 0;
            for (int j = 0; j < m_LC; j++)
            {
                var cell = m_model.Grid.Cells[j];

                int sk = cell.KL - 1;
                int n = m_KC - cell.KL + 1;
                for (k = sk; k < m_KC; k++)
                {
                    offset = q + (k - sk) * 12;
                    for (i = 0; i < 3; i++)
                    {
                        values[i][j][k] = BitConverter.ToSingle(m_Buffer, offset);
                        offset += 4;
                    }
                }
                // q advances by the 12 * n bytes that this cell used, so the next cell's first
                // layer follows straight on.
                q += 3 * n * 4;
            }
            return values;
        }
        /// <summary>
        /// Unpacks layouts with a fixed stride of itemsInCell * KC floats per cell, so inactive
        /// layers take up space in the file but are not copied.
        /// </summary>
        public float[][][] ReadField_7_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Vel != null && m_TimeIdx == timeIdx)
                return m_Vel;
            ReadBuffer(timeIdx);

            float[][][] values;
            values = ArrayResize.New<float>(3, m_LC, m_KC);

            int k, i;
            int offset = 0;
            int itemsInCell = ((m_ver > 101) ? 3 : 2);
            for (int j = 0; j < m_LC; j++)
            {
                int sk = IsSGZ(false) ? m_model.Grid.Cells[j].KL - 1 : 0;
                for (k = sk; k < m_KC; k++)
                {
                    // For example, with three components, KC = 4, cell j = 2 and layer k = 1, the
                    // offset is (2 * 3 * 4 + 1 * 3) * 4 = 108 bytes.
                    offset = (j * itemsInCell * m_KC + k * itemsInCell) * 4; //4 bytes per float
                    for (i = 0; i < itemsInCell; i++)
                    {
                        values[i][j][k] = BitConverter.ToSingle(m_Buffer, offset);
                        offset += 4;
                    }
                }
            }
            return values;
        }


        /// <summary>
        /// Turns face velocities into cell-centre velocities and rotates them from grid directions
        /// into east/north components, storing the result in m_Vel.
        /// </summary>
        public void RotateDomainVelocities(float[][][] V)
        {
            if (V == null) return;

            m_Vel = ArrayResize.New<float>(3, m_LC, m_KC);
            try
            {
                int k;
                for (int j = 0; j < m_LC; j++)
                {
                    var cell = m_model.Grid.Cells[j];
                    var cn = cell.North;
                    var ce = cell.East;
                    var l = cell.ID;
                    // Neighbour IDs are one-based, so the matching array row is ID - 1; -1 marks a
                    // missing neighbour.
                    var eIDX = (ce != null) ? ce.ID - 1 : -1;
                    var nIDX = (cn != null) ? cn.ID - 1 : -1;


                    var sk = cell.KL - 1;

                    for (k = sk; k < m_KC; k++)
                    {
                        // A missing east or north neighbour adds a zero face velocity to the
                        // average.
                        var u1 = (ce == null) ? 0 : V[0][eIDX][k];
                        var v1 = (cn == null) ? 0 : V[1][nIDX][k];
                        var u2 = V[0][j][k];
                        var v2 = V[1][j][k];
                        // The centre value is half the weighted sum of the two opposite faces. For
                        // example, with own U = 2, east U = 4 and both factors 1, the result is
                        // 0.5 * (4 + 2) = 3.
                        u2 = 0.5f * (RSSBCE[l] * u1 + RSSBCW[l] * u2);
                        v2 = 0.5f * (RSSBCN[l] * v1 + RSSBCS[l] * v2);

                        // The CUE/CVE/CUN/CVN coefficients rotate (u, v) into east and north; with
                        // CUE = CVN = 1 and the cross terms 0, the values pass through unchanged.
                        m_Vel[0][j][k] = cell.CUE * u2 + cell.CVE * v2;
                        m_Vel[1][j][k] = cell.CUN * u2 + cell.CVN * v2;
                        // W is vertical, so it is copied without averaging or rotation.
                        m_Vel[2][j][k] = V[2][j][k];
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show($"Rotate Velocity Error: {ex.Message}");
            }
        }

        /// <summary>
        /// Rotates one cell into output row i. LL, LE and LN are the row numbers of the cell and of
        /// its east and north neighbours within values, with -1 for a missing neighbour; the RSSBC
        /// arrays are still indexed by cell.ID.
        /// </summary>
        public void RotateCellVelocity(Cell cell, float[][][] values, ref float[][][] result, int i, int LL, int LE, int LN)
        {
            if (cell == null || values == null) return;
            var l = cell.ID;
            var sk = cell.KL - 1;
            try
            {
                int k;

                for (k = sk; k < m_KC; k++)
                {
                    var u1 = (LE == -1) ? 0 : values[0][LE][k];
                    var v1 = (LN == -1) ? 0 : values[1][LN][k];
                    var u2 = values[0][LL][k];
                    var v2 = values[1][LL][k];
                    v2 = 0.5f * (RSSBCN[l] * v1 + RSSBCS[l] * v2);
                    u2 = 0.5f * (RSSBCE[l] * u1 + RSSBCW[l] * u2);

                    result[0][i][k] = cell.CUE * u2 + cell.CVE * v2;
                    result[1][i][k] = cell.CUN * u2 + cell.CVN * v2;
                    // W is zero when the source has only two components, as in the oldest layout.
                    result[2][i][k] = (LL == -1 || values.Length < 3) ? 0 : values[2][LL][k]; // no rotation needed for w
                }
            }
            catch (Exception ex)
            {
                DialogService.Show($"Rotate Velocity Error: {ex.Message}");
            }
        }

        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            // A time index beyond the last snapshot returns null before any file access.
            if (timeIdx >= SnapShots)
                return null;

            var LC = (cellIdx is null) ? m_LC : cellIdx.Length;
            if (LC == 0) return null;
            // A cell selection takes the neighbour-aware path in ReadCellData instead of reading
            // and rotating the whole domain.
            if (cellIdx != null)
            {
                return ReadCellData(parId, timeIdx, cellIdx);
            }

            string meta = null;
            if (RenderTiming.Enabled)
                meta = $"par={parId} LC={LC} timeIdx={timeIdx}";
            using var scope = RenderTiming.Begin("Output.ReadData", meta);

            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_VEL file: KC does not match!");
                return null;
            }

            // Version 8400 and later are read by component, 8300 by packed layers, and older
            // layouts by fixed stride.
            if (m_ver >= 8400)
                values = ReadDataWC_ByPar(parId, timeIdx, true);
            else if (m_ver >= 8300)
                values = ReadData083(parId, timeIdx);
            else
                values = ReadField_7_3_0(parId, timeIdx, cellIdx);

            if (values == null) return null;

            // A raw array is rotated into m_Vel; when the cached m_Vel itself comes back, it is
            // already rotated and is used as is.
            if (!ReferenceEquals(values, m_Vel))
                RotateDomainVelocities(values);

            switch (parId)
            {
                case Parameters.E:
                // These vector parameters all return the full three-component rotated field.
                case Parameters.VEL:
                case Parameters.UR:
                case Parameters.VR:
                case Parameters.UCON:
                case Parameters.UCONV:
                    return GetDataForSelectedCells(m_Vel, 3, m_KC, cellIdx);
                case Parameters.U:
                    // Single components are wrapped as a one-component array so that
                    // GetDataForSelectedCells handles them like the vector case.
                    return GetDataForSelectedCells(new float[][][] { m_Vel[0] }, 1, m_KC, cellIdx);
                case Parameters.V:
                    return GetDataForSelectedCells(new float[][][] { m_Vel[1] }, 1, m_KC, cellIdx);
                case Parameters.W:
                    return GetDataForSelectedCells(new float[][][] { m_Vel[2] }, 1, m_KC, cellIdx);
            }

            return null;
        }
        /// <summary>
        /// Returns face velocities before rotation for the given cells; every version below 8400
        /// goes through the 083 cell reader.
        /// </summary>
        public float[][][] ReadVelocities_UnRotated(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_VEL file: KC does not match!");
                return null;
            }
            if (m_ver >= 8400)
                return ReadCell_084(parId, timeIdx, cellIdx, true);
            else
                return ReadData083_Cell(parId, timeIdx, cellIdx);
        }


        /// <summary>
        /// Rotating a cell needs its east and north neighbours, so those are read along with the
        /// selected cells, and the list is deduplicated so each cell is read only once.
        /// </summary>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int n = cellIdx.Length, i, L, LE, LN;

            // Step 1: Add selected cell indices
            var cellList = new List<int>();


            //Loop to include N and E cells. Note the cells will be duplicated & removed later
            for (var j = 0; j < n; j++)
            {
                i = cellIdx[j];

                var cell = m_model.Grid.Cells[i];
                if (cell == null)
                    continue;
                cellList.Add(i);
                if (cell.North != null)
                    cellList.Add(cell.North.ID - 1);
                if (cell.East != null)
                    cellList.Add(cell.East.ID - 1);
            }


            // Rows in values follow the order of this distinct list, so IndexOf below maps each
            // grid index to its row.
            var cells = cellList.Distinct().ToList();
            var values = ReadVelocities_UnRotated(Parameters.VEL, timeIdx, cells.ToArray());
            if (values == null)
                return null;
            // Output rows follow cellIdx order; rows for null cells are skipped and keep the
            // contents they were allocated with.
            var results = ArrayResize.New<float>(3, n, m_KC);

            //Loop to calculate the rotatated velocity for the selected cells
            for (var j = 0; j < n; j++)
            {
                i = cellIdx[j];

                var cell = m_model.Grid.Cells[i];
                if (cell == null)
                    continue;

                L = cells.IndexOf(i);
                LN = (cell.North != null) ? cells.IndexOf(cell.North.ID - 1) : -1;
                LE = (cell.East != null) ? cells.IndexOf(cell.East.ID - 1) : -1;

                RotateCellVelocity(cell, values, ref results, j, L, LE, LN);
            }
            return results;
        }

        /// <summary>
        /// Reads one whole-domain snapshot in the 8300 layout, opening the stream only for the read
        /// and closing it again when it was closed before.
        /// </summary>
        public float[][][] ReadData083(Parameters parId, int timeIdx)
        {
            int j, l = m_LC;
            var values = (float[][][])null;

            var wasOpened = m_IsOpened;
            if (!wasOpened)
                Open(false);

            // For example, a 1672-byte header, a 256-byte block, time index 2 and a 16-byte field
            // offset give 1672 + 512 + 16 = 2200.
            var offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            m_Stream.Position = offset;

            var blockSize = (int)m_BlockSize;
            var data = m_Reader.ReadBytes((int)m_FieldSize);
            if (!wasOpened)
                Close();

            int cellStep = 0;
            ArrayResize.Resize3D(ref values, 3, m_LC, m_KC);
            for (int i = 0; i < m_LC; i++)
            {
                j = IsSGZ(false) ? m_model.Grid.Cells[i].KL - 1 : 0;
                // GetData is passed the cell's first active layer, and cellStep carries its
                // position through the field buffer from one cell to the next.
                offset = GetData(offset, j, m_KC, 3, i, data, ref cellStep, ref values, parId == Parameters.VEL);
            }
            return values;
        }

        /// <summary>
        /// Reads selected cells by seeking to each cell's own position, so only those cells' bytes
        /// are read from the stream.
        /// </summary>
        public float[][][] ReadData083_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            var j = 0;
            int dim = ((m_ver > 101) ? 3 : 2);
            int cellCount = cellIdx.Length;
            var values = (float[][][])null;
            ArrayResize.Resize3D(ref values, dim, cellCount, m_KC);

            var offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            var wasOpened = IsOpened;
            if (!wasOpened)
                Open(false);

            var firstOffset = offset;
            Cell cell = null;
            for (var i = 0; i < cellCount; i++)
            {
                var Index = (cellIdx == null) ? i : cellIdx[i];
                if (Index >= 0)
                    cell = m_model.Grid.Cells[Index];
                if (cell != null)
                {
                    j = cell.KL - 1;
                    if (!IsSGZ(false))
                    {
                        // Without SGZ, every cell has the same size, so the position is simply
                        // index times m_CellSize.
                        offset = firstOffset + Index * m_CellSize;
                    }
                    else
                    {
                        // With SGZ, the cell sizes vary, so GetCellPositionSGZ supplies the
                        // position, which is then scaled by the component count.
                        offset = firstOffset + GetCellPositionSGZ(Index) * dim;
                    }
                    GetCellData_083(ref offset, ref m_Stream, ref m_Reader, j, m_KC, dim, cellCount, i, ref values, parId == Parameters.VEL);
                }
            }
            if (!wasOpened)
                Close();

            return values;
        }

        /// <summary>
        /// Reads every cell unrotated and rotates each with its own row as the source index; a time
        /// index past the last snapshot leaves vels null, so RotateCellVelocity returns at once and
        /// the results stay as allocated.
        /// </summary>
        public float[][][] GetRotatedVelocity(Grid grd, int timeIdx)
        {
            int LC = grd.LC;
            int KC = grd.KC;
            float[][][] vels = (timeIdx >= SnapShots) ? null : ReadVelocities_UnRotated(Parameters.VEL, timeIdx, Enumerable.Range(0, LC).ToArray());
            float[][][] results = null;

            ArrayResize.Resize3D(ref results, 3, LC, KC);
            for (int c = 0; c < LC; c++)
            {
                var cell = grd.Cells[c];
                var cellNorth = cell.North;
                var cellEast = cell.East;
                RotateCellVelocity(cell, vels, ref results, c, c, (cellEast == null ? -1 : cellEast.ID - 1), (cellNorth == null ? -1 : cellNorth.ID - 1));
            }
            return results;
        }

        /// <summary>
        /// With no selection, the whole grid is rotated; with one, only the chosen cells and their
        /// neighbours are read.
        /// </summary>
        public float[][][] GetVelocityField(Grid grd, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx == null)
                return GetRotatedVelocity(grd, timeIdx);
            return ReadCellData(Parameters.VEL, timeIdx, cellIdx);
        }
    }
}
