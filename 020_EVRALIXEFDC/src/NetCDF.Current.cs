/*
 * Holds the shared state for NetCDF output: snapshot frequency, compression level, fill value,
 * time window, a 50-entry Flags array and a list of selectable NCDF items. IsNCDF answers
 * selection questions against that list. Close shuts a NetCDF handle through NetCDFWrapper and
 * then closes every open result reader whose .out file sits in the model's output folder. IsError
 * turns a nonzero return code into a diagnostic message. FindTimes and ExtractWQData cut time and
 * constituent ranges out of result arrays. Snapshot, Subset and Location are plain setting
 * holders, and Subset copies its locations deeply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.SystemHelpers;
using System.ComponentModel;
namespace EVRALIX.EFDC
{
	public class NetCDF
	{
		#region Declarations

		/// <summary>
		/// Same value as the netCDF library's NC_GLOBAL, the variable id used to address global
		/// attributes.
		/// </summary>
		protected const int NC_GLOBAL = -1;
		protected const float missing_value = -999f;

		public double NCFREQ = 60;	// Snapshot output frequency (min)
		public int DEFLEV = 2;		// Compression Level (1-9)
		public double BLK = -999;		// Fill value
		public string PROJ = "";		// Map projection
		public int Type = 1;

		public int m_OutStep = 1;		// Output subsample interval
		public int INCOUT;			// Max. No. of steps in single netCDF file
		/// <summary>
		/// Allocated with 50 entries in the constructor, so valid indices run from 0 to 49; every
		/// entry starts at 0.
		/// </summary>
		public int[] Flags;

		/// <summary>
		/// Items are matched by ID in IsNCDF; with duplicate IDs only the first match counts.
		/// </summary>
		protected List<NCDF> m_listNCDF = new List<NCDF>();

		protected BackgroundWorker backgroundWorker;
		protected Model m_model;
		protected string m_error;
		public double TBegin { get; set; }
		public double TEnd { get; set; }
		public List<NCDF> ListNCDF
		{
			get { return m_listNCDF; }
			set { m_listNCDF = value; }
		}
		public string ErrorMessage
		{
			get { return m_error; }
		}
		#endregion

		#region Constructor

		/// <summary>
		/// TBegin and TEnd are copied from the model's timing, so they can be narrowed later
		/// without changing the model.
		/// </summary>
		public NetCDF(Model model, BackgroundWorker backgroundWorker1)
		{
			m_model = model;
			TBegin = model.Timing.TBEGIN;
			TEnd = model.Timing.TEND;
			Flags = new int[50];
			backgroundWorker = backgroundWorker1;
		}

		#endregion

		#region methods

		/// <summary>
		/// Returns false when no item carries the ID, otherwise that item's Selected flag; the
		/// second lookup finds the same first match.
		/// </summary>
		protected bool IsNCDF(int id)
		{
			NCDF item = m_listNCDF.FirstOrDefault(n => n.ID == id);
			if (item == null) return false;

			return m_listNCDF.FirstOrDefault(n => n.ID == id).Selected;
		}

		/// <summary>
		/// True when at least one item is selected; an empty list gives false.
		/// </summary>
		protected bool IsNCDF()
		{
			return m_listNCDF.FirstOrDefault(n => n.Selected) != null;
		}

		/// <summary>
		/// Passes ret straight through, so a caller can close the handle and release the result
		/// readers in one statement such as return Close(id, false).
		/// </summary>
		protected bool Close(int id, bool ret)
		{
			NetCDFWrapper.Close(id);

			OutputFiles(false);
			return ret;
		}

		/// <summary>
		/// Lists the *.out files under the "#output" folder of WorkPath and opens or closes the
		/// reader tied to each known file name. Names are compared in upper case, so file-name case
		/// does not matter. Readers that are null, or already in the requested state, are skipped,
		/// so repeated calls do nothing extra. Unknown file names are ignored. A reader whose file
		/// is absent is never touched. Directory.GetFiles throws if the folder does not exist.
		/// </summary>
		protected void OutputFiles(bool open)
		{
			string workPath = m_model.WorkPath;
			string outPath = Path.Combine(workPath, "#output\\");
			var files = Directory.GetFiles(outPath, "*.out");
			foreach (var fl in files)
			{
				switch (Path.GetFileName(fl).ToUpper())
				{
					case "EE_BC.OUT":
						if (open)
						{
							if (m_model.Results.OutputBC == null || m_model.Results.OutputBC.IsOpened) break;
							m_model.Results.OutputBC.Open();
						}
						else
						{
							if (m_model.Results.OutputBC == null || !m_model.Results.OutputBC.IsOpened) break;
							m_model.Results.OutputBC.Close();
						}
						break;
					case "EE_WS.OUT":
						if (open)
						{
							if (m_model.Results.OutputWS == null || m_model.Results.OutputWS.IsOpened) break;
							m_model.Results.OutputWS.Open(false);
						}
						else
						{
							if (m_model.Results.OutputWS == null || !m_model.Results.OutputWS.IsOpened) break;
							m_model.Results.OutputWS.Close();
						}
						break;
					case "EE_VEL.OUT":
						if (open)
						{
							if (m_model.Results.OutputVel == null || m_model.Results.OutputVel.IsOpened) break;
							m_model.Results.OutputVel.Open(false);
						}
						else
						{
							if (m_model.Results.OutputVel == null || !m_model.Results.OutputVel.IsOpened) break;
							m_model.Results.OutputVel.Close();
						}
						break;
					case "EE_WC.OUT":
						if (open)
						{
							if (m_model.Results.OutputWC == null || m_model.Results.OutputWC.IsOpened) break;
							m_model.Results.OutputWC.Open(false);
						}
						else
						{
							if (m_model.Results.OutputWC == null || !m_model.Results.OutputWC.IsOpened) break;
							m_model.Results.OutputWC.Close();
						}
						break;
					case "EE_WQ.OUT":
						if (open)
						{
							if (m_model.Results.OutputWQ == null || m_model.Results.OutputWQ.IsOpened) break;
							m_model.Results.OutputWQ.Open(false);
						}
						else
						{
							if (m_model.Results.OutputWQ == null || !m_model.Results.OutputWQ.IsOpened) break;
							m_model.Results.OutputWQ.Close();
						}
						break;
					case "EE_BED.OUT":
						if (open)
						{
							if (m_model.Results.OutputBedORG == null || m_model.Results.OutputBedORG.IsOpened) break;
							m_model.Results.OutputBedORG.Open(false);
						}
						else
						{
							if (m_model.Results.OutputBedORG == null || !m_model.Results.OutputBedORG.IsOpened) break;
							m_model.Results.OutputBedORG.Close();
						}
						break;
					case "EE_SEDZLJ.OUT":
						if (open)
						{
							if (m_model.Results.OutputBedZLJ == null || m_model.Results.OutputBedZLJ.IsOpened) break;
							m_model.Results.OutputBedZLJ.Open(false);
						}
						else
						{
							if (m_model.Results.OutputBedZLJ == null || !m_model.Results.OutputBedZLJ.IsOpened) break;
							m_model.Results.OutputBedZLJ.Close();
						}
						break;
					case "EE_SD.OUT":
						if (open)
						{
							if (m_model.Results.OutputSD == null || m_model.Results.OutputSD.IsOpened) break;
							m_model.Results.OutputSD.Open(false);
						}
						else
						{
							if (m_model.Results.OutputSD == null || !m_model.Results.OutputSD.IsOpened) break;
							m_model.Results.OutputSD.Close();
						}
						break;
					case "EE_RPEM.OUT":
						if (open)
						{
							if (m_model.Results.OutputRPEM == null || m_model.Results.OutputRPEM.IsOpened) break;
							m_model.Results.OutputRPEM.Open(false);
						}
						else
						{
							if (m_model.Results.OutputRPEM == null || !m_model.Results.OutputRPEM.IsOpened) break;
							m_model.Results.OutputRPEM.Close();
						}
						break;
					case "EE_DRIFTER.OUT":
						if (open)
						{
							if (m_model.Results.OutputLPT == null || m_model.Results.OutputLPT.IsOpened) break;
							m_model.Results.OutputLPT.Open(false);
						}
						else
						{
							if (m_model.Results.OutputLPT == null || !m_model.Results.OutputLPT.IsOpened) break;
							m_model.Results.OutputLPT.Close();
						}
						break;
					case "EE_ARRAYS.OUT":
						if (open)
						{
							// Same skip rule as the other cases, written as a single condition.
							if (m_model.Results.OutputArray != null && !m_model.Results.OutputArray.IsOpened) m_model.Results.OutputArray.Open(false);
						}
						else
						{
							if (m_model.Results.OutputArray != null && m_model.Results.OutputArray.IsOpened) m_model.Results.OutputArray.Close();
						}
						break;
				}
			}
		}

		/// <summary>
		/// A code of 0 means success and leaves the diagnostic untouched; any other code puts the
		/// message on diag and returns true.
		/// </summary>
		protected bool IsError(int ret, string message, EVRALIX.Common.IODiagnostic diag)
		{
			if (ret == 0) return false;

			diag.SetText(message);
			return true;
		}

		/// <summary>
		/// Same rule as the overload above, but writes to the shared IODiagnostic instance.
		/// </summary>
		protected bool IsError(int ret, string message)
		{
			if (ret == 0)
			{
				return false;
			}
			EVRALIX.Common.IODiagnostic.Instance.SetText(message, true);
			return true;
		}

		/// <summary>
		/// Converts both dates to days since the model's DateBase and scans times linearly, so
		/// times must be ascending and use the same day units. iStart is the first index at or
		/// after start, and iEnd is the first index at or after end, which makes end exclusive.
		/// Example: times {0,1,2,3}, start 1.5, end 3 gives iStart 2 and iEnd 3. If every time is
		/// before start, both results equal times.Length.
		/// </summary>
		protected void FindTimes(double[] times, DateTime from, DateTime to, out int iStart, out int iEnd)
		{
			double start = from.Subtract(m_model.Timing.DateBase).TotalDays;
			double end = to.Subtract(m_model.Timing.DateBase).TotalDays;

			iStart = 0;
			while (iStart < times.Length && times[iStart] < start) iStart++;
			// Starting from iStart keeps iEnd >= iStart, even when to is earlier than from.
			iEnd = iStart;
			while (iEnd < times.Length && times[iEnd] < end) iEnd++;

		}

		/// <summary>
		/// Copies NC consecutive constituent slices, beginning at pos, into a new NC×LC×KC array
		/// sized from the grid. For example, pos 3 and NC 2 move data[3] and data[4] to ret[0] and
		/// ret[1]. data must hold at least pos+NC slices, each at least LC×KC, or indexing throws.
		/// </summary>
		protected float[][][] ExtractWQData(float[][][] data, int pos, int NC)
		{
			int LC = m_model.Grid.LC;
			int KC = m_model.Grid.KC;

			float[][][] ret = null;
			ArrayResize.Resize3D(ref ret, NC, LC, KC);

			for (int n = 0; n < NC; n++)
			{
				for (int l = 0; l < LC; l++)
				{
					for (int k = 0; k < KC; k++)
					{
						ret[n][l][k] = data[pos + n][l][k];
					}
				}
			}
			return ret;
		}
		#endregion
	}


	#region sub-classes

	public class Snapshot
	{
		public DateTime Time { get; set; }
		public double Julian { get; set; }
		public float Duration { get; set; }
		public float Interval { get; set; }
	}

	public class Subset
	{
		public DateTime Time { get; set; }
		public double Julian { get; set; }
		public float Duration { get; set; }
		public float Interval { get; set; }
		public List<Location> Locations = new List<Location>();

		/// <summary>
		/// Copies the scalar settings, then rebuilds Locations with new Location objects, so later
		/// edits to sub's locations do not reach this copy. If sub is this same object, Clear
		/// empties the list before it is read, and Locations ends empty.
		/// </summary>
		public void UpdateSetting(Subset sub)
		{
			Time = sub.Time;
			Julian = sub.Julian;
			Duration = sub.Duration;
			Interval = sub.Interval;
			Locations.Clear();
			foreach (var loc in sub.Locations)
			{
				var l = new Location();
				l.UpdateSetting(loc);
				Locations.Add(l);
			}
		}
	}

	public class Location
	{
		public string Name { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public int I;
		public int J;

		/// <summary>
		/// Copies all five values from loc.
		/// </summary>
		public void UpdateSetting(Location loc)
		{
			Name = loc.Name;
			X = loc.X;
			Y = loc.Y;
			I = loc.I;
			J = loc.J;
		}
	}
	#endregion
}
