using EVRALIX.Common.Mapping;
using MongoDB.Bson;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;

namespace EVRALIX.Common.DataFormats
{
    public class DeploymentData
    {
        public string Name;

        public string[] Comments = new string[2];
        public int NumBins;
        public int PingsPerEns;
        public int Mode;

        public float BinSize;
        public float Blank;
        public float Depth;
        public float TimePerEns;

        public int NumDeploy;

        public string FileName;
        public EVRALIX.Common.Mapping.Projection Projection;
        public int UTMZone;

        public List<EnsembleData> Ensembles = new List<EnsembleData>();

        /// <summary>
        /// Returns true when time lies within the first-to-last ensemble span, widened by tolMinute
        /// on both sides. It assumes the ensembles are in time order and returns false when there
        /// are none.
        /// </summary>
        public bool CheckTime(DateTime time, float tolMinute)
        {
            if (Ensembles.Count == 0)
                return false;

            // Example: with ensembles spanning 10:00 to 10:30 and a tolerance of 5, any time from
            // 9:55 to 10:35 matches.
            DateTime tMin = Ensembles[0].Time.AddMinutes(-tolMinute);
            DateTime tMax = Ensembles[Ensembles.Count - 1].Time.AddMinutes(tolMinute);

            return time >= tMin && time <= tMax;
        }

        /// <summary>
        /// Draws the track as one line strip through the projected ensemble positions, then one
        /// depth-averaged velocity arrow per ensemble, scaled by scale. A pen with zero width or a
        /// transparent colour skips its layer.
        /// </summary>
        public void Draw(OpenGL.Viewer viewer, ICoordinateTransformation trans, Pen transect, Pen vector,
            float headPosition, float headLength, float headWidth, bool headFill, double scale = 1, bool showTransect = true)
        {
            if (showTransect)
            {
                if (transect.Width > 0 && transect.Color != Color.Transparent)
                {
                    GL.LineWidth(transect.Width);
                    GL.Color3(transect.Color);
                    GL.Begin(PrimitiveType.LineStrip);
                    foreach (EnsembleData ens in Ensembles)
                        viewer.Vertex(ens.X, ens.Y, 0, trans);
                    GL.End();
                }
            }

            if (vector.Width > 0 && vector.Color != Color.Transparent)
            {
                GL.LineWidth(vector.Width);
                GL.Color3(vector.Color);
                foreach (EnsembleData ens in Ensembles)
                    viewer.DrawVector2D(ens.X, ens.Y, 10, scale * ens.MeanEast, scale * ens.MeanNorth,
                       headPosition, headLength, headWidth, headFill, true, trans);
            }
        }

        /// <summary>
        /// Loads a survey export. It returns silently if the file does not exist. FileName and Name
        /// are set only after a full pass.
        /// </summary>
        public void ParseEnsembleFile(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            Regex regEx;
            string[] items;
            float uplDepthFactor = 1;
            string errMsg = "Data line #{0} is corrupted.\n{1}";

            // READ ALL LINES
            string text = File.ReadAllText(fileName);
            // Splitting on '\n' alone leaves '\r' on Windows line endings. Trim() removes it
            // before the whitespace split.
            string[] lines = text.Split('\n');

            // Fewer than four lines cannot hold the two comment lines, the header and any
            // ensemble, so the call returns without changing anything.
            if (lines.Length < 4) return;

            // An existing projection is reused, so a zone set earlier through it stays in effect.
            Projection = Projection ?? new Projection();

            // Read file header
            Ensembles.Clear();
            Comments[0] = lines[0];
            Comments[1] = lines[1];
            items = Regex.Split(lines[2].Trim(), @"\s+");
            // The header needs at least seven columns. On a short header the previous field values
            // are kept and only a message is written.
            if (items.Length > 6)
            {
                BinSize = EVRALIX.Common.Utilities.ParseFltSafe(items[0], BinSize);
                Blank = EVRALIX.Common.Utilities.ParseFltSafe(items[1], Blank);
                Depth = EVRALIX.Common.Utilities.ParseFltSafe(items[2], Depth);
                NumBins = EVRALIX.Common.Utilities.ParseInt(items[3], NumBins);
                PingsPerEns = EVRALIX.Common.Utilities.ParseInt(items[4], PingsPerEns);
                TimePerEns = EVRALIX.Common.Utilities.ParseFltSafe(items[5], TimePerEns);
                Mode = EVRALIX.Common.Utilities.ParseInt(items[6], Mode);
            }
            else Console.WriteLine(errMsg, 2, lines[2]);

            // Read ensembles
            NumDeploy = (lines.Length - 3) / (NumBins + 6);
            for (int l = 0; l < NumDeploy; l++)
            {
                EnsembleData ens = new EnsembleData();
                // First line of ensemble l. Example: with 10 bins, ensemble 2 starts at 2 * 16 + 3
                // = 35.
                int n = l * (NumBins + 6) + 3;

                // PARSE LINE 1
                items = Regex.Split(lines[n].Trim(), @"\s+");
                // A short or corrupted line is reported and skipped. Fields not parsed keep their
                // defaults, and parsing continues with the next line.
                if (items.Length > 12)
                {
                    int year = EVRALIX.Common.Utilities.ParseInt(items[0]);
                    // Two-digit years below 70 are taken as 2000 onwards and the rest as 1900
                    // onwards. Example: 5 becomes 2005, while 95 becomes 1995.
                    if (year < 70) year += 2000;
                    else if (year < 100) year += 1900;
                    int month = EVRALIX.Common.Utilities.ParseInt(items[1]);
                    int day = EVRALIX.Common.Utilities.ParseInt(items[2]);
                    int hour = EVRALIX.Common.Utilities.ParseInt(items[3]);
                    int min = EVRALIX.Common.Utilities.ParseInt(items[4]);
                    int sec = EVRALIX.Common.Utilities.ParseInt(items[5]);
                    int hund = EVRALIX.Common.Utilities.ParseInt(items[6]);
                    // The file gives hundredths of a second, and DateTime takes milliseconds, so
                    // 37 becomes 370 ms.
                    ens.Time = new DateTime(year, month, day, hour, min, sec, hund*10);
                    ens.EnsNum = EVRALIX.Common.Utilities.ParseInt(items[7], ens.EnsNum);
                    ens.NumEns = EVRALIX.Common.Utilities.ParseInt(items[8], ens.NumEns);
                    ens.Pitch = EVRALIX.Common.Utilities.ParseFltSafe(items[9], ens.Pitch);
                    ens.Roll = EVRALIX.Common.Utilities.ParseFltSafe(items[10], ens.Roll);
                    ens.Heading = EVRALIX.Common.Utilities.ParseFltSafe(items[11], ens.Heading);
                    ens.Temp = EVRALIX.Common.Utilities.ParseFltSafe(items[12], ens.Temp);
                }
                else Console.WriteLine(errMsg, n, lines[n]);

                // Parse line 2
                items = Regex.Split(lines[n + 1].Trim(), @"\s+");
                if (items.Length > 11)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // Columns 0-3 hold the four beam bottom-track velocities and columns 8-11
                        // the matching beam depths. Columns 4-7 are read separately below.
                        ens.BTVel[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[k], ens.BTVel[k]);
                        ens.BeamDepth[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[k + 8], ens.BeamDepth[k]);
                    }
                    ens.DepthSounder = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.DepthSounder);
                    ens.Altitude = EVRALIX.Common.Utilities.ParseFltSafe(items[5], ens.Altitude);
                    ens.DAltitude = EVRALIX.Common.Utilities.ParseFltSafe(items[6], ens.DAltitude);
                    ens.HDOP = EVRALIX.Common.Utilities.ParseFltSafe(items[7], ens.HDOP);
                }
                else Console.WriteLine(errMsg, n + 1, lines[n + 1]);

                // Parse line 3
                items = Regex.Split(lines[n + 2].Trim(), @"\s+");
                if (items.Length > 4)
                {
                    ens.Length = EVRALIX.Common.Utilities.ParseFltSafe(items[0], ens.Length);
                    ens.Duration = EVRALIX.Common.Utilities.ParseFltSafe(items[1], ens.Duration);
                    ens.DistNorth = EVRALIX.Common.Utilities.ParseFltSafe(items[2], ens.DistNorth);
                    ens.DistEast = EVRALIX.Common.Utilities.ParseFltSafe(items[3], ens.DistEast);
                    ens.Width = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.Width);
                }
                else Console.WriteLine(errMsg, n + 2, lines[n + 2]);

                // Parse line 4
                items = Regex.Split(lines[n + 3].Trim(), @"\s+");
                if (items.Length > 4)
                {
                    ens.Latitude = EVRALIX.Common.Utilities.ParseDblSafe(items[0], ens.Latitude);
                    ens.Longitude = EVRALIX.Common.Utilities.ParseDblSafe(items[1], ens.Longitude);
                    ens.VelEast = EVRALIX.Common.Utilities.ParseFltSafe(items[2], ens.VelEast);
                    ens.VelNorth = EVRALIX.Common.Utilities.ParseFltSafe(items[3], ens.VelNorth);
                    ens.Distance = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.Distance);

                    // The UTM zone is fixed by the first ensemble that has a position. All later
                    // points are projected into that same zone so the track stays continuous
                    // across a zone boundary.
                    if (UTMZone == 0)
                    {
                        UTMZone = Projection.UtmZone(ens.Longitude, ens.Latitude);
                        Projection.Zone = UTMZone;
                    }

                    Projection.Geo_2_UTM(ens.Longitude, ens.Latitude, out ens.X, out ens.Y);
                }
                else Console.WriteLine(errMsg, n + 3, lines[n + 3]);

                // Parse line 5
                items = Regex.Split(lines[n + 4].Trim(), @"\s+");
                if (items.Length > 8)
                {
                    ens.MeasuredQ = EVRALIX.Common.Utilities.ParseFltSafe(items[0], ens.MeasuredQ);
                    ens.TopQ = EVRALIX.Common.Utilities.ParseFltSafe(items[1], ens.TopQ);
                    ens.BottomQ = EVRALIX.Common.Utilities.ParseFltSafe(items[2], ens.BottomQ);
                    // Total discharge is the measured part plus the extrapolated top and bottom
                    // parts. Example: 12 + 3 + 2 = 17.
                    ens.TotalQ = ens.TopQ + ens.MeasuredQ + ens.BottomQ;

                    ens.StartQ = EVRALIX.Common.Utilities.ParseFltSafe(items[3], ens.StartQ);
                    ens.StartDist = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.StartDist);
                    ens.EndQ = EVRALIX.Common.Utilities.ParseFltSafe(items[5], ens.EndQ);
                    ens.EndDist = EVRALIX.Common.Utilities.ParseFltSafe(items[6], ens.EndDist);
                    ens.StartDepth = EVRALIX.Common.Utilities.ParseFltSafe(items[7], ens.StartDepth);
                    ens.EndDepth = EVRALIX.Common.Utilities.ParseFltSafe(items[8], ens.EndDepth);
                }
                else Console.WriteLine(errMsg, n + 4, lines[n + 4]);

                // Parse line 6
                float ensInt = 1f;
                // The bin count, units, velocity reference and intensity settings for the ensemble
                // come from this line.
                items = Regex.Split(lines[n + 5].Trim(), @"\s+");
                if (items.Length > 5)
                {
                    ens.NumBins = EVRALIX.Common.Utilities.ParseInt(items[0], ens.NumBins);
                    ens.MeasUnits = items[1];
                    ens.VelRef = items[2];
                    ens.IntUnits = items[3];
                    ens.IntFactor = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.IntFactor);
                    ens.AbsorpFactor = EVRALIX.Common.Utilities.ParseFltSafe(items[5], ens.AbsorpFactor);

                    // Velocities and depths are rescaled to metres: cm by 0.01 and ft by 0.3048.
                    // Any other unit keeps the factor already held in uplDepthFactor. That is 1
                    // until a cm or ft line is seen, after which the factor carries over to later
                    // ensembles.
                    if (ens.MeasUnits == "cm") uplDepthFactor = 0.01f;
                    else if (ens.MeasUnits == "ft") uplDepthFactor = 0.3048f;

                    // Bin arrays are sized by the header bin count, while the bin loop runs to the
                    // per-ensemble count.
                    ens.Depth = new float[NumBins];
                    ens.Mag = new float[NumBins];
                    ens.Dir = new float[NumBins];
                    ens.East = new float[NumBins];
                    ens.North = new float[NumBins];
                    ens.Up = new float[NumBins];
                    ens.Err = new float[NumBins];
                    ens.Backscatter = new float[NumBins, 4];
                    ens.PctGood = new float[NumBins];
                    ens.Discharge = new float[NumBins];
                }
                else Console.WriteLine(errMsg, n + 5, lines[n + 5]);

                // Parse line 7+
                ens.Count = 0;
                ens.MeanEast = 0;
                ens.MeanNorth = 0;
                for (int k = 0; k < ens.NumBins; k++)
                {
                    items = Regex.Split(lines[n + k + 6].Trim(), @"\s+");
                    if (items.Length > 12)
                    {
                        ens.Depth[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[0], ens.Depth[k]);
                        ens.Mag[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[1], ens.Mag[k]);
                        ens.Dir[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[2], ens.Dir[k]);
                        ens.East[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[3], ens.East[k]);
                        ens.North[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[4], ens.North[k]);
                        ens.Up[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[5], ens.Up[k]);
                        ens.Err[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[6], ens.Err[k]);
                        for (int i = 0; i < 4; i++)
                            ens.Backscatter[k, i] = EVRALIX.Common.Utilities.ParseFltSafe(items[i + 7], ens.Backscatter[k, i]);
                        ens.PctGood[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[11], ens.PctGood[k]);
                        ens.Discharge[k] = EVRALIX.Common.Utilities.ParseFltSafe(items[12], ens.Discharge[k]);

                        // Depth is always rescaled. Velocity components are rescaled only when the
                        // bin is valid, so the -32768 marker stays recognisable.
                        ens.Depth[k] *= uplDepthFactor;
                        // -32768 marks a bin with no valid velocity. Such bins keep their raw
                        // values and are left out of the depth mean, so the arrow uses only valid
                        // bins.
                        if (ens.East[k] != -32768 && ens.North[k] != -32768)
                        {
                            ens.Mag[k] *= uplDepthFactor;
                            ens.East[k] *= uplDepthFactor;
                            ens.North[k] *= uplDepthFactor;
                            ens.Up[k] *= uplDepthFactor;
                            ens.Err[k] *= uplDepthFactor;
                            ens.Count++;
                            ens.MeanEast += ens.East[k];
                            ens.MeanNorth += ens.North[k];
                        }
                    }
                    else Console.WriteLine(errMsg, n + k + 6, lines[n + k + 6]);
                }
                // An ensemble with no valid bins keeps a zero mean and draws a zero-length vector
                // rather than dividing by zero.
                if (ens.Count > 0)
                {
                    ens.MeanEast /= ens.Count;
                    ens.MeanNorth /= ens.Count;
                }

                Ensembles.Add(ens);
            }

            FileName = fileName;
            Name = Path.GetFileName(fileName);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
