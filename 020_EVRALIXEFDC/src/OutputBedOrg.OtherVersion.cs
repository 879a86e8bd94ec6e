/*
 * Reads the binary sediment-bed layer output: for each saved snapshot, each cell's top-layer index
 * plus per-layer thickness, wet density, porosity, per-class dry mass and toxic concentration.
 * Open finds the file and lets the base class open it, then runs the header scanner for the file's
 * version. The scanner registers each parameter's byte layout through AddParam and sets the block,
 * field and time-prefix sizes. Open also sizes the cached member arrays once. ReadData loads a
 * whole snapshot into those arrays through one of three field readers and derives class fractions
 * from mass, while ReadCellData seeks individual cells on disk. The aggregation methods reduce
 * layered arrays to one value per cell through VerticalAggregation, using the cached top-layer and
 * thickness arrays.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

//
// A copy EEBED_LAY_L.OUT
// designed for reading files produced by EFDC+ prior to v8.4
// still support files from legacy efdc2008 to v1.8
//
namespace EVRALIX.EFDC
{
    using static ArrayResize;
    using static Solver.Constants;

    /// <summary>
    /// Holds the arrays of the last whole-field snapshot read, so several parameters of one time
    /// step can be returned without rereading the file.
    /// </summary>
    public class OutputBedOrg : Output
    {
        #region member variables

        /// <summary>
        /// Indexed by cell and filled first from every snapshot; the fraction loops use it as the
        /// count of layers, from index 0 upward, that receive a computed fraction.
        /// </summary>
        protected int[]     m_TopLayer;
        /// <summary>
        /// These per-layer arrays are indexed [cell][layer], sized LC by KB in Open and overwritten
        /// in place by each whole-field read.
        /// </summary>
        protected float[][] m_Thickness;
        protected float[][] m_WetDensity;
        protected float[][] m_VoidRatio;
        protected float[][] m_Porosity;

        // (class, lyr, cell)
        protected float[][][] m_Fraction;    // fraction of each sediment class by mass
        /// <summary>
        /// Indexed [class][cell][layer] with cohesive classes at 0..NSED-1 and noncohesive classes
        /// at NSED onward; the Take and Skip calls in ReadData depend on this order.
        /// </summary>
        protected float[][][] m_Mass;        // dry mass of sediment/toxic
        /// <summary>
        /// Replaced after each field read by SediBed.GetAllClassesMass and used as the divisor that
        /// turns class mass into class fraction.
        /// </summary>
        protected float[][]   m_MassLayer;   // dry mass of sediment/toxic (in a layer)
        /// <summary>
        /// Indexed [toxic][cell][layer]; the version 8400 reader swaps in a new array on each read
        /// rather than overwriting this one.
        /// </summary>
        protected float[][][] m_BedToxic;    // toxic concentration in the sediment bed

        #endregion

        #region Constructor and Destractor

        /// <summary>
        /// The constructor records the highest format version this reader handles, then keeps the
        /// model if one was given.
        /// </summary>
        public OutputBedOrg(Model model, string fileName = "")
                    : base(model, fileName)
        {
            // Set before the null check, so it holds even when no model is supplied.
            m_verMax = 8400;
            if (model == null) return;
            m_model = model;
        }
        #endregion
        #region Method
        /// <summary>
        /// Tries the given name, then the remembered m_FileName, then BED_LAY.OUT under the model's
        /// "#output" folder, and returns without opening anything if none exists.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!File.Exists(fileName)) fileName = m_FileName;
            if (!File.Exists(fileName)) fileName = Path.Combine(m_model.WorkPath, "#output\\BED_LAY.OUT");
            if (!File.Exists(fileName)) return;

            // The checks below read m_IsOpened and m_ver after this call.
            base.Open(fileName);

            // Scanning runs only on an opened file, only when asked, and only once; a later scan
            // request keeps the first layout and arrays.
            if (!m_IsOpened || !isScan || (isScan && m_IsScanned))
                return;

            // Cleared so the AddParam calls of a new scan do not add to a previous item table.
            m_items.Clear();

            // Only version 8400 exactly uses the block layout; every other version goes to the
            // legacy scanner, which itself rejects versions under 100.
            if (m_ver == 8400)
                m_IsScanned = ScanData_v8400();
            else
                m_IsScanned = ScanData_v8300();

            // Remembered so a later Open with a missing name falls back to this file.
            m_FileName = fileName;

            // A failed scan is only reported; the arrays below are still allocated from whatever
            // dimensions were read.
            if (!m_IsScanned) Console.WriteLine(ErrorMessage);

            // keep array storage to save time
            m_TopLayer = m_TopLayer ?? new int[m_LC];
            // The ?? keeps arrays from an earlier scan, so storage is allocated once from the
            // m_LC, m_KB and class counts just read.
            m_Thickness = m_Thickness ?? New<float>(m_LC, m_KB);
            m_WetDensity = m_WetDensity ?? New<float>(m_LC, m_KB);
            m_Porosity = m_Porosity ?? New<float>(m_LC, m_KB);

            // Class arrays hold NSED + NSND entries, for example 2 cohesive and 3 noncohesive
            // classes give 5 arrays, each LC by KB.
            m_Mass = m_Mass ?? New<float>(m_NSED + m_NSND, m_LC, m_KB);
            m_Fraction = m_Fraction ?? New<float>(m_NSED + m_NSND, m_LC, m_KB);
            m_BedToxic = m_BedToxic ?? New<float>(m_NTOX, m_LC, m_KB);
            m_MassLayer = m_MassLayer ?? New<float>(m_LC, m_KB);
            m_VoidRatio = m_VoidRatio ?? New<float>(m_LC, m_KB);
        }

        /// <summary>
        /// Reads the block-style header, in which each parameter occupies one contiguous run over
        /// all cells and layers instead of being interleaved per layer.
        /// </summary>
        private bool ScanData_v8400()
        {
            // Unlike the legacy layout, the block size comes from the file rather than being
            // computed from the parameter counts.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            // Seven transport flags follow the dimensions and are stored without being checked
            // against the model here.
            for (int i = 0; i < 7; i++)
            {
                m_IsTran[i] = m_Reader.ReadInt32();
            }
            m_NSED = m_Reader.ReadInt32();
            m_NSND = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();

            // Read NSED+NSND floats
            int nSedDia = m_NSED + m_NSND;
            m_SedDia = new float[nSedDia];
            int nSize = nSedDia * 4;
            // All diameters are read as raw bytes and copied into the float array in one step; 5
            // classes take 20 bytes.
            byte[] data = m_Reader.ReadBytes(nSize);
            System.Buffer.BlockCopy(data, 0, m_SedDia, 0, nSize);
            for (int i = 0; i < nSedDia; i++)
            {
                // Each diameter is scaled by 1e6, so a stored 0.0002 becomes 200.
                m_SedDia[i] = m_SedDia[i] * 1e+06f;
            }

            // The time is a double at the start of each block, so the field begins 8 bytes in.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            // vert_seg = EEBED_LAY.BLD (vertical segmentation of the bed -- referred to as zones -- 1=lyer/frac,2=mass). See below
            // vtop(LC) - index of the topmost layer for each horizontal cell (column) of the bed

            // read parameters
            int offset = 0;

            // AddParam returns the offset just past the parameter it registers, so the calls must
            // run in the same order as the blocks appear in the file and in
            // ReadField_v8_4_0_BedOrg; the stride 1 and index 0 arguments reflect that values are
            // not interleaved.
            offset = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), LC, offset);

            // vert_seg=1
            offset = AddParam(Parameters.Bed_Thick, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, offset);
            offset = AddParam(Parameters.Bed_WetDensity, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, offset);
            offset = AddParam(Parameters.Bed_Porosity, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, offset);

            // vert_seg = 2
            if (HasCohesive)
            {
                // Mass blocks exist only for the sediment types that are active, and the field
                // reader tests the same flags, so both must agree on which blocks are present.
                offset = AddParam(Parameters.Bed_MassSed, m_NSED, m_KB, 1, 0, typeof(float), m_NSED * m_KB * m_LC, offset);
            }

            if (HasNoncohesive)
            {
                offset = AddParam(Parameters.Bed_MassSnd, m_NSND, m_KB, 1, 0, typeof(float), m_NSND * m_KB * m_LC, offset);
            }

            if (HasToxics)
            {
                offset = AddParam(Parameters.Bed_Toxics, m_NTOX, m_KB, 1, 0, typeof(float), m_NTOX * m_KB * m_LC, offset);
            }

            // The field is everything in a block after the time prefix.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Reads the legacy header, whose per-cell records interleave all values of a layer, checks
        /// it against the model and computes the sizes that version 8400 files store directly.
        /// </summary>
        private bool ScanData_v8300()
        {

            // Versions under 100 are rejected: the file is closed and false is returned, so Open
            // prints this message.
            if (m_ver < 100)
            {
                ErrorMessage = "Can't use pointers with old ASCII formatted files!  Aborting";
                Close();
                return false;
            }

            // From version 108 the header starts with its own size followed by KC, KB and LC.
            if (m_ver >= 108)
            {
                m_HeaderSize = m_Reader.ReadInt32();
                m_KC = m_Reader.ReadInt32();
                // The KC check is skipped when no model is attached.
                if (m_model != null && m_KC != m_model.Grid.KC)
                {
                    ErrorMessage = "Warning: Invalid EE_BED file: KC does not match!";
                    Close();
                    return false;
                }

                m_KB = m_Reader.ReadInt32();
                m_LC = m_Reader.ReadInt32();

            }
            else
            {
                // Older headers are sized from the model: with NSXD = 3 this gives (13 + 3) * 4 =
                // 64 bytes.
                m_HeaderSize = (13 + m_model.NSXD) * 4;
            }

            // A zero LC means the header did not supply it, so the model grid's count is used.
            if (m_LC == 0) m_LC = m_model.Grid.LC;

            for (int i = 0; i < 7; i++)
            {
                m_IsTran[i] = m_Reader.ReadInt32();
                // Only the seventh flag is compared, against ISTRAN one index higher in the model,
                // and the test is skipped for version 108 and when no model is attached.
                if (m_model != null && m_ver != 108 && i == 6 && m_model.ISTRAN[i + 1] != m_IsTran[i])
                {
                    ErrorMessage = "Warning: Invalid EE_BED file!  Parameter " + i + " activated do not match!";
                    Close();
                    return false;
                }
            }

            m_NSED = m_Reader.ReadInt32();
            m_NSND = m_Reader.ReadInt32();
            var nSedDia = m_NSED + m_NSND;

            // Before version 108, KB and KC follow the class counts instead of leading the header.
            if (m_ver < 108)
            {
                m_KB = m_Reader.ReadInt32();
                m_KC = m_Reader.ReadInt32();
            }
            m_NTOX = m_Reader.ReadInt32();
            // The toxic count is checked against the model only when the file reports toxics.
            if (m_NTOX > 0 & m_NTOX != m_model.NTOX)
            {
                ErrorMessage = "Warning: Invalid EE_BED file: NTOX does not match!";
                Close();
                return false;
            }

            m_SedDia = new float[nSedDia];
            // Diameters are read one float at a time and scaled by 1e6, as in the version 8400
            // scanner.
            for (int i = 0; i < nSedDia; i++)
            {
                m_SedDia[i] = m_Reader.ReadSingle();
                m_SedDia[i] = 1e+06f * m_SedDia[i];
            }

            // read parameters
            int offset = 0;
            // k tracks the position of the next value inside one layer record.
            int k = 0;

            // Only versions above 105 get a time prefix size and a Bed_Top item; for 105 and below
            // the time settings keep the values they already had.
            if (m_ver > 105)
            {
                // The prefix is 4 bytes from version 109 and 8 before it; from version 7300 the
                // time becomes a double and 4 more bytes are added, so version 7300 uses 8 bytes.
                if (m_ver >= 109)
                    m_FieldOffset = 4;
                else
                    m_FieldOffset = 8;

                m_TimeIsDouble = false;
                if (m_ver >= 7300)
                {
                    m_FieldOffset += 4;
                    m_TimeIsDouble = true;
                }
                offset = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), m_LC, offset);
            }

            // vert_seg=1
            int n = 3;
            // n counts floats per layer record: 3 for thickness, wet density and porosity, plus
            // one per class (two in version 106, mass and fraction), plus one per toxic. With NSED
            // = 2, NSND = 1 and NTOX = 1 that is 7, or 10 in version 106.
            if (m_ver == 106)
            {
                if (HasCohesive) n += (2 * NSED);
                if (HasNoncohesive) n += (2 * NSND);
            }
            else
            {
                if (HasCohesive) n += (m_NSED);
                if (HasNoncohesive) n += (m_NSND);
            }
            if (HasToxics) n += (m_NTOX);

            // The three bulk properties take record positions 0, 1 and 2.
            offset = AddParam(Parameters.Bed_Thick, 1, KB, n, k++, typeof(float), 1, offset);
            offset = AddParam(Parameters.Bed_WetDensity, 1, KB, n, k++, typeof(float), 1, offset);
            offset = AddParam(Parameters.Bed_Porosity, 1, KB, n, k++, typeof(float), 1, offset);

            // vert_seg = 2
            if (HasCohesive)
            {
                // Class values take NSED consecutive record positions, so k moves past all of them
                // before the next item.
                offset = AddParam(Parameters.Bed_MassSed, NSED, KB, n, k, typeof(float), NSED, offset);
                k += NSED;

                if (m_ver == 106)
                {
                    offset = AddParam(Parameters.Bed_FracSed, NSED, KB, n, k, typeof(float), NSED, offset);
                    k += NSED;
                }
            }

            if (HasNoncohesive)
            {
                offset = AddParam(Parameters.Bed_MassSnd, NSND, KB, n, k, typeof(float), NSND, offset);
                k += NSND;
            }

            if (m_ver == 106 && HasNoncohesive)
            {
                offset = AddParam(Parameters.Bed_FracSnd, NSND, KB, n, k, typeof(float), NSND, offset);
                k += NSND;
            }

            if (HasToxics)
            {
                offset = AddParam(Parameters.Bed_Toxics, NTOX, KB, n, k, typeof(float), NTOX, offset);
                k += NTOX;
            }

            // With n = 7, KB = 3 and LC = 100 a layer is 28 bytes, a cell 84 bytes, the field 100
            // * 84 + 400 bytes for the top-layer integers, and the block 8808 bytes with an 8-byte
            // prefix.
            m_LayerSize = n * 4;
            m_CellSize = m_LayerSize * KB;
            m_FieldSize = m_LC * m_CellSize + m_LC * 4;
            m_BlockSize = m_FieldOffset + m_FieldSize;

            return true;
        }

        /// <summary>
        /// Returns null for time indexes past the last snapshot, and with a cell list delegates to
        /// ReadCellData, which reads from disk and leaves the cached arrays alone.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx >= SnapShots) return null;
            if (cellIdx != null) return ReadCellData(parId, timeIdx, cellIdx);
            
            // The snapshot is reread only when there is no buffer or the cached time index
            // differs, so repeated calls for one time step reuse the member arrays.
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                // Version 108 files from an AQ model use the reordered-layer reader, other
                // versions below 8400 the interleaved reader, and the rest the block reader.
                if (m_ver == 108 && m_model.isAQModel)
                    ReadField_v0108_BedOrg_AQ(parId, timeIdx, cellIdx);
                else if (m_ver < 8400)
                    ReadField_v8_3_0_BedOrg(parId, timeIdx, cellIdx);
                else
                    ReadField_v8_4_0_BedOrg(parId, timeIdx, cellIdx);
            }

            // The cases below wrap or return the member arrays themselves, so a caller that
            // modifies the result also changes the cache until the next read.
            float[][][] vad = null;
            switch (parId)
            {
                case Parameters.Bed_Top:
                    // The integer top-layer indexes are returned as floats in a [1][cell][1]
                    // array.
                    Resize3D(ref vad, 1, LC, 1);
                    for (int i = 0; i < LC; i++)
                    {
                        vad[0][i][0] = m_TopLayer[i];
                    }
                    return vad;

                case Parameters.Bed_Thick:
                    return new float[1][][] { m_Thickness };

                case Parameters.Bed_WetDensity:
                    return new float[1][][] { m_WetDensity };

                case Parameters.Bed_Porosity:
                    return new float[1][][] { m_Porosity };

                case Parameters.Bed_Mass:
                    return m_Mass;

                case Parameters.Bed_MassSed:
                    // Take and Skip split the class arrays at NSED into cohesive and noncohesive
                    // groups, sharing the inner arrays.
                    return m_Mass.Take(NSED).ToArray();

                case Parameters.Bed_MassSnd:
                    return m_Mass.Skip(NSED).ToArray();

                case Parameters.Bed_Frac:
                    // Whole-bed fractions are recomputed from the cached mass rather than returned
                    // from m_Fraction.
                    return GetBedFrac(timeIdx, cellIdx);

                case Parameters.Bed_FracSed:
                    return m_Fraction.Take(NSED).ToArray();

                case Parameters.Bed_FracSnd:
                    return m_Fraction.Skip(NSED).ToArray();

                case Parameters.Bed_Toxics:
                    return m_BedToxic;
            }
            // Parameters not listed here yield null.
            return null;
        }

        /// <summary>
        /// Walks the snapshot buffer with one running position through the blocks in the order
        /// ScanData_v8400 registered them, each block covering every cell with the layer index
        /// changing fastest, then derives fractions.
        /// </summary>
        public void ReadField_v8_4_0_BedOrg(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int pos;
            // ReadBuffer fills m_Buffer with the field bytes of this time step, which the loops
            // below decode from position 0.
            ReadBuffer(timeIdx);

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            pos = 0;
            for (int i = 0; i < LC; i++)
            {
                // Top-layer indexes are 4-byte integers, one per cell.
                m_TopLayer[i] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            for (int i = 0; i < LC; i++)
            {
                for (int k = 0; k < KB; k++)
                {
                    m_Thickness[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            for (int i = 0; i < LC; i++)
            {
                for (int k = 0; k < KB; k++)
                {
                    m_WetDensity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            for (int i = 0; i < LC; i++)
            {
                for (int k = 0; k < KB; k++)
                {
                    m_Porosity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            // Skipping a block here must match its absence in the file, or every later value would
            // be read from the wrong position.
            if (HasCohesive)
            {
                for (int n = 0; n < NSED; n++)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int k = 0; k < KB; k++)
                        {
                            m_Mass[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            if (HasNoncohesive)
            {
                for (int n = 0; n < NSND; n++)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int k = 0; k < KB; k++)
                        {
                            m_Mass[n + NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            if (HasToxics)
            {
                // Toxics go into a new array that then replaces the member, so arrays returned
                // earlier keep the previous snapshot's values.
                float[][][] BedToxic = New<float>(NTOX, LC, KB);
                for (int i = 0; i < NTOX; i++)
                {
                    for (int j = 0; j < LC; j++)
                    {
                        for (int k = 0; k < KB; k++)
                        {
                            BedToxic[i][j][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
                m_BedToxic = BedToxic;
            }

            // Per-layer totals over all classes, used below as the fraction divisor.
            m_MassLayer = SediBed.GetAllClassesMass(m_Mass, cellIdx);

            for (int j = 0; j < LC; j++)
            {
                int lyr_Top = m_TopLayer[j];
                // Only layers below the top-layer index get new fractions; with a top index of 2,
                // layers 0 and 1 are updated and higher layers keep their previous values.
                for (int k = 0; k < lyr_Top; k++)
                {
                    for (int i = 0; i < NSED + NSND; i++)
                    {
                        // A total at or below EPSILON6 gives 0 instead of dividing; masses 3 and 1
                        // in a layer give fractions 0.75 and 0.25.
                        m_Fraction[i][j][k] = (m_MassLayer[j][k] <= Solver.Constants.EPSILON6) ? 0
                                            : m_Mass[i][j][k] / m_MassLayer[j][k];
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Decodes the interleaved layout: the top-layer integers, then for each cell and layer the
        /// record thickness, wet density, porosity, class masses and toxics, matching the n values
        /// counted by ScanData_v8300.
        /// </summary>
        public void ReadField_v8_3_0_BedOrg(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int pos;
            int k;
            ReadBuffer(timeIdx);

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            pos = 0;
            for (int i = 0; i < LC; i++)
            {
                m_TopLayer[i] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            for (int i = 0; i < LC; i++)
            {
                for (k = 0; k < KB; k++)
                {
                    m_Thickness[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_WetDensity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_Porosity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    // In version 106 each class value is followed by its stored fraction, so the
                    // position advances twice per class.
                    if (HasCohesive)
                    {
                        for (int n = 0; n < NSED; n++)
                        {
                            m_Mass[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;

                            // Version 106 stores each class fraction right after its mass; other
                            // versions derive it after all masses are read.
                            if (m_ver == 106)
                            {
                                m_Fraction[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                                pos += 4;
                            }
                        }
                    }

                    if (HasNoncohesive)
                    {
                        for (int n = 0; n < NSND; n++)
                        {
                            m_Mass[n + NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;

                            if (m_ver == 106)
                            {
                                m_Fraction[n + NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                                pos += 4;
                            }
                        }
                    }

                    if (HasToxics)
                    {
                        for (int n = 0; n < NTOX; n++)
                        {
                            m_BedToxic[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            m_MassLayer = SediBed.GetAllClassesMass(m_Mass, cellIdx);
            // Version 106 already stored fractions, so only other versions compute them from mass,
            // using the same top-layer limit and EPSILON6 rule as the block reader.
            if (m_ver != 106)
            {
                for (int i = 0; i < LC; i++)
                {
                    int nTop = m_TopLayer[i];
                    for (k = 0; k < nTop; k++)
                    {
                        for (int n = 0; n < NSED + NSND; n++)
                        {
                            m_Fraction[n][i][k] = (m_MassLayer[i][k] <= Solver.Constants.EPSILON6) ? 0f
                                                : m_Mass[n][i][k] / m_MassLayer[i][k];
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Same record layout as the interleaved reader, except each cell stores layers 0 and 1
        /// first and then the rest from the top down; with KB = 5 the records fill layers 0, 1, 4,
        /// 3, 2 in that order.
        /// </summary>
        public void ReadField_v0108_BedOrg_AQ(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int pos;
            int k;

            ReadBuffer(timeIdx);
            // With no bytes for this time step the method returns early and the arrays keep the
            // previous snapshot.
            if (m_Buffer == null || m_Buffer.Length < 1) return;

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            pos = 0;
            for (int i = 0; i < LC; i++)
            {
                m_TopLayer[i] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            for (int i = 0; i < LC; i++)
            {
                // The first two records of a cell always go to layers 0 and 1.
                for (k = 0; k < 2; k++)
                {
                    m_Thickness[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_WetDensity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_Porosity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    if (HasCohesive)
                    {
                        for (int n = 0; n < NSED; n++)
                        {
                            m_Mass[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasNoncohesive)
                    {
                        for (int n = 0; n < NSND; n++)
                        {
                            m_Mass[n + NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasToxics)
                    {
                        for (int n = 0; n < NTOX; n++)
                        {
                            m_BedToxic[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }

                // The remaining records fill layers from KB - 1 down to 2.
                k = KB - 1;
                for (; k > 1; k--)
                {
                    m_Thickness[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_WetDensity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    m_Porosity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;

                    if (HasCohesive)
                    {
                        for (int n = 0; n < NSED; n++)
                        {
                            m_Mass[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasNoncohesive)
                    {
                        for (int n = 0; n < NSND; n++)
                        {
                            m_Mass[n + NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasToxics)
                    {
                        for (int n = 0; n < NTOX; n++)
                        {
                            m_BedToxic[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            // This variant passes KB explicitly to the per-layer total calculation.
            m_MassLayer = SediBed.GetAllClassesMass(m_Mass, cellIdx, KB);

            for (int i = 0; i < LC; i++)
            {
                int nTop = m_TopLayer[i];
                for (k = 0; k < nTop; k++)
                {
                    for (int n = 0; n < NSED + NSND; n++)
                    {
                        m_Fraction[n][i][k] = (m_MassLayer[i][k] <= Solver.Constants.EPSILON6) ? 0f
                                            : m_Mass[n][i][k] / m_MassLayer[i][k];
                    }
                }
            }

            // Cells whose BedMap entry is not positive are set to NaN in every layer, class and
            // toxic, so they stay apart from cells holding real zeros.
            for (int i = 0; i < LC; i++)
            {
                for (k = 0; k < KB; k++)
                {
                    m_Thickness[i][k] = (SediBed.BedMap[i] > 0) ? m_Thickness[i][k] : float.NaN;
                    m_WetDensity[i][k] = (SediBed.BedMap[i] > 0) ? m_WetDensity[i][k] : float.NaN;
                    m_Porosity[i][k] = (SediBed.BedMap[i] > 0) ? m_Porosity[i][k] : float.NaN;

                    for (int n = 0; n < NSED + NSND; n++)
                    {
                        m_Mass[n][i][k] = (SediBed.BedMap[i] > 0) ? m_Mass[n][i][k] : float.NaN;
                        m_Fraction[n][i][k] = (SediBed.BedMap[i] > 0) ? m_Fraction[n][i][k] : float.NaN;
                    }

                    for (int n = 0; n < NTOX; n++)
                    {
                        m_BedToxic[n][i][k] = (SediBed.BedMap[i] > 0) ? m_BedToxic[n][i][k] : float.NaN;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Reads one parameter for chosen cells straight from the file, seeking to each value
        /// instead of loading the whole field.
        /// </summary>
        public float[][][] ReadData_v08_3_BedOrg_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] vad = null;

            if (!m_items.ContainsKey(parId)) return null;

            OutputItem item = m_items[parId];

            int nLay = item.Layers;
            int nCls = item.Classes;
            // A negative class count means a single-valued parameter.
            if (nCls < 0) nCls = 1;

            int n = (cellIdx == null) ? LC : cellIdx.Length;
            Resize3D(ref vad, nCls, n, nLay);

            // Start of this time step's field: header, then one block per earlier snapshot, then
            // the time prefix.
            long pos = HeaderSize + timeIdx * BlockSize + FieldOffset;
            bool isOpened = m_IsOpened;
            // The file is opened here if needed and closed at the end, leaving its open state as
            // the caller had it.
            if (!isOpened) Open(false);

            byte[] bufData;
            int k;

            if (parId == Parameters.Bed_Top)
            {
                for (int i = 0; i < n; i++)
                {
                    int col = (cellIdx == null) ? i : cellIdx[i];
                    // Grid cells are looked up one-based; cells that do not exist are skipped and
                    // keep zeros in the result.
                    var cell = m_model.Grid.Cell(col + 1);
                    if (cell != null)
                    {
                        // Top-layer integers sit one per cell, 4 bytes apart.
                        m_Stream.Position = pos + col * 4 + item.Offset;
                        bufData = m_Reader.ReadBytes(nCls * nLay * 4);
                        k = 0;
                        for (int l = 0; l < nLay; l++)
                        {
                            for (int c = 0; c < nCls; c++)
                            {
                                vad[c][i][l] = BitConverter.ToInt32(bufData, k);
                                k += 4;
                            }
                        }
                    }
                }
            }
            else  // layered or class and layered
            {
                for (int i = 0; i < n; i++)
                {
                    int col = (cellIdx == null) ? i : cellIdx[i];
                    var cell = m_model.Grid.Cell(col + 1);
                    if (cell != null)
                    {
                        for (int l = 0; l < nLay; l++)
                        {
                            // Each layer of a cell is m_CellSize / nLay bytes after the previous
                            // one; with an 84-byte cell and 3 layers, layer 2 starts 56 bytes into
                            // the cell.
                            m_Stream.Position = pos + col * m_CellSize + item.Offset + l * m_CellSize / nLay;
                            bufData = m_Reader.ReadBytes(nCls * 4);
                            // A read past the end of the file returns no bytes, and that layer
                            // stays zero.
                            if (bufData.Length == 0) continue;

                            k = 0;
                            for (int c = 0; c < nCls; c++)
                            {
                                vad[c][i][l] = BitConverter.ToSingle(bufData, k);
                                k += 4;
                            }
                        }
                    }
                }
            }

            if (!isOpened) Close();
            return vad;
        }

        /// <summary>
        /// Per-cell reader for version 108 AQ files, mapping stored record positions back to layers
        /// in the same reversed order the whole-field AQ reader uses.
        /// </summary>
        public float[][][] ReadData_v0108_BedOrg_AQ_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] vad = null;

            if (!m_items.ContainsKey(parId)) return null;

            OutputItem item = m_items[parId];

            int nLay = item.Layers;
            int nCls = item.Classes;
            if (nCls < 0) nCls = 1;

            int n = (cellIdx == null) ? LC : cellIdx.Length;
            Resize3D(ref vad, nCls, n, nLay);

            long pos = HeaderSize + timeIdx * BlockSize + FieldOffset;
            bool isOpened = m_IsOpened;
            if (!isOpened) Open(false);

            byte[] bufData;
            int k;

            if (parId == Parameters.Bed_Top)
            {
                for (int i = 0; i < n; i++)
                {
                    int col = (cellIdx == null) ? i : cellIdx[i];
                    var cell = m_model.Grid.Cell(col + 1);
                    if (cell != null)
                    {
                        m_Stream.Position = pos + col * 4 + item.Offset;
                        bufData = m_Reader.ReadBytes(nCls * nLay * 4);
                        k = 0;
                        for (int l = 0; l < nLay; l++)
                        {
                            for (int c = 0; c < nCls; c++)
                            {
                                vad[c][i][l] = BitConverter.ToInt32(bufData, k);
                                k += 4;
                            }
                        }
                    }
                }
            }
            else  // layered or class and layered
            {
                for (int i = 0; i < n; i++)
                {
                    int col = (cellIdx == null) ? i : cellIdx[i];
                    var cell = m_model.Grid.Cell(col + 1);
                    if (cell != null)
                    {
                        int l;
                        // Record positions 0 and 1 hold layers 0 and 1 directly.
                        for (int k1 = 0; k1 < 2; k1++)
                        {
                            m_Stream.Position = pos + col * m_CellSize + item.Offset + k1 * m_CellSize / nLay;
                            bufData = m_Reader.ReadBytes(nCls * 4);
                            if (bufData.Length == 0) continue;

                            k = 0;
                            for (int c = 0; c < nCls; c++)
                            {
                                vad[c][i][k1] = BitConverter.ToSingle(bufData, k);
                                k += 4;
                            }
                        }
                        l = 1;
                        // Positions 2, 3, 4 map to layers 4, 3, 2 when nLay is 5: l climbs through
                        // the file while lyr descends through the result.
                        for (int lyr = nLay - 1; lyr > 1; lyr--)
                        {
                            l++;
                            m_Stream.Position = pos + col * m_CellSize + item.Offset + l * m_CellSize / nLay;
                            bufData = m_Reader.ReadBytes(nCls * 4);
                            if (bufData.Length == 0) continue;

                            k = 0;
                            for (int c = 0; c < nCls; c++)
                            {
                                vad[c][i][lyr] = BitConverter.ToSingle(bufData, k);
                                k += 4;
                            }
                        }
                    }
                }
            }

            if (!isOpened) Close();

            // Cells whose BedMap entry is not positive become NaN in every layer and class,
            // applied after the file is closed.
            for (int i = 0; i < n; i++)
            {
                int col = (cellIdx == null) ? i : cellIdx[i];
                for (int l = 0; l < nLay; l++)
                {
                    for (int c = 0; c < nCls; c++)
                        vad[c][i][l] = m_model.SedimentBed.BedMap[col] > 0 ? vad[c][i][l] : float.NaN;
                }
            }

            return vad;
        }

        /// <summary>
        /// Whole-bed mass and fraction are assembled from their cohesive and noncohesive parts; all
        /// other parameters are read per cell by the routine for the file's version.
        /// </summary>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] vad = null;
            switch (parId)
            {
                case Parameters.Bed_Mass:
                    vad = GetCellBedMass(timeIdx, cellIdx);
                    break;

                case Parameters.Bed_Frac:
                    vad = GetCellBedFrac(timeIdx, cellIdx);
                    break;

                default:
                    if (m_ver == 108 && m_model.isAQModel)
                        vad = ReadData_v0108_BedOrg_AQ_Cell(parId, timeIdx, cellIdx);
                    else if (m_ver < 8400)
                        vad = ReadData_v08_3_BedOrg_Cell(parId, timeIdx, cellIdx);
                    else
                        vad = ReadCell_084(parId, timeIdx, cellIdx, true);
                    break;
            }
            return vad;
        }

        /// <summary>
        /// Reads the parameter, reduces it vertically by lyrIdx and dist with the cached top-layer
        /// and thickness arrays, then reduces the classes to one value per cell.
        /// </summary>
        public float[] ReadOtherBeds(Parameters parId, int timeIdx, int lyrIdx = 0, int clsIdx = 1, object dist = null, int[] cellIdx = null)
        {
            SedimentModule SediModule = m_model.SedimentModule;
            float[][][] baa = ReadData(parId, timeIdx, cellIdx);
            // The top-layer and thickness arrays passed here are the ones cached by the last
            // whole-field read.
            float[][] vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, baa, cellIdx);
            float[] bottomVal = VerticalAggregation.AggregationByClass(vad, 1, 1.0f);
            return bottomVal;
        }

        /// <summary>
        /// Returns one porosity per cell, either a thickness-weighted mean over all layers or the
        /// result of VerticalAggregation for other layer selections.
        /// </summary>
        private float[] GetBedPorosity(int timeIdx, int lyrIdx, object dist, int[] cellIdx = null)
        {
            int t = timeIdx == 0 ? 0 : 1;
            int n = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[] bottomVal = new float[n];

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            float[][][] baa = ReadData(Parameters.Bed_Porosity, timeIdx, cellIdx);

            // For lyrIdx 0, porosities 0.4 and 0.5 with thicknesses 0.1 and 0.3 give (0.04 + 0.15)
            // / 0.4 = 0.475.
            if (lyrIdx == 0)
            {
                float sumT = 0.0f, porUse = 0.0f;
                // The single-class slice of the thickness result, indexed [cell][layer].
                var btickVar = ReadData(Parameters.Bed_Thick, timeIdx, cellIdx)[0];
                for (int i = 0; i < n; i++)
                {
                    sumT = btickVar[i].Sum();

                    porUse = 0;
                    // A column with no thickness keeps porosity 0 rather than dividing by zero.
                    if (sumT > 0)
                    {
                        for (int k = 0; k < m_model.KB; k++)
                        {
                            porUse += (baa[0][i][k] * btickVar[i][k]);
                        }
                        porUse = porUse / sumT;
                    }
                    // Rounded to four decimals.
                    bottomVal[i] = (float)Math.Round(porUse, 4);
                }
            }
            else
            {
                float[][] vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, baa, cellIdx);
                bottomVal = VerticalAggregation.AggregationByClass(vad, 1, 1.0f);
            }

            return bottomVal;
        }

        /// <summary>
        /// Returns a [cell][layer] array for one parameter, reduced vertically by lyrIdx and dist,
        /// or null with ErrorMessage set when the file, item, time index or time value is not
        /// valid.
        /// </summary>
        public float[][] GetSedimentBedOutByLayer(Parameters parId, int timeIdx, double timeValue = 0, int lyrIdx = 0, int clsIdx = 0, object dist = null, int[] cellIdx = null)
        {
            int t = timeIdx == 0 ? 0 : 1;
            int nSnaps = SnapShots;

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            float[] baa = null;

            // Parameters never registered by the scan return null with no message.
            if (!m_items.ContainsKey(parId)) return null;

            OutputItem item = m_items[parId];

            // Only snapshots 0 through SnapShots-1 are read here.
            if (IsOpened && item != null && item.Active && timeIdx >= 0 && timeIdx < nSnaps)
            {
                float[][] vad = null;
                Resize2D<float>(ref vad, m_model.Grid.LC, m_model.KB);

                // The stored snapshot time must match timeValue before any data is used.
                if (!TimeIsCorrect(timeIdx, timeValue))
                {
                    ErrorMessage = string.Format("Time is not corrected at {0}. Stop reading output data.", timeValue);
                    return null;
                }

                // This hands back the cached mass, so the Bed_Mass, Bed_Frac and Bed_D50 cases
                // rely on a whole-field read of this snapshot having run already.
                m_Mass = GetBedMass(timeIdx, cellIdx);

                switch (item.ID)
                {
                    case Parameters.Bed_Mass:
                        vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, m_Mass, cellIdx);
                        break;

                    case Parameters.Bed_Frac:
                        m_Fraction = GetBedFrac(timeIdx, cellIdx);
                        vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, m_Fraction, cellIdx);
                        break;

                    // For each layer, GetBedD50 returns one value per cell, which is added into
                    // that layer's column of the zero-filled result.
                    case Parameters.Bed_D50:
                        m_Fraction = GetBedFrac(timeIdx, cellIdx);
                        float[][] thick = ReadData(Parameters.Bed_Thick, timeIdx, cellIdx)[0];
                        for (int k = 0; k < m_model.KB; k++)
                        {
                            baa = SediBed.GetBedD50(m_TopLayer, thick, m_Fraction, k);
                            for (int i = 0; i < m_model.Grid.LC; i++)
                            {
                                vad[i][k] += baa[i];
                            }
                        }
                        break;

                    case Parameters.Bed_Thick:
                        // These cases call ReadData first, which refreshes the cached arrays when
                        // the time step changes.
                        vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, ReadData(parId, timeIdx, cellIdx), cellIdx);
                        break;

                    case Parameters.Bottom_Elevation:
                    case Parameters.Bed_WetDensity:
                    case Parameters.Bed_Porosity:
                    case Parameters.Bed_LoadX:
                    case Parameters.Bed_LoadY:
                    case Parameters.Bed_Toxics:
                        vad = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, ReadData(parId, timeIdx, cellIdx), cellIdx);
                        break;
                }
                // The result is either the zero-filled array or the aggregated array, depending on
                // the case taken.
                return vad;
            }
            else
            {
                // The message states the range 0 to SnapShots-1 that the read branch accepts.
                if (timeIdx < 0 || timeIdx >= nSnaps)
                    ErrorMessage = string.Format("Invalid timeId {0}. That is outside {1}-{2}", timeIdx, 0, nSnaps - 1);
                else if (item == null || !item.Active)
                    ErrorMessage = string.Format("Invalid item {0}.", item);
            }
            // Reached when the file is not open or the index or item check fails; ErrorMessage has
            // been set where the cause was found.
            return null;
        }

        /// <summary>
        /// Both arguments are ignored; the result is the same array object the field readers fill,
        /// so it holds whichever snapshot was loaded last.
        /// </summary>
        public float[][][] GetBedMass(int timeIdx, int[] cellIdx = null)
        {
            // already read in pore calculations or kd inits
            // should be initialized correctly either way
            return m_Mass;
        }

        /// <summary>
        /// Builds [class][cell][layer] masses for the chosen cells from separate cohesive and
        /// noncohesive disk reads.
        /// </summary>
        public float[][][] GetCellBedMass(int timeIdx, int[] cellIdx = null)
        {
            float[][][] vad = null;
            float[][][] cohesive = null;
            float[][][] noncohesive = null;

            int t = timeIdx == 0 ? 0 : 1;
            int n = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            Resize3D(ref vad, m_NSED + m_NSND, n, m_KB);

            cohesive = ReadCellData(Parameters.Bed_MassSed, timeIdx, cellIdx);
            noncohesive = ReadCellData(Parameters.Bed_MassSnd, timeIdx, cellIdx);
            // Null only when neither part could be read; a missing part leaves its classes at
            // zero.
            if (cohesive == null && noncohesive == null) return null;

            float sumMass;
            for (long i = 0; i < n; i++)
            {
                for (int k = 0; k < KB; k++)
                {

                    sumMass = 0f;
                    if (cohesive != null)
                    {
                        for (int j = 0; j < NSED; j++)
                        {
                            vad[j][i][k] = cohesive[j][i][k];
                            sumMass += cohesive[j][i][k];
                        }
                    }

                    if (noncohesive != null)
                    {
                        for (int j = 0; j < NSND; j++)
                        {
                            vad[j + NSED][i][k] = noncohesive[j][i][k];
                            sumMass += noncohesive[j][i][k];
                        }
                    }
                     // A layer whose class total is at most 1e-6 has all classes zeroed; masses of
                     // 5e-7 and 3e-7 sum to 8e-7 and become 0.
                     if (sumMass <= 1e-6f)
                        for (int j = 0; j < NSED + NSND; j++)
                        {
                            vad[j][i][k] = 0f;
                        }
                }
            }

            return vad;
        }

        /// <summary>
        /// Per-cell fractions: versions under 107 read the stored fraction items, later versions
        /// divide each class mass by its layer total.
        /// </summary>
        public float[][][] GetCellBedFrac(int timeIdx, int[] cellIdx = null)
        {
            int t = timeIdx == 0 ? 0 : 1;
            float[][][] vad = null;
            int nSize = NSED + NSND;
            int n = (cellIdx == null) ? LC : cellIdx.Length;
            Resize3D(ref vad, nSize, n, KB);

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            // Only files below version 107 store fractions to read directly.
            if (Version < 107)
            {
                var cohesive = ReadCellData(Parameters.Bed_FracSed, timeIdx, cellIdx);
                var noncohesive = ReadCellData(Parameters.Bed_FracSnd, timeIdx, cellIdx);
                if (cohesive == null && noncohesive == null) return null;

                for (long i = 0; i < n; i++)
                {
                    if (cohesive != null)
                    {
                        for (int j = 0; j < NSED; j++)
                        {
                            for (int k = 0; k < KB; k++)
                            {
                                vad[j][i][k] = cohesive[j][i][k];
                            }
                        }
                    }
                    if (noncohesive != null)
                    {
                        for (int j = 0; j < NSND; j++)
                        {
                            for (int k = 0; k < KB; k++)
                            {
                                vad[j + NSED][i][k] = noncohesive[j][i][k];
                            }
                        }
                    }
                }
            }
            else
            {
                var massArray = GetCellBedMass(timeIdx, cellIdx);
                if (massArray == null) return null;

                // Per-layer totals are computed over the chosen cells' masses.
                var ilm = SediBed.GetAllClassesMass(massArray, cellIdx);

                float invmass;
                for (long i = 0; i < n; i++)
                {
                    for (int k = 0; k < KB; k++)
                    {
                        // The reciprocal is taken once per layer; a total of 4 gives a multiplier
                        // of 0.25.
                        invmass = (ilm[i][k] > EPSILON6) ? 1.0f / ilm[i][k] : 0;
                        for (int j = 0; j < nSize; j++)
                        {
                            // Layers with no mass get NaN here, whereas the whole-field readers
                            // store 0 for them.
                            vad[j][i][k] = invmass == 0 ? float.NaN : massArray[j][i][k] * invmass;
                        }
                    }
                }
            }

            return vad;
        }

        /// <summary>
        /// Whole-field fractions for all LC cells from the cached arrays; cellIdx does not narrow
        /// the result.
        /// </summary>
        public float[][][] GetBedFrac(int timeIdx, int[] cellIdx = null)
        {
            int t = timeIdx == 0 ? 0 : 1;
            float[][][] vad = null;
            int nSize = NSED + NSND;
            Resize3D(ref vad, nSize, m_LC, KB);

            SedimentModule SediModule = m_model.SedimentModule;
            SedimentBed SediBed = m_model.SedimentBed;

            if (Version < 107)
            {
                // For versions under 107 the stored fraction array itself is returned.
                vad = m_Fraction;
            }
            else
            {
                float[][][] massArray = m_Mass;

                if (massArray == null) return null;
                // The layer totals are computed on demand if no field read has produced them yet.
                if (m_MassLayer == null) m_MassLayer = SediBed.GetAllClassesMass(m_Mass);
                float[][] invlyrMass = m_MassLayer;

                float invmass;
                for (long i = 0; i < LC; i++)
                {
                    for (int k = 0; k < KB; k++)
                    {
                        // Layers at or below EPSILON6 get a multiplier of 0, so all their
                        // fractions are 0.
                        invmass = (invlyrMass[i][k] > EPSILON6) ? 1f / invlyrMass[i][k] : 0;
                        for (int j = 0; j < nSize; j++)
                        {
                            vad[j][i][k] = m_Mass[j][i][k] * invmass;
                        }
                    }
                }
            }

            return vad;
        }

        /// <summary>
        /// Copies snapshot times from wsTimes, taking one entry out of every |ISBEXP|.
        /// </summary>
        public override void GetTimesMatch(double[] wsTimes)
        {
            int timeIndex = 0;
            for (int i = 0; i < SnapShots; i++)
            {
                Times[i] = wsTimes[timeIndex];
                // With ISBEXP = 3, snapshots take wsTimes[0], wsTimes[3], wsTimes[6] and so on;
                // the absolute value makes a negative setting step the same way, and wsTimes must
                // hold at least (SnapShots - 1) * |ISBEXP| + 1 entries.
                timeIndex += Math.Abs(m_model.Linkage.ISBEXP);
            }
            return;
        }

        #endregion

    }
}
