/*
 * Holds one drifter's trajectory as parallel per-point arrays (X, Y, Z, Volume and cell index L),
 * along with its group, the run's time window and some selection flags, and shows one point of it
 * in a property grid. The constructor sizes every array to the same count and takes the time
 * window from the model's timing input. Get adopts another drifter's array references wholesale.
 * GetT instead writes another drifter's first point into slot t of this drifter's own arrays.
 * InitDrifter zeroes every slot after the first.
 */
using System.Linq;
using EVRALIX.Common.SystemHelpers.Controls;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Drifter trajectory positioning
    /// </summary>
    public class DrifterPosition
    {
        public int ID;
        public double[] X;
        public double[] Y;
        public float[] Z;
        public float[] Volume;
        public int[] L;
        public int Group;
        /// <summary>
        /// Point index that Properties displays when it lies inside the arrays; otherwise the last
        /// point is shown.
        /// </summary>
        public int TimeIdx;
        public double DayStart;
        public double DayEnd;
        public bool isExitPos = true;
        public bool isCurPos;
        public int SelectedIdx;
        public bool isInit;

        /// <summary>
        /// cnt sets the length of all five per-point arrays; the default gives two points.
        /// </summary>
        public DrifterPosition(Model model, int cnt = 2)
        {
            DayStart = model.JsonInputData.RunControl.Timing.StartTime;
            DayEnd = model.JsonInputData.RunControl.Timing.EndTime;
            Group = 1;

            X = new double[cnt];
            Y = new double[cnt];
            Z = new float[cnt];
            Volume = new float[cnt];
            L = new int[cnt];
        }

        /// <summary>
        /// Arrays are reference types, so after this call both drifters share the same X, Y, Z,
        /// Volume and L arrays, and a write through either one shows in the other.
        /// </summary>
        public void Get(DrifterPosition drf)
        {
            DayStart = drf.DayStart;
            DayEnd = drf.DayEnd;
            Group = drf.Group;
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
        /// Only drf's point 0 is read, so drf needs at least one point and t must lie within this
        /// drifter's arrays; the scalar fields are overwritten just as in Get.
        /// </summary>
        public void GetT(DrifterPosition drf, int t)
        {
            DayStart = drf.DayStart;
            DayEnd = drf.DayEnd;
            Group = drf.Group;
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

        public void InitDrifter()
        {
            // The count comes from L, so the other arrays must be at least as long. A null L gives
            // 0 and no work, and the loop starts at 1 so point 0 keeps its values.
            var cnt = L?.Length ?? 0;
            for (int n = 1; n < cnt; n++)
            {
                L[n] = 0;
                X[n] = 0;
                Y[n] = 0;
                Z[n] = 0;
                Volume[n] = 0;
            }
            isInit = false;
        }

        public void Properties(EvralixControl control, object obj)
        {
            if (control == null || !(obj is DrifterPosition))
                return;

            var model = (DrifterPosition) obj;

            var headerColor = System.Drawing.SystemColors.Control;
            var grid = (System.Windows.Forms.DataGridView) control.Data;
            grid.Columns[0].HeaderCell.Style.BackColor = headerColor;
            grid.Columns[1].HeaderCell.Style.BackColor = headerColor;
            grid.Columns[0].DefaultCellStyle.BackColor = headerColor;

            grid.Rows.Clear();
            grid.Rows.Add("ID", model.ID);
            grid.Rows.Add("Group", string.Format("{0}", model.Group));
            grid.Rows.Add("DayStart", model.DayStart);
            grid.Rows.Add("DayEnd", model.DayEnd);

            // The display index defaults to the last point and is replaced by TimeIdx when that
            // lies in range. For example, 5 points with TimeIdx 7 shows point 4, and with TimeIdx
            // 2 shows point 2. An empty X gives -1, which skips the whole block.
            var t = X != null ? X.Length - 1 : 0;
            if (t >= 0)
            {
                t = TimeIdx <= t && TimeIdx >= 0 ? TimeIdx : t;

                grid.Rows.Add("Points", model.X.Length.ToString());
                grid.Rows.Add("L", L[t]);

                grid.Rows.Add("X (m)", string.Format("{0:F3}", X[t]));
                grid.Rows.Add("Y (m)", string.Format("{0:F3}", Y[t]));
                grid.Rows.Add("Z (m)", string.Format("{0:F3}", Z[t]));
                grid.Rows.Add("Volume", string.Format("{0:F3}", Volume[t]));
                grid.Rows.Add("Min X (m)", string.Format("{0:F2}", model.X.Min()));
                grid.Rows.Add("Max X (m)", string.Format("{0:F2}", model.X.Max()));
                grid.Rows.Add("Min Y (m)", string.Format("{0:F2}", model.Y.Min()));
                grid.Rows.Add("Max Y (m)", string.Format("{0:F2}", model.Y.Max()));
                grid.Rows.Add("Min Z (m)", string.Format("{0:F2}", model.Z.Min()));
                grid.Rows.Add("Max Z (m)", string.Format("{0:F2}", model.Z.Max()));
                grid.Rows.Add("Min Volume", string.Format("{0:F2}", model.Volume.Min()));
                grid.Rows.Add("Max Volume", string.Format("{0:F2}", model.Volume.Max()));

                // Row headers are numbered from 1, and rows 3 through 10 (DayEnd down to Min X)
                // are made read-only.
                for (var i = 0; i < grid.RowCount; i++)
                {
                    grid.Rows[i].HeaderCell.Value = string.Format(@"{0}", i + 1);
                    if (i > 2 && i < 11)
                        grid.Rows[i].ReadOnly = true;
                }

                // Once filled, the grid's container is shown, the control keeps obj as its source
                // and its button is disabled.
                grid.Parent.Visible = true;
                control.Source = obj;
                control.Button.Enabled = false;
                grid.Refresh();
            }
        }
    }
}
