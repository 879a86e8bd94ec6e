using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Summary description for PropWashMesh.
	/// </summary>
	public class PropWashMesh
	{
		#region Members
		// File
		protected Model m_model;
		/// <summary>
		/// Reads propwash mesh snapshots for one ship. Each block holds a time header, X and Y mesh
		/// coordinates and several data fields on an naxial x nradial mesh.
		/// </summary>
		protected ShipInfo m_ship;
		protected string m_fileName;
		protected long m_fileSize;
		protected int m_verNum;
		protected int m_headerSize;   
		protected int m_blockSize;   
		protected int m_fieldSize;   
		protected int m_x0;   
		protected int m_y0;   
		protected int m_count;   
		protected double[] m_times;
		// Time step derived from ship track and mesh generator option
		protected double m_minDT;

		/// <summary>Gets the x0.</summary>
		/// <value>The x0.</value>
		public int X0
		{
			get { return m_x0; }
		}

		/// <summary>Gets the y0.</summary>
		/// <value>The y0.</value>
		public int Y0
		{
			get { return m_y0; }
		}

		// Mesh
		int m_naxial = 50;
		int m_nradial = 20;
		// Genrate locations mehtod
		public bool IsInterp = true;
		#endregion

		#region Constructors
		/// <summary>Initializes a new instance of the <see cref="PropWashMesh" /> class.</summary>
		/// <param name="model">The model.</param>
		/// <param name="ship">The ship.</param>
		public PropWashMesh(Model model, ShipInfo ship)
		{
			m_model = model;
			m_ship = ship;
			// Without a ship nothing is opened, m_count stays 0 and ReadSnapshot(time, ...)
			// returns null.
			if (m_ship != null)
			{
				m_fileName = Path.Combine(m_model.WorkPath, @"#output\", ship.MeshFileName());
				Open(m_fileName);
			}
		}
		#endregion

		/// <summary>Reads the times.</summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		public static double[] ReadTimes(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return null;
			}
			long fileSize = new FileInfo(fileName).Length;
			if (fileSize <= 0)
			{
				return null;
			}

			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				BinaryReader stmReader = new BinaryReader(stream);
				int verNum = stmReader.ReadInt32();
				int headerSize = stmReader.ReadInt32();
				int blockSize = stmReader.ReadInt32();
				// Example: header 64, block 8064, file 24256 bytes gives (24256 - 64) / 8064 = 3
				// snapshots. A trailing partial block is not counted.
				int count = (int)((fileSize - headerSize) / blockSize);
				if (count <= 0)
				{
					return null;
				}

				double[] times = new double[count];
				long ffp = headerSize;

				for (int i = 0; i < count; i++)
				{
					stream.Position = ffp;
					times[i] = stmReader.ReadDouble();

					// Exit loop if time values are not monotonic
					if (i > 0 && times[i] < times[i - 1])
                    {
                        ArrayResize.Resize1D(ref times, i);
                        break;
                    }

					ffp += blockSize;
				}
				return times;
			}
		}

		/// <summary>Opens the specified file name.</summary>
		/// <param name="fileName">Name of the file.</param>
		public void Open(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return;
			}
			FileInfo fileInfo = new FileInfo(fileName);
			m_fileSize = fileInfo.Length;
			if (m_fileSize <= 0)
			{
				return;
			}

			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				BinaryReader stmReader = new BinaryReader(stream);
				m_verNum = stmReader.ReadInt32();
				m_headerSize = stmReader.ReadInt32();
				m_blockSize = stmReader.ReadInt32();

				// The mesh dimensions and the integer origin are stored starting at byte 52 of the
				// header.
				stream.Position = 52;
				// A non-positive block size gives zero snapshots instead of a division by zero.
				m_count = m_blockSize <= 0 ? 0 : (int)Math.Floor((double)(m_fileSize - m_headerSize) / m_blockSize);

				m_naxial = stmReader.ReadInt32();
				m_nradial = stmReader.ReadInt32();
				m_x0 = stmReader.ReadInt32();
				m_y0 = stmReader.ReadInt32();

				// Bytes per field. Example: 50 x 20 x 4 = 4000.
				m_fieldSize = m_naxial * m_nradial * 4;
				m_times = new double[m_count];

				// Stays at double.MaxValue when fewer than two snapshots are read.
				m_minDT = double.MaxValue;

				for (int i = 0; i < m_count; i++)
				{
					long ffp = m_headerSize + i * m_blockSize;
					// A block that runs past the end of the file is skipped and its time stays 0.
					if (ffp + m_blockSize <= m_fileSize)
					{
						stream.Position = ffp;
						m_times[i] = stmReader.ReadDouble();
						if (i > 0)
						{
							double dt = m_times[i] - m_times[i - 1];
							if (m_minDT > dt) m_minDT = dt;
						}
					}
				}
			}
		}

		/// <summary>Reads the snapshot.</summary>
		/// <param name="rd">The rd.</param>
		/// <param name="timeIdx">The time index.</param>
		/// <param name="lyrOpt">The lyr opt.</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		private double ReadSnapshot(BinaryReader rd, int timeIdx, int lyrOpt, ref float[,,] result)
		{
			result = null;

			byte[] b;
			Stream s = rd.BaseStream;
			double time = double.NaN;
			// Local
			float NX_UN = -9999 - m_x0; // Mesh X grid value for "undefined" estuary node
			float NY_UN = -9999 - m_y0; // Mesh Y grid value for "undefined" estuary node

			long ffp = m_headerSize + timeIdx * m_blockSize;
			// A block past the end of the file yields a null result and a NaN time.
			if (ffp + m_blockSize <= m_fileSize)
			{
				result = new float[3, m_naxial, m_nradial];

				s.Position = ffp;
				time = rd.ReadDouble();
				// Each block starts with five 8-byte values, and the X field follows them.
				ffp += 5 * 8;

				// X grid
				s.Position = ffp;
				b = rd.ReadBytes(m_fieldSize);
				int pos = 0;
				for (int j = 0; j < m_naxial; j++)
				{
					for (int i = 0; i < m_nradial; i++)
					{
						result[0, j, i] = BitConverter.ToSingle(b, pos);
						pos += 4;
						if (result[0, j, i] == NX_UN)
						{
							result[0, j, i] = float.NaN;
						}
					}
				}

				// Y grid
				b = rd.ReadBytes(m_fieldSize);
				pos = 0;
				for (int j = 0; j < m_naxial; j++)
				{
					for (int i = 0; i < m_nradial; i++)
					{
						result[1, j, i] = BitConverter.ToSingle(b, pos);
						pos += 4;
						if (result[1, j, i] == NY_UN)
						{
							result[1, j, i] = float.NaN;
						}
					}
				}

				// Data field - Speed or Wind
				ffp += (2 + lyrOpt) * m_fieldSize;
				s.Position = ffp;
				b = rd.ReadBytes(m_fieldSize);
				pos = 0;
				for (int j = 0; j < m_naxial; j++)
				{
					for (int i = 0; i < m_nradial; i++)
					{
						result[2, j, i] = BitConverter.ToSingle(b, pos);
						// Kts to meters to match EFDC
						if (lyrOpt == 3)
						{
							result[2, j, i] *= 1000;
						}
						pos += 4;
					}
				}
			}
			return time;
		}

		/// <summary>
		/// We want to get the closest times that bracket the time range
		/// The use of an 'min dt' seemed wrong
		/// For normal interpolation, there's no proble, as the ship centerline and the layers 
		/// each should use the SAME interpolation index. The dt is always defined by the ship
		/// centerline timewise, and the layers remain on the same time index (@writTimeIdx)
		/// </summary>
		/// <param name="time">The time.</param>
		/// <param name="lyrOpt">The lyr opt.</param>
		/// <param name="fraction">The fraction.</param>
		/// <returns></returns>
		public float[,,] ReadSnapshot(double time, int lyrOpt, out float fraction)
		{
			float[,,] result = null;
			fraction = float.NaN;

			if (m_count > 0)
			{
				// Epsilon: about 86 milliseconds (tolerance for touching a time boundary)
				double dt_EPS = 1e-6;

				int writTimeIdx = -1;
				// Brackets overlap by dt_EPS at shared times, and the first match wins. A time
				// outside the first-to-last range by more than dt_EPS returns null.
				for (int i = 0; i < m_count - 1; i++)
				{
					if ((time >= m_times[i] - dt_EPS) && (time < m_times[i + 1] + dt_EPS))
					{
						writTimeIdx = i;
						// Example: times 1.0 and 1.5 with time 1.1 give 0.2. Inside the tolerance
						// the fraction can be slightly below 0 or above 1.
						fraction = (float)((time - m_times[i]) / (m_times[i + 1] - m_times[i]));
						// Without interpolation, the nearer of the two snapshots is used.
						if ((!IsInterp) && (fraction > 0.5))
						{
							writTimeIdx++;
						}
						break;
					}
				}
				if (writTimeIdx >= 0)
				{
					// The ship position is needed only for interpolation. Time is in days from the
					// run base date.
					var point = IsInterp ? m_ship.GetPosition(m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(time), m_model.JsonInputData.RunControl.Timing.BaseDate) : null;

					using (FileStream stream = new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						BinaryReader stmReader = new BinaryReader(stream);

						// Get frame from Propwash File
						ReadSnapshot(stmReader, writTimeIdx, lyrOpt, ref result);

						// At a fraction of exactly 0, the first snapshot is returned as stored,
						// without blending or moving the mesh.
						if ((result != null) && (fraction > 0.0f) && IsInterp)
						{
							float[,,] res2 = null;
							ReadSnapshot(stmReader, writTimeIdx + 1, lyrOpt, ref res2);
							if (res2 != null)
							{
								for (int j = 0; j < m_naxial; j++)
								{
									for (int i = 0; i < m_nradial; i++)
									{
										for (int k = 0; k < 3; k++)
										{
											// Linear blend of X, Y and the data value. NaN in
											// either snapshot stays NaN.
											result[k, j, i] += fraction * (res2[k, j, i] - result[k, j, i]);
                                        }
                                    }
                                }

								if (point != null) { 
									// Moves pt in place from the AIS point to the propeller.
									// SetupMesh must see the moved point.
									GetPropellerLocation(point);
									SetupMesh(m_ship, point, ref result);
								}
							}
						}
					}

				}
			}
			return result;
		}


		private void GetPropellerLocation(EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt)
		{
			// find prop location in reference to ship center there is no more ship ship center
			float length = m_ship.ShipInfoData.length.GetValueOrDefault() > 0f ? m_ship.ShipInfoData.length.GetValueOrDefault() : 80f;
			float ais_to_prop = length / 2;
			float ais_to_stern = m_ship.ShipInfoData.ais_to_stern.GetValueOrDefault() >= 0f ? m_ship.ShipInfoData.ais_to_stern.GetValueOrDefault() : ais_to_prop;

			//;distance from stern to propeller. Not used if ais
			//;reference point is at the stern.
			float dist_from_stern = m_ship.ShipInfoData.dist_from_stern.GetValueOrDefault() > 0 ? m_ship.ShipInfoData.dist_from_stern.GetValueOrDefault() : 0;

			// Converts the compass heading to a math angle. Example: h = 0 gives 90°, so cos = 0
			// and sin = 1, and the stern offset is subtracted along y.
			double _a = (90.0f - pt.h) * Math.PI / 180.0d;
			float _sin = (float)Math.Sin(_a), _cos = (float)Math.Cos(_a);
			float prbx_a = (float)(pt.x - ais_to_stern * _cos), prby_a = (float)(pt.y - ais_to_stern * _sin);
			float prbx_b = prbx_a + dist_from_stern * _cos, prby_b = prby_a + dist_from_stern * _sin;
			// here's the prop location
			pt.x = prbx_b;
			pt.y = prby_b;
		}

		private void SetupMesh(ShipInfo ship, EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt, ref float[,,] data)
		{
			double x, y;

			double[] px = new double[m_naxial];
			double[] py = new double[m_naxial];

			float[,] rx = new float[m_naxial, m_nradial];
			float[,] ry = new float[m_naxial, m_nradial];

			float meshLength = m_model.PropWash.ControlData.Mesh.Length;
			float meshWidth = m_model.PropWash.ControlData.Mesh.Width;

			double effuxZoneMult = m_model.PropWash.ControlData.Parms.EffluxZoneMult;

			double hdg_deg = pt.h;                                  // WSP reported heading degrees    
			// A negative p turns the mesh around by 180°.
			if (pt.p < 0.0f)                                // True if PUSH local estuary mesh in use
				hdg_deg += 180.0d;
			//pt.Heading thinks of the mesh rotation matrix
			//in the same manner as headings in regular AIS
			//messages (0=up, +90=RHS, etc.).  Internally to
			//this module, we calculate with 0=RHS, +90=up,
			//etc., hence the following conversion:
			double offSet = 0.017453292519943295 * (180.0 - hdg_deg);

			// find global element locations at the twister
			double sin_offset = Math.Sin(offSet);
			double cos_offset = Math.Cos(offSet);

			// Total number of propellers on ship
			int nProps = Math.Max(1, ship.ShipInfoData.num_props.GetValueOrDefault());

			double distBetweenProps = (nProps - 1) * ship.ShipInfoData.dist_between_props.GetValueOrDefault();

			// The radial span is symmetric about the axis. Example: width 2, diameter 4, two
			// propellers 10 apart gives ±9, and with 20 radial elements each step is 18/19.
			double rad_init = -0.5 * meshWidth * (ship.ShipInfoData.prop_diam.GetValueOrDefault() + 0.5 * distBetweenProps);
			double rad_stop = 0.5 * meshWidth * (ship.ShipInfoData.prop_diam.GetValueOrDefault() + 0.5 * distBetweenProps);
			double drad = (rad_stop - rad_init) / (m_nradial - 1);
			double deff = 0.5 * effuxZoneMult * ship.ShipInfoData.prop_diam.GetValueOrDefault();
			double axial_len = meshLength * ship.ShipInfoData.prop_diam.GetValueOrDefault(); // nominal element size multiplier
			// Axial stations run from the efflux zone at deff out to axial_len.
			double dax = (axial_len - deff) / (m_naxial - 1); // Axial element size

			distBetweenProps = 0.5 * (ship.ShipInfoData.prop_diam.GetValueOrDefault() + distBetweenProps);
			double theFactor = 0.23087;

			for (int jz = 0; jz < m_naxial; ++jz)
			{
				px[jz] = 0.0;       // Init
				py[jz] = deff + jz * dax;
				for (int jy = 0; jy < m_nradial; ++jy)
				{
					rx[jz, jy] = (float)(rad_init + jy * drad);
					ry[jz, jy] = (float)(deff + jz * dax);

					double distFromProps = theFactor * rx[jz, jy] + distBetweenProps;
					double distFromAxis = Math.Abs(rx[jz, jy]);
				}
			}
			for (int jz = 0; jz < m_naxial; ++jz)
			{
				x = px[jz];
				y = py[jz];
				// Rotates the local mesh point by the heading offset, then moves it to the
				// propeller.
				px[jz] = x * cos_offset - y * sin_offset + pt.x;
				py[jz] = x * sin_offset + y * cos_offset + pt.y;

				for (int jy = 0; jy < m_nradial; ++jy)
				{
					if (!float.IsNaN(rx[jz, jy]))
					{
						x = rx[jz, jy];
						y = ry[jz, jy];
						rx[jz, jy] = (float)(x * cos_offset - y * sin_offset + pt.x);
						ry[jz, jy] = (float)(x * sin_offset + y * cos_offset + pt.y);
					}
				}
			}

			// Add effected elems only
			for (int jz = 0; jz < m_naxial; ++jz)
			{
				for (int jy = 0; jy < m_nradial; ++jy)
				{
					// Only nodes defined in the blended snapshot get new coordinates. They are
					// stored relative to the origin, like the file values.
					if (!float.IsNaN(data[0, jz, jy]))      // Add propeller effluxes
					{
						data[0, jz, jy] = rx[jz, jy] - m_x0;
						data[1, jz, jy] = ry[jz, jy] - m_y0;
					}
				}
			}
		}
	}
}
