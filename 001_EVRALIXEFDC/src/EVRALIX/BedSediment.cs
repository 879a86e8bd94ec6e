using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using ProjNet.CoordinateSystems;

namespace EVRALIX
{
    /// <summary>
    /// Class for working with the bed sediment bed core data
    /// </summary>
    public class BedSediment
    {
        #region Editing

        /// <summary>
        /// Unpublished method to edit the bed core data
        /// </summary>
        /// <param name="parent">The parent form</param>
        /// <param name="layer">The bed core layer</param>
        /// <param name="core">The selected bed core</param>
        /// <returns>True on success, else false</returns>
        public static bool EditBedCore(Form parent, EE_BedCoreViewLayer layer, BedCore core)
        {
            var bedCore = LayerSettingsEditor.Current.EditBedCore(core, parent);
            if (bedCore != null)
            {
                // Rewrites the label at the edited core's place in the list: labels are numbered by
                // position, and core IDs (which BedCore.Equals compares) repeat across a file's count
                // lines. CreateBedCore appends the new core's label just before calling here.
                var label = layer.Labels[layer.Objects.FindIndex(item => ReferenceEquals(item, core))];
                if (label != null)
                {
                    label.Text = bedCore.ToString();
                    label.Position = new Point3D(core.X, core.Y, core.Z);
                }
                layer.ReDraw();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies a bed core to a new location.
        /// </summary>
        /// <param name="layer">The bed core view layer.</param>
        /// <param name="core">The bed core to copy.</param>
        /// <param name="pt">The point location of the new bed core.</param>
        public static void CopyBedCore(EE_BedCoreViewLayer layer, BedCore core, Point3D pt)
        {
            if (core == null) return;

            // Counted before the Add, so it equals the object count afterwards. The next free ID
            // serves as both the new core ID and the label ID.
            var count = layer.Objects.Count + 1;
            var id = NextBedCoreId(layer);
            var newCore = new BedCore(0);
            newCore.CloneBedCore(core);
            // The suffix is added only when the name doesn't already end in "Copy". Copying "Core
            // A - Copy" keeps that name rather than stacking suffixes.
            newCore.Name = core.Name + (core.Name.EndsWith("Copy") ? "" : " - Copy");
            newCore.ID = id;
            newCore.X = pt.X;
            newCore.Y = pt.Y;
            layer.Objects.Add(newCore);
            var textLabel = new TextLabel(newCore.ToString(), newCore.X, newCore.Y, newCore.Z, id, 0);
            // Copies label styling from the last existing label, so the layer must already hold at
            // least one label. Example: with 3 cores, count is 4 and the copy takes its style from
            // Labels[2].
            textLabel.UpdateProperties(layer.Labels[count - 2], true);

            layer.Labels.Add(textLabel);
            layer.ReDraw();
        }

        /// <summary>
        /// Moves a bed core.
        /// </summary>
        /// <param name="layer">The bed core view layer.</param>
        /// <param name="core">The bed core to move.</param>
        /// <param name="pt">The point to move the core to.</param>
        public static void MoveBedCore(EE_BedCoreViewLayer layer, BedCore core, Point3D pt)
        {
            if (core == null)
                return;
            core.X = pt.X;
            core.Y = pt.Y;
            // Labels are matched to cores by list position. Throws if no label is at the core's place.
            var label = layer.Labels[layer.Objects.FindIndex(item => ReferenceEquals(item, core))];
            label.Position = new Point3D(core.X, core.Y, core.Z);
            layer.ReDraw();
        }

        /// <summary>
        /// Creates a new bed core.
        /// </summary>
        /// <param name="Parent">The parent form.</param>
        /// <param name="layer">The bed core view layer.</param>
        /// <param name="pt">The point at which to create the core.</param>
        /// <param name="level">The level of the terrain in which the core will be placed.</param>
        public static void CreateBedCore(Form Parent, EE_BedCoreViewLayer layer, Point3D pt, float level = 0f)
        {
            int count = NextBedCoreId(layer);
            var core = new BedCore(count);
            core.X = pt.X;
            core.Y = pt.Y;
            core.Z = level;
            // The core and its label are added before the edit dialog opens, because EditBedCore
            // writes into the label at the core's place. If the edit is cancelled, both are removed again.
            layer.Objects.Add(core);

            var textLabel = new TextLabel(core.ToString(), core.X, core.Y, core.Z, count, 0);
            layer.Labels.Add(textLabel);
            if (!EditBedCore(Parent, layer, core))
            {
                layer.Objects.Remove(core);
                layer.Labels.Remove(textLabel);
            }

            layer.ReDraw();
        }

        /// <summary>
        /// Deletes a bed core from the layer.
        /// </summary>
        /// <param name="layer">The layer containing the core.</param>
        /// <param name="core">The core to be removed.</param>
        public static void DeleteBedCore(EE_BedCoreViewLayer layer, BedCore core)
        {
            if (layer == null || core == null) return;
            var lbl = layer.Labels[layer.Objects.IndexOf(core)];
            layer.Objects.Remove(core);
            // The label at the place Remove takes the core from may be missing, and the core is
            // removed regardless. Remaining cores keep their IDs.
            if (lbl != null)
                layer.Labels.Remove(lbl);
            layer.ReDraw();
        }

        /// <summary>
        /// Gets the next free bed core ID in the layer.
        /// </summary>
        private static int NextBedCoreId(EE_BedCoreViewLayer layer)
        {
            return layer.Objects.OfType<BedCore>().Select(c => c.ID).DefaultIfEmpty(0).Max() + 1;
        }
        #endregion Editing

        /// <summary>
        /// Gets a string containing the information about all bed cores in the layer.
        /// </summary>
        /// <param name="cores">The bed core layer.</param>
        /// <returns>A formatted string containing all bed cores to display in info tools.</returns>
        public static string BedCoresInfo(EE_BedCoreViewLayer cores)
        {
            string strInfo = "";
            if (cores == null) return strInfo;

            strInfo = string.Format("Input File: {0}\n", cores.FileName);
            strInfo += string.Format("Group: {0}, # Cores = {1}\n", cores.Name, cores.Objects.Count);
            for (var i = 0; i < cores.Objects.Count; i++)
            {
                BedCore core = null;
                // Objects may hold either single cores or lists of cores. Cores inside a list are
                // numbered from 1 within that list.
                if (cores.Objects[i] is List<BedCore>)
                {
                    var pts = (List<BedCore>)cores.Objects[i];
                    for (int j = 0; j < pts.Count; j++)
                    {
                        core = pts[j];
                        strInfo += string.Format("    Core:  {0,5}  {1,12:F1}  {2,12:F1}  {3,12:F1}  {4,10}       {5}\n",
                            j + 1, core.X, core.Y, core.Z, core.Count, core.Name);
                        for (int k = 0; k < core.Count; k++)
                            strInfo += string.Format("       Depth:  {0,5}  {1,12:F3}  {2,12:F3}  {3,8}\n", k + 1, core.Layers[k].Porosity, core.Layers[k].SpecGrav, core.Layers[k].Count);
                    }
                }
                else
                {
                    core = (BedCore)cores.Objects[i];
                    strInfo += string.Format("    Core:  {0,5}  {1,12:F1}  {2,12:F1}  {3,12:F1}  {4,10}       {5}\n",
                        i + 1, core.X, core.Y, core.Z, core.Count, core.Name);
                    for (int j = 0; j < core.Count; j++)
                        strInfo += string.Format("       Depth:  {0,5}  {1,12:F3}  {2,12:F3}  {3,8}\n",
                            j + 1, core.Layers[j].Porosity, core.Layers[j].SpecGrav, core.Layers[j].Count);
                }
            }

            return strInfo;
        }


        #region Import

        /// <summary>
        /// Reads polylines into two lists, each polyline followed by a DATA block of grain-size
        /// rows. Both outputs are null only when the file is missing.
        /// </summary>
        public static void ReadDSM(string strFileName, out List<Polyline3D> Polylines, out List<List<BedSample>> Layers)
        {
            Polylines = null;
            Layers = null;

            if (!File.Exists(strFileName))
            {
                LimitedLogger.Log("Error reading bed cores! File not found: " + strFileName);
                return;
            }
            var count = 0;
            var offset = 4;
            string line = "";
            double zLevel = 0;
            string[] tokens;
            var sediments = new float[1];
            Polylines = new List<Polyline3D>();
            Layers = new List<List<BedSample>>();

            try
            {
                using (var file = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    var reread = false;
                    while (reread || (line = file.ReadLine()) != null)
                    {
                        reread = false;
                        // Blocks start with a line beginning POLY in any case. Other lines between
                        // blocks are skipped.
                        if (line.Length > 3 && line.Substring(0, 4).ToUpper() == "POLY") // Found polyline start
                        {
                            var ply = new Polyline3D();
                            while ((line = file.ReadLine()) != null)
                            {
                                if (line.Substring(0, 3).ToUpper() == "END") // End of polyline
                                    break;

                                tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                double x, y;
                                if (tokens.Count() > 1 && double.TryParse(tokens[0], out x) && double.TryParse(tokens[1], out y))
                                {
                                    if (tokens.Count() > 2)
                                    {
                                        // zLevel is kept between lines and polylines. A point
                                        // without a third column takes the last elevation read, or
                                        // 0 before any.
                                        double.TryParse(tokens[2], out zLevel);
                                    }

                                    ply.Add(x, y, zLevel);
                                }
                                else
                                {
                                    LimitedLogger.Log("Bad data Format");
                                    file.Close();
                                    // Returns with what was read so far. Earlier polylines and
                                    // layers remain in the outputs.
                                    return;
                                }
                            }

                            // The polyline is stored before the DATA line is checked. Polylines
                            // and Layers stay paired by index only when every polyline has a DATA
                            // block.
                            Polylines.Add(ply);
                            var layers = new List<BedSample>();

                            // read data description
                            line = file.ReadLine();
                            if (line == null)
                                break;
                            tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            reread = tokens[0].ToUpper() != "DATA";
                            if (tokens[0].ToUpper() == "DATA")
                            {
                                // read sediment sizes
                                line = file.ReadLine();
                                tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                // The first four columns (offset) of each row hold level,
                                // thickness, bulk density and porosity. Every column after them is
                                // one sieve size.
                                count = tokens.Length - offset;
                                var dummy = 0f;
                                var local_offset = 0;
                                if (float.TryParse(tokens[0], out dummy))
                                    sediments = new float[count - local_offset];
                                else
                                {
                                    // A leading comment marker on the size header takes one token
                                    // and shifts the size columns right by one. Example: "C Level
                                    // Thk Den Por 63um 0.5mm" gives 7 tokens and count 3, then 2
                                    // sizes read from tokens 5 and 6 as 63 and 500.
                                    if (line.Substring(0, 1).ToUpper() == "C" || line.Substring(0, 1) == "*")
                                        local_offset = 1;
                                    sediments = new float[count - local_offset];
                                    for (var i = 0; i < count - local_offset; i++)
                                        sediments[i] = SieveUMs(tokens[i + offset + local_offset]);
                                    count -= local_offset;
                                }

                                // read data
                                while ((line = file.ReadLine()) != null)
                                {
                                    // A core's rows end at END, at a line shorter than 3
                                    // characters, or at end of file.
                                    if (line.Length < 3 || line.ToUpper() == "END")
                                        break;
                                    tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    double x;
                                    if (double.TryParse(tokens[0], out x))
                                    {
                                        var layer = new BedSample(layers.Count + 1);
                                        layer.Level = tokens[0].ParseFltSafe(layer.Level);
                                        layer.Thickness = tokens[1].ParseFltSafe(layer.Thickness);
                                        layer.BulkDen = tokens[2].ParseFltSafe(layer.BulkDen);
                                        layer.Porosity = tokens[3].ParseFltSafe(layer.Porosity);
                                        for (var i = 0; i < count; i++)
                                        {
                                            var data = new SamplePoint();
                                            data.Diameter = sediments[i];
                                            data.Passing = tokens[i + offset].ParseFltSafe(data.Passing);
                                            layer.Data.Add(data);
                                        }

                                        // Sorted by diameter so the passing curve runs from fine
                                        // to coarse, whatever order the columns had.
                                        layer.Data = (from o in layer.Data orderby o.Diameter select o).ToList();
                                        layers.Add(layer);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log("Bad data Format");
                                        file.Close();
                                        return;
                                    }
                                }

                                Layers.Add(layers);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read error is reported here, and the outputs keep whatever had been read
                // before it.
                CommonLib.ShowReadWriteFileError(strFileName, e);
            }
        }

        /// <summary>
        /// Converts a sieve label to micrometres.
        /// </summary>
        private static float SieveUMs(string txt)
        {
            var conv = 1f;
            var val = 0f;
            var str = txt.ToUpper();
            // Sizes given in "um" are kept as micrometres, and sizes in "mm" are multiplied by
            // 1000. Example: "63um" gives 63 and "0.5mm" gives 500.
            var index = str.IndexOf("UM");
            if (index == -1)
            {
                index = str.IndexOf("MM");
                if (index != -1)
                    conv = 1000;
            }

            if (float.TryParse(str.Substring(0, index).Trim(), out val))
                return val * conv;
            // A number that does not parse gives a size of 0.
            return 0f;
        }

        /// <summary>
        /// Reads bed cores for sediment bed layers from a file with bed core data.
        /// </summary>
        /// <returns>The bed core layer on success, null on failure.</returns>
        public static EE_BedCoreViewLayer ReadSedimentBedCores(CoordinateSystem coordSys, string strFileName, float OverridePor = 0)
        {
            if (!File.Exists(strFileName))
            {
                LimitedLogger.Log("Error reading bed cores! File not found: " + strFileName);
                return null;
            }
            var line = "";
            try
            {
                using (var file = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    line = file.ReadLine(); //Title
                    line = file.ReadLine(); //Sediments
                    // A second line starting with GROUP means the file also carries a material
                    // list and layer definitions. These are read by a separate pass over the same
                    // file.
                    var boolSedimentLayers = line.Substring(0, 5).ToUpper() == "GROUP";
                    var SedimentLayers = boolSedimentLayers ? ReadSedimentBedCoresLayer(strFileName) : null;

                    var layer = new EE_BedCoreViewLayer(null, 1);
                    layer.SetCoordSys(coordSys, false);
                    layer.Size = 5;
                    layer.IsSmooth = true;
                    layer.Name = "BedCores";
                    layer.FileName = strFileName;
                    while ((line = file.ReadLine()) != null)
                    {
                        if (line.ToUpper() == "END") // End of core data
                            break;

                        var tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        int count = 0;
                        // The last token on each line is the number of cores that follow. Each
                        // core reads its own lines from this reader, so the loop resumes after the
                        // last one.
                        int.TryParse(tokens[tokens.Length - 1], out count);
                        for (var i = 0; i < count; i++)
                        {
                            // IDs restart at 1 for every count line.
                            var core = new BedCore(i + 1);
                            core.ReadFromFile(file, coordSys, SedimentLayers, OverridePor);
                            layer.Objects.Add(core);
                        }
                    }

                    layer.UpdateLables();
                    return layer;
                }
            }
            catch (Exception ex)
            {
                // On any read error the message is shown and null is returned.
                CommonLib.ShowReadWriteFileError(strFileName, ex);
            }
            return null;
        }

        /// <summary>
        /// Reads the bed core data file.
        /// </summary>
        /// <param name="strFileName">The name of the bed core data file.</param>
        private static List<BedSample> ReadSedimentBedCoresLayer(string strFileName)
        {
            var line = "";
            var count = 0;
            var layers = new List<BedSample>();

            try
            {
                using (var file = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        // Everything up to the first END is the material list and is skipped.
                        if (line.ToUpper() == "END") // End of material list
                        {
                            while ((line = file.ReadLine()) != null)
                            {
                                if (line.ToUpper() == "END") // End of sediment bed layers
                                    break;
                                count++;
                                var layer = new BedSample(count);

                                var tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                // The first token is the number of size bins. The sizes and then
                                // the passing values follow, and each may wrap across several
                                // lines. Example: 5 bins written 3 values per line take two lines
                                // each.
                                var totalpasses = tokens[0].ParseInt(0);
                                var read = 0;
                                while (read < totalpasses)
                                {
                                    // Read size bins
                                    line = file.ReadLine();
                                    tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (var j = 0; j < tokens.Length && read < totalpasses; read++, j++)
                                    {
                                        var data = new SamplePoint();
                                        data.Diameter = tokens[j].ParseFltSafe(data.Diameter);
                                        layer.Data.Add(data);
                                    }
                                }

                                read = 0;
                                while (read < totalpasses)
                                {
                                    // Read passing
                                    line = file.ReadLine();
                                    tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (var j = 0; j < tokens.Length && read < totalpasses; read++, j++)
                                    {
                                        // Passing values are matched to sizes by position, so both
                                        // lists must be in the same order. Sorting waits until
                                        // both are read.
                                        var data = layer.Data[read];
                                        data.Passing = tokens[j].ParseFltSafe(data.Passing);
                                    }
                                }

                                layer.Data = (from o in layer.Data orderby o.Diameter select o).ToList();
                                layers.Add(layer);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(strFileName, e);
            }

            // An empty result becomes null, so callers get null rather than an empty list.
            if (layers.Count != 0)
                return layers;
            return null;
        }

        #endregion Import

        #region Save Map

        public static void SaveSedimentBedCores(ScatterLayer layer, string strFileName)
        {
            if (layer == null) return;
            try
            {
                // StreamWriter with a path creates the file or overwrites an existing one.
                using (var file = new StreamWriter(strFileName))
                {
                    file.WriteLine(layer.Name);
                    // "Discrete" is written rather than GROUP on the second line, so
                    // ReadSedimentBedCores will not look for layer definitions when this file is
                    // read back.
                    file.WriteLine("Discrete");
                    // The count is the last token, which ReadSedimentBedCores reads as the number
                    // of cores that follow. No END is written, so reading stops at end of file.
                    file.WriteLine("Bedcores {0}", layer.Objects.Count);
                    for (var i = 0; i < layer.Objects.Count; i++)
                    {
                        // Every object must be a BedCore here. The cast throws for a List<BedCore>
                        // entry, and the catch reports it as a write error.
                        var core = (BedCore)layer.Objects[i];
                        file.WriteLine("{0:F2} {1:F2} {2:F2} {3} {4}", core.X, core.Y, core.Z, core.Count, core.Name);
                        for (var j = 0; j < core.Count; j++)
                        {
                            var layerData = core.Layers[j];
                            // Each layer line is followed by one line of diameters and one of
                            // passing values, Count entries each, rounded to two decimals.
                            file.WriteLine("{0:F2} {1:F2} {2:F2} {3}", layerData.Thickness, layerData.Porosity, layerData.SpecGrav, layerData.Count);
                            for (var k = 0; k < layerData.Count; k++)
                                file.Write("{0:F2} ", layerData.Data[k].Diameter);
                            file.WriteLine();
                            for (var k = 0; k < layerData.Count; k++)
                                file.Write("{0:F2} ", layerData.Data[k].Passing);
                            file.WriteLine();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(strFileName, e);
            }
        }

        #endregion Save Map
    }

    public class ObjectEditOptions
    {
        public object Object { get; set; }
        public EditOptions Option { get; set; }
        public Point3D Point { get; set; }
        public EE_Selection Objects { get; set; }
        public int Index { get; set; }
        public ObjectEditOptions(EditOptions opt, Point3D point, object obj, EE_Selection selection, int index = -1)
        {
            Option = opt;
            Object = obj;
            Point = point;
            Objects = selection;
            Index = index;
        }
    }

    public class BoundaryGroupEditOptions
    {
        public Cell Cell { get; set; }
        public BoundaryGroupBase Group { get; set; }
        public EditOptions Option { get; set; }
        public BoundaryGroupEditOptions(Cell cell, BoundaryGroupBase group, EditOptions option)
        {
            Cell = cell;
            Group = group;
            Option = option;
        }
    }
}
