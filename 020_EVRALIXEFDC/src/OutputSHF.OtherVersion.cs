/*
 * Reads a binary output file of per-farm values from the EFDC grid model and hands them out per
 * grid cell. Open validates the file and, when asked to scan, calls ScanData10000, which reads the
 * header, builds a two-way map between grid cells and farm slots, and registers each stored
 * parameter with its byte offset inside a time block. ReadCellValues seeks straight to one cell's
 * values. ReadData and ReadCellData load a whole time block through ReadData10000 and spread it
 * back over the full grid, so the scan must run before any read.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class OutputSHF : Output
    {
        /// <summary>
        /// Header counts read by ScanData10000. m_NSF sets the class count of every registered
        /// parameter and the first dimension of ReadCellData's result.
        /// </summary>
        protected int m_NSF;
        protected int m_NSFCELLS;
        protected int m_NSFHARV;
        /// <summary>
        /// Indexed by grid cell: the cell's farm slot, or -1 when it stores no values.
        /// </summary>
        protected int[] m_FARMCELL;
        /// <summary>
        /// Reverse of m_FARMCELL, indexed by farm slot and holding the grid cell.
        /// </summary>
        protected int[] m_FARMIDX;

        public OutputSHF(Model model, string fileName = "") : base(model, fileName)
        {
            m_verMax = 10000;
            m_model = model;
            // Provisional header length of 10 + LC four-byte words. ScanData10000 sets the same
            // value again after reading the file's own header.
            m_HeaderSize = (10 + model.Grid.LC) * 4;
            m_FieldOffset = 8;
            m_TimeOffset = 0;

            if (String.IsNullOrEmpty(fileName) == true)
            {
                m_FileName = Path.Combine(model.WorkPath, "#output\\EE_SHF.OUT");
            }

            ComputedSGZ = true;
        }

        /// <summary>
        /// Returns without doing anything when the file is missing. A scan runs only when isScan is
        /// set and no earlier scan has succeeded, so scanning again does not clear or duplicate the
        /// registered items.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (File.Exists(fileName) == false)
            {
                return;
            }

            base.Open(fileName, false);

            if (m_IsOpened == false || isScan == false || m_IsScanned == true)
            {
                return;
            }

            m_items.Clear();

            // Only files at version 10000 or later are scanned; otherwise m_IsScanned stays unset.
            if (m_ver >= 10000)
            {
                m_IsScanned = ScanData10000();
            }

            m_FileName = fileName;
        }

        /// <summary>
        /// Must run right after the base header is read, because it consumes the next nine 32-bit
        /// header values and then LC more in stream order.
        /// </summary>
        public bool ScanData10000()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NSF = m_Reader.ReadInt32();
            m_NSFCELLS = m_Reader.ReadInt32();
            m_NSFHARV = m_Reader.ReadInt32();

            // Read FARM -> CELL array to blockify active cells
            m_FARMCELL = new int[m_LC];
            int nr, vbc;
            int vc = 0;
            int nra = m_LC * 4;
            byte[] farmBytes = m_Reader.ReadBytes(nra);
            Buffer.BlockCopy(farmBytes, 0, m_FARMCELL, 0, nra);

            // Create reverse lookup array IDX -> CELL
            m_FARMIDX = new int[m_NSFCELLS];
            int lc = 0, sf = 0;
            // Slots are given in grid order. vc adds up the stored layers of each farm cell, from
            // its KL layer to KC. For example, KC = 5 and KL = 3 give nr = 2 and vbc = 3 layers.
            for (lc = 0; lc < m_LC; lc++)
            {
                if (m_FARMCELL[lc] > 0)
                {
                    m_FARMCELL[lc] = sf;
                    m_FARMIDX[sf] = lc;
                    sf += 1;
                    var cell = m_model.Grid.Cells[lc];
                    nr = cell.KL - 1;
                    vbc = m_KC - nr;
                    vc += vbc;
                }
                else
                {
                    m_FARMCELL[lc] = -1;
                }
            }

            m_TimeIsDouble = true;

            // Calculate cell size shortcut
            m_HeaderSize = (10 + m_LC) * 4;
            m_FieldOffset = 8;
            m_TimeOffset = 0;
            m_Cell3D = vc;


            // SHF Zonal Fields (KC)
            nra = m_NSF * vc;
            vbc = 0;
            vbc = AddParam(Parameters.SHF_CELL_C, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_INDI_C, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_LEN, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_INDI, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_INDI_D, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_INDI_H, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_HARV_C, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_NP, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_PR, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);

            vbc = AddParam(Parameters.SHF_CRB, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_SPAWN, m_NSF, m_KC, 1, 0, typeof(float), nra, vbc);

            // WQ-Farming Raceway Fields (NSFCELLS)
            nra = m_NSF * m_NSFCELLS;
            vbc = AddParam(Parameters.SHF_WQAQ, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_WQEA, m_NSF, 1, 1, 0, typeof(float), nra, vbc);

            vbc = AddParam(Parameters.SHF_FR, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_BMG, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_RESPI, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_GRAZI, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_DEATH, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_FECAL, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_URINE, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_RPOC, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_LPOC, m_NSF, 1, 1, 0, typeof(float), nra, vbc);
            vbc = AddParam(Parameters.SHF_DOC, m_NSF, 1, 1, 0, typeof(float), nra, vbc);


            // The offset left after the last registration becomes the field size.
            m_FieldSize = vbc;

            return true;
        }

        /// <summary>
        /// cellIdx is a grid cell index. It returns null when the parameter was never registered,
        /// when the cell has no farm slot, or when timeIdx is outside the stored snapshots.
        /// </summary>
        public override float[][] ReadCellValues(Parameters parId, int cellIdx, int timeIdx, int cmpIdx = -1)
        {
            int fci = m_FARMCELL[cellIdx];
            if (m_items.ContainsKey(parId) == false || fci < 0)
            {
                return null;
            }

            OutputItem item = m_items[parId];
            int rt = SnapShots;
            if (m_IsOpened == true && item != null && item.Active && timeIdx >= 0 && timeIdx < rt)
            {
                int nc = m_model.Grid.LC;
                int nz = item.Layers;
                int cmp = item.Classes;
                // Byte length of one class inside the item.
                int bytes = item.Size / cmp;
                long voff = item.Offset;
                int nr, vbc;

                float[][] values = new float[cmp][];
                for (int c = 0; c < cmp; c++)
                {
                    // Start of class c in this time block. The loop below walks the farm cells in
                    // grid order and moves past each one's values until it reaches the requested
                    // cell.
                    long pos = m_HeaderSize + (long)timeIdx * m_BlockSize + m_FieldOffset + voff + c * bytes;
                    for (int i = 0; i < nc; i++)
                    {
                        Cell cell = m_model.Grid.Cells[i];
                        if (m_FARMCELL[i] < 0) continue;
                        if (nz == m_model.Grid.KC)
                        {
                            // Only the layers from KL-1 up are stored. With KC = 4 and KL = 2,
                            // three floats are read into k = 1..3, and k = 0 keeps the array
                            // default of 0.
                            nr = cell.KL - 1;
                            vbc = m_model.Grid.KC - nr;
                            if (cellIdx == i)
                            {
                                m_Stream.Position = pos;
                                byte[] valBytes = m_Reader.ReadBytes(vbc * 4);

                                values[c] = new float[nz];
                                int k = nr;
                                int vbi = 0;
                                for (; k < nz; k++)
                                {
                                    values[c][k] = BitConverter.ToSingle(valBytes, vbi);
                                    vbi += 4;
                                }
                            }
                            pos += vbc * 4;
                        }
                        else
                        {
                            // Single-layer items store one float per farm cell.
                            if (cellIdx == i)
                            {
                                m_Stream.Position = pos;
                                values[c] = new float[nz];
                                values[c][0] = m_Reader.ReadSingle();
                            }
                            pos += 4;
                        }
                    }
                }
                return values;
            }
            return null;
        }


        /// <summary>
        /// Returns a [class][grid cell][layer] array for one time step. Cells without a farm slot,
        /// and layers below a cell's KL, stay NaN.
        /// </summary>
        private float[][][] ReadData10000(Parameters parId, int timeIdx)
        {
            if (m_items.ContainsKey(parId) == false)
            {
                return null;
            }

            // Full read layer count from file
            OutputItem item = m_items[parId];
            int ncell = m_LC;
            int nz = item.Layers;
            int cmp = item.Classes;
            // Reads room for every grid cell, so it can ask for more bytes than the farm cells
            // use.
            int num = cmp * ncell * nz;

            // Ensure reading is possible
            bool flag = IsOpened;
            // Opens the stream only for this read when it was closed, and closes it again after
            // the bytes are taken, leaving the open state as it was.
            if (flag == false)
            {
                Open(false);
            }

            // New output header fields
            long offset = (m_HeaderSize + (timeIdx * m_BlockSize)) + m_FieldOffset;
            m_Stream.Position = offset + item.Offset;
            byte[] bytes = m_Reader.ReadBytes(num * 4);
            if (flag == false)
            {
                Close();
            }
            // An empty read, such as a seek past the end of the file, yields null.
            if (bytes.Length == 0)
            {
                return null;
            }

            // Assign new array filled with blanks
            float[][][] array = EVRALIX.Common.SystemHelpers.ArrayResize.Assign<float>(cmp, ncell, nz, float.NaN);
            int nr, nc, j = 0;
            for (int n = 0; n < cmp; n++)
            {
                // j runs through the packed bytes in the same order they were written: class, then
                // farm slot, then layer.
                for (int i = 0; i < m_NSFCELLS; i++)
                {
                    nc = m_FARMIDX[i];
                    Cell cell = m_model.Grid.Cells[nc];
                    // Layer start matches ReadCellValues: layered items begin at KL-1,
                    // single-layer items at 0.
                    nr = (nz == m_KC) ? cell.KL - 1 : 0;
                    for (int k = nr; k < nz; k++)
                    {
                        array[n][nc][k] = BitConverter.ToSingle(bytes, j);
                        j += 4;
                    }
                }
            }

            return array;
        }

        // All cells must be read for CEL to block correctly
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] eEValues = null;
            // Time steps at or past SnapShots return null, as does an empty cellIdx array.
            if (timeIdx >= SnapShots)
            {
                return null;
            }

            int nc;
            if (cellIdx == null)
            {
                nc = m_LC;
            }
            else
            {
                nc = cellIdx.Length;
            }
            if (nc == 0)
            {
                return null;
            }

            // Any cell list goes through ReadCellData, which still reads the whole time block
            // first.
            if (cellIdx != null)
            {
                return ReadCellData(parId, timeIdx, cellIdx);
            }

            eEValues = ReadData10000(parId, timeIdx);

            return eEValues;
        }


        // Read Cell Table
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] shfCELL = ReadData10000(parId, timeIdx);

            if (shfCELL == null)
            {
                return null;
            }

            int nc;
            if (cellIdx != null)
            {
                nc = cellIdx.Length;
            }
            else
            {
                nc = m_LC;
            }

            // Create reduced array
            int nz = shfCELL[0][0].Length;
            float[][][] array = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(m_NSF, nc, nz);

            // Assign values to reduced array
            for (int n = 0; n < m_NSF; n++)
            {
                for (int i = 0; i < nc; i++)
                {
                    int nc2;

                    if (cellIdx != null)
                    {
                        nc2 = cellIdx[i];
                    }
                    else
                    {
                        nc2 = i;
                    }

                    // Negative indexes are skipped, so their rows keep whatever ArrayResize.New
                    // put there.
                    if (nc2 >= 0)
                    {
                        array[n][i] = shfCELL[n][nc2];
                    }
                }
            }

            return array;
        }
    }
}
