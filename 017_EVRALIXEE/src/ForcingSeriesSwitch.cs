using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// Turns an external-forcing series set off or on, without deleting it.
    ///
    /// The series files already hold every series, so switching a module off means running
    /// EFDC+ with number_of_series = 0 and leaving the files alone.
    sealed class ForcingSeriesSwitch
    {
        // The warning colour for a series count that EFDC+ will not use.
        static readonly Color OffColor = Color.FromArgb(255, 236, 179);

        readonly CheckBox m_check;
        readonly TextBox m_count;
        readonly ToolTip m_tip;
        readonly string m_name;        // e.g. "wind"
        readonly string m_fileName;    // e.g. "wser.inp"
        readonly string m_offEffect;   // what switching off changes, if anything
        readonly Func<int> m_seriesCount;
        bool m_updating;

        /// <param name="offEffect"> What turning the switch off changes beyond whether
        /// EFDC+ reads the series, or left empty when nothing else changes.</param>
        public ForcingSeriesSwitch(CheckBox check, TextBox count, ToolTip tip, string name,
            string fileName, string offEffect, Func<int> seriesCount, bool enabled)
        {
            m_check = check;
            m_count = count;
            m_tip = tip;
            m_name = name;
            m_fileName = fileName;
            m_offEffect = offEffect;
            m_seriesCount = seriesCount;

            m_updating = true;
            m_check.Checked = enabled;
            m_updating = false;

            // Subscribing only after the initial value is set means loading the saved state never
            // prompts.
            m_check.CheckedChanged += OnCheckedChanged;
            Refresh();
        }

        /// True when EFDC+ is configured to read the series (number_of_series written as positive).
        public bool Enabled => m_check.Checked;

        /// <summary>
        /// Assumes a non-empty name; an empty one makes the indexer throw.
        /// </summary>
        string Name => char.ToUpper(m_name[0]) + m_name.Substring(1);

        /// Shows the series count, marked "(off)" and highlighted when the series are left in
        /// the file but switched off, and sets the matching tooltip.
        public void Refresh()
        {
            // The count is read through the delegate each time, so it reflects series added or
            // removed by Edit.
            var n = m_seriesCount();
            // Only "off with series" is flagged; off with zero series shows a plain "0" with the
            // normal background.
            var ignored = !m_check.Checked && n > 0;

            // For example, 3 series with the switch off show "3 (off)" on the warning colour;
            // switched on they show "3".
            m_count.Text = ignored ? $"{n} (off)" : n.ToString();
            m_count.BackColor = ignored ? OffColor : SystemColors.Window;
            var tip = ignored
                ? $"{Name} is off: the {n} series are kept in {m_fileName}, but EFDC+ runs without them " +
                  $"(number_of_series = 0). {m_offEffect}"
                : m_check.Checked
                    ? (n > 0 ? $"{Name} is on: EFDC+ uses the {n} series in {m_fileName}."
                             : $"{Name} is on, but there are no series yet. Use Edit to add them.")
                    : $"{Name} is off. {m_offEffect}";
            m_tip.SetToolTip(m_check, tip);
            m_tip.SetToolTip(m_count, tip);
        }

        /// Reconciles the switch and the stepper after the Edit dialog returns, offering to
        /// switch on when series exist but the switch is off.
        public void AfterEdit()
        {
            var n = m_seriesCount();
            // The question is asked only when the switch is off and series exist.
            if (!m_check.Checked && n > 0 && AskToSwitchOn(m_name, m_fileName, n))
                SetChecked(true);
            Refresh();
        }

        /// Offers to turn the series module on when a file was just loaded or created, so the
        /// gate and the data that drives it cannot end up disagreeing.
        public static void OfferToSwitchOn(EVRALIX.EFDC.Model model, EVRALIX.Common.Enums.DataSeriesType type)
        {
            if (type == EVRALIX.Common.Enums.DataSeriesType.Wind)
            {
                var wind = model.WindModule;
                if (!wind.Enabled && wind.NWSER > 0 && AskToSwitchOn("wind", "wser.inp", wind.NWSER))
                    wind.Enabled = true;
            }
            else if (type == EVRALIX.Common.Enums.DataSeriesType.Atmospheric)
            {
                var atm = model.AtmModule;
                if (!atm.Enabled && atm.NASER > 0 && AskToSwitchOn("atmospheric data", "aser.inp", atm.NASER))
                    atm.Enabled = true;
            }
        }

        static bool AskToSwitchOn(string name, string fileName, int n)
        {
            var text = $"{char.ToUpper(name[0]) + name.Substring(1)} is turned off, so the {n} series will be saved in {fileName} " +
                       $"but not used by EFDC+.\n\nTurn {name} on?";
            return DialogService.Show(text, EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                   DialogResult.Yes;
        }

        void OnCheckedChanged(object sender, EventArgs e)
        {
            if (m_updating)
                return;

            var n = m_seriesCount();
            // With no series, switching either way changes nothing that matters, so no dialog
            // appears.
            if (n > 0)
            {
                if (m_check.Checked)
                {
                    DialogService.Show(
                        $"EFDC+ will use the {n} {m_name} series in {m_fileName}.\n\n" +
                        "Check them with Edit before running the model.",
                        EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (DialogService.Show(
                             $"Turning {m_name} off keeps the {n} series in {m_fileName}, but EFDC+ will not use them: " +
                             $"number_of_series is written as 0.\n\n{m_offEffect}\n\nTurn {m_name} off?",
                             EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    // Declining puts the tick back; SetChecked stops this from re-entering the
                    // handler and showing the "will use" message.
                    SetChecked(true);
                }
            }

            // Runs whatever the outcome, so the text, colour and tooltip match the final state.
            Refresh();
        }

        void SetChecked(bool value)
        {
            // Raising the guard around the assignment keeps OnCheckedChanged from treating a
            // programmatic change as a user click, which would show the dialogs again.
            m_updating = true;
            m_check.Checked = value;
            m_updating = false;
        }
    }
}
