using System;
using EVRALIX.EFDC.Results;
using EVRALIX.EFDC.WaterQuality;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Output for WQ water column output
    /// </summary>
    public class OutputHF_WQ : OutputHF
    {
        /// <summary>
        /// Count of saved points, read from the header.
        /// </summary>
        private int nPoints = 0;            //Number binary records in file
        private int m_NWQVAR;               //Number of water quality state variables
        private int[] m_IWQ;                //Active WQ variables
        private int[] iWQSaved = null;      //Array of WQ variable positions in the WQ output file
        private int nWQSaved;               //Number of contiguous WQ variables saved

        /// <summary>
        /// Construct a water column water quality output object.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName">The binary water column quality output file.</param>
        public OutputHF_WQ(Model model, string fileName = "") : base(model, fileName)
        {
            m_model = model;
            m_HeaderSize = 16;
            m_TimeOffset = 4;
            m_FieldOffset = 8; //Time+ORGWQ_PROFILE_START_TAG
            m_CellSize = 4;

            if (string.IsNullOrEmpty(fileName))
                m_FileName = System.IO.Path.Combine(model.WorkPath, @"#output\EE_WQ.OUT");
        }

        /// <summary>
        /// Opens the water column water quality binary output file.
        /// </summary>
        /// <param name="fileName">Full path to the output file.</param>
        /// <param name="isScan">True to read the header information describing what values are stored in the records.</param>
        public override void Open(string fileName, bool isScan = true)
        {
            if (!System.IO.File.Exists(fileName)) return;

            base.Open(fileName, false);

            if (m_IsOpened && isScan && !m_IsScanned)
            {
                // Files of version 10300 and later have a header with an active flag for every
                // variable; earlier ones are parsed by ScanWQ100.
                if (m_ver >= 10300)
                    m_IsScanned = ScanWQ10300();
                else
                    m_IsScanned = ScanWQ100();

                m_FileName = fileName;
            }
        }

        /// <summary>
        /// Scan the header of the binary water column output water quality file to determine what water quality state variables are saved.  This aids in extracting different
        /// layers and water quality state variables from the record in the file when GetData is called.
        /// </summary>
        /// <returns>TRUE if scanning succeeds. </returns>
        public bool ScanWQ10300()
        {
            // Header fields in file order: header size, value count, variable count, point count;
            // the order must match the writer.
            m_HeaderSize = m_Reader.ReadInt32();
            var NVALWC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();
            nPoints = m_Reader.ReadInt32();

            double r8fscl1 = 0;

            //skip over b/t info
            int jn, in_;
            // Each point has two ints and two doubles (24 bytes) of location data that are read
            // only to move past them.
            for (var n = 0; n < nPoints; n++)
            {
                jn = m_Reader.ReadInt32(); in_ = m_Reader.ReadInt32();
                r8fscl1 = m_Reader.ReadDouble();
                r8fscl1 = m_Reader.ReadDouble();
            }

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR]; nWQSaved = 0;

            for (int j = 0; j < m_NWQVAR; j++)
            {
                m_IWQ[j] = m_Reader.ReadInt32();
                // iWQSaved keeps the index of each active variable in file order, so entry i tells
                // which variable the i-th saved column holds.
                if (m_IWQ[j] > 0) { iWQSaved[nWQSaved] = j; nWQSaved++; }
            }

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            
            m_items.Clear();
            var offset = 0;
            var pcid = 0;

            m_KC = m_model.Grid.KC;

            {
                //It is assumed that all water quality output layers are on the water column from layer 1 to KC
                //otherwise the file processing gets down right painful.
                int nStart = 19;
                // The first 19 variable flags map to WQV1 + j; phytoplankton and zooplankton
                // groups follow.
                for (var j = 0; j < nStart; j++)
                {
                    if (m_IWQ[j] > 0)
                        offset = AddParam(EFDC.Parameters.WQV1 + j, 1, m_KC, 1, pcid++, typeof(float), 1, offset);
                }
            }

            var p = m_model.PhytoModule.Classes.Count;
            var w = m_model.ZoopModule.Classes.Count;

            if (p > 0) offset = AddParam(EFDC.Parameters.WQ_Bio, p, m_KC, 1, 0, typeof(float), p, offset);
            if (m_model.IsZooplanktonOn && w > 0) offset = AddParam(EFDC.Parameters.WQ_Zoo, w, m_KC, 1, 0, typeof(float), w, offset);

            m_LayerSize = offset;
            // Cell size is all layers of all items, and one step holds nPoints cells; the block
            // adds the 8-byte lead.
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_CellSize * nPoints;
            m_BlockSize = m_FieldSize + m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Used when the file does not contain header information but only stores the state variables.  Sets the binary file offset for extracting the data.
        /// </summary>
        /// <returns>True if scanning succeeds</returns>
        public bool ScanWQ100()
        {
            if (m_ver == 100)
            {
                m_HeaderSize = m_Reader.ReadInt32();
                var NVALWC = m_Reader.ReadInt32();
                m_NWQVAR = m_Reader.ReadInt32();
                nPoints = m_Reader.ReadInt32();
            }
            else //an older version or something mangled by fortran
            {
                //m_NWQV is assumed that all are on.
                m_NWQVAR = m_ver;
                m_HeaderSize = 4 + (4 * m_NWQVAR);
            }

            //skip over b/t info
            double r8fscl1 = 0;
            int jn, in_;
            for (var n = 0; n < nPoints; n++)
            {
                jn = m_Reader.ReadInt32(); in_ = m_Reader.ReadInt32();
                r8fscl1 = m_Reader.ReadDouble();
                r8fscl1 = m_Reader.ReadDouble();
            }

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR]; nWQSaved = 0;

            for (var j = 0; j < m_NWQVAR; j++)
            {
                m_IWQ[j] = m_Reader.ReadInt32();
                // Indices 0 to 2 are mapped to 19 to 21 so they match the phytoplankton range of
                // the newer layout; later ones shift down by 3.
                if (m_IWQ[j] > 0) { iWQSaved[nWQSaved] = j < 3 ? 19 + j : j - 3; nWQSaved++; }
            }

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            m_items.Clear();
            int offset = 0, pcid = 0, classes = 0;
            m_KC = m_model.Grid.KC;

            for (var j = 0; j < 3; j++)
                if (m_IWQ[j] > 0) classes++;

            // One group for the active phytoplankton classes, added even when no class is active.
            offset = AddParam(EFDC.Parameters.WQ_Bio, classes, m_KC, 1, pcid++, typeof(float), 1, offset);

            for (var j = 3; j < m_NWQVAR; j++)
            {
                if (m_IWQ[j] > 0)
                    offset = AddParam(EFDC.Parameters.WQV1 + j - 3, 1, m_KC, 1, pcid++, typeof(float), 1, offset);
            }

            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_CellSize * nPoints;
            m_BlockSize = m_FieldSize + m_FieldOffset;

            return true;
        }

        /// <summary>
        /// The function spatially aligns the water model output with the location of the water quality simulation that will use it. It is expensive to setup this spatial registration.  It would
        /// be preferrable if the result array contained the water column.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cell"></param>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="DOOpt"></param>
        /// <param name="DOCutOff"></param>
        /// <returns></returns>
        public float[][] GetData(float[][] result, Cell cell, EFDC.Parameters parId, int timeIdx, int DOOpt = 0, float DOCutOff = 2)
        {
            float[][][] F3 = null;

            //This might be better done in Load_EEWQ.LC_TIME_DEPENDENT_DATA function as opposed to requiring it here
            m_LC = m_model.Grid.LC;
            ArrayResize.Resize3D(ref F3, result.Length, m_LC, m_KC);
            // cell.ID is taken as 1-based, so ID 1 goes into slot 0.
            for (var n = 0; n < result.Length; n++)
                F3[n][cell.ID - 1] = result[n];

            WaterQuality.Set_SolarRad(m_model, m_Times[timeIdx]);

            return null; //No result array...deprecated
        }


        /// <summary>
        /// Reads every saved variable for point iPt and then picks the columns that belong to
        /// parId; the file must already be open or null is returned.
        /// </summary>
        public override float[][] ReadDataHF(Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            float[][] result = null;

            long position = m_HeaderSize + (timeIdx * m_BlockSize);

            if (!IsOpened)
                return null;

            m_Stream.Position = position;

            if (position >= m_Stream.Length)
                return null;

            //Read time
            if (m_Times != null && timeIdx < m_Times.Length)
                m_Times[timeIdx] = m_Reader.ReadDouble();

            position += m_FieldOffset;
            // Points are contiguous within a step, each m_CellSize bytes long.
            position += iPt * m_CellSize;

            m_Stream.Position = position;
            int readsize = m_CellSize;
            byte[] buffer = m_Reader.ReadBytes(readsize);

            int r = 0;
            // Values are stored layer by layer with every saved variable interleaved, so lyrMajor
            // is false.
            position = GetData(position, 0, m_KC, nWQSaved, buffer, ref r, ref result, true, false);

            int clsCnt = parId == EFDC.Parameters.WaterQuality ? nWQSaved : 1;
            if (parId == EFDC.Parameters.WQ_Bio)
                clsCnt = m_model.PhytoModule.Classes.Count;
            else if (parId == EFDC.Parameters.WQ_Zoo)
                clsCnt = m_model.ZoopModule.Classes.Count;

            float[][] dataAry = new float[clsCnt][];

            var level = 0;
            for (var idx = 0; idx < nWQSaved; idx++)
            {
                // The whole set is taken for WaterQuality, the entries at index 19 and above for
                // the bio groups, and the single matching WQV entry otherwise.
                if (parId == EFDC.Parameters.WaterQuality ||
                    ((parId == EFDC.Parameters.WQ_Bio || EFDC.Parameters.WQ_Zoo == parId) && iWQSaved[idx] >= 19) ||
                    parId == EFDC.Parameters.WQV1 + iWQSaved[idx])
                {

                    //Set data level, the column grouping within the output file records.
                    if (parId == EFDC.Parameters.WaterQuality)
                        level = iWQSaved[idx];
                    else if (parId == EFDC.Parameters.WQ_Bio || parId == EFDC.Parameters.WQ_Zoo) //group phytoplankton and toxics together
                        if (iWQSaved[idx] >= 19)
                            level = iWQSaved[idx] - 19;
                        else level = 0; //excluding phyto and  zoop
                    else level = 0; //cornerstone variables
                    // Levels outside the class count are dropped rather than written out of range.
                    if (Utilities.IsBetween(level, 0, clsCnt))
                        dataAry[level] = result[idx];

                    if (parId == EFDC.Parameters.WQV1 + iWQSaved[idx] + 1)
                        break;
                }
            }

            return dataAry;
        }

        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer, ref int bufIdx, ref float[][] result, bool read = false, bool lyrMajor = false)
        {
            var layers = kc - k0;
            var elements = clsCnt * layers;

            if (read)
            {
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
                            if (bufIdx < buffer.Length)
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
