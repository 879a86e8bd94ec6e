using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EVRALIX.Common.Graphics;

/// <summary>
/// Creation of System.Drawing objects, implemented by GraphicsFactory.
/// </summary>
public interface IGraphicsFactory
{
	System.Drawing.Graphics CreateGraphics(IntPtr hwnd);
	System.Drawing.Graphics CreateGraphics(Image image);
	Bitmap CreateBitmap(int width, int height);
	Bitmap CreateBitmap(int width, int height, PixelFormat format);
	BitmapData LockBits(Bitmap bitmap, Rectangle rect, ImageLockMode flags, PixelFormat format);
	void UnlockBits(Bitmap bitmap, BitmapData bitmapData);
}
