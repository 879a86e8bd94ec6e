/*
 * Creates System.Drawing surfaces and bitmaps and locks bitmap pixels behind IGraphicsFactory;
 * each returned Graphics and Bitmap belongs to the caller, who must dispose it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EVRALIX.Common.Graphics;

public class GraphicsFactory : IGraphicsFactory
{
	public System.Drawing.Graphics CreateGraphics(IntPtr hwnd)
	{
		return System.Drawing.Graphics.FromHwnd(hwnd);
	}

	public System.Drawing.Graphics CreateGraphics(Image image)
	{
		return System.Drawing.Graphics.FromImage(image);
	}

	public Bitmap CreateBitmap(int width, int height)
	{
		return new Bitmap(width, height);
	}

	public Bitmap CreateBitmap(int width, int height, PixelFormat format)
	{
		return new Bitmap(width, height, format);
	}

	/// <summary>
	/// Each BitmapData from LockBits has to go back to UnlockBits with the same bitmap before that
	/// bitmap is drawn or disposed.
	/// </summary>
	public BitmapData LockBits(Bitmap bitmap, Rectangle rect, ImageLockMode flags, PixelFormat format)
	{
		return bitmap.LockBits(rect, flags, format);
	}

	public void UnlockBits(Bitmap bitmap, BitmapData bitmapData)
	{
		bitmap.UnlockBits(bitmapData);
	}
}
