using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Summary description for OutputWS.
	/// </summary>
	public class OutputWS : Output
	{
		/// <summary>
		/// Per-snapshot cache of cell values, one float per active cell. ReadData fills an entry on
		/// first read; a null entry means that snapshot has not been read yet.
		/// </summary>
		protected float[][] m_Depth;

		/// <summary>Initializes a new instance of the <see cref="OutputWS" /> class.</summary>
		/// <param name="model">The model.</param>
		/// <param name="fileName">Name of the file.</param>
		public OutputWS(Model model, string fileName = "") : base(model, fileName)
		{
			// Layout defaults for the oldest files. The ScanData methods overwrite them to match
			// the version found in the header.
			m_verMax = 8400;			// max supported version
			m_isWS = true;
			m_model = model;
			m_HeaderSize = 16;
			m_TimeOffset = 4;
            m_FieldOffset = 12;
			m_CellSize = 4;
			if (string.IsNullOrEmpty(fileName))
			{
				m_FileName = Path.Combine(model.WorkPath, @"#output\EE_WS.OUT");
			}
		}

		/// <see cref="Output.Open" />
		public override void Open(string fileName, bool isScan = false)
		{
            // Fallback order: the given name, then the default from the constructor, then
            // SURFCON.OUT. If none of them exists, nothing is opened.
            if (!File.Exists(fileName))
            {
				fileName = m_FileName;
            }
			if (!File.Exists(fileName))
			{
				fileName = Path.Combine(m_model.WorkPath, @"#output\SURFCON.OUT");
			}
			if (!File.Exists(fileName))
			{
				return;
			}
			base.Open(fileName, false);
			// The scan runs only on request and only once. A second Open with isScan set keeps the
			// earlier items and cache.
			if (!m_IsOpened || !isScan || m_IsScanned)
			{
				return;
			}

			m_items.Clear();

			// The version selects the header layout. From 8400 on, the file stores its own header
			// and block sizes.
			if (m_ver >= 8400)
			{
				m_IsScanned = ScanData8400();
			}
			else if (m_ver >= 8300)
			{
				m_IsScanned = ScanData8300();
			}
			else
			{
				m_IsScanned = ScanData7x00();
			}

			m_FileName = fileName;

			// A scan that passed its own IC/JC check is still marked unscanned if
			// HeaderMatchesGrid rejects it.
			if (m_IsScanned && !HeaderMatchesGrid("EE_WS.OUT"))
			{
				m_IsScanned = false;
			}

			int snapshots = SnapShots;
			// The cache is rebuilt on every scan, which drops any values cached from an earlier
			// scan.
			m_Depth = new float[snapshots][];
		}

		/// <summary>Scans the data 7x00.</summary>
		/// <returns></returns>
		public bool ScanData7x00()
		{
			// WQM Version	
			if (m_ver >= 7201)
			{
				// This word is read only to move the reader past it. From 7201 on, the header
				// grows to 20 bytes.
				long blkSize = m_Reader.ReadInt32();
				m_HeaderSize = 20;
			}

			if (m_ver >= 7300)
			{
				// From 7300 on, the snapshot time is a double and the cell values start 16 bytes
				// into each block.
				m_FieldOffset = 16;
				m_TimeIsDouble = true;
			}
			m_IC = m_Reader.ReadInt32();
			m_JC = m_Reader.ReadInt32();
			if (m_model != null){
				if (m_IC != m_model.Grid.IC || m_JC != m_model.Grid.JC){
					ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
					base.Close();
					return false;
				}
			}
            m_LC = m_Reader.ReadInt32();
			m_KC = 1;

			// Only one parameter type	
			AddParam(Parameters.EL, 1, 1, 1, 0, typeof(float), 1, 0);
			AddParam(Parameters.ZW, 1, 1, 1, 0, typeof(float), m_LC, 0);

			m_LayerSize = 4;
			m_CellSize = m_LayerSize;
			m_FieldSize = m_LC * m_CellSize;
			// Example: LC = 1000 gives a field of 4000 bytes and a block of 4016 bytes with a
			// 16-byte field offset.
			m_BlockSize = m_FieldOffset + m_FieldSize;

			return true;
		}

		/// <summary>Scans the data 8300.</summary>
		/// <returns></returns>
		public bool ScanData8300()
		{
			long blkSize = m_Reader.ReadInt32();
			m_HeaderSize = 20;
			m_FieldOffset = 16;
			m_TimeIsDouble = true;

			// 8300 adds one more 4-byte header word per snapshot, so values start at byte 20 of
			// the block.
			m_FieldOffset += 4;
			m_IC = m_Reader.ReadInt32();
			m_JC = m_Reader.ReadInt32();
			if (m_model != null){
				if (m_IC != m_model.Grid.IC || m_JC != m_model.Grid.JC){
					ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
					base.Close();
					return false;
				}
			}
            m_LC = m_Reader.ReadInt32();
			m_KC = 1;

			int count = 0;
			count = AddParam(Parameters.EL, 1, 1, 1, 0, typeof(float), 1, count);
			count = AddParam(Parameters.ZW, 1, 1, 1, 0, typeof(float), m_LC, 0);

			m_LayerSize = 4;
			m_CellSize = m_LayerSize;
			m_FieldSize = m_LC * m_CellSize;
			m_BlockSize = m_FieldOffset + m_FieldSize;

			return true;
		}

		/// <summary>Scans the data 8400.</summary>
		/// <returns></returns>
		public bool ScanData8400()
		{
			m_HeaderSize = m_Reader.ReadInt32();
			m_BlockSize = m_Reader.ReadInt32();
			m_IC = m_Reader.ReadInt32();
			m_JC = m_Reader.ReadInt32();
			m_LC = m_Reader.ReadInt32();
			if (m_model != null){
				if (m_IC != m_model.Grid.IC || m_JC != m_model.Grid.JC){
					ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
					base.Close();
					return false;
				}
			}
			m_TimeIsDouble = true;
			m_TimeOffset = 4;
			m_FieldOffset = 20;

			int count = 0;
			count = AddParam(Parameters.EL, 1, 1, 1, 0, typeof(float), 1, count);
			count = AddParam(Parameters.ZW, 1, 1, 1, 0, typeof(float), m_LC, count);

			m_LayerSize = 4;
			m_CellSize = m_LayerSize;
			// take remaining for extended data
			m_FieldSize = m_BlockSize - m_FieldOffset;

			return true;
		}

		/// <summary>Reads the cell data.</summary>
		/// <param name="timeIdx">The time index.</param>
		/// <param name="cellIdx">Index of the cell.</param>
		/// <returns></returns>
		public float ReadCellData(int timeIdx, int cellIdx)
		{
			var isOpened = m_IsOpened;
			if (!isOpened)
			{
				Open(false);
			}

			// A cached snapshot is served from memory. Otherwise a single float is read from the
			// file, which is opened and closed around the read if it was closed.
			if (m_Depth != null && timeIdx < m_Depth.Length)
			{
				// read from memory
				if (m_Depth[timeIdx] != null)
				{
					return m_Depth[timeIdx][cellIdx];
				}
			}

			// Access the result time block
			long blkOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + cellIdx * m_CellSize;
			m_Stream.Position = blkOffset;
			var buffer = m_Reader.ReadSingle();

			if (!isOpened)
			{
				Close();
			}

			return buffer;
		}

		/// <summary>Reads the data.</summary>
		/// <param name="parId">The par identifier.</param>
		/// <param name="timeIdx">The time index.</param>
		/// <param name="cellIdx">Index of the cell.</param>
		/// <returns></returns>
		public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
            string _detail = null;
			if (RenderTiming.Enabled)
			{
				_detail = $"par={parId} LC={m_LC} timeIdx={timeIdx}";
			}

			using (var _renderScope = RenderTiming.Begin("Output.ReadData", _detail))
			{
				// Returns null before a scan has sized the cache, or when timeIdx is past the last
				// snapshot.
				if (m_Depth == null || timeIdx > m_Depth.Length - 1)
				{
					return null;
				}

				// Handle in-memory reads
				if (m_Depth[timeIdx] == null)
				{
					var isOpened = m_IsOpened;
					if (!isOpened)
					{
						Open(false);
					}
					// Read from file stream if time block is not cached
					long blkOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
					m_Stream.Position = blkOffset;
					// The whole field is read in one call and decoded into the cache, so later
					// reads of this snapshot need no file access.
					var buffer = m_Reader.ReadBytes((int)m_FieldSize);
					if (!isOpened)
					{
						Close();
					}

					m_Depth[timeIdx] = new float[m_LC];

					int pos = 0;
					for (var i = 0; i < m_LC; i++)
					{
						m_Depth[timeIdx][i] = BitConverter.ToSingle(buffer, pos);
						pos += 4;
					}
				}

				// The result is shaped [parameter][cell][layer] with one parameter and one layer.
				var element = new float[1][][];
				element[0] = new float[m_LC][];
				for (int i = 0; i < m_LC; i++)
				{
					element[0][i] = new float[1];
					element[0][i][0] = m_Depth[timeIdx][i];
				}
				return element;
			}
		}

		/// <summary>Reads the cell data.</summary>
		/// <param name="timeIdx">The time index.</param>
		/// <param name="cellIdx">Index of the cell.</param>
		/// <returns></returns>
		public float[] ReadCellData(int timeIdx, int[] cellIdx)
		{
            if (cellIdx == null) return null;

            var count = cellIdx.Length;
			var depth = new float[count];
			for (int i = 0; i < count; i++)
			{
				depth[i] = ReadCellData(timeIdx, cellIdx[i]);
			}
			return depth;
		}

		/// <summary>Gets the time step for the specified timeIdx</summary>
		/// <param name="timeIdx">The time index.</param>
		/// <returns></returns>
		public float GetTimeStep(int timeIdx)
		{
			int xOffset = 4;
			if (m_ver >= 7300)
			{
				xOffset += 4;
			}

			var isOpened = IsOpened;
			if (!isOpened)
			{
				Open(false);
			}

			// Access the snapshot header
			long dtOffset = m_HeaderSize + timeIdx * m_BlockSize + 4 + xOffset;
			m_Stream.Position = dtOffset;
			float dt = m_Reader.ReadSingle();

			if (!isOpened)
			{
				Close();
			}
			return dt;
		}

		/// <summary>Gets the minimum level for the specified timeIdx</summary>
		/// <param name="timeIdx">The time index.</param>
		/// <returns></returns>
		public int GetLMin(int timeIdx)
		{
			// no value for files prior to v8300
			int xOffset = 4;
			if (m_ver < 8300)
			{
				// int.MinValue marks "not stored" for files before 8300.
				return int.MinValue;
			}
			xOffset += 4;

			var isOpened = IsOpened;
			if (!isOpened)
			{
				Open(false);
			}

			// Access the snapshot header
			long Offset = m_HeaderSize + timeIdx * m_BlockSize + 8 + xOffset;
			m_Stream.Position = Offset;
			int l = m_Reader.ReadInt32();

			if (!isOpened)
			{
				Close();
			}
			return l;
		}

		/// <summary>Gets the time series values.</summary>
		/// <param name="parId">The par identifier.</param>
		/// <param name="timeIdxBegin">The time index begin.</param>
		/// <param name="timeIdxEnd">The time index end.</param>
		/// <param name="cellIdx">Index of the cell.</param>
		/// <returns></returns>
		public override float[][][] GetTimeSeriesValues(Parameters parId, int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx)
		{
			bool isOpened = m_IsOpened;
			if (!isOpened)
			{
				Open(false);
			}

			int timeIdxSize = timeIdxEnd - timeIdxBegin + 1;
			int count;
			// A null cellIdx means every cell, 0 to Grid.LC - 1, in order.
			int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

			// 3D array : cellIdx, timeIdx, layerIdx
			float[][][] buffer = null;
			ArrayResize.Resize3D(ref buffer, NC, timeIdxSize, 1);

			for (int i = 0; i < timeIdxSize; i++)
			{
				int timesPosition = i + timeIdxBegin;

				for (int j = 0; j < NC; j++)
				{
					count = cellIdx == null ? j : cellIdx[j];
					// Uses cached snapshots where present and reads uncached cells straight from
					// the file. m_Depth must already be sized by a scan.
					if (m_Depth[timesPosition] != null)
					{
						buffer[j][i][0] = m_Depth[timesPosition][count];
					}
					else
					{
						long offset = m_HeaderSize + timesPosition * m_BlockSize + m_FieldOffset + count * 4;
						m_Stream.Position = offset;
						buffer[j][i][0] = m_Reader.ReadSingle();
					}
				}
			}
			if (!isOpened)
			{
				Close();
			}

			return buffer;
		}
	}
}
