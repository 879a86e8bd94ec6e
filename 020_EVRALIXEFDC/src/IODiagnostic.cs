/*
 * Reports progress and errors for a long loading job. It shows a status string on a label and a
 * percentage on a progress bar. The label, status strip and bar are held as loose objects, and
 * each may be absent. Callers run Reset with the step total, then call UpdateText or MoveForward
 * for each step and AddError on problems. Done then shows "Ready" and hides the bar. Position is
 * kept in value and measured against total.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    public class IODiagnostic
    {
        protected Object m_Status;
        protected Object m_Label;
        protected ProgressBar m_ProgressBar;
        protected int m_errcnt = 0;
        protected StringBuilder m_errmsg = new StringBuilder();
        protected double value = 0;
        protected double total = 0;
        public string WorkPath = null;
        public string WorkingFile = null;
        /// <summary>
        /// Prefix is put in front of every status string that UpdateText builds.
        /// </summary>
        public string Prefix = "";

        public bool CheckFileExist = true;
        public bool isWriteLog = true;
        
        public int ErrorCount
        {
            get
            {
                return this.m_errcnt;
            }
        }
        public string Errors
        {
            get
            {
                return this.m_errmsg.ToString();
            }
        }
        public void UpdateText(int NT, int idx, double time = -1, double endtime = -1, bool Isskip = true)
        {
            string str = "";
            // With Isskip true, an update happens only for a positive idx that is a multiple of
            // 1000 when NT is above 10000, or of 100 when NT is below 10000. For example, NT=5000
            // with idx=300 updates. NT of exactly 10000 matches neither branch, so it shows
            // nothing unless Isskip is false.
            if (Isskip == false || (Isskip == true && idx > 0 && (NT > 10000 && idx % 1000 == 0 || NT < 10000 && idx % 100 == 0)))
            {
                // The cast to float avoids integer division: idx=250 and NT=1000 give "25.0%".
                str = Prefix + String.Format("Complete: {0:F1}%", (float)idx / NT * 100);
                if (time == -1 || endtime == -1)
                    str += String.Format(", Loading Snapshot: n = {0} of {1}", idx.ToString("F0"), NT.ToString("F0"));
                else
                    str += String.Format(", Loading Time: {0:F6} of {1:F6}", time, endtime);
                this.Text = str;
                // Passing the gap between idx and the current value moves the bar to idx. So after
                // Reset(NT), the bar reads idx/NT*100.
                this.MoveForward(idx - (long)this.value);
            }
        }

        public string Text
        {
            get
            {
                if (this.m_Label is ToolStripStatusLabel)
                {
                    return ((ToolStripStatusLabel)this.m_Label).Text;
                }
                else if (this.m_Label is Label)
                {
                    return ((Label)this.m_Label).Text;
                }
                else
                    return String.Empty;
            }
            set
            {
                if (this.m_Label is ToolStripStatusLabel)
                {
                    ((ToolStripStatusLabel)this.m_Label).Text = value;
                }

                if (this.m_Label is Label)
                {
                    ((Label)this.m_Label).Text = value;
                }


                if (this.m_Status is ToolStrip)
                {
                    ToolStrip T = (ToolStrip)this.m_Status;
                    T.PerformSafely(() => T.Refresh());
                }

                // Non-empty text is also echoed to the console when isWriteLog is set.
                if (!String.IsNullOrEmpty(value) && isWriteLog == true)
                    Console.WriteLine(value);
            }
        }

        public IODiagnostic()
        {
        }
        public IODiagnostic(Object status, Object label, ProgressBar progressBar, string workpath="")
        {
            this.m_Status = status;
            this.m_Label = label;
            this.m_ProgressBar = progressBar;
            this.WorkPath = workpath;
        }
        /// <summary>
        /// Leaving max at 0 makes MoveForward treat the raw step count as the percentage.
        /// </summary>
        public void Reset(long max=0)
        {
            this.value = 0;
            this.total = max;
            this.m_errcnt = 0;
            this.m_errmsg.Clear();

            if (this.m_ProgressBar == null)
                return;

            m_ProgressBar.PerformSafely(()=> { m_ProgressBar.Value = 0; });
            m_ProgressBar.PerformSafely(()=> { m_ProgressBar.Maximum = 100; });
            m_ProgressBar.PerformSafely(() => { m_ProgressBar.Visible = true; });
        }

        public void AddError(string mesaage)
        {
            this.m_errcnt++;
            this.m_errmsg.AppendLine(mesaage);
        }

        public void MoveForward(long delta=1)
        {
            try
            {
                if (this.m_ProgressBar == null)
                    return;

                this.value += delta;
                // With total 200 and value 50, the bar shows 25. With total 0 and value 30, it
                // shows 30. Anything above the bar's Maximum is capped at Maximum.
                int Progress = (int)((total > 0) ? (value / total * 100):this.value);
                if (Progress > this.m_ProgressBar.Maximum)
                    Progress = this.m_ProgressBar.Maximum;
                this.m_ProgressBar.PerformSafely(() => { this.m_ProgressBar.Value = Progress; });
            }
            catch { }
        }

        private delegate void DelegateProgressBar();

        /// <summary>
        /// Done writes to the label directly rather than through Text, so "Ready" is not echoed to
        /// the console. The strip is refreshed after a 500 ms pause.
        /// </summary>
        public void Done()
        {
            string strStatus = "Ready";
            if (this.m_Label is ToolStripStatusLabel)
            {
                ((ToolStripStatusLabel)this.m_Label).Text = strStatus;
            }

            if (this.m_Label is Label)
            {
                ((Label)this.m_Label).Text = strStatus;
            }

            if (this.m_ProgressBar != null)
            {
                this.m_ProgressBar.Visible = false;
            }

            System.Threading.Thread.Sleep(500);
            if (this.m_Status is ToolStrip)
            {
                ((ToolStrip)this.m_Status).Refresh();
            }
        }
    }
}
