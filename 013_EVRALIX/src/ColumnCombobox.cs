/*
 * Draws combo box items of the form "abbreviation-text" in two aligned columns. GetAbbrWidth turns
 * owner drawing on or off. On a grouped call while no width is stored yet, it attaches the
 * DrawItem handler and measures the widest abbreviation among the current Items. The handler then
 * draws every item's main text at one offset: that width plus a dash. The width is measured once,
 * so call GetAbbrWidth after the Items are filled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    public class ColumnCombobox : ComboBox
    {
        /// <summary>
        /// Widest abbreviation width in pixels; zero means not measured yet, and GetAbbrWidth only
        /// measures while it is zero.
        /// </summary>
        private float m_AbbrWidth = 0.0f;
        /// <summary>
        /// Whether two-column drawing is on; the draw handler returns at once when it is false.
        /// </summary>
        private bool m_WQGroup = false;

        private IContainer components;
        public object Value { get; set; }

        public ColumnCombobox() => InitializeComponent();
        public ColumnCombobox(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        /// <summary>
        /// Both Text and Value get the decimal string, e.g. 42 gives "42" for each.
        /// </summary>
        public ColumnCombobox(int id)
        {
            var t = id.ToString();
            this.Text = t;
            this.Value = t;
        }



        /// <summary>
        /// Returns Text, so any list or control that shows this object as a string shows its Text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        public void GetAbbrWidth(bool WQGroup = false)
        {
            m_WQGroup = WQGroup;
            DrawMode = m_WQGroup ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
            // Returning here once a width is stored also keeps the DrawItem handler from being
            // attached a second time.
            if ((m_AbbrWidth != 0) || (m_WQGroup == false))
                return;
            DrawItem += WQComboBox_DrawItem;

            using (var g = CreateGraphics())
            {
                var font = Font;
                foreach (var item in Items)
                {
                    // Only items with a dash count; for "ABC - Alpha" the measured abbreviation is
                    // "ABC".
                    var values = item.ToString().Split('-');
                    if (values.Length >= 2)
                    {
                        string abbreviation = values[0].Trim();
                        SizeF textSize = g.MeasureString(abbreviation, font);
                        if (m_AbbrWidth < textSize.Width)
                            m_AbbrWidth = textSize.Width;
                    }
                }
            }
        }

        private void WQComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            if (!m_WQGroup)
                return;
            string itemText = Items[e.Index]?.ToString();
            if (string.IsNullOrEmpty(itemText))
                return;
            string[] parts = itemText.Split('-');
            // "ABC - Alpha" gives abbreviation "ABC" and main text "Alpha"; "Alpha" gives an empty
            // abbreviation and main text "Alpha"; "A-B-C" shows only "A" and "B".
            string abbreviation = parts.Length < 2 ? "": parts[0].Trim();
            string mainText = parts.Length < 2 ? parts[0].Trim(): parts[1].Trim();
            string dash = " - ";


            e.DrawBackground();

            using (var font = new Font(Font, FontStyle.Regular))
            {
                // Draw highlight if dropped down
                if (DroppedDown)
                {
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
                    }
                }
                else
                {
                    // Draw normal background
                    e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
                }
                SizeF dashSize = e.Graphics.MeasureString(dash, font);
                float dashWidth = dashSize.Width;
                // Every row starts its main text at the same x, so the columns line up; with a
                // width of 30 and a dash of 12 it is Left + 42. Items without a dash are indented
                // to this column too.
                float mainStartX = e.Bounds.Left + m_AbbrWidth + dashWidth;

                if (parts.Length >= 2)
                {
                    // Draw abbreviation at the left of its fixed part
                    e.Graphics.DrawString(abbreviation, font, Brushes.Black, e.Bounds.Left, e.Bounds.Top);
                    // Draw dash right after abbreviation
                    e.Graphics.DrawString(dash, font, Brushes.Black, e.Bounds.Left + m_AbbrWidth, e.Bounds.Top);
                }

                // Draw main text aligned at mainStartX
                e.Graphics.DrawString(mainText, font, Brushes.Black, mainStartX, e.Bounds.Top);
            }

            // Drawn last so the focus outline sits on top of the item's text.
            e.DrawFocusRectangle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
