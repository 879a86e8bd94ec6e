/*
 * Decodes a binary sediment-bed output file into per-cell, per-layer arrays for one time snapshot
 * at a time. Open picks a file and, when asked to scan, reads the header with the layout reader
 * matching m_ver, registers each parameter's position with AddParam, and allocates the shared
 * arrays. ReadData decodes a whole time block into those arrays with one of three layout readers.
 * It then serves slices of them, and derives class fractions from the masses. ReadCellData and the
 * per-cell readers instead seek straight into the stream for selected cells, so they bypass the
 * shared arrays except for the aggregation helpers.
 */
using System;
using EVRALIX.Common.Enums;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds the decoded arrays of the last full-grid read; the accessors below return these arrays
    /// themselves, so callers that change a returned array change the cached state.
    /// </summary>
    public class OutputBedOrg : Output
    {
        /// <summary>
        /// One integer per cell index (0..m_LC-1); fraction loops treat it as the count of layers
        /// to process in that cell.
        /// </summary>
        protected int[] m_TopLayer;

        /// <summary>
        /// Indexed [cell][layer], m_LC by m_KB, and filled from the BELV values of the file.
        /// </summary>
        protected float[][] m_Thickness;

        /// <summary>
        /// Indexed [cell][layer] and filled from the TWET values.
        /// </summary>
        protected float[][] m_WetDensity;

        protected float[][] m_VoidRatio;

        protected float[][] m_Porosity;

        /// <summary>
        /// Indexed [class][cell][layer], with cohesive classes first and non-cohesive classes
        /// starting at index m_NSED; computed from m_Mass except in version 106, where it is read
        /// from the file.
        /// </summary>
        protected float[][][] m_Fraction;

        /// <summary>
        /// Same [class][cell][layer] layout as m_Fraction: classes 0..m_NSED-1 come from SFBDCP and
        /// the rest from SFBDNCP.
        /// </summary>
        protected float[][][] m_Mass;

        /// <summary>
        /// Indexed [cell][layer], as returned by the sediment bed's GetAllClassesMass; it is the
        /// divisor when fractions are derived from masses.
        /// </summary>
        protected float[][] m_MassLayer;

        /// <summary>
        /// Indexed [toxic][cell][layer] and filled only when HasToxics is set.
        /// </summary>
        protected float[][][] m_BedToxic;



        /// <summary>
        /// Passes the model to the base class even when it is null; in that case it returns before
        /// storing m_model here.
        /// </summary>
        public OutputBedOrg(Model model, string fileName = "") : base(model, fileName)
        {
            // The highest file version this reader accepts; 8400 is also the value that selects
            // the planar layout in Open and ReadData.
            m_verMax = 8400;
            if (model == null) return;
            m_model = model;
        }

        /// <summary>
        /// Opens the file and, on request, scans the header once per instance. Later reads depend
        /// on the counts and offsets set during the scan.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            // Falls back first to the stored file name and then to BED_LAY.OUT under the model's
            // #output folder; if none exists it returns without opening anything.
            if (!File.Exists(fileName)) fileName = m_FileName;
            if (!File.Exists(fileName)) fileName = Path.Combine(m_model.WorkPath, @"#output\BED_LAY.OUT");
            if (!File.Exists(fileName)) return;
            base.Open(fileName, false);

            if (!m_IsOpened) return;

            // m_IsScanned keeps a second scan from running, so the counts and the registered
            // parameter items stay as set by the first successful scan.
            if (isScan && !m_IsScanned)
            {
                // Clears the parameter registry first because both scanners add every item again
                // through AddParam.
                m_items.Clear();

                // Exactly version 8400 uses the planar header; every other version goes through
                // the older reader, which rejects versions below 100.
                if (m_ver == 8400) m_IsScanned = ScanData_v8400();
                else m_IsScanned = ScanData_v8300();

                m_FileName = fileName;
                // A failed scan is only logged. The arrays below are still allocated with whatever
                // counts the scan had read before it stopped.
                if (!m_IsScanned) LimitedLogger.Log(ErrorMessage);

                // The ?? keeps arrays that already exist, so they keep the sizes from their first
                // allocation; later reads reuse them in place instead of reallocating.
                m_TopLayer = m_TopLayer ?? new int[m_LC];
                m_Thickness = m_Thickness ?? ArrayResize.New<float>(m_LC, m_KB);
                m_WetDensity = m_WetDensity ?? ArrayResize.New<float>(m_LC, m_KB);
                m_Porosity = m_Porosity ?? ArrayResize.New<float>(m_LC, m_KB);
                m_Mass = m_Mass ?? ArrayResize.New<float>(m_NSED + m_NSND, m_LC, m_KB);
                m_Fraction = m_Fraction ?? ArrayResize.New<float>(m_NSED + m_NSND, m_LC, m_KB);
                m_BedToxic = m_BedToxic ?? ArrayResize.New<float>(m_NTOX, m_LC, m_KB);
                m_MassLayer = m_MassLayer ?? ArrayResize.New<float>(m_LC, m_KB);
                m_VoidRatio = m_VoidRatio ?? ArrayResize.New<float>(m_LC, m_KB);
            }
        }


        /// <summary>
        /// Reads the planar header of version 8400. In the data block, each parameter is stored as
        /// a whole plane per class: all cells, and within each cell all layers.
        /// </summary>
        private bool ScanData_v8400()
        {
            // In this format the header itself gives the header size and the block size, so no
            // sizes are derived here.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // The seven flags are stored as read; unlike the older reader, this one does not
            // compare them with the model's constituent controls.
            for (int i = 0; i < 7; i++) m_IsTran[i] = m_Reader.ReadInt32();

            m_NSED = m_Reader.ReadInt32();
            m_NSND = m_Reader.ReadInt32();
            m_NTOX = m_Reader.ReadInt32();

            // The diameters form one float per class, cohesive first, copied raw from the byte
            // stream; for example, 3 classes take 12 bytes.
            var nsc = m_NSED + m_NSND;
            m_SedDia = new float[nsc];
            var nbytes = nsc * 4;
            var bsd = m_Reader.ReadBytes(nbytes);
            Buffer.BlockCopy(bsd, 0, m_SedDia, 0, nbytes);
            for (int i = 0; i < nsc; i++) m_SedDia[i] = 1000000 * m_SedDia[i];   // convert from m to uM

            // Each time block starts with a double time value at offset 0, and the field data
            // begins 8 bytes into the block.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            // Each AddParam call returns the running offset, which the next call uses, so the
            // order of these calls must match the order of the planes in the file: NBL, BELV,
            // TWET, BPOR, then the optional groups.
            var offset = 0;
            offset = AddParam(Parameters.NBL, 1, 1, 1, 0, typeof(int), m_LC, offset);
            offset = AddParam(Parameters.BELV, 1, m_KB, 1, 0, typeof(float), m_KB * m_LC, offset);
            offset = AddParam(Parameters.TWET, 1, m_KB, 1, 0, typeof(float), m_KB* m_LC, offset);
            offset = AddParam(Parameters.BPOR, 1, m_KB, 1, 0, typeof(float), m_KB* m_LC, offset);
            // Optional groups are registered only when their flag is set; this matches
            // ReadField_v8_4_0_BedOrg, which skips the same planes.
            if (HasCohesive) offset = AddParam(Parameters.SFBDCP, m_NSED, m_KB, 1, 0, typeof(float), m_NSED * m_KB* m_LC, offset);
            if (HasNoncohesive) offset = AddParam(Parameters.SFBDNCP, m_NSND, m_KB, 1, 0, typeof(float), m_NSND * m_KB* m_LC, offset);
            if (HasToxics) offset = AddParam(Parameters.TXB, m_NTOX, m_KB, 1, 0, typeof(float), m_NTOX * m_KB* m_LC, offset);

            // The field size is derived from the block size in the header instead of being
            // computed from the counts.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Reads the older header layouts, version 100 up to below 8400, where each cell stores its
        /// layers one after another and each layer holds nScal values side by side. Any mismatch
        /// check that fails closes the file and returns false after setting ErrorMessage.
        /// </summary>
        private bool ScanData_v8300()
        {
            // A version below 100 is rejected at once, before anything is read from the stream.
            if (m_ver < 100)
            {
                ErrorMessage = "Can't use pointers with old ASCII formatted files!  Aborting";
                Close();
                return false;
            }

            //Read the size of the header
            if (m_ver >= 108)
            {
                // From version 108 on, the header starts with its own size and then three
                // dimension counts; older files give the dimensions later, after the class counts.
                m_HeaderSize = m_Reader.ReadInt32();
                m_KC = m_Reader.ReadInt32();
                // KC is checked against the model grid only when a model is present; on a mismatch
                // the scan stops.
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
                m_HeaderSize = (13 + m_model.NSXD) * 4;

            // A zero LC, for example from a header before version 108 that never set it, is
            // replaced by the model grid's LC.
            if (m_LC == 0) m_LC = m_model.Grid.LC;

            //Read in the ISTRAN options
            for (int k = 0; k < 7; k++)
            {
                // The activation check can fail only for the seventh flag (k == 6) and only
                // outside version 108; for the other flags a difference is accepted.
                m_IsTran[k] = m_Reader.ReadInt32();
                var control = m_model.GetConstituentControl(k + 1);
                if (m_model != null && control != null && (control.IsActive ? 1 : 0) != m_IsTran[k] && m_ver != 108 && k == 6)
                {
                    ErrorMessage = "Warning: Invalid EE_BED file!  Parameter " + k.ToString() + " activated do not match!";
                    Close();
                    return false;
                }
            }

            //Read in the number of cohesive and non-cohesive sediment classes
            m_NSED = m_Reader.ReadInt32();
            // The class counts come before KB and KC in files below version 108, so these reads
            // must stay in this order.
            m_NSND = m_Reader.ReadInt32();
            int nClasses = m_NSED + m_NSND;

            if (m_ver < 108)
            {
                m_KB = m_Reader.ReadInt32();
                m_KC = m_Reader.ReadInt32();
            }

            //Read in the number of toxics
            m_NTOX = m_Reader.ReadInt32();
            // A toxic count of zero is always accepted; a positive count must equal the model's
            // chemical-fate class count.
            if (m_NTOX > 0 & m_NTOX != m_model.ChemFate.ClassCount)
            {
                ErrorMessage = "Warning: Invalid EE_BED file: NTOX does not match!";
                Close();
                return false;
            }

            //Read in the sediment diameters
            m_SedDia = new float[nClasses];
            for (int i = 0; i < nClasses; i++)
            {
                m_SedDia[i] = m_Reader.ReadSingle();
                m_SedDia[i] = 1000000 * m_SedDia[i];	// convert from m to um
            }

            //Set the offset for scalars

            int offset = 0;
            int tsize = 0;
            // Versions above 105 have a per-block field offset and an NBL array of one int per
            // cell. Version 109 and later use 4 bytes, 106 to 108 use 8, and from 7300 on 4 more
            // bytes are added and the time is read as a double.
            if (m_ver > 105)
            {
                if (m_ver >= 109) m_FieldOffset = 4;
                else m_FieldOffset = 8;

                m_TimeIsDouble = false;
                if (m_ver >= 7300)
                {
                    m_FieldOffset += 4;      // always allow for iteration number as 4 byte integer
                    m_TimeIsDouble = true;
                }

                // NBL takes m_LC ints at offset 0, so the per-layer parameters registered after it
                // are placed after that array.
                offset = AddParam(Parameters.NBL, 1, 1, 1, 0, typeof(int), m_LC, offset);
            }


            // nScal is the number of floats per layer. For example, with NSED = 1 and NSND = 2
            // both counted and no toxics, nScal = 3 + 1 + 2 = 6; in version 106 each sediment
            // class counts twice, giving 3 + 2 + 4 = 9.
            int nScal = 3;
            if (m_ver == 106)
            {
                if (HasCohesive) nScal += 2 * m_NSED;
                if (HasNoncohesive) nScal += 2 * m_NSND;
            }
            else
            {
                if (HasCohesive) nScal += m_NSED;
                if (HasNoncohesive) nScal += m_NSND;
            }
            if (HasToxics) nScal += m_NTOX;

            // tsize is the slot of the parameter within a layer's nScal floats; with the example
            // above, BELV, TWET and BPOR use slots 0, 1 and 2, SFBDCP uses slot 3, and SFBDNCP
            // uses slots 4 and 5.
            offset = AddParam(Parameters.BELV, 1, m_KB, nScal, tsize++, typeof(float), 1, offset);
            offset = AddParam(Parameters.TWET, 1, m_KB, nScal, tsize++, typeof(float), 1, offset);
            offset = AddParam(Parameters.BPOR, 1, m_KB, nScal, tsize++, typeof(float), 1, offset);

            if (HasCohesive)
            {
                offset = AddParam(Parameters.SFBDCP, m_NSED, m_KB, nScal, tsize, typeof(float), m_NSED, offset);
                tsize += m_NSED;
                if (m_ver == 106)
                {
                    offset = AddParam(Parameters.SFBDC, m_NSED, m_KB, nScal, tsize, typeof(float), m_NSED, offset);
                    tsize += m_NSED;
                }
            }
            if (HasNoncohesive)
            {
                offset = AddParam(Parameters.SFBDNCP, m_NSND, m_KB, nScal, tsize, typeof(float), m_NSND, offset);
                tsize += m_NSND;
                if (m_ver == 106)
                {
                    offset = AddParam(Parameters.SFBDNC, m_NSND, m_KB, nScal, tsize, typeof(float), m_NSND, offset);
                    tsize += m_NSND;
                }
            }
            if (HasToxics)
            {
                offset = AddParam(Parameters.TXB, m_NTOX, m_KB, nScal, tsize, typeof(float), m_NTOX, offset);
                tsize += m_NTOX;
            }

            // Example with nScal = 6, m_KB = 2 and m_LC = 10: one layer is 24 bytes and one cell
            // is 48 bytes, and the field is 480 + 40 = 520 bytes. With version 7300 or later the
            // offset is 8, so the block is 528 bytes.
            m_LayerSize = nScal * 4;
            m_CellSize = m_LayerSize * m_KB;
            m_FieldSize = (m_LC * m_CellSize) + m_LC * 4;   // m_LC @ NBL int
            m_BlockSize = m_FieldOffset + m_FieldSize;
            return true;
        }


        /// <summary>
        /// Returns one parameter for a snapshot. A full-grid request is served from the cached
        /// arrays, and a request with cell indices is passed to ReadCellData.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // A time index past the last snapshot returns null; negative values are not checked
            // here.
            if (timeIdx >= SnapShots) return null;

            if (cellIdx != null) return ReadCellData(parId, timeIdx, cellIdx);

            // The file is decoded again only when no buffer exists or the cached time index
            // differs, so repeated calls for the same snapshot reuse the arrays.
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                // Version 108 with an AQ model uses the reordered-layer reader; other versions
                // below 8400 use the interleaved reader, and the rest use the planar reader.
                if (m_ver == 108 && m_model.isAQModel) ReadField_v0108_BedOrg_AQ(parId, timeIdx, cellIdx);
                else if (m_ver < 8400) ReadField_v8_3_0_BedOrg(parId, timeIdx, cellIdx);
                else ReadField_v8_4_0_BedOrg(parId, timeIdx, cellIdx);
            }

            float[][][] res = null;

            switch (parId)
            {
                // NBL is copied into a new [1][m_LC][1] array, with each top-layer integer
                // converted to float.
                case Parameters.NBL:
                    ArrayResize.Resize3D(ref res, 1, m_LC, 1);
                    for (int i = 0; i < m_LC; i++)
                    {
                        res[0][i][0] = m_TopLayer[i];
                    }
                    return res;
                case Parameters.BELV:
                    // These wrap the shared [cell][layer] array as class 0, so no data is copied.
                    return new float[][][] { m_Thickness };
                case Parameters.TWET:
                    return new float[][][] { m_WetDensity };
                case Parameters.BPOR:
                    return new float[][][] { m_Porosity };

                case Parameters.SFBDCCP: return m_Mass;
                // Take and Skip build a new outer array over the same class arrays; the first
                // m_NSED classes are cohesive and the rest non-cohesive.
                case Parameters.SFBDCP: return m_Mass.Take(m_NSED).ToArray();
                case Parameters.SFBDNCP: return m_Mass.Skip(m_NSED).ToArray();
                // BFRAC is computed from the masses by GetBedFrac instead of being read from
                // m_Fraction.
                case Parameters.BFRAC: return GetBedFrac(timeIdx, cellIdx);
                case Parameters.SFBDC: return m_Fraction.Take(m_NSED).ToArray();
                case Parameters.SFBDNC: return m_Fraction.Skip(m_NSED).ToArray();
                case Parameters.TXB: return m_BedToxic;
                default: return null;
            }
        }

        /// <summary>
        /// Decodes a version-8400 block: the NBL ints first, then BELV, TWET and BPOR as planes of
        /// m_LC times m_KB floats, then one such plane per cohesive class, per non-cohesive class
        /// and per toxic. pos must advance exactly as in ScanData_v8400.
        /// </summary>
        public void ReadField_v8_4_0_BedOrg(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // After this call the method decodes m_Buffer from byte 0; the block's time prefix is
            // not part of what is read here.
            ReadBuffer(timeIdx);

            var sedimentModule = m_model.SedimentModule;
            var sedimentBed = m_model.SedimentBed;

            int pos = 0;
            for (int i = 0; i < m_LC; i++)
            {
                m_TopLayer[i] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            // Inside a plane the layer index changes fastest: cell i, layer k sits at float index
            // i * m_KB + k from the start of the plane.
            for (int i = 0; i < m_LC; i++)
            {
                for (int k = 0; k < m_KB; k++)
                {
                    m_Thickness[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            for (int i = 0; i < m_LC; i++)
            {
                for (int k = 0; k < m_KB; k++)
                {
                    m_WetDensity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            for (int i = 0; i < m_LC; i++)
            {
                for (int k = 0; k < m_KB; k++)
                {
                    m_Porosity[i][k] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                }
            }

            // Cohesive class n goes to m_Mass[n]; the non-cohesive loop below writes class n to
            // m_Mass[n + m_NSED], so both groups share one class axis.
            if (HasCohesive)
            {
                for (int n = 0; n < m_NSED; n++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int k = 0; k < m_KB; k++)
                        {
                            m_Mass[n][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            if (HasNoncohesive)
            {
                for (int n = 0; n < m_NSND; n++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int k = 0; k < m_KB; k++)
                        {
                            m_Mass[n + m_NSED][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            if (HasToxics)
            {
                // Toxics are decoded into a new array and then assigned, unlike the other arrays,
                // which are overwritten in place.
                var bedToxic = ArrayResize.New<float>(m_NTOX, m_LC, m_KB);
                for (int nt = 0; nt < m_NTOX; nt++)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        for (int k = 0; k < m_KB; k++)
                        {
                            bedToxic[nt][i][k] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
                m_BedToxic = bedToxic;
            }

            //Compute fractions by layer:
            m_MassLayer = sedimentBed.GetAllClassesMass(m_Mass, cellIdx, 0);

            // Only layers below the cell's top-layer count are updated; higher layers keep the
            // fractions of an earlier read.
            for (int n = 0; n < m_LC; n++)
            {
                var tp = m_TopLayer[n];
                for (int k = 0; k < tp; k++)
                {
                    for (int nc = 0; nc < m_NSED + m_NSND; nc++)
                    {
                        // A layer whose m_MassLayer value is at or below EPSILON6 gets fraction 0.
                        // For example, a class mass of 2 with m_MassLayer 8 gives 0.25.
                        m_Fraction[nc][n][k] = m_MassLayer[n][k] <= Constants.EPSILON6 ? 0
                            : m_Mass[nc][n][k] / m_MassLayer[n][k];
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the interleaved layout of versions below 8400. For each cell and layer it reads
        /// thickness, wet density and porosity, then each cohesive mass, each non-cohesive mass,
        /// then each toxic. This is the same order in which ScanData_v8300 counted nScal.
        /// </summary>
        public void ReadField_v8_3_0_BedOrg(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int ic, il;
            int pos = 0;

            // The cell loops below start at byte 0 of m_Buffer with the m_LC NBL ints.
            ReadBuffer(timeIdx);

            var sedimentModule = m_model.SedimentModule;
            var sedimentBed = m_model.SedimentBed;

            //Now read the variables
            for (ic = 0; ic < m_LC; ic++)
            {
                m_TopLayer[ic] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            //Now read the variables

            for (ic = 0; ic < m_LC; ic++)
            {
                for (il = 0; il < m_KB; il++)
                {
                    m_Thickness[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_WetDensity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_Porosity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    // In version 106, fractions are read from the file here; that version skips
                    // the fraction computation below.
                    if (HasCohesive)
                    {
                        for (int i = 0; i < m_NSED; i++)
                        {
                            m_Mass[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                            // In version 106 each class mass is followed by its stored
                            // fraction.
                            if (m_ver == 106)// this should not happen
                            {
                                m_Fraction[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                                pos += 4;
                            }
                        }
                    }
                    if (HasNoncohesive)
                    {
                        for (int i = 0; i < m_NSND; i++)
                        {
                            m_Mass[i + m_NSED][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                            if (m_ver == 106)// this should not happen
                            {
                                m_Fraction[i + m_NSED][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                                pos += 4;
                            }
                        }
                    }

                    // Toxics are written into the existing m_BedToxic, so its sizes from Open must
                    // already match m_NTOX, m_LC and m_KB.
                    if (HasToxics)
                    {
                        for (int i = 0; i < m_NTOX; i++)
                        {
                            m_BedToxic[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            //Compute fractions by layer:
            m_MassLayer = sedimentBed.GetAllClassesMass(m_Mass, cellIdx, 0);

            // Except in version 106 fractions are not stored and are derived from the masses.
            if (m_ver != 106)
            {
                // Uses the same top-layer limit and EPSILON6 rule as the version-8400 reader.
                for (ic = 0; ic < m_LC; ic++)
                {
                    var tp = m_TopLayer[ic];
                    for (il = 0; il < tp; il++)
                    {
                        for (int nc = 0; nc < m_NSED + m_NSND; nc++)
                        {
                            m_Fraction[nc][ic][il] = m_MassLayer[ic][il] <= Constants.EPSILON6 ? 0
                                : m_Mass[nc][ic][il] / m_MassLayer[ic][il];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the version-108 AQ layout, which is interleaved like the older reader but stores
        /// layers 0 and 1 first and the rest from the last layer downward. It then masks cells
        /// whose BedMap value is not positive.
        /// </summary>
        public void ReadField_v0108_BedOrg_AQ(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int ic, il;
            int pos = 0;

            ReadBuffer(timeIdx);

            // An empty or missing buffer leaves all arrays as they were from the previous read.
            if (m_Buffer == null || m_Buffer.Length < 1) return;

            var sedimentModule = m_model.SedimentModule;
            var sedimentBed = m_model.SedimentBed;

            //Now read the variables
            for (ic = 0; ic < m_LC; ic++)// cell index
            {
                m_TopLayer[ic] = BitConverter.ToInt32(m_Buffer, pos);
                pos += 4;
            }

            //Now read the variables

            for (ic = 0; ic < m_LC; ic++)
            {
                // The first pass fills only layers 0 and 1, so m_KB below 2 would index past the
                // layer arrays.
                for (il = 0; il < 2; il++)// only first two layers
                {
                    m_Thickness[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_WetDensity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_Porosity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    if (HasCohesive)
                    {
                        for (int i = 0; i < m_NSED; i++)
                        {
                            m_Mass[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                    if (HasNoncohesive)
                    {
                        for (int i = 0; i < m_NSND; i++)
                        {
                            m_Mass[i + m_NSED][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasToxics)
                    {
                        for (int i = 0; i < m_NTOX; i++)
                        {
                            m_BedToxic[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
                // For example, with m_KB = 5 the layers are read in the order 0, 1, 4, 3, 2.
                for (il = m_KB - 1; il > 1; il--)// remaining layers in reverse order
                {
                    m_Thickness[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_WetDensity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    m_Porosity[ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                    pos += 4;
                    if (HasCohesive)
                    {
                        for (int i = 0; i < m_NSED; i++)
                        {
                            m_Mass[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                    if (HasNoncohesive)
                    {
                        for (int i = 0; i < m_NSND; i++)
                        {
                            m_Mass[i + m_NSED][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }

                    if (HasToxics)
                    {
                        for (int i = 0; i < m_NTOX; i++)
                        {
                            m_BedToxic[i][ic][il] = BitConverter.ToSingle(m_Buffer, pos);
                            pos += 4;
                        }
                    }
                }
            }

            //Compute fractions by layer:
            m_MassLayer = sedimentBed.GetAllClassesMass(m_Mass, cellIdx, m_KB);

            // Fractions are derived before the masking step, so masked cells still get their
            // fractions overwritten with NaN afterwards.
            for (ic = 0; ic < m_LC; ic++)
            {
                var tp = m_TopLayer[ic];
                for (il = 0; il < tp; il++)
                {
                    for (int nc = 0; nc < m_NSED + m_NSND; nc++)
                    {
                        m_Fraction[nc][ic][il] = m_MassLayer[ic][il] <= Constants.EPSILON6 ? 0
                            : m_Mass[nc][ic][il] / m_MassLayer[ic][il];
                    }
                }
            }

            // mask some cells out of the domain to nan
            for (ic = 0; ic < m_LC; ic++)
            {
                // Every value of a cell with BedMap not greater than 0 becomes NaN, across all
                // layers and classes; m_TopLayer is not masked.
                for (il = 0; il < m_KB; il++)
                {
                    m_Thickness[ic][il] = sedimentBed.BedMap[ic] > 0 ? m_Thickness[ic][il] : float.NaN;
                    m_WetDensity[ic][il] = sedimentBed.BedMap[ic] > 0 ? m_WetDensity[ic][il] : float.NaN;
                    m_Porosity[ic][il] = sedimentBed.BedMap[ic] > 0 ? m_Porosity[ic][il] : float.NaN;
                    for (int nc = 0; nc < m_NSED + m_NSND; nc++)
                    {
                        m_Mass[nc][ic][il] = sedimentBed.BedMap[ic] > 0 ? m_Mass[nc][ic][il] : float.NaN;
                        m_Fraction[nc][ic][il] = sedimentBed.BedMap[ic] > 0 ? m_Fraction[nc][ic][il] : float.NaN;
                    }
                    for (int i = 0; i < m_NTOX; i++)
                    {
                        m_BedToxic[i][ic][il] = sedimentBed.BedMap[ic] > 0 ? m_BedToxic[i][ic][il] : float.NaN;
                    }
                }
            }
        }




        /// <summary>
        /// Reads one parameter for selected cells straight from the stream in the interleaved
        /// layout, without using or changing the cached arrays. The result is [class][selected
        /// cell][layer].
        /// </summary>
        public float[][][] ReadData_v08_3_BedOrg_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;

            // A parameter that the scan did not register returns null.
            if (!m_items.ContainsKey(parId)) return null;
            var item = m_items[parId];

            // Layers and Classes come from the registered item; a negative class count, as used
            // for NBL, is treated as one class.
            int nc = item.Layers;
            int n1 = item.Classes;
            if (n1 < 0) n1 = 1;   // NBL - no classes
            int nches = cellIdx == null ? m_LC : cellIdx.Length;
            ArrayResize.Resize3D(ref res, n1, nches, nc);
            // srt is the start of field data in the requested time block; this method does not
            // check timeIdx against SnapShots.
            long srt = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset; ;
            byte[] bytes;
            int offset;

            // The stream is opened only for this call if it was closed, and is closed again at the
            // end so the caller's open state is kept.
            bool wasOpen = m_IsOpened;
            if (!wasOpen) Open(false);

            // NBL values are one int per cell, placed at item.Offset plus 4 bytes per cell index.
            if (parId == Parameters.NBL)
            {
                for (int j = 0; j < nches; j++)
                {
                    var idx = cellIdx == null ? j : cellIdx[j];
                    var cell = m_model.Grid.Cell(idx + 1);
                    if (cell == null) continue;
                    m_Stream.Position = srt + idx * 4 + item.Offset;
                    bytes = m_Reader.ReadBytes(n1 * nc * 4);
                    offset = 0;
                    for (int i = 0; i < nc; i++)
                        for (int k = 0; k < n1; k++)
                        {
                            res[k][j][i] = (float)BitConverter.ToInt32(bytes, offset);
                            offset += 4;
                        }
                }
            }
            else
            {
                // Cells for which Grid.Cell(idx + 1) returns null are skipped and keep the values
                // Resize3D gave them.
                for (int j = 0; j < nches; j++)
                {
                    var idx = cellIdx == null ? j : cellIdx[j];
                    var cell = m_model.Grid.Cell(idx + 1);
                    if (cell == null) continue;
                    for (int i = 0; i < nc; i++)
                    {
                        // Example with m_KB = 3 and nScal = 5: m_LayerSize is 20 and m_CellSize is
                        // 60, so cell 2, layer 1 starts at srt + 120 + item.Offset + 20.
                        // m_CellSize / nc equals m_LayerSize only while nc equals m_KB.
                        m_Stream.Position = srt + idx * m_CellSize + item.Offset + i * m_CellSize / nc;
                        bytes = m_Reader.ReadBytes(n1 * 4);
                        // A read past the end of the stream returns no bytes, so that layer is
                        // left as allocated.
                        if (bytes.Length == 0) continue;
                        offset = 0;
                        for (int k = 0; k < n1; k++)
                        {
                            res[k][j][i] = BitConverter.ToSingle(bytes, offset);
                            offset += 4;
                        }
                    }
                }
            }

            if (!wasOpen) Close();

            return res;
        }

        /// <summary>
        /// Reads one parameter for selected cells in the version-108 AQ layout, mapping file layer
        /// slots back to the model's layer order. It then sets cells whose BedMap value is not
        /// positive to NaN.
        /// </summary>
        public float[][][] ReadData_v0108_BedOrg_AQ_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;

            if (!m_items.ContainsKey(parId)) return null;
            var item = m_items[parId];

            int nc = item.Layers;
            int n1 = item.Classes;
            if (n1 < 0) n1 = 1;   // NBL - no classes
            int nches = cellIdx == null ? m_LC : cellIdx.Length;
            ArrayResize.Resize3D(ref res, n1, nches, nc);
            long srt = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset; ;
            byte[] bytes;
            int offset;

            bool wasOpen = m_IsOpened;
            if (!wasOpen) Open(false);

            if (parId == Parameters.NBL)
            {
                for (int j = 0; j < nches; j++)
                {
                    var idx = cellIdx == null ? j : cellIdx[j];
                    var cell = m_model.Grid.Cell(idx + 1);
                    if (cell == null) continue;
                    m_Stream.Position = srt + idx * 4 + item.Offset;
                    bytes = m_Reader.ReadBytes(n1 * nc * 4);
                    offset = 0;
                    for (int i = 0; i < nc; i++)
                        for (int k = 0; k < n1; k++)
                        {
                            res[k][j][i] = (float)BitConverter.ToInt32(bytes, offset);
                            offset += 4;
                        }
                }
            }
            else
            {
                for (int j = 0; j < nches; j++)
                {
                    var idx = cellIdx == null ? j : cellIdx[j];
                    var cell = m_model.Grid.Cell(idx + 1);
                    if (cell == null) continue;
                    // first one or two layers
                    for (int i = 0; i < 2; i++)
                    {
                        // Slots 0 and 1 hold layers 0 and 1 directly.
                        m_Stream.Position = srt + idx * m_CellSize + item.Offset + i * m_CellSize / nc;
                        bytes = m_Reader.ReadBytes(n1 * 4);
                        if (bytes.Length == 0) continue;
                        offset = 0;
                        for (int k = 0; k < n1; k++)
                        {
                            res[k][j][i] = BitConverter.ToSingle(bytes, offset);
                            offset += 4;
                        }
                    }

                    // nli counts file slots upward from 2 while i counts layers downward. With nc
                    // = 5, layer 4 comes from slot 2, layer 3 from slot 3 and layer 2 from slot 4.
                    int nli = 1;
                    for (int i = nc - 1; i > 1; i--)// others layers
                    {
                        nli++;
                        m_Stream.Position = srt + idx * m_CellSize + item.Offset + nli * m_CellSize / nc;
                        bytes = m_Reader.ReadBytes(n1 * 4);
                        if (bytes.Length == 0) continue;
                        offset = 0;
                        for (int k = 0; k < n1; k++)
                        {
                            res[k][j][i] = BitConverter.ToSingle(bytes, offset);
                            offset += 4;
                        }
                    }
                }
            }

            // Masking runs after the stream is closed; it indexes BedMap with the same cell index
            // used for the reads.
            if (!wasOpen) Close();

            // mask some cells out of the domain to nan
            for (int j = 0; j < nches; j++)
            {
                var idx = cellIdx == null ? j : cellIdx[j];
                for (int i = 0; i < nc; i++)
                    for (int k = 0; k < n1; k++)
                    {
                        // NBL results are masked the same way as float parameters.
                        res[k][j][i] = m_model.SedimentBed.BedMap[idx] > 0 ? res[k][j][i] : float.NaN;
                    }
            }

            return res;
        }


        /// <summary>
        /// Selects the per-cell reader: total masses and fractions are built from other parameters,
        /// and everything else goes to the reader that matches the file version.
        /// </summary>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;

            switch (parId)
            {
                case Parameters.SFBDCCP: return GetCellBedMass(timeIdx, cellIdx);
                case Parameters.BFRAC: return GetCellBedFrac(timeIdx, cellIdx);
                default:
                    // The same version rule as ReadData applies; version 8400 and later use
                    // ReadCell_084.
                    if (m_ver == 108 && m_model.isAQModel) res = ReadData_v0108_BedOrg_AQ_Cell(parId, timeIdx, cellIdx);
                    else if (m_ver < 8400) res = ReadData_v08_3_BedOrg_Cell(parId, timeIdx, cellIdx);
                    else res = ReadCell_084(parId, timeIdx, cellIdx, true);
                    return res;
            }
        }

        /// <summary>
        /// Reads a parameter, aggregates it over layers, then selects one class. The aggregation
        /// uses m_TopLayer and m_Thickness, which only a full-grid ReadData refreshes; a call with
        /// cellIdx does not update them.
        /// </summary>
        public float[] ReadOtherBeds(Parameters parId, int timeIdx, int lyrIdx = 0, int clsIdx = 1, object dist = null, int[] cellIdx = null)
        {
            var sedBed = m_model.SedimentModule;
            var bedVars = ReadData(parId, timeIdx, cellIdx);
            var otherBeds = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, bedVars, cellIdx);
            var otherArr = VerticalAggregation.AggregationByClass(otherBeds, clsIdx);

            return otherArr;
        }


        /// <summary>
        /// Computes one porosity per cell. Layer index 0 gives the thickness-weighted mean over all
        /// layers, and any other index goes through the vertical aggregation with class 1.
        /// </summary>
        private float[] GetBedPorosity(int timeIdx, int lyrIdx, object dist, int[] cellIdx = null)
        {
            int ts = timeIdx == 0 ? 0 : 1;

            int sCnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var result = new float[sCnt];
            var sedData = m_model.SedimentModule;
            var sedBed = m_model.SedimentBed;

            float[][][] porosity = ReadData(Parameters.BPOR, timeIdx, cellIdx);

            // Example: thicknesses 1 and 3 with porosities 0.4 and 0.6 give (0.4 + 1.8) / 4 =
            // 0.55. A cell with zero total thickness gets 0.
            if (lyrIdx == 0)
            {
                float btm, dp;
                float[][][] thickness = ReadData(Parameters.BELV, timeIdx, cellIdx);
                for (int i = 0; i < sCnt; ++i)
                {
                    btm = thickness[0][i].Sum();
                    dp = 0;
                    if (btm > 0)
                    {
                        for (int k = 0; k < m_model.KB; ++k)
                            dp += porosity[0][i][k] * thickness[0][i][k];
                        dp /= btm;
                    }
                    result[i] = (float)Math.Round(dp, 4);
                }
            }
            else
            {
                var porosities = VerticalAggregation.AggregationBed(m_model, lyrIdx, dist, m_TopLayer, m_Thickness, porosity, cellIdx);
                result = VerticalAggregation.AggregationByClass(porosities, 1);
            }

            return result;
        }


        /// <summary>
        /// Returns the shared mass array from the last full-grid decode; neither argument is used.
        /// </summary>
        public float[][][] GetBedMass(int timeIdx, int[] cellIdx = null)
        {
            return m_Mass;
        }

        /// <summary>
        /// Builds total bed mass per class for selected cells from the cohesive and non-cohesive
        /// per-cell reads, with cohesive classes first.
        /// </summary>
        public float[][][] GetCellBedMass(int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;
            int ts = timeIdx == 0 ? 0 : 1;

            int sCnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref res, m_NSED + m_NSND, sCnt, m_KB);

            float[][][] C1D = ReadCellData(Parameters.SFBDCP, timeIdx, cellIdx);
            float[][][] C2D = ReadCellData(Parameters.SFBDNCP, timeIdx, cellIdx);

            // Null is returned only when both reads fail; if just one fails, its classes keep
            // their allocated values.
            if (C1D == null && C2D == null) return null;

            int i, k;
            for (long j = 0; j < sCnt; ++j)
                for (k = 0; k < m_KB; ++k)
                {
                    float sum = 0;
                    if (C1D != null) for (i = 0; i < m_NSED; i++) { res[i][j][k] = C1D[i][j][k]; sum += C1D[i][j][k]; }
                    if (C2D != null) for (i = 0; i < m_NSND; i++) { res[i + m_NSED][j][k] = C2D[i][j][k]; sum += C2D[i][j][k]; }
                    // A layer whose summed mass is at or below EPSILON6 has every class set to 0,
                    // including classes copied just before.
                    if (sum <= Constants.EPSILON6) for (i = 0; i < m_NSED + m_NSND; i++) res[i][j][k] = 0.0f;
                }

            return res;
        }

        /// <summary>
        /// Builds class fractions for selected cells. Files below version 107 use the stored
        /// fraction parameters; later versions divide each class mass by the layer mass.
        /// </summary>
        public float[][][] GetCellBedFrac(int timeIdx, int[] cellIdx = null)
        {
            int ts = timeIdx == 0 ? 0 : 1;

            float[][][] res = null;
            int nsc = m_NSED + m_NSND;
            int ncl = cellIdx == null ? m_LC : cellIdx.Length;
            ArrayResize.Resize3D(ref res, nsc, ncl, KB);

            var sedBed = m_model.SedimentModule;
            var sedData = m_model.SedimentBed;

            if (Version < 107)// this should not happen
            {
                float[][][] C1D = ReadCellData(Parameters.SFBDC, timeIdx, cellIdx);
                float[][][] C2D = ReadCellData(Parameters.SFBDNC, timeIdx, cellIdx);
                if (C1D == null && C2D == null) return null;
                for (long i = 0; i < ncl; ++i)
                {
                    if (C1D != null) for (int n1 = 0; n1 < m_NSED; ++n1)
                            for (int k = 0; k < m_KB; ++k) res[n1][i][k] = C1D[n1][i][k];
                    if (C2D != null) for (int n2 = 0; n2 < m_NSND; ++n2)
                            for (int k = 0; k < m_KB; ++k) res[n2 + m_NSED][i][k] = C2D[n2][i][k];
                }
            }
            else
            {
                // Fractions come from GetCellBedMass, so they depend on the per-cell reads, not on
                // m_Mass.
                float[][][] C3D = GetCellBedMass(timeIdx, cellIdx);
                if (C3D == null) return null;
                float[][] massLayer = sedData.GetAllClassesMass(C3D, cellIdx, 0);
                for (long i = 0; i < ncl; ++i)
                {
                    for (int k = 0; k < KB; ++k)
                    {
                        // Layers with mass at or below EPSILON6 get NaN here, while GetBedFrac
                        // gives 0. For example, masses 1 and 3 with a layer mass of 4 give 0.25
                        // and 0.75.
                        float cs = massLayer[i][k] > Constants.EPSILON6 ? 1f / massLayer[i][k] : 0;
                        for (int n1 = 0; n1 < nsc; ++n1)
                            res[n1][i][k] = cs == 0 ? float.NaN : C3D[n1][i][k] * cs;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Full-grid fractions from the cached arrays. Files below version 107 return m_Fraction
        /// itself, and later versions compute fractions from m_Mass into a new array.
        /// </summary>
        public float[][][] GetBedFrac(int timeIdx, int[] cellIdx = null)
        {
            int ts = timeIdx == 0 ? 0 : 1;

            float[][][] res = null;
            int nsc = m_NSED + m_NSND;
            int ncl = cellIdx == null ? m_LC : cellIdx.Length;
            ArrayResize.Resize3D(ref res, nsc, m_LC, KB);

            var sedBed = m_model.SedimentModule;
            var sedData = m_model.SedimentBed;

            if (Version < 107)
            {
                res = m_Fraction;// share memory
            }
            else
            {
                float[][][] C3D = m_Mass; // share memory
                if (C3D == null) return null;
                // m_MassLayer is computed here only if no read has set it yet.
                if (m_MassLayer == null) m_MassLayer = sedData.GetAllClassesMass(m_Mass, null, 0);
                float[][] massLayer = m_MassLayer;
                for (long i = 0; i < LC; ++i)
                {
                    for (int k = 0; k < KB; ++k)
                    {
                        // cs is the inverse of the layer mass, or 0 when that mass is at or below
                        // EPSILON6, which makes every class fraction of that layer 0.
                        float cs = massLayer[i][k] > Constants.EPSILON6 ? 1f / massLayer[i][k] : 0;
                        for (int n1 = 0; n1 < nsc; ++n1)
                            res[n1][i][k] = m_Mass[n1][i][k] * cs;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Compares workspace times using the sediment-bed frequency from the model's JSON input
        /// linkages as the stride.
        /// </summary>
        public override bool GetTimesMatch(double[] wsTimes)
        {
            return GetTimesMatchStrided(wsTimes, m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency);
        }
    }
}
