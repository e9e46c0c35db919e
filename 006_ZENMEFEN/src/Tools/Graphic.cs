using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace ZENMEFEN.Tools
{
    /// <summary>
    /// Thumbnails of pictures: kept beside the picture as NAME_Thu.EXT.
    /// </summary>
    public static class Graphic
    {
        /// <summary>
        /// The picture in the file scaled, keeping its proportions, to fit width x height.
        /// </summary>
        public static Image CreateThumbnail(int width, int height, string fileName)
        {
            using (Image source = Image.FromFile(fileName))
            {
                double scale = Math.Min((double)width / source.Width, (double)height / source.Height);
                int w = Math.Max(1, (int)Math.Round(source.Width * scale));
                int h = Math.Max(1, (int)Math.Round(source.Height * scale));
                Bitmap thumbnail = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(thumbnail))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(source, 0, 0, w, h);
                }
                return thumbnail;
            }
        }

        /// <summary>
        /// Path of the thumbnail of a picture file: the same folder and name with "_Thu" before the extension.
        /// </summary>
        public static string GetThumbnailFilePath(string fileName)
        {
            string folder = Path.GetDirectoryName(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName) + "_Thu" + Path.GetExtension(fileName);
            return string.IsNullOrEmpty(folder) ? name : Path.Combine(folder, name);
        }

        /// <summary>
        /// Writes the thumbnail of the picture file to GetThumbnailFilePath(fileName), in the picture's own format.
        /// </summary>
        public static void MakeThumbnailFromPicture(string fileName, int width, int height)
        {
            ImageFormat format;
            using (Image source = Image.FromFile(fileName))
                format = source.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : source.RawFormat;
            using (Image thumbnail = CreateThumbnail(width, height, fileName))
                thumbnail.Save(GetThumbnailFilePath(fileName), format);
        }
    }
}
