/*
 * Reads binary sediment-bed result files whose layout depends on the file version, and serves
 * per-step arrays indexed [class][cell][layer]. When Open is asked to scan, it passes the header
 * to one ScanData method, which reads the counts and registers each field with AddParam, and then
 * Open sizes the member arrays. ReadData is the entry point: step 0 is answered from the sediment
 * module's initial arrays, a whole-grid request goes to the ReadField method for the version, and
 * a request for chosen cells goes through ReadCellBedOut and ReadCellData to per-cell stream
 * readers. The 8300, 8400 and 12000 block readers decode a step once into shared member arrays and
 * then run ProcessData, so later requests for the same step only pick an array; the 100 and 102
 * readers decode the requested field on every call. Derived values such as thickness, porosity and
 * wet density come from the static helpers at the end or from the same formulas written inline in
 * ProcessData.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Linq;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC
{
    /// <summary>
    /// This class reads bed result files in versions 100, 102, 8300, 8400 and 12000. It caches the
    /// latest decoded step and derives thickness, mass, porosity and densities from the stored
    /// mass, dry density and fractions.
    /// </summary>
    public class OutputBedZLJ : Output
    {
        /// <summary>
        /// Read from the header in most layouts and computed from the model for version 100, this
        /// count sizes the class dimension of the fraction, mass and bed-load arrays and the number
        /// of class groups in each 8300 record.
        /// </summary>
        protected int m_NSCM;
        protected int m_ITBM;
        protected int m_NSICM;
        /// <summary>
        /// Set only by the 8400 and 12000 scanners; a positive value adds the bed-load fields, and
        /// the toxic loads when toxics are present, both to the registered items and to the block
        /// layout the readers walk.
        /// </summary>
        protected int NCALC_BL;

        /// <summary>
        /// ScanData102 fills this with one value per cell from the version 102 header; the other
        /// scanners leave it as it was.
        /// </summary>
        protected float[] m_ConsolMap;
        /// <summary>
        /// All three-dimensional arrays are indexed [class][cell][layer]; single-value fields such
        /// as the top layer use one class and one layer.
        /// </summary>
        protected float[][][] m_TopLayer, m_Thickness;
        protected float[][][] m_DryDensity, m_WetDensity, m_Porosity;
        protected float[][][] m_Fraction, m_Mass;
        protected float[][][] m_BedToxic;
        protected float[][][] m_D50;
        /// <summary>
        /// m_TSED holds the raw per-layer value read for each cell, indexed [cell][layer], and is
        /// what ProcessData turns into thickness and mass; m_MassLayer holds that value times
        /// 10000.
        /// </summary>
        protected float[][] m_TSED, m_MassLayer;
        /// <summary>
        /// m_ETOTO and m_DEPO have either one class or one per sediment class, depending on the
        /// project version test in Open; m_TAU has one class and one layer.
        /// </summary>
        protected float[][][] m_TAU, m_ETOTO, m_DEPO;
        /// <summary>
        /// The bed-load arrays have m_NSCM classes and the toxic-load array m_NTOX classes, each
        /// with a single value per cell in the last dimension.
        /// </summary>
        protected float[][][] m_CBL, m_CBLTox, m_QSBDLDX, m_QSBDLDY;

        public string LayerName { get { return m_layername; } }

        public string Units { get { return m_units; } }

        protected string m_layername = "";
        protected string m_units = "";

        /// <summary>
        /// These are used by the older and version 100 paths for wet density and porosity when no
        /// core values apply.
        /// </summary>
        public float SSG = 2.65f;
        /// <summary>
        /// Like SSG, this public field is read at the time of each call, so changing it alters
        /// later results without any rescan.
        /// </summary>
        public float WaterDensity = 1.0f;

        /// <summary>
        /// Version 12001 is the highest version this reader accepts. A null model leaves the base
        /// state without a model reference.
        /// </summary>
        public OutputBedZLJ(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_verMax = 12001;
            if (model == null) return;
            // The model reference is stored here as well as passed to the base constructor; Open
            // and the readers use m_model throughout.
            m_model = model;
        }

        /// <summary>
        /// Opening without scanning only reaches base.Open; a scanning open picks the header reader
        /// for m_ver and allocates the arrays the readers write into, so a scanning open has to
        /// happen before ReadData or ReadCellData can return data.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            // A missing file returns quietly, leaving m_IsOpened and every other field as they
            // were.
            if (!System.IO.File.Exists(fileName)) return;
            // The scan flag is not forwarded to the base class; header parsing for this file type
            // is done below.
            base.Open(fileName, false);
            if (!m_IsOpened) return;
            // Without isScan the header is not parsed, and none of the counts or arrays are set by
            // this call.
            if (!isScan) return;
            // A file is scanned once. Later opens keep the items and sizes found the first time.
            if (m_IsScanned) return;
            // Clearing the item registry lets AddParam start again from offset 0;
            // ReadData100_Cell, ReadData102_Cell and ReadData8300_Cell look parameters up in it.
            m_items.Clear();

            // The tests run from highest version down. Since 100 and 102 are below 8400, each
            // version reaches exactly one scanner, and anything else falls back to the 8300
            // layout.
            if (m_ver >= 12000)
                m_IsScanned = ScanData12000();
            else if (m_ver >= 8400)
                m_IsScanned = ScanData8400();
            else if (m_ver == 100)
                m_IsScanned = ScanData100();
            else if (m_ver == 102)
                m_IsScanned = ScanData102();
            else
                m_IsScanned = ScanData8300();

            // This method records the file name only on the scanning path, after the header reader
            // has run.
            m_FileName = fileName;
            // Version 102 files carry a single layer per cell, so layer-sized arrays use KB = 1
            // there. Other versions use the model's layer count, not the count read from the
            // header.
            m_KB = (m_ver == 102) ? 1 : m_model.KB;
            // Arrays filled with ?? keep their contents across reopening. The arrays below them
            // are reallocated on every scan.
            m_TopLayer = m_TopLayer ?? ArrayResize.New<float>(1, m_LC, 1);
            m_Thickness = m_Thickness ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_DryDensity = m_DryDensity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_WetDensity = m_WetDensity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_Porosity = m_Porosity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_Mass = m_Mass ?? ArrayResize.New<float>(m_NSCM, m_LC, m_KB);
            m_Fraction = m_Fraction ?? ArrayResize.New<float>(m_NSCM, m_LC, m_KB);
            m_BedToxic = m_BedToxic ?? ArrayResize.New<float>(m_NTOX, m_LC, m_KB);
            m_D50 = m_D50 ?? ArrayResize.New<float>(1, m_LC, 1);
            // m_TSED and m_MassLayer are two-dimensional [cell][layer] and are replaced on every
            // scan, so references taken before a rescan no longer see new data.
            m_TSED = ArrayResize.New<float>(m_LC, m_KB);
            m_MassLayer = ArrayResize.New<float>(LC, m_KB);
            m_TAU = ArrayResize.New<float>(1, LC, 1);
            if (m_model.ProjVersion >= Versions.V20230507)
            {
                // From project version V20230507, erosion and deposition hold one entry per
                // sediment class. This sizing must match the read branch in ReadField_12000.
                m_ETOTO = ArrayResize.New<float>(m_model.NSED2+m_model.NSND, LC, 1);
                m_DEPO = ArrayResize.New<float>(m_model.NSED2+m_model.NSND, LC, 1);
            }
            else
            {
                m_ETOTO = ArrayResize.New<float>(1, LC, 1);
                m_DEPO = ArrayResize.New<float>(1, LC, 1);
            }
            // The bed-load arrays are allocated even when NCALC_BL is 0; the field-major readers
            // then never write them and they keep their zero fill.
            m_CBL = ArrayResize.New<float>(m_NSCM, LC, 1);
            m_CBLTox = ArrayResize.New<float>(m_NTOX, LC, 1);
            m_QSBDLDX = ArrayResize.New<float>(m_NSCM, LC, 1);
            m_QSBDLDY = ArrayResize.New<float>(m_NSCM, LC, 1);
        }

        /// <summary>
        /// Reads the version 8400 header from the reader's current position and registers the
        /// fields of one time block. The header values must be read in exactly this order because
        /// each ReadInt32 advances the reader. In this layout each AddParam receives the field's
        /// total count over all cells, since the block stores one field for every cell before the
        /// next field starts.
        /// </summary>
        public bool ScanData8400()
        {
            // Header and block sizes come from the file here, whereas the 100, 102 and 8300
            // scanners compute the block size from the registered record.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IGRIDV = m_Reader.ReadInt32();
            m_Cell3D = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            // Seven transport flags follow the grid counts; the 8300 scanner copies the same seven
            // from the model instead.
            for (int m = 0; m < 7; m++)
                m_IsTran[m] = m_Reader.ReadInt32();

            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();
            NCALC_BL = m_Reader.ReadInt32();

            // A time offset of 0 places the time value at the start of each block, where
            // GetTimesMatch reads it.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            // The eight bytes before each field block hold the double-precision time, so field
            // data starts eight bytes into the block.
            m_FieldOffset = 8;

            int n = 0;
            // Registration follows the same field order that ReadField_8_4_0 decodes with its
            // running cursor, so a change to one has to be made in the other. Top flags are stored
            // as integers, one per layer per cell.
            n = AddParam(Parameters.Bed_Top, 1, m_KB, 1, 0, typeof(int), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_TAU, 1, 1, 1, 0, typeof(float), m_LC, n);
            n = AddParam(Parameters.Bed_Mass, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_DryDensity, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_Frac, m_NSCM, m_KB, 1, 0, typeof(float), m_NSCM * m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_D50, 1, 1, 1, 0, typeof(float), m_LC, n);
            n = AddParam(Parameters.Bed_ErosionRate, 1, 1, 1, 0, typeof(float), m_LC, n);
            n = AddParam(Parameters.Bed_DepositionRate, 1, 1, 1, 0, typeof(float), m_LC, n);
            if (NCALC_BL > 0)
            {
                n = AddParam(Parameters.Bed_Load, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
                n = AddParam(Parameters.Bed_LoadX, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
                n = AddParam(Parameters.Bed_LoadY, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
            }
            // Toxic layers come before toxic loads, and the toxic loads additionally need NCALC_BL
            // > 0.
            if (HasToxics)
            {
                n = AddParam(Parameters.Bed_Toxics, m_NTOX, m_KB, 1, 0, typeof(float), m_NTOX * m_KB * m_LC, n);
                if (NCALC_BL > 0)
                    n = AddParam(Parameters.Bed_ToxicLoad, m_NTOX, 1, 1, 0, typeof(float), m_NTOX * m_LC, n);
            }

            // The field size is whatever remains of the block after the time. Example: BlockSize
            // 4008 gives FieldSize 4000.
            m_FieldSize = m_BlockSize - (long)m_FieldOffset;
            // No header value is checked; the method always reports success and Open stores that
            // as m_IsScanned.
            return true;
        }

        /// <summary>
        /// Reads a version 12000 header, which is the 8400 header plus one trailing integer, and
        /// registers the fields in the same field-major order. Erosion and deposition are
        /// registered with sdsOpt classes each instead of one.
        /// </summary>
        public bool ScanData12000()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IGRIDV = m_Reader.ReadInt32();
            m_Cell3D = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            for (int m = 0; m < 7; m++)
                m_IsTran[m] = m_Reader.ReadInt32();

            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();
            NCALC_BL = m_Reader.ReadInt32();
            // Version 12000 adds this one header integer after NCALC_BL. Any fields added later
            // must be read after it.
            int sdsOpt = m_Reader.ReadInt32();

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            // As in version 8400, an eight-byte double time comes before each block's fields.
            m_FieldOffset = 8;

            int n = 0;
            // This sequence mirrors ScanData8400 apart from the erosion and deposition counts, and
            // ReadField_12000 walks the block in this same order.
            n = AddParam(Parameters.Bed_Top, 1, m_KB, 1, 0, typeof(int), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_TAU, 1, 1, 1, 0, typeof(float), m_LC, n);
            n = AddParam(Parameters.Bed_Mass, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_DryDensity, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_Frac, m_NSCM, m_KB, 1, 0, typeof(float), m_NSCM * m_KB * m_LC, n);
            n = AddParam(Parameters.Bed_D50, 1, 1, 1, 0, typeof(float), m_LC, n);
            // sdsOpt is the per-cell class count for erosion and deposition in version 12000
            // files, read from the header rather than taken from the model.
            n = AddParam(Parameters.Bed_ErosionRate, sdsOpt, 1, 1, 0, typeof(float), sdsOpt * m_LC, n);
            // ReadField_12000 does not use sdsOpt; it walks erosion and deposition with the
            // model's NSED2 + NSND classes or with one class, so the file's sdsOpt has to equal
            // that count for the later offsets to line up.
            n = AddParam(Parameters.Bed_DepositionRate, sdsOpt, 1, 1, 0, typeof(float), sdsOpt * m_LC, n);
            if (NCALC_BL > 0)
            {
                n = AddParam(Parameters.Bed_Load, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
                n = AddParam(Parameters.Bed_LoadX, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
                n = AddParam(Parameters.Bed_LoadY, m_NSCM, 1, 1, 0, typeof(float), m_NSCM * m_LC, n);
            }
            if (HasToxics)
            {
                n = AddParam(Parameters.Bed_Toxics, m_NTOX, m_KB, 1, 0, typeof(float), m_NTOX * m_KB * m_LC, n);
                if (NCALC_BL > 0)
                    n = AddParam(Parameters.Bed_ToxicLoad, m_NTOX, 1, 1, 0, typeof(float), m_NTOX * m_LC, n);
            }

            m_FieldSize = m_BlockSize - (long)m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Version 100
        /// </summary>
        public bool ScanData100()
        {
            // Only two counts are read here. m_LC and m_NTOX are not set in this method, so the
            // FieldSize computed below uses whatever m_LC value the instance already holds.
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();

            m_TimeIsDouble = false;
            m_TimeOffset = 0;
            // Version 100 writes the time as a single-precision float, so the fields begin four
            // bytes into the block.
            m_FieldOffset = 4;
            // The header consists of three 4-byte integers.
            m_HeaderSize = 3 * 4;

            // Class and layer counts are not stored in version 100 headers, so they come from the
            // model. A file written with different settings will be misread.
            m_NSCM = m_model.NSED + m_model.NSND;
            m_KB = m_model.KB;

            int n = 0;
            // Here the last AddParam argument is the count per cell, not per field, so each call
            // advances n by that field's share of one cell record, and the final n is the length
            // of the whole record.
            n = AddParam(Parameters.Bed_TAU, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_D50, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_ErosionRate, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_Top, 1, m_KB, 1, 0, typeof(int), m_KB, n);
            n = AddParam(Parameters.Bed_Mass, 1, m_KB, 1, 0, typeof(float), m_KB, n);
            n = AddParam(Parameters.Bed_DryDensity, 1, m_KB, 1, 0, typeof(float), m_KB, n);
            n = AddParam(Parameters.Bed_Load, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_LoadX, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_LoadY, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_Frac, m_NSCM, m_KB, 1, 0, typeof(float), m_NSCM * m_KB, n);

            // The running offset returned by the last AddParam is taken as the size of one cell
            // record. The field block is then LC records long and the block adds the time prefix.
            // Example: LC = 100 with a 60-byte record gives FieldSize 6000 and BlockSize 6004.
            m_CellSize = n;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// Version 102
        /// </summary>
        public bool ScanData102()
        {
            // The header size read here is replaced further down by a value computed from the cell
            // count.
            m_HeaderSize = m_Reader.ReadInt32();

            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // Unlike version 100, the class count comes from the file, and ReadField_1_0_2 and
            // ReadData102_Cell size their class loops from it.
            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            // A new map array is made on every scan, sized by the m_LC value just read.
            m_ConsolMap = new float[m_LC];
            for (int L = 0; L < m_LC; L++)
            {
                // The consolidation map is stored as integers and converted to float here.
                m_ConsolMap[L] = m_Reader.ReadInt32();
            }

            m_TimeIsDouble = false;
            m_TimeOffset = 0;
            m_FieldOffset = 4;
            // Version 102 puts an extra integer after the time, so fields start eight bytes into
            // the block.
            m_FieldOffset += 1 * sizeof(Int32);
            // This replaces the header size read from the file. It counts eight integers plus one
            // map integer per cell. Example: LC = 50 gives 8*4 + 50*4 = 232 bytes.
            m_HeaderSize = 8 * sizeof(Int32) + m_LC * sizeof(int);

            int n = 0;
            n = 0;
            // Each cell record holds TAU, D50 and then three values per class, so n ends at (2 + 3
            // * m_NSCM) four-byte words. Example: m_NSCM = 2 gives 8 words, a 32-byte record.
            n = AddParam(Parameters.Bed_TAU, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_D50, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_ErosionRate, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_DepositionRate, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_Mass, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);

            m_CellSize = n;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// Version 8300
        /// </summary>
        public bool ScanData8300()
        {
            // The header gives sizes and counts; NCALC_BL, m_IGRIDV and the grid extents m_IC and
            // m_JC are not read from it.
            m_HeaderSize = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();

            // Version 8300 blocks begin with a double time, so fields start eight bytes in, the
            // same as in version 8400.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            // Version 8300 headers carry no transport flags, so they are copied from the model.
            // ISTRAN is read from index 1, which is why m + 1 is used.
            for (int m = 0; m < 7; m++) m_IsTran[m] = m_model.ISTRAN[m + 1];

            int n = 0;
            n = 0;
            // ReadField_8_3_0 and ReadData8300_Cell find values with their own fixed offsets
            // inside each record, where class groups and layer groups are interleaved, so what
            // these registrations mainly settle for them is the record length n.
            n = AddParam(Parameters.Bed_TAU, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_D50, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_ErosionRate, 1, 1, 1, 0, typeof(float), 1, n);
            // ScanData8300 only runs for versions other than 100 and 102, so this test always
            // passes here.
            if (m_ver != 100)
                n = AddParam(Parameters.Bed_DepositionRate, 1, 1, 1, 0, typeof(float), 1, n);
            n = AddParam(Parameters.Bed_Load, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_LoadX, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_LoadY, m_NSCM, 1, 1, 0, typeof(float), m_NSCM, n);
            n = AddParam(Parameters.Bed_Frac, m_NSCM, m_KB, 1, 0, typeof(float), m_NSCM * m_KB, n);
            n = AddParam(Parameters.Bed_Top, 1, m_KB, 1, 0, typeof(int), m_KB, n);
            n = AddParam(Parameters.Bed_Mass, 1, m_KB, 1, 0, typeof(float), m_KB, n);
            n = AddParam(Parameters.Bed_DryDensity, 1, m_KB, 1, 0, typeof(float), m_KB, n);

            int ntoxCount = 0;
            // Toxic layers are counted only for version 8200 or later with toxics enabled in the
            // model, the same test that ReadField_8_3_0 applies before decoding them.
            if (m_ver >= 8200 && m_model.IsToxicsOn)
            {
                n = AddParam(Parameters.Bed_Toxics, m_NTOX, m_KB, 1, 0, typeof(float), m_NTOX * m_KB, n);
                ntoxCount = m_NTOX;
            }
            // NCALC_BL is never read by ScanData8300. It keeps whatever value it already had,
            // which is 0 for a newly constructed instance.
            if (m_ver >= 8300 && m_model.IsToxicsOn && NCALC_BL > 0)
            {
                n = AddParam(Parameters.Bed_ToxicLoad, m_NTOX, 1, 1, 0, typeof(float), m_NTOX, n);
                ntoxCount += m_NTOX;
            }

            // Example: m_NSCM = 2, m_KB = 3 and toxics off register 4 + 6 + 6 + 9 = 25 words, a
            // 100-byte record, which equals the blockSize that ReadField_8_3_0 computes for the
            // same counts.
            m_CellSize = n;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// This converts raw per-layer values into reported quantities. TSED is bed mass per area
        /// and dry density comes in as read from the file. The results are thickness (0.01 * TSED /
        /// dry), mass (TSED * 10000), porosity (1 - dry / core sediment density), wet density and
        /// dry density scaled by 1000. It must run after every field has been read and before the
        /// scaled dry density is used again, because dry density is overwritten in place.
        /// </summary>
        private void ProcessData(int timeIdx, int[] cellIdx = null)
        {
            // SedZLJ provides LCORENO and each core's SedDens; SedimentBed provides BEDPORC for
            // empty layers.
            SedZLJModule sedModule = m_model.SedZLJ;
            SedimentBed sedBed = m_model.SedimentBed;

            // Rows are indexed by the position i in cellIdx, while L only picks the core number.
            // ReadData calls the block readers only with cellIdx null, so there i equals L and
            // every grid cell is processed.
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < lc; i++)
            {
                int L = cellIdx == null ? i : cellIdx[i];
                // LCORENO holds one-based core numbers. The core gives the sediment density used
                // for porosity.
                int l = sedModule.LCORENO[L] - 1;
                // The first pass bounds layers by m_model.KB and the second by m_KB; after a scan,
                // Open sets m_KB to m_model.KB for every version except 102.
                for (int k = 0; k < m_model.KB; k++)
                {
                    // Empty or zero-density layers get zero thickness so the division never runs
                    // on zero. Example: TSED 50, dry 1.25 gives 0.4.
                    if (m_TSED[i][k] >= 0.000000001f && m_DryDensity[0][i][k] > 0)
                        m_Thickness[0][i][k] = 0.01f * m_TSED[i][k] / m_DryDensity[0][i][k];
                    else
                        m_Thickness[0][i][k] = 0;

                    // Layer mass is kept separately because the second pass splits it by class
                    // fractions and uses it to detect empty layers.
                    m_MassLayer[i][k] = m_TSED[i][k] * 10000.0f;
                    // Example: dry 1.325 with sediment density 2.65 gives porosity 0.5.
                    m_Porosity[0][i][k] = 1.0f - m_DryDensity[0][i][k] / sedModule.Cores[l].SedDens;
                    // Wet density uses dry density before it is scaled. Example: 1.325 + 0.5 * 1.0
                    // = 1.825, stored as 1825.
                    m_WetDensity[0][i][k] = 1000.0f * BedWetDensity(m_DryDensity[0][i][k], m_Porosity[0][i][k]);
                    // This scaling must come last in the loop, since the lines above need the
                    // unscaled value.
                    m_DryDensity[0][i][k] = 1000.0f * m_DryDensity[0][i][k];
                }
            }

            for (int i = 0; i < lc; i++)
            {
                int L = cellIdx == null ? i : cellIdx[i];
                // If no layer is thicker than 1e-7, the top defaults to KB. Otherwise it is the
                // one-based index of the first such layer.
                m_TopLayer[0][i][0] = m_KB;
                for (int k = 0; k < m_KB; k++)
                {
                    // Example: layer thicknesses 0, 0 and 0.4 give a top of 3, the one-based index
                    // of the third layer.
                    if (m_Thickness[0][i][k] > 0.0000001)
                    {
                        m_TopLayer[0][i][0] = k + 1;
                        break;
                    }
                }

                for (int k = 0; k < m_KB; k++)
                {
                    // Layers whose mass is below 1e-9 have their fractions and masses zeroed, and
                    // their porosity is set to the bed default BEDPORC. This keeps the
                    // density-derived porosity from being reported for an empty layer.
                    if (m_MassLayer[i][k] >= 0.000000001f)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            // Example: fraction 0.25 with TSED 0.02 gives a layer mass of 200 and
                            // a class mass of 50.
                            m_Mass[m][i][k] = m_Fraction[m][i][k] * m_MassLayer[i][k];
                        }
                    }
                    else
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            m_Fraction[m][i][k] = 0;
                            m_Mass[m][i][k] = 0;
                        }
                        m_Porosity[0][i][k] = (float)sedBed.BEDPORC;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the array for parId at step timeIdx from a field-major block. The block is
        /// decoded only when no buffer is loaded or m_TimeIdx differs from timeIdx, so several
        /// arrays requested for one step share a single decode. Many cases hand back the member
        /// arrays themselves, which the next decode overwrites in place.
        /// </summary>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // The whole time block is decoded once per timeIdx and cached in member arrays. Later
            // calls for other parameters at the same step go straight to the switch.
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                // The cursor k starts at 0, so the buffer is read from its first byte as the first
                // field.
                ReadBuffer(timeIdx);
                // On an empty buffer the method returns null before any array is touched, so the
                // arrays still hold the last decoded step.
                if (m_Buffer.Length == 0) return null;
                SedimentModule sedModule = m_model.SedimentModule;

                int k = 0;
                // One scratch row is reused for every cell; each of its entries is overwritten
                // before the flag scan reads it.
                int[] tmpTopBed = new int[m_KB];
                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        // Version 8400+ blocks are field-major, not cell-major: every cell's value
                        // of one field is stored before the next field begins. The order is top
                        // flags (KB ints per cell), TAU, TSED (KB per cell), dry density (KB per
                        // cell), fractions (class, cell, layer), D50, erosion, deposition, then
                        // the optional bed-load and toxic fields. The reads must follow this exact
                        // order because k simply advances.
                        tmpTopBed[j] = BitConverter.ToInt32(m_Buffer, k);
                        k += sizeof(Int32);
                    }

                    for (int j = 0; j < m_KB; j++)
                    {
                        if (tmpTopBed[j] == 1)
                        {
                            // This stores the zero-based index of the first layer flagged 1. If no
                            // layer is flagged, the previous value stays. ProcessData, which runs
                            // after all reads, replaces every entry with a one-based index of the
                            // first layer thicker than 1e-7.
                            m_TopLayer[0][i][0] = j;
                            break;
                        }
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    // k is not reset between fields. It carries on from the end of the previous
                    // field, so each loop depends on the one before it having consumed exactly its
                    // count.
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        // Within one field, values run cell by cell with the layers of a cell next
                        // to each other. Example: m_KB = 3 puts cell 2, layer 1 at index 7 of this
                        // field.
                        m_TSED[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        m_DryDensity[0][i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }

                // Fractions are stored class by class, each class covering every cell and layer,
                // which matches the [class][cell][layer] order of m_Fraction.
                for (int m = 0; m < m_NSCM; m++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            m_Fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                // Erosion and deposition fill only class 0 here, even if Open sized these arrays
                // per class.
                for (int i = 0; i < m_LC; i++)
                {
                    m_ETOTO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    m_DEPO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                // Bed load, X load and Y load exist in the block only when NCALC_BL > 0, matching
                // ScanData8400. Skipping them when absent keeps the toxic offsets correct.
                if (NCALC_BL > 0)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_CBL[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_QSBDLDX[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_QSBDLDY[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }

                // Toxic layers and toxic loads follow the bed-load fields. Their presence must
                // agree with the HasToxics test used when the file was scanned.
                if (HasToxics)
                {
                    for (int j = 0; j < m_NTOX; j++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int l = 0; l < m_KB; l++)
                            {
                                m_BedToxic[j][i][l] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }

                    if (NCALC_BL > 0)
                    {
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            for (int i = 0; i < m_LC; i++)
                            {
                                m_CBLTox[j][i][0] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                }

                // Derived fields (thickness, mass, porosity, wet density, scaled dry density) are
                // rebuilt only when a new time step is loaded. Repeated calls for the same timeIdx
                // reuse them.
                ProcessData(timeIdx, cellIdx);
            }

            // The switch runs on every call, whether the step was just decoded or cached;
            // parameters not listed return null.
            switch (parId)
            {
            case Parameters.Bed_Top:
                return m_TopLayer;
            case Parameters.Bed_TAU:
            // ShearTot is answered with the same TAU array.
            case Parameters.ShearTot:
                return m_TAU;
            case Parameters.Bed_D50:
                return m_D50;
            case Parameters.Bed_ErosionRate:
                return m_ETOTO;
            case Parameters.Bed_DepositionRate:
                return m_DEPO;
            case Parameters.Bed_Load:
                return m_CBL;
            case Parameters.Bed_LoadX:
                return m_QSBDLDX;
            case Parameters.Bed_LoadY:
                return m_QSBDLDY;
            case Parameters.Bed_Toxics:
                // Arrays that callers may modify are returned as deep copies. The others are
                // returned as the cached arrays themselves, so a caller writing into them changes
                // what later calls for the same step return.
                return m_BedToxic.DeepClone<float[][][]>();
            case Parameters.Bed_ToxicLoad:
                return m_CBLTox;
            case Parameters.Bed_Frac:
                return m_Fraction.DeepClone<float[][][]>();
            case Parameters.Bed_Mass:
                return m_Mass.DeepClone<float[][][]>();
            case Parameters.Bed_Thick:
                return m_Thickness.DeepClone<float[][][]>();
            case Parameters.Bed_Change:
                // Bed_Change and Bed_Topography build new arrays on each call from m_Thickness and
                // m_TopLayer as left by ProcessData.
                return GetBedDelta(timeIdx, cellIdx);
            case Parameters.Bed_Topography:
                return GetBedDeformation(timeIdx, cellIdx);
            case Parameters.Bed_WetDensity:
                return m_WetDensity;
            case Parameters.Bed_Porosity:
                return m_Porosity.DeepClone<float[][][]>();
            case Parameters.Bed_DryDensity:
                // Dry density is returned after ProcessData has multiplied it by 1000, not as it
                // is stored in the file.
                return m_DryDensity;
            case Parameters.Bed_TSED:
                // TSED is wrapped as a single-class array so that every case returns the same
                // [class][cell][layer] shape.
                return new float[1][][] { m_TSED };
            default:
                return null;
            }
        }

        /// <summary>
        /// This reads the same field-major layout as ReadField_8_4_0. The only difference is that
        /// erosion and deposition may be stored per class.
        /// </summary>
        public float[][][] ReadField_12000(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // The cache test, buffer read and field order up to D50 are the same as in
            // ReadField_8_4_0, so any layout change has to be made in both methods.
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                ReadBuffer(timeIdx);
                if (m_Buffer.Length == 0) return null;
                SedimentModule sedModule = m_model.SedimentModule;

                int k = 0;
                int[] tmpTopBed = new int[m_KB];
                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        tmpTopBed[j] = BitConverter.ToInt32(m_Buffer, k);
                        k += sizeof(Int32);
                    }

                    for (int j = 0; j < m_KB; j++)
                    {
                        if (tmpTopBed[j] == 1)
                        {
                            m_TopLayer[0][i][0] = j;
                            break;
                        }
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        m_TSED[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        m_DryDensity[0][i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }

                for (int m = 0; m < m_NSCM; m++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            m_Fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }

                // From project version V20230507, erosion and deposition are stored per sediment
                // class (NSED2 + NSND classes), field by field. Earlier projects store one value
                // per cell. The arrays in Open are sized by the same test, so the two must change
                // together.
                int nksed = m_model.NSED2 + m_model.NSND;
                // Example: NSED2 = 1, NSND = 2 and m_LC = 10 use 3 * 10 * 4 = 120 bytes for
                // erosion and another 120 bytes for deposition.
                if (m_model.ProjVersion >= Versions.V20230507)
                {
                    for (int m = 0; m < nksed; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_ETOTO[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    for (int m = 0; m < nksed; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_DEPO[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                else
                {

                    // Earlier projects keep one erosion and one deposition value per cell, written
                    // to class 0.
                    for (int i = 0; i < m_LC; i++)
                    {
                        m_ETOTO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }

                    for (int i = 0; i < m_LC; i++)
                    {
                        m_DEPO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }

                }
               
                // From here on, the bed-load and toxic sections are the same as in
                // ReadField_8_4_0, including their NCALC_BL and HasToxics tests.
                if (NCALC_BL > 0)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_CBL[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_QSBDLDX[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            m_QSBDLDY[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }

                if (HasToxics)
                {
                    for (int j = 0; j < m_NTOX; j++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int l = 0; l < m_KB; l++)
                            {
                                m_BedToxic[j][i][l] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }

                    if (NCALC_BL > 0)
                    {
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            for (int i = 0; i < m_LC; i++)
                            {
                                m_CBLTox[j][i][0] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                }

                // Derived fields are rebuilt once per decoded step, as in ReadField_8_4_0.
                ProcessData(timeIdx, cellIdx);
            }
            // The cases and return rules match ReadField_8_4_0, including which arrays are
            // deep-cloned.
            switch (parId)
            {
                case Parameters.Bed_Top:
                    return m_TopLayer;
                case Parameters.Bed_TAU:
                case Parameters.ShearTot:
                    return m_TAU;
                case Parameters.Bed_D50:
                    return m_D50;
                case Parameters.Bed_ErosionRate:
                    return m_ETOTO;
                case Parameters.Bed_DepositionRate:
                    return m_DEPO;
                case Parameters.Bed_Load:
                    return m_CBL;
                case Parameters.Bed_LoadX:
                    return m_QSBDLDX;
                case Parameters.Bed_LoadY:
                    return m_QSBDLDY;
                case Parameters.Bed_Toxics:
                    return m_BedToxic.DeepClone<float[][][]>();
                case Parameters.Bed_ToxicLoad:
                    return m_CBLTox;
                case Parameters.Bed_Frac:
                    return m_Fraction.DeepClone<float[][][]>();
                case Parameters.Bed_Mass:
                    return m_Mass.DeepClone<float[][][]>();
                case Parameters.Bed_Thick:
                    return m_Thickness.DeepClone<float[][][]>();
                case Parameters.Bed_Change:
                    return GetBedDelta(timeIdx, cellIdx);
                case Parameters.Bed_Topography:
                    return GetBedDeformation(timeIdx, cellIdx);
                case Parameters.Bed_WetDensity:
                    return m_WetDensity;
                case Parameters.Bed_Porosity:
                    return m_Porosity.DeepClone<float[][][]>();
                case Parameters.Bed_DryDensity:
                    return m_DryDensity;
                case Parameters.Bed_TSED:
                    return new float[1][][] { m_TSED };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fills the member arrays from cell-major records and reuses them until timeIdx changes,
        /// like the field-major readers, but it locates each value by an absolute offset from its
        /// record start instead of a running cursor.
        /// </summary>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // k and blockSize are declared outside the decode branch but used only inside it; a
            // cached call goes straight to the switch.
            int k = 0;
            int blockSize = 0;
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                ReadBuffer(timeIdx);
                // Each cell owns one fixed-size record, and every offset below is relative to the
                // record start i * blockSize. The record holds four leading floats (TAU, D50,
                // erosion, deposition), then one (3 + KB)-float group per class, then one (3 +
                // NTOX)-float group per layer, then NTOX toxic loads when those are written.
                // Example: NSCM = 2, KB = 3, toxics off gives (4 + 2*6 + 3*3) * 4 = 100 bytes.
                blockSize = ((4 + m_NSCM * (3 + m_KB) + m_KB * (3 + (m_model.IsToxicsOn ? m_NTOX : 0))) * 4 + ((m_model.IsToxicsOn && NCALC_BL > 0) && m_ver >= 8300 ? m_NTOX : 0) * 4);


                k = 0;
                for (int i = 0; i < m_LC; i++)
                {
                    // TAU is word 0 of each record; D50, erosion and deposition follow as words 1
                    // to 3.
                    k = (i * blockSize);
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                }
                for (int i = 0; i < m_LC; i++)
                {
                    k = (i * blockSize) + 1 * sizeof(float);
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    k = (i * blockSize) + 2 * sizeof(float);
                    // Erosion and deposition are single values per cell here, stored in class 0 of
                    // arrays that Open may have sized per class.
                    m_ETOTO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                }
                for (int i = 0; i < m_LC; i++)
                {
                    k = (i * blockSize) + 3 * sizeof(float);
                    m_DEPO[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                }
                for (int i = 0; i < m_LC; i++)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        // Inside a class group, bed load is word 0, X load word 1, Y load word 2
                        // and the KB fractions start at word 3. That is why the offsets use 4, 5,
                        // 6 and 7 floats past the record start. Example with KB = 3: class 1 bed
                        // load sits at 1*6*4 + 16 = 40 bytes.
                        k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 4 * sizeof(float);
                        m_CBL[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                }
                // Toxic loads are read before the X and Y loads, but every read computes an
                // absolute offset, so the order of these loops has no effect on the values.
                if (m_model.IsToxicsOn && NCALC_BL > 0 && m_ver >= 8300)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        // Toxic loads follow every class group and every layer group. With NSCM =
                        // 2, KB = 3, NTOX = 1 they start at 48 + 3*4*4 + 16 = 112 bytes.
                        k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + m_KB * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 4 * sizeof(float);
                        for (int n = 0; n < m_NTOX; n++)
                        {
                            m_CBLTox[n][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                for (int i = 0; i < m_LC; i++)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        // Example with m_KB = 3: the class 0 X load is at 20 bytes and the class 1
                        // X load at 44 bytes.
                        k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 5 * sizeof(float);
                        m_QSBDLDX[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }
                for (int i = 0; i < m_LC; i++)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        // The Y load is word 2 of the class group, at 24 bytes for class 0 when
                        // m_KB = 3.
                        k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 6 * sizeof(float);
                        m_QSBDLDY[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                }
                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        // Layer groups start after all class groups at NSCM*(3+KB)*4 + 16 bytes.
                        // Within group j the words are top flag (+16), TSED (+20) and dry density
                        // (+24), followed by the NTOX toxic values (+28). The extra
                        // 4*sizeof(float) steps in these expressions express that ordering.
                        k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 5 * sizeof(float);
                        // Example: m_NSCM = 2, m_KB = 3 and toxics off put layer 0's TSED at 48 +
                        // 0 + 20 = 68 bytes and layer 1's at 80 bytes.
                        m_TSED[i][j] = BitConverter.ToSingle(m_Buffer, k);
                    }
                }


                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        // Dry density is word 2 of the layer group, at 72 bytes for layer 0 in the
                        // same example.
                        k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 6 * sizeof(float);
                        m_DryDensity[0][i][j] = BitConverter.ToSingle(m_Buffer, k);
                    }
                }


                // The fraction and toxic arrays are resized here because this layout takes NSCM,
                // KB and NTOX from the model rather than from the file header. The sizes set when
                // the file was opened may therefore not match.
                ArrayResize.Resize3D(ref m_Fraction, m_NSCM, m_LC, m_KB);
                for (int i = 0; i < m_LC; i++)
                {
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        // Fractions start at word 3 of the class group: with m_KB = 3, class 0
                        // starts at 28 bytes and class 1 at 52 bytes.
                        k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 7 * sizeof(float);
                        for (int j = 0; j < m_KB; j++)
                        {
                            m_Fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }


                // Bed toxics are read under the same version and model test that ScanData8300 used
                // to count them in the record.
                if (m_model.IsToxicsOn && m_ver >= 8200)
                {
                    ArrayResize.Resize3D(ref m_BedToxic, m_NTOX, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // Example: m_NSCM = 2, m_KB = 3 and NTOX = 1 put layer 1's toxic value
                            // at 48 + 16 + 28 = 92 bytes.
                            k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 7 * sizeof(float);
                            for (int n = 0; n < m_NTOX; n++)
                            {
                                m_BedToxic[n][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                }

                // The top-flag word of each layer group is not decoded here; m_TopLayer comes only
                // from ProcessData's thickness scan.
                ProcessData(timeIdx, cellIdx);
            }
            switch (parId)
            {
                case Parameters.Bed_Top:
                    return m_TopLayer;
                case Parameters.Bed_TAU:
                case Parameters.ShearTot:
                    return m_TAU;
                case Parameters.Bed_D50:
                    return m_D50;
                case Parameters.Bed_ErosionRate:
                    return m_ETOTO;
                case Parameters.Bed_DepositionRate:
                    return m_DEPO;
                case Parameters.Bed_Load:
                    return m_CBL;
                case Parameters.Bed_LoadX:
                    return m_QSBDLDX;
                case Parameters.Bed_LoadY:
                    return m_QSBDLDY;
                case Parameters.Bed_Toxics:
                    return m_BedToxic.DeepClone<float[][][]>();
                case Parameters.Bed_ToxicLoad:
                    return m_CBLTox;
                case Parameters.Bed_Frac:
                    return m_Fraction.DeepClone<float[][][]>();
                case Parameters.Bed_Mass:
                    return m_Mass.DeepClone<float[][][]>();
                case Parameters.Bed_Thick:
                    return m_Thickness.DeepClone<float[][][]>();
                case Parameters.Bed_Change:
                    return GetBedDelta(timeIdx, cellIdx);
                case Parameters.Bed_Topography:
                    return GetBedDeformation(timeIdx, cellIdx);
                case Parameters.Bed_WetDensity:
                    return m_WetDensity;
                case Parameters.Bed_Porosity:
                    return m_Porosity.DeepClone<float[][][]>();
                case Parameters.Bed_DryDensity:
                    return m_DryDensity;
                case Parameters.Bed_TSED:
                    return new float[1][][] { m_TSED };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Needs the current step's m_TopLayer and m_Thickness; it is called from the block
        /// readers' switch, which runs after the step has been decoded and processed.
        /// </summary>
        private float[][][] GetBedDeformation(int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = ArrayResize.New<float>(1, LC, 1);
            float[] sedThickness = new float[m_LC];
            int[] betop = new int[m_LC];

            for (int i = 0; i < m_LC; i++)
            {
                // m_TopLayer holds the one-based top index written by ProcessData, cast back to an
                // integer for GetBedDelta.
                betop[i] = (int)m_TopLayer[0][i][0];
                // Total bed thickness per cell is the sum of the layer thicknesses built in
                // ProcessData, so a block must have been decoded for this timeIdx first.
                sedThickness[i] = m_Thickness[0][i].Sum();
            }

            // The step's time is passed along with its index, and the per-cell thickness and top
            // arrays go in as inputs; the loop below reads one delta value per cell.
            var delta = m_model.SedimentBed.GetBedDelta(Times[timeIdx], timeIdx, cellIdx, sedThickness, betop);
            for (int i = 0; i < m_LC; i++)
            {
                // Bed change is divided by each cell's depth. A zero depth gives an infinite or
                // NaN float rather than an exception.
                data[0][i][0] = delta[i] / m_model.Grid.Cells[i].Depth;
            }
            return data;
        }

        /// <summary>
        /// Takes the same inputs as GetBedDeformation but returns GetBedDelta's values unchanged,
        /// one per cell in class 0 and layer 0.
        /// </summary>
        private float[][][] GetBedDelta(int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = ArrayResize.New<float>(1, LC, 1);
            float[] sedThickness = new float[m_LC];
            int[] betop = new int[m_LC];

            for (int i = 0; i < m_LC; i++)
            {
                betop[i] = (int)m_TopLayer[0][i][0];
                sedThickness[i] = m_Thickness[0][i].Sum();
            }

            var delta = m_model.SedimentBed.GetBedDelta(Times[timeIdx], timeIdx, cellIdx, sedThickness, betop);
            for (int i = 0; i < m_LC; i++)
            {
                data[0][i][0] = delta[i];
            }
            return data;
        }

        /// <summary>
        /// Most cases return a newly allocated array, so callers never share storage with this
        /// method; only Bed_Toxics also stores its result in m_BedToxic. Offsets are computed from
        /// m_LC, m_KB, m_NSCM and m_NTOX, with no cursor carried between fields.
        /// </summary>
        public float[][][] ReadField_8_4_0_bak(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;
            int nlayers = 1;

            // This older reader decodes only the requested field on each call, using absolute
            // offsets into the field-major block.
            ReadBuffer(timeIdx);
            SedimentModule sedModule = m_model.SedimentModule;

            int k = 0;
            switch (parId)
            {

            case Parameters.Bed_Top:
                ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                k = 0;
                // Top flags are taken as one Int32 per cell from the start of the buffer.
                for (int i = 0; i < m_LC; i++)
                {
                    data[0][i][0] = BitConverter.ToInt32(m_Buffer, k);
                    k += sizeof(Int32);
                }
                return data;

            case Parameters.Bed_TAU:
            case Parameters.ShearTot:
                ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                // TAU is read after m_LC * m_KB values. Example: m_LC = 10 and m_KB = 3 start it
                // at 120 bytes.
                k = m_LC * m_KB * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }
                return data;

            case Parameters.Bed_D50:
                ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                // Example: m_NSCM = 2, m_LC = 10 and m_KB = 3 give (4 * 30 + 20) * 4 = 560 bytes.
                k = ((2 + m_NSCM) * m_LC * m_KB + 2 * m_LC) * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }
                return data;
            case Parameters.Bed_ErosionRate:
                ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                // Erosion starts one m_LC run after D50, and deposition one run after erosion.
                k = ((2 + m_NSCM) * m_LC * m_KB + 3 * m_LC) * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }
                return data;
            case Parameters.Bed_DepositionRate:
                ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                k = ((2 + m_NSCM) * m_LC * m_KB + 4 * m_LC) * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    k += sizeof(float);
                }
                return data;
            case Parameters.Bed_Load:
                // When NCALC_BL is 0 no array is made and null is returned; the X and Y load cases
                // behave the same way.
                if (NCALC_BL > 0)
                {
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    k = ((2 + m_NSCM) * m_LC * m_KB + 5 * m_LC) * sizeof(float);
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                return data;
            case Parameters.Bed_LoadX:
                if (NCALC_BL > 0)
                {
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    // X loads follow all m_NSCM * m_LC bed-load values, and Y loads follow the X
                    // loads.
                    k = ((2 + m_NSCM) * m_LC * m_KB + 5 * m_LC + m_NSCM * m_LC) * sizeof(float);
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                return data;
            case Parameters.Bed_LoadY:
                if (NCALC_BL > 0)
                {
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    k = ((2 + m_NSCM) * m_LC * m_KB + 5 * m_LC + 2 * m_NSCM * m_LC) * sizeof(float);
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                return data;
            case Parameters.Bed_Toxics:
                if (HasToxics)
                {
                    ArrayResize.Resize3D(ref data, m_NTOX, m_LC, m_KB);
                    // The three bed-load runs are added to the toxic offset only when they are
                    // present in the block.
                    k = ((2 + m_NSCM) * m_LC * m_KB + 5 * m_LC) * sizeof(float) + (NCALC_BL > 0 ? 3 * m_NSCM * m_LC * sizeof(float) : 0);
                    for (int n = 0; n < m_NTOX; n++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int j = 0; j < m_KB; j++)
                            {
                                data[n][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                }
                // m_BedToxic is replaced by this result, which is null when HasToxics is false.
                m_BedToxic = data;
                return data;
            case Parameters.Bed_ToxicLoad:
                if (NCALC_BL > 0)
                {
                    ArrayResize.Resize3D(ref data, m_NTOX, m_LC, 1);
                    k = ((2 + m_NSCM + m_NTOX) * m_LC * m_KB + 5 * m_LC + 3 * m_NSCM * m_LC) * sizeof(float);
                    for (int n = 0; n < m_NTOX; n++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            data[n][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                return data;
            case Parameters.Bed_Frac:
                ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                // Fractions are read from 2 * m_LC * m_KB + 2 * m_LC values in. Example: m_LC = 10
                // and m_KB = 3 give 320 bytes.
                k = (2 * m_LC * m_KB + 2 * m_LC) * sizeof(float);
                for (int m = 0; m < m_NSCM; m++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            data[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
                return data;
            case Parameters.Bed_Change:
            case Parameters.Bed_WetDensity:
            case Parameters.Bed_Porosity:
            case Parameters.Bed_Thick:
            case Parameters.Bed_Mass:
            case Parameters.Bed_Topography:
                
                // These derived parameters share two inputs that are read first: the per-layer
                // value later passed to BedThickness as mass, and dry density.
                var thiknessIc = ArrayResize.New<float>(m_LC, m_KB);
                // The offset 2 * LC floats assumes TAU and one flag word per cell come first. This
                // differs from the KB flags per cell stored by ScanData8400.
                k = 2 * m_LC * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        thiknessIc[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }

                var dryDensity = ArrayResize.New<float>(m_LC, m_KB);
                // Dry density starts after m_LC * m_KB + 2 * m_LC values. Example: m_LC = 10 and
                // m_KB = 3 give 200 bytes.
                k = (m_LC * m_KB + 2 * m_LC) * sizeof(float);
                for (int i = 0; i < m_LC; i++)
                {
                    for (int j = 0; j < m_KB; j++)
                    {
                        dryDensity[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        k += sizeof(float);
                    }
                }
                switch (parId)
                {
                case Parameters.Bed_D50:
                case Parameters.Bed_Top:
                    break;
                case Parameters.Bed_Mass:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                    float[][][] fraction = null;
                    ArrayResize.Resize3D(ref fraction, m_NSCM, m_LC, m_KB);
                    // Fractions for the mass case are read from 3 * m_LC * m_KB + m_LC values in.
                    // Example: m_LC = 10 and m_KB = 3 give 400 bytes.
                    k = (3 * m_LC * m_KB + m_LC) * sizeof(float);
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int j = 0; j < m_KB; j++)
                            {
                                fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }

                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            data[0][i][j] = 10000.0f * thiknessIc[i][j];
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                data[m][i][j] = data[0][i][j] > 0.000000001f ? fraction[m][i][j] * data[0][i][j] : 0;
                            }
                        }
                    } 
                    return data;

                case Parameters.Bed_Thick:
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // BedThickness returns 0 for near-zero mass or non-positive dry
                            // density.
                            data[0][i][j] = BedThickness(thiknessIc[i][j], dryDensity[i][j]);
                        }
                    }
                    return data;
                case Parameters.Bed_DryDensity:
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // Dry density is scaled by 1000 on the way out, the same as in
                            // ProcessData.
                            data[0][i][j] = 1000.0f * dryDensity[i][j];
                        }
                    }
                    return data;
                case Parameters.Bed_WetDensity:
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            data[0][i][j] = BedWetDensity(1000.0f * dryDensity[i][j], SSG, WaterDensity);
                        }
                    }
                    return data;
                case Parameters.Bed_Porosity:
                    float[][][] ic = null;
                    ArrayResize.Resize3D(ref ic, m_NSCM, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // Only class 0 of ic is filled; it holds the stored value times 10000
                            // and serves as the empty-layer test below.
                            ic[0][i][j] = 10000.0f * thiknessIc[i][j];
                        }
                    }
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // Porosity uses the SSG field rather than a core density; layers whose
                            // scaled value is at most 1e-9 report BEDPORC.
                            data[0][i][j] = BedPorosity(dryDensity[i][j], SSG);
                            if (ic[0][i][j] <= 0.000000001f)
                            {
                                data[0][i][j] = (float)m_model.SedimentBed.BEDPORC;
                            }
                        }
                    }
                    return data;

                case Parameters.Bed_Change:
                    float[] sedThickness = new float[m_LC];
                    int[] betop = new int[m_LC];
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    k = 0;
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            betop[i] = (int)BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }

                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // Each cell's total is the sum of BedThickness over its m_KB layers.
                            sedThickness[i] += BedThickness(thiknessIc[i][j], dryDensity[i][j]);
                        }
                    }

                    var delta = m_model.SedimentBed.GetBedDelta(Times[timeIdx], timeIdx, cellIdx, sedThickness, betop);
                    for (int i = 0; i < m_LC; i++)
                    {
                        data[0][i][0] = delta[i];
                    }
                    return data;
                }
                break;
            case Parameters.Bed_MassSed:
                break;
            case Parameters.Bed_MassSnd:
                break;
            case Parameters.Bed_FracSed:
                break;
            case Parameters.Bed_FracSnd:
                break;
            case Parameters.Bed_LoadVector:
                break;
            case Parameters.Bed_Map:
                break;
            case Parameters.Bed_NetRate:
                break;
            case Parameters.Bed_DryDensity:
                break;
            case Parameters.Bed_LoadMass:
                break;
            case Parameters.Bed_LoadFlux:
                break;
            case Parameters.Bed_CoreZone:
                break;
            case Parameters.Bed_D50Active:
                break;
            }
            return data;
        }

        /// <summary>
        /// Reads one parameter per call from the cell records of a version 8300 step, using the
        /// same absolute record offsets as ReadField_8_3_0. It reads the buffer on every call and
        /// returns a new array for most parameters.
        /// </summary>
        public float[][][] ReadField_8_3_0_bak(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;
            int nlayers = 1;

            ReadBuffer(timeIdx);
            SedimentModule sedModule = m_model.SedimentModule;

            // This formula must stay identical to the one in ReadField_8_3_0 and
            // ReadData8300_Cell, or cell records will be read out of step.
            int blockSize = (4 + m_NSCM * (3 + m_KB) + m_KB * (3 + (m_model.IsToxicsOn ? m_NTOX : 0))) * 4 + ((m_model.IsToxicsOn && NCALC_BL > 0) && m_ver >= 8300 ? m_NTOX : 0) * 4;
            int k = 0;
            switch (parId)
            {
                case Parameters.Bed_Top:
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // The top flag is word 0 of each layer group, read as an Int32.
                            // Example: m_NSCM = 2, m_KB = 3 and toxics off put layer 0's flag at
                            // 64 bytes.
                            k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 4 * sizeof(float);
                            data[0][i][j] = BitConverter.ToInt32(m_Buffer, k);
                        }
                    }
                    return data;

                case Parameters.Bed_TAU:
                case Parameters.ShearTot:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;

                case Parameters.Bed_D50:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;

                case Parameters.Bed_ErosionRate:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + 2 * sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_DepositionRate:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + 3 * sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_Load:
                    {
                        ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 4 * sizeof(float);
                                data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            }
                        }
                        return data;
                    }
                case Parameters.Bed_LoadX:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 5 * sizeof(float);
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                    return data;
                case Parameters.Bed_LoadY:
                    {
                        ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 6 * sizeof(float);
                                data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            }
                        }
                        return data;
                    }
                case Parameters.Bed_Toxics:
                    // Toxic layers are returned only when HasToxics holds; otherwise data stays
                    // null and m_BedToxic is set to null as well.
                    if (HasToxics)
                    {
                        ArrayResize.Resize3D(ref data, m_NTOX, m_LC, m_KB);
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int j = 0; j < m_KB; j++)
                            {
                                k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 7 * sizeof(float);
                                for (int n = 0; n < m_NTOX; n++)
                                {
                                    data[n][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                    k += sizeof(float);
                                }
                            }
                        }
                    }
                    m_BedToxic = data;
                    return data;
                case Parameters.Bed_ToxicLoad:
                    // Toxic loads use the same test as in ReadField_8_3_0 and sit after all class
                    // groups and layer groups.
                    if (m_model.IsToxicsOn && NCALC_BL > 0 && m_ver >= 8300)
                    {
                        ArrayResize.Resize3D(ref data, m_NTOX, m_LC, 1);
                        for (int i = 0; i < m_LC; i++)
                        {
                            k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + m_KB * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 4 * sizeof(float);
                            for (int n = 0; n < m_NTOX; n++)
                            {
                                data[n][i][0] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                    return data;
                case Parameters.Bed_Frac:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 7 * sizeof(float);
                            for (int j = 0; j < m_KB; j++)
                            {
                                data[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                    return data;
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_Thick:
                case Parameters.Bed_Mass:
                    float[][] thiknessIc = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // The TSED word, word 1 of the layer group, feeds thickness, mass and
                            // the empty-layer test; dry density is word 2.
                            k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 5 * sizeof(float);
                            thiknessIc[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }

                    float[][] dryDensity = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            k = (i * blockSize) + m_NSCM * (3 + m_KB) * sizeof(float) + j * (3 + (m_model.IsToxicsOn ? m_NTOX : 0)) * sizeof(float) + 6 * sizeof(float);
                            dryDensity[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }
                    switch (parId)
                    {
                        case Parameters.Bed_Mass:
                            float[][][] fraction = null;
                            ArrayResize.Resize3D(ref fraction, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int m = 0; m < m_NSCM; m++)
                                {
                                    k = (i * blockSize) + m * (3 + m_KB) * sizeof(float) + 7 * sizeof(float);
                                    for (int j = 0; j < m_KB; j++)
                                    {
                                        fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                        k += sizeof(float);
                                    }
                                }
                            }

                            ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    data[0][i][j] = 10000.0f * thiknessIc[i][j];
                                    for (int m = 0; m < m_NSCM; m++)
                                    {
                                        data[m][i][j] = data[0][i][j] > 0.000000001f ? fraction[m][i][j] * data[0][i][j] : 0;
                                    }
                                }
                            }

                            return data;
                        case Parameters.Bed_Thick:
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    data[0][i][j] = BedThickness(thiknessIc[i][j], dryDensity[i][j]);
                                }
                            }
                            return data;

                        case Parameters.Bed_WetDensity:
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    data[0][i][j] = BedWetDensity(1000.0f * dryDensity[i][j], SSG, WaterDensity);
                                }
                            }
                            return data;
                        case Parameters.Bed_Porosity:
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    // Porosity uses the SSG field; layers whose scaled stored
                                    // value is at most 1e-9 report BEDPORC.
                                    data[0][i][j] = BedPorosity(dryDensity[i][j], SSG);
                                    if (10000.0f * thiknessIc[i][j] <= 0.000000001f)
                                    {
                                        data[0][i][j] = (float)m_model.SedimentBed.BEDPORC;
                                    }
                                }
                            }
                            return data;
                    }
                    break;
                case Parameters.Bed_MassSed:
                    break;
                case Parameters.Bed_MassSnd:
                    break;
                case Parameters.Bed_FracSed:
                    break;
                case Parameters.Bed_FracSnd:
                    break;
                case Parameters.Bed_LoadVector:
                    break;
                case Parameters.Bed_Map:
                    break;
                case Parameters.Bed_NetRate:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Reads one parameter per call from the cell records of a version 100 step. Each record
        /// starts with TAU, D50 and erosion, followed by one class group per class holding bed
        /// load, X load, Y load and m_KB fractions, and then one group per layer holding top, TSED
        /// and dry density.
        /// </summary>
        public float[][][] ReadField_1_0_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;

            ReadBuffer(timeIdx);
            SedimentModule sedModule = m_model.SedimentModule;

            // For version 100, this value is the size of one cell record, and it is then
            // multiplied by the cell index.
            int blockSize = ((3 + m_NSCM * (3 + m_KB) + m_KB * (3 + 0)) * sizeof(float));
            // Example: m_NSCM = 2 and m_KB = 3 give (3 + 12 + 9) * 4 = 96 bytes per record.
            int k = 0;
            switch (parId)
            {
                case Parameters.Bed_Toxics:
                    // Version 100 records hold no toxic values, so Bed_Toxics returns null.
                    return null;
                case Parameters.Bed_Top:
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // In a version 100 record the class groups follow three leading
                            // floats, and each layer group holds top, thickness and dry density.
                            k = (i * blockSize) + (m_NSCM * (3 + m_KB) + j * 3 + 3) * sizeof(float);
                            // Example: m_NSCM = 2 and m_KB = 3 put layer 0's top at (12 + 3) * 4 =
                            // 60 bytes into the record.
                            data[0][i][j] = BitConverter.ToInt32(m_Buffer, k);
                        }
                    }
                    return data;

                case Parameters.Bed_TAU:
                case Parameters.ShearTot:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_D50:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_ErosionRate:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + 2 * sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_Load:
                    {
                        ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                // Example: m_KB = 3 puts class 1's bed load at (6 + 3) * 4 = 36
                                // bytes.
                                k = (i * blockSize) + (m * (3 + m_KB) + 3) * sizeof(float);
                                data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            }
                        }
                        return data;
                    }
                case Parameters.Bed_LoadX:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            k = (i * blockSize) + (m * (3 + m_KB) + 4) * sizeof(float);
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            k += sizeof(float);
                        }
                    }
                    return data;
                case Parameters.Bed_LoadY:
                    {
                        ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                        for (int i = 0; i < m_LC; i++)
                        {
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                k = (i * blockSize) + (m * (3 + m_KB) + 5) * sizeof(float);
                                data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                            }
                        }
                        return data;
                    }
                case Parameters.Bed_Frac:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            // Fractions follow the three load words in each class group.
                            k = (i * blockSize) + (m * (3 + m_KB) + 6) * sizeof(float);
                            for (int j = 0; j < m_KB; j++)
                            {
                                data[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                    return data;
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_Thick:
                case Parameters.Bed_Mass:
                    float[][] thiknessIc = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            // TSED is word 1 and dry density word 2 of each layer group.
                            k = (i * blockSize) + (m_NSCM * (3 + m_KB) + j * 3 + 4) * sizeof(float);
                            thiknessIc[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }

                    float[][] dryDensity = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int j = 0; j < m_KB; j++)
                        {
                            k = (i * blockSize) + (m_NSCM * (3 + m_KB) + j * 3 + 5) * sizeof(float);
                            dryDensity[i][j] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }
                    switch (parId)
                    {
                        case Parameters.Bed_Mass:
                            float[][][] fraction = null;
                            ArrayResize.Resize3D(ref fraction, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int m = 0; m < m_NSCM; m++)
                                {
                                    k = (i * blockSize) + (m * (3 + m_KB) + 6) * sizeof(float);
                                    for (int j = 0; j < m_KB; j++)
                                    {
                                        fraction[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                        k += sizeof(float);
                                    }
                                }
                            }

                            ArrayResize.Resize3D(ref data, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    // Layer mass is the stored value times 10000; at or below
                                    // 1e-9, every class mass is 0.
                                    float layerMass = 10000.0f * thiknessIc[i][j];
                                    for (int m = 0; m < m_NSCM; m++)
                                    {
                                        data[m][i][j] = layerMass > 0.000000001f ? fraction[m][i][j] * layerMass : 0;
                                    }
                                }
                            }

                            return data;
                        case Parameters.Bed_Thick:
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    data[0][i][j] = BedThickness(thiknessIc[i][j], dryDensity[i][j]);
                                }
                            }
                            return data;

                        case Parameters.Bed_WetDensity:
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    // Wet density uses the SSG and WaterDensity fields. Example:
                                    // dry 1.59, SSG 2.65 and water 1.0 give porosity 0.4 and a
                                    // result of 1990.
                                    data[0][i][j] = 1000.0f * BedWetDensity(dryDensity[i][j], BedPorosity(dryDensity[i][j], SSG), WaterDensity);
                                }
                            }
                            return data;
                        case Parameters.Bed_Porosity:
                            float[][][] mpm = null;
                            float[][][] fraction1 = null;
                            ArrayResize.Resize3D(ref mpm, m_NSCM, m_LC, m_KB);
                            ArrayResize.Resize3D(ref fraction1, m_NSCM, m_LC, m_KB);
                            k = (3 * m_LC * m_KB + m_LC) * sizeof(float);
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                for (int i = 0; i < m_LC; i++)
                                {
                                    for (int j = 0; j < m_KB; j++)
                                    {
                                        fraction1[m][i][j] = BitConverter.ToSingle(m_Buffer, k);
                                        k += sizeof(float);
                                    }
                                }
                            }
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    mpm[0][i][j] = 10000.0f * thiknessIc[i][j];
                                }
                            }

                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int j = 0; j < m_KB; j++)
                                {
                                    // Porosity comes from SSG; layers whose scaled value is at
                                    // most 1e-9 report BEDPORC.
                                    data[0][i][j] = BedPorosity(dryDensity[i][j], SSG);
                                    if (mpm[0][i][j] <= 0.000000001f)
                                    {
                                        data[0][i][j] = (float)m_model.SedimentBed.BEDPORC;
                                    }
                                }
                            }
                            return data;
                    }
                    break;
                case Parameters.Bed_MassSed:
                    break;
                case Parameters.Bed_MassSnd:
                    break;
                case Parameters.Bed_FracSed:
                    break;
                case Parameters.Bed_FracSnd:
                    break;
                case Parameters.Bed_LoadVector:
                    break;
                case Parameters.Bed_Map:
                    break;
                case Parameters.Bed_NetRate:
                    break;
                // Version 100 records hold no deposition or toxic load, so these return null.
                case Parameters.Bed_DepositionRate:
                    break;
                case Parameters.Bed_ToxicLoad:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Reads one parameter per call from version 102 cell records. The raw field bytes stay in
        /// m_Buffer until timeIdx changes, but values are decoded anew on each call and returned in
        /// new arrays.
        /// </summary>
        public float[][][] ReadField_1_0_2(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;

            SedimentModule sedModule = m_model.SedimentModule;

            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                // m_TimeIdx is set before the read, so a later call for the same step reuses the
                // buffer.
                m_TimeIdx = timeIdx;
                bool isOpened = m_IsOpened;
                // If the stream is closed, it is opened just for this read and closed again
                // afterwards, leaving the open state as it was.
                if (!isOpened) Open(false);
                // This reads the field block of the requested step directly, skipping the 8-byte
                // prefix of time plus extra integer.
                long Offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                m_Stream.Position = Offset;
                // The whole field part of the step, m_FieldSize bytes, is read in one call.
                m_Buffer = m_Reader.ReadBytes((int)m_FieldSize);
                if (!isOpened) Close();
            }
            // Records are m_CellSize bytes long, as computed by ScanData102.
            int blockSize = m_CellSize;
            int k = 0;
            switch (parId)
            {

                case Parameters.Bed_Toxics:
                    return null;
                case Parameters.Bed_Top:
                    return null;

                case Parameters.Bed_TAU:
                case Parameters.ShearTot:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;

                case Parameters.Bed_D50:
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        k = (i * blockSize) + sizeof(float);
                        data[0][i][0] = BitConverter.ToSingle(m_Buffer, k);
                    }
                    return data;
                case Parameters.Bed_ErosionRate:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            // Erosion, deposition and mass repeat per class at words 2, 3 and 4 of
                            // each three-word group. Example: class 1 mass sits at (3 + 4) * 4 =
                            // 28 bytes.
                            k = (i * blockSize) + (m * 3 + 2) * sizeof(float);
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }
                    return data;

                case Parameters.Bed_DepositionRate:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            k = (i * blockSize) + (m * 3 + 3) * sizeof(float);
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }
                    return data;
                case Parameters.Bed_Mass:
                    ArrayResize.Resize3D(ref data, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            k = (i * blockSize) + (m * 3 + 4) * sizeof(float);
                            data[m][i][0] = BitConverter.ToSingle(m_Buffer, k);
                        }
                    }
                    return data;
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_Thick:
                    // Version 102 stores no dry density, so these derived fields are null; Bed_Top
                    // and Bed_Toxics above are null as well.
                    return null;
                default:
                    // Unlisted parameters return data, which is still null.
                    return data;
            }
        }

        /// <summary>
        /// timeIdx 0 is treated as the initial state and answered from the sediment module's IC
        /// arrays rather than from the file. Any later index reads the file. Only indexes above
        /// SnapShots are rejected.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;
            byte mod = (byte)(timeIdx == 0 ? 0 : 1); // snapshot = 0,  dynamic = 1
            // Example: SnapShots = 5 lets steps 1 to 4 read the file and makes step 5 return null;
            // step 0 is not range-checked.
            if (mod == 1 && timeIdx >= SnapShots) return null;
            SedimentModule sedModule = m_model.SedimentModule;
            if (mod == 1)
            {

                // Whole-grid requests use the cached block readers. Requests for selected cells go
                // through per-cell reads instead.
                if (cellIdx == null)
                    {
                    // The version tests follow the same order as the scanner choice in Open, so
                    // each file is read with the layout it was scanned with.
                    if (m_ver >= 12000)
                        data = ReadField_12000(parId, timeIdx, cellIdx);
                    else if (m_ver >= 8400)
                        data = ReadField_8_4_0(parId, timeIdx, cellIdx);
                    else if (m_ver == 100)
                        data = ReadField_1_0_0(parId, timeIdx, cellIdx);
                    else if (m_ver == 102)
                        data = ReadField_1_0_2(parId, timeIdx, cellIdx);
                    else
                    {
                        data = ReadField_8_3_0(parId, timeIdx, cellIdx);
                    }
                }
                else
                {
                    return ReadCellBedOut(parId, timeIdx, cellIdx);
                }
            }
            else if (mod == 0)
            {
                // Initial-state arrays are shaped by the grid cell count or by the number of
                // requested cells.
                int lCells = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
                switch (parId)
                {
                    case Parameters.Bed_Top:
                        data = new float[1][][];
                        data[0] = new float[1][];
                        // Top is returned as one class with a single row holding every cell's
                        // value, unlike the one-value-per-cell rows of the block readers.
                        data[0][0] = Array.ConvertAll(sedModule.TopLayerIC, x => (float)x);
                        return data;
                    case Parameters.Bed_Mass:
                        // Mass and fractions are the module's own arrays, not copies, so a caller
                        // writing into them changes the module's data.
                        return sedModule.MassIC;
                    case Parameters.Bed_Frac:
                        return sedModule.FractionIC;
                    case Parameters.Bed_Thick:
                        return new float[][][] {sedModule.ThicknessIC};
                    case Parameters.Bed_WetDensity:
                        return new float[][][] { sedModule.WetDensityIC };
                    case Parameters.Bed_Porosity:
                        return new float[][][] { sedModule.PorosityIC };
                    case Parameters.Bed_Toxics:
                        // Initial bed toxics come from m_BedToxic, which holds whatever Open
                        // allocated or a reader last stored.
                        return m_BedToxic;
                    case Parameters.Bed_DryDensity:
                    case Parameters.Bed_TSED:
                        // Initial-state fields that the module does not hold are returned as
                        // zero-filled arrays of the expected shape.
                        ArrayResize.Resize3D(ref data, 1, lCells, KB);
                        return data;
                    case Parameters.Bed_Load:
                    case Parameters.Bed_LoadX:
                    case Parameters.Bed_LoadY:
                        // The bed-load arrays have m_NSCM classes and one layer, all zero.
                        ArrayResize.Resize3D(ref data, m_NSCM, lCells, 1);
                        return data;
                    case Parameters.Bed_ErosionRate:
                    case Parameters.Bed_DepositionRate:
                        // This sizing mirrors the per-class erosion and deposition arrays used by
                        // newer files or projects.
                        if(Version >= 12000 || m_model.ProjVersion >= Versions.V20230507)
                            ArrayResize.Resize3D(ref data, m_model.NSED2+m_model.NSND, lCells, 1);
                        else
                            ArrayResize.Resize3D(ref data, 1, lCells, 1);
                        return data;

                    default:
                        // Any other parameter at step 0 gets a zero array with one class and one
                        // layer per cell.
                        ArrayResize.Resize3D(ref data, 1, lCells, 1);
                        return data;
                }
            }
            return data;
        }

        /// <summary>
        /// Reads one registered parameter for the given cells directly from the stream, seeking to
        /// each cell's record and then to the item's offset. The registry filled by ScanData100
        /// supplies that offset and the class and layer counts that shape the result.
        /// </summary>
        public float[][][] ReadData100_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Parameters that were not registered during the scan yield null.
            if (!m_items.ContainsKey(parId)) return null;
            var item = m_items[parId];
            int nlayers = item.Layers;
            int nclasses = item.Classes;
            int lcs = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] data = null;
            // Rows follow the order of cellIdx, or cover all m_LC cells when it is null.
            ArrayResize.Resize3D(ref data, nclasses, lcs, nlayers);
            long Offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            int count;
            byte[] buffer;
            int k = 0;
            bool isOpened = m_IsOpened;
            // The stream is opened only for this call if it was closed, and closed again at the
            // end.
            if (!isOpened) Open(false);
            for (int i = 0; i < lcs; i++)
            {
                int l = cellIdx == null ? i : cellIdx[i];
                // Grid cells are looked up one-based; when the lookup gives null, the row stays
                // zero-filled.
                Cell cell = m_model.Grid.Cell(l + 1);
                if (cell != null)
                {
                    // Each cell record starts at header + step block + time prefix + cell * cell
                    // size, and the item offset selects the field within it.
                    m_Stream.Position = (long)(m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + l * m_CellSize) + item.Offset;
                    // Exactly Classes * Layers four-byte values are read, starting at the item's
                    // offset.
                    count = item.Classes * item.Layers;
                    buffer = m_Reader.ReadBytes(count * 4);
                    k = 0;
                    if (parId == Parameters.Bed_TAU)
                    {
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    if (parId == Parameters.Bed_D50)
                    {
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    if (parId == Parameters.Bed_ErosionRate)
                    {
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    // Only the branch matching parId reads and advances k. The loops run over
                    // every class and layer so that index m and j line up with the stored order.
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        if (parId == Parameters.Bed_Load)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_LoadX)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_LoadY)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        for (int j = 0; j < m_KB; j++)
                        {
                            if (parId == Parameters.Bed_Frac)
                            {
                                data[m][i][j] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                    for (int j = 0; j < m_KB; j++)
                    {
                        if (parId == Parameters.Bed_Top)
                        {
                            data[0][i][j] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_Mass)
                        {
                            data[0][i][j] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_DryDensity)
                        {
                            data[0][i][j] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                    }
                }
            }
            if (!isOpened) Close();
            return data;
        }

        /// <summary>
        /// Reads one of five version 102 fields for the given cells by loading each whole cell
        /// record and picking words from it.
        /// </summary>
        public float[][][] ReadData102_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            var al = new[]
            {
                Parameters.Bed_TAU,
                Parameters.Bed_D50,
                Parameters.Bed_ErosionRate,
                Parameters.Bed_DepositionRate,

                Parameters.Bed_Mass
            };
            // Version 102 files store only these five fields per cell.
            if (!al.Contains(parId)) return null;

            if (!m_items.ContainsKey(parId)) return null;
            var item = m_items[parId];
            int nlayers = item.Layers;
            int nclasses = item.Classes;
            int lcs = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] data = null;
            int offset = sizeof(Int32);
            long Offset = m_HeaderSize + timeIdx * m_BlockSize + offset;
            byte[] buffer;
            int j = 0;
            ArrayResize.Resize3D(ref data, nclasses, lcs, nlayers);
            bool isOpened = m_IsOpened;
            if (!isOpened) Open(false);
            for (int i = 0; i < lcs; i++)
            {
                int l = cellIdx == null ? i : cellIdx[i];
                Cell cell = m_model.Grid.Cell(l + 1);
                if (cell != null)
                {
                    // The per-cell record for version 102 is read whole. Its words are TAU, D50,
                    // then erosion, deposition and mass for each class in turn. Example: class 1
                    // erosion sits at (2 + 3) * 4 = 20 bytes.
                    m_Stream.Position = (long)(m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + l * m_CellSize);
                    buffer = m_Reader.ReadBytes(m_CellSize);
                    j = 0;
                    if (parId == Parameters.Bed_TAU)
                    {
                        data[0][i][0] = BitConverter.ToSingle(buffer, j);
                    }

                    // The cursor advances whether or not the branch matched, so each word's offset
                    // is the same for every parId.
                    j += 1 * sizeof(float);
                    if (parId == Parameters.Bed_D50)
                    {
                        data[0][i][0] = BitConverter.ToSingle(buffer, j);
                    }

                    j += 1 * sizeof(float);
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        if (parId == Parameters.Bed_ErosionRate)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, j);
                        }

                        j += 1 * sizeof(float);
                        if (parId == Parameters.Bed_DepositionRate)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, j);
                        }

                        j += 1 * sizeof(float);
                        if (parId == Parameters.Bed_Mass)
                        {
                            data[m][i][0] = BitConverter.ToSingle(buffer, j);
                        }

                        // Each class group is three words long, so class m starts at (2 + 3 * m) *
                        // 4 bytes.
                        j += 1 * sizeof(float);
                    }
                }
            }
            if (!isOpened) Close();
            return data;
        }

        /// <summary>
        /// Reads one parameter for the given cells from version 8300 records by seeking inside each
        /// record and reading only the words needed. The registry supplies the result shape, while
        /// the record size and offsets follow the same formula as ReadField_8_3_0.
        /// </summary>
        public float[][][] ReadData8300_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (!m_items.ContainsKey(parId)) return null;
            var item = m_items[parId];
            int nlayers = item.Layers;
            int nclasses = item.Classes;
            int lcs = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] data = null;
            long Offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            int count = 1;
            int count2 = 0;
            byte[] buffer;
            int k = 0;
            ArrayResize.Resize3D(ref data, nclasses, lcs, nlayers);
            bool isOpened = m_IsOpened;
            // The stream is opened for the call when it is closed, and closed again afterwards.
            if (!isOpened) Open(false);



            // This is the same per-cell record size as in ReadField_8_3_0. The stream seek is
            // computed from it, not from m_CellSize.
            int blockSize = (4 + m_NSCM * (3 + m_KB) + m_KB * (3 + (m_model.IsToxicsOn ? m_NTOX : 0))) * 4 + ((m_model.IsToxicsOn && NCALC_BL > 0) && m_ver >= 8300 ? m_NTOX : 0) * 4;
            for (int i = 0; i < lcs; i++)
            {
                int l = cellIdx == null ? i : cellIdx[i];
                Cell cell = m_model.Grid.Cell(l + 1);
                if (cell != null)
                {
                    // Each cell's record starts after the header, the earlier step blocks and the
                    // time prefix, plus the cell index times the record size.
                    m_Stream.Position = (long)(m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + l * blockSize);
                    if (parId == Parameters.Bed_TAU)
                    {
                        // This reads one float. The stream position only selects where the read
                        // starts.
                        buffer = m_Reader.ReadBytes(count * 4);
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    if (parId == Parameters.Bed_D50)
                    {
                        // D50 is word 1, erosion word 2 and deposition word 3 of the record.
                        m_Stream.Position += 4;
                        buffer = m_Reader.ReadBytes(count * 4);
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    if (parId == Parameters.Bed_ErosionRate)
                    {
                        m_Stream.Position += 4 * 2;
                        buffer = m_Reader.ReadBytes(count * 4);
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    if (parId == Parameters.Bed_DepositionRate)
                    {
                        m_Stream.Position += 4 * 3;
                        buffer = m_Reader.ReadBytes(count * 4);
                        data[0][i][0] = BitConverter.ToSingle(buffer, k);
                    }
                    for (int m = 0; m < m_NSCM; m++)
                    {
                        // Each class seeks from the record start again because a read in the
                        // previous pass moved the stream.
                        m_Stream.Position = (long)(m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + l * blockSize);
                        k = 0;
                        if (parId == Parameters.Bed_Load)
                        {
                            // Example: m_KB = 3 puts class 1's bed load at 24 + 16 = 40 bytes.
                            m_Stream.Position += m * (3 + m_KB) * 4 + 4 * 4;
                            buffer = m_Reader.ReadBytes(count * 4);
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_LoadX)
                        {
                            m_Stream.Position += m * (3 + m_KB) * 4 + 5 * 4;
                            buffer = m_Reader.ReadBytes(count * 4);
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_LoadY)
                        {
                            m_Stream.Position += m * (3 + m_KB) * 4 + 6 * 4;
                            buffer = m_Reader.ReadBytes(count * 4);
                            data[m][i][0] = BitConverter.ToSingle(buffer, k);
                            k += sizeof(float);
                        }
                        if (parId == Parameters.Bed_Frac)
                        {
                            m_Stream.Position += m * (3 + m_KB) * 4 + 7 * 4;
                            // All m_KB fractions of class m are read in one piece.
                            buffer = m_Reader.ReadBytes(m_KB * 4);
                            k = 0;
                            for (int j = 0; j < m_KB; j++)
                            {
                                data[m][i][j] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }
                        }
                    }
                    if (parId == Parameters.Bed_Top ||
                        parId == Parameters.Bed_Mass ||
                        parId == Parameters.Bed_DryDensity ||
                        (m_model.IsToxicsOn && parId == Parameters.Bed_Toxics))
                    {
                        // Seeking past the class groups and the four leading floats lands on the
                        // first layer group. From there, layer j is (3 + NTOX) words long when
                        // toxics are on and 3 words otherwise.
                        m_Stream.Position += m_NSCM * (3 + m_KB) * 4 + 4 * 4;
                        // Example: m_KB = 3 with toxics off reads 9 words, 36 bytes, covering all
                        // layer groups.
                        count2 = m_model.IsToxicsOn ? m_KB * (3 + m_NTOX) : m_KB * 3;
                        buffer = m_Reader.ReadBytes(count2 * 4);
                        k = 0;
                        for (int j = 0; j < m_KB; j++)
                        {
                            // k restarts at each layer group. Top is word 0, mass (TSED) word 1,
                            // dry density word 2 and toxics follow, which is why the branches
                            // below step k by one or two floats first.
                            k = m_model.IsToxicsOn ? j * (3 + m_NTOX) * 4 : j * 3 * 4;
                            if (parId == Parameters.Bed_Top)
                            {
                                data[0][i][j] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }

                            if (parId == Parameters.Bed_Mass)
                            {
                                k += sizeof(float);
                                data[0][i][j] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }
                            if (parId == Parameters.Bed_DryDensity)
                            {
                                k += sizeof(float);
                                k += sizeof(float);
                                data[0][i][j] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }

                            if (m_model.IsToxicsOn && parId == Parameters.Bed_Toxics)
                            {
                                for (int o = 0; o < m_NTOX; o++)
                                {
                                    // Toxic o of layer j is word 3 + o of that layer's group.
                                    k = j * (3 + m_NTOX) * 4 + sizeof(float) * (3 + o);
                                    data[o][i][j] = BitConverter.ToSingle(buffer, k);
                                    k += sizeof(float);
                                }
                            }
                        }
                    }
                    if (m_ver >= 8300 && m_model.IsToxicsOn && NCALC_BL > 0 && parId == Parameters.Bed_ToxicLoad)
                    {
                        // Together with the next seek, this reaches the trailing toxic loads.
                        // Example: m_NSCM = 2, m_KB = 3 and NTOX = 1 give 48 + 48 + 16 = 112
                        // bytes.
                        m_Stream.Position += m_NSCM * (3 + m_KB) * 4;
                        // This skips the layer groups so the read can reach the trailing toxic
                        // loads of the cell record.
                        m_Stream.Position += (m_model.IsToxicsOn ? m_KB * (3 + m_NTOX) : m_KB * 3) * 4 + 4 * 4;
                            count2 = m_NTOX;
                            buffer = m_Reader.ReadBytes(count2 * 4);
                            k = 0;
                            for (int o = 0; o < m_NTOX; o++)
                            {
                                data[o][i][0] = BitConverter.ToSingle(buffer, k);
                                k += sizeof(float);
                            }
                    }
                }
            }
            if (!isOpened) Close();
            return data;
        }

        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)

        {
            // Versions 8400 and later use a separate per-cell reader. The remaining versions use
            // the fixed-record readers in this class.
            if (m_ver >= 8400)
                return ReadCell_084(parId, timeIdx, cellIdx, isSetCellIdx: true);
            else if (m_ver == 100)
                return ReadData100_Cell(parId, timeIdx, cellIdx);
            else if (m_ver == 102)
                return ReadData102_Cell(parId, timeIdx, cellIdx);
            // Any other version is read as 8300, the same fallback Open uses for scanning.
            return ReadData8300_Cell(parId, timeIdx, cellIdx);
        }

        /// <summary>
        /// This is the same derivation as ProcessData, with the same ordering rule: dry density is
        /// scaled last.
        /// </summary>
        private void ProcessDataCell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // As in ProcessData, rows follow the position i in cellIdx, while L only selects the
            // core.
            SedZLJModule sedModule = m_model.SedZLJ;
            SedimentBed sedBed = m_model.SedimentBed;

            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < lc; i++)
            {
                int L = cellIdx == null ? i : cellIdx[i];
                int l = sedModule.LCORENO[L] - 1;
                for (int k = 0; k < m_model.KB; k++)
                {
                    if (m_TSED[i][k] >= 0.000000001f && m_DryDensity[0][i][k] > 0)
                        m_Thickness[0][i][k] = 0.01f * m_TSED[i][k] / m_DryDensity[0][i][k];
                    else
                        m_Thickness[0][i][k] = 0;

                    m_MassLayer[i][k] = m_TSED[i][k] * 10000.0f;
                    m_Porosity[0][i][k] = 1.0f - m_DryDensity[0][i][k] / sedModule.Cores[l].SedDens;
                    m_WetDensity[0][i][k] = 1000.0f * BedWetDensity(m_DryDensity[0][i][k], m_Porosity[0][i][k]);
                    m_DryDensity[0][i][k] = 1000.0f * m_DryDensity[0][i][k];
                }
            }

            for (int i = 0; i < lc; i++)
            {
                int L = cellIdx == null ? i : cellIdx[i];
                m_TopLayer[0][i][0] = m_KB;
                for (int k = 0; k < m_KB; k++)
                {
                    if (m_Thickness[0][i][k] > 0.0000001)
                    {
                        m_TopLayer[0][i][0] = k + 1;
                        break;
                    }
                }

                for (int k = 0; k < m_KB; k++)
                {
                    if (m_MassLayer[i][k] >= 0.000000001f)
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            m_Mass[m][i][k] = m_Fraction[m][i][k] * m_MassLayer[i][k];
                        }
                    }
                    else
                    {
                        for (int m = 0; m < m_NSCM; m++)
                        {
                            m_Fraction[m][i][k] = 0;
                            m_Mass[m][i][k] = 0;
                        }
                        m_Porosity[0][i][k] = (float)sedBed.BEDPORC;
                    }
                }
            }
        }

        /// <summary>
        /// This reads the requested field per cell and derives top layer, mass, thickness and
        /// densities from the raw per-cell fields, in the same way as the block readers.
        /// </summary>
        public float[][][] ReadCellBedOut(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            SedZLJModule sedModule = m_model.SedZLJ as SedZLJModule;
            float[][][] res = null;
            float[][][] thickness = null;
            float[][][] dryDensity = null;
            int lay = m_KB;
            int nlayers = 1;
            int lcs = (cellIdx == null) ? m_LC : cellIdx.Length;
            // This allocation is replaced by the result of the next line, so its shape never
            // reaches the caller.
            ArrayResize.Resize3D(ref res, nlayers, lcs, lay);

            // The first read is for parId itself; several cases below read further parameters and
            // replace res.
            res = ReadCellData(parId, timeIdx, cellIdx);
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            switch (parId)
            {
                case Parameters.Bed_Top:
                    float[][][] bedMass = ArrayResize.New<float>(1, lc, m_KB);
                    float nly0;
                    // For layered files, the top-layer scan uses per-layer thickness built from
                    // mass and dry density. Version 102 sums class masses into a single layer
                    // instead.
                    if (m_ver != 102)
                    {
                        // Mass and dry density are read per cell, and bedMass then holds the
                        // BedThickness result for each layer.
                        thickness = ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                        dryDensity = ReadCellData(Parameters.Bed_DryDensity, timeIdx, cellIdx);
                        ArrayResize.Resize3D(ref res, 1, lc, m_KB);
                        for (int i = 0; i < lc; i++)
                        {
                            for (int k = 0; k < m_KB; k++)
                            {
                                bedMass[0][i][k] = BedThickness(thickness[0][i][k], dryDensity[0][i][k]);
                            }
                        }
                    }
                    else
                    {
                        thickness = ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                        ArrayResize.Resize3D(ref res, m_NSCM, lc, 1);
                        for (int i = 0; i < lc; i++)
                        {
                     
                                for (int m = 0; m < m_NSCM; m++)
                                {
                                    // For version 102, the per-class masses of each cell are
                                    // summed into layer 0.
                                    bedMass[0][i][0] += thickness[m][i][0];
                                }
                            
                        }
                    }
                    // The scan covers one layer for version 102 and KB layers otherwise. The
                    // result is the one-based first non-empty layer, or the layer count if none
                    // is.
                    nly0 = (m_ver == 102) ? 1 : m_KB;
                    for (int i = 0; i < lc; i++)
                    {
                        res[0][i][0] = nly0;
                        for (int k = 0; k < nly0; k++)
                        {
                            if (bedMass[0][i][k] > 0.0000001)
                            {
                                res[0][i][0] = k + 1;
                                break;
                            }
                        }
                    }
                    return res;
                case Parameters.ShearTot:
                case Parameters.Bed_TAU:
                    return res;

                case Parameters.Bed_D50:
                    
                    return res;

                case Parameters.Bed_ErosionRate:
                    return res;
                case Parameters.Bed_Load:
                    

                    return res;
                case Parameters.Bed_LoadX:
                    return res;
                case Parameters.Bed_LoadY:
                    if (NCALC_BL > 0) { }
                    return res;
                    
                    
                case Parameters.Bed_Toxics:
                    return res;
                case Parameters.Bed_ToxicLoad:
                    return res;
                case Parameters.Bed_Frac:
                    return res;
                case Parameters.Bed_Mass:
                    // Version 102 mass is already stored per class, so it is returned as read.
                    if (Version == 102) return res;
                    float[][][] mass = null;
                    ArrayResize.Resize3D(ref mass, m_NSCM, lc, m_KB);
                    // When the Bed_Frac read returns null, each class instead gets 10000 times its
                    // own stored value.
                    float[][][] fraction = ReadCellData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    for (int i = 0; i < lc; i++)
                    {
                        for (int k = 0; k < m_KB; k++)
                        {
                            // Stored mass is scaled by 10000 before being split by class
                            // fractions. Layers at or below 1e-9 get zero class mass.
                            res[0][i][k] = 10000.0f * res[0][i][k];
                            for (int m = 0; m < m_NSCM; m++)
                            {
                                if (fraction != null)
                                    mass[m][i][k] = res[0][i][k] > 0.000000001f ? fraction[m][i][k] * res[0][i][k] : 0;
                                else
                                    mass[m][i][k] = 10000.0f * res[m][i][k];
                            }
                        }
                    }
                    return mass;
                case Parameters.Bed_Thick:
                    // Outside version 102, thickness is computed from stored mass and dry density
                    // rather than read directly.
                    if (m_ver != 102)
                    {
                        thickness = ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                        dryDensity = ReadCellData(Parameters.Bed_DryDensity, timeIdx, cellIdx);
                        if (thickness != null || dryDensity != null)
                        {
                            ArrayResize.Resize3D(ref res, 1, lc, m_KB);
                            for (int i = 0; i < lc; i++)
                            {
                                for (int k = 0; k < m_KB; k++)
                                {
                                    res[0][i][k] = BedThickness(thickness[0][i][k], dryDensity[0][i][k]);
                                }
                            }
                        }
                        else
                        {
                            res = ReadCellData(Parameters.Bed_Thick, timeIdx, cellIdx);
                        }
                    }
                    else
                    {
                        // ReadData102_Cell accepts only five parameters, and Bed_Thick is not one
                        // of them, so this returns null for version 102.
                        res = ReadCellData(Parameters.Bed_Thick, timeIdx, cellIdx);
                    }
                    return res;
                case Parameters.Bed_WetDensity:
                    // Wet density, dry density and porosity are computed by the helpers below from
                    // their own per-cell reads.
                    return GedWetDensityCell(timeIdx, cellIdx);
                case Parameters.Bed_DryDensity:
                    return GetDryDensityCell(timeIdx, cellIdx);
                case Parameters.Bed_Porosity:
                    return GetPorosityCell(timeIdx, cellIdx);

                default:
                    return res;
            }
        }

        /// <summary>
        /// Version 102 has no dry density, so null is returned for it.
        /// </summary>
        private float[][][] GetDryDensityCell(int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;

            if (m_ver != 102)
            {
                int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                float[][][] dryDensity = ReadCellData(Parameters.Bed_DryDensity, timeIdx, cellIdx);
                ArrayResize.Resize3D(ref res, 1, lc, m_KB);
                for (int i = 0; i < lc; i++)
                {
                    for (int k = 0; k < m_KB; k++)
                    {
                        // Example: a stored 1.59 is returned as 1590.
                        res[0][i][k] = 1000.0f * dryDensity[0][i][k];
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Computes porosity per requested cell from stored dry density, using the core's SedDens
        /// when INCORE is positive and 2.65 otherwise. Version 102 gives null because it stores no
        /// dry density.
        /// </summary>
        private float[][][] GetPorosityCell(int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;
            float ssg;
            SedZLJModule sedModule = m_model.SedZLJ as SedZLJModule;
            if (m_ver != 102)
            {
                int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                float[][][] bedMass = ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                float[][][] dryDensity = ReadCellData(Parameters.Bed_DryDensity, timeIdx, cellIdx);
                ArrayResize.Resize3D(ref res, 1, lc, m_KB);
                for (int i = 0; i < lc; i++)
                {
                    int cellid = cellIdx == null ? i : cellIdx[i];
                    // LCORENO is one-based, so one is subtracted to index Cores.
                    int CORENO = m_model.SedZLJ.LCORENO[cellid] - 1;
                    // Without cores, a sediment specific gravity of 2.65 is used.
                    if (sedModule.INCORE > 0)
                    {
                        ssg = sedModule.Cores[CORENO].SedDens;
                    }
                    else
                    {
                        ssg = 2.65f;
                    }
                    for (int k = 0; k < m_KB; k++)
                    {                       
                        res[0][i][k] = BedPorosity(dryDensity[0][i][k], ssg);
                        // Layers with almost no mass report the bed default porosity instead of
                        // the density-derived value.
                        if (10000.0f * bedMass[0][i][k] < 0.000000001f)
                        {
                            res[0][i][k] = (float)m_model.SedimentBed.BEDPORC;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Computes wet density per requested cell from stored dry density and returns values
        /// scaled by 1000. Version 100 returns a single layer built with the instance's SSG and
        /// WaterDensity; later versions use per-core densities.
        /// </summary>
        private float[][][] GedWetDensityCell(int timeIdx, int[] cellIdx)
        {
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            SedZLJModule sedModule = m_model.SedZLJ as SedZLJModule;
            float[][][] res = null;
            float waterDens, ssg;
            float[][][] dryDensity = null;
            // Version 102 has no dry density, so wet density is null for it.
            if (m_ver != 102) dryDensity = ReadCellData(Parameters.Bed_DryDensity, timeIdx, cellIdx);
            if (m_ver == 102) return null;
            // Version 100 applies the SSG and WaterDensity fields to the stored dry density. Other
            // versions use the core's sediment and water densities.
            if (m_ver == 100)
            {
                float[][][] bedMass = null;
                if (m_ver != 102) bedMass = ReadCellData(Parameters.Bed_Mass, timeIdx, cellIdx);
                // Either read being non-null is enough to proceed; only dry density is used in the
                // loop.
                if (bedMass != null || dryDensity != null)
                {
                    // Only layer 0 is returned on this path.
                    ArrayResize.Resize3D(ref res, 1, lc, 1);
                    for (int i = 0; i < lc; i++)
                    {
                        for (int k = 0; k < 1; k++)
                        {
                            float tempDryDenensity = dryDensity[k][i][0];
                            res[k][i][0] = 1000 * BedWetDensity(tempDryDenensity, BedPorosity(tempDryDenensity, SSG), WaterDensity);
                        }
                    }
                }
            }
            else
            {
                ArrayResize.Resize3D(ref res, 1, lc, m_KB);
                float porosity = 0;
                for (int i = 0; i < lc; i++)
                {
                    int cellid = cellIdx == null ? i : cellIdx[i];
                    int CORENO = sedModule.LCORENO[cellid] - 1;
                    // When INCORE is not positive, 2.65 and 1.0 take the place of the core
                    // densities.
                    if (sedModule.INCORE > 0)
                    {
                        waterDens = sedModule.Cores[CORENO].WaterDens;
                        ssg = sedModule.Cores[CORENO].SedDens;
                    }
                    else
                    {
                        ssg = 2.65f;
                        waterDens = 1.0f;
                    }
                    for (int k = 0; k < m_KB; k++)
                    {
                        // Porosity is computed inline from the chosen sediment density, with the
                        // same formula as BedPorosity.
                        porosity = 1.0f - dryDensity[0][i][k] / ssg;
                        // Dry density here is still unscaled, so the result is multiplied by 1000.
                        // Example: 1.325 + 0.5 * 1.0 = 1.825 gives 1825.
                        res[0][i][k] = 1000 * BedWetDensity(dryDensity[0][i][k], porosity, waterDens);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Mass below 1e-9 or non-positive dry density gives 0. Example: mass 50, dry density 1.25
        /// gives 0.01 * 50 / 1.25 = 0.4.
        /// </summary>
        public static float BedThickness(float sedMass, float dryDensity)
        {
            float thickness = 0;
            if (sedMass >= 0.000000001f && dryDensity > 0)
            {
                thickness = 0.01f * sedMass / dryDensity;
            }
            return thickness;
        }

        /// <summary>
        /// Example: dry density 1.325 with ssg 2.65 gives 0.5. A dry density above ssg gives a
        /// negative result.
        /// </summary>
        public static float BedPorosity(float dryDensity, float ssg = 2.65f)
        {
            float porosity = 1.0f - dryDensity / ssg;
            return porosity;
        }

        /// <summary>
        /// Wet density is the dry density plus the pore water. Example: 1.325 + 0.5 * 1.0 = 1.825.
        /// </summary>
        public static float BedWetDensity(float dryDensity, float porosity, float waterDensity = 1.0f)
        {
            float WD = dryDensity + porosity * waterDensity;
            return WD;
        }

        /// <summary>
        /// NaN is returned when mass or thickness is empty, so callers must expect NaN rather than
        /// 0. Example: mass 50, thickness 0.4 gives 0.0001 * 50 / 0.4 = 0.0125.
        /// </summary>
        public static float BedDryDensity(float sedMass, float sedThickness)
        {
            float dryDensity = Single.NaN;
            if (sedMass >= 0.000000001f && sedThickness > 0)
            {
                dryDensity = 0.0001f * sedMass / sedThickness;
            }
            return dryDensity;
        }

        /// <summary>
        /// Fills m_Times with one time per snapshot and returns nothing; wsTimes is only read.
        /// Either path writes entries from index 0 up to SnapShots - 1, unless the user stops the
        /// file read early.
        /// </summary>
        public override void GetTimesMatch(double[] wsTimes)
        {
            // wsStep starts at 0, so on the sampling path the first snapshot always takes
            // wsTimes[0].
            int wsStep = 0;
            // For a continued restart with ISBEXP > 1, times are read from the file itself, one
            // per block at the time offset. Otherwise they are taken from the hydrodynamic times.
            if (m_model.Linkage.ISBEXP > 1 && ((m_model.Restart.ISRESTI == 1) && m_model.Restart.ICONTINUE == 1))
            {
                // Each step's time sits at the same offset within its block. Example: a 232-byte
                // header and 1608-byte blocks put step 2's time at 232 + 3216 = 3448.
                long offset = m_HeaderSize + this.m_TimeOffset;
                // The escape flag is cleared first so that an earlier escape does not stop this
                // load at once.
                Utilities.isEscape = false;
                for (int i = 0; i < SnapShots; i++)
                {
                    // The user can stop loading. Times after the break keep their previous values.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                    // The stream is moved to each step's time before reading, so reads do not
                    // depend on where the previous read stopped.
                    m_Stream.Position = offset + i * m_BlockSize;
                    // The time width must match the version: double for 8300 and later, single for
                    // 100 and 102.
                    m_Times[i] = m_TimeIsDouble ? m_Reader.ReadDouble() : m_Reader.ReadSingle();
                    // Progress is printed every thousand steps for files with more than a thousand
                    // snapshots. Example: 2500 snapshots print 0.0%, 40.0% and 80.0%.
                    if (SnapShots > 1000)
                        if (i % 1000 == 0) Console.WriteLine($"Complete: {(100.0f * i / SnapShots):F1}%");
                }
            }
            else
            {
                for (int i = 0; i < SnapShots; i++)
                {
                    m_Times[i] = wsTimes[wsStep];
                    // Every |ISBEXP|-th hydrodynamic time is used. Example: ISBEXP = -3 takes
                    // entries 0, 3, 6 and so on, so wsTimes must hold at least (SnapShots - 1) * 3
                    // + 1 values.
                    wsStep += System.Math.Abs(m_model.Linkage.ISBEXP);
                }
            }
        }
    }
}
