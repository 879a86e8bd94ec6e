/*
 * Reads the high-frequency hydrodynamic binary output. Each time record holds an 8-byte time
 * followed by one fixed-size group per output point. Open reads the point count from the header,
 * then opens the velocity output file only to read its version. That version decides whether each
 * point stores two or three velocity components per layer, which fixes the cell and block sizes.
 * ReadDataHF seeks to a time record, refreshes the cached time, buffers bytes from the requested
 * point onward and walks them with GetData, which either decodes a parameter's floats or just
 * steps past them.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Results;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class OutputHF_HYD : OutputHF
    {
        /// <summary>
        /// Count of output points per time record, read from the header when the file version is at
        /// least 100; it sizes the block and replaces the caller's point count in ReadDataHF.
        /// </summary>
        public int nPoints = 0;     // number binary records in file

        /// <summary>
        /// Version of the velocity output file, read during Open; above 101 each layer of a point
        /// holds three velocity components instead of two.
        /// </summary>
        private int m_Ver_VEL = 0;  //Version for EE_VEL output file

        /// <summary>
        /// Construct a high frequency hydrodynamic output object.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName">The binary high frequency hydrodynamic output file.</param>
        public OutputHF_HYD(Model model, string fileName = "") : base(model, fileName)
        {
            m_model = model;
            // Layout defaults until Open scans the header: a 16-byte header, the time at the start
            // of each record, and point data 8 bytes in, right after the time double.
            m_HeaderSize = 16;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_CellSize = 4; 

            if (string.IsNullOrEmpty(fileName))
                m_FileName = System.IO.Path.Combine(model.WorkPath, @"#output\HFRE_HYD_001.OUT");
        }

        /// <summary>
        /// Opens without letting the base class scan and then scans here, because the velocity
        /// file's version and the grid's KC are both needed to size the records.
        /// </summary>
        public override void Open(string fileName, bool isScan = true)
        {
            if (!System.IO.File.Exists(fileName)) return;

            base.Open(fileName, false);

            if (m_IsOpened && isScan && !m_IsScanned)
            {
                // Files older than version 100 have no header, so records start at byte 0 and
                // nPoints keeps its previous value.
                if (m_ver >= 100)
                {
                    m_HeaderSize = m_Reader.ReadInt32();
                    var nvalw = m_Reader.ReadInt32();
                    nPoints = m_Reader.ReadInt32();
                }
                else m_HeaderSize = 0;

                var v = m_model.Results.OutputVel;
                // The velocity output is opened only to read its version and is closed again.
                v.Open(System.IO.Path.Combine(m_model.WorkPath, @"#output\EE_VEL.OUT"), false);
                m_Ver_VEL = v.Version;
                v.Close();

                m_KC = m_model.Grid.KC;

                if (m_Ver_VEL > 101)
                {
                    // Each point holds two 4-byte leading values, then three 4-byte components per
                    // layer. Example: KC = 5 gives 8 + 60 = 68 bytes per point, and 10 points give
                    // a block of 8 + 680 = 688 bytes including the time.
                    m_CellSize = 8 + m_KC * 3 * 4;
                    m_BlockSize = 8 + nPoints * m_CellSize;
                }
                else
                {
                    // Two components per layer: with KC = 5 a point takes 8 + 40 = 48 bytes.
                    m_CellSize = 8 + m_KC * 2 * 4;
                    m_BlockSize = 8 + nPoints * m_CellSize;
                }

                m_FileName = fileName;
            }
        }

        /// <summary>
        /// The function will return a single cell's data from the output file of 1 time snapshot.
        /// The current stream position in the output stream must be at the start of the data being read.
        /// </summary>
        /// <param name="cellIdx"></param>
        /// <param name="timeIdx">The index of the time snapshot</param>
        /// <param name="k">The index of the layer from 1 to KC</param>
        /// <returns></returns>
        public new float ReadCellData(int cellIdx, int timeIdx, int k = -1)
        {
            // Hides the base version with the same arithmetic; the value returned is the first of
            // the point's two leading values.
            m_Stream.Position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + cellIdx * m_CellSize;
            return m_Reader.ReadSingle();
        }


        public override float[][] ReadDataHF(Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            float[][] result = new float[3][];

            var var = m_model.GetParameter(parId);

            if (m_ver >= 100)
                nPts = nPoints;

            // Records are fixed size, so time record timeIdx starts at the header plus timeIdx
            // whole blocks; a start at or past the end of the stream yields null.
            long position = m_HeaderSize + (timeIdx * m_BlockSize);

            m_Stream.Position = position; 

            if (m_Stream.Position >= m_Stream.Length)
                return null;

            //Read time
            if (m_Times != null && timeIdx < m_Times.Length)
                m_Times[timeIdx] = m_Reader.ReadDouble();

            // Skips the time and all earlier points, so the buffer starts at the requested point's
            // first value and r indexes within that point.
            m_Stream.Position = position + m_FieldOffset + (iPt * m_CellSize);

            m_FieldSize = (int)m_BlockSize - m_FieldOffset;
            byte[] buffer = m_Reader.ReadBytes((int)m_FieldSize);

            int r = 0;

            // Water elevation is not stored directly; it is the sum of the point's first two
            // values, each read into its own array.
            if (parId == EFDC.Parameters.WaterElevation)
            {
                float[][] EX = null;
                float[][] EY = null;
                position = GetData(position, 0, 1, 1, buffer, ref r, ref EX, true, true);
                position = GetData(position, 0, 1, 1, buffer, ref r, ref EY, true, true);

                ArrayResize.Resize2D(ref result, var.Classes, var.Layers);
                result[0][0] = EX[0][0] + EY[0][0];
            }
            else
            {
                // Each leading value is decoded only when it is the requested parameter; otherwise
                // GetData just moves r past it, so the velocity reads below start at the right
                // byte.
                position = GetData(position, 0, 1, 1, buffer, ref r, ref result, parId == Parameters.Bottom_Elevation, true);
                position = GetData(position, 0, 1, 1, buffer, ref r, ref result, parId == Parameters.WaterDepth, true);

                if (parId == Parameters.VelVec)
                {
                    // The vector reads layers from the cell's KL - 1 up to KC, with each layer's
                    // components stored together, so cell must not be null for this parameter.
                    if (m_Ver_VEL > 101)
                        position = GetData(position, cell.KL - 1, m_KC, 3, buffer, ref r, ref result, true, false);
                    else position = GetData(position, cell.KL - 1, m_KC, 2, buffer, ref r, ref result, true, false);
                }
                else
                {
                    // Starting at k0 = 0 reads every layer of each component.
                    position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.VelX);
                    position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.VelY);
                    // The vertical component exists only in velocity files above version 101.
                    if (m_Ver_VEL > 101)
                        position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.VelZ);
                }
            }

            return result;
        }


        /// <summary>
        /// Decodes or skips clsCnt × (kc − k0) floats from buffer index bufIdx, filling
        /// result[c][k0..kc−1]. With lyrMajor true, all layers of one class are contiguous; with
        /// false, all classes of one layer are. Either way bufIdx and the returned position both
        /// advance by 4 bytes per element. Example: k0 = 2, kc = 5, clsCnt = 3 gives 3 layers, 9
        /// elements and 36 bytes.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer, ref int bufIdx, ref float[][] result, bool read = false, bool lyrMajor = false)
        {
            var layers = kc - k0;
            var elements = clsCnt * layers;

            if (read)
            {
                // Sized to kc layers rather than kc − k0, so layer indices match the model's layer
                // numbering from 0.
                ArrayResize.Resize2D(ref result, clsCnt, kc);

                if (lyrMajor)
                {
                    for (var c = 0; c < clsCnt; c++)
                        for (var l = 0; l < layers; l++)
                        {
                            result[c][l + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                }
                else
                {
                    for (var l = 0; l < layers; l++)
                        for (var c = 0; c < clsCnt; c++)
                        {
                            result[c][l + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                }
            }
            else bufIdx += elements * 4;

            return position + elements * 4;
        }

    }
}
