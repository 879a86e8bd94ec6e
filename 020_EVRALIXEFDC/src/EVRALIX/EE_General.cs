/*
 * Provides static helpers that ask the user for a plot time window, a class choice or a line of
 * text through modal dialogs. The two CheckTimeModel overloads compare a requested span with the
 * model's run span. Only when the request is more than 1.1 times the run do they fill the shared
 * GenOpts table with prompts and defaults, show it in frmOptionView, and read the answers back
 * from GenOpts.Def. InputBox builds a small form in code and returns the entered text by
 * reference.
 */
using System;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX;
using System.Collections.Generic;

namespace EVRALIX
{
    public class EE_General
    {
        /// <summary>
        /// One shared table reused by every dialog here, and each call overwrites its caption and
        /// arrays before showing it. Since it is a struct, the dialog receives a copy, so only
        /// changes made inside its arrays are seen here afterwards.
        /// </summary>
        public static Generic_Options GenOpts;

        /// <summary>
        /// Results come back through Date1, Date2 and sErr. sErr stays empty on success, is
        /// "Cancel" after a cancelled dialog, holds a timing message when start is not before stop,
        /// and otherwise holds the message of any exception caught.
        /// </summary>
        public static void CheckTimeModel(Model m_model, ref double Date1, ref double Date2, out string sErr)
        {
            sErr = "";
            try
            {
                // A run span that is zero, negative or below 0.0001 is replaced by 1, so the ratio
                // below stays finite.
                double dRan = m_model.Timing.TEND - m_model.Timing.TBEGIN;
                if (dRan <= 0.0001)
                    dRan = 1;
                // Example: TBEGIN 0 and TEND 10 give dRan 10. A request from 0 to 12 gives 1.2 and
                // opens the dialog, while 0 to 11 gives exactly 1.1 and is kept as is.
                if ((Date2 - Date1) / dRan > 1.1)
                {
                    GenOpts.Caption = "Time Series Start/Stop";
                    GenOpts.nOpts = 3;
                    GenOpts.Prompt = new string[GenOpts.nOpts];
                    GenOpts.Def = new string[GenOpts.nOpts];
                    GenOpts.DefToolTips = new string[GenOpts.nOpts];
                    GenOpts.Prompt[0] = @"Start (day):";
                    GenOpts.Prompt[1] = @"Stop (day):";
                    GenOpts.Prompt[2] = @"Use Run Times:";
                    // The defaults show the requested times to three decimals, so values read back
                    // can be rounded.
                    GenOpts.Def[0] = string.Format("{0:F3}", Date1);
                    GenOpts.Def[1] = string.Format("{0:F3}", Date2);
                    GenOpts.Def[2] = @"false";

                    frmOptionView f = new frmOptionView(GenOpts) ;
                    f.ShowDialog();
                    if (f.DialogResult == DialogResult.Cancel)
                    {
                        sErr = "Cancel";
                        Date1 = double.NaN;
                        // Date2 copies Date1 after it has become NaN, so both dates end as NaN.
                        Date2 = Date1;
                        return;
                    }
                    // When "Use Run Times" is true, the model's full run replaces whatever start
                    // and stop were typed.
                    if (Utilities.ParseBool(GenOpts.Def[2]))
                    {
                        Date1 = m_model.Timing.TBEGIN;
                        Date2 = m_model.Timing.TEND;
                    }
                    else
                    {
                        Date1 = Utilities.ParseDblSafe(GenOpts.Def[0], Date1);
                        Date2 = Utilities.ParseDblSafe(GenOpts.Def[1], Date2);
                    }
                    // The dates are kept even when this check fails; only sErr reports the bad
                    // order.
                    if (Date1 >= Date2)
                        sErr = "Bad Plot Timing!  Try again.";
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
        }

        /// <summary>
        /// The window starts as the first and last entries of m_active.Times, so the series needs
        /// at least one row. idclass reports the chosen index in lClasses and stays 0 when no class
        /// dialog is shown.
        /// </summary>
        public static void CheckTimeModel(Model m_model, ref ConcentrationDataSeries m_active, List<string> lClasses, out double Date1, out double Date2, out string sErr, out int idclass)
        {
            sErr = "";
            idclass = 0;
            Date1 = m_active.Times[0];
            Date2 = m_active.Times[m_active.RowCnt - 1] ;
            double dRan = m_model.Timing.TEND - m_model.Timing.TBEGIN ;
            if (dRan <= 0.0001)
                dRan = 1;
            if ((Date2 - Date1) / dRan > 1.1)
            {
                GenOpts.Caption = "Time Series Start/Stop";
                // With more than one class, a Class row comes first and shifts Start, Stop and Use
                // Run Times to indices 1 to 3. Every later read of GenOpts.Def must follow the
                // same layout.
                if (lClasses != null && lClasses.Count > 1)
                {
                    GenOpts.nOpts = 4;
                    GenOpts.Prompt = new string[GenOpts.nOpts];
                    GenOpts.Def = new string[GenOpts.nOpts];
                    GenOpts.DefToolTips = new string[GenOpts.nOpts];
                    GenOpts.Prompt[0] = @"Class:";
                    GenOpts.Prompt[1] = @"Start (day):";
                    GenOpts.Prompt[2] = @"Stop (day):";
                    GenOpts.Prompt[3] = @"Use Run Times:";
                    GenOpts.Def[1] = string.Format("{0:F3}", Date1);
                    GenOpts.Def[2] = string.Format("{0:F3}", Date2);
                    GenOpts.Def[3] = @"false";
                }
                else
                {
                    GenOpts.nOpts = 3;
                    GenOpts.Prompt = new string[GenOpts.nOpts];
                    GenOpts.Def = new string[GenOpts.nOpts];
                    GenOpts.DefToolTips = new string[GenOpts.nOpts];
                    GenOpts.Prompt[0] = @"Start (day):";
                    GenOpts.Prompt[1] = @"Stop (day):";
                    GenOpts.Prompt[2] = @"Use Run Times:";
                    GenOpts.Def[0] = string.Format("{0:F3}", Date1);
                    GenOpts.Def[1] = string.Format("{0:F3}", Date2);
                    GenOpts.Def[2] = @"false";
                }
                List<List<string>> combolist = new List<List<string>>();
                // lClasses is added even when null; it is only searched after the dialog when
                // present.
                combolist.Add(lClasses);
                frmOptionView f = new frmOptionView(GenOpts, combolist, new int[]{0}, new int[] { idclass});
                f.ShowDialog();
                // The class is looked up from row 0 before the cancel check, so idclass changes
                // even on Cancel. FindIndex gives -1 when no class matches the text.
                if (lClasses != null)
                    idclass = lClasses.FindIndex(a => a == GenOpts.Def[0]);
                // Cancelling leaves the dates at the series' first and last times and sErr empty.
                if (f.DialogResult == DialogResult.Cancel)
                    return;

                if (lClasses != null && lClasses.Count > 1)
                {
                    // The Use Run Times text is read with bool.Parse, which accepts "true" or
                    // "false" in any letter case.
                    if (bool.Parse(GenOpts.Def[3]))
                    {
                        Date1 = m_model.Timing.TBEGIN;
                        Date2 = m_model.Timing.TEND;
                    }
                    else
                    {
                        Date1 = Utilities.ParseDblSafe(GenOpts.Def[1], Date1);
                        Date2 = Utilities.ParseDblSafe(GenOpts.Def[2], Date2);
                    }
                }
                else
                {
                    if (bool.Parse(GenOpts.Def[2]))
                    {
                        Date1 = m_model.Timing.TBEGIN;
                        Date2 = m_model.Timing.TEND;
                    }
                    else
                    {
                        Date1 = Utilities.ParseDblSafe(GenOpts.Def[0], Date1);
                        Date2 = Utilities.ParseDblSafe(GenOpts.Def[1], Date2);
                    }
                }
                // A window whose start is not before its stop is reported through sErr, and the
                // dates are left as entered.
                if (Date1 >= Date2)
                {
                    sErr = "Bad Plot Timing!  Try again.";
                    return;
                }
            }
            else
            {
                // When the series fits within 1.1 run spans, no dates are asked for. A class
                // choice is offered only if there is more than one class.
                if (lClasses != null && lClasses.Count > 1)
                {
                    GenOpts.Caption = "Time Series Class Option";
                    GenOpts.nOpts = 1;
                    GenOpts.Prompt = new string[GenOpts.nOpts];
                    GenOpts.Def = new string[GenOpts.nOpts];
                    GenOpts.DefToolTips = new string[GenOpts.nOpts];
                    GenOpts.Prompt[0] = @"Class:";
                    List<List<string>> combolist = new List<List<string>>();
                    combolist.Add(lClasses);
                    frmOptionView f = new frmOptionView(GenOpts, combolist, new int[] { 0 }, new int[] { idclass });
                    f.ShowDialog();
                    idclass = lClasses.FindIndex(a => a == GenOpts.Def[0]);
                    if (f.DialogResult == DialogResult.Cancel)
                        return;
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Shows a modal text prompt and returns how it was closed. value is always overwritten
        /// with the box's text, so on Cancel the caller gets back whatever was typed, not the
        /// original.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value; 
            buttonOk.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            // Adding Right to the text box's anchor, and anchoring both buttons bottom right,
            // keeps them aligned to the right edge when the width is changed below.
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // The width is then set from the auto-sized label: the label's right edge plus 10, but
            // at least 300. Example: a label ending at 350 gives a width of 360.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // These let Enter close the form as OK and Escape close it as Cancel.
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            return dialogResult;
        }
    }
}
