/*
 * Reads binary sediment-bed snapshots from an EE_SEDZLJ.OUT file and returns them as float arrays
 * shaped [class][cell][layer]. Open picks a scan routine from the file's version number. That
 * routine reads the header counts, registers parameter items with AddParam and sets the record
 * sizes, and Open then sizes the shared decode arrays. ReadData sends whole-grid requests to a
 * version-specific ReadField method, which decodes one time step into those arrays and derives
 * thickness, porosity, densities, class mass and top layer. Per-cell requests go through
 * ReadCellBedOut and ReadCellData, and time index zero is answered from the sediment module's
 * initial conditions.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds one decoded time step at a time. ReadField_8_4_0, ReadField_12000 and ReadField_8_3_0
    /// refill the protected arrays only when no buffer is loaded or the requested index differs
    /// from m_TimeIdx, so several parameters asked for the same step share one decode. Arrays
    /// returned without DeepClone are the same instances that the next decode overwrites.
    /// </summary>
    public class OutputBedZLJ : Output
    {
        /// <summary>
        /// Number of sediment classes and the first dimension of every per-class array. Most
        /// versions read it from the header, but ScanData100 takes NSED + NSND from the model
        /// instead.
        /// </summary>
        protected int m_NSCM;
        /// <summary>
        /// Class count for the erosion and deposition totals, read only from 12000+ headers. It
        /// sizes m_ETOTO and m_DEPO in Open and in the time-zero branch of ReadData.
        /// </summary>
        protected int m_NSCM2;
        protected int m_ITBM;
        protected int m_NSICM;
        /// <summary>
        /// Bed-load flag read from 8400+ headers. When it is positive, each record carries
        /// bottom-concentration and bed-load X/Y blocks, and also a toxic bottom-concentration
        /// block if toxics are present. The readers skip these blocks when it is zero or less.
        /// </summary>
        protected int NCALC_BL;
        /// <summary>
        /// One value per cell, read as int32 from the version 102 header and stored as float. It is
        /// sized to m_LC when read.
        /// </summary>
        protected float[] m_ConsolMap;

        /// <summary>
        /// Shared decode targets with shape [class, or 1][cell][layer]. Single-value quantities use
        /// a layer dimension of 1 and a class dimension of 1.
        /// </summary>
        protected float[][][] m_TopLayer;
        protected float[][][] m_Thickness;
        protected float[][][] m_DryDensity;
        protected float[][][] m_WetDensity;
        protected float[][][] m_Porosity;
        protected float[][][] m_Fraction;
        protected float[][][] m_Mass;
        protected float[][][] m_BedToxic;
        protected float[][][] m_D50;
        /// <summary>
        /// Raw per-layer value [cell][layer] from the TSED block. ProcessData derives thickness
        /// from it as 0.01 * value / dry density and layer mass as value * 10000. It is returned
        /// wrapped as a single class for SedConLayer.
        /// </summary>
        protected float[][] m_TSED;
        /// <summary>
        /// TSED scaled by 10000 for each layer. Class fractions multiplied by it give class masses,
        /// and a value below 1e-9 marks the layer as empty.
        /// </summary>
        protected float[][] m_MassLayer;
        /// <summary>
        /// Bed shear value per cell, returned for both TauTotal and BottomTauWaveCurrent.
        /// </summary>
        protected float[][][] m_TAU;
        /// <summary>
        /// Erosion and deposition totals [class][cell][1]. Open picks the class count from the file
        /// version and the project version.
        /// </summary>
        protected float[][][] m_ETOTO;
        protected float[][][] m_DEPO;
        protected float[][][] m_CBL;
        protected float[][][] m_CBLTox;
        /// <summary>
        /// Bed-load X and Y per class and cell, filled only when NCALC_BL is positive.
        /// </summary>
        protected float[][][] m_QSBDLDX;
        protected float[][][] m_QSBDLDY;

        public string LayerName
        {
            get { return m_layername; }
        }

        public string Units
        {
            get { return m_units; }
        }

        protected String m_layername = "";
        protected String m_units = "";

        /// <summary>
        /// Grain specific gravity used as the default divisor in porosity (1 - dry density / SSG)
        /// by ReadField_1_0_0 and by the version 100 branch of GedWetDensityCell.
        /// </summary>
        public float SSG = 2.65f;
        /// <summary>
        /// Water density added as porosity * WaterDensity in the wet-density formula on the version
        /// 100 paths.
        /// </summary>
        public float WaterDensity = 1f;



        /// <summary>
        /// Passes model and file name to the base reader. The file is only opened and scanned
        /// later, through Open.
        /// </summary>
        public OutputBedZLJ(Model model, String fileName = "")
            : base(model, fileName)
        {
            // Set before the null check, so m_verMax holds even for a reader built without a
            // model.
            m_verMax = 12001;
            if (model == null) { return; }

            // All later decoding reads grid, sediment and chemistry settings through m_model. A
            // reader built with a null model can therefore be constructed but cannot decode.
            m_model = model;

        }

        /// <summary>
        /// Opens the file and, when isScan is true and the file has not been scanned yet, scans its
        /// header and allocates the decode arrays. Repeated plain opens only reopen the stream.
        /// </summary>
        public override void Open(String fileName, bool isScan = false)
        {
            // A missing file returns quietly and leaves the reader unopened and unscanned.
            if (File.Exists(fileName) == false) { return; }
            base.Open(fileName);

            // Scanning happens at most once. A failed open, a call with isScan false or an already
            // scanned file stops here, and the arrays stay as they were.
            if ((!m_IsOpened) || (isScan == false) || (m_IsScanned == true)) { return; }

            // Clears the item table so the scan routine's AddParam calls start again from offset
            // zero.
            m_items.Clear();
            // Version dispatch: 12000 and above, then 8400 to 11999, then exactly 100, then
            // exactly 102, and every other value goes to ScanData8300. ReadData branches in the
            // same order, so adding a version means changing both places.
            if (m_ver >= 12000)
            {
                m_IsScanned = ScanData12000();
            }
            else if (m_ver >= 8400)
            {
                m_IsScanned = ScanData8400();
            }
            else if (m_ver == 100)
                m_IsScanned = ScanData100();
            else if (m_ver == 102)
                m_IsScanned = ScanData102();
            else
                m_IsScanned = ScanData8300();

            // Stored only after a scan has run, so the header check below and later reads refer to
            // this file.
            m_FileName = fileName;

            // A header whose grid does not match the model marks the file unscanned. After that,
            // ReadData returns null for every step except zero.
            if (m_IsScanned && !HeaderMatchesGrid("EE_SEDZLJ.OUT"))
            {
                m_IsScanned = false;
                return;
            }

            // Version 102 records hold no per-layer data, so the layer count is forced to 1 before
            // the arrays below are sized from it.
            if (this.Version == 102) m_KB = 1;

            // The ?? keeps an array already allocated by an earlier Open at its existing size.
            // Arrays assigned without it are reallocated on every scan. All sizes come from the
            // counts the scan routine just set, so the scan has to run before this block.
            m_TopLayer = m_TopLayer ?? ArrayResize.New<float>(1, m_LC, 1);
            m_Thickness = m_Thickness ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_DryDensity = m_DryDensity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_WetDensity = m_WetDensity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_Porosity = m_Porosity ?? ArrayResize.New<float>(1, m_LC, m_KB);
            m_Mass = m_Mass ?? ArrayResize.New<float>(m_NSCM, m_LC, m_KB);
            m_Fraction = m_Fraction ?? ArrayResize.New<float>(m_NSCM, m_LC, m_KB);
            m_BedToxic = m_BedToxic ?? ArrayResize.New<float>(m_NTOX, m_LC, m_KB);
            m_D50 = m_D50 ?? ArrayResize.New<float>(1, m_LC, 1);
            // m_TSED and m_MassLayer have no class dimension, only [cell][layer].
            m_TSED = ArrayResize.New<float>(m_LC, m_KB);
            m_MassLayer = ArrayResize.New<float>(LC, m_KB);
            m_TAU = ArrayResize.New<float>(1, LC, 1);
            // Class count for the totals: m_NSCM2 for 12000+ files, otherwise NSED2 + NSND for
            // projects at or after V20230507, otherwise one total per cell. ReadData's time-zero
            // branch repeats this rule, so the two must stay in step.
            if (this.Version >= 12000)
            {
                m_ETOTO = ArrayResize.New<float>(this.m_NSCM2, this.LC, 1);
                m_DEPO = ArrayResize.New<float>(this.m_NSCM2, this.LC, 1);
            }
            else if (m_model.ProjVersion >= Versions.V20230507)
            {
                m_ETOTO = ArrayResize.New<float>(m_model.NSED2 + m_model.NSND, this.LC, 1);
                m_DEPO = ArrayResize.New<float>(m_model.NSED2 + m_model.NSND, this.LC, 1);
            }
            else
            {
                m_ETOTO = ArrayResize.New<float>(1, this.LC, 1);
                m_DEPO = ArrayResize.New<float>(1, this.LC, 1);
            }

            // Bed-load and bottom-concentration arrays carry one value per class and cell, with a
            // layer dimension of 1.
            m_CBL = ArrayResize.New<float>(m_NSCM, LC, 1);
            m_CBLTox = ArrayResize.New<float>(m_NTOX, LC, 1);
            m_QSBDLDX = ArrayResize.New<float>(m_NSCM, LC, 1);
            m_QSBDLDY = ArrayResize.New<float>(m_NSCM, LC, 1);
        }

        /// <summary>
        /// Reads the 8400+ header as a fixed sequence of int32 values: sizes, grid flags, counts,
        /// seven transport flags, class and toxic counts and the bed-load flag. It then registers
        /// parameters in the order their blocks appear in each time record, and returns true
        /// without checking the values it read.
        /// </summary>
        public bool ScanData8400()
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
            // Seven transport flags, one per constituent slot. ScanData8300 fills the same array
            // from the model instead, because its header lacks them.
            for (int i = 0; i < 7; i++)
                m_IsTran[i] = m_Reader.ReadInt32();
            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();
            NCALC_BL = m_Reader.ReadInt32();


            // Each time record starts with an 8-byte double time, so field data begins 8 bytes in.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            // AddParam returns the running offset, so the call order below must match the block
            // order in the file. Inserting or moving a parameter shifts every later one.
            int ndx = 0;

            // TopLayer is stored as m_KB int flags per cell for the whole grid, so its size
            // argument is m_KB * m_LC.
            ndx = AddParam(Parameters.TopLayer, 1, m_KB, 1, 0, typeof(int), m_KB * m_LC, ndx);
            ndx = AddParam(Parameters.TauTotal, 1, 1, 1, 0, typeof(Single), m_LC, ndx);
            ndx = AddParam(Parameters.BedMass, 1, m_KB, 1, 0, typeof(Single), m_KB * m_LC, ndx);
            ndx = AddParam(Parameters.BedDryDensity, 1, m_KB, 1, 0, typeof(Single), m_KB * m_LC, ndx);
            // The fraction block is class-major: for each class, every cell, each with m_KB
            // layers, which gives m_NSCM * m_KB * m_LC values.
            ndx = AddParam(Parameters.SedZFrac, m_NSCM, m_KB, 1, 0, typeof(Single), m_NSCM * m_KB * m_LC, ndx);
            // SedRescaleLayer, SedToTotal and SedToDeposit hold one value per cell in this
            // version. ScanData12000 widens the last two to m_NSCM2 classes.
            ndx = AddParam(Parameters.SedRescaleLayer, 1, 1, 1, 0, typeof(Single), m_LC, ndx);
            ndx = AddParam(Parameters.SedToTotal, 1, 1, 1, 0, typeof(Single), m_LC, ndx);
            ndx = AddParam(Parameters.SedToDeposit, 1, 1, 1, 0, typeof(Single), m_LC, ndx);

            // The three bed-load blocks exist only when NCALC_BL is positive. Leaving them out
            // otherwise keeps the toxic offsets right.
            if (NCALC_BL > 0)
            {

                ndx = AddParam(Parameters.SedBotConZ, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
                ndx = AddParam(Parameters.SedBedLoadX, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
                ndx = AddParam(Parameters.SedBedLoadY, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
            }
            // Toxic bed mass is registered only when HasToxics is true. Toxic bottom concentration
            // additionally needs a positive NCALC_BL.
            if (HasToxics)
            {
                ndx = AddParam(Parameters.ToxicBedMass, m_NTOX, m_KB, 1, 0, typeof(Single), m_NTOX * m_KB * m_LC, ndx);

                if (NCALC_BL > 0)
                {
                    ndx = AddParam(Parameters.ToxicBotCon, m_NTOX, 1, 1, 0, typeof(Single), m_NTOX * m_LC, ndx);
                }
            }

            // m_BlockSize includes the leading time value, so subtracting the offset gives the
            // byte count of the data that follows it.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;


        }

        /// <summary>
        /// Same header and record layout as ScanData8400, with one more int32, m_NSCM2, after the
        /// bed-load flag. The erosion and deposition totals are widened to m_NSCM2 classes each.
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
            for (int i = 0; i < 7; i++)
                m_IsTran[i] = m_Reader.ReadInt32();

            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();

            NCALC_BL = m_Reader.ReadInt32();


            // new output
            m_NSCM2 = m_Reader.ReadInt32();


            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            int ndx = 0;

            ndx = AddParam(Parameters.TopLayer, 1, m_KB, 1, 0, typeof(int), m_KB * m_LC, ndx);
            ndx = AddParam(Parameters.TauTotal, 1, 1, 1, 0, typeof(Single), m_LC, ndx);
            ndx = AddParam(Parameters.BedMass, 1, m_KB, 1, 0, typeof(Single), m_KB * m_LC, ndx);
            ndx = AddParam(Parameters.BedDryDensity, 1, m_KB, 1, 0, typeof(Single), m_KB * m_LC, ndx);
            ndx = AddParam(Parameters.SedZFrac, m_NSCM, m_KB, 1, 0, typeof(Single), m_NSCM * m_KB * m_LC, ndx);

            // new sed load 
            ndx = AddParam(Parameters.SedRescaleLayer, 1, 1, 1, 0, typeof(Single), m_LC, ndx);
            // Both totals get m_NSCM2 classes, SedToTotal first. For example, m_NSCM2 = 3 and m_LC
            // = 100 registers 300 values for each.
            foreach (Parameters parName in new Parameters[2] { Parameters.SedToTotal, Parameters.SedToDeposit })
            {
                ndx = AddParam(parName, m_NSCM2, 1, 1, 0, typeof(Single), m_NSCM2 * m_LC, ndx);
            }


            if (NCALC_BL > 0)
            {

                ndx = AddParam(Parameters.SedBotConZ, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
                ndx = AddParam(Parameters.SedBedLoadX, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
                ndx = AddParam(Parameters.SedBedLoadY, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM * m_LC, ndx);
            }
            if (HasToxics)
            {
                ndx = AddParam(Parameters.ToxicBedMass, m_NTOX, m_KB, 1, 0, typeof(Single), m_NTOX * m_KB * m_LC, ndx);

                if (NCALC_BL > 0)
                {
                    ndx = AddParam(Parameters.ToxicBotCon, m_NTOX, 1, 1, 0, typeof(Single), m_NTOX * m_LC, ndx);
                }

            }

            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Version 100 headers give only two int32 values here. Class and layer counts come from
        /// the model, and the record sizes are built from the item list rather than read from the
        /// file.
        /// </summary>
        public bool ScanData100()
        {
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();

            // Time is a 4-byte float in this version, so field data begins 4 bytes into each
            // record.
            m_TimeIsDouble = false;
            m_TimeOffset = 0;
            m_FieldOffset = 4;
            // The header size is computed rather than read: 4 + 4 + 4 = 12 bytes.
            m_HeaderSize = sizeof(int) + m_FieldOffset + sizeof(int);

            m_NSCM = (m_model.NSED + m_model.NSND);
            m_KB = m_model.KB;

            // Here the last AddParam argument is a per-cell count instead of a whole-grid count.
            // The final ndx therefore describes one cell's record and becomes m_CellSize.
            int ndx = 0;

            ndx = AddParam(Parameters.TauTotal, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedRescaleLayer, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedToTotal, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.TopLayer, 1, m_KB, 1, 0, typeof(int), m_KB, ndx);
            ndx = AddParam(Parameters.BedMass, 1, m_KB, 1, 0, typeof(Single), m_KB, ndx);
            ndx = AddParam(Parameters.BedDryDensity, 1, m_KB, 1, 0, typeof(Single), m_KB, ndx);
            ndx = AddParam(Parameters.SedBotConZ, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedBedLoadX, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedBedLoadY, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedZFrac, m_NSCM, m_KB, 1, 0, typeof(Single), m_NSCM * m_KB, ndx);
            m_CellSize = ndx;
            // The field is m_LC cell records, and the block adds the 4-byte time. With m_CellSize
            // = 96 and m_LC = 100 this gives 9600 and 9604.
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;



            return true;
        }

        /// <summary>
        /// Reads the version 102 header counts and the per-cell map, then registers the five
        /// quantities this version stores for each cell. Block sizes are derived from the resulting
        /// cell size.
        /// </summary>
        public bool ScanData102()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();

            // One int32 per cell follows the counts. Each is converted to float when stored.
            m_ConsolMap = new float[m_LC];
            for (int j = 0; j < m_LC; j++)
            {
                m_ConsolMap[j] = m_Reader.ReadInt32();
            }

            m_TimeIsDouble = false;
            m_TimeOffset = 0;
            m_FieldOffset = 4;
            // Field offset becomes 8: a 4-byte float time plus one more int32 before the cell
            // data.
            m_FieldOffset += sizeof(int);
            // Computed rather than read: eight int32 values plus one per cell. For m_LC = 100 that
            // is 32 + 400 = 432 bytes.
            m_HeaderSize = sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + (m_LC * sizeof(int));

            int ndx = 0;
            ndx = 0;

            // The five registered items add up to 2 + 3 * m_NSCM values per cell. The 102 readers
            // decode each cell record as TAU, SedRescaleLayer, then a total/deposit/mass triple
            // for each class.
            ndx = AddParam(Parameters.TauTotal, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedRescaleLayer, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedToTotal, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedToDeposit, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.BedMass, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);

            m_CellSize = ndx;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// Reads the pre-8400 header, fills the transport flags from the model and registers
        /// per-cell items whose layout depends on the version and on chemical fate being enabled.
        /// </summary>
        public bool ScanData8300()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NSCM = m_Reader.ReadInt32();
            m_ITBM = m_Reader.ReadInt32();
            m_NSICM = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();


            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            // This header has no transport flags, so each of the seven slots comes from the
            // model's constituent control i + 1. A null control leaves that slot unchanged.
            for (int i = 0; i < 7; i++)
            {
                // dynamic defers the IsActive lookup to run time, so whatever control type is
                // returned only needs that member.
                dynamic p = m_model.GetConstituentControl(i + 1);
                if (p != null)
                    m_IsTran[i] = p.IsActive ? 1 : 0;
            }

            int ndx = 0;
            ndx = 0;

            ndx = AddParam(Parameters.TauTotal, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedRescaleLayer, 1, 1, 1, 0, typeof(Single), 1, ndx);
            ndx = AddParam(Parameters.SedToTotal, 1, 1, 1, 0, typeof(Single), 1, ndx);

            // Open sends version 100 to ScanData100, so when this routine is reached from Open the
            // SedToDeposit item is registered.
            if (m_ver != 100)
                ndx = AddParam(Parameters.SedToDeposit, 1, 1, 1, 0, typeof(Single), 1, ndx);

            ndx = AddParam(Parameters.SedBotConZ, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedBedLoadX, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);
            ndx = AddParam(Parameters.SedBedLoadY, m_NSCM, 1, 1, 0, typeof(Single), m_NSCM, ndx);

            ndx = AddParam(Parameters.SedZFrac, m_NSCM, m_KB, 1, 0, typeof(Single), m_NSCM * m_KB, ndx);

            ndx = AddParam(Parameters.TopLayer, 1, m_KB, 1, 0, typeof(int), m_KB, ndx);
            ndx = AddParam(Parameters.BedMass, 1, m_KB, 1, 0, typeof(Single), m_KB, ndx);
            ndx = AddParam(Parameters.BedDryDensity, 1, m_KB, 1, 0, typeof(Single), m_KB, ndx);

            int toxAdded = 0;
            // Toxic layer values need version 8200 or later with chemical fate enabled. Toxic
            // bottom concentration also needs 8300 or later and a positive NCALC_BL.
            if ((m_ver >= 8200) && (m_model.ChemFate.Enabled))
            {
                ndx = AddParam(Parameters.ToxicBedMass, m_NTOX, m_KB, 1, 0, typeof(Single), m_NTOX * m_KB, ndx);
                toxAdded = m_NTOX;
            }
            if ((m_ver >= 8300) && (m_model.ChemFate.Enabled) && (NCALC_BL > 0))
            {
                ndx = AddParam(Parameters.ToxicBotCon, m_NTOX, 1, 1, 0, typeof(Single), m_NTOX, ndx);
                toxAdded += m_NTOX;
            }

            // As in ScanData100, the running ndx is the per-cell record length, and the field
            // covers m_LC cells after the 8-byte time.
            m_CellSize = ndx;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// Derives bed properties in place from freshly decoded m_TSED, m_DryDensity and
        /// m_Fraction. The first pass sets thickness, layer mass, porosity and wet density, then
        /// scales dry density by 1000; the second sets the top layer and class masses. It must run
        /// exactly once per decode, because a second run would scale dry density again.
        /// </summary>
        void ProcessData(int timeIdx, int[] cellIdx = null)
        {
            var sed = m_model.SedimentModule.SedZLJ;
            SedimentBed bed = m_model.SedimentBed;
            EVRALIX.Data.InputDataModels.Sediment.Sediments ctrls = m_model.SedimentModule.ControlData;

            // The cell count comes from the grid or from the caller's list. The loop position i
            // indexes the decode arrays, and cIdx selects the cell's core.
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (var i = 0; i < nCells; i++)
            {
                int cIdx = cellIdx == null ? i : cellIdx[i];
                // LCORENO holds 1-based core numbers, so subtracting 1 gives the index into Cores.
                var cIdx0 = sed.LCORENO[cIdx] - 1;
                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    // Thickness is 0.01 * TSED / dry density when TSED is at least 1e-9 and dry
                    // density is positive, otherwise 0. For example, TSED 2 and density 1.6 give
                    // 0.0125.
                    if (m_TSED[i][kbi] >= 1e-09 && m_DryDensity[0][i][kbi] > 0f)
                    {
                        m_Thickness[0][i][kbi] = 0.01f * m_TSED[i][kbi] / m_DryDensity[0][i][kbi];
                    }
                    else
                    {
                        m_Thickness[0][i][kbi] = 0f;
                    }
                    // Layer mass is TSED * 10000, for example 2 becomes 20000. The second pass
                    // uses it to split mass by class and to detect empty layers.
                    m_MassLayer[i][kbi] = m_TSED[i][kbi] * 10000f;
                    // Calcualte porosity now
                    m_Porosity[0][i][kbi] = 1f - m_DryDensity[0][i][kbi] / (float)sed.ControlData.Cores[cIdx0].AvgGrainDensity;
                    // Wet density = dry density + porosity * 1, scaled by 1000, so 1.325 + 0.5 =
                    // 1.825 is stored as 1825. It reads dry density before the next line scales
                    // it, so these two lines must keep their order.
                    m_WetDensity[0][i][kbi] = 1000f * BedWetDensity(m_DryDensity[0][i][kbi], m_Porosity[0][i][kbi]);
                    m_DryDensity[0][i][kbi] = 1000f * m_DryDensity[0][i][kbi];
                }
            }

            for (var i = 0; i < nCells; i++)
            {
                int cIdx = cellIdx == null ? i : cellIdx[i];
                // Starts at m_KB, meaning no layer found, and becomes the 1-based index of the
                // first layer thicker than 1e-7. For example, thicknesses 0, 0, 0.02, 0.05 give 3.
                // This replaces the 0-based index the readers take from the file's flags.
                m_TopLayer[0][i][0] = m_KB;

                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    if (m_Thickness[0][i][kbi] > 1E-07f)
                    {
                        m_TopLayer[0][i][0] = kbi + 1;
                        break;
                    }
                }

                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    // Class mass = fraction * layer mass. For example, fraction 0.25 with layer
                    // mass 20000 gives 5000.
                    if (m_MassLayer[i][kbi] >= 1e-09f)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            m_Mass[nsc][i][kbi] = m_Fraction[nsc][i][kbi] * m_MassLayer[i][kbi];
                        }
                    }
                    else
                    {
                        // Layers with mass under 1e-9 get zero fractions and masses, and their
                        // porosity falls back to the control BedPorosity, replacing the value
                        // computed in the first pass.
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            m_Fraction[nsc][i][kbi] = 0f;
                            m_Mass[nsc][i][kbi] = 0f;
                        }
                        // Bed porosity is constant if all bed layer properties are 0
                        m_Porosity[0][i][kbi] = (float)ctrls.BedPorosity;
                    }
                }
            }
        }
        /// <summary>
        /// Decodes one 8400 to 11999 time record into the shared arrays and returns the array for
        /// parId. Blocks are read one after another with a running byte index, so the order here
        /// must match ScanData8400's AddParam order.
        /// </summary>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // A buffer already loaded for this time index is reused, and only the switch below
            // runs.
            if ((m_Buffer == null) || (m_TimeIdx != timeIdx))
            {
                ReadBuffer(timeIdx);
                // An empty buffer returns null without decoding, so the arrays keep their previous
                // contents.
                if (m_Buffer.Length == 0)
                    return null;

                SedimentModule sediment = m_model.SedimentModule;

                int ndx = 0;

                // Each cell has m_KB int flags, and the first layer flagged 1 gives a 0-based
                // TopLayer. A cell with no flag keeps its earlier value until ProcessData
                // recomputes it.
                int[] lAdded = new int[m_KB];
                for (int iloop = 0; iloop < LC; iloop++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        lAdded[kbi] = BitConverter.ToInt32(m_Buffer, ndx);
                        ndx += 4;

                    }

                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        if (lAdded[kbi] == 1)
                        {
                            m_TopLayer[0][iloop][0] = kbi;
                            break;
                        }
                    }
                }


                for (int i = 0; i < LC; i++)
                {
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }

                // The TSED and dry-density blocks are cell-major, with m_KB values per cell.
                for (int i = 0; i < LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        m_TSED[i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        ndx += 4;
                    }
                }
                for (int i = 0; i < LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        m_DryDensity[0][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        ndx += 4;
                    }
                }
                // Fractions are class-major, matching the m_NSCM * m_KB * m_LC size registered for
                // SedZFrac.
                for (int nsc = 0; nsc < m_NSCM; nsc++)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            m_Fraction[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }

                    }
                }
                // The SedRescaleLayer block is stored in m_D50, and that array is what
                // SedRescaleLayer returns.
                for (int i = 0; i < LC; i++)
                {
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }

                // One value per cell for each total, matching the single-class layout ScanData8400
                // registers. Only class 0 of m_ETOTO and m_DEPO is written.
                for (int i = 0; i < LC; i++)
                {
                    m_ETOTO[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }
                for (int i = 0; i < LC; i++)
                {
                    m_DEPO[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }




                // Bed-load blocks are decoded only when NCALC_BL is positive. Skipping them
                // otherwise keeps the running index aligned with the toxic blocks that follow.
                if (NCALC_BL > 0)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_CBL[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_QSBDLDX[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_QSBDLDY[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                }

                // Toxic layer values are class-major over cells and layers, and are followed by
                // the toxic bottom concentrations when bed load is on.
                if (HasToxics)
                {
                    for (int j = 0; j < m_NTOX; j++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            for (int kbi = 0; kbi < m_KB; kbi++)
                            {
                                m_BedToxic[j][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }

                    if (NCALC_BL > 0)
                    {
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            for (int i = 0; i < LC; i++)
                            {
                                m_CBLTox[j][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }
                }

                // Derived quantities are computed after every raw block is in place, because
                // thickness, porosity and mass need TSED, dry density and fractions together.
                ProcessData(timeIdx, cellIdx);

            }


            // Parameters not listed return null. BedDelta and BedDeformation are computed on each
            // call from the decoded thickness and top layer.
            switch (parId)
            {
                case Parameters.TopLayer:
                    return m_TopLayer;
                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    return m_TAU;
                case Parameters.SedRescaleLayer:
                    return m_D50;
                case Parameters.SedToTotal:
                    return m_ETOTO;
                case Parameters.SedToDeposit:
                    return m_DEPO;
                case Parameters.SedBotConZ:
                    return m_CBL;
                case Parameters.SedBedLoadX:
                    return m_QSBDLDX;
                case Parameters.SedBedLoadY:
                    return m_QSBDLDY;
                case Parameters.ToxicBedMass:
                    return m_BedToxic.DeepClone();
                case Parameters.ToxicBotCon:
                    return m_CBLTox;
                case Parameters.SedZFrac:
                    return m_Fraction.DeepClone();
                case Parameters.BedMass:
                    return m_Mass.DeepClone();
                case Parameters.BedThickness:
                    return m_Thickness.DeepClone();
                case Parameters.BedDelta:
                    return GetBedDelta(timeIdx, cellIdx);
                case Parameters.BedDeformation:
                    return GetBedDeformation(timeIdx, cellIdx);
                case Parameters.BedWetDensity:
                    return m_WetDensity;
                case Parameters.BedPorosity:
                    return m_Porosity.DeepClone();
                case Parameters.BedDryDensity:
                    return m_DryDensity;
                case Parameters.SedConLayer:
                    // SedConLayer wraps m_TSED itself as a single class, so it shares storage with
                    // the next decode.
                    return new float[][][] { m_TSED };
            }

            return null;
        }

        /// <summary>
        /// Same decode as ReadField_8_4_0, except that the erosion and deposition totals hold
        /// m_NSCM2 classes each, in the layout ScanData12000 registers.
        /// </summary>
        public float[][][] ReadField_12000(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if ((m_Buffer == null) || (m_TimeIdx != timeIdx))
            {
                ReadBuffer(timeIdx);
                if (m_Buffer.Length == 0)
                    return null;

                SedimentModule sediment = m_model.SedimentModule;

                int ndx = 0;

                int[] lAdded = new int[m_KB];
                for (int iloop = 0; iloop < LC; iloop++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        lAdded[kbi] = BitConverter.ToInt32(m_Buffer, ndx);
                        ndx += 4;

                    }

                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        if (lAdded[kbi] == 1)
                        {
                            m_TopLayer[0][iloop][0] = kbi;
                            break;
                        }
                    }
                }


                for (int i = 0; i < LC; i++)
                {
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }

                for (int i = 0; i < LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        m_TSED[i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        ndx += 4;
                    }
                }
                for (int i = 0; i < LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        m_DryDensity[0][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        ndx += 4;
                    }
                }
                for (int nsc = 0; nsc < m_NSCM; nsc++)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            m_Fraction[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }

                    }
                }
                for (int i = 0; i < LC; i++)
                {
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    ndx += 4;
                }


                // Looping over both arrays reads all of ETOTO's m_NSCM2 * LC values first, then
                // DEPO's. For example, m_NSCM2 = 2 and LC = 3 read 6 values into m_ETOTO, then 6
                // into m_DEPO.
                foreach (var arr in new float[][][][] { m_ETOTO, m_DEPO })
                {
                    for (int nsc = 0; nsc < m_NSCM2; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            arr[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                }


                if (NCALC_BL > 0)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_CBL[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_QSBDLDX[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            m_QSBDLDY[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                }

                if (HasToxics)
                {
                    for (int j = 0; j < m_NTOX; j++)
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            for (int kbi = 0; kbi < m_KB; kbi++)
                            {
                                m_BedToxic[j][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }

                    if (NCALC_BL > 0)
                    {
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            for (int i = 0; i < LC; i++)
                            {
                                m_CBLTox[j][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }
                }

                // Runs after all blocks are decoded, exactly as in ReadField_8_4_0.
                ProcessData(timeIdx, cellIdx);

            }

            // The returned arrays match those of ReadField_8_4_0, except that m_ETOTO and m_DEPO
            // carry m_NSCM2 classes.
            switch (parId)
            {
                case Parameters.TopLayer:
                    return m_TopLayer;
                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    return m_TAU;
                case Parameters.SedRescaleLayer:
                    return m_D50;
                case Parameters.SedToTotal:
                    return m_ETOTO;
                case Parameters.SedToDeposit:
                    return m_DEPO;
                case Parameters.SedBotConZ:
                    return m_CBL;
                case Parameters.SedBedLoadX:
                    return m_QSBDLDX;
                case Parameters.SedBedLoadY:
                    return m_QSBDLDY;
                case Parameters.ToxicBedMass:
                    return m_BedToxic.DeepClone();
                case Parameters.ToxicBotCon:
                    return m_CBLTox;
                case Parameters.SedZFrac:
                    return m_Fraction.DeepClone();
                case Parameters.BedMass:
                    return m_Mass.DeepClone();
                case Parameters.BedThickness:
                    return m_Thickness.DeepClone();
                case Parameters.BedDelta:
                    return GetBedDelta(timeIdx, cellIdx);
                case Parameters.BedDeformation:
                    return GetBedDeformation(timeIdx, cellIdx);
                case Parameters.BedWetDensity:
                    return m_WetDensity;
                case Parameters.BedPorosity:
                    return m_Porosity.DeepClone();
                case Parameters.BedDryDensity:
                    return m_DryDensity;
                case Parameters.SedConLayer:
                    return new float[][][] { m_TSED };
            }

            return null;
        }

        /// <summary>
        /// Decodes a record whose values are grouped by cell. Each value's byte position is
        /// computed from the cell stride plus a fixed offset instead of being read sequentially,
        /// then ProcessData derives the bed properties.
        /// </summary>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int ndx = 0;
            int toxAdded = 0;
            if ((m_Buffer == null) || (m_TimeIdx != timeIdx))
            {
                ReadBuffer(timeIdx);
                // Bytes per cell: 4 leading values, m_NSCM groups of 3 + m_KB, m_KB groups of 3
                // (plus m_NTOX with chemical fate on), plus m_NTOX bottom concentrations under the
                // 8300 bed-load condition. For example, m_NSCM 2, m_KB 3 without chemistry gives
                // (4 + 12 + 9) * 4 = 100.
                toxAdded = ((4 + m_NSCM * (3 + m_KB) + m_KB * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)))) * 4 +
                    ((m_model.ChemFate.Enabled && NCALC_BL > 0 && m_ver >= 8300) ? m_NTOX : 0) * 4;

                ndx = 0;

                // Cell-leading values sit at fixed offsets: TAU at +0, SedRescaleLayer at +4,
                // SedToTotal at +8 and SedToDeposit at +12.
                for (int i = 0; i < m_LC; i++)
                {
                    ndx = i * toxAdded;
                    m_TAU[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                }
                for (int i = 0; i < m_LC; i++)
                {
                    ndx = i * toxAdded + 4;
                    m_D50[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    ndx = i * toxAdded + 8;
                    m_ETOTO[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    ndx = i * toxAdded + 12;
                    m_DEPO[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        // Each class group is bottom concentration, bed-load X, bed-load Y, then
                        // m_KB fractions, starting at +16. With m_KB 3, class 1 starts at 24 + 16
                        // = 40.
                        ndx = i * toxAdded + nsc * (3 + m_KB) * 4 + 16;
                        m_CBL[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                }

                // Toxic bottom concentrations sit after the class and layer groups, at the end of
                // the cell record.
                if (m_model.ChemFate.Enabled && (NCALC_BL > 0) && m_ver >= 8300)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        ndx = i * toxAdded + m_NSCM * (3 + m_KB) * 4 + m_KB * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)) * 4 + 16;
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            m_CBLTox[j][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }

                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        ndx = i * toxAdded + nsc * (3 + m_KB) * 4 + 20;
                        m_QSBDLDX[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        ndx += 4;
                    }

                }
                for (int i = 0; i < m_LC; i++)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        ndx = i * toxAdded + nsc * (3 + m_KB) * 4 + 24;
                        m_QSBDLDY[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);

                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        // Layer groups start after the class groups, and each is top-layer flag,
                        // TSED, dry density, then toxics. With the example sizes the layer part
                        // starts at 48 + 16 = 64, so layer 0's TSED is at 68.
                        ndx = i * toxAdded + m_NSCM * (3 + m_KB) * 4 + kbi * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)) * 4 + 20;
                        m_TSED[i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                }

                for (int i = 0; i < m_LC; i++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        ndx = i * toxAdded + m_NSCM * (3 + m_KB) * 4 + kbi * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)) * 4 + 24;
                        m_DryDensity[0][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);

                    }
                }

                // Reshapes m_Fraction to the current counts before it is filled. Fractions sit at
                // +28, after the three single class values.
                ArrayResize.Resize3D<float>(ref m_Fraction, m_NSCM, m_LC, m_KB);
                for (int i = 0; i < m_LC; i++)
                {
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        ndx = i * toxAdded + nsc * (3 + m_KB) * 4 + 28;
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            m_Fraction[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                }
                // Toxic layer values follow top flag, TSED and dry density in each layer group,
                // starting at +28 relative to the layer part.
                if (m_model.ChemFate.Enabled && (m_ver >= 8200))
                {
                    ArrayResize.Resize3D<float>(ref m_BedToxic, m_NTOX, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            ndx = i * toxAdded + m_NSCM * (3 + m_KB) * 4 + kbi * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)) * 4 + 28;
                            for (int j = 0; j < m_NTOX; j++)
                            {
                                m_BedToxic[j][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }
                }

                // Derives thickness, porosity, densities, class mass and top layer from the values
                // just read.
                ProcessData(timeIdx, cellIdx);
            }

            // Returns the same arrays as the 8400+ readers.
            switch (parId)
            {
                case Parameters.TopLayer:
                    return m_TopLayer;
                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    return m_TAU;
                case Parameters.SedRescaleLayer:
                    return m_D50;
                case Parameters.SedToTotal:
                    return m_ETOTO;
                case Parameters.SedToDeposit:
                    return m_DEPO;
                case Parameters.SedBotConZ:
                    return m_CBL;
                case Parameters.SedBedLoadX:
                    return m_QSBDLDX;
                case Parameters.SedBedLoadY:
                    return m_QSBDLDY;
                case Parameters.ToxicBedMass:
                    return m_BedToxic.DeepClone();
                case Parameters.ToxicBotCon:
                    return m_CBLTox;
                case Parameters.SedZFrac:
                    return m_Fraction.DeepClone();
                case Parameters.BedMass:
                    return m_Mass.DeepClone();
                case Parameters.BedThickness:
                    return m_Thickness.DeepClone();
                case Parameters.BedDelta:
                    return GetBedDelta(timeIdx, cellIdx);
                case Parameters.BedDeformation:
                    return GetBedDeformation(timeIdx, cellIdx);
                case Parameters.BedWetDensity:
                    return m_WetDensity;
                case Parameters.BedPorosity:
                    return m_Porosity.DeepClone();
                case Parameters.BedDryDensity:
                    return m_DryDensity;
                case Parameters.SedConLayer:
                    return new float[][][] { m_TSED };
            }

            return null;
        }

        /// <summary>
        /// Sums each cell's layer thicknesses, collects the top-layer indices and passes both with
        /// this step's time to the sediment bed's GetBedDelta. Each cell's change is then divided
        /// by that cell's depth. It relies on the shared arrays already holding timeIdx's decode.
        /// </summary>
        float[][][] GetBedDeformation(int timeIdx, int[] cellIdx = null)
        {
            var result = ArrayResize.New<float>(1, LC, 1);
            float[] toadd = new float[this.m_LC];
            int[] topids = new int[this.m_LC];
            for (var kbi = 0; kbi < this.m_LC; kbi++)
            {
                topids[kbi] = (int)this.m_TopLayer[0][kbi][0];
                toadd[kbi] = this.m_Thickness[0][kbi].Sum();
            }

            var retvals = m_model.SedimentBed.GetBedDelta(Times[timeIdx], timeIdx, cellIdx, toadd, topids);
            for (var k = 0; k < LC; k++)
            {
                // For example, a change of 0.1 in a cell of depth 2 gives 0.05.
                result[0][k][0] = retvals[k] / m_model.Grid.Cells[k].Depth;
            }
            return result;

        }
        /// <summary>
        /// Same input preparation as GetBedDeformation, but returns the sediment bed's change per
        /// cell without dividing by depth.
        /// </summary>
        float[][][] GetBedDelta(int timeIdx, int[] cellIdx = null)
        {
            var result = ArrayResize.New<float>(1, LC, 1);
            float[] toadd = new float[this.m_LC];
            int[] topids = new int[this.m_LC];
            for (var kbi = 0; kbi < this.m_LC; kbi++)
            {
                topids[kbi] = (int)this.m_TopLayer[0][kbi][0];
                toadd[kbi] = this.m_Thickness[0][kbi].Sum();
            }

            var retvals = m_model.SedimentBed.GetBedDelta(Times[timeIdx], timeIdx, cellIdx, toadd, topids);
            for (var k = 0; k < LC; k++)
            {
                result[0][k][0] = retvals[k];
            }
            return result;

        }
        
        /// <summary>
        /// Reads the buffer on every call, with no cache, and decodes only parId from per-cell
        /// records with a fixed stride. Derived quantities are computed directly from the layer
        /// values.
        /// </summary>
        public float[][][] ReadField_1_0_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            ReadBuffer(timeIdx);
            SedimentModule sediment = m_model.SedimentModule;

            // Per-cell stride: 3 leading values, m_NSCM groups of 3 + m_KB, then m_KB groups of 3.
            // For example, m_NSCM 2 and m_KB 3 give (3 + 12 + 9) * 4 = 96 bytes.
            int blockSize = (3 + m_NSCM * (3 + m_KB) + m_KB * 3) * 4;
            int ndx = 0;
            switch (parId)
            {
                // Version 100 holds no toxic data.
                case Parameters.ToxicBedMass:
                    return null;
                case Parameters.TopLayer:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            // Layer groups follow the class groups, each being top-layer flag,
                            // layer mass value and dry density. In the example, layer 0's flag is
                            // at (12 + 0 + 3) * 4 = 60, and the flags themselves are returned per
                            // layer.
                            ndx = i * blockSize + (m_NSCM * (3 + m_KB) + kbi * 3 + 3) * 4;
                            result[0][i][kbi] = BitConverter.ToInt32(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        // TAU is the first value of each cell record, SedRescaleLayer the second
                        // (+4) and SedToTotal the third (+8).
                        ndx = i * blockSize;
                        result[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                    return result;
                case Parameters.SedRescaleLayer:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        ndx = i * blockSize + 4;
                        result[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                    return result;
                case Parameters.SedToTotal:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        ndx = i * blockSize + 8;
                        result[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                    return result;
                case Parameters.SedBotConZ:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            // Class groups start at the fourth value: bottom concentration, X, Y,
                            // then fractions. With m_KB 3, class 1's bottom concentration is at (6
                            // + 3) * 4 = 36.
                            ndx = i * blockSize + (nsc * (3 + m_KB) + 3) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.SedBedLoadX:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            ndx = i * blockSize + (nsc * (3 + m_KB) + 4) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                            ndx += 4;
                        }
                    }
                    return result;
                case Parameters.SedBedLoadY:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            ndx = i * blockSize + (nsc * (3 + m_KB) + 5) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.SedZFrac:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            ndx = i * blockSize + (nsc * (3 + m_KB) + 6) * 4;
                            for (int kbi = 0; kbi < m_KB; kbi++)
                            {
                                result[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }
                    return result;
                case Parameters.BedWetDensity:
                case Parameters.BedPorosity:
                case Parameters.BedThickness:
                case Parameters.BedMass:
                    // depths receives the second value of each layer group and sky the third. The
                    // four derived cases below build on these two arrays.
                    float[][] depths = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            ndx = i * blockSize + (m_NSCM * (3 + m_KB) + kbi * 3 + 4) * 4;
                            depths[i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    float[][] sky = ArrayResize.New<float>(m_LC, m_KB);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            ndx = i * blockSize + (m_NSCM * (3 + m_KB) + kbi * 3 + 5) * 4;
                            sky[i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    switch (parId)
                    {
                        case Parameters.BedMass:
                            float[][][] mass = null;
                            ArrayResize.Resize3D<float>(ref mass, m_NSCM, m_LC, m_KB);
                            ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int nsc = 0; nsc < m_NSCM; nsc++)
                                {
                                    ndx = i * blockSize + (nsc * (3 + m_KB) + 6) * 4;
                                    for (int kbi = 0; kbi < m_KB; kbi++)
                                    {
                                        mass[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                        ndx += 4;
                                    }
                                }
                            }

                            ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    // Class mass = fraction * 10000 * layer value, and 0 when
                                    // 10000 * layer value is at most 1e-9. For example, value 2
                                    // with fraction 0.25 gives 5000.
                                    float layerMass = 10000 * depths[i][kbi];
                                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                                        result[nsc][i][kbi] = (layerMass > 1e-09) ? (mass[nsc][i][kbi] * layerMass) : 0;
                                }
                            }
                            return result;
                        case Parameters.BedThickness:
                            ArrayResize.Resize3D<float>(ref result, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    // Thickness comes from BedThickness(depths, sky), for example
                                    // 2 and 1.6 give 0.0125.
                                    result[0][i][kbi] = BedThickness(depths[i][kbi], sky[i][kbi]);
                                }
                            }
                            return result;
                        case Parameters.BedWetDensity:
                            ArrayResize.Resize3D<float>(ref result, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    // Porosity uses the SSG field, and wet density adds porosity *
                                    // WaterDensity, scaled by 1000. For example, dry density 1.325
                                    // with SSG 2.65 gives 1825.
                                    result[0][i][kbi] = 1000 * BedWetDensity(sky[i][kbi], BedPorosity(sky[i][kbi], SSG), WaterDensity);
                                }
                            }
                            return result;
                        case Parameters.BedPorosity:
                            float[][][] mass1 = null;
                            float[][][] porosity = null;
                            ArrayResize.Resize3D<float>(ref mass1, m_NSCM, m_LC, m_KB);
                            ArrayResize.Resize3D<float>(ref porosity, m_NSCM, m_LC, m_KB);
                            ndx = (3 * m_LC * m_KB + m_LC) * 4;

                            for (int nsc = 0; nsc < m_NSCM; nsc++)
                            {
                                for (int i = 0; i < m_LC; i++)
                                {
                                    for (int kbi = 0; kbi < m_KB; kbi++)
                                    {
                                        porosity[nsc][i][kbi] = BitConverter.ToSingle(m_Buffer, ndx);
                                        ndx += 4;
                                    }
                                }
                            }

                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    mass1[0][i][kbi] = 10000 * depths[i][kbi];
                                }
                            }
                            ArrayResize.Resize3D<float>(ref result, 1, m_LC, m_KB);
                            for (int i = 0; i < m_LC; i++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    // Porosity is 1 - dry density / SSG, replaced by the control
                                    // BedPorosity where 10000 * the layer value is at most 1e-9.
                                    result[0][i][kbi] = BedPorosity(sky[i][kbi], SSG);
                                    if (mass1[0][i][kbi] <= 1e-09)
                                        result[0][i][kbi] = (float)m_model.SedimentModule.ControlData.BedPorosity;
                                }
                            }
                            return result;
                    }
                    break;
            }
            // Parameters without a case fall through to this return and give null.
            return result;
        }

        /// <summary>
        /// Caches one field per time index and decodes parId from per-cell records of 2 + 3 *
        /// m_NSCM floats. Layered quantities and toxics return null.
        /// </summary>
        public float[][][] ReadField_1_0_2(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            SedimentModule sediment = m_model.SedimentModule;


            bool openedHere;
            if ((this.m_Buffer == null) || (this.m_TimeIdx != timeIdx))
            {
                this.m_TimeIdx = timeIdx;
                // If the file is closed, it is opened for this read and closed again, so callers
                // need not keep it open.
                openedHere = this.IsOpened;
                if (openedHere == false) { this.Open(); }
                // Offset = header + timeIdx * block size + field offset. For example, 432 + 2 *
                // 3208 + 8 = 6856.
                long offset = this.m_HeaderSize + (timeIdx * this.m_BlockSize) + this.m_FieldOffset;
                this.m_Stream.Position =offset;

                m_Buffer = m_Reader.ReadBytes((int)m_FieldSize);

                if (openedHere == false) { Close(); }
            }

            // m_CellSize, set by ScanData102, serves as the byte stride between cells.
            int blockSize = m_CellSize;
            int ndx = 0;
            switch (parId)
            {
                case Parameters.ToxicBedMass:
                    return null;
                // TopLayer and the layer properties are not stored in this version, so null is
                // returned for them.
                case Parameters.TopLayer:
                    return null;
                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        ndx = i * blockSize;
                        result[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                    return result;
                case Parameters.SedRescaleLayer:
                    ArrayResize.Resize3D<float>(ref result, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        ndx = i * blockSize + 4;
                        result[0][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                    }
                    return result;
                case Parameters.SedToTotal:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            // Each class triple starts at the third value: total at (nsc * 3 + 2)
                            // * 4, deposit 4 bytes later, mass 8 bytes later. Class 1's total is
                            // at 20.
                            ndx = i * blockSize + (nsc * (3) + 2) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.SedToDeposit:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            ndx = i * blockSize + (nsc * (3) + 3) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.BedMass:
                    ArrayResize.Resize3D<float>(ref result, m_NSCM, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            ndx = i * blockSize + (nsc * (3) + 4) * 4;
                            result[nsc][i][0] = BitConverter.ToSingle(m_Buffer, ndx);
                        }
                    }
                    return result;
                case Parameters.BedWetDensity:
                case Parameters.BedPorosity:
                case Parameters.BedThickness:
                    return null;
            }
            return result;
        }

        /// <summary>
        /// Entry point for reading a parameter at a time step. Step 0 comes from the sediment
        /// module's initial conditions; later steps are decoded from the file, for the whole grid
        /// or for listed cells.
        /// </summary>
        public override Single[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] ret_val = null;
            bool isInitial = timeIdx == 0;

            // Steps beyond the snapshot count, and any step of an unscanned file, give null. Step
            // 0 is still answered from initial conditions.
            if (!isInitial && timeIdx >= SnapShots) return null;
            if ((m_IsScanned == false) && !isInitial) return null;
            SedimentModule sediment = m_model.SedimentModule;
            if (!isInitial)
            {
                // Whole-grid reads use the version's ReadField method, while a cell list switches
                // to ReadCellBedOut, which seeks per cell.
                if (cellIdx == null)
                {
                    if (m_ver >= 12000)
                        ret_val = ReadField_12000(parId, timeIdx, cellIdx);
                    else if (m_ver >= 8400)
                        ret_val = ReadField_8_4_0(parId, timeIdx, cellIdx);
                    else if (m_ver == 100)
                        ret_val = ReadField_1_0_0(parId, timeIdx, cellIdx);
                    else if (m_ver == 102)
                        ret_val = ReadField_1_0_2(parId, timeIdx, cellIdx);
                    else
                        ret_val = ReadField_8_3_0(parId, timeIdx, cellIdx);
                }
                else
                {
                    return ReadCellBedOut(parId, timeIdx, cellIdx);
                }
            }
            else
            {
                // Time index zero - Initial conditions
                int ncells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                switch (parId)
                {
                    case Parameters.TopLayer:
                        // TopLayerIC ints are converted to floats and wrapped as shape
                        // [1][1][count].
                        ret_val = new float[1][][] { new float[1][] { Array.ConvertAll<int, float>(sediment.TopLayerIC, x => x) } };
                        break;
                    case Parameters.SedZFrac:
                        // Fractions, masses, thickness, wet density and porosity return the
                        // module's initial-condition arrays themselves.
                        return sediment.FractionIC;
                    case Parameters.BedMass:
                        return sediment.MassIC;
                    case Parameters.BedThickness:
                        return new float[][][] { sediment.ThicknessIC };
                    case Parameters.BedWetDensity:
                        return new float[][][] { sediment.WetDensityIC };
                    case Parameters.BedPorosity:
                        return new float[][][] { sediment.PorosityIC };
                    case Parameters.ToxicBedMass:
                        // Returns the current m_BedToxic, holding whatever was last decoded into
                        // it or allocated in Open.
                        return m_BedToxic;
                    case Parameters.BedDryDensity:
                    case Parameters.SedConLayer:
                        // Quantities without stored initial values get arrays shaped like a
                        // decoded step, with no values read from the file.
                        ArrayResize.Resize3D<float>(ref ret_val, 1, ncells, KB);
                        break;
                    case Parameters.SedBotConZ:
                    case Parameters.SedBedLoadX:
                    case Parameters.SedBedLoadY:
                        ArrayResize.Resize3D<float>(ref ret_val, m_NSCM, ncells, 1);
                        break;
                    case Parameters.SedToTotal:
                    case Parameters.SedToDeposit:
                        // Same class-count rule that Open uses for m_ETOTO and m_DEPO.
                        if (this.Version >= 12000)
                            ArrayResize.Resize3D<float>(ref ret_val, m_NSCM2, ncells, 1);
                        else if (m_model.ProjVersion >= Versions.V20230507)
                            ArrayResize.Resize3D<float>(ref ret_val, m_model.NSED2 + m_model.NSND, ncells, 1);
                        else
                            ArrayResize.Resize3D<float>(ref ret_val, 1, ncells, 1);
                        break;
                    default:
                        ArrayResize.Resize3D<float>(ref ret_val, 1, ncells, 1);
                        break;
                }
                return ret_val;
            }
            return ret_val;
        }

        /// <summary>
        /// For each requested cell, seeks to the parameter's item within the cell record and reads
        /// Classes * Layers floats. Indices with no grid cell are skipped and keep their initial
        /// result values.
        /// </summary>
        public float[][][] ReadData100_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_items.ContainsKey(parId) == false)
                return null;

            OutputItem item = m_items[parId];

            int NL = item.Layers;
            int NC = item.Classes;

            int cc = cellIdx == null ? LC : cellIdx.Length;

            float[][][] result = null;
            ArrayResize.Resize3D<float>(ref result, NC, cc, NL);

            long offset = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset;
            byte[] buffer;

            bool openedHere = m_IsOpened;
            if (openedHere == false) { Open(); }

            for (int ii = 0; ii < cc; ii++)
            {
                int i = cellIdx == null ? ii : cellIdx[ii];
                // Grid cells are looked up 1-based, hence i + 1.
                Cell cel = m_model.Grid.Cell((int)(i + 1));
                if (cel != null)
                {
                    // Position = header + time block + field offset + cell * m_CellSize + the item
                    // offset recorded during scanning.
                    m_Stream.Position = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset + i * m_CellSize + item.Offset;

                    int fieldSize = item.Classes * item.Layers;
                    buffer = m_Reader.ReadBytes((int)fieldSize * 4);
                    int ndx =0;

                    if (parId == Parameters.TauTotal)
                    {
                        result[0][ii][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    if (parId == Parameters.SedRescaleLayer)
                    {
                        result[0][ii][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    if (parId == Parameters.SedToTotal)
                    {
                        result[0][ii][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    // For per-class items the buffer is walked class by class, and SedZFrac
                    // advances through m_KB values per class.
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        if (parId == Parameters.SedBotConZ)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                        if (parId == Parameters.SedBedLoadX)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                        if (parId == Parameters.SedBedLoadY)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            if (parId == Parameters.SedZFrac)
                            {
                                result[nsc][ii][kbi] = BitConverter.ToSingle(buffer, ndx);
                                ndx += 4;
                            }
                        }
                    }
                    // Layered items take one value per layer from the item's buffer.
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        if (parId == Parameters.TopLayer)
                        {
                            result[0][ii][kbi] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                        if (parId == Parameters.BedMass)
                        {
                            result[0][ii][kbi] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                        if (parId == Parameters.BedDryDensity)
                        {
                            result[0][ii][kbi] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                    }
                }
            }

            if (openedHere == false) { Close(); }

            return result;
        }

        /// <summary>
        /// Reads each requested cell's whole record and takes parId's slots while stepping past the
        /// others, so the stepping order must match the 102 record layout.
        /// </summary>
        public float[][][] ReadData102_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            Parameters[] possValues = new Parameters[]
            {
                Parameters.TauTotal,
                Parameters.SedRescaleLayer,
                Parameters.SedToTotal,
                Parameters.SedToDeposit,
                Parameters.BedMass
            };

            // Only the five stored quantities can be read, and anything else gives null.
            if (possValues.Contains(parId) == false)
                return null;

            if (m_items.ContainsKey(parId) == false)
                return null;

            OutputItem item = m_items[parId];
            int NL = item.Layers;
            int NC = item.Classes;

            int cc = cellIdx == null ? LC : cellIdx.Length;
            float[][][] result = null;


            int ofs = sizeof(int);
            long offset = m_HeaderSize + (timeIdx * m_BlockSize) + ofs;
            byte[] buffer;

            ArrayResize.Resize3D<float>(ref result, NC, cc, NL);

            int ndx = 0;

            bool openedHere = m_IsOpened;
            if (openedHere == false) { Open(); }

            for (int ii = 0; ii < cc; ii++)
            {
                int i = cellIdx == null ? ii : cellIdx[ii];

                Cell cel = m_model.Grid.Cell((int)(i + 1));
                if (cel != null)
                {
                    // Each cell record starts at header + time block + field offset + cell *
                    // m_CellSize.
                    m_Stream.Position = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset + i * m_CellSize;

                    buffer = m_Reader.ReadBytes((int)m_CellSize);
                    ndx = 0;

                    if (parId == Parameters.TauTotal)
                    {
                        result[0][ii][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    // ndx advances after every slot whether or not it matched, so later slots stay
                    // aligned.
                    ndx += 4;
                    if (parId == Parameters.SedRescaleLayer)
                    {
                        result[0][ii][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    ndx += 4;
                    // For each class the three slots are total, deposit and mass, 12 bytes in all.
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        if (parId == Parameters.SedToTotal)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);

                        }
                        ndx += 4;
                        if (parId == Parameters.SedToDeposit)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);

                        }
                        ndx += 4;
                        if (parId == Parameters.BedMass)
                        {
                            result[nsc][ii][0] = BitConverter.ToSingle(buffer, ndx);

                        }
                        ndx += 4;
                    }
                }
            }

            if (openedHere == false) { Close(); }

            return result;
        }

        /// <summary>
        /// Seeks within each requested cell's grouped record using the same stride and offsets as
        /// ReadField_8_3_0, and reads only what parId needs. Cells missing from the grid are
        /// skipped.
        /// </summary>
        public float[][][] ReadData8300_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_items.ContainsKey(parId) == false)
                return null;

            OutputItem item = m_items[parId];
            int NL = item.Layers;
            int NC = item.Classes;

            int cc = cellIdx == null ? LC : cellIdx.Length;

            float[][][] result = null;




            ArrayResize.Resize3D<float>(ref result, NC, cc, NL);

            long offset = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset;
            int ndx = 0;
            int cnt = 0;
            byte[] buffer;

            bool openedHere = m_IsOpened;
            if (openedHere == false) { Open(); }
            // Same per-cell byte stride as ReadField_8_3_0.
            int cellBuffer = ((4 + m_NSCM * (3 + m_KB) + m_KB * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0)))) * 4 +
                ((m_model.ChemFate.Enabled && NCALC_BL > 0 && m_ver >= 8300) ? m_NTOX : 0) * 4;

            for (int iiLoop = 0; iiLoop < cc; iiLoop++)
            {
                int i = cellIdx == null ? iiLoop : cellIdx[iiLoop];
                Cell cel = m_model.Grid.Cell((int)(i + 1));
                if (cel != null)
                {
                    
                    m_Stream.Position = m_HeaderSize+(long)( timeIdx * m_BlockSize) + m_FieldOffset + i*cellBuffer;
                    // cnt is the cell's value count without the toxic bottom concentrations. The
                    // single-value reads below fetch cnt * 4 bytes and use only the first value.
                    cnt = 4 + m_NSCM * (3 + m_KB) + m_KB * (3 + ((m_model.ChemFate.Enabled) ? m_NTOX : 0));

                    if (parId == Parameters.TauTotal)
                    {
                        buffer = m_Reader.ReadBytes((int)cnt * 4);
                        result[0][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    if (parId == Parameters.SedRescaleLayer)
                    {
                        // Skips past the earlier leading values: 4 bytes for rescale, 8 for total,
                        // 12 for deposit.
                        m_Stream.Position+=4;
                        buffer = m_Reader.ReadBytes((int)cnt * 4);
                        result[0][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    if (parId == Parameters.SedToTotal)
                    {
                        m_Stream.Position+=8;
                        buffer = m_Reader.ReadBytes((int)cnt * 4);
                        result[0][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    if (parId == Parameters.SedToDeposit)
                    {
                        m_Stream.Position+=12;
                        buffer = m_Reader.ReadBytes((int)cnt * 4);
                        result[0][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                    }
                    for (int nsc = 0; nsc < m_NSCM; nsc++)
                    {
                        // Rewinds to the cell start for each class, then jumps to that class's
                        // group plus the slot offset.
                        m_Stream.Position = m_HeaderSize + (long)(timeIdx * m_BlockSize) + m_FieldOffset + i * cellBuffer;
                        if (parId == Parameters.SedBotConZ)
                        {
                            m_Stream.Position += nsc * (3 + m_KB) * 4 + 16;
                            buffer = m_Reader.ReadBytes((int)cnt * 4);
                            result[nsc][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                        }
                        if (parId == Parameters.SedBedLoadX)
                        {
                            m_Stream.Position += nsc * (3 + m_KB) * 4 + 20;
                            buffer = m_Reader.ReadBytes((int)cnt * 4);
                            result[nsc][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                        }
                        if (parId == Parameters.SedBedLoadY)
                        {
                            m_Stream.Position += nsc * (3 + m_KB) * 4 + 24;
                            buffer = m_Reader.ReadBytes((int)cnt * 4);
                            result[nsc][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                        }
                        if (parId == Parameters.SedZFrac)
                        {
                            m_Stream.Position += nsc * (3 + m_KB) * 4 + 28;
                            buffer = m_Reader.ReadBytes((int)m_KB * 4);
                            ndx = 0;
                            for (int kbi = 0; kbi < m_KB; kbi++)
                            {
                                result[nsc][iiLoop][kbi] = BitConverter.ToSingle(buffer, ndx);
                                ndx += 4;
                            }
                            ndx = 0;
                        }
                    }
                    if(parId == Parameters.TopLayer || parId == Parameters.BedMass || parId == Parameters.BedDryDensity || 
                        (m_model.ChemFate.Enabled && parId==Parameters.ToxicBedMass))
                    {
                        m_Stream.Position = m_HeaderSize + (long)(timeIdx * m_BlockSize) + m_FieldOffset + i * cellBuffer;
                        // Jumps past the leading values and class groups to the layer groups. Each
                        // group is 3 + m_NTOX values with chemical fate on, 3 otherwise.
                        m_Stream.Position += m_NSCM * (3 + m_KB) * 4 + 16;
                        cnt = m_model.ChemFate.Enabled ? (m_KB * (3+ m_NTOX)) : m_KB*3;
                        buffer = m_Reader.ReadBytes((int)cnt*4);
                        ndx = 0;
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            // Within a layer group the flag is at +0, mass at +4, dry density at
                            // +8 and toxics from +12.
                            ndx = m_model.ChemFate.Enabled ? (kbi * (3 + m_NTOX) * 4) : (kbi * (3) * 4);
                            if (parId == Parameters.TopLayer)
                            {
                                result[0][iiLoop][kbi] = BitConverter.ToSingle(buffer, ndx);
                                ndx += 4;
                            }
                            if (parId == Parameters.BedMass)
                            {
                                ndx += 4;
                                result[0][iiLoop][kbi] = BitConverter.ToSingle(buffer, ndx);
                                ndx += 4;
                            }
                            if (parId == Parameters.BedDryDensity)
                            {
                                ndx += 8;
                                result[0][iiLoop][kbi] = BitConverter.ToSingle(buffer, ndx);
                                ndx += 4;
                            }
                            if (m_model.ChemFate.Enabled && parId == Parameters.ToxicBedMass)
                            {
                                for (int j = 0; j < m_NTOX; j++)
                                {
                                    // The 12-byte skip is applied once, before the first toxic, to
                                    // pass the flag, mass and dry density.
                                    if (j == 0) ndx += 12;
                                    result[j][iiLoop][kbi] = BitConverter.ToSingle(buffer, ndx);
                                    ndx += 4;
                                }
                            }
                        }
                    }
                    // Toxic bottom concentrations follow the layer groups at the end of the cell
                    // record.
                    if (m_ver >= 8300 && m_model.ChemFate.Enabled && NCALC_BL > 0 && parId == Parameters.ToxicBotCon)
                    {
                        m_Stream.Position = m_HeaderSize + (long)(timeIdx * m_BlockSize) + m_FieldOffset + i * cellBuffer;
                        m_Stream.Position += m_NSCM * (3 + m_KB) * 4;
                        m_Stream.Position += (m_model.ChemFate.Enabled ? (m_KB * (3 + m_NTOX)) : (m_KB * 3)) * 4 + 16;
                        buffer = m_Reader.ReadBytes((int)m_NTOX*4);
                        ndx = 0;
                        for (int j = 0; j < m_NTOX; j++)
                        {
                            result[j][iiLoop][0] = BitConverter.ToSingle(buffer, ndx);
                            ndx += 4;
                        }
                    }
                }
            }

            if (openedHere == false) { Close(); }

            return result;
        }

        /// <summary>
        /// Reads the cell sediment bed values
        /// </summary>
        /// <param name="timeIdx">Based on start of simulation timestep</param>
        /// <param name="cellIdx">Zero based array</param>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Versions 8400 and above, including 12000+, go to ReadCell_084, and the rest are
            // chosen by exact version as in ReadData.
            if (this.m_ver >= 8400) return this.ReadCell_084(parId, timeIdx, cellIdx, true);
            if (m_ver == 100) return ReadData100_Cell(parId, timeIdx, cellIdx);
            if (m_ver == 102) return ReadData102_Cell(parId, timeIdx, cellIdx);
            return ReadData8300_Cell(parId, timeIdx, cellIdx);
        }



        /// <summary>
        /// Applies the same derivation as ProcessData to the shared arrays. The parId and timeIdx
        /// arguments do not affect its result.
        /// </summary>
        void ProcessDataCell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            var sed = m_model.SedimentModule.SedZLJ;
            SedimentBed bed = m_model.SedimentBed;
            EVRALIX.Data.InputDataModels.Sediment.Sediments ctrls = m_model.SedimentModule.ControlData;

            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (var i = 0; i < nCells; i++)
            {
                int cIdx = cellIdx == null ? i : cellIdx[i];
                var cIdx0 = sed.LCORENO[cIdx] - 1;
                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    if (m_TSED[i][kbi] >= 1e-09 && m_DryDensity[0][i][kbi] > 0f)
                    {
                        m_Thickness[0][i][kbi] = 0.01f * m_TSED[i][kbi] / m_DryDensity[0][i][kbi];
                    }
                    else
                    {
                        m_Thickness[0][i][kbi] = 0f;
                    }
                    m_MassLayer[i][kbi] = m_TSED[i][kbi] * 10000f;
                    // Calcualte porosity now
                    m_Porosity[0][i][kbi] = 1f - m_DryDensity[0][i][kbi] / (float)sed.ControlData.Cores[cIdx0].AvgGrainDensity;
                    m_WetDensity[0][i][kbi] = 1000f * BedWetDensity(m_DryDensity[0][i][kbi], m_Porosity[0][i][kbi]);
                    m_DryDensity[0][i][kbi] = 1000f * m_DryDensity[0][i][kbi];
                }
            }

            for (var i = 0; i < nCells; i++)
            {
                int cIdx = cellIdx == null ? i : cellIdx[i];
                m_TopLayer[0][i][0] = m_KB;

                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    if (m_Thickness[0][i][kbi] > 1E-07f)
                    {
                        m_TopLayer[0][i][0] = kbi + 1;
                        break;
                    }
                }

                for (int kbi = 0; kbi < m_KB; kbi++)
                {
                    if (m_MassLayer[i][kbi] >= 1e-09f)
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            m_Mass[nsc][i][kbi] = m_Fraction[nsc][i][kbi] * m_MassLayer[i][kbi];
                        }
                    }
                    else
                    {
                        for (int nsc = 0; nsc < m_NSCM; nsc++)
                        {
                            m_Fraction[nsc][i][kbi] = 0f;
                            m_Mass[nsc][i][kbi] = 0f;
                        }
                        // Bed porosity is constant if all bed layer properties are 0
                        m_Porosity[0][i][kbi] = (float)ctrls.BedPorosity;
                    }
                }
            }
        }

        /// <summary>
        /// Reads parId per cell through ReadCellData. For derived quantities it combines further
        /// reads: top layer and thickness from mass and dry density, class masses from fractions,
        /// and densities and porosity through helper methods. Raw quantities are returned as read.
        /// </summary>
        public float[][][] ReadCellBedOut(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            SedZLJModule sediment = m_model.SedimentModule.SedZLJ;
            float[][][] bm = null, dd = null;

            int KB = m_KB;
            int NC = 1;


            int cc = cellIdx == null ? LC : cellIdx.Length;

            float[][][] bd = null;
            ArrayResize.Resize3D<float>(ref bd, NC, cc, KB);

            bd = ReadCellData(parId, timeIdx, cellIdx);

            int cnt = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            switch (parId)
            {
                case Parameters.TopLayer:
                    float[][][] th1 = null;
                    ArrayResize.Resize3D<float>(ref th1, 1, cnt, m_KB);
                    int bdlength;
                    // Thickness per layer comes from BedThickness(mass, dry density), and the
                    // first layer above 1e-7 gives a 1-based top layer, or m_KB if there is none.
                    if (m_ver != 102)
                    {
                        bm = ReadCellData(Parameters.BedMass, timeIdx, cellIdx);
                        dd = ReadCellData(Parameters.BedDryDensity, timeIdx, cellIdx);
                        ArrayResize.Resize3D<float>(ref bd, 1, cnt, m_KB);
                        for (int i = 0; i < cnt; i++)
                        {
                            for (int kbi = 0; kbi < m_KB; kbi++)
                            {
                                th1[0][i][kbi] = BedThickness(bm[0][i][kbi], dd[0][i][kbi]);
                            }
                        }
                    }
                    else
                    {
                        // Version 102 has no layers, so class masses are summed into a single
                        // value per cell before the top-layer search.
                        bm = ReadCellData(Parameters.BedMass, timeIdx, cellIdx);
                        ArrayResize.Resize3D<float>(ref bd, m_NSCM, cnt, 1);
                        for (int i = 0; i < cnt; i++)
                        {
                            for (int nsc = 0; nsc < m_NSCM; nsc++)
                            {
                                th1[0][i][0] += bm[nsc][i][0];
                            }
                        }
                    }
                        
                    bdlength = (m_ver == 102) ? 1 : m_KB;
                    for (var i = 0; i < cnt; i++)
                    {
                        bd[0][i][0] = bdlength;
                        for (var kb = 0; kb < bdlength; kb++)
                        {
                            if (th1[0][i][kb] > 1e-07f)
                            {
                                bd[0][i][0] = kb + 1;
                                break;
                            }
                        }
                    }
                    return bd;

                case Parameters.TauTotal:
                case Parameters.BottomTauWaveCurrent:
                    //Just used for modification of TimeVariable, no change with hotstart.
                    return bd;

                case Parameters.SedRescaleLayer:
                    //Just used for modification of TimeVariable, no change with hotstart.
                    return bd;

                case Parameters.SedToTotal:
                    return bd;

                case Parameters.SedBotConZ:
                    //Used in QA only, not reloaded for restarts.
                    return bd;

                case Parameters.SedBedLoadX:
                case Parameters.SedBedLoadY:
                    return bd;

                case Parameters.BedMass:
                    if (Version == 102)
                        return bd;
                    float[][][] mass = null;
                    ArrayResize.Resize3D<float>(ref mass, m_NSCM, cnt, m_KB);
                    float[][][] fractions = ReadCellData(Parameters.SedZFrac, timeIdx, cellIdx);
                    for (int i = 0; i < cnt; i++)
                    {
                        for (int kbi = 0; kbi < m_KB; kbi++)
                        {
                            // The layer value is scaled by 10000 into a layer mass, then split by
                            // fractions. For example, value 2 gives 20000, and fraction 0.25 gives
                            // 5000.
                            bd[0][i][kbi] = 10000 * bd[0][i][kbi];
                            for (int nsc = 0; nsc < m_NSCM; nsc++)
                            {
                                if (fractions != null)
                                {
                                    mass[nsc][i][kbi] = (bd[0][i][kbi] > 1e-09) ? (fractions[nsc][i][kbi] * bd[0][i][kbi]) : 0;
                                }
                                else
                                {
                                    mass[nsc][i][kbi] = 10000 * bd[nsc][i][kbi];
                                }
                            }
                        }
                    }
                    return mass;

                case Parameters.BedThickness:
                    if (m_ver != 102)
                    {
                        bm = ReadCellData(Parameters.BedMass, timeIdx, cellIdx);
                        dd = ReadCellData(Parameters.BedDryDensity, timeIdx, cellIdx);
                        // Thickness is built from the mass and dry-density reads. Otherwise the
                        // raw read of parId is returned.
                        if ((bm != null) || (dd != null))
                        {
                            ArrayResize.Resize3D<float>(ref bd, 1, cnt, m_KB);
                            for (int icell = 0; icell < cnt; icell++)
                            {
                                for (int kbi = 0; kbi < m_KB; kbi++)
                                {
                                    bd[0][icell][kbi] = BedThickness(bm[0][icell][kbi], dd[0][icell][kbi]);
                                }
                            }
                        }
                        else
                        {
                            bd = ReadCellData(parId, timeIdx, cellIdx);
                        }
                    }
                    else
                    {
                        bd = ReadCellData(parId, timeIdx, cellIdx);
                    }

                    return bd;

                case Parameters.BedWetDensity:
                    // Densities and porosity are computed per cell by the helper methods below.
                    return GedWetDensityCell(timeIdx, cellIdx);

                case Parameters.BedDryDensity:
                    return GetDryDensityCell(timeIdx, cellIdx);

                case Parameters.BedPorosity:
                    return GetPorosityCell(timeIdx, cellIdx);

                case Parameters.ToxicBotCon:
                    return bd;

                case Parameters.SedConLayer:
                    return bd;
            }

            return bd;

        }
        /// <summary>
        /// Scales each cell's dry density by 1000 per layer. Version 102 returns null.
        /// </summary>
        private float[][][] GetDryDensityCell(int timeIdx, int[] cellIdx = null)
        {
            float[][][] ret_val = null;
            if (m_ver != 102)
            {
                var cc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                float[][][] bptemp = ReadCellData(Parameters.BedDryDensity, timeIdx, cellIdx);

                ArrayResize.Resize3D<float>(ref ret_val, 1, cc, m_KB);
                for (int icell = 0; icell < cc; icell++)
                {
                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        ret_val[0][icell][kbi] = 1000 * bptemp[0][icell][kbi];
                    }
                }
            }
            return ret_val;
        }
        /// <summary>
        /// Porosity is 1 - dry density / grain density, with grain density from the cell's core
        /// when INCORE &gt; 0 and 2.65 otherwise. Layers whose 10000 * mass is below 1e-9 use the
        /// control BedPorosity. Version 102 returns null.
        /// </summary>
        private float[][][] GetPorosityCell(int timeIdx, int[] cellIdx = null)
        {
            float[][][] ret_val = null;
            float avgGrainDens;
            SedZLJModule sediment = m_model.SedimentModule.SedZLJ;

            if (m_ver != 102)
            {
                var cc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                float[][][] mass2 = ReadCellData(Parameters.BedMass, timeIdx, cellIdx);
                float[][][] th2 = ReadCellData(Parameters.BedDryDensity, timeIdx, cellIdx);
                ArrayResize.Resize3D<float>(ref ret_val, 1, cc, m_KB);
                for (int icell = 0; icell < cc; icell++)
                {
                    int ic = cellIdx == null ? icell : cellIdx[icell];
                    int lc = m_model.SedimentModule.SedZLJ.LCORENO[ic] - 1;
                    if (sediment.INCORE > 0)
                    {
                        avgGrainDens = (float)sediment.ControlData.Cores[lc].AvgGrainDensity;
                    }
                    else
                    {
                        avgGrainDens = 2.65f;
                    }

                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        ret_val[0][icell][kbi] = 1 - th2[0][icell][kbi] / avgGrainDens;
                        if (10000 * mass2[0][icell][kbi] < 1e-09)
                        {
                            ret_val[0][icell][kbi] = (float)m_model.SedimentModule.ControlData.BedPorosity;
                        }
                    }
                }
            }
            return ret_val;
        }
        /// <summary>
        /// Version 102 returns null. Version 100 uses the SSG and WaterDensity fields; other
        /// versions use each cell's core grain and water densities, or 2.65 and 1 without cores.
        /// </summary>
        private float[][][] GedWetDensityCell(int timeIdx, int[] cellIdx)
        {
            var cc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            SedZLJModule sediment = m_model.SedimentModule.SedZLJ;
            float[][][] ret_val = null;
            float waterDensity, avgGrainDens;

            float[][][] bp = null;
            if (m_ver != 102)
            {
                 bp = ReadCellData(Parameters.BedDryDensity, timeIdx, cellIdx);
            }

            if (m_ver == 102)
            {
                return null;
            }
            else if (m_ver == 100)
            {
                float[][][] th = null;
                if (m_ver != 102)
                {
                    th = ReadCellData(Parameters.BedMass, timeIdx, cellIdx);
                }
                if ((th != null) || (bp != null))
                {
                    ArrayResize.Resize3D<float>(ref ret_val, 1, cc, 1);
                    for (int icell = 0; icell < cc; icell++)
                    {
                        // The version 100 path fills only layer 0 of each cell.
                        for (int kbi = 0; kbi < 1; kbi++)
                        {
                            float dif = bp[kbi][icell][0];
                            ret_val[kbi][icell][0] = 1000 * BedWetDensity(dif, BedPorosity(dif, SSG), WaterDensity);
                        }
                    }
                }
            }
            else
            {
                ArrayResize.Resize3D<float>(ref ret_val, 1, cc, m_KB);
                float term = 0;
                for (int icell = 0; icell < cc; icell++)
                {
                    int ic = cellIdx == null ? icell : cellIdx[icell];
                    int lc = sediment.LCORENO[ic] - 1;
                    if (sediment.INCORE > 0)
                    {
                        waterDensity = (float)sediment.ControlData.Cores[lc].WaterDens;
                        avgGrainDens = (float)sediment.ControlData.Cores[lc].AvgGrainDensity;
                    }
                    else
                    {
                        avgGrainDens = 2.65f;
                        waterDensity = 1;
                    }

                    for (int kbi = 0; kbi < m_KB; kbi++)
                    {
                        // For example, dry 1.325, grain 2.65 and water 1 give porosity 0.5 and wet
                        // density 1.825, stored as 1825.
                        term = 1 - (bp[0][icell][kbi] / avgGrainDens);
                        ret_val[0][icell][kbi] = 1000 * BedWetDensity(bp[0][icell][kbi], term, waterDensity);
                    }
                }
            }

            return ret_val;
        }
        /// <summary>
        /// Returns 0.01 * mass / dry density, or 0 when mass is under 1e-9 or dry density is not
        /// positive. For example, mass 2 and density 1.6 give 0.0125.
        /// </summary>
        public static float BedThickness(float sedMass, float dryDensity)
        {
            float bedThickness = 0;
            if (sedMass >= 1e-09f && dryDensity > 0f)
            {
                bedThickness = 0.01f * sedMass / dryDensity;
            }
            return bedThickness;
        }

        /// <summary>
        /// Returns 1 - dryDensity / ssg with no clamping. For example, 1.325 gives 0.5, and dry
        /// densities above ssg give negative values.
        /// </summary>
        public static float BedPorosity(float dryDensity, float ssg = 2.65f)
        {
            float porosity = 1 - (dryDensity / ssg);
            return porosity;
        }

        /// <summary>
        /// Returns dryDensity + porosity * waterDensity. For example, 1.325 + 0.5 * 1 gives 1.825.
        /// </summary>
        public static float BedWetDensity(float dryDensity, float porosity, float waterDensity=1f)
        {
            float wetDensity = dryDensity + porosity * waterDensity;
            return wetDensity;
        }

        /// <summary>
        /// Returns 0.0001 * mass / thickness, or NaN rather than 0 when mass is under 1e-9 or
        /// thickness is not positive. For example, mass 2 and thickness 0.5 give 0.0004.
        /// </summary>
        public static float BedDryDensity(float sedMass, float sedThickness)
        {
            float sediDensity = float.NaN;
            if (sedMass >= 1e-09f && sedThickness > 0f)
            {
                sediDensity = 0.0001f * sedMass / sedThickness;
            }
            return sediDensity;
        }

        /// <summary>
        /// When bed output is written less often than every step and the run continues from a
        /// restart without overwriting bathymetry, the time column is re-read and a match is
        /// reported. Otherwise times are matched with a stride equal to that frequency.
        /// </summary>
        public override bool GetTimesMatch(double[] wsTimes)
        {
            EVRALIX.Data.InputDataModels.RunControl.Restart_Options restartOptions = m_model.JsonInputData.RunControl.RestartOptions;
            if (m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency > 1)
                if (restartOptions.Read && !restartOptions.BathyOverwrite && restartOptions.Continuation)
                {//try to match with the original water surface
                    Utilities.isEscape = false;
                    ReadTimeColumn(m_Times, m_TimeIsDouble, false);
                    return true;
                }

            // The stride is the sediment-bed output frequency, so every frequency-th water-surface
            // time is compared.
            return GetTimesMatchStrided(wsTimes, m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency);
        }

    }
}
