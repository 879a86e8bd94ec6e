/*
 * Reads a sediment (SD) binary output file whose layout depends on the version number the base
 * reader finds in it. Open dispatches to one Scan method per version band; each reads the header,
 * registers the parameters in a fixed order through chained AddParam calls, and sets the header,
 * block, field and cell sizes. ReadData later uses those sizes to seek to one time block. Files
 * from version 8400 on are read by parameter through base-class readers. Older files are per-cell
 * records: ReadData083 walks every parameter of every cell in the registered order, and
 * ReadData083_Cell seeks straight to one parameter of a chosen cell.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Data;
using System.IO;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace EVRALIX.EFDC
{
    public class OutputSD : Output
    {
        /// <summary>
        /// Only sets defaults; the real layout sizes come from a Scan method during Open. With an
        /// empty fileName the path falls back to EE_SD.OUT under the model's "#output" folder.
        /// </summary>
        public OutputSD(Model model, String fileName = "") :
            base(model, fileName) 
        {
            // Highest file version this reader expects; it equals the top version band handled in
            // Open.
            m_verMax = 13000;
            m_model = model;
            m_TimeOffset = 0;
            // This offset of 4 holds only until a Scan method overwrites it; each Scan method sets
            // its own value.
            m_FieldOffset = 4;
            if (String.IsNullOrEmpty(fileName))
                m_FileName = Path.Combine(model.WorkPath, "#output", "EE_SD.OUT");
        }

        /// <summary>
        /// Scanning runs at most once per instance. A later Open with isScan true returns before
        /// the dispatch, because m_IsScanned is already set, so the registered items survive
        /// reopening.
        /// </summary>
        public override void Open(string fileName, Boolean isScan = false)
        {
            // A missing file returns quietly, with no exception and no change to m_FileName.
            if (!File.Exists(fileName)) return;
            // The base opens the stream and reads the version, passing isScan false so the base
            // does no scanning of its own. The version-specific scan below then reads the rest of
            // the header from where the base left the reader.
            base.Open(fileName, false);

            // Stops unless the file opened, scanning was asked for, and no earlier scan succeeded.
            if (!m_IsOpened || !isScan || m_IsScanned) return;
            // Items are cleared first so that AddParam offsets start again from zero and no entry
            // from another layout is left behind.
            m_items.Clear();

            // Version bands are checked from newest to oldest, so each file gets the first band it
            // reaches. For example, version 9000 goes to ScanData8400, 8350 to the 8300 branch,
            // and 5000 to ScanData101.
            if (m_ver >= 13000) m_IsScanned = ScanData13000();
            else if (m_ver >= 8400) m_IsScanned = ScanData8400();
            else if (m_ver >= 8300) m_IsScanned = m_IGRIDV > 0 ? ScanData8300() : ScanData101();
            else if (m_ver >  100) m_IsScanned = ScanData101();
            else m_IsScanned = ScanData100();

            // Reached only when the file opened and the scan was attempted, whether or not it
            // succeeded; the early returns above leave m_FileName as it was.
            m_FileName = fileName;
        }

        /// <summary>
        /// Newest layout: header and block sizes are read from the file instead of being computed.
        /// Each parameter is registered with a count covering all m_LC cells, so each parameter's
        /// values for the whole grid sit together in a time block. This band registers only the
        /// VOLCONC3 to 5 groups and none for RSDM or VOLCONC1 and 2, so those parameters have no
        /// item here. Always returns true.
        /// </summary>
        public Boolean ScanData13000()
        {
            // The reads must stay in this order, since the seven integers follow each other in the
            // header.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            // Each time block starts with an 8-byte double time stamp, so the fields begin 8 bytes
            // in.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            // AddParam returns the running offset after the parameter it adds, so each call places
            // its parameter right after the one before. Reordering these calls changes every later
            // offset.
            Int32 prevOfs = 0;
            // A count of 3 * m_LC with 3 as the second argument registers three values per cell
            // for every cell.
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC3, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC4, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC5, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_QS1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_TXD1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            // Everything in a block after the time stamp is field data; for example, a block size
            // of 4008 gives a field size of 4000.
            m_FieldSize = m_BlockSize-m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Same header reads and by-parameter layout as ScanData13000, but this band also registers
        /// RSDM and VOLCONC1 to 5 ahead of the single-value parameters. Always returns true.
        /// </summary>
        public Boolean ScanData8400()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            Int32 prevOfs = 0;
            // RSDM comes first in this band, so every following offset is shifted by its size
            // compared with ScanData13000.
            prevOfs = AddParam(Parameters.WATERCOLUMN_RSDM, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC1, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC2, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC3, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC4, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC5, 3, 1, 1, 0, typeof(Single), 3 * m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_QS1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS2, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS3, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS4, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS5, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            prevOfs = AddParam(Parameters.WATERCOLUMN_TXD1, 1, 1, 1, 0, typeof(Single), m_LC, prevOfs);

            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Per-cell record layout used below version 8300, and in the 8300 band when m_IGRIDV is
        /// not positive. The block size here is computed from the registered parameters rather than
        /// read. Returns false, after closing, when the file's KC differs from the model grid's KC.
        /// </summary>
        Boolean ScanData101()
        {
            // The first header integer is read only to move the reader past it; its value is not
            // used.
            Int64 vv = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            if(m_model!=null)
            {
                // The check runs only when a model is attached; with no model, any KC is accepted.
                if(m_KC!=m_model.Grid.KC)
                {
                    LimitedLogger.Log("Warning: Invalid RPEM file: KC does not match!");
                    this.Close();
                    return false;
                }
            }
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            Int32 prevOfs = 0;
            // Counts here are per cell (3 or 1), so the final prevOfs is the size of one cell
            // record and not of a whole field.
            prevOfs = AddParam(Parameters.WATERCOLUMN_RSDM, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC1, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC2, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC3, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC4, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC5, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_TXD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);

            //previous version used long int
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // From version 7300 on, the time stamp is a double and the fields start 8 bytes into
            // the block instead of 4.
            if (m_ver>=7300)
            {
                m_FieldOffset = 8;
                m_TimeIsDouble = true;
            }

            // The sizes follow from one record per cell. For example, with a cell size of 100 and
            // m_LC of 50 at version 7300 or later: field size is 5000 and block size is 5008.
            m_FieldSize = prevOfs*m_LC;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            // The header length is fixed, not read from the file; every block offset in the
            // readers starts from it.
            m_HeaderSize = 20;
            // m_CellSize is what ReadData083_Cell multiplies by the cell index to reach one cell's
            // record.
            m_CellSize = prevOfs;

            return true;
        }

        /// <summary>
        /// Gives the same per-cell layout, KC check and sizes as ScanData101, assigning them in a
        /// different order. Open sends files here in the 8300 band when m_IGRIDV is positive.
        /// </summary>
        Boolean ScanData8300()
        {
            // The first integer is skipped in the same way as in ScanData101.
            Int64 vv = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            if (m_model != null)
            {
                if (m_KC != m_model.Grid.KC)
                {
                    LimitedLogger.Log("Warning: Invalid RPEM file: KC does not match!");
                    this.Close();
                    return false;
                }
            }
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            Int32 prevOfs = 0;
            prevOfs = AddParam(Parameters.WATERCOLUMN_RSDM, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC1, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC2, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC3, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC4, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC5, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_TXD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);

            //previous version used long int
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            if (m_ver >= 7300)
            {
                m_FieldOffset = 8;
                m_TimeIsDouble = true;
            }

            // With the sizes set as in ScanData101, for example a cell size of 80 and m_LC of 10
            // below version 7300, the block size is 804.
            m_HeaderSize = 20;
            m_CellSize = prevOfs;
            m_FieldSize = prevOfs * m_LC;
            m_BlockSize = m_FieldSize + m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Oldest layout: only one integer follows in the header, and the cell count comes from the
        /// model grid. m_model must therefore be non-null here, unlike in the other per-cell scans.
        /// Always returns true.
        /// </summary>
        Boolean ScanData100()
        {
            // The KC read here is not compared against the model, unlike in ScanData101 and
            // ScanData8300.
            Int32 kc = m_Reader.ReadInt32();

            Int32 prevOfs = 0;
            prevOfs = AddParam(Parameters.WATERCOLUMN_RSDM, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC1, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC2, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC3, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC4, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SD_VOLCONC5, 3, 1, 1, 0, typeof(Single), 3, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_CNCSD5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDLPF5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_SDTAU5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS2, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS3, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS4, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_QS5, 1, 1, 1, 0, typeof(Single), 1, prevOfs);
            prevOfs = AddParam(Parameters.WATERCOLUMN_TXD1, 1, 1, 1, 0, typeof(Single), 1, prevOfs);

            //previous version used long int
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The file stores no cell count in this layout, so m_LC is taken from the attached
            // grid.
            m_LC = m_model.Grid.LC;
            // A header of 8 bytes makes the first block begin right after the version and the KC
            // integer.
            m_HeaderSize = 8;
            m_CellSize = prevOfs;
            // For example, a cell size of 100 with m_LC of 20 gives a block size of 2004 and a
            // field size of 2000.
            m_BlockSize = m_CellSize * m_LC + m_FieldOffset;
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Returns null when timeIdx is not below SnapShots. Files from 8400 on are stored by
        /// parameter and go to the by-parameter readers. Older files are stored per cell record and
        /// go through ReadData083 or ReadData083_Cell. Cell indices passed in are zero-based.
        /// </summary>
        public override Single[][][] ReadData(Parameters parId, int timeIdx, Int32[] cellIdx = null)
        {
            // SnapShots bounds the index from above only; a negative timeIdx is not rejected here.
            if (timeIdx >= SnapShots) return null;
            // In by-parameter layouts, a null cellIdx reads the whole field of parId, and a cell
            // list goes to the single-cell reader. The 13000 and 8400 bands call the same two
            // readers.
            if (m_ver >= 13000) { if (cellIdx == null) return this.ReadDataWC_ByPar(parId, timeIdx, true); else return ReadCell_084(parId, timeIdx, cellIdx, true); }
            if (m_ver >= 8400) { if (cellIdx == null) return this.ReadDataWC_ByPar(parId, timeIdx, true); else return ReadCell_084(parId, timeIdx, cellIdx, true); }
            // The per-cell path always passes a null mask, so ReadData083 returns values for every
            // cell.
            if (cellIdx == null) return ReadData083(parId, timeIdx, null);
            else return ReadData083_Cell(parId, timeIdx, cellIdx);
        }

        /// <summary>
        /// Gives result the shape for one parameter: 3 values per cell for RSDM and VOLCONC1 to 5,
        /// and 1 for the rest, always with a third extent of 1. A parameter not listed in the
        /// switch keeps the defaults of 1 and 1. The dimensions go to Resize3D in the order lvc,
        /// lc, kc.
        /// </summary>
        void ResizeData(Parameters parId, ref Single[][][] result, Int32 lc)
        {
            Int32 lvc = 1; Int32 kc = 1;
            switch (parId)
            {
                case Parameters.WATERCOLUMN_RSDM:
                case Parameters.WATERCOLUMN_SD_VOLCONC1:
                    case Parameters.WATERCOLUMN_SD_VOLCONC2:
                    case Parameters.WATERCOLUMN_SD_VOLCONC3:
                    case Parameters.WATERCOLUMN_SD_VOLCONC4:
                    case Parameters.WATERCOLUMN_SD_VOLCONC5: kc = 1; lvc = 3; break;
                case Parameters.WATERCOLUMN_CNCSD1:
                case Parameters.WATERCOLUMN_CNCSD2:
                case Parameters.WATERCOLUMN_CNCSD3:
                case Parameters.WATERCOLUMN_CNCSD4:
                case Parameters.WATERCOLUMN_CNCSD5:
                case Parameters.WATERCOLUMN_SDLPF1:
                case Parameters.WATERCOLUMN_SDLPF2:
                case Parameters.WATERCOLUMN_SDLPF3:
                case Parameters.WATERCOLUMN_SDLPF4:
                case Parameters.WATERCOLUMN_SDLPF5:
                case Parameters.WATERCOLUMN_SDTAU1:
                case Parameters.WATERCOLUMN_SDTAU2:
                case Parameters.WATERCOLUMN_SDTAU3:
                case Parameters.WATERCOLUMN_SDTAU4:
                case Parameters.WATERCOLUMN_SDTAU5:
                case Parameters.WATERCOLUMN_QS1:
                case Parameters.WATERCOLUMN_QS2:
                case Parameters.WATERCOLUMN_QS3:
                case Parameters.WATERCOLUMN_QS4:
                case Parameters.WATERCOLUMN_QS5:
                case Parameters.WATERCOLUMN_TXD1: kc = 1; lvc = 1; break;
            }
            ArrayResize.Resize3D(ref result, lvc, lc, kc);
        }

        /// <summary>
        /// Reads the whole field of one time block into memory, then walks every cell record and
        /// every parameter in registration order, keeping only parId. A non-null cellIdx is a
        /// Boolean mask indexed by cell number, so it must have at least m_LC entries; cells whose
        /// mask entry is false are stepped over but not stored.
        /// </summary>
        public Single[][][] ReadData083(Parameters parId, int timeIdx, Boolean[] cellIdx = null)
        {
            Int32 i;
            Boolean doRead;
            // The -
            Int32 idCount = cellIdx == null || cellIdx.Length==0 ? m_LC : cellIdx.Length ;
            Single[][][] result = null;

            // If the stream was closed on entry, it is opened only for this read and closed again
            // afterwards, so the caller's open state is kept.
            Boolean p_isOpened = IsOpened;
            if (!p_isOpened)
                Open();

             // Skips the header, the earlier blocks and this block's time stamp. For example, a
             // header of 20, a block size of 5008 and a field offset of 8 at timeIdx 2 give 20 +
             // 10016 + 8 = 10044.
             Int64 ofs = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            m_Stream.Position = ofs;
            Int32 blockSize = (Int32)(m_BlockSize);
            // One read brings in the whole field, so the per-cell loop below works from memory
            // instead of seeking for each value.
            Byte[] buffer = m_Reader.ReadBytes((int)m_FieldSize);
            if (!p_isOpened)
                Close();

            Int32 prevOfs = 0;
            // Sized for all m_LC cells, whatever mask was passed in.
            ResizeData(parId, ref result, m_LC);
            for (Int32 j = 0; j < m_LC; j++)
            {
                i = j;
                // With no mask, every cell is stored.
                doRead = (cellIdx == null) || cellIdx[j];

                // Every GetData call runs for every cell so that ofs and prevOfs move past each
                // parameter in turn, and the boolean flag decides whether that value is copied
                // into result. The call order and the 3 or 1 value counts must match the AddParam
                // order in the Scan methods, or values land under the wrong parameter.
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_RSDM);
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SD_VOLCONC1);
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SD_VOLCONC2);
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SD_VOLCONC3);
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SD_VOLCONC4);
                ofs = this.GetData(ofs, 0, 1, 3, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SD_VOLCONC5);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_CNCSD1);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_CNCSD2);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_CNCSD3);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_CNCSD4);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_CNCSD5);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDLPF1);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDLPF2);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDLPF3);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDLPF4);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDLPF5);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDTAU1);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDTAU2);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDTAU3);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDTAU4);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_SDTAU5);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_QS1);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_QS2);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_QS3);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_QS4);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_QS5);
                ofs = this.GetData(ofs, 0, 1, 1, j, buffer, ref prevOfs, ref result, doRead && parId == Parameters.WATERCOLUMN_TXD1);
            }
            return result;
        }

        /// <summary>
        /// Seeks straight to parId's values in each requested cell record instead of reading the
        /// whole field. Cell indices are zero-based, and the result is sized by the number of cells
        /// requested. Returns null for an out-of-range timeIdx or for a parameter that has no
        /// registered item. It makes no Open call of its own here, unlike ReadData083.
        /// </summary>
        public Single[][][] ReadData083_Cell(Parameters parId, int timeIdx, Int32[] cellIdx = null)
        {
            Int32 i;
            // With a null list, every cell from 0 to m_LC - 1 is read in order.
            Int32 idCount = cellIdx == null ? m_LC : cellIdx.Length;
            Single[][][] result = null;

            if (timeIdx >= this.SnapShots) return null;
            Int64 ofs = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // Parameters not registered by the scan for this layout give null instead of an
            // exception.
            if (!m_items.ContainsKey(parId)) return null;
            OutputItem itm = m_items[parId];

            ResizeData(parId, ref result, idCount);
            for (Int32 j = 0; j < idCount; j++)
            {
                i = j;
                // The result row j matches the j-th requested cell, not the cell's own index.
                Int32 lc = cellIdx == null ? j : cellIdx[j];
                // The grid is addressed from 1, so the zero-based index is shifted by one.
                Cell c2 = m_model.Grid.Cell(lc + 1);
                // A cell the grid does not return is skipped, and its row keeps whatever
                // ResizeData put there.
                if (c2 == null) continue;
                // The position is recomputed from scratch for each cell, so one skipped cell does
                // not shift the others. For example, a header of 20, a block size of 5008, a field
                // offset of 8, timeIdx 1, lc 3, a cell size of 100 and an item offset of 12 give
                // 20 + 5008 + 8 + 300 + 12 = 5348.
                ofs = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + lc * m_CellSize + itm.Offset;
                switch (parId)
                {
                    case Parameters.WATERCOLUMN_RSDM:
                    case Parameters.WATERCOLUMN_SD_VOLCONC1:
                    case Parameters.WATERCOLUMN_SD_VOLCONC2:
                    case Parameters.WATERCOLUMN_SD_VOLCONC3:
                    case Parameters.WATERCOLUMN_SD_VOLCONC4:
                    case Parameters.WATERCOLUMN_SD_VOLCONC5:
                        // Three consecutive values are read for the three-value parameters; ofs
                        // and the stream are passed by reference, so the call works from the
                        // stream state set up here.
                        GetCellData_083(ref ofs, ref m_Stream, ref m_Reader, 0, 1, 3, idCount, j, ref result);
                        break;
                    case Parameters.WATERCOLUMN_CNCSD1:
                    case Parameters.WATERCOLUMN_CNCSD2:
                    case Parameters.WATERCOLUMN_CNCSD3:
                    case Parameters.WATERCOLUMN_CNCSD4:
                    case Parameters.WATERCOLUMN_CNCSD5:
                    case Parameters.WATERCOLUMN_SDLPF1:
                    case Parameters.WATERCOLUMN_SDLPF2:
                    case Parameters.WATERCOLUMN_SDLPF3:
                    case Parameters.WATERCOLUMN_SDLPF4:
                    case Parameters.WATERCOLUMN_SDLPF5:
                    case Parameters.WATERCOLUMN_SDTAU1:
                    case Parameters.WATERCOLUMN_SDTAU2:
                    case Parameters.WATERCOLUMN_SDTAU3:
                    case Parameters.WATERCOLUMN_SDTAU4:
                    case Parameters.WATERCOLUMN_SDTAU5:
                    case Parameters.WATERCOLUMN_QS1:
                    case Parameters.WATERCOLUMN_QS2:
                    case Parameters.WATERCOLUMN_QS3:
                    case Parameters.WATERCOLUMN_QS4:
                    case Parameters.WATERCOLUMN_QS5:
                    case Parameters.WATERCOLUMN_TXD1:
                        // The single-value parameters read one value each from the computed
                        // position.
                        GetCellData_083(ref ofs, ref m_Stream, ref m_Reader, 0, 1, 1, idCount, j, ref result);
                        break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Checks wsTimes through the base strided comparison, passing the SD sub-module's ISSDBIN
        /// setting as the second argument; m_model and its WQ module must therefore be set.
        /// </summary>
        public override Boolean GetTimesMatch(Double[] wsTimes)
        {
            return this.GetTimesMatchStrided(wsTimes, m_model.WQModule.SubModules.SD.ISSDBIN); 
        }


    }
}
