/*
 * Checks a requested plot window against the model's run period from the JSON run-control timing.
 * When the window is more than 10% longer than the run, it asks for a new start and stop, or for
 * the run bounds, through the shared GenOpts option dialog. Results come back through the ref
 * dates, and sErr stays empty on success.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.RunControl;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class ModelTimeRange
    {
        /// <summary>
        /// Check if time bounds are reasonable; if the range exceeds the model run period, ask the user for plot start/stop
        /// </summary>
        public static void CheckTimeModel(EFDC.Model m_model, ref double Date1, ref double Date2,  out string sErr, 
			bool useRunTimesByDefault)
        {
            sErr = "";
            try
            {

                //check time model
                double dt;
                Timing timing = m_model.JsonInputData.RunControl.Timing;
                dt = timing.EndTime - timing.StartTime;
                // A zero or near-zero run length is replaced by one day so the ratio below cannot
                // divide by zero; a run of 0 to 0 with a request of 0 to 2 gives a ratio of 2 and
                // still prompts.
                if (dt <= 0.0001) dt = 1.0;

                // With a run of 0 to 10 days, a request of 0 to 12 gives 1.2 and opens the dialog,
                // while 0 to 10.5 gives 1.05 and passes through unchanged.
                if ((Date2 - Date1) / dt > 1.1)
                {
                    EVRALIX.EE_General.GenOpts.Caption = "Time Series Start/Stop";
                    EVRALIX.EE_General.GenOpts.nOpts = 3;
                    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
                    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
                    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
                    EVRALIX.EE_General.GenOpts.Prompt[0] = "Start (day):";
                    EVRALIX.EE_General.GenOpts.Prompt[1] = "Stop (day):";
					EVRALIX.EE_General.GenOpts.Prompt[2] = "Use Run Times:";
                    EVRALIX.EE_General.GenOpts.Def[0] = string.Format("{0:F3}", Date1);
                    EVRALIX.EE_General.GenOpts.Def[1] = string.Format("{0:F3}", Date2);
					EVRALIX.EE_General.GenOpts.Def[2] = useRunTimesByDefault ? "true" : "false";
                    EVRALIX.EE_General.GenOpts.DefToolTips[2] = "Plot the model's run period instead of the start " +
						"and stop entered above.";

                    Form f = new frmOptionView(EVRALIX.EE_General.GenOpts, null);
                    f.ShowDialog();
                    // The new values are read from GenOpts.Def after the dialog closes, so the
                    // prompts and defaults above must be filled in first.
                    if (f.DialogResult == DialogResult.Cancel)
                    {
                        sErr = "Cancel";
                        // Both dates become NaN on cancel, so a caller that ignores sErr still
                        // cannot plot a valid-looking range.
                        Date1 = Date2 = double.NaN;
                        return;
                    }

					if (Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[2], false))
					{
						// Accept Model run bounds
						Date1 = timing.StartTime;
						Date2 = timing.EndTime;
					}
					else
					{
						Date1 = Parse.ParseDblSafe(EVRALIX.EE_General.GenOpts.Def[0], Date1);
						Date2 = Parse.ParseDblSafe(EVRALIX.EE_General.GenOpts.Def[1], Date2);
					}

                    // Equal dates also count as bad; the edited dates are still written back, so
                    // callers must check sErr.
                    if (Date1 >= Date2)
                    {
                        sErr = "Bad Plot Timing!  Try again.";
                    }

                }
            }
            catch (Exception E)
            {
                // Any exception, such as a null in the timing chain, becomes the error text
                // instead of propagating.
                sErr = E.Message;
            }
        }
    }
}
