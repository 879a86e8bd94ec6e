/*
 * Turns a calibration menu click into a plot. The item's integer Tag packs a menu category in its
 * ten-thousands and a variable index below that, and PlotCalibrationSeries maps the category to a
 * comparison type for Calib_TSPlots. Calib_TSPlots sends TS, HF and FX comparisons to
 * EE_Calibration.ShowPlotCalibTS and VP and CR to ShowPlotCalibProfile, each with its matching
 * observed dataset from the model.
 */
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
namespace EVRALIX.EE 
{
    public partial class CalibPlots
    {
        public static void PlotCalibrationSeries(Form parent, Model model, ToolStripMenuItem item, IODiagnostic diag)
        {            
            // Tag must hold a boxed int; a null or non-int Tag makes this cast throw.
            int iTag = (int)item.Tag;
            
            // Strips the last four digits to get the category, so Tag 20003 gives category 20000
            // and index 3.
            int imenupart = iTag - iTag % 10000;

            int ivar = iTag % 10000;
            var miType = (MainMenuItems)imenupart;
            switch (miType)
            {
                case MainMenuItems.TimeSeriesCalibration:
                    Calib_TSPlots(parent, model, ivar, ComparisonType.TS, diag);
                    break;
                case MainMenuItems.HiFreqCalibration:
                    Calib_TSPlots(parent, model, ivar, ComparisonType.HF, diag);
                    break;
                case MainMenuItems.TransectCalibration:
                    Calib_TSPlots(parent, model, ivar, ComparisonType.FX, diag);
                    break;
                case MainMenuItems.VProfilePlot:
                    Calib_TSPlots(parent, model, ivar, ComparisonType.VP, diag);
                    break;
                case MainMenuItems.CruiseTracks:
                    Calib_TSPlots(parent, model, ivar, ComparisonType.CR, diag);
                    break;
                case MainMenuItems.StructureOutput:
                    // Structure output has no plot yet, and category values with no case do
                    // nothing at all.
                    DialogService.Show("Not yet implemented!");
                    break;
            }
                    
        }
        public static void Calib_TSPlots(Form parent, Model model, int idx , EFDC.ComparisonType Calitype, IODiagnostic diag)
        {
            // Set before every dispatch, even when the type matches no case below.
            model.isCalViewMenu = true;
            switch (Calitype)
            {
                case ComparisonType.TS:
                    EE_Calibration.ShowPlotCalibTS(parent, model, idx, false, model.Calibration, model.CalTS, Calitype, diag);
                    break;
                case ComparisonType.VP:
                    // Passes the VP constant rather than Calitype, but both hold VP in this case.
                    EE_Calibration.ShowPlotCalibProfile(parent, model, idx, false, model.Calibration, model.CalVP, ComparisonType.VP, diag);
                    break;
                case ComparisonType.HF:
                        EE_Calibration.ShowPlotCalibTS(parent, model, idx, false, model.Calibration, model.CalHF, Calitype, diag);
                        break;
                case ComparisonType.FX:
                    EE_Calibration.ShowPlotCalibTS(parent, model, idx, false, model.Calibration, model.CalFlux, Calitype, diag);
                    break;
                case ComparisonType.CR:
                    EE_Calibration.ShowPlotCalibProfile(parent, model, idx, false, model.Calibration, model.CalTrack, Calitype, diag);
                    break;
            }
            return;
        }
    }
}
