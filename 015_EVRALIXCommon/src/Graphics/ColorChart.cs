using System.Drawing;

namespace EVRALIX.Common.Graphics
{
    /// <summary>
    /// Color chart indexer.
    ///
    /// Produces sequence of colors to use in multi-line charts.
    /// </summary>
    public class ColorChart
    {
        protected int m_idx;
        protected bool m_shade;
        protected int[] m_colors = new int[] { 0xff0000, 0xff8000, 0xffff00, 0x00ff00, 0x00ffc0, 0x00ffff, 0x0080ff, 0x0000ff, 0x8000ff, 0xff00ff };
        /// <summary>
        /// Default order jumps around the palette so neighbouring series get distinct colours.
        /// Shade mode walks the palette in order.
        /// </summary>
        protected int[] m_index = new int[] { 0, 7, 3, 9, 5, 1, 6, 4, 8, 2 };

        public ColorChart(bool shade = false)
        {
            m_shade = shade;
        }

        /// <summary>
        /// Color index - reset to zero to reuse colors.
        /// </summary>
        public int IDx
        { get { return m_idx; } set { m_idx = value; } }

        /// <summary>
        /// Get next color in the sequence.
        /// </summary>
        /// <returns></returns>
        public Color NextColor()
        {
            int i = m_shade ? (m_idx++ % m_colors.Length) : m_index[(m_idx++ % m_index.Length)];
            // Palette entries are 24-bit RGB; OR-ing the top byte makes every colour opaque.
            return Color.FromArgb(unchecked((int)0xff000000) | m_colors[i]);
        }
    }
}
