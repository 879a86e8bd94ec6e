using System;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// One tile of the text writer's overlay bitmap as a GL texture: the tile covers the rectangle
    /// of the bitmap it was made for, takes those pixels on UpdateTexture and draws them in pixel
    /// coordinates (origin bottom left) on Draw.
    /// </summary>
    public class Texture
    {
        private readonly Rectangle m_rect;

        public Texture(Rectangle rect)
        {
            m_rect = rect;
            ID = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, ID);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMinFilter.Nearest);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, rect.Width, rect.Height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, IntPtr.Zero);
        }

        public int ID { get; }

        /// <summary>Loads the tile's part of <paramref name="bitmap"/> (32 bpp ARGB) into the texture.</summary>
        public void UpdateTexture(Bitmap bitmap)
        {
            Rectangle r = Rectangle.Intersect(m_rect, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            if (r.Width <= 0 || r.Height <= 0) return;
            BitmapData data = bitmap.LockBits(r, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                GL.BindTexture(TextureTarget.Texture2D, ID);
                // The tile's rows lie a whole bitmap row apart (the locked rectangle keeps the bitmap's stride).
                GL.PixelStore(PixelStoreParameter.UnpackRowLength, data.Stride / 4);
                GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, r.Width, r.Height,
                    OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                GL.PixelStore(PixelStoreParameter.UnpackRowLength, 0);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>Largest texture edge the current GL context takes.</summary>
        public static int GetMaxTextureSize()
        {
            GL.GetInteger(GetPName.MaxTextureSize, out int max);
            return max;
        }

        /// <summary>
        /// Makes a texture of the whole bitmap (any pixel format, read as 32 bpp ARGB) and returns
        /// its ID; 0 for no bitmap.
        /// </summary>
        public static int SetTextureData(Bitmap bitmap)
        {
            if (bitmap == null) return 0;
            int id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bitmap.Width, bitmap.Height, 0,
                    OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return id;
        }

        /// <summary>Texture of a map tile's image; see SetTextureData.</summary>
        public static int CreateTexture(Bitmap bitmap)
        {
            return SetTextureData(bitmap);
        }

        /// <summary>
        /// Draws the tile where its rectangle lies in a bitmap of the given height, the bitmap's
        /// top row at the top.
        /// </summary>
        public void Draw(int height)
        {
            float x0 = m_rect.Left, x1 = m_rect.Right;
            float y0 = height - m_rect.Bottom, y1 = height - m_rect.Top;
            GL.BindTexture(TextureTarget.Texture2D, ID);
            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0f, 1f); GL.Vertex2(x0, y0);
            GL.TexCoord2(1f, 1f); GL.Vertex2(x1, y0);
            GL.TexCoord2(1f, 0f); GL.Vertex2(x1, y1);
            GL.TexCoord2(0f, 0f); GL.Vertex2(x0, y1);
            GL.End();
        }
    }

    /// <summary>ID of a viewer label list (Viewer.AddLabel); the 2D list has ID 1.</summary>
    public enum ListLabelID
    {
        Labels2D = 1,
    }
}
