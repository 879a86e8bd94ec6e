/*
 * Builds a JPEG with a hand-made EXIF APP1 segment and checks that ExifReader and
 * ExifLibExtensions read its GPS latitude, give null for the missing longitude and parse
 * DateTimeDigitized. WritePhoto lays out a little-endian TIFF block and wraps it in an APP1
 * segment. It splices that segment in right after the start marker of an encoded 8x8 bitmap. The
 * test deletes the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The photo layer reads a photo's position and date from its EXIF tags (ExifReader and
    // ExifLibExtensions). The test writes a JPEG whose EXIF holds a southern latitude and a date.
    [TestFixture]
    public class ExifReaderTests
    {
        static byte[] U16(int v) => BitConverter.GetBytes((ushort)v);
        static byte[] U32(int v) => BitConverter.GetBytes((uint)v);
        /// <summary>
        /// One 12-byte IFD entry: tag, type, count, then a 4-byte value or offset; shorter values
        /// are zero-padded and longer ones are cut to 4 bytes.
        /// </summary>
        static byte[] Entry(int tag, int type, int count, byte[] valueOrOffset) =>
            U16(tag).Concat(U16(type)).Concat(U32(count)).Concat(valueOrOffset.Concat(new byte[4]).Take(4)).ToArray();

        static string WritePhoto()
        {
            byte[] date = Encoding.ASCII.GetBytes("2024:05:06 07:08:09\0");
            // TIFF (little endian): IFD0 -> Exif IFD (DateTimeDigitized) and GPS IFD (latitude S 12 30 36).
            int ifd0 = 8, exifIfd = ifd0 + 2 + 2 * 12 + 4, gpsIfd = exifIfd + 2 + 12 + 4;
            // Offsets count from the TIFF header: IFD0 at 8, Exif IFD at 38, GPS IFD at 56, the
            // 20-byte date at 86 and the three rationals at 106. Each IFD is a 2-byte count, 12
            // bytes per entry and a 4-byte next-IFD offset.
            int dateAt = gpsIfd + 2 + 2 * 12 + 4, latAt = dateAt + date.Length;
            var tiff = new List<byte>(Encoding.ASCII.GetBytes("II*\0").Concat(U32(ifd0)));
            tiff.AddRange(U16(2).Concat(Entry(0x8769, 4, 1, U32(exifIfd))).Concat(Entry(0x8825, 4, 1, U32(gpsIfd))).Concat(U32(0)));
            tiff.AddRange(U16(1).Concat(Entry(0x9004, 2, date.Length, U32(dateAt))).Concat(U32(0)));
            // The two-byte reference fits in the 4-byte slot and is stored inline, while the
            // latitude's three rationals (type 5) sit at latAt.
            tiff.AddRange(U16(2).Concat(Entry(0x0001, 2, 2, Encoding.ASCII.GetBytes("S\0"))).Concat(Entry(0x0002, 5, 3, U32(latAt))).Concat(U32(0)));
            tiff.AddRange(date);
            // Degrees, minutes and seconds as n/1: 12 + 30/60 + 36/3600 = 12.51, which the S
            // reference makes -12.51.
            foreach (int v in new[] { 12, 30, 36 }) tiff.AddRange(U32(v).Concat(U32(1)));
            byte[] app1 = Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff).ToArray();

            byte[] jpeg;
            using (var bmp = new Bitmap(8, 8))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }
            // The APP1 length is big-endian and counts its own two bytes but not the FF E1 marker.
            int len = app1.Length + 2;
            byte[] segment = new byte[] { 0xFF, 0xE1, (byte)(len >> 8), (byte)len }.Concat(app1).ToArray();
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
            // The segment goes after the first two bytes, the start-of-image marker, so the EXIF
            // data comes before the encoded image.
            File.WriteAllBytes(path, jpeg.Take(2).Concat(segment).Concat(jpeg.Skip(2)).ToArray());
            return path;
        }

        [Test]
        public void PhotoPositionAndDateAreReadFromExif()
        {
            string path = WritePhoto();
            try
            {
                using (var reader = new EVRALIX.ExifReader(path))
                {
                    Assert.That(EVRALIX.ExifLibExtensions.GetLatitude(reader), Is.EqualTo(-12.51).Within(1e-9));
                    Assert.That(EVRALIX.ExifLibExtensions.GetLongitude(reader), Is.Null);
                    reader.GetTagValue(EVRALIX.ExifTags.DateTimeDigitized, out DateTime? date);
                    Assert.That(date, Is.EqualTo(new DateTime(2024, 5, 6, 7, 8, 9)));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
