/*
 * Builds an HTML table fragment that describes a model's restart settings: whether the run starts
 * from restart files, and whether it writes them, with a Yes/No row for each enabled module. The
 * method reads the run-control restart options once and streams rows into a StringWriter through
 * the shared header, category-row and table-row helpers, then returns the text. The isSeparated
 * flag goes to the header helper, and it also picks the closing: the footer helper when true, or a
 * bare horizontal rule otherwise.
 */
using System.IO;
using EVRALIX.Data.InputDataModels.RunControl;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        public static string ModelRestartReport(Model model, bool isSeparated = true)
        {
            var restartOptions = model.JsonInputData.RunControl.RestartOptions;

            // Cache flags once to avoid repeated access
            var isReadingRestart = restartOptions.Read;
            // Writing counts as enabled when Write is positive or WriteEnd is set, so Write=0 with
            // WriteEnd=true still generates files.
            var isWritingRestart = restartOptions.Write > 0 || restartOptions.WriteEnd;

            var sw = new StringWriter();
            WriteReportHeader(sw, "Model Restart Options", isSeparated);
            sw.WriteLine("<table>");

            // Initialization Options
            WriteTableCategoryRow(sw, "Hot Start Options");
            // When restart is not read the mode is Cold Start whatever Continuation says.
            // Otherwise Continuation picks between Continuation Run and Standard Restart.
            var initMode = isReadingRestart ? (restartOptions.Continuation ? "Continuation Run" : "Standard Restart") : "Cold Start";
            WriteTableRow(sw, "Initialization Mode", initMode);
            WriteTableRow(sw, "Use Restart Files for Initialization", isReadingRestart ? "Yes" : "No");

            // Per-module input rows appear only when restart files are read, so a cold start lists
            // none of them.
            if (isReadingRestart)
            {
                WriteTableRow(sw, "Bathymetry Overwrite", restartOptions.BathyOverwrite ? "Yes" : "No");

                // Each module row is added only when that module is active, and it shows Yes when
                // its restart InFlag is positive.
                if (model.IsSalinityOn)
                {
                    WriteTableRow(sw, "Salinity Restart Input", model.SaltModule.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }

                if (model.IsTemperatureOn)
                {
                    WriteTableRow(sw, "Temperature Restart Input", model.TempModule.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }

                if (model.TracerModule.Enabled)
                {
                    WriteTableRow(sw, "Custom Tracer Restart Input", model.TracerModule.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }

                if (model.IsShellfishOn)
                {
                    WriteTableRow(sw, "Shellfish Restart Input", model.SFLModule.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }

                if (model.ChemFate.Enabled)
                {
                    WriteTableRow(sw, "ChemFate Restart Input", model.ChemFate.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }

                if (model.IsSedimentOn)
                {
                    // Access sediment controls once
                    dynamic sedimentControl = model.GetConstituentControl(6);
                    dynamic clayControl = model.GetConstituentControl(7);
                    // Both controls fold into one row that reads Yes if either has a Restart with
                    // a positive InFlag. The null-conditional checks make a missing control or
                    // Restart count as No rather than throw.
                    bool hasSedimentRestart = (sedimentControl?.Restart != null && sedimentControl.Restart.InFlag > 0) ||
                                            (clayControl?.Restart != null && clayControl.Restart.InFlag > 0);
                    WriteTableRow(sw, "Sediment Restart Input", hasSedimentRestart ? "Yes" : "No");
                }

                if (model.IsWaterQualityOn)
                {
                    WriteTableRow(sw, "Eutrophication Restart Input", model.WQModule.ControlData.Restart.InFlag > 0 ? "Yes" : "No");
                }
            }

            // Output Options
            WriteTableCategoryRow(sw, "Restart File Generation Options");
            WriteTableRow(sw, "Generate Restart Files", isWritingRestart ? "Yes" : "No");

            if (isWritingRestart)
            {
                // Only WriteEnd with Write=0 gives "At End of Run Only". If Write is positive it
                // is shown even when WriteEnd is also set, so Write=3 yields "Every 3 Reference
                // Period(s)". Write=0 without WriteEnd never reaches here.
                var intervalText = restartOptions.WriteEnd && restartOptions.Write == 0 ? "At End of Run Only" : $"Every {restartOptions.Write} Reference Period(s)";
                WriteTableRow(sw, "Output Interval", intervalText);
                WriteTableRow(sw, "Use Date Stamp", restartOptions.TimeStamp  ? "Yes" : "No");

                // Output rows follow the same module order and conditions as the input rows, but
                // they test OutFlag.
                if (model.IsSalinityOn)
                {
                    WriteTableRow(sw, "Salinity Restart Output", model.SaltModule.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }

                if (model.IsTemperatureOn)
                {
                    WriteTableRow(sw, "Temperature Restart Output", model.TempModule.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }

                if (model.TracerModule.Enabled)
                {
                    WriteTableRow(sw, "Custom Tracer Restart Output", model.TracerModule.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }

                if (model.IsShellfishOn)
                {
                    WriteTableRow(sw, "Shellfish Restart Output", model.SFLModule.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }

                if (model.ChemFate.Enabled)
                {
                    WriteTableRow(sw, "ChemFate Restart Output", model.ChemFate.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }

                if (model.IsSedimentOn)
                {
                    // Access sediment controls once
                    dynamic sedimentControl = model.GetConstituentControl(6);
                    dynamic clayControl = model.GetConstituentControl(7);
                    // Same either-control rule as the input side, applied to OutFlag.
                    bool hasSedimentOutput = (sedimentControl?.Restart != null && sedimentControl.Restart.OutFlag > 0) ||
                                           (clayControl?.Restart != null && clayControl.Restart.OutFlag > 0);
                    WriteTableRow(sw, "Sediment Restart Output", hasSedimentOutput ? "Yes" : "No");
                }

                if (model.IsWaterQualityOn)
                {
                    WriteTableRow(sw, "Eutrophication Restart Output", model.WQModule.ControlData.Restart.OutFlag > 0 ? "Yes" : "No");
                }
            }

            sw.WriteLine("</table>");
            // A separated report closes with the footer. Otherwise an hr divides this fragment
            // from whatever follows it.
            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }
            return sw.ToString();
        }
    }
}
