/*
 * Plain holder for one row of a generated form: its label, input control, units label, tooltip
 * text, category and sort position.
 */
using System;
using System.Windows.Forms;

namespace Common.Windows.DataView
{
    public class ControlInfo
    {
        /// <summary>
        /// Each instance gets its own Guid at creation; RemoveControl finds inserted controls by
        /// this Id.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public Label? Label { get; set; }
        public Control? Control { get; set; }
        public Label? UnitsLabel { get; set; }
        public string Description { get; set; } = "";
        public string? Category { get; set; }
        public int Order { get; set; }
    }
}
