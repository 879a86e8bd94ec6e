/*
 * Reads and writes the model decomposition JSON (*.decomp). Loading lowercases the whole file
 * text, renames the long JSON keys to the short names NH, NV, ND, Widths, Heights and Flags, and
 * deserializes the result with Json.NET. Any failure is passed to the shared error handler and
 * null is returned. Saving builds the JSON by hand with fixed two-space indents. The decomposition
 * block and the subdomain block are each optional, and a lone comma line joins them when both are
 * present; write errors are shown in a dialog.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;

namespace EVRALIX.EFDC {
    /// <summary>
    /// Loads and saves model decomposition data JSON file (*.decomp).
    /// </summary>
    public static class DecompInput {

        public static Decomposition LoadDecompJSON(string fileName) {
            try {
                string text=File.ReadAllText(fileName);
                // Lowercasing runs first because the search keys below are lowercase, so
                // mixed-case keys in the file still match. String values in the file are
                // lowercased too.
                text=text.ToLower();
                text=text
                    .Replace("number_i_subdomains","NH")
                    .Replace("number_j_subdomains","NV")
                    .Replace("number_active_subdomains","ND")
                    .Replace("i_subdomain_widths","Widths")
                    .Replace("j_subdomain_widths","Heights")
                    .Replace("active_flag","Flags");
                var d=JsonConvert.DeserializeObject<Decomposition>(text);
                return d;
            } catch(Exception ex) {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
            // Reached only after an exception was handled above.
            return null;
        }

        public static void SaveJSON(Decomposition d,SubDomainTopology g,string fileName) {
            string t1 = "  ";
            string t2 = t1 + t1;
            string t3 = t2 + t1;
            string t4 = t3 + t1;
            string t5 = t4 + t1;
            string saveString="";
            // Gives the separator after an array element: a comma for every element but the last,
            // which gets a space, so three items print as " a, b, c ".
            Func<bool,string> comma = (check) => check ? "," : " ";
            try {

                // The file name is lowercased before opening, so on a case-sensitive file system
                // the written path can differ from the one given.
                using(StreamWriter sw=new StreamWriter(fileName.ToLower())) {
                    sw.WriteLine("{");
                    if (d != null) {
                        sw.WriteLine(t1 + "\"number_i_subdomains\": {0},",d.NH);
                        sw.WriteLine(t1 + "\"number_j_subdomains\": {0},",d.NV);
                        sw.WriteLine(t1 + "\"number_active_subdomains\": {0},",d.ND);
                        sw.WriteLine(t1 + "\"i_subdomain_widths\": [{0}],",d.WidthList);
                        sw.WriteLine(t1 + "\"j_subdomain_widths\": [{0}],",d.HeightList);
                        sw.WriteLine(t1 + "\"active_flag\": [{0}]",d.FlagList);
                        // The active_flag line has no trailing comma, so this value is written as
                        // its own line when the subdomain block follows. When d is null, an
                        // indent-only line is written instead.
                        saveString=",";
                    }
                    if(g!=null) {
                        sw.WriteLine(t1 + saveString);
                        sw.WriteLine(t1+"\"subdomains\": [");
                        // Iterates g.nnodes, not g.nodes.Count, so nnodes must not exceed the list
                        // length.
                        for(int n=0;n<g.nnodes;n++) {
                            sw.WriteLine(t2+"{");
                            SubDomain node=g.nodes[n];
                            sw.WriteLine(t3+"\"id\": {0},",node.ID);
                            sw.WriteLine(t3+"\"index\": {0},",node.index);
                            sw.WriteLine(t3+"\"rows\": [ {0}, {1} ],",node.J1,node.J2);
                            sw.WriteLine(t3+"\"columns\": [ {0}, {1} ],",node.I1,node.I2);
                            sw.WriteLine(t3+"\"count\": {0},",node.Count);
                            sw.Write(t3+"\"communications\": [");
                            for(int c=0;c<node.Comms.Count;c++) {
                                SubDomainComm comm=node.Comms[c];
                                sw.WriteLine(t4+"{");
                                sw.WriteLine(t5+"\"id\": {0},",comm.ID);
                                sw.WriteLine(t5+"\"type\": {0},",comm.Type);
                                sw.WriteLine(t5+"\"node\": {0},",comm.ID2);
                                sw.WriteLine(t5+"\"count\": {0},",comm.Count);
                                sw.Write(t5+"\"send\": [");
                                // Loops to comm.Count, so Send and Recv must each hold at least
                                // Count entries.
                                for(int i=0;i<comm.Count;i++) { sw.Write(" {0}{1}",comm.Send[i],comma(i<comm.Count-1)); }
                                sw.WriteLine("],"); sw.Write(t5+"\"receive\": [");
                                for(int i=0;i<comm.Count;i++) { sw.Write(" {0}{1}",comm.Recv[i],comma(i<comm.Count-1)); }
                                sw.WriteLine("]"); sw.Write(t4+"}");
                                if(c<node.Comms.Count-1) { sw.Write(","); }
                                sw.WriteLine();
                            }
                            sw.WriteLine(t3+"]"); sw.Write(t2+"}");
                            if(n<g.nnodes-1) { sw.Write(","); }
                            sw.WriteLine();
                        }
                        sw.WriteLine(t1+"]");
                    }
                    sw.WriteLine("}");
                }
            } catch(Exception ex) {
                // The using block has already closed the writer, so the output file can be left
                // partly written.
                DialogService.Show(ex.Message);
            }
        }
    }
}
