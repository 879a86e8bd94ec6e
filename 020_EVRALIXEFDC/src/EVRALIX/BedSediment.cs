/*
 * Manages sediment bed cores shown on a map layer, and reads and writes their text files. The edit
 * methods rely on the layer's Objects list and Labels list staying in step by position, so the
 * core at index i has its label at index i. Each edit that changes the layer ends with ReDraw.
 * ReadSedimentBedCores parses a core file and, for a grouped file, makes a second pass with
 * ReadSedimentBedCoresLayer to collect shared layer sets; SaveSedimentBedCores writes the same
 * layout back. ReadDSM separately parses polylines with optional layered sieve tables, and
 * SieveUMs turns header sizes into micrometres.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using System.Linq;
using ProjNet.CoordinateSystems;
using EVRALIX.EFDC;

namespace EVRALIX
{
  public class BedSediment
  {
    /// <summary>
    /// Shows the core dialog centred on the parent and returns true only when the user confirms
    /// with OK; CreateBedCore uses that result to decide whether the new core stays.
    /// </summary>
    public static bool EditBedCore(Form parent, EE_BedCoreViewLayer layer, BedCore core)
    {
      var dlg = new frmSedBedCores(core);
      Utilities.SetControlCenter(parent, dlg);
      if (dlg.ShowDialog(parent) == DialogResult.OK)
      {
        // Updates the label at the edited core's place in the list: labels are numbered by
        // position, and core IDs (which BedCore.Equals compares) repeat across a file's count lines.
        var label = ((Layer)layer).Labels[((List<Object>)((Layer)layer).Objects).FindIndex(item => ReferenceEquals(item, core))];
        if (label != null)
        {
          // The label text comes from the dialog's core, while the position is taken from the core
          // passed in.
          label.Text = dlg.Core.ToString();
          label.Position = new Point3D(core.X, core.Y, core.Z);
        }
        ((Layer)layer).ReDraw();
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Places a clone of the core at the X and Y of pt, keeping the source Z, with a fresh ID and a
    /// label styled like the last existing one.
    /// </summary>
    public static void CopyBedCore(EE_BedCoreViewLayer layer, BedCore core, Point3D pt)
    {
      if (core == null)
      {
        return;
      }

      // n is the count plus one; the new ID is the next free one, so it never repeats an
      // existing ID after a delete.
      int n = ((List<Object>)((Layer)layer).Objects).Count + 1;
      int id = NextBedCoreId(layer);
      BedCore core1 = new BedCore(0);
      core1.CloneBedCore(core);
      // Adds the suffix only once: "Site A" becomes "Site A - Copy", and copying "Site A - Copy"
      // keeps that same name.
      if (!core.Name.EndsWith("Copy"))
      {
        core1.Name = core.Name + " - Copy";
      }
      else
      {
        core1.Name = core.Name;
      }
      core1.ID = id;
      core1.X = pt.X;
      core1.Y = pt.Y;
      ((List<Object>)((Layer)layer).Objects).Add(core1);
      TextLabel label = new TextLabel(core1.ToString(), core1.X, core1.Y, core1.Z, id, 0.0F);
      // Index n - 2 equals Count - 1, the label of the last core before the copy was added, so the
      // new label takes over its display properties.
      label.UpdateProperties(((Layer)layer).Labels[n - 2]);
      ((Layer)layer).Labels.Add(label);
      ((Layer)layer).ReDraw();
    }

    /// <summary>
    /// Only X and Y follow the pointer; Z keeps its old value.
    /// </summary>
    public static void MoveBedCore(EE_BedCoreViewLayer layer, BedCore core, Point3D pt)
    {
      if (core == null)
      {
        return;
      }
      core.X = pt.X;
      core.Y = pt.Y;

      // Throws when no label is at this core's place, so moving a core without a label fails
      // after X and Y have already changed.
      var label = ((Layer)layer).Labels[((List<Object>)((Layer)layer).Objects).FindIndex(item => ReferenceEquals(item, core))];
      label.Position = new Point3D(core.X, core.Y, core.Z);
      ((Layer)layer).ReDraw();
    }

    /// <summary>
    /// The next free bed core ID in the layer.
    /// </summary>
    private static int NextBedCoreId(EE_BedCoreViewLayer layer)
    {
      // BedCore objects are the only ones counted. With IDs 1, 2 and 5 the result is 6, and an
      // empty layer gives 1.
      return ((List<Object>)((Layer)layer).Objects).OfType<BedCore>().Select(c => c.ID).DefaultIfEmpty(0).Max() + 1;
    }

    public static void CreateBedCore(System.Windows.Forms.Form Parent, EE_BedCoreViewLayer layer, Point3D pt, float level = 0.0f)
    {

      // The core and its label are added before the dialog opens because EditBedCore writes to the
      // label at the core's place; on cancel both are taken out again.
      int n = NextBedCoreId(layer);
      BedCore core1 = new BedCore(n);
      core1.X = pt.X;
      core1.Y = pt.Y;
      // The optional level becomes the core's elevation, so cores created without one sit at 0.
      core1.Z = (Double)level;
      ((System.Collections.Generic.List<object>)((EVRALIX.Common.ViewLayers.Layer)layer).Objects).Add(core1);
      TextLabel label = new TextLabel(core1.ToString(), core1.X, core1.Y, core1.Z, n);
      ((Layer)layer).Labels.Add(label);
      if (!EditBedCore(Parent, layer, core1))
      {
        ((System.Collections.Generic.List<object>)((EVRALIX.Common.ViewLayers.Layer)layer).Objects).Remove(core1);
        ((Layer)layer).Labels.Remove(label);
      }

      ((Layer)layer).ReDraw();
    }
    /// <summary>
    /// Uses the core's current index to find its label before removing the core, so the two lists
    /// stay aligned.
    /// </summary>
    public static void DeleteBedCore(EE_BedCoreViewLayer layer, BedCore core)
    {
      if (layer == null || core == null)
      {
        return;
      }
      // The label is the one at the place Remove takes the core from.
      TextLabel label = ((Layer)layer).Labels[((List<Object>)((Layer)layer).Objects).IndexOf(core)];
      ((List<Object>)((Layer)layer).Objects).Remove(core);
      if (label != null)
      {
        ((Layer)layer).Labels.Remove(label);
      }
      ((Layer)layer).ReDraw();
    }

    /// <summary>
    /// Builds a plain-text report listing, for each core, its index, X, Y, Z, layer count and name,
    /// then one line per layer with porosity, specific gravity and point count.
    /// </summary>
    public static string BedCoresInfo(EE_BedCoreViewLayer cores)
    {
      // list bed cores nodes
      string txt = "";
      if (cores == null)
      {
        return txt;
      }
      txt = string.Format("Input File: {0}\n", ((Layer)cores).FileName);
      txt += string.Format("Group: {0}, # Cores = {1}\n", cores.Name, ((List<Object>)((Layer)cores).Objects).Count);
      for (int n = 0; n < ((List<Object>)((Layer)cores).Objects).Count; n++)
      {
        BedCore core = null;
        // An entry can also be a whole list of cores; those are numbered from 1 within their own
        // list, so numbers restart.
        if (((List<Object>)((Layer)cores).Objects)[n] is List<BedCore>)
        {
          var cores0 = (List<BedCore>)((List<Object>)((Layer)cores).Objects)[n];
          for (int k = 0; k < cores0.Count; k++)
          {
            core = cores0[k];
            txt += string.Format("    Core:  {0,5}  {1,12:F1}  {2,12:F1}  {3,12:F1}  {4,10}       {5}\n",
                                  k + 1, core.X, core.Y, core.Z, core.Count, core.Name);
            for (int j = 0; j < core.Count; j++)
            {
              txt += string.Format("       Depth:  {0,5}  {1,12:F3}  {2,12:F3}  {3,8}\n",
                                    j + 1, core.Layers[j].Porosity, core.Layers[j].SpecGrav, core.Layers[j].Count);
            }
          }
        }
        else
        {
          core = (BedCore)((List<Object>)((Layer)cores).Objects)[n];
          txt += string.Format("    Core:  {0,5}  {1,12:F1}  {2,12:F1}  {3,12:F1}  {4,10}       {5}\n",
                                  n + 1, core.X, core.Y, core.Z, core.Count, core.Name);
          for (int j = 0; j < core.Count; j++)
          {
            txt += string.Format("       Depth:  {0,5}  {1,12:F3}  {2,12:F3}  {3,8}\n",
                                  j + 1, core.Layers[j].Porosity, core.Layers[j].SpecGrav, core.Layers[j].Count);
          }
        }

      }
      return txt;
    }


    /// <summary>
    /// Reads POLY blocks of X Y [Z] points ended by END, each optionally followed by a DATA table.
    /// Layers gets an entry only for a polyline that has a DATA block. On a format error or
    /// exception, the outputs keep whatever was read so far.
    /// </summary>
    public static void ReadDSM(string strFileName, out List<Polyline3D> Polylines, out List<List<BedSample>> Layers)
    {
      Polylines = null;
      Layers = null;
      if (!File.Exists(strFileName))
      {
        Console.WriteLine("Error reading bed cores! File not found: " + strFileName);
        return;
      }
      string sLine = "";
      // Z keeps its last value between points, so a point given only as X Y reuses the previous
      // point's Z, starting from 0.
      double X, Y, Z = 0;
      string[] words;
      string type;
      int dataID = 4;
      int jcount;
      float[] diameter = null;
      Polylines = new List<Polyline3D>();
      Layers = new List<List<BedSample>>();
      try
      {
        using (StreamReader inputStream = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          bool reread = false;
          // When reread is set, the line already in sLine is processed again rather than reading a
          // new one.
          while (reread || (sLine = inputStream.ReadLine()) != null)
          {
            reread = false;
            if (sLine.Length > 3 && sLine.Substring(0, 4).ToUpper() == "POLY")
            {
              Polyline3D polyLine = new Polyline3D();
              while ((sLine = inputStream.ReadLine()) != null)
              {
                if (sLine.Substring(0, 3).ToUpper() == "END")
                {
                  break;
                }
                words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (words.Count() > 1 &&
                    double.TryParse(words[0], out X) &&
                    double.TryParse(words[1], out Y))
                {
                  if (words.Count() > 2)
                  {
                    double.TryParse(words[2], out Z);
                  }
                  polyLine.Add(X, Y, Z);
                }
                else
                {
                  Console.WriteLine("Bad data Format");
                  inputStream.Close();
                  return;
                }
              }
              Polylines.Add(polyLine);
              List<BedSample> layers = new List<BedSample>();

              // The line after END, if any, must contain a word; a DATA header is optional, and
              // without it the polyline gets no layer set and the line is read again.
              sLine = inputStream.ReadLine();
              if (sLine == null)
              {
                break;
              }
              words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
              type = words[0].ToUpper();
              reread = type != "DATA";
              if (type == "DATA")
              {
                sLine = inputStream.ReadLine();
                words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // The first four columns (level, thickness, bulk density, porosity) are fixed, so
                // every extra column is one sieve size.
                jcount = words.Length - dataID;
                float test;
                int offset = 0;
                if (!float.TryParse(words[0], out test))
                {
                  // A header starting with C or * has one extra leading word. For words "*",
                  // "Level", "Thick", "Den", "Por", "2mm", "500um", jcount is 3 - 1 = 2 and the
                  // diameters are 2000 and 500.
                  if (sLine.Substring(0, 1).ToUpper() == "C" || sLine.Substring(0, 1) == "*")
                      offset = 1;
                  float[] tmpDia = new float[jcount - offset];
                  for (int j = 0; j < jcount-offset; j++)
                  {
                    tmpDia[j] = SieveUMs(words[j + dataID + offset]);
                  }
                  diameter = tmpDia;
                  jcount -= offset;
                }
                else  // no sieve defined
                {
                  // With no header, every diameter stays 0.
                  diameter = new float[jcount - offset];
                }
                while ((sLine = inputStream.ReadLine()) != null)
                {
                  // A data table ends at END, at a line shorter than three characters, or at the
                  // end of the file.
                  if (sLine.Length < 3 || sLine.ToUpper() == "END")
                  {
                    break;
                  }
                  words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                  // A non-numeric first word ends the whole read, not just this table.
                  if (double.TryParse(words[0], out X))
                  {
                    BedSample data = new BedSample(layers.Count + 1);
                    data.Level = Utilities.ParseFltSafe(words[0], data.Level);
                    data.Thickness = Utilities.ParseFltSafe(words[1], data.Thickness);
                    data.BulkDen = Utilities.ParseFltSafe(words[2], data.BulkDen);
                    data.Porosity = Utilities.ParseFltSafe(words[3], data.Porosity);
                    for (int j = 0; j < jcount; j++)
                    {
                      SamplePoint point = new SamplePoint();
                      point.Diameter = diameter[j];
                      point.Passing = Utilities.ParseFltSafe(words[j + dataID], point.Passing);
                      data.Data.Add(point);
                    }
                    // Sorting by diameter after pairing keeps each passing value with its own
                    // sieve size.
                    data.Data = data.Data.OrderBy(o => o.Diameter).ToList<SamplePoint>();
                    layers.Add(data);
                  }
                  else
                  {
                    Console.WriteLine("Bad data Format");
                    inputStream.Close();
                    return;
                  }
                }
                Layers.Add(layers);
              }
            }
          } // while not eof
        }
      }
      catch (Exception e)
      {
        // Errors are reported here rather than thrown, so callers get partially filled lists.
        CommonLib.ShowReadWriteFileError(strFileName, e);
      }
    }
    /// <summary>
    /// Converts a sieve label to micrometres: "500um" gives 500 and "2mm" gives 2000. A label with
    /// neither unit, or with an unreadable number before it, gives 0.
    /// </summary>
    static float SieveUMs(string txt)
    {
      float conv = 1.0f;
      float val = 0.0f;
      string tmp = txt.ToUpper();
      // "UM" is checked first, so "MM" counts only when "UM" is absent.
      int n = tmp.IndexOf("UM");
      if (n == -1)
      {
        n = tmp.IndexOf("MM");
        if (n != -1)
          conv = 1000.0f;
      }

      if (n == -1)
      {
        return 0;
      }

      if (float.TryParse(tmp.Substring(0, n).Trim(), out val))
      {
        return val * conv;
      }

      return 0;
    }

    public static EE_BedCoreViewLayer ReadSedimentBedCores(CoordinateSystem coordSys, string strFileName, float OverridePor = 0)
    {
      if (!File.Exists(strFileName))
      {
        Console.WriteLine("Error reading bed cores! File not found: " + strFileName);
        return null;
      }
      string sLine = "";
      try
      {
        using (StreamReader inputStream = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          // The first line is skipped. A second line beginning with GROUP marks a file whose
          // shared layer sets follow the core list.
          sLine = inputStream.ReadLine();
          sLine = inputStream.ReadLine();
          bool bLayered = sLine.Substring(0, 5).ToUpper() == "GROUP" ? true : false; 
          // These layer sets come from a separate pass over the same file and are handed to every
          // core read below.
          List<BedSample> layers = bLayered ? ReadSedimentBedCoresLayer(strFileName) : null;

          var layer = new EE_BedCoreViewLayer(null, 1);
          layer.SetCoordSys(coordSys, false);
          layer.Size = 5.0F;
          layer.IsSmooth = true;
          layer.Name = "BedCores";
          layer.FileName = strFileName;
          while ((sLine = inputStream.ReadLine()) != null)
          {
            if (sLine.ToUpper() == "END")
            {
              break;
            }
            var words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            int n;
            // The last word of each group line is the number of cores that follow; if it can't be
            // parsed, no cores are read.
            int.TryParse(words[words.Length - 1], out n);
            for (int cnt = 0; cnt < n; cnt++)
            {
              var core = new BedCore(cnt + 1);
              // ReadFromFile consumes the core's own lines from this same stream, so the outer
              // loop resumes at the next group line.
              core.ReadFromFile(inputStream, coordSys, layers, OverridePor);
              ((List<Object>)((Layer)layer).Objects).Add(core);
            }

          }

          layer.UpdateLables();
          return layer;
        }
      }
      catch (Exception e)
      {
        CommonLib.ShowReadWriteFileError(strFileName, e);
        return null;
      }
    }
    /// <summary>
    /// Collects layer sets from the block after the first END. Each set is a point count, then that
    /// many diameters and then that many passing values, with lines wrapping as needed; for
    /// example, a count of 5 can be read from "0.1 0.2 0.3" and "0.5 1.0". IDs run from 1 in file
    /// order.
    /// </summary>
    static List<BedSample> ReadSedimentBedCoresLayer(string strFileName)
    {
      string sLine = "";
      string[] words;
      int id = 0;
      var layerSets = new List<BedSample>();
      try
      {
        using (StreamReader inputStream = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          while ((sLine = inputStream.ReadLine()) != null)
          {
            if (sLine.ToUpper() == "END")
            {
              while ((sLine = inputStream.ReadLine()) != null)
              {
                if (sLine.ToUpper() == "END")
                {
                  break;
                }
                id++;
                var layers = new BedSample(id);
                words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                int g = Utilities.ParseInt(words[0]);


                // The counter i moves only as values are taken, so a value row can span several
                // lines and stops exactly at g values.
                for (int i = 0; i < g; )
                {
                  sLine = inputStream.ReadLine();
                  words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                  for (int j = 0; j < words.Length && i < g; i++, j++)
                  {
                    SamplePoint point = new SamplePoint();
                    point.Diameter = Utilities.ParseFltSafe(words[j], point.Diameter);
                    layers.Data.Add(point);
                  }
                }
                for (int i = 0; i < g; )
                {
                  sLine = inputStream.ReadLine();
                  words = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                  for (int j = 0; j < words.Length && i < g; i++, j++)
                  {
                    // Passing values are matched to diameters by read order, before sorting, so
                    // the pairing follows the file.
                    SamplePoint point = layers.Data[i];
                    point.Passing = Utilities.ParseFltSafe(words[j], point.Passing);
                  }
                }
                // Sorting happens only after both rows are read, so each pair stays together.
                layers.Data = layers.Data.OrderBy(x => x.Diameter).ToList<SamplePoint>();
                layerSets.Add(layers);
              } // end of while
            }
          }
        }
      }
      catch (Exception e)
      {
        CommonLib.ShowReadWriteFileError(strFileName, e);
      }
      // Returns null when no set was found, which ReadSedimentBedCores passes on to the cores.
      return layerSets.Count > 0 ? layerSets : null;
    }

    /// <summary>
    /// Overwrites the file in the discrete layout. The second line is "Discrete" rather than GROUP,
    /// so reading the file back gets no shared layer sets.
    /// </summary>
    public static void SaveSedimentBedCores(ScatterLayer layer, string strFileName)
    {
      if (layer == null)
      {
        return;
      }
      try
      {
        using (var sw = new StreamWriter(strFileName))
        {
          sw.WriteLine(layer.Name);
          sw.WriteLine("Discrete");
          // The count is the last word, which is where ReadSedimentBedCores looks for it.
          sw.WriteLine("Bedcores {0}", ((List<Object>)((Layer)layer).Objects).Count);
          for (int q = 0; q < ((List<Object>)((Layer)layer).Objects).Count; q++)
          {
            BedCore core = (BedCore)((List<Object>)((Layer)layer).Objects)[q];
            // Values are written with two decimals, so finer precision is lost on save.
            sw.WriteLine("{0:F2} {1:F2} {2:F2} {3} {4}", core.X, core.Y, core.Z, core.Count, core.Name);
            for (int j = 0; j < core.Count; j++)
            {
              BedSample sample = core.Layers[j];
              // Each layer writes thickness, porosity, specific gravity and point count, followed
              // by one line of diameters and one line of passing values.
              sw.WriteLine("{0:F2} {1:F2} {2:F2} {3}", sample.Thickness, sample.Porosity, sample.SpecGrav, sample.Count);
              for (int k = 0; k < sample.Count; k++)
              {
                sw.Write("{0:F2} ", sample.Data[k].Diameter);
              }
              sw.WriteLine();
              for (int k = 0; k < sample.Count; k++)
              {
                sw.Write("{0:F2} ", sample.Data[k].Passing);
              }
              sw.WriteLine();
            }
          }
        }
      }
      catch (Exception e)
      {
        CommonLib.ShowReadWriteFileError(strFileName, e);
      }
    }
    /// <summary>
    /// Menu handler: the clicked item's Tag carries the layer to save, and the chosen folder is
    /// remembered as the working folder.
    /// </summary>
    public static void SaveSedimentBedCores(object sender, EventArgs e)
    {
      try
      {
        if (sender is ToolStripMenuItem)
        {
          SaveFileDialog fileDlg = new SaveFileDialog();
          fileDlg.Filter = "Sediment Bed Cores|*.dat|All files|*.*";

          fileDlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
          if (fileDlg.ShowDialog() == DialogResult.OK)
          {
            ScatterLayer objLayer = (ScatterLayer)(sender as ToolStripMenuItem).Tag;
            SaveSedimentBedCores(objLayer, fileDlg.FileName);
            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileDlg.FileName));
          }
        }
      }
      catch (Exception ex)
      {
        // Errors raised here are shown in a message box; write errors are already reported inside
        // the save itself.
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
