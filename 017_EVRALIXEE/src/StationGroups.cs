using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Grouping and renumbering of the stations for the group plots (the Group column on "Define
    /// Stations" and "Edit Tables" and the question "Group stations").
    /// </summary>
    internal static class StationGroups
    {
        /// <summary>
        /// The number a new group should get: just above the highest one in use.
        /// </summary>
        public static int Next(IEnumerable<Station> stations)
        {
            // Math.Max with 0 makes the answer at least 1. For example, groups {3, -2, 3} give 4,
            // while {-5} or no stations give 1.
            return Math.Max(0, stations.Select(s => s.GrpID).DefaultIfEmpty(0).Max()) + 1;
        }

        /// <summary>
        /// Numbers the groups 1, 2, 3, ... from the top row down, so that stations which shared a
        /// group still share one (no gaps are left).
        /// </summary>
        public static int[] Renumbered(IReadOnlyList<Station> stations)
        {
            // For example, groups 5, 5, 0, 2, 5 become 1, 1, 2, 3, 1.
            int[] result = new int[stations.Count];
            Dictionary<int, int> map = new Dictionary<int, int>();
            int next = 1;
            for (int i = 0; i < stations.Count; i++)
            {
                int group = stations[i].GrpID;
                if (group <= 0)
                {
                    result[i] = next++; // zero- and negative-numbered stations keep a group of their own
                    continue;
                }
                // The first row that uses a group decides its new number, so the numbering follows
                // row order.
                if (!map.TryGetValue(group, out int number))
                    map[group] = number = next++;
                result[i] = number;
            }
            return result;
        }

        /// <summary>
        /// Gives every station a group of its own, numbered by its row (station 1 is group 1,
        /// station 2 is group 2, ...).
        /// </summary>
        public static int[] Reset(int count)
        {
            // A count of 0 gives an empty array.
            return Enumerable.Range(1, count).ToArray();
        }

        /// <summary>
        /// The number of groups above zero that hold more than one station.
        /// </summary>
        public static int SharedCount(IEnumerable<Station> stations)
        {
            // For example, groups 2, 2, 3, 0, 0 give 1. The two zeros are not counted as a shared
            // group.
            return stations.Where(s => s.GrpID > 0).GroupBy(s => s.GrpID).Count(g => g.Count() > 1);
        }

        /// <summary>
        /// Adds the Renumber Groups / Reset Groups commands to the Group column of the stations
        /// grid.
        /// <paramref name="stations"/> returns the stations shown in the grid, in row order.
        /// <paramref name="layoutsLoaded"/> should be true once the group layout XML file has been
        /// loaded, as changing the groups then means layouts saved under the old numbers may open
        /// in the wrong group.
        /// </summary>
        public static void AddMenu(DataGridViewColumn column, Func<IList<Station>> stations,
            Func<bool> layoutsLoaded)
        {
            // The column must already belong to a grid, because the click handlers work on that
            // grid.
            DataGridView grid = column.DataGridView;

            var renumber = new ToolStripMenuItem("Renumber Groups")
            {
                ToolTipText = "Number the groups 1, 2, 3, ... from the top row down, closing any gaps.\r\n" +
                    "Stations that share a group now still share one afterwards."
            };
            var reset = new ToolStripMenuItem("Reset Groups to One per Station")
            {
                ToolTipText = "Give every station a group of its own, numbered by its row, so that each " +
                    "station plots on its own page."
            };

            renumber.Click += (s, e) =>
            {
                grid.EndEdit(); // keep any edit that is sitting in the cell
                // The stations are read at click time, so the rows currently in the grid are used.
                var list = stations();
                // ToList is needed because Renumbered takes an IReadOnlyList, which IList does not
                // provide.
                Apply(grid, list, Renumbered(list.ToList()), null, layoutsLoaded());
            };
            reset.Click += (s, e) =>
            {
                grid.EndEdit();
                var list = stations();
                // Counted from the old groups, before Reset replaces them.
                int split = SharedCount(list);
                string loss = split == 0 ? null :
                    $"{(split == 1 ? "1 group" : $"{split} groups")} with more than one station will be " +
                    "split up, so that every station has a group of its own.";
                Apply(grid, list, Reset(list.Count), loss, layoutsLoaded());
            };

            var menu = new ContextMenuStrip { ShowItemToolTips = true };
            menu.Items.AddRange(new ToolStripItem[] { renumber, reset });
            // No control owns the menu, so it is disposed together with the grid.
            grid.Disposed += (s, e) => menu.Dispose();

            column.ContextMenuStrip = menu;
            // Set on both the cells and the header, so a right-click on either one opens the menu.
            column.HeaderCell.ContextMenuStrip = menu;
            column.ToolTipText = ColumnToolTip;
        }

        private static void Apply(DataGridView grid, IList<Station> stations, int[] groups, string loss,
            bool layoutsLoaded)
        {
            // groups must have one entry per station, in the same order. When nothing would
            // change, only a message is shown.
            if (!stations.Where((st, i) => st.GrpID != groups[i]).Any())
            {
                IODiagnostic.Instance.SetText("The groups are already numbered that way", false);
                return;
            }

            List<string> notes = new List<string>();
            if (loss != null) notes.Add(loss);
            if (layoutsLoaded)
                notes.Add("The plots load saved layouts, which are kept by group number, so a group whose " +
                    "number changes will open with the layout saved under its new number. Save the " +
                    "layouts again from the plot windows afterwards.");

            // The user is only asked when there is something to warn about; otherwise the change
            // is applied directly.
            if (notes.Count > 0 && DialogService.Show(string.Join("\n\n", notes) + "\n\nContinue?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            for (int i = 0; i < stations.Count; i++)
                stations[i].GrpID = groups[i];
            // The values were changed on the stations rather than through the cells, so the grid
            // has to redraw.
            grid.Invalidate();
        }

        private const string ColumnToolTip =
            "Stations with the same Group number are plotted together on one page. Give a station a number of its own\r\n" +
            "to plot it alone. Saved plot layouts are kept by group number.\r\n" +
            "Right-click the Group column to renumber the groups, or to reset them to one station per group.";
    }
}
