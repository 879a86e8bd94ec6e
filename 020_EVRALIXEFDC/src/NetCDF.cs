/*
 * Serves as a base for writing model results to NetCDF, holding the model, a list of NCDF entries
 * with a Selected flag, and the error text. The constructor aligns the NetCDF output window with
 * the run's start and end times. Helpers check which entries are selected, report NetCDF return
 * codes, turn a date window into an index range over times in days, and copy a slice of a 3D
 * array. Close releases a NetCDF handle and then closes the model's result readers through
 * OutputFiles, which also reopens those readers when called with true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
public class NetCDF
    {
        public List<NCDF> ListNCDF
        {
            get{
                return m_listNCDF;
            }
            set
            {
                m_listNCDF = value;
            }
        }
        public string ErrorMessage 
        {
            get { return m_error; }
        }
        protected BackgroundWorker backgroundWorker = null;
        /// <summary>
        /// Follows the netCDF convention where variable id -1 addresses global attributes rather
        /// than a variable.
        /// </summary>
        protected const int NC_GLOBAL = -1;
        protected const float missing_value = -999;
        public int[] Flags;
        protected List<NCDF> m_listNCDF = new List<NCDF>();
        protected Model m_model;
        protected string m_error;

        /// <summary>
        /// Overwrites any configured NetcdfOut Begin and End with the run's StartTime and EndTime,
        /// so the output window always covers the whole run after construction. Flags starts as 50
        /// zeros.
        /// </summary>
        public NetCDF(Model model, BackgroundWorker backgroundWorker1)
        {
            m_model = model;
            model.JsonInputData.Linkages.NetcdfOut.Begin = model.JsonInputData.RunControl.Timing.StartTime;
            model.JsonInputData.Linkages.NetcdfOut.End = model.JsonInputData.RunControl.Timing.EndTime;
            Flags = new int[50];
            backgroundWorker = backgroundWorker1;
        }

        /// <summary>
        /// Finds the first entry with a matching ID. It returns false when no entry has that ID or
        /// when that entry is not selected; with duplicate IDs only the first counts.
        /// </summary>
        protected bool IsNCDF(int id)
        {
            NCDF ncdf = m_listNCDF.FirstOrDefault(n => n.ID == id);

            return (ncdf != null && m_listNCDF.FirstOrDefault(n => n.ID == id).Selected == true);
        }

        /// <summary>
        /// True when at least one entry in the list is selected; an empty list gives false.
        /// </summary>
        protected bool IsNCDF()
        {
            return m_listNCDF.FirstOrDefault(n => n.Selected == true) != null;
        }

        /// <summary>
        /// Closes the NetCDF handle first, then closes every result reader whose .out file exists.
        /// It returns ret unchanged, so a caller can write "return Close(id, false);" on an error
        /// path and "return Close(id, true);" on success.
        /// </summary>
        protected bool Close(int id, bool ret)
        {
            EVRALIX.Common.DataFormats.NetCDFWrapper.Close(id);
            OutputFiles(false);
            return ret;
        }

        /// <summary>
        /// Scans the work folder's "#output" subfolder for .out files and opens or closes the
        /// matching reader on m_model.Results, depending on open. Directory.GetFiles throws if that
        /// folder does not exist.
        /// </summary>
        protected void OutputFiles(bool open)
        {
            string folder = Path.Combine(m_model.WorkPath, "#output\\");
            string[] files = Directory.GetFiles(folder, "*.out");

            // Names are compared in upper case, so "ee_ws.out" and "EE_WS.OUT" both match. Files
            // with other names are ignored, and a reader whose file is absent is left as it is.
            foreach (string file in files)
            {
                switch(Path.GetFileName(file).ToUpper())
                {
                    case "EE_BC.OUT":
                        // Each case does nothing when the reader is null. It opens only a reader
                        // that is not yet opened and closes only one that is, so calling this
                        // twice in the same mode has no further effect.
                        if (open)
                        {
                            if(m_model.Results.OutputBC != null && m_model.Results.OutputBC.IsOpened == false)
                            {
                                // The BC reader is opened with no argument, unlike every other
                                // case, which passes false.
                                m_model.Results.OutputBC.Open();
                            }
                        }
                        else if (m_model.Results.OutputBC != null && m_model.Results.OutputBC.IsOpened)
                        {
                            m_model.Results.OutputBC.Close();
                        }
                        break;
                    case "EE_WS.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputWS != null && m_model.Results.OutputWS.IsOpened == false)
                            {
                                m_model.Results.OutputWS.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputWS != null && m_model.Results.OutputWS.IsOpened)
                        {
                            m_model.Results.OutputWS.Close();
                        }
                        break;
                    case "EE_VEL.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputVel != null && m_model.Results.OutputVel.IsOpened == false)
                            {
                                m_model.Results.OutputVel.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputVel != null && m_model.Results.OutputVel.IsOpened)
                        {
                            m_model.Results.OutputVel.Close();
                        }
                        break;
                    case "EE_WC.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputWC != null && m_model.Results.OutputWC.IsOpened == false)
                            {
                                m_model.Results.OutputWC.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputWC != null && m_model.Results.OutputWC.IsOpened)
                        {
                            m_model.Results.OutputWC.Close();
                        }
                        break;
                    case "EE_WQ.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputWQ != null && m_model.Results.OutputWQ.IsOpened == false)
                            {
                                m_model.Results.OutputWQ.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputWQ != null && m_model.Results.OutputWQ.IsOpened)
                        {
                            m_model.Results.OutputWQ.Close();
                        }
                        break;
                    case "EE_BED.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputBedORG != null && m_model.Results.OutputBedORG.IsOpened == false)
                            {
                                m_model.Results.OutputBedORG.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputBedORG != null && m_model.Results.OutputBedORG.IsOpened)
                        {
                            m_model.Results.OutputBedORG.Close();
                        }
                        break;
                    case "EE_SEDZLJ.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputBedZLJ != null && m_model.Results.OutputBedZLJ.IsOpened == false)
                            {
                                m_model.Results.OutputBedZLJ.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputBedZLJ != null && m_model.Results.OutputBedZLJ.IsOpened)
                        {
                            m_model.Results.OutputBedZLJ.Close();
                        }
                        break;
                    case "EE_SD.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputSD != null && m_model.Results.OutputSD.IsOpened == false)
                            {
                                m_model.Results.OutputSD.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputSD != null && m_model.Results.OutputSD.IsOpened)
                        {
                            m_model.Results.OutputSD.Close();
                        }
                        break;
                    case "EE_RPEM.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputRPEM != null && m_model.Results.OutputRPEM.IsOpened == false)
                            {
                                m_model.Results.OutputRPEM.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputRPEM != null && m_model.Results.OutputRPEM.IsOpened)
                        {
                            m_model.Results.OutputRPEM.Close();
                        }
                        break;
                    case "EE_DRIFTER.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputLPT != null && m_model.Results.OutputLPT.IsOpened == false)
                            {
                                m_model.Results.OutputLPT.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputLPT != null && m_model.Results.OutputLPT.IsOpened)
                        {
                            m_model.Results.OutputLPT.Close();
                        }
                        break;
                    case "EE_ARRAYS.OUT":
                        if (open)
                        {
                            if (m_model.Results.OutputArray != null && m_model.Results.OutputArray.IsOpened == false)
                            {
                                m_model.Results.OutputArray.Open(false);
                            }
                        }
                        else if (m_model.Results.OutputArray != null && m_model.Results.OutputArray.IsOpened)
                        {
                            m_model.Results.OutputArray.Close();
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Returns false for NC_NOERR. For any other code it sends message to the diagnostic output
        /// with the flag true and returns true; the code itself is not passed on, so the message
        /// must describe the failure.
        /// </summary>
        protected bool IsError(int ret, string message)
        {
            if (ret == (int)NC_Error.NC_NOERR)
            {
                return false;
            }
            EVRALIX.Common.IODiagnostic.Instance.SetText(message, true);
            return true;
        }

        /// <summary>
        /// Converts from and to into days since BaseDate and scans times, which is read as days on
        /// the same base. iStart becomes the first index with a time at or after from, and iEnd the
        /// first index at or after iStart with a time at or after to, giving the half-open range
        /// [iStart, iEnd) for ascending times. Example: times {0, 1, 2, 3}, from 1 day and to 2.5
        /// days after BaseDate give iStart 1 and iEnd 3. If every time is before from, both equal
        /// times.Length.
        /// </summary>
        protected void FindTimes(double[] times, DateTime from, DateTime to, out int iStart, out int iEnd)
        {
            double dstart = (from - m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
            double dend = (to - m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;

            iStart = 0;
            while (iStart < times.Length && times[iStart] < dstart)
                iStart++;
            // Starting iEnd at iStart keeps iEnd >= iStart, so the range is empty rather than
            // negative when to is not after from.
            iEnd = iStart;

            while (iEnd< times.Length && times[iEnd]<dend)
                iEnd++;
        }
        public int m_OutStep = 1;


        /// <summary>
        /// Copies NC consecutive blocks of data, starting at pos, into a new array of NC by LC by
        /// KC, using the grid's LC and KC. Example: pos 3 and NC 2 copy data[3] and data[4] into
        /// data2[0] and data2[1]. data must hold at least pos + NC blocks, each with at least LC
        /// rows of KC values, or the loop throws IndexOutOfRangeException.
        /// </summary>
        protected float[][][] ExtractWQData(float[][][] data, int pos, int NC)
        { 
            int LC = m_model.Grid.LC;
            int KC = m_model.Grid.KC;

            float[][][] data2 = null;
            // data2 is passed in as null so that Resize3D supplies the array the loop below fills.
            ArrayResize.Resize3D(ref data2,NC,LC,KC);
 
            for (int i = 0; i < NC; i++)
            {
                for (int j = 0; j < LC; j++)
                {
                    for (int k = 0; k < KC; k++)
                    {
                        data2[i][j][k] = data[pos + i][j][k];
                    }
                }
            }
            return data2;
        }


    }
}
