using System;
using System.Drawing;

namespace EVRALIX
{
    public static class ExifOrientation
    {
        /// <summary>
        /// EXIF tag id for Orientation.
        /// </summary>
        public const int Tag = 274;
        /// <summary>
        /// Applies rotation to the specified <see cref="Image"/> based on its EXIF <c>Orientation</c> tag, if present.
        /// </summary>
        /// <param name="image">The image to rotate according to its EXIF orientation metadata.</param>
        /// <remarks>
        /// This method checks if the image contains orientation metadata. If present, it rotates the image accordingly and removes the orientation tag to prevent double-rotation during later saves (e.g., to PNG, which removes EXIF). If the orientation is unsupported or the tag cannot be interpreted, no rotation is performed.
        /// </remarks>
        public static void Apply(Image image)
        {
            if (image == null) return;

            // GetPropertyItem throws for a tag the image lacks, so check the id list first.
            if (System.Array.IndexOf(image.PropertyIdList, Tag) < 0) return;

            int orientation;
            try
            {
                // If the value cannot be read, for example because the byte array is too short,
                // the image is left as it is.
                orientation = BitConverter.ToUInt16(image.GetPropertyItem(Tag).Value, 0);
            }
            catch
            {
                return;
            }

            // The tag is removed only after a rotation. Value 1 or an unknown value keeps the tag.
            if (Apply(image, orientation))
            {
                // Remove the orientation tag so that we don't auto-rotate twice when saving to PNG
                // (PNG removes EXIF anyway but we remove the flag at source)
                image.RemovePropertyItem(Tag);
            }
        }

        /// <summary>
        /// Applies rotation to the image based on its EXIF orientation flag.
        /// </summary>
        /// <param name="image">The image to rotate according to its EXIF orientation metadata.</param>
        /// <param name="orientation">The EXIF orientation flag indicating the rotation required (2–8). Values outside this range result in no rotation.</param>
        /// <returns>True if the image was rotated; otherwise, false.</returns>
        public static bool Apply(Image image, int orientation)
        {
            if (image == null) return false;

            RotateFlipType flip;
            // Each of the values 2 to 8 maps to the RotateFlip that makes the image upright. Value
            // 1 is already upright and falls to default, like any unknown value.
            switch (orientation)
            {
                case 2: flip = RotateFlipType.RotateNoneFlipX; break;
                case 3: flip = RotateFlipType.Rotate180FlipNone; break;
                case 4: flip = RotateFlipType.Rotate180FlipX; break;
                case 5: flip = RotateFlipType.Rotate90FlipX; break;
                case 6: flip = RotateFlipType.Rotate90FlipNone; break;
                case 7: flip = RotateFlipType.Rotate270FlipX; break;
                case 8: flip = RotateFlipType.Rotate270FlipNone; break;
                default: return false;
            }

            // The image is rotated in place. For 5 to 8 its width and height swap.
            image.RotateFlip(flip);
            return true;
        }
    }
}
