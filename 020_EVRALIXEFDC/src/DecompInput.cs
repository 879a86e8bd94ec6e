/*
 * Converts between the in-memory Decomposition and SubDomainTopology and a Newtonsoft.Json file
 * shape, DecompFile. Loading deserializes into DecompFile and maps it with ToDecomposition. Saving
 * maps with ToFile and serializes indented text through ToJson. MatchesFile reads the file back
 * and re-serializes it through that same ToJson, so it compares normalized text rather than raw
 * file contents. A cut decomposition is stored as a 1x1 grid whose cut carries the subdomains,
 * while a rectangular one carries widths, flags and per-node communication topology.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Decomposition;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Reads and writes the <c>_DECOMP.JSON</c> decomposition file, in both
    /// the rectangular grid form and the cut form.
    /// </summary>
    public static class DecompInput
    {
        /// <summary>
        /// Loads the decomposition from a JSON file. Returns <c>null</c> when
        /// the file cannot be read.
        /// </summary>
        public static Decomposition LoadDecompJSON(string fileName)
        {
            // Any exception from opening, reading or deserializing goes to the generic error
            // handler, and the method then falls through to return null.
            try
            {
                DecompFile file;

                using (var sr = new StreamReader(fileName))
                using (var reader = new JsonTextReader(sr))
                {
                    file = new JsonSerializer().Deserialize<DecompFile>(reader);
                }

                // When deserialization yields null, no Decomposition is built and null is
                // returned.
                if (file != null)
                {
                    return ToDecomposition(file);
                }
            }
            catch (Exception e)
            {
                EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(e);
            }

            return null;
        }

        // JSON for a decomposition/topology pair, exactly as SaveJSON puts it
        // on disk. Shared with MatchesFile so that comparison cannot drift
        // from what gets written.
        public static string ToJson(Decomposition d, SubDomainTopology g)
        {
            // The DTO is built first; d may be null, in which case only the topology's subdomains
            // are filled in (see ToFile).
            return ToJson(ToFile(d, g));
        }

        private static string ToJson(DecompFile file)
        {
            var sb = new StringBuilder();

            // CloseOutput is false so the StringWriter stays usable for the trailing WriteLine
            // after the JSON writer is done with it.
            using (var sw = new StringWriter(sb))
            using (var writer = new JsonTextWriter(sw) { Formatting = Formatting.Indented, CloseOutput = false })
            {
                new JsonSerializer().Serialize(writer, file);
                // Flush pushes any buffered JSON into sb before the newline is appended, so the
                // text always ends with a line break after the closing brace.
                writer.Flush();
                sw.WriteLine();
            }

            return sb.ToString();
        }

        // True when the file on disk holds the same JSON that would be
        // written for (d, g).
        public static bool MatchesFile(Decomposition d, SubDomainTopology g, string fileName)
        {
            // A missing file counts as a mismatch rather than an error.
            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                DecompFile onDisk;

                using (var sr = new StreamReader(fileName))
                using (var reader = new JsonTextReader(sr))
                {
                    onDisk = new JsonSerializer().Deserialize<DecompFile>(reader);
                }

                // Both sides pass through the same serializer, so whitespace or property order in
                // the file do not matter, JSON fields DecompFile does not declare are dropped, and
                // absent fields compare as their DTO defaults.
                return onDisk != null && ToJson(onDisk) == ToJson(d, g);
            }
            catch (Exception)
            {
                // Any read or parse failure is treated as a mismatch and is not reported.
                return false;
            }
        }

        /// <summary>
        /// Saves a decomposition (and, when decomposed, its subdomain
        /// topology) as a <c>_DECOMP.JSON</c> file.
        /// </summary>
        public static void SaveJSON(Decomposition d, SubDomainTopology g, string fileName)
        {
            try
            {
                // A write failure is shown as a dialog message and not rethrown, so the caller
                // cannot tell whether the file was written.
                File.WriteAllText(fileName, ToJson(d, g));
            }
            catch (Exception e)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(e.Message);
            }
        }

        // ----- model -----

        private static Decomposition ToDecomposition(DecompFile file)
        {
            // The DTO's lists are assigned by reference, so Widths, Heights and Flags are the same
            // list objects the deserializer created.
            var d = new Decomposition(null)
            {
                NH = file.NumberISubDomains,
                NV = file.NumberJSubDomains,
                ND = file.NumberActiveSubDomains,
                Widths = file.ISubDomainWidths,
                Heights = file.JSubDomainWidths,
                Flags = file.ActiveFlag,
                Method = file.Method,
                Cut = file.Cut
            };

            // A cut decomposition's subdomain count is one per active
            // subdomain, not the 1x1 grid form it is stored with.
            if (d.Method == DecompositionMethod.CutDecomposition && d.Cut != null)
            {
                // Overrides the stored active count; for example, four cut subdomains with three
                // marked Active give ND = 3. A cut with no subdomain list gives 0.
                d.ND = d.Cut.Subdomains != null ? d.Cut.Subdomains.Count(s => s.Active) : 0;

                if (d.Cut.CutLines != null)
                {
                    foreach (var line in d.Cut.CutLines)
                    {
                        if (line.Segments == null)
                        {
                            continue;
                        }

                        for (int s = 0; s < line.Segments.Count; s++)
                        {
                            var segment = line.Segments[s];

                            // Misaligned segments are only logged; the decomposition is still
                            // returned with them in place.
                            if (segment != null && !segment.IsAligned)
                            {
                                // The segment number in the message is one-based (s + 1), while
                                // the list index is zero-based.
                                LimitedLogger.Log(
                                    "Segment {0} of cut line {1} ({2}) names two different face rows: start and end disagree on the {3} index.",
                                    s + 1, line.Id, line.Name,
                                    segment.Orientation == FaceOrientation.I ? "i" : "j");
                            }
                        }
                    }
                }
            }

            return d;
        }

        private static DecompFile ToFile(Decomposition d, SubDomainTopology g)
        {
            var file = new DecompFile();

            // With no decomposition, every grid field keeps its DTO default (1, 1, 1 and empty
            // lists) and only the topology is written.
            if (d == null)
            {
                file.SubDomains = ToFileSubDomains(g);
                return file;
            }

            file.Method = d.Method;

            if (d.Method == DecompositionMethod.CutDecomposition)
            {
                // The grid form is written as a single 1x1 domain; the cut
                // carries the subdomains.
                file.NumberISubDomains = 1;
                file.NumberJSubDomains = 1;
                file.NumberActiveSubDomains = d.ND;
                // The single width is the grid's IC when a grid is attached, otherwise the sum of
                // the stored widths; widths [10, 12, 8] give [30].
                file.ISubDomainWidths = new List<int> { d.Grid != null ? d.Grid.IC : Total(d.Widths) };
                file.JSubDomainWidths = new List<int> { d.Grid != null ? d.Grid.JC : Total(d.Heights) };
                file.ActiveFlag = new List<int> { 1 };
                file.Cut = WithoutEmptyCuts(d.Cut);
            }
            else
            {
                file.NumberISubDomains = d.NH;
                file.NumberJSubDomains = d.NV;
                file.NumberActiveSubDomains = d.ND;
                // Null lists are written as empty arrays so the file always has these keys.
                file.ISubDomainWidths = d.Widths ?? new List<int>();
                file.JSubDomainWidths = d.Heights ?? new List<int>();
                file.ActiveFlag = d.Flags ?? new List<int>();
                file.SubDomains = ToFileSubDomains(g);
            }

            return file;
        }

        // Cut lines without segments are left out of the file.
        private static CutDecomposition WithoutEmptyCuts(CutDecomposition cut)
        {
            if (cut == null || cut.CutLines == null)
            {
                return cut;
            }

            // Returns the same instance when nothing would be dropped, and otherwise builds a new
            // object, so the caller's cut is never modified. The copy shares Options and
            // Subdomains with the original.
            if (cut.CutLines.All(line => line.Segments != null && line.Segments.Count > 0))
            {
                return cut;
            }

            return new CutDecomposition
            {
                SchemaVersion = cut.SchemaVersion,
                Options = cut.Options,
                CutLines = cut.CutLines.Where(line => line.Segments != null && line.Segments.Count > 0).ToList(),
                Subdomains = cut.Subdomains
            };
        }

        private static List<FileSubDomain> ToFileSubDomains(SubDomainTopology g)
        {
            // A null topology gives a null list, which NullValueHandling.Ignore keeps out of the
            // file.
            if (g == null)
            {
                return null;
            }

            var subdomains = new List<FileSubDomain>();

            // Only the first nnodes entries of nodes are written, in array order.
            for (int n = 0; n < g.nnodes; n++)
            {
                SubDomain node = g.nodes[n];

                var fileSubDomain = new FileSubDomain
                {
                    Id = node.ID,
                    Index = node.index,
                    Rows = new[] { node.J1, node.J2 },
                    Columns = new[] { node.I1, node.I2 },
                    Count = node.Count
                };

                foreach (SubDomainComm comm in node.Comms)
                {
                    // Only the first Count entries of the send and receive
                    // arrays are written.
                    fileSubDomain.Communications.Add(new FileComm
                    {
                        Id = comm.ID,
                        Type = comm.Type,
                        Node = comm.ID2,
                        Count = comm.Count,
                        Send = Head(comm.Send, comm.Count),
                        Receive = Head(comm.Recv, comm.Count)
                    });
                }

                subdomains.Add(fileSubDomain);
            }

            return subdomains;
        }

        private static int[] Head(int[] values, int count)
        {
            // A null array or a non-positive count gives an empty array rather than null, so send
            // and receive always serialize as arrays.
            if (values == null || count <= 0)
            {
                return Array.Empty<int>();
            }

            // When the array has no more than count entries it is returned as is, so the result
            // can be shorter than count; with Length 6 and count 4, the first four values are
            // copied into a new array.
            if (values.Length <= count)
            {
                return values;
            }

            var head = new int[count];
            Array.Copy(values, head, count);
            return head;
        }

        private static int Total(List<int> values)
        {
            // A null list totals 0, giving a 1x1 width of 0 when neither a grid nor widths are
            // present.
            return values == null ? 0 : values.Sum();
        }

        // ----- file DTOs -----

        internal class DecompFile
        {
            /// <summary>
            /// A method equal to the enum's default value is left out of the file, and a file
            /// without the key reads back as that default.
            /// </summary>
            [JsonProperty("decomposition_method", DefaultValueHandling = DefaultValueHandling.Ignore)]
            public DecompositionMethod Method { get; set; }

            [JsonProperty("cut_decomposition", NullValueHandling = NullValueHandling.Ignore)]
            public CutDecomposition Cut { get; set; }

            [JsonProperty("subdomains", NullValueHandling = NullValueHandling.Ignore)]
            public List<FileSubDomain> SubDomains { get; set; }

            /// <summary>
            /// The initializer makes a file lacking this key read as 1, and also serves as the
            /// default when ToFile is given no decomposition.
            /// </summary>
            [JsonProperty("number_i_subdomains")]
            public int NumberISubDomains { get; set; } = 1;

            [JsonProperty("number_j_subdomains")]
            public int NumberJSubDomains { get; set; } = 1;

            [JsonProperty("number_active_subdomains")]
            public int NumberActiveSubDomains { get; set; } = 1;

            [JsonProperty("i_subdomain_widths")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public List<int> ISubDomainWidths { get; set; } = new List<int>();

            [JsonProperty("j_subdomain_widths")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public List<int> JSubDomainWidths { get; set; } = new List<int>();

            [JsonProperty("active_flag")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public List<int> ActiveFlag { get; set; } = new List<int>();
        }

        /// <summary>
        /// One subdomain node of the topology, with its cell ranges and its list of communications
        /// with other nodes.
        /// </summary>
        internal class FileSubDomain
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("index")]
            public int Index { get; set; }

            [JsonProperty("rows")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public int[] Rows { get; set; }

            [JsonProperty("columns")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public int[] Columns { get; set; }

            [JsonProperty("count")]
            public int Count { get; set; }

            /// <summary>
            /// Starts as an empty list so ToFileSubDomains can add communications without creating
            /// it first.
            /// </summary>
            [JsonProperty("communications")]
            public List<FileComm> Communications { get; set; } = new List<FileComm>();
        }

        /// <summary>
        /// One communication of a subdomain, with the send and receive index arrays cut to its
        /// Count entries.
        /// </summary>
        internal class FileComm
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("type")]
            public int Type { get; set; }

            [JsonProperty("node")]
            public int Node { get; set; }

            [JsonProperty("count")]
            public int Count { get; set; }

            [JsonProperty("send")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public int[] Send { get; set; }

            [JsonProperty("receive")]
            [JsonConverter(typeof(InlineArrayJsonConverter))]
            public int[] Receive { get; set; }
        }
    }
}
