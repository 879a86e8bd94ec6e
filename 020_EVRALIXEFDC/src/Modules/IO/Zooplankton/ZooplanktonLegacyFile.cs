/*
 * Loads the legacy zooplankton input file into an existing zooplankton module, and builds the
 * commented header text for each of its twelve cards. Read checks that the file exists in the
 * given directory and hands off to ReadCore. ReadCore scans the file line by line and reacts to
 * lines beginning with a card code, C01 to C12. For each card it pulls the data rows that follow
 * and writes their numbers into the module's flags, its list of zooplankton classes, its initial
 * concentrations and its point sources. The number of rows read per card is the class count
 * already held by the module. InputCards and the CardHeader_C methods go the other way, pairing
 * each card code with the header text that explains its columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static System.Math;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Zooplankton;

namespace EVRALIX.EFDC.Modules.IO.Zooplankton
{
    public class ZooplanktonLegacyFile : IModuleFile
    {
        /// <summary>
        /// Module the reader fills; the size of its Classes list at the start of ReadCore fixes how
        /// many rows each per-class card consumes.
        /// </summary>
        private readonly ZooplanktonModule _module;
        /// <summary>
        /// Source of the water quality and algae counts given to each new class in C02, and of the
        /// upper bound on algae utilization values in C04.
        /// </summary>
        private readonly Model _model;

        /// <summary>
        /// File name joined with the directory in Read and used in the diagnostic and error
        /// messages.
        /// </summary>
        public string FileName => "zooplankton.inp";
        /// <summary>
        /// Both flags are constant false; Read and Write are still reachable by direct calls.
        /// </summary>
        public bool ShouldRead => false;
        public bool ShouldWrite => false;

        /// <summary>
        /// Keeps references to the module to fill and the model that supplies sizes; nothing is
        /// read until Read or ReadCore is called.
        /// </summary>
        public ZooplanktonLegacyFile(ZooplanktonModule module, Model model) 
        {
            _module = module;
            _model = model;
        }

        /// <summary>
        /// Entry point taking a directory rather than a full path; a missing file is not an error
        /// and leaves the module untouched.
        /// </summary>
        public void Read(string directory)
        {
            var filePath = Path.Combine(directory, FileName);
            if (!File.Exists(filePath)) return;

            // Shows a progress message before any parsing starts, so the user sees which file is
            // being opened.
            IODiagnostic.Instance.SetText("Reading " + FileName);
            // Any exception escaping ReadCore is reported through the shared read/write error
            // display instead of propagating to the caller.
            try
            {
                ReadCore(filePath);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex);
            }
        }
        public void Write(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10) 
        {

        }
        
        /// <summary>
        /// Does the parsing for a full file path; it is public and can be called without Read, so
        /// it repeats the existence check and has its own exception handling.
        /// </summary>
        public void ReadCore(string fileName)
        {
            // Unlike Read, a missing file here is logged, since a caller passing a path directly
            // may expect it to exist.
            if (!File.Exists(fileName))
            {
                LimitedLogger.Log("Error: File not <{0}> found.", fileName);
                return;
            }
            // Shared message for a short per-class row, filled with the 1-based class number and
            // the card code.
            string readString, line, em = "Error: Invalid data format for class {0} in card {1}!";
            string[] token;
            int tokenCt;

            ZooplanktonClass par;
            // The class count is taken from the module before reading and the file never changes
            // it; with 2 classes, each of C02 to C11 consumes exactly 2 data rows.
            int NPL = _module.Classes.Count;
            IODiagnostic.Instance.SetText("Reading " + fileName + "...");
            try
            {
                // FileShare.ReadWrite lets the file open even while another process holds it open
                // for writing.
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // EndOfStream is checked before every ReadLine, so the trimmed line is never
                    // built from a null.
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine().Trim();
                        // A blank line stops the whole scan, so any card placed after an empty
                        // line is not read.
                        if (string.IsNullOrEmpty(line)) break;
                        // A line starting with two dashes is a section separator; the line after
                        // it is the card title, which also starts with the card code, and it is
                        // consumed here so it is not taken for the card's column line.
                        if (line.Length >= 2 && line.Substring(0, 2) == "--")
                        {
                            // Header Line for file
                            if (!sr.EndOfStream) line = sr.ReadLine();
                            continue;
                        }// -- END comment

                        // Each card is recognised by the first three characters of a line, which
                        // is the column line written last by the matching CardHeader method.
                        if (line.Length >= 3 && line.Substring(0, 3) == "C01") {
                            // Pulls the next data row from the same reader, returning the token
                            // count, the tokens and a separate string output; token[0] is not
                            // stored in any card except C12's point source rows.
                            tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                            // Needs at least three tokens; int.TryParse writes 0 into a flag whose
                            // text does not parse, replacing any earlier value.
                            if (tokenCt > 2) {
                                int.TryParse(token[1], out _module.initial_flag);
                                int.TryParse(token[2], out _module.zoopl_interact_flag);
                            }
                            continue;
                        }// --END C01

                        if (line.Length >= 3 && line.Substring(0, 3) == "C02") {
                            // C02 throws away all existing class objects and builds new ones, so
                            // values from C03 to C10 only survive if those cards come after C02 in
                            // the file.
                            _module.Classes.Clear();
                            for (int n = 0; n < NPL; n++)
                            {
                                // Classes are numbered from 1 and sized with the model's water
                                // quality and algae counts.
                                par = new ZooplanktonClass(n+1, _model.WQModule.NWQZ, _model.NALGAE);

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least four tokens, the first followed by the nitrogen,
                                // phosphorus and silica ratios to carbon.
                                if (tokenCt > 3)
                                {
                                    par.Name = readString;
                                    par.stoichiometry.nitrogen_to_carbon_ratio = token[1].ParseTo<float>();
                                    par.stoichiometry.phosphorus_to_carbon_ratio = token[2].ParseTo<float>();
                                    par.stoichiometry.silica_to_carbon_ratio = token[3].ParseTo<float>();
                                }
                                else LimitedLogger.Log(em, n + 1, "C02");

                                // The class is added even when its row is short, so Classes.Count
                                // stays equal to NPL and the later cards can index every n.
                                _module.Classes.Add(par);
                            }
                            continue;
                        }//--END C02
                        
                        if (line.Length >= 3 && line.Substring(0, 3) == "C03") {
                            for (int n = 0; n < NPL; n++)
                            {
                                // From C03 on, rows update the class objects in place, matched to
                                // rows by position only.
                                par = _module.Classes[n];
                                
                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least four tokens: prey threshold, half-saturation prey
                                // density and maximum ingestion rate follow the first token.
                                if (tokenCt > 3)
                                {
                                    par.Name = readString;
                                    par.grazing.prey_threshold = token[1].ParseTo<float>();
                                    par.grazing.halved_grazing_prey_density = token[2].ParseTo<float>();
                                    par.grazing.maximum_ingestion_rate = token[3].ParseTo<float>();
                                }
                                else LimitedLogger.Log(em, n + 1, "C03");
                            }
                            continue;
                        }//--END C03

                        if (line.Length >= 3 && line.Substring(0, 3) == "C04") {
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];
                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least six tokens, so at least three algae values must
                                // be present even when the model has fewer algae groups.
                                if (tokenCt > 5) {
                                    par.Name = readString;
                                    par.grazing.utilization_of_LPOC = token[1].ParseTo<float>();
                                    par.grazing.utilization_of_RPOC = token[2].ParseTo<float>();
                                    // Algae values start at token[3] and stop at the first token
                                    // that does not parse as a float or once NALGAE values are
                                    // stored; with NALGAE = 2 and tokens ending UBZ1 UBZ2 UBZ3, k
                                    // = 3 and 4 fill entries 0 and 1 and k = 5 breaks.
                                    for (int k = 3; k < token.Length; k++)
                                    {
                                        float value = 0;
                                        // The parse runs before the bound test, so a non-numeric
                                        // token ends the loop even when slots remain, leaving
                                        // those entries as they were.
                                        if (!float.TryParse(token[k], out value) || k - 3 >= _model.NALGAE) break;
                                        par.grazing.utilization_of_algae[k - 3] = value;
                                    }
                                } else LimitedLogger.Log(em, n + 1, "C04");
                            }
                            continue;
                        }//--END C04

                        if (line.Length >= 3 && line.Substring(0, 3) == "C05") {
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least five tokens: lower and upper optimal
                                // temperatures, then the coefficients below and above that range.
                                if (tokenCt > 4) {
                                    par.Name = readString;
                                    par.grazing.optimal_temperature.lower_temperature = token[1].ParseTo<float>();
                                    par.grazing.optimal_temperature.upper_temperature = token[2].ParseTo<float>();
                                    par.grazing.optimal_temperature.lower_coefficient = token[3].ParseTo<float>();
                                    par.grazing.optimal_temperature.upper_coefficient = token[4].ParseTo<float>();
                                } else LimitedLogger.Log(em, n + 1, "C05");
                            }
                            continue;
                        }//--END C05

                        if (line.Length >= 3 && line.Substring(0, 3) == "C06") { 
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least eight tokens: three metabolism rates, then the
                                // phosphorus split DOP/PO4 and the nitrogen split DON/NH4.
                                if (tokenCt > 7)
                                {
                                    par.Name = readString;
                                    // TryParse sets the field to 0 when the text does not parse,
                                    // so a bad value replaces the old one with zero without an
                                    // error.
                                    float.TryParse(token[1], out par.metabolism.reference_temperature);
                                    float.TryParse(token[2], out par.metabolism.effect_of_temperature);
                                    float.TryParse(token[3], out par.metabolism.reference_rate);
                                    par.metabolism.fraction_of_phosphorus.DOP = token[4].ParseTo<float>();
                                    par.metabolism.fraction_of_phosphorus.PO4 = token[5].ParseTo<float>();
                                    par.metabolism.fraction_of_nitrogen.DON = token[6].ParseTo<float>();
                                    par.metabolism.fraction_of_nitrogen.NH4 = token[7].ParseTo<float>();
                                }
                                else LimitedLogger.Log(em, n + 1, "C06");
                            }
                            continue;
                        }//--END C06

                        if (line.Length >= 3 && line.Substring(0, 3) == "C07") { 
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least four tokens: reference temperature, temperature
                                // effect and predation rate at that temperature.
                                if (tokenCt > 3)
                                {
                                    par.Name = readString;
                                    float.TryParse(token[1], out par.predation.reference_temperature);
                                    float.TryParse(token[2], out par.predation.effect_of_temperature);
                                    float.TryParse(token[3], out par.predation.reference_rate);
                                }
                                else LimitedLogger.Log(em, n + 1, "C07");
                            }
                            continue;
                        }//--END C07

                        if (line.Length >= 3 && line.Substring(0, 3) == "C08") { 
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least fourteen tokens: tokens 1 to 3 go to carbon, 4 to
                                // 7 to phosphorus, 8 to 11 to nitrogen and 12 to 13 to silica, in
                                // the order assigned below.
                                if (tokenCt > 13)
                                {
                                    par.Name = readString;
                                    // The code sets carbon fractions in the order LPOC, RPOC, DOC,
                                    // which decides which column of the row lands in which field.
                                    par.predation.fraction_of_carbon.LPOC = token[1].ParseTo<float>();
                                    par.predation.fraction_of_carbon.RPOC = token[2].ParseTo<float>();
                                    par.predation.fraction_of_carbon.DOC = token[3].ParseTo<float>();

                                    par.predation.fraction_of_phosphorus.LPOP = token[4].ParseTo<float>();
                                    par.predation.fraction_of_phosphorus.RPOP = token[5].ParseTo<float>();
                                    par.predation.fraction_of_phosphorus.DOP = token[6].ParseTo<float>();
                                    par.predation.fraction_of_phosphorus.PO4 = token[7].ParseTo<float>();
                                    
                                    par.predation.fraction_of_nitrogen.LPON = token[8].ParseTo<float>();
                                    par.predation.fraction_of_nitrogen.RPON = token[9].ParseTo<float>();
                                    par.predation.fraction_of_nitrogen.DON = token[10].ParseTo<float>();
                                    par.predation.fraction_of_nitrogen.NH4 = token[11].ParseTo<float>();
                                    
                                    par.predation.fraction_of_silica.SU = token[12].ParseTo<float>();
                                    par.predation.fraction_of_silica.SA = token[13].ParseTo<float>();
                                }
                                else LimitedLogger.Log(em, n + 1, "C08");
                            }
                            continue;
                        }//-- End C08
                        
                        if (line.Length >= 3 && line.Substring(0, 3) == "C09") {
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Needs at least three tokens: the critical dissolved oxygen level
                                // and the death rate at zero dissolved oxygen.
                                if (tokenCt > 2)
                                {
                                    par.Name = readString;
                                    float.TryParse(token[1], out par.death.critical_DO);
                                    float.TryParse(token[2], out par.death.zero_DO_rate);
                                }
                                else LimitedLogger.Log(em, n + 1, "C09");
                            }
                            continue;
                        }//-- End C09
                        
                        if (line.Length >= 3 && line.Substring(0, 3) == "C10") { 
                            for (int n = 0; n < NPL; n++)
                            {
                                par = _module.Classes[n];

                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Same fourteen-token layout and grouping as C08, written into the
                                // death fractions instead of the predation ones.
                                if (tokenCt > 13)
                                {
                                    par.Name = readString;
                                    par.death.fraction_of_carbon.LPOC = token[1].ParseTo<float>();
                                    par.death.fraction_of_carbon.RPOC = token[2].ParseTo<float>();
                                    par.death.fraction_of_carbon.DOC = token[3].ParseTo<float>();

                                    par.death.fraction_of_phosphorus.LPOP = token[4].ParseTo<float>();
                                    par.death.fraction_of_phosphorus.RPOP = token[5].ParseTo<float>();
                                    par.death.fraction_of_phosphorus.DOP = token[6].ParseTo<float>();
                                    par.death.fraction_of_phosphorus.PO4 = token[7].ParseTo<float>();

                                    par.death.fraction_of_nitrogen.LPON = token[8].ParseTo<float>();
                                    par.death.fraction_of_nitrogen.RPON = token[9].ParseTo<float>();
                                    par.death.fraction_of_nitrogen.DON = token[10].ParseTo<float>();
                                    par.death.fraction_of_nitrogen.NH4 = token[11].ParseTo<float>();

                                    par.death.fraction_of_silica.SU = token[12].ParseTo<float>();
                                    par.death.fraction_of_silica.SA = token[13].ParseTo<float>();
                                }
                                else LimitedLogger.Log(em, n + 1, "C10");
                            }
                            continue;
                        }//-- END C10

                        if (line.Length >= 3 && line.Substring(0, 3) == "C11") {
                            // A fresh array is made each time C11 is read, so any class whose row
                            // is short keeps 0 as its initial concentration.
                            _module.WQVZ = new float[NPL];

                            for (int n = 0; n < NPL; n++)
                            {
                                tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                // Only token[1] is read per row; with two tokens or more the
                                // concentration is parsed, otherwise the row is logged.
                                if (tokenCt > 1) {
                                    float.TryParse(token[1], out _module.WQVZ[n]);
                                } else LimitedLogger.Log(em, n + 1, "C11");
                            }
                            continue;
                        }//-- End C11

                        if (line.Length >= 3 && line.Substring(0, 3) == "C12") { 
                            // C12 has one leading row and then one row per point source, so it is
                            // the only card whose row count comes from the file rather than from
                            // NPL.
                            tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                            if (tokenCt > 1)
                            {
                                // Only token[1] is used as the source count; if it fails to parse
                                // it becomes 0, and zero or a negative count reads no source rows.
                                int.TryParse(token[1], out _module.number_point_sources);
                                // The list is replaced, so point sources from an earlier C12 or
                                // from before the read are dropped.
                                _module.point_sources = new List<PointSource>();

                                for (int z = 0; z < _module.number_point_sources; z++)
                                {
                                    tokenCt = InputUtilities.ReadDataLine(sr, out token, out readString);
                                    // A source row needs I, J, K, NSR and flow, then one
                                    // concentration per class; with NPL = 2 that is at least 7
                                    // tokens, read from token[0] with no leading card token.
                                    if (tokenCt >= (5 + NPL))
                                    {
                                        var ps = new PointSource();

                                        int.TryParse(token[0], out ps.I);
                                        int.TryParse(token[1], out ps.J);
                                        int.TryParse(token[2], out ps.K);
                                        int.TryParse(token[3], out ps.NSR);
                                        float.TryParse(token[4], out ps.PSQ);

                                        ps.concentrations = new List<float>();
                                        // Concentrations are stored in class order, token[5] for
                                        // the first class, token[6] for the second and so on; a
                                        // value that fails to parse is stored as 0.
                                        for (int n = 0; n < NPL; n++) {
                                            float value = 0;
                                            float.TryParse(token[5+n], out value);
                                            ps.concentrations.Add(value);
                                        }

                                        _module.point_sources.Add(ps);
                                    }
                                }
                            }
                            else LimitedLogger.Log("Error: Invalid data format in card {0}!", "C12");
                            continue;
                        }//-- END C12

                        // Lines that match no card, comment lines included, are ignored and the
                        // scan moves on to the next line.
                        if (Parse.Comments.Contains(line[0])) continue;
                    }

                }// --END using
            }//--END try
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }//--END catch

        }

        /// <summary>
        /// Lists the twelve card codes in file order, each with the method that produces its header
        /// text.
        /// </summary>
        public static List<InputCard> InputCards (Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)  
        {

            var cards = new List<InputCard>();
            InputCard.AddCard(cards, "C01", Zooplankton.ZooplanktonLegacyFile.CardHeader_C1);
            InputCard.AddCard(cards, "C02", Zooplankton.ZooplanktonLegacyFile.CardHeader_C2);
            InputCard.AddCard(cards, "C03", Zooplankton.ZooplanktonLegacyFile.CardHeader_C3);
            InputCard.AddCard(cards, "C04", Zooplankton.ZooplanktonLegacyFile.CardHeader_C4);
            InputCard.AddCard(cards, "C05", Zooplankton.ZooplanktonLegacyFile.CardHeader_C5);
            InputCard.AddCard(cards, "C06", Zooplankton.ZooplanktonLegacyFile.CardHeader_C6);
            InputCard.AddCard(cards, "C07", Zooplankton.ZooplanktonLegacyFile.CardHeader_C7);
            InputCard.AddCard(cards, "C08", Zooplankton.ZooplanktonLegacyFile.CardHeader_C8);
            InputCard.AddCard(cards, "C09", Zooplankton.ZooplanktonLegacyFile.CardHeader_C9);
            InputCard.AddCard(cards, "C10", Zooplankton.ZooplanktonLegacyFile.CardHeader_C10);
            InputCard.AddCard(cards, "C11", Zooplankton.ZooplanktonLegacyFile.CardHeader_C11);
            InputCard.AddCard(cards, "C12", Zooplankton.ZooplanktonLegacyFile.CardHeader_C12);
            return cards;
        }

        /// <summary>
        /// Unlike the other cards, this header opens with a row of asterisks rather than dashes, so
        /// ReadCore does not take its skip-next-line path for this card's title.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine("******************************************************************************");
            sw.WriteLine("C01 ZOOPLANKTON MODEL");
            sw.WriteLine("*");
            sw.WriteLine("*      NZOOPL:  Number of zooplankton groups");
            sw.WriteLine("*      IZPLIC:  Initial condition switch");
            sw.WriteLine("*         = 0:  Spatially constant initial conditions (card C12)");
            sw.WriteLine("*         = 1:  Read initial condition file ICIZPL (none)");
            sw.WriteLine("*      IZPLPP:  Switch to interactions between zooplankton groups (predator-prey)");
            sw.WriteLine("*     NZPLCSR:  Concentration time series data for open boundaries");
            sw.WriteLine("*");
            //                     123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C01 NZOOPL    IZPLIC    IZPLPP   NZPLCSR"); //                                    80
            // The header is passed back through the out parameter rather than written to a file by
            // this method.
            header = sw.ToString(); 
        }

        /// <summary>
        /// Banner starting with dashes, so the reader skips the title line that follows it; the
        /// columns list the three element-to-carbon ratios, one row per class.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C02 ZOOPLANKTON GENERAL PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        ANCZ:  Nitrogen to Carbon ratio in zooplankton (gN/gC)");
            sw.WriteLine("*        APCZ:  Phosphorus to Carbon ratio in zooplankton (gP/gC)");
            sw.WriteLine("*        ASCZ:  Silica to Carbon ratio in zooplankton (gSi/gC)");
            sw.WriteLine("*");
            //                     123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C02       ANCZ      APCZ      ASCZ ! NAME");//                                    80
            header = sw.ToString();
        }

        /// <summary>
        /// Describes the three grazing columns of C03; an extra asterisk line follows the column
        /// line.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C03 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*         CTZ:  Carbon threshold for zooplankton grazing (gC/m3)");
            sw.WriteLine("*        KHCZ:  Prey density at which zooplankton grazing is halved (gC/m3)");
            sw.WriteLine("*       RMAXZ:  Maximum ration of zooplankton (g prey C/g zooplankton C/d)");
            sw.WriteLine("*");
            //                     123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C03        CTZ      KHCZ     RMAXZ ! NAME");
            sw.WriteLine("*");
            header = sw.ToString();
        }

        /// <summary>
        /// The column line always shows three algae columns, while ReadCore stores up to NALGAE
        /// algae values from each row.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C04 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*         ULZ:  Utilization of labile particulate organic carbon");
            sw.WriteLine("*         URZ:  Utilization of labile particulate organic carbon");
            sw.WriteLine("*         UBZ:  Utilization of algaes by zooplankton ");
            sw.WriteLine("*");
            //           123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C04       ULZ       URZ       UBZ1      UBZ2      UBZ3 ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// Describes the temperature range and the two temperature coefficients that C05 rows carry
        /// for grazing.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C05 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       TMZG1:  Lower end of optimal temperature for grazing ");
            sw.WriteLine("*       TMZG2:  Upper end of optimal temperature for grazing");
            sw.WriteLine("*       KTGZ1:  Effect of temperature below optimal on grazing");
            sw.WriteLine("*       KTGZ2:  Effect of temperature above optimal on grazing");
            sw.WriteLine("*");
            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C05      TMZG1     TMZG2     KTGZ1     KTGZ2 ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// The header states that each pair of fractions must sum to 1.0; ReadCore stores the
        /// fractions as given without testing those sums.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C06 ZOOPLANKTON BASAL METABOLISM PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        TRZB:  Reference temperature for zooplankton metabolism ");
            sw.WriteLine("*        KTBZ:  Effect of temperature on metabolism of zooplankton");
            sw.WriteLine("*        BMRZ:  Metabolic rate of zooplankton at reference temperature (1/day)");
            sw.WriteLine("*       FPDBZ:  Fraction of basal metabolism phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIBZ:  Fraction of basal metabolism phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNDBZ:  Fraction of basal metabolism nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIBZ:  Fraction of basal metabolism nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FPDBZ + FPIBZ = 1");
            sw.WriteLine("*       FNDBZ + FNIBZ = 1");
            sw.WriteLine("*");

            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C06       TRZB      KTBZ      BMRZ     FPDBZ     FPIBZ     FNDBZ     FNIBZ ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// Describes the three predation columns read by C07, each stored with TryParse.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C07 ZOOPLANKTON PREDATION PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        TRZP:  Reference temperature for zooplankton predation");
            sw.WriteLine("*        KTPZ:  Effect of temperature on predation of zooplankton");
            sw.WriteLine("*        PRRZ:  Predation rate of zooplankton at reference temperature (1/day)");
            sw.WriteLine("*");
            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C07       TRZP      KTPZ      PRRZ ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// Lists thirteen fraction columns with four sum-to-one groups; the reader needs all
        /// thirteen plus a leading token before it stores anything for a class.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C08 ZOOPLANKTON PREDATION PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       FCLPZ:  Fraction of predated carbon produced by zooplankton as LPOC");
            sw.WriteLine("*       FCRPZ:  Fraction of predated carbon produced by zooplankton as RPOC");
            sw.WriteLine("*       FCDPZ:  Fraction of predated carbon produced by zooplankton as DOC");
            sw.WriteLine("*       FPLPZ:  Fraction of predated phosphorus produced by zooplankton as LPOP");
            sw.WriteLine("*       FPRPZ:  Fraction of predated phosphorus produced by zooplankton as RPOP");
            sw.WriteLine("*       FPDPZ:  Fraction of predated phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIPZ:  Fraction of predated phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNLPZ:  Fraction of predated nitrogen produced by zooplankton as LPON");
            sw.WriteLine("*       FNRPZ:  Fraction of predated nitrogen produced by zooplankton as RPON");
            sw.WriteLine("*       FNDPZ:  Fraction of predated nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIPZ:  Fraction of predated nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*       FSPPZ:  Fraction of predated Silica produced by zooplankton as SU");
            sw.WriteLine("*       FSAPZ:  Fraction of predated Silica produced by zooplankton as SA");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FCDPZ + FCLPZ + FCRPZ = 1");
            sw.WriteLine("*       FPLPZ + FPRPZ + FPDPZ + FPIPZ = 1");
            sw.WriteLine("*       FNLPZ + FNRPZ + FNDPZ + FNIPZ = 1");
            sw.WriteLine("*       FSPPZ + FSAPZ = 1");
            sw.WriteLine("*");

            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C08      FCDPZ     FCLPZ     FCRPZ     FPLPZ     FPRPZ     FPDPZ     FPIPZ     FNLPZ     FNRPZ     FNDPZ     FNIPZ     FSPPZ     FSAPZ ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// Describes the two death parameters read by C09, both linked to dissolved oxygen.
        /// </summary>
        public static void CardHeader_C9(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C09 ZOOPLANKTON DEATH PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*      DOCRIT:  Critical DO concentration below which zooplankton death occurs (g DO/m3)");
            sw.WriteLine("*      DZEROZ:  Zooplankton death at zero DO concentration (1/day)");
            sw.WriteLine("*");          
            sw.WriteLine("C09     DOCRIT    DZEROZ ! NAME");
            header = sw.ToString();
        }


        /// <summary>
        /// Same thirteen-column layout and sum rules as C08, applied to material released on death.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C10 ZOOPLANKTON DEATH PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       FCLDZ:  Fraction of death carbon produced by zooplankton as LPOC");
            sw.WriteLine("*       FCRDZ:  Fraction of death carbon produced by zooplankton as LROC");
            sw.WriteLine("*       FCDDZ:  Fraction of death carbon produced by zooplankton as DOC");
            sw.WriteLine("*       FPLDZ:  Fraction of death phosphorus produced by zooplankton as LPOP");
            sw.WriteLine("*       FPRDZ:  Fraction of death phosphorus produced by zooplankton as RPOP");
            sw.WriteLine("*       FPDDZ:  Fraction of death phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIDZ:  Fraction of death phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNLDZ:  Fraction of death nitrogen produced by zooplankton as LPON");
            sw.WriteLine("*       FNRDZ:  Fraction of death nitrogen produced by zooplankton as RPON");
            sw.WriteLine("*       FNDDZ:  Fraction of death nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIDZ:  Fraction of death nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*       FSPDZ:  Fraction of death Silica produced by zooplankton as SU");
            sw.WriteLine("*       FSADZ:  Fraction of death Silica produced by zooplankton as SA");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FCDDZ + FCLDZ + FCRDZ = 1");
            sw.WriteLine("*       FPLDZ + FPRDZ + FPDDZ + FPIDZ = 1");
            sw.WriteLine("*       FNLDZ + FNRDZ + FNDDZ + FNIDZ = 1");
            sw.WriteLine("*       FSPDZ + FSADZ = 1");
            sw.WriteLine("*");

            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C10      FCDDZ     FCLDZ     FCRDZ     FPLDZ     FPRDZ     FPDDZ     FPIDZ     FNLDZ     FNRDZ     FNDDZ     FNIDZ     FSPDZ     FSADZ ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// Describes the single initial concentration that C11 reads for each class.
        /// </summary>
        public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C11 SPATIALLY/TEMPORALLY CONSTANT INITIAL CONDITION");
            sw.WriteLine("*");
            sw.WriteLine("*       WQVZ:  Zooplankton concentration (gC/m3)");
            sw.WriteLine("*");

            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("C11       WQVZ ! NAME");
            header = sw.ToString();
        }

        /// <summary>
        /// The sample point source columns appear as a comment line before the card's column line,
        /// since the source rows follow the count row instead of the card line.
        /// </summary>
        public static void CardHeader_C12(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            var sw = new StringWriter();
            sw.WriteLine("------------------------------------------------------------------------------");
            sw.WriteLine("C12 SPATIALLY/TEMPORALLY BOUNDARY CONDITION");
            sw.WriteLine("*");
            sw.WriteLine("*      IZPPSL: Point source load switch");
            sw.WriteLine("*          = 0 Use constant point source loads");
            sw.WriteLine("*          = 1 Use time-variable point source CONCENTRATIONS from ZPLSER.INP file");
            sw.WriteLine("*      NZPLPS: Number of point sources");
            sw.WriteLine("*");
            sw.WriteLine("* Following the line and the header enter the I J and NSR (series ID).");
            sw.WriteLine("* You must also enter then a mass flow rate(ZPSQ, m^3/s) followed by.");
            sw.WriteLine("*");
            sw.WriteLine("* Constant loadings (Conc, g/m3 as C) for each zooplankton group.");
            sw.WriteLine("*");

            //    123456789|123456789|123456789|123456789|123456789|123456789|123456789|123456789|
            sw.WriteLine("*            I         J         K       NSR      ZPSQ     ZCSL1");
            // The C12 line is the one ReadCore matches; the count row read next carries the switch
            // in token[0] and the number of point sources in token[1].
            sw.WriteLine("C12     IZPLPS    NZPLPS");
            header = sw.ToString();
        }
    }
}
