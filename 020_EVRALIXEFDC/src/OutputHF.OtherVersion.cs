using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Base for the high-frequency binary readers: a file is a header of m_HeaderSize bytes
    /// followed by one fixed-size block of m_BlockSize bytes per time step, so any value is found
    /// by arithmetic rather than by scanning.
    /// </summary>
    public abstract class OutputHF : Output
    {
        public OutputHF(Model model, string fileName = "") : base(model, fileName) { }

        /// <summary>
        /// Fills m_Times with the time stamp of every snapshot; the file is opened here only if it
        /// was closed on entry, and closed again only in that case.
        /// </summary>
        protected double[] ReadTimeDouble(IODiagnostic diag = null, double[] wsTimes = null) //from binary output file
        {
            try
            {
                var isOpen = m_IsOpened;
                if (!isOpen) Open(false);

                var iSteps = SnapShots;

                m_Times = new double[iSteps];

                if (diag != null)
                {
                    diag.Text = "Reading output times...";
                    diag.Reset(iSteps);
                    diag.isWriteLog = false;
                }

                var offSet = m_HeaderSize + m_TimeOffset;

                // The last step is read first so the final time is known even when the loop below
                // is cancelled part way.
                m_Stream.Position = offSet + (iSteps - 1) * m_BlockSize;
                m_Times[iSteps - 1] = m_Reader.ReadDouble();

                Utilities.isEscape = false;
                for (var ti = 0; ti < iSteps; ti++)
                {
                    // On cancel the loop stops and the unread entries stay 0, so callers can get a
                    // partly filled array.
                    if (Common.Utilities.AskToESC("Loading Data") ||   // Ask uses by keyboard cancel operation. 
                        Common.Utilities.isEscape)
                        break;

                    // Time of step ti sits at header + time offset + ti * block size; with header
                    // 16, offset 0 and block 1000, step 3 is at byte 3016.
                    m_Stream.Position = offSet + ti * m_BlockSize;

                    m_Times[ti] = m_Reader.ReadDouble();

                    if (iSteps > 1000 && ti % 1000 == 0)
                        Console.WriteLine($@"Complete: {(ti / (float)iSteps) * 100:F1}%");
                }

                if (diag != null)
                {
                    diag.isWriteLog = true;
                    diag.Text = "Complete reading output times.";
                    diag.Done();
                }

                if (!isOpen) Close();

                return m_Times;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // On any failure the partly filled array is returned instead of throwing.
                return m_Times;
            }

        }

        public override double[] ReadTimes(bool forced = false, IODiagnostic diag = null)
        {
            // A non-short-circuit OR: both operands are evaluated, and times are reread whenever
            // forced is set.
            if (Times == null | forced)
                if (System.IO.File.Exists(m_FileName))
                {
                    // Before its first scan the block size is unknown, so the file must be open.
                    if (!m_IsOpened && m_BlockSize <= 0) return null;
                    Times = ReadTimeDouble(diag);
                }
                else Times = null;

            return Times;
        }

        /// <summary>
        /// The function will return a single cell's data from the output file of 1 time snapshot.
        /// The current stream position in the output stream must be at the start of the data being read.
        /// </summary>
        /// <param name="cellIdx"></param>
        /// <param name="timeIdx">The index of the time snapshot</param>
        /// <param name="k">The index of the layer from 1 to KC</param>
        /// <returns></returns>
        public float ReadCellData(int cellIdx, int timeIdx, int k = -1)
        {
            // Position = header + timeIdx * block + field offset + cellIdx * cell size; k is not
            // used, so the value read is the first float of the cell.
            m_Stream.Position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + (cellIdx * m_CellSize);
            return m_Reader.ReadSingle();
        }

    }
}
