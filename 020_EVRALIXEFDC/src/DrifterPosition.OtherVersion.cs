/*
 * Keeps one drifter's track as parallel per-slot arrays of position, depth, volume and cell index,
 * plus its group, time window and flags. Get takes over another position's arrays whole, GetT
 * copies another position's slot 0 into one slot, and InitDrifter clears every slot but slot 0.
 * Properties lists the drifter and the values at the selected slot in a DataGridView held by a
 * control.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class DrifterPosition
    {
        public int ID;
        /// <summary>
        /// X, Y, Z, Volume and L are parallel: index t of each array belongs to the same slot.
        /// </summary>
        public double[] X, Y;
        public float[] Z, Volume;
        public int[] L;
        public int Group;
        public int TimeIdx;
        public double DayStart, DayEnd;
        public bool isCurPos;
        public int SelectedIdx;
        public bool isInit;
        public bool isExitPos = true;

        /// <summary>
        /// All five arrays get cnt zeroed slots; the default cnt of 2 gives slots 0 and 1.
        /// </summary>
        public DrifterPosition(Model model, int cnt = 2)
        {
            DayStart = model.Timing.TBEGIN;
            DayEnd = model.Timing.TEND;
            this.Group = 1;
            this.X = new double[cnt];
            this.Y = new double[cnt];
            this.Z = new float[cnt];
            this.Volume = new float[cnt];
            this.L = new int[cnt];
        }

        /// <summary>
        /// Arrays are reference types, so afterwards both positions share the same five arrays, and
        /// a slot written through either one is seen by both.
        /// </summary>
        public void Get(DrifterPosition drf)
        {
            DayStart = drf.DayStart;
            DayEnd = drf.DayEnd;
            this.Group = drf.Group;
            X = drf.X;
            Y = drf.Y;
            Z = drf.Z;
            Volume = drf.Volume;
            L = drf.L;
            isExitPos = drf.isExitPos;
            isCurPos = drf.isCurPos;
            TimeIdx = drf.TimeIdx;
            ID = drf.ID;
            SelectedIdx = drf.SelectedIdx;
            isInit = drf.isInit;
        }

        /// <summary>
        /// t must be a valid index into this position's arrays, and drf must have at least one
        /// slot; for example GetT(p, 3) puts p.X[0] into X[3].
        /// </summary>
        public void GetT(DrifterPosition drf, int t)
        {
            DayStart = drf.DayStart;
            DayEnd = drf.DayEnd;
            this.Group = drf.Group;
            X[t] = drf.X[0];
            Y[t] = drf.Y[0];
            Z[t] = drf.Z[0];
            Volume[t] = drf.Volume[0];
            L[t] = drf.L[0];
            isExitPos = drf.isExitPos;
            isCurPos = drf.isCurPos;
            TimeIdx = drf.TimeIdx;
            ID = drf.ID;
            SelectedIdx = drf.SelectedIdx;
            isInit = drf.isInit;
        }

        /// <summary>
        /// The slot count comes from L, so the other arrays must be at least as long; a null L
        /// gives a count of 0 and nothing is reset.
        /// </summary>
        public void InitDrifter()
        {
            var cnt = L != null ? L.Length : 0;

            for (var i = 1; i < cnt; i++)
            {
                L[i] = 0;
                X[i] = 0.0;
                Y[i] = 0.0;
                Z[i] = 0f;
                Volume[i] = 0f;
            }
            isInit = false;
        }

        public void Properties(EvralixControl control, object obj)
        {
            if (control == null)
                return;

            if (!(obj is DrifterPosition))
                return;

            // The header rows and the Points, Min and Max rows come from drf, while the per-slot
            // rows read this instance's arrays at sel.
            var drf = (DrifterPosition)obj;
            var color = SystemColors.Control;
            var dg = (DataGridView)control.Data;
            dg.Columns[0].HeaderCell.Style.BackColor = color;
            dg.Columns[1].HeaderCell.Style.BackColor = color;
            dg.Columns[0].DefaultCellStyle.BackColor = color;
            dg.Rows.Clear();
            dg.Rows.Add("ID", drf.ID);
            dg.Rows.Add("Group", string.Format("{0}", drf.Group));
            dg.Rows.Add("DayStart", drf.DayStart);
            dg.Rows.Add("DayEnd", drf.DayEnd);

            // An empty X gives max = -1, so only the four header rows are added and the grid is
            // not shown.
            var max = X != null ? X.Length - 1 : 0;
            if (max < 0)
                return;

            // An out-of-range TimeIdx falls back to the last slot: five slots and TimeIdx 7 give
            // sel = 4.
            int sel = TimeIdx <= max && TimeIdx >= 0 ? TimeIdx : max;
            dg.Rows.Add("Points", drf.X.Length.ToString());
            dg.Rows.Add("L", L[sel]);
            dg.Rows.Add("X (m)", string.Format("{0:F3}", X[sel]));
            dg.Rows.Add("Y (m)", string.Format("{0:F3}", Y[sel]));
            dg.Rows.Add("Z (m)", string.Format("{0:F3}", Z[sel]));
            dg.Rows.Add("Volume", string.Format("{0:F3}", Volume[sel]));
            dg.Rows.Add("Min X (m)", string.Format("{0:F2}", drf.X.Min()));
            dg.Rows.Add("Max X (m)", string.Format("{0:F2}", drf.X.Max()));
            dg.Rows.Add("Min Y (m)", string.Format("{0:F2}", drf.Y.Min()));
            dg.Rows.Add("Max Y (m)", string.Format("{0:F2}", drf.Y.Max()));
            dg.Rows.Add("Min Z (m)", string.Format("{0:F2}", drf.Z.Min()));
            dg.Rows.Add("Max Z (m)", string.Format("{0:F2}", drf.Z.Max()));
            dg.Rows.Add("Min Volume", string.Format("{0:F2}", drf.Volume.Min()));
            dg.Rows.Add("Max Volume", string.Format("{0:F2}", drf.Volume.Max()));

            // Rows get 1-based header numbers, and indices 3 through 10, DayEnd through Min X,
            // become read-only.
            for (int j = 0; j < dg.RowCount; j++)
            {
                dg.Rows[j].HeaderCell.Value = string.Format("{0}", j + 1);
                if (j > 2 && j < 11)
                {
                    dg.Rows[j].ReadOnly = true;
                }
            }
            dg.Parent.Visible = true;
            control.Source = obj;
            control.Button.Enabled = false;

            dg.Refresh();
        }
    }
}
