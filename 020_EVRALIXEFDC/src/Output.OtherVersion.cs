using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
	public abstract class Output
	{
		protected bool m_IsOpened;
		protected bool m_IsScanned;
		protected string m_FileName = string.Empty;
		protected bool m_VersionValid = true;
		protected Model m_model;
		protected System.IO.FileStream m_Stream;
		protected BinaryReader m_Reader;

		protected long m_FileSize;
		protected int m_ver;
		protected int m_verMax;
		protected int m_IC, m_JC, m_LC, m_KC, m_KB;
		protected int m_NSED, m_NSED2, m_NSND;
		protected int m_NTOX, m_NDYE = 1;
		protected int m_Cell3D;  
		protected int m_IGRIDV;
		protected long m_HeaderSize;
		protected int m_LayerSize;
		protected int m_CellSize;
		protected long[] m_CellSize83 = null;
		protected long[] m_CellOffset = null; 
		protected long m_BlockSize;
		protected long m_FieldSize;
		protected int m_TimeOffset;
		protected int m_FieldOffset;
		protected double[] m_Times;
		protected bool m_TimeIsDouble;
		protected int[] m_IsTran = new int[7];
		protected long m_TimeIdx = -1;
		protected byte[] m_Buffer;
		protected bool m_isWS;
		protected float[] m_SedDia;

		public bool ComputedSGZ = false;
		protected Dictionary<Parameters, OutputItem> m_items = new Dictionary<Parameters, OutputItem>();

		public string ErrorMessage = "";
		public bool ForceSGZ = true;		
		public int Version => m_ver;
		public bool IsOpened => m_IsOpened;
		public bool IsScanned => m_IsScanned;
		public int LC => m_LC;
		public int KC => m_KC;
		public int KB => m_KB;
		public bool HasSalinity => m_IsTran[0] > 0;
		public bool HasTemperature => m_IsTran[1] > 0;
		public bool HasDye => m_IsTran[2] > 0;
		public bool HasShellfish => m_IsTran[3] > 0;
		public bool HasToxics => m_IsTran[4] > 0;
		public bool HasCohesive => m_IsTran[5] > 0;
		public bool HasNoncohesive => m_IsTran[6] > 0;
		public bool HasSediment => m_IsTran[5] > 0 || m_IsTran[6] > 0;

		public int NSED
		{
			get { return m_NSED; }
			set { m_NSED = value; }
		}
		public int NSED2
		{
			get { return m_NSED2; }
			set { m_NSED2 = value; }
		}
		public int NSND
		{
			get { return m_NSND; }
			set { m_NSND = value; }
		}
		public int NTOX
		{
			get { return m_NTOX; }
			set { m_NTOX = value; }
		}

		public Dictionary<Parameters, OutputItem> Items
		{
			get => m_items;
			set => m_items = value;
		}

		public double[] Times
		{
			get => m_Times;
			set => m_Times = value;
		}
		public float[] SedDia
		{
			get => m_SedDia;
			set => m_SedDia = value;
		}

		public void SetFileName(string filename)
		{
			m_FileName = filename;
		}

		public int SnapShots
		{ 
			get
			{
				if(m_BlockSize>0)
				{
					// Snapshot count is the whole number of fixed-size blocks after the header; a
					// partly written last block is dropped. Example: file 10,400 bytes, header
					// 400, block 1,000 gives 10 snapshots.
					return (int)Math.Floor((double)(m_FileSize - m_HeaderSize) / (double)m_BlockSize);
				}
				return 0;
			}
		}
		public int TotalCells3D(long id)
		{
			int n3D = 0;
			// Counts stored 3D values for cells before id, each cell holding KC - KL + 1 layers.
			// Cells past the grid are ignored.
			for (int i = 0; i < id; i++)
			{
				if (i < m_model.Grid.Cells.Count)
				{
					n3D += (m_KC - m_model.Grid.Cells[i].KL + 1);
				}
			}
			return n3D;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="model"></param>
		/// <param name="fileName"></param>
		public Output(Model model, string fileName = "")
		{
			m_model = model;
			m_IsOpened = false;
			m_IsScanned = false;
			m_IC = 0; 
			m_JC = 0;
			m_LC = 0; 
			m_FileSize = 0;
			m_HeaderSize = 0;
			m_CellSize = 0;
			m_BlockSize = 0;
			m_TimeOffset = 0;
			m_FieldOffset = 0;
			m_IsTran = new int[7];
			m_NSED = 0;
			m_NSED2 = 0;
			m_NSND = 0;
			m_KB = 0;
			m_KC = 0;
			m_NTOX = 0;
			m_FileName = fileName;
			// One cached byte offset per cell for the SGZ lookup; it is reset on every Open.
			m_CellOffset = new long[m_model.Grid.LC];
		}

		public virtual void Open(bool isScan = false)
		{
			Open(m_FileName, isScan);
		}
		/// <summary>
		/// Opens file for read
		/// </summary>
		/// <param name="fileName"></param>
		public virtual void Open(string fileName, bool isScan = false)
		{
			try
			{
				if (System.IO.File.Exists(fileName) == false)
				{
					return;
				}
				m_FileName = fileName;
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_FileName);
				m_FileSize = fileInfo.Length;
				// An empty file leaves the output unopened, and the callers' later stream reads
				// will then fail.
				if (m_FileSize > 0)
				{
					m_Stream = new System.IO.FileStream(m_FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
					m_Reader = new System.IO.BinaryReader(m_Stream);
					m_Stream.Position = 0;
					m_ver = m_Reader.ReadInt32();
					m_CellOffset = new long[m_model.Grid.LC];
					m_IsOpened = true;
					CheckVersion();
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex);
			}

		}
		
		/// <summary>
		/// Closes the file
		/// </summary>
		public virtual void Close()
		{
			if (m_IsOpened)
			{
				m_IsOpened = false;
				m_Reader.Close();
				m_Stream.Close();
			}
		}

		/// <summary>
		/// Add parameter
		/// </summary>
		/// <param name="id"></param>
		/// <param name="size"></param>
		/// <param name="type"></param>
		/// <param name="offset"></param>
		public int AddParam(Parameters id, int clsCnt, int lyrCnt, int compCnt, int index, Type type, int size, int offset)
		{
			// The byte count is element count times the managed size of the type. Example: 100
			// floats give 400 bytes. The return value is the next item's offset, so items must be
			// added in file order.
			int byteCnt = size * Marshal.SizeOf(type);
			OutputItem item = new OutputItem();
			item.SetSize(this, offset, byteCnt, type, index, compCnt, clsCnt, lyrCnt);
			// A duplicate id keeps the first item, yet the offset still advances past the
			// duplicate.
			if (!m_items.ContainsKey(id))
			{
				m_items.Add(id, item);
			}
			return offset + byteCnt;
		}

		/// <summary>
		/// Return true when the file format is the selective-withdrawal (SGZ)
		/// </summary>
		/// <param name="forceFormat">Force to recognize only version 7300 and 8300 </param>
		/// <returns></returns>
		public bool IsSGZ(bool forceFormat = false)
		{
			if (m_model.Grid.IGRIDV > 0)
			{
				// forceformat is for outputs that use the later WW version change. This will mask the cell differences. 
				if (m_ver >= 8300 || ((m_ver >= 7300 && m_model.ProjVersion > Versions.V20170117) & forceFormat))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Read times from output
		/// </summary>
		/// <param name="forced"></param>
		/// <returns></returns>
		public virtual double[] ReadTimes(bool forced = false, IODiagnostic diag = null)
		{
			// Times are cached after the first read; forced re-reads them. The non-short-circuit |
			// evaluates both operands, which has no side effect here.
			if (m_Times == null | forced == true)
			{
				double[] wsTimes = null;
				// Any output other than the WS file reuses the WS times when its last time
				// matches, which avoids seeking through every block.
				if (m_isWS == false)
				{
					wsTimes = m_model.Results.GetTimes(m_model.Results.OutputWS, forced, diag);
				}
				
				if (m_TimeIsDouble)
				{
					ReadTimeDouble(diag, wsTimes);
				}
				else
				{
					ReadTimeSingle(diag, wsTimes);
				}
				
			}
			// check for repeats of end of time file
			if (m_Times != null)
			{
				int count = m_Times.Length;
				// A first time of exactly 0 is replaced by the model start time so that restarted
				// runs line up with the other outputs.
				if (count > 0 && m_Times[0] == 0)
				{
					// time files are single, but suggest that this begins a 0.  Change to match restart
					m_Times[0] = m_model.Timing.TBEGIN;
				}
				int idx = -1;
				// Truncates at the first decrease in time, keeping entries 0..idx-1. Example:
				// times 1,2,3,2,3 give idx = 2 and keep 1,2.
				for (int i = 0; i < count - 1; i++)
				{
					if (m_Times[i] > m_Times[i + 1])
					{
						idx = i;
						if (diag == null)
						{
							break;
						}
						else
						{
							diag.Text = "The output times are corrupted.";
							break;
						}
					}
				}
				if (idx != -1)
				{
					count = idx;
					ArrayResize.Resize1D(ref m_Times, count);
				}
				// LinkLast uses count, which equals the array length whether or not the array was
				// truncated.
				if (m_Times.Length > 0)
				{
					// store for reading .dss files later
					m_model.Linkage.LinkFirst = m_Times[0];
					m_model.Linkage.LinkLast = m_Times[count-1];
				}
			}
			return m_Times;
		}

		/// <summary>
		/// Forces matching numeric string array of given array
		/// </summary>
		/// <param name="wsTimes"></param>
		public virtual void GetTimesMatch(double[] wsTimes)
		{
			// Copies the first SnapShots WS times index for index; wsTimes must hold at least
			// SnapShots values.
			int st = 0;
			for (int i = 0; i < SnapShots; i++)
			{
				m_Times[i] = wsTimes[i + st];
			}
		}
		/// <summary>
		/// Reads Double times from output
		/// </summary>
		/// <returns></returns>
		protected double[] ReadTimeDouble(IODiagnostic diag = null, double[] wsTimes = null)
		{
			try
			{
				bool isopen = m_IsOpened;
				if (isopen == false)
				{
					Open();
				}
				int count = SnapShots;
				m_Times = new double[count];
				if (diag != null) { diag.Text = "Reading output times..."; diag.Reset(count); diag.isWriteLog = false; }
				long tfirst = m_HeaderSize + m_TimeOffset;
				// The last time is read first so the WS match can be tested before all blocks are
				// read.
				m_Stream.Position = tfirst + (count - 1) * m_BlockSize;
				m_Times[count - 1] = m_Reader.ReadDouble();
				// As in the single-precision path, the WS times are reused only when the snapshot
				// counts match.
				if (wsTimes != null && count == wsTimes.Length && Utilities.IsClose(m_Times[count - 1], wsTimes[wsTimes.Length - 1]))
				{
					GetTimesMatch(wsTimes);
				}
				else
				{
					Utilities.isEscape = false;
					// An escape leaves the remaining entries at 0, which the ordering check in
					// ReadTimes then truncates.
					for (int i = 0; i < count; i++)
					{
						if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
						{
							break;
						}

						m_Stream.Position = tfirst + i * m_BlockSize;
						m_Times[i] = m_Reader.ReadDouble();
						if (count > 1000 && i % 1000 == 0) { Console.WriteLine($"Complete: {((float)i / (float)count * 100):F1}%"); }
					}
				}
				if (diag != null) { diag.isWriteLog = true; diag.Text = "Complete reading output times."; diag.Done(); }
				if (isopen == false)
				{
					Close();
				}
				return m_Times;
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex);
				return m_Times;
			}
		}

		/// <summary>
		/// Reads Single times for output
		/// </summary>
		/// <returns></returns>
		protected double[] ReadTimeSingle(IODiagnostic diag = null, double[] wsTimes = null)
		{
			try
			{
				bool isopen = m_IsOpened;
				if (isopen == false)
				{
					Open();
				}
				int count = SnapShots;
				m_Times = new double[count];
				if (diag != null) { diag.Text = "Reading output times..."; diag.Reset(count); }
				long tfirst = m_HeaderSize + m_TimeOffset;
				m_Stream.Position = tfirst + (count - 1) * m_BlockSize;
				m_Times[count - 1] = m_Reader.ReadSingle();
				if (wsTimes != null && count == wsTimes.Length && Utilities.IsClose(m_Times[count - 1], wsTimes[wsTimes.Length - 1]))
				{
					GetTimesMatch(wsTimes);
				}
				else
				{
					for (int i = 0; i < count; i++)
					{
						if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
						{
							break;
						}
						m_Stream.Position = tfirst + i * m_BlockSize;
						m_Times[i] = m_Reader.ReadSingle();

						// Stops at the first backward step; later entries stay 0.
						if (i > 0 && m_Times[i] < m_Times[i - 1])
						{
							if (diag == null)
							{
								break;
							}
							else
							{
								diag.Text = "The output times are corrupted.";
								diag.Done();
								break;
							}
						}
						if (count > 1000 && i % 1000 == 0) { Console.WriteLine($"Complete: {((float)i / (float)count * 100):F1}%"); }
					}
				}
				if (diag != null) { diag.isWriteLog = true; diag.Text = "Complete reading output times."; diag.Done(); }
				if (isopen == false)
				{
					Close();
				}
				return m_Times;
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex);
				return m_Times;
			}
		}

		/// <summary>
		/// Read buffer information at the timeIndex
		/// </summary>
		/// <param name="timeIdx"></param>
		protected void ReadBuffer(int timeIdx)
		{
			
			// One field block is cached per time index; the bytes are re-read only when the index
			// changes.
			if (m_Buffer == null  || m_TimeIdx != timeIdx)
			{				
				m_TimeIdx = timeIdx;
				bool isopen = m_IsOpened;
				if (isopen == false)
				{
					Open();
				}
				// Block layout: header, then timeIdx fixed-size blocks, and the field data at
				// m_FieldOffset inside each block.
				long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
				m_Stream.Position = pos;
				m_Buffer = m_Reader.ReadBytes((int)m_FieldSize);
				if (isopen == false)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// Gets the time series of the parameter at the given timeIdx
		/// Returns [nTotalCells][nCls][nLyr]
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="timeIdx"></param>
		/// <returns></returns>
		public virtual float[][][] GetTimeSeriesValues(Parameters parId, int timeIdxBegin, ref int timeIdxEndxBeg, int[] cellIdx)
		{
			// passed into subclasses
			return null;
		}

		/// <summary>
		/// Reads the classes (for sediments: TOXCH1-4, SFL, etc)
		/// </summary>
		/// <param name="parId">Parameter id</param>
		/// <param name="timeIdx">Index to time</param>		
		/// <param name="clsIdx">Class index. If 0, all classes returned</param>
		/// <returns>3D array [cls][lc][kc]</returns>
		public float[][][] ReadClass(Parameters parId, int timeIdx, int clsIdx)
		{
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			int cnt, len;
			int lyrCnt = item.Layers;
			long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			// A valid clsIdx reads one class slice, assuming the classes are equal-sized
			// consecutive runs of item.Size. Any other value reads all classes.
			if (clsIdx >= 0 && clsIdx < item.Classes)
			{
				cnt = 1;
				len = item.Size / item.Classes;
				position += item.Offset + clsIdx * len;
			}
			else
			{
				cnt = item.Classes;
				len = item.Size;
				position += item.Offset;
			}
			// Reads at m_Stream without opening it, so the file must already be open.
			m_Stream.Position = position;
			byte[] buffer = m_Reader.ReadBytes(len);
			int LC = m_model.Grid.LC;
			float[][][] result = new float[cnt][][];
			for (int i = 0, idx = 0; i < cnt; i++)
			{
				result[i] = new float[LC][];
				for (int j = 0; j < LC; j++)
				{
					result[i][j] = new float[lyrCnt];
					// Items with KC layers store only layers KL..KC for each cell, while the lower
					// entries stay 0. Items with fewer layers store every layer.
					int k0 = (lyrCnt == KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
					for (int k = k0; k < lyrCnt; k++)
					{
						result[i][j][k] = BitConverter.ToSingle(buffer, idx);
						idx += 4;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Will read all classes and return though a 2 d array [nLyr][nLC]
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="timeIdx"></param>
		/// <param name="clsIdx"></param>
		/// <returns></returns>
		public float[][] ReadField(Parameters parId, int timeIdx, int clsIdx)
		{
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			int cnt, len;
			int lyrCnt = item.Layers;
			int LC = m_model.Grid.LC;
			float[][] result = new float[LC][];

			long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			if (clsIdx >= 0 && clsIdx < item.Classes)
			{
				cnt = 1;
				len = item.Size / item.Classes;
				position += item.Offset + clsIdx * len;
				m_Stream.Position = position;
				byte[] buffer = m_Reader.ReadBytes(len);				
				for (int j = 0, idx = 0; j < LC; j++)
				{
					result[j] = new float[lyrCnt];
					int k0 = (lyrCnt == KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
					for (int k = k0; k < lyrCnt; k++)
					{
						result[j][k] = BitConverter.ToSingle(buffer, idx);
						idx += 4;
					}
				}
			}
			else
			{
				for (int j = 0; j < LC; j++)
				{
					result[j] = new float[lyrCnt];
					Array.Clear(result[j], 0, lyrCnt);
				}
				cnt = item.Classes;
				len = item.Size;
				position += item.Offset;
				m_Stream.Position = position;
				byte[] buffer = m_Reader.ReadBytes(len);
				float ff;
				for (int i = 0, idx = 0; i < cnt; i++)
				{
					for (int j = 0; j < LC; j++)
					{
						int k0 = (lyrCnt == KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
						for (int k = k0; k < lyrCnt; k++)
						{
							ff = BitConverter.ToSingle(buffer, idx);
							// clsIdx -4 takes the minimum over classes and -3 the maximum. Any
							// other out-of-range value sums the classes, and -1 then divides the
							// sum by the class count.
							if (clsIdx == -4)
							{
								if (i == 0 || result[j][k] > ff)
								{
									result[j][k] = ff;
								}
							}
							else if (clsIdx == -3)
							{
								if (i == 0 || result[j][k] < ff)
								{
									result[j][k] = ff;
								}
							}
							else
							{
								result[j][k] += ff;
							}
							idx += 4;
						}
					}
				}
				if (clsIdx == -1)              //all classes ave
				{
					for (int j = 0; j < LC; j++)
					{
						int k0 = (lyrCnt == KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
						for (int k = k0; k < lyrCnt; k++)
						{
							result[j][k] /= cnt;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Read at the timeIdx and  single Classes. If clsIdx = 0, then all classes are returned.
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="timeIdx"></param>
		/// <param name="clsIdx"></param>
		/// <returns>float[][][] data; where data[iClass][iCell][iLayer],  iCell [0..LC-1], iLayer [0..lyrCnt-1]</returns>
		public float[][][] Read084(Parameters parId, int timeIdx, int clsIdx = -1)
		{
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			int cnt, len;
			int lyrCnt = item.Layers;
			long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			if (clsIdx >= 0 && clsIdx < item.Classes)
			{
				cnt = 1;
				len = item.Size / item.Classes;
				position += item.Offset + clsIdx * len;
			}
			else
			{
				cnt = item.Classes;
				len = item.Size;
				position += item.Offset;
			}
			bool isOpened = m_IsOpened;
			if (isOpened == false)
			{
				Open();
			}
			m_Stream.Position = position;
			byte[] buffer = m_Reader.ReadBytes(len);
			if (isOpened == false)
			{
				Close();
			}
			int LC = m_model.Grid.LC;
			float[][][] result = new float[cnt][][];
			for (int i = 0, idx = 0; i < cnt; i++)
			{
				result[i] = new float[LC][];
				for (int j = 0; j < LC; j++)
				{
					result[i][j] = new float[lyrCnt];
					int k0 = (lyrCnt == KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
					for (int k = k0; k < lyrCnt; k++)
					{
						result[i][j][k] = BitConverter.ToSingle(buffer, idx);
						idx += 4;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// This is intended for data retrieval of single snapshot scenarios
		/// </summary>
		/// <param name="parId"></param>
		/// <param name="timeStart"></param>
		/// <param name="timeEnd"></param>
		/// <param name="timeOpt"></param>
		/// <param name="clsIdx"></param>
		/// <returns></returns>		
		public float[] ReadTimeAggregate(Parameters parId, 
			int timeStart, int timeEnd, TimeAggregationOption timeOpt, 
			int clsIdx, int lyrOpt, float[] depth, float[] bottom, object level)
		{
			// timeEnd is inclusive and must be a valid snapshot. Negative clsIdx values are
			// rejected because only clsData[0] is aggregated.
			if (timeStart < 0 || timeEnd >= SnapShots || clsIdx < 0)
			{
				return null;
			}
			TimeAggregation result = new TimeAggregation(timeOpt, m_LC);
			int cnt = 0;
			for (int i = timeStart; i <= timeEnd; i++)
			{
				float[][][] clsData = Read084(parId, i, clsIdx);
				float[] data = VerticalAggregation.AggregationWC(
					 m_model, lyrOpt, clsData[0], depth, bottom, level, null);
					result.Aggregate(Times[i], data);
				cnt++;
			}
			return result.Results;
		}

		/// <summary>
		/// Get position after reading N elements.
		/// If buffer is null, only the position is returned.
		/// If read, the result will be reassigned [clsCnt][lc][kc] array.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="ks"></param>
		/// <param name="kc"></param>
		/// <param name="clsCnt"></param>
		/// <param name="cellIdx"></param>
		/// <param name="buffer"></param>
		/// <param name="bufIdx"></param>
		/// <param name="result"></param>
		/// <param name="read"></param>
		/// <returns></returns>
		public long GetData(long position, int k0, int kc, int clsCnt, int cellIdx, byte[] buffer, ref int bufIdx, ref float[][][] result, bool read = false, bool lyrMajor = false)
		{
			// The return value advances the position by clsCnt * layers floats whether or not data
			// is read. A null or empty buffer returns the position unchanged, and bufIdx does not
			// move.
			int layerCnt = (kc - k0);
			int byteCnt = clsCnt * layerCnt;
			if (buffer == null)
			{
				return position;
			}
			if (buffer.Length == 0)
			{
				return position;
			}
			if (read)
			{
				if (result == null)
				{
					ArrayResize.Resize3D(ref result, clsCnt, m_LC, kc);
				}
				if (lyrMajor)
				{
					for (int i = 0; i < clsCnt; i++)
					{
						for (int j = 0; j < layerCnt; j++)
						{
							// Reads past the end of the buffer are skipped but still advance
							// bufIdx, so the target cells keep their earlier values.
							if (bufIdx < buffer.Length)
							{
								result[i][cellIdx][j + k0] = BitConverter.ToSingle(buffer, bufIdx);
							}
							bufIdx += 4;
						}
					}
				}
				else
				{
					for (int j = 0; j < layerCnt; j++)
					{
						for (int i = 0; i < clsCnt; i++)
						{
							if (bufIdx < buffer.Length)
							{
								result[i][cellIdx][j + k0] = BitConverter.ToSingle(buffer, bufIdx);
							}
							bufIdx += 4;
						}
					}
				}
			}
			else bufIdx += byteCnt * 4;
			return position + byteCnt * 4;
		}

		/// <summary>
		/// Get position after reading N elements.
		/// If buffer is null, only the position is returned.
		/// If read, the result will be reassigned [clsCnt][lc][kc] array.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="ks"></param>
		/// <param name="kc"></param>
		/// <param name="clsCnt"></param>
		/// <param name="cellIdx"></param>
		/// <param name="buffer"></param>
		/// <param name="bufIdx"></param>
		/// <param name="result"></param>
		/// <param name="read"></param>
		/// <returns></returns>
		public void GetCellData(long position, ref FileStream st, ref BinaryReader rd, int k0, int kc, int clsCnt, int[] cellIdx, ref float[][][] result, bool read = false, bool lyrMajor = false)
		{
			int layerCnt = (kc - k0);
			int byteCnt = clsCnt * layerCnt;
			int cnt;
			if (read)
			{
				if (result == null)
				{
					ArrayResize.Resize3D(ref result, clsCnt, cellIdx.Length, kc);
				}
				if (lyrMajor)
				{
					for (int i = 0; i < clsCnt; i++)
					{
						for (int k = 0; k < cellIdx.Length; k++)
						{
							// Each cell is located by its index times a fixed cell stride, which
							// assumes every cell has the same layer count.
							st.Position = position + ((long)i * m_model.Grid.LC + cellIdx[k]) * layerCnt * 4;
							byte[] buffer = rd.ReadBytes(layerCnt * 4);
							cnt = 0;
							for (int j = 0; j < layerCnt; j++)
							{
								if (cnt < buffer.Length)
								{
									result[i][k][j + k0] = BitConverter.ToSingle(buffer, cnt);
								}
								cnt += 4;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < cellIdx.Length; k++)
					{
						st.Position = position + cellIdx[k] * byteCnt * 4;
						byte[] buffer = rd.ReadBytes(byteCnt * 4);
						cnt = 0;
						for (int j = 0; j < layerCnt; j++)
						{
							for (int i = 0; i < clsCnt; i++)
							{
								if (cnt < buffer.Length)
								{
									result[i][k][j + k0] = BitConverter.ToSingle(buffer, cnt);
								}
								cnt += 4;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Get position after reading N elements.
		/// If buffer is null, only the position is returned.
		/// If read, the result will be reassigned [clsCnt][iLayer][iCell] array.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="ks"></param>
		/// <param name="kc"></param>
		/// <param name="clsCnt"></param>
		/// <param name="cellCnt"></param>
		/// <param name="cellIdx"></param>
		/// <param name="buffer"></param>
		/// <param name="bufIdx"></param>
		/// <param name="result"></param>
		/// <param name="read"></param>
		/// <returns></returns>
		public void GetCellData_083(ref long position, ref FileStream st, ref BinaryReader rd, int k0, int kc, int clsCnt, int cellCnt, int cellIdx, ref float[][][] result, bool read = false, bool lyrMajor = false)
		{
			int layerCnt = (kc - k0);
			int byteCnt = clsCnt * layerCnt;
			int cnt = 0;
			if (read)
			{
				// This test is true for every position because of the ||, so no range check takes
				// effect here.
				if (position > 0 || position < m_FileSize)
				{
					if (result == null)
					{
						ArrayResize.Resize3D(ref result, clsCnt, cellCnt, kc);
					}
					st.Position = position;
					byte[] buffer = rd.ReadBytes(byteCnt * 4);
					if (buffer == null || buffer.Length < 1)
					{
						return;
					}
					if (lyrMajor)
					{
						for (int i = 0; i < clsCnt; i++)
						{
							for (int j = 0; j < layerCnt; j++)
							{
								if (cnt < buffer.Length)
								{
									result[i][cellIdx][j + k0] = BitConverter.ToSingle(buffer, cnt);
								}
								cnt += 4;
							}
						}
					}
					else
					{
						for (int j = 0; j < layerCnt; j++)
						{
							for (int i = 0; i < clsCnt; i++)
							{
								if (cnt < buffer.Length)
								{
									result[i][cellIdx][j + k0] = BitConverter.ToSingle(buffer, cnt);
								}
								cnt += 4;
							}
						}
					}
				}
			}
			// The position advances only for SGZ files; for other files the caller must advance
			// it.
			if (IsSGZ())
			{
				position = position + byteCnt * 4;
			}
		}

		/// <summary>
		/// Reads a parameter group by parId.
		/// Intended to read all classes for a single K-layer, or Bed Top.
		/// </summary>
		/// <param name="parId"></param>
		/// <param name="tIdx"></param>
		/// <param name="lyrMajor"></param>
		/// <returns></returns>
		public float[][][] ReadDataWC_ByPar(Parameters parId, int timeIdx, bool lyrMajor = true)
		{
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			int LC = m_model.Grid.LC;
			int KC = item.Layers;
			int clsCnt = item.Classes;
			if (clsCnt < 1)
			{
				return null;
			}
			int k, sz = 0, idx = 0;

			// The read size is m_Cell3D values per class when the item spans all layers and the
			// cell-3D count is known; otherwise it is the full rectangular grid.
			if (KC == this.m_KC && m_Cell3D > 0)
			{
				sz = m_Cell3D * clsCnt;
			}
			else if (KC > 1)
			{
				sz = LC * KC * clsCnt;
			}
			else
			{
				sz = LC * clsCnt;
			}

			bool isOpened = IsOpened;
			if (isOpened == false)
			{
				Open();
			}
			if (timeIdx < 0)
			{
				timeIdx = 0;
			}
			long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			m_Stream.Position = position + item.Offset;

			byte[] buffer = m_Reader.ReadBytes(sz * 4);

			if (isOpened == false)
			{
				Close();
			}
			if (buffer.Length == 0)
			{
				return null;
			}

			float[][][] results = null;
			ArrayResize.Resize3D(ref results, clsCnt, LC, KC);
			// Bed_Top is stored as int32, and its values are converted to float in the results.
			bool isInt = (parId == Parameters.Bed_Top);
			if (lyrMajor)
			{
				for (int i = 0; i < clsCnt; i++)
				{
					for (int j = 0; j < LC; j++)
					{
						k = (KC == m_KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
						for (int kk = k; kk < KC; kk++)
						{
							// This branch has no bounds check, so a short read from a truncated
							// block throws instead of leaving zeros.
							results[i][j][kk] = (isInt == false) ? BitConverter.ToSingle(buffer, idx): BitConverter.ToInt32(buffer, idx);
							idx += 4;
						}
					}
				}
			}
			else 
			{
				for (int j = 0; j < LC; j++)
				{
					k = (KC == m_KC) ? m_model.Grid.Cells[j].KL - 1 : 0;
					for (int kk = k; kk < KC; kk++)
					{
						for (int i = 0; i < clsCnt; i++)
						{
							if (idx < buffer.Length)
							{
								results[i][j][kk] = (isInt == false) ? BitConverter.ToSingle(buffer, idx) : BitConverter.ToInt32(buffer, idx);
							}
							idx += 4;
						}
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Reads certain cells by their index
		/// </summary>
		/// <param name="parId"></param>
		/// <param name="timeIdx"></param>
		/// <param name="cellIdx"></param>
		/// <param name="lyrMajor"></param>
		/// <returns></returns>
		public float[][][] ReadCell_084(Parameters parId, int timeIdx, int[] cellIdx, bool lyrMajor = true)
		{
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			int KC = item.Layers;
			int clsCnt = item.Classes;
			if (clsCnt < 1)
			{
				return null;
			}
			int k0, len, idx = 0, cnt = 0;

			bool isOpened = IsOpened;
			if (isOpened == false)
			{
				Open();
				// The item is looked up again after Open because Open may rebuild m_items when the
				// file is scanned.
				item = m_items[parId];
			}

			long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + item.Offset;
			long posBase = position;
			float[][][] results = null;
			ArrayResize.Resize3D(ref results, clsCnt, LC, KC);
			bool isInt = (parId == Parameters.Bed_Top);
			// The variable-layer (SGZ) layout is used only when ComputedSGZ is set, the grid is
			// SGZ, and the item spans all layers; single-layer items keep the full-grid layout.
			bool isSGZ = ComputedSGZ && IsSGZ() && KC==m_KC;
			Cell cell = null;
			if (lyrMajor)
			{
				for (int i = 0; i < clsCnt; i++)
				{
					if(EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
					{
						break;
					}
					if(isSGZ && m_Cell3D != 0)
					{
						// In lyrMajor order each class is a contiguous run of values for the whole
						// grid; with SGZ that run is m_Cell3D values long, otherwise LC * KC.
						position = posBase + m_Cell3D * i * 4;
					}
					else
					{
						position = posBase + m_model.Grid.LC * KC * i * 4;
					}
					for (int j = 0; j < LC; j++)
					{
						int ix = (cellIdx == null) ? j : cellIdx[j];
						// A negative index is skipped, leaving zeros in results.
						cell = (ix >= 0) ? m_model.Grid.Cells[ix] : null;

						if (cell != null)
						{
							k0 = (isSGZ) ? cell.KL - 1 : 0;
							// Keeps k0 inside the item's layer range so len stays positive even
							// when KL exceeds the item's layer count.
							k0 = (k0 >= KC) ? 0 : k0;
							len = KC - k0;


							if (isSGZ)
							{
								long skip = GetCellPositionSGZ(ix);
								if (position + skip <= 0) { return null; }
								m_Stream.Position = position + skip;
							}
							else
							{
								if (position + ix * len * 4 <= 0) { return null; }
								m_Stream.Position = position + ix * len * 4;
							}
							

							byte[] buffer = m_Reader.ReadBytes(len * 4);

							if (buffer.Length == 0)
							{
								return null;
							}

							cnt = 0;
							for (int k = 0; k < len; k++)
							{
								results[i][j][k + k0] = (isInt == false) ? BitConverter.ToSingle(buffer, cnt) : BitConverter.ToInt32(buffer, cnt);
								cnt += 4;
							}
						}
					}
				}
			}
			else
			{
				for (int j = 0; j < LC; j++)
				{
					if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
					{
						break;
					}
					int ix = (cellIdx == null) ? j : cellIdx[j];
					cell = (ix >= 0) ? m_model.Grid.Cells[ix] : null;
					if (cell != null)
					{
						k0 = (isSGZ) ? cell.KL - 1 : 0;
						k0 = (k0 >= KC) ? 0 : k0;
						len = KC - k0;

						if (isSGZ)
						{
							// In cell-major order every cell holds all classes for its layers, so
							// the per-class cell offset is scaled by clsCnt.
							position = posBase + GetCellPositionSGZ(ix) * clsCnt;
						}
						else
						{
							position = posBase + ix * len * 4 * clsCnt;
						}

						if (position <= 0) { return null; }
						m_Stream.Position = position;
						byte[] buffer = m_Reader.ReadBytes(len * clsCnt * 4);

						if (buffer.Length == 0)
						{
							return null;
						}

						idx = 0;
						for (int k = 0; k < len; k++)
						{
							for (int i = 0; i < clsCnt; i++)
							{
								results[i][j][k + k0] = (isInt == false) ? BitConverter.ToSingle(buffer, idx) : BitConverter.ToInt32(buffer, idx);
								idx += 4;
							}
						}
					}
				}
			}
			if (!isOpened)
            {
				Close();
            }

			return results;
		}

		/// <summary>
		/// Implemented by subclasses as needed
		/// </summary>
		/// <param name="cellIdx"></param>
		/// <returns></returns>
		public virtual long GetCellPositionSGZ(int cellIdx)
		{
			// Offsets are cached per cell in m_CellOffset; a stored 0 means "not yet computed", so
			// cell 0 (whose offset really is 0) is recomputed on each call, which still yields 0.
			long skip = m_CellOffset[cellIdx];
			if (skip == 0)
			{
				int lc1;
				// Sums the layer counts of all cells before cellIdx, since in the SGZ layout each
				// cell stores only layers KL..KC. Example: m_KC = 5 and two earlier cells with KL
				// 1 and 3 give 5 + 3 = 8 values, so skip = 32 bytes.
				for (int j = 0; j < m_LC; j++)
				{
					if (j == cellIdx)
					{
						break;
					}
					lc1 = m_model.Grid.Cells[j].KL - 1;
					// A KL past the top layer is treated as a full column, matching the same clamp
					// used when reading cells.
					lc1 = (lc1 >= m_KC) ? 0 : lc1;
					skip += (m_KC - lc1);
				}
				skip *= 4;
				m_CellOffset[cellIdx] = skip;
			}
			return skip;
		}
		/// <summary>
		/// Gets the time series of the parameter at the given timeIdx,
		/// Allows for time series of all classes to be returned
		///    given a valid clsIdx.  If none provided, all classes 
		///    are returned
		/// Returns [nTimes][nCls][nCellsIdx=1][nLyr]
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="timeIdx"></param>
		/// <returns></returns>
		public virtual float[][][][] ReadTimeSeriesValues(
			Parameters parId, int cellIdx, int startTime, int endTime, 
			out int readCount, int clsIdx = -1)
		{
			readCount = 0;
			int i, j;
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			// cellIdx is 1-based here; 0, negative values and values past LC return null.
			if (item == null || item.Active != true || cellIdx <= 0 || cellIdx > m_LC)
			{
				return null;
			}
			int KC = item.Layers;
			// A 1-based clsIdx in range selects a single class; 0 or any other value returns all
			// classes.
			int CLS = (clsIdx > 0 && clsIdx <= item.Classes)? 1 : item.Classes;
			if (item.Classes < 1)
			{
				return null;
			}
			long position;
			// endTime is exclusive, so cnt = endTime - startTime rows.
			int cnt = endTime-startTime;
			float[][][][] results = null;
			ArrayResize.Resize4D(ref results, cnt, CLS, 1, KC);			
			int idx = 0;
			byte[] buffer = new byte[KC * 4];			

			bool isopen = m_IsOpened;
			if (isopen == false)
			{
				Open();
			}

			EVRALIX.Common.Utilities.isEscape = false;
			for (i = 0; i < cnt; i++)
			{
				if(EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                {
					// On escape the result is trimmed to the i rows completed, which readCount
					// also holds.
					cnt = i;
					break;
                }
				int k = i + startTime;
				// Locates the cell at a fixed stride of m_CellSize bytes within the field.
				position = m_HeaderSize + k * m_BlockSize + m_FieldOffset + cellIdx * m_CellSize;
				if (clsIdx > 0 && clsIdx <= item.Classes)
				{
					int cls = clsIdx-1;
					m_Stream.Position = position + item.ClassOffset(cls + 1);
					buffer = m_Reader.ReadBytes(KC * 4);
					idx = 0;			
					for (j = 0; j < KC; j++)
					{						
						results[i][0][0][j] = BitConverter.ToSingle(buffer, idx);
						idx += 4;
					}
				}
				else
				{
					// Blocks starting at or beyond the end of the file leave the all-class rows
					// zeroed, but readCount still counts them.
					if (position < m_FileSize)
					{						
						for (j = 0; j < CLS; j++)
						{
							m_Stream.Position = position + item.ClassOffset(j+1);

							idx = 0;
							buffer = m_Reader.ReadBytes(KC * 4);
							for (int c1 = 0; c1 < KC; c1++)
							{
								results[i][j][0][c1] = BitConverter.ToSingle(buffer, idx);
								idx += 4;
							}
						}
					}
				}
				readCount++;
			}
			if (isopen == false)
			{
				Close();
			}
			ArrayResize.Resize4D(ref results, cnt, CLS, 1, KC);
			return results;
		}

		/// <summary>
		/// Reads 1D array of results for a given cell index and time index.
		/// Includes all layers.
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="cellIdx"></param>
		/// <param name="timeIdx"></param>
		/// <returns></returns>
		public virtual float[][] ReadCellValues(Parameters parId, int cellIdx, int timeIdx, int clsIdx = -1)
		{
			int cnt = SnapShots;
			if (m_items.ContainsKey(parId) == false)
			{
				return null;
			}
			OutputItem item = m_items[parId];
			if (item == null || item.Active != true || timeIdx < 0 || timeIdx >= cnt)
			{
				return null;
			}
			int KC = item.Layers;
			int CLS = (clsIdx > 0 && clsIdx <= item.Classes) ? 1 : item.Classes;			

			long position;
			float[][] results = null;
			ArrayResize.Resize2D(ref results, CLS, KC);

			bool isopen = m_IsOpened;
			if (isopen == false)
			{
				Open();
			}
			// There is no cell range check, and cellIdx is scaled by m_CellSize as in
			// ReadTimeSeriesValues.
			position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + cellIdx * m_CellSize;
			if (clsIdx > 0 && clsIdx <= item.Classes)
			{
				int cls = clsIdx - 1;
				m_Stream.Position = position + item.ClassOffset(cls + 1);
				for (int ik = 0; ik < KC; ik++)
				{
					results[0][ik] = m_Reader.ReadSingle();
					
				}
			}
			else
			{
				for (int j = 0; j < CLS; j++)
				{
					m_Stream.Position = position + item.ClassOffset(j + 1);
					for (int k = 0; k < KC; k++)
					{
						results[j][k] = m_Reader.ReadSingle();
					}
				}
			}
			if (isopen == false)
			{
				Close();
			}
			return results;
		}

		/// <summary>
		/// HF output
		/// </summary>
		/// <param name="parId"></param>
		/// <param name="timeIdx"></param>
		/// <param name="nPts"></param>
		/// <param name="iPt"></param>
		/// <param name="cell"></param>
		/// <returns></returns>
		public virtual float[][] ReadDataHF(Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
		{
			// passed into subclasses
			return null;
		}

		/// <summary>
		/// Reads the whole grid data for all layers and classes at the tIdx
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="tIdx"></param>
		/// <returns>3D array [nPar][nLC][nK]</returns>
		public virtual float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
			// passed into subclasses
			return null;
		}

		
		/// <summary>
		/// Reads the specific Cell Data in XYZ order
		/// </summary>
		/// <param name="iPar"></param>
		/// <param name="tIdx"></param>
		/// <returns>3D array [nPar][nLC][nK]</returns>
		public virtual float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
			// passed into subclasses
			return null;
		}
		/// <summary>
		/// Returns a sub grid of the array of data
		/// </summary>
		/// <param name="values"></param>
		/// <param name="NC"></param>
		/// <param name="NK"></param>
		/// <param name="cellIdx"></param>
		/// <returns></returns>
		public float[][][] GetDataForSelectedCells(float[][][] values, int NC, int NK, int[] cellIdx = null)
		{
			if (cellIdx == null)
			{
				return values;
			}
			int cnt = cellIdx.Length;
			// Returns [class][selected cell][layer]; every index in cellIdx must be below the cell
			// dimension of values.
			float[][][] results = ArrayResize.New<float>(NC, cnt, NK);
			for (int i = 0; i < cnt; i++)
			{
				int ii = cellIdx[i];
				for (int nc = 0; nc < NC; nc++)
				{
					for (int k = 0; k < NK; k++)
					{
						results[nc][i][k] = values[nc][ii][k];						
					}
				}

			}
			return results;
		}

		/// <summary>
		/// Returns time index required for reading
		///  keeps current time index if provided
		/// </summary>
		/// <param name="time"></param>
		/// <param name="timeIdx"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		public virtual int TimeIndex(double time, int timeIdx, IODiagnostic diag = null)
		{
			if (m_Times == null || m_Times.Length == 0)
			{
				ReadTimes(false, diag);
			}
			if (m_Times == null || m_Times.Length == 0)
			{
				return 0;
			}
			double tol = m_model.Manager.TimeArray.Tolerance;
			if (m_Times.Length > 1)
			{
				// The match tolerance is half the first output interval. Example: times 0 and 3600
				// give a tolerance of 1800.
				tol = (m_Times[1] - m_Times[0]) / 2;
			}
			if (timeIdx >= 0 && timeIdx < m_Times.Length && Math.Abs(m_Times[timeIdx] - time) <= tol)
			{
				return timeIdx;
			}
			int i = m_model.Results.FindTime(m_Times, time, tol);
			return i;
		}

		/// <summary>
		/// Returns time index corrected for various issues
		/// </summary>
		/// <param name="time"></param>
		/// <param name="timeIdx"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		public int GetTimeIdx(double time, int timeIdx, IODiagnostic diag = null)
		{
			int i = timeIdx;
			// Negative times skip the lookup and keep the caller's index, clamped to 0.
			if (this != null && time >= 0)
			{
				// if the output doesn't write at 0 like .cjg, this corrects the issue.  
				i = TimeIndex(time, timeIdx, diag);
			}
			if (i < 0)
			{
				i = 0;
			}
			return i;
		}

		/// <summary>
		/// Checks whether the time is correct at the file position
		/// </summary>
		/// <param name="timeValue"></param>
		/// <param name="position"></param>
		public virtual bool TimeIsCorrect(int timeIdx, double timeValue = 0)
		{
			if (m_Times != null)
			{
				// With cached times the check is a lookup only, using the model tolerance rather
				// than the half-interval one.
				return m_model.Results.FindTime(m_Times, timeValue,  m_model.Manager.TimeArray.Tolerance) == timeIdx;
			}
			// With no cached times, a time of 0 is always accepted without reading the file.
			if (timeValue == 0)
			{
				return true;
			}
			bool isopen = m_IsOpened;
			if (isopen == false)
			{
				Open();
			}
			m_Stream.Position = m_HeaderSize + timeIdx * m_BlockSize + m_TimeOffset;
			double t=0;
			if (m_TimeIsDouble == true)
			{
				t = m_Reader.ReadDouble();
			}
			else
			{
				t = m_Reader.ReadSingle();
			}
			if (isopen == false)
			{
				Close();
			}
			// The comparison rounds to 5 decimals so that a single-precision stored time can still
			// match a double.
			if (Math.Round(t, 5) != Math.Round(timeValue, 5))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns description of this output
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("Version={0}, IC={1}, JC={2}, LC={3}\nHeaderSize={4}, FieldSize={5}, TimeOffset={6}, FieldOffset={7}\nBlockSize={8}, SnapShots={9}",
				Version, m_IC, m_JC, m_LC, m_HeaderSize, m_FieldSize, m_TimeOffset, m_FieldOffset, m_BlockSize, SnapShots);
		}
		
		/// <summary>
		/// Go to the specified position.
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public bool Goto(long position)
		{
			if (position >= this.m_FileSize)
			{
				this.ErrorMessage = "End of the file.";
				return false;
			}
			this.m_Stream.Position = position;
			return true;
		}

		/// <summary>
		/// Reports to console the end of file reading error 
		/// </summary>
		/// <param name="isopen"></param>
		public void ReadError(bool isopen)
		{
			if (!isopen)
			{
				Close();
			}
			System.Console.WriteLine("Error: Read beyond end of file!");
		}

		public bool CheckVersion()
		{
			if(m_VersionValid == false)
            {
				return false;
            }
			// A maximum of 0 means there is no limit. Once the version is rejected it stays
			// invalid, and the message box is shown only once.
			bool ok = (m_verMax == 0 || m_ver <= m_verMax);
			if(ok == false)
            {
				m_VersionValid = false;
				string msg = string.Format("The file version {1} of \n\n{0}\n\nis newer than this version of EFDC_Explorer supports.\nPlease use the latest version of EFDC_Explorer.", m_FileName, m_ver);
				DialogService.Show(msg, "Invalid file format", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ok;
		}
	}
}
