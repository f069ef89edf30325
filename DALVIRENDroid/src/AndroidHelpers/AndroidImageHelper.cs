using System;
using System.IO;
using Android.Graphics;

namespace DALVIREN.Droid.AndroidHelpers
{
    /// <summary>
    /// Sizes photos before they are shown in lists or sent with a post: the sample size for a
    /// thumbnail, a photo scaled down to at most MaxImageSide pixels, and the size of a bitmap as
    /// a JPEG.
    /// </summary>
    public static class AndroidImageHelper
    {
        const int MaxImageSide = 1280;

        /// <summary>
        /// The largest power of two that keeps both sides of the decoded image at or above the
        /// requested size (options must hold the bounds read with InJustDecodeBounds).
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;
                while ((halfHeight / inSampleSize) >= reqHeight && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }

        /// <summary>
        /// The photo at the path, scaled down so its longer side is at most MaxImageSide pixels;
        /// null when the file cannot be read.
        /// </summary>
        public static Bitmap CompressImage(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                return null;
            }
            Bitmap bitmap = BitmapFactory.DecodeFile(imagePath);
            if (bitmap == null)
            {
                return null;
            }
            int longerSide = Math.Max(bitmap.Width, bitmap.Height);
            if (longerSide <= MaxImageSide)
            {
                return bitmap;
            }
            float ratio = (float)MaxImageSide / longerSide;
            return Bitmap.CreateScaledBitmap(bitmap, (int)(bitmap.Width * ratio), (int)(bitmap.Height * ratio), true);
        }

        /// <summary>
        /// The number of bytes the bitmap takes as a full-quality JPEG (0 for no bitmap).
        /// </summary>
        public static long GetSizeImageInBtye(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return 0;
            }
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.Length;
            }
        }
    }
}
