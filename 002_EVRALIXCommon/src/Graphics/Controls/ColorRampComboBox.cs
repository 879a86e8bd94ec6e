/*
 * A drop-down list whose items are ColorRamp objects, each drawn as a gradient swatch in the left
 * half with its text in the right half. The items come from the assigned ColorPalettes when it has
 * any ramps, otherwise from Utilities.GetEnumerableOfType<ColorRamp>(). Every BindData call wraps
 * them in a new BindingSource. Setting ColorRamp while the list is still empty performs the first
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    public class ColorRampComboBox : ComboBox
    {
        #region Protected Members
        protected BindingSource m_bs;
        protected ColorPalettes m_palette = null;
        protected ColorRamp m_scheme = null;
        #endregion

        #region Public Properties
        public ColorRamp ColorRamp
        {
            get { return m_scheme; }
            set
            {
                // With an empty list, binding and selection happen in one step. Once items exist,
                // a null value is ignored and the current selection stays.
                if (Items.Count == 0)
                    BindData(value);
                else if (value != null)
                {
                    this.m_scheme = value;
                    // A failed selection is only written to the console, and m_scheme keeps the
                    // new value even then.
                    try
                    {
                        this.SelectedItem = this.m_scheme;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(EVRALIX.Common.SystemHelpers.StringConstants.ErrorPrefix + ex.Message);
                    }
                }
            }
        }

        public ColorPalettes ColorPalette
        {
            get { return m_palette; }
            set
            {
                m_palette = value;
                // Rebinding replaces the list and resets the stored ColorRamp to null, so
                // ColorPalette has to be set before ColorRamp.
                BindData();
            }
        }
        #endregion public Properties

        #region Public Methods

        public ColorRampComboBox()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;

            DrawItem += new DrawItemEventHandler(ColorRampComboBox_DrawItem);
        }

        /// <summary>
        /// Manually bind data is usually implicit
        /// </summary>
        /// <param name="scheme"></param>
        public void BindData(ColorRamp scheme = null)
        {
            // In the designer nothing is bound, so no ramps are loaded there.
            if (this.DesignMode)
                return;

            List<ColorRamp> schemes;
            // A palette whose ramp list is empty falls back to the same source as having no
            // palette.
            if (m_palette != null && m_palette.ColorRamps.Count > 0)
            {
                schemes = m_palette.ColorRamps;
            }
            else
            {
                schemes = Utilities.GetEnumerableOfType<ColorRamp>().ToList();
            }

            m_bs = new System.Windows.Forms.BindingSource(schemes, null);
            this.DataSource = m_bs;
            // m_scheme is overwritten even with null, so calling BindData without an argument
            // clears the stored ramp.
            this.m_scheme = scheme;
            if (this.m_scheme != null)
            {
                try
                {
                    this.SelectedItem = this.m_scheme;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(EVRALIX.Common.SystemHelpers.StringConstants.ErrorPrefix + ex.Message);
                }
            }
        }

        private void ColorRampComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (this.DesignMode)
                return;

            int index = e.Index;
            if (index < 0)                      // happens after clearing list
                return;

            Rectangle rect = e.Bounds;
            int x = rect.Left;
            int y = rect.Top + (rect.Height - 16) / 2;
            // The item bounds are split in two: the gradient fills the left half, and the offset
            // further down moves the same rectangle to the right half for the text.
            rect.Width = rect.Width / 2;              // 50% of width

            ComboBox combo = (ComboBox)sender;
            e.DrawBackground();
            ColorRamp colorRamp = (ColorRamp)combo.Items[index];
            Brush brush = colorRamp.LinearBrush(rect);
            e.Graphics.FillRectangle(brush, rect);

            rect.Offset(e.Bounds.Width / 2, 0);
            e.Graphics.DrawString(combo.Items[index].ToString(), combo.Font, Brushes.Black, rect);
            e.DrawFocusRectangle();
        }
        #endregion
    }
}
