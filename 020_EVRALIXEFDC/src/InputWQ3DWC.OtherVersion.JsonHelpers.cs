using EVRALIX.Common;
using EVRALIX.EFDC;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {

        /// <summary>
        /// Builds the comma-joined "name": value lines for one constituent array; the same layout
        /// is used for flags, bottom and surface values, so all three must share one data ordering.
        /// </summary>
        static string GetWaterQualityConstituents<T>(Model model, T[] data, string tabs)
        {
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;
            int nwqParams = 19;//number of fixed WQ parameters
            int nalgae = phyto?.NALGAE ?? 0; //number of phytoplankton groups
            int nzoop = zoop?.NZOOP ?? 0; // number of zooplankton groups
            const string CRLF = "\r\n"; //newline string

            int len = data.Length;
            // Only active phytoplankton classes are counted; this count helps size the array,
            // while nalgae bounds the loops and offsets the zooplankton slots in data, so the two can
            // differ.
            int nphyto = phyto?.Classes != null ? phyto.Classes.Where(s => s.IsActive).ToList().Count : 0;

            if (wq.IsWQ102)
            {
                // For WQ102 the algae count is rebuilt from the three class flags plus IDNOTRVA,
                // so NALGAE from the phytoplankton module is ignored here; the count still bounds
                // the zooplankton loop below.
                nalgae = 0;
                for (int i = 0; i < 3; i++) //corresponds to 3 algal classes
                {
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        nalgae++; //see write_WASP8_bc
                    }
                }
                if (wq.IDNOTRVA > 0)
                {
                    nalgae++;
                }
            }

            // Allocate array with size based on new formula
            int arraySize = nwqParams + Math.Max(nphyto, nalgae) + nzoop;
            // Slots never filled stay null and are skipped when the items are joined, so a
            // short data array or inactive classes leave no empty entries in the output.
            string[] items = new string[arraySize];
            int n = 0;
            int m = 0;

            if (wq.IsWQ102)
            {
                for (int i = 0; i < wq.FixedParams.Length; i++) 
                {
                    // Fixed parameters are read from data shifted by three, because slots 0-2
                    // carry algae in this layout; the bound check leaves the item null when data
                    // is shorter.
                    if (i + 3 < data.Length)
                    {
                        items[i] = string.Format(CRLF + tabs + "\"{0}\": {1}", wq.FixedParams[i], data[i + 3]);
                    }
                }
                m = 0;
                for (int i = 0; i < 3; i++) //now the ALG1.. we come directly from data since only 3
                {
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        // In the WQ102 layout the first three data slots hold the algal classes;
                        // only classes with ISTRWQ > 0 are written, renumbered ALG1, ALG2 in
                        // order, so skipped classes leave no gap in the names.
                        items[m + nwqParams] = string.Format(CRLF + tabs + "\"ALG{0}\": {1}", m + 1, data[i]);
                        m++;
                    }
                }
                if (wq.IDNOTRVA > 0 && data.Length > 22)
                {
                    // Slot 22 is written as one more ALG entry after the active classes when
                    // IDNOTRVA > 0, using the next ALG number.
                    items[m + nwqParams] = string.Format(CRLF + tabs + "\"ALG{0}\": {1}", m + 1, data[22]);
                }
                n = nwqParams + nalgae;
            }
            else
            {
                for (int i = 0; i < wq.FixedParams.Length; i++) // T1.0 
                {
                    items[i] = string.Format(CRLF + tabs + "\"{0}\": {1}", wq.FixedParams[i], data[i]);
                    n++;
                }
                for (int i = 0; i < nalgae && i + nwqParams < len; i++) //weird but we don't output class number for algae
                {
                    // Added checks to ensure phyto.Classes is not null and classClass is active
                    if (phyto.Classes != null && i < phyto.Classes.Count && phyto.Classes[i].IsActive)
                    {
                        // Added check to ensure the index n is within bounds
                        if (n < data.Length)
                        {
                            // The ALG number comes from n, so it follows the running write
                            // position rather than the class index; with 19 fixed params the first
                            // active class is ALG1.
                            items[n] = string.Format(CRLF + tabs + "\"ALG{0}\": {1}", n - nwqParams + 1, data[i + nwqParams]);
                            n++;
                        }
                    }
                }
            }
            for (int i = 0; i < nzoop && i + nwqParams + nalgae < len; i++)
            {
                // Added checks to ensure zoop.Classes is not null and classClass is active
                if (zoop.Classes != null && i < zoop.Classes.Count && zoop.Classes[i].IsActive)
                {
                    // Added check to ensure the index n is within bounds
                    if (i + nwqParams + nalgae < data.Length)
                    {
                        // Zooplankton values start in data after the fixed params and the algae
                        // count, e.g. 19 + 2 = slot 21 for ZOO1, while items keeps filling
                        // from n.
                        items[n] = string.Format(CRLF + tabs + "\"ZOO{0}\": {1}", i + 1, data[i + nwqParams + nalgae]);
                        n++;
                    }
                }
            }
            return string.Join(",", items.Where(s => s != null));
        }
        /// <summary>
        /// Reads time-series flags by name into an array of 19 fixed params, then NALGAE algae,
        /// then NZOOP zooplankton; missing keys keep 0 and unparsable values keep the current
        /// value.
        /// </summary>
        static int[] GetWaterQualityConstituentFlags(Model model, JObject obj)
        {
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;
            int nwqParams = 19;//number of fixed WQ parameters
            int nalgae = phyto?.NALGAE ?? 0; //number of phytoplankton groups
            int nzoop = zoop?.NZOOP ?? 0; // number of zooplankton groups
                                          // Define the length of the boundary condition flag collection
            int arr_len = nwqParams + nalgae + nzoop;
            int[] items = new int[arr_len];
            string line;
            for (int i = 0; i < nwqParams; i++)
            {
                line = wq.FixedParams[i];
                if (obj.ContainsKey(line))
                {
                    items[i] = Utilities.ParseInt(obj[line].ToString(), items[i]);
                }
            }

            for (int i = 0; i < nalgae; i++)
            {
                line = string.Format("ALG{0}", i + 1);
                if (obj.ContainsKey(line))
                {
                    items[i + nwqParams] = Utilities.ParseInt(obj[line].ToString(), items[i + nwqParams]);
                }
            }
        
            for (int i = 0; i < nzoop; i++)
            {
                line = string.Format("ZOO{0}", i + 1);
                if (obj.ContainsKey(line))
                {
                    items[i + nwqParams + nalgae] = Utilities.ParseInt(obj[line].ToString(), items[i + nwqParams + nalgae]);
                }
            }
            return items;
        }
        /// <summary>
        /// Same layout as the flag reader, for float concentrations; absent keys stay 0.
        /// </summary>
        static float[] GetWaterQualityConstituentValues(Model model,JObject obj)
        {
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;
            int nwqParams = 19;//number of fixed WQ parameters
            int nalgae = phyto?.NALGAE ?? 0; //number of phytoplankton groups
            int nzoop = zoop?.NZOOP ?? 0; // number of zooplankton groups
                                          // Define the length of the boundary condition collection
            int arr_len = nwqParams + nalgae + nzoop;
            float[] items = new float[arr_len];
            string line;
            for (int i = 0; i < nwqParams; i++)
            {
                line = wq.FixedParams[i];
                if (obj.ContainsKey(line))
                {
                    items[i] = Utilities.ParseFltSafe(obj[line].ToString(), items[i]);
                }
            }
            for (int i = 0; i < nalgae; i++)
            {
                line = string.Format("ALG{0}", i + 1);
                if (obj.ContainsKey(line))
                {
                    items[i + nwqParams] = Utilities.ParseFltSafe(obj[line].ToString(), items[i + nwqParams]);
                }
               
            }
            for (int i = 0; i < nzoop; i++)
            {
                line = string.Format("ZOO{0}", i + 1);
                if (obj.ContainsKey(line))
                {
                    items[i + nwqParams + nalgae] = Utilities.ParseFltSafe(obj[line].ToString(), items[i + nwqParams + nalgae]);
                }
            }
            return items;
        }
        /// <summary>
        /// The boundary type comes from the caller, not from the JSON text.
        /// </summary>
        static WQ_Boundary GetBoundaryCellJSON(string contents, Model model, BoundaryConditions.BoundaryType type)
        { //gets the type from the CLASS and not the INI

            WaterQualityModule wq = model.WQModule;
            WQ_Boundary cell = new WQ_Boundary(); ;
            cell.Type = type; // Assign the boundary condition type to the cell for placement in collection                                         
            // IWQOB is sized NWQV + 1 as a default, but is replaced by the flag reader's array
            // when time_series is present, which may have a different length.
            cell.IWQOB = new int[wq.NWQV + 1];
            // Both rows start null and are filled only when the matching key exists; writing a
            // cell back out with a missing row passes null to the formatter.
            cell.WQOBC = new float[2][];
            Array.Clear(cell.IWQOB, 0, cell.IWQOB.Length);

            JObject obj = JObject.Parse(contents);

            // Add the value if the key has data
            if ( obj.ContainsKey("I")) 
            {
                cell.IWQCB = Utilities.ParseInt(obj["I"].ToString(), cell.IWQCB);
            }
            if (obj.ContainsKey("J"))
            {
                cell.JWQCB = Utilities.ParseInt(obj["J"].ToString(), cell.JWQCB);
            }
            // Assing the flags
            if (obj.ContainsKey("time_series"))
            {
                // The nested object is re-parsed from its text, so a non-object value here throws.
                JObject time_series = JObject.Parse(obj["time_series"].ToString());
                cell.IWQOB = GetWaterQualityConstituentFlags(model, time_series);
            }
            // Assign the bottom values
            if (obj.ContainsKey("const_bottom_concentration"))
            {
                JObject bottom_concentration = JObject.Parse(obj["const_bottom_concentration"].ToString());
                cell.WQOBC[0] = GetWaterQualityConstituentValues(model, bottom_concentration);
            }

            // Assign the surface values
            if (obj.ContainsKey("const_surface_concentration"))
            {
                JObject surface_concentration = JObject.Parse(obj["const_surface_concentration"].ToString());
                cell.WQOBC[1] = GetWaterQualityConstituentValues(model, surface_concentration);
            }
            
            return cell;
        }
        static string BoundaryCellToJSON(Model model,WQ_Boundary cell)
        {
            const string CRLF = "\r\n"; //newline string
            const string tab = "  ";
            string tab1 = tab + tab;
            string tab2 = tab + tab1;
            string tab3 = tab1 + tab1;
            string tab4 = tab1 + tab2;
            string tab5 = tab2 + tab2;

            // Flags, bottom and surface rows are all formatted with the constituent layout, so
            // their arrays must follow the same ordering as the values.
            string ts = GetWaterQualityConstituents(model, cell.IWQOB, tab5);
            string bc = GetWaterQualityConstituents(model, cell.WQOBC[0] ?? GetWaterQualityConstituentValues(model, new JObject()), tab5);
            string sc = GetWaterQualityConstituents(model, cell.WQOBC[1] ?? GetWaterQualityConstituentValues(model, new JObject()), tab5);

            StringWriter s = new StringWriter();
            s.WriteLine(CRLF + tab3 + "{");
            s.WriteLine(tab4 + "\"I\": {0},", cell.IWQCB);
            s.WriteLine(tab4 + "\"J\": {0},", cell.JWQCB);
            s.WriteLine(tab4 + "\"time_series\": {" + ts + CRLF + tab4 + "},");
            s.WriteLine(tab4 + "\"const_bottom_concentration\": {" + bc + CRLF + tab4 + "},");
            s.WriteLine(tab4 + "\"const_surface_concentration\": {" + sc + CRLF + tab4 + "}");
            s.Write(tab3 + "}");
           
            return s.ToString();
        }
        static string BoundaryTypeToJSON(Model model,BoundaryConditions.BoundaryType type,string tabs)
        {
            const string CRLF = "\r\n";
            WaterQualityModule wq = model.WQModule;
            // Cells are written in collection order, filtered to the requested type.
            List<WQ_Boundary> cells = wq.bcCells.Where(c => c.Type == type).ToList();
            int nbcCells = cells.Count;
            // An empty type gives a bare "[]" with no newline or indentation.
            if (nbcCells == 0) return "[]";

            string[] items = new string[nbcCells];
            // Iterate over boundary condition cells and indexed by boundary segment index
            for (int c = 0; c < nbcCells; c++)
            {
                WQ_Boundary cell = cells[c];
                items[c] = BoundaryCellToJSON(model,cell);
            }
            return "[" + string.Join(",", items) + CRLF + tabs + "]";
        }

        static string PointSourceToJSON(Model model, WQ_PointSource ps)
        {
            WaterQualityModule wq = model.WQModule;
            const string CRLF = "\r\n"; //newline string
            const string tab = "  ";
            string tab1 = tab + tab;
            string tab2 = tab + tab1;
            string tab3 = tab1 + tab1;
            string tab4 = tab1 + tab2;

            string conc = GetWaterQualityConstituents(model, ps.XPSL, tab4);

            StringWriter s = new StringWriter();
            // The name is sanitized in place, so this call also changes the stored point source.
            ps.Name = Utilities.SanitizeFileName(ps.Name, '_');
            s.WriteLine(CRLF + tab2 + "{");
            s.WriteLine(tab3 + "\"name\": \"{0}\",", ps.Name);
            s.WriteLine(tab3 + "\"I\": {0},", ps.I);
            s.WriteLine(tab3 + "\"J\": {0},", ps.J);
            s.WriteLine(tab3 + "\"K\": {0},", ps.K);
            // The JSON key is NSR while the value comes from N.
            s.WriteLine(tab3 + "\"NSR\": {0},", ps.N);
            s.WriteLine(tab3 + "\"PSQ\": {0},", ps.XPSQ);
            s.WriteLine(tab3 + "\"concentrations\": {" + conc + CRLF + tab3 + "}");
            s.Write(tab2 + "}");

            return s.ToString();
          
        }
        static string AllPointSourcesToJSON(Model model,string tabs)
        {
            WaterQualityModule wq = model.WQModule;
            const string CRLF = "\r\n";
            int nptSrcCells = wq.psCells.Count;
            string[] items = new string[nptSrcCells];
            // Iterate over point-source cells and indexed by point source index
            for (int p = 0; p < nptSrcCells; p++)
            {
                WQ_PointSource ps = wq.psCells[p];
                items[p] = PointSourceToJSON(model, ps);
            }
            // With no point sources this still yields "[" plus a newline and the closing indent,
            // unlike the boundary writer's bare "[]".
            return "[" + string.Join(",", items) + CRLF + tabs + "]";
        }
    }
}
