using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace EVRALIX
{
    /// <summary>
    /// Combo box that can draw "code - name" items with every name starting in the same column.
    /// </summary>
    public class WQCombo : ComboBox
    {
        float m_AbbrWidth;
        bool m_WQGroup;
        private IContainer components = null;

        public WQCombo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only while no width is stored, this measures the widest code among the current items;
        /// items added later do not widen the code column.
        /// </summary>
        public void GetAbbrWidth(bool WQGroup = false)
        {
            m_WQGroup = WQGroup;
            // Set before the early return, so a call with false turns owner drawing off even after
            // the handler is attached.
            DrawMode = WQGroup ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
            if (m_AbbrWidth != 0 || !WQGroup)
            { 
                return; 
            }

            DrawItem += new DrawItemEventHandler(this.WQComboBox_DrawItem);

            Graphics g = CreateGraphics();
            {
                Font f = Font;
                foreach (object ob in Items)
                {
                    // Text is split on every dash, so only the parts before the first and second
                    // dashes are used; "A - B-C" gives code "A" and name "B".
                    string[] values = ob.ToString().Split('-');
                    // the worst case is when this does not have a second parameters
                    if (values.Length >= 2)
                    {
                        string sAbbr = values[0].Trim();

                        SizeF length = g.MeasureString(sAbbr, f);
                        if (length.Width > m_AbbrWidth)
                        {
                            m_AbbrWidth = length.Width;
                        }
                    }
                }
            }
            
        }

        private void WQComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            if (!m_WQGroup)  //  for the SW model, I don't want to do this
            {
                return;
            }

            string item = Items[e.Index]?.ToString();
            if (String.IsNullOrEmpty(item))
            {
                return;
            }

            string[] values = item.Split('-');
            // An item without a dash is drawn whole in the name column, lining up with the others.
            string sAbbr = values.Length < 2 ? "" : values[0].Trim();
            string sID = values.Length < 2 ? values[0].Trim() : values[1].Trim();
            string dash = " - ";
            e.DrawBackground();

            using (var customFont = new Font(Font, FontStyle.Regular))
            {
                // we need to fill the background or the combo box will look weird
                if (this.DroppedDown)
                {
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        // the item is selected, use highlight color.
                        e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), e.Bounds);
                    }
                    else
                    {
                        // the item is not selected, use the background color defined 
                        e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
                    }
                }
                else
                {
                    // the dropdown is NOT showing.
                    e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
                }

                SizeF dashString = e.Graphics.MeasureString(dash, customFont);
                float dashWidth = dashString.Width; //  width of the ' - ' sysmbol

                float AbbStart = e.Bounds.Left;  // left of the bounds
                // A code column 40 wide and a dash 12 wide put names 52 pixels from the item's
                // left edge.
                float IdStart = AbbStart + m_AbbrWidth + dashWidth;

                if (values.Length >= 2)
                {
                    e.Graphics.DrawString(sAbbr, customFont, Brushes.Black, AbbStart, e.Bounds.Top);
                    e.Graphics.DrawString(dash, customFont, Brushes.Black, AbbStart + m_AbbrWidth, e.Bounds.Top);
                }

                e.Graphics.DrawString(sID, customFont, Brushes.Black, IdStart, e.Bounds.Top);
            }  //  using

            // drawfocus rectangle if required.
            e.DrawFocusRectangle();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
