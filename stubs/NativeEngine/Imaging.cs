// Stand-in for the native engine's COM interop: image handling the native engine does in its own
// code (loading, colour depth conversion, grey histogram, writing), done here with System.Drawing.
namespace CTXIMAGEIOCOMPLib
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    internal static class Imaging
    {
        /// <summary>Resolution taken for a file that records none (libgdiplus writes none).</summary>
        private const float UnknownDpi = 300;

        internal static float DpiX(Image image)
        {
            return image.HorizontalResolution > 0 ? image.HorizontalResolution : UnknownDpi;
        }

        internal static float DpiY(Image image)
        {
            return image.VerticalResolution > 0 ? image.VerticalResolution : UnknownDpi;
        }

        /// <summary>Loads an image without keeping its file open.</summary>
        internal static Image Load(string path)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        /// <summary>The engine's colour depth names: "B/W", "Gray", "8bitIdx", "Color".</summary>
        internal static string DepthOf(Image image)
        {
            switch (image.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    return "B/W";
                case PixelFormat.Format16bppGrayScale:
                    return "Gray";
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    return image.Palette.Entries.All(c => c.R == c.G && c.G == c.B) ? "Gray" : "8bitIdx";
                default:
                    return "Color";
            }
        }

        /// <summary>The depth a scan or file mode ("ModeGraytone", ...) gives.</summary>
        internal static string DepthOfMode(string mode)
        {
            return mode == "ModeBWThreshold" ? "B/W" : mode == "ModeGraytone" ? "Gray" : "Color";
        }

        /// <summary>A copy of the page in the given depth; B/W cuts luminance at threshold.</summary>
        internal static Bitmap Convert(Image source, string depth, int threshold)
        {
            var rgb = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
            rgb.SetResolution(DpiX(source), DpiY(source));
            using (var graphics = Graphics.FromImage(rgb))
                graphics.DrawImage(source, 0, 0, source.Width, source.Height);
            if (depth == "Color")
                return rgb;

            bool bw = depth == "B/W", gray = depth == "Gray";
            var result = new Bitmap(rgb.Width, rgb.Height, bw ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed);
            result.SetResolution(rgb.HorizontalResolution, rgb.VerticalResolution);
            var palette = result.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
                palette.Entries[i] = bw ? (i == 0 ? Color.Black : Color.White)
                    : gray ? Color.FromArgb(i, i, i)
                    : i < 216 ? Color.FromArgb(i / 36 * 51, i / 6 % 6 * 51, i % 6 * 51) : Color.Black;
            result.Palette = palette;

            var rect = new Rectangle(0, 0, rgb.Width, rgb.Height);
            var from = rgb.LockBits(rect, ImageLockMode.ReadOnly, rgb.PixelFormat);
            var to = result.LockBits(rect, ImageLockMode.WriteOnly, result.PixelFormat);
            var line = new byte[from.Stride];
            var output = new byte[to.Stride];
            for (int y = 0; y < rgb.Height; y++)
            {
                Marshal.Copy(from.Scan0 + y * from.Stride, line, 0, line.Length);
                Array.Clear(output, 0, output.Length);
                for (int x = 0; x < rgb.Width; x++)
                {
                    int b = line[3 * x], g = line[3 * x + 1], r = line[3 * x + 2];
                    int luminance = (r * 299 + g * 587 + b * 114) / 1000;
                    if (bw)
                    {
                        if (luminance >= threshold)
                            output[x >> 3] |= (byte)(0x80 >> (x & 7));
                    }
                    else
                        output[x] = (byte)(gray ? luminance : (r + 25) / 51 * 36 + (g + 25) / 51 * 6 + (b + 25) / 51);
                }
                Marshal.Copy(output, 0, to.Scan0 + y * to.Stride, output.Length);
            }
            rgb.UnlockBits(from);
            result.UnlockBits(to);
            rgb.Dispose();
            return result;
        }

        /// <summary>The count of pixels at each of the 256 grey levels of the page.</summary>
        internal static int[] GrayHistogram(Image source)
        {
            var histogram = new int[256];
            using (var gray = Convert(source, "Gray", 0))
            {
                var data = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height), ImageLockMode.ReadOnly, gray.PixelFormat);
                var line = new byte[data.Stride];
                for (int y = 0; y < gray.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, line, 0, line.Length);
                    for (int x = 0; x < gray.Width; x++)
                        histogram[line[x]]++;
                }
                gray.UnlockBits(data);
            }
            return histogram;
        }
    }
}
