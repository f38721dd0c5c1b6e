// Stand-in for the native engine's COM interop (CTXTASKENGINECOMPLib): the image file reader
// (IMG_IO_R_*) and writer (IMG_IO_W_*) behind the native engine, on System.Drawing. The output
// path is the stand-in's own property IMG_IO_W_FileName; 004 names none.
namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    using CTXIMAGEIOCOMPLib;
    using CTXPROPERTYINTERFACESCOMPLib;

    public partial class GalretiaTaskEngine
    {
        private const string Reader = "IMG_IO_R_";
        private const string Writer = "IMG_IO_W_";

        private static readonly object[] Depths = { "B/W", "Gray", "8bitIdx", "Color" };

        private static readonly ImageFormat[] ReaderImageFormats = { ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Tiff };
        private static readonly object[] ReaderFormats = { "Bmp", "Gif", "Jpeg", "Png", "Tiff" };
        private static readonly object[] ReaderExtensions = { "bmp", "gif", "jpg;jpeg", "png", "tif;tiff" };

        private static readonly ImageFormat[] WriterImageFormats = { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Tiff };
        private static readonly string[] WriterFormats = { "BMP", "JPG", "PNG", "TIFF" };
        private static readonly string[] WriterFormatNames = { "Windows Bitmap", "JPEG", "Portable Network Graphics", "TIFF" };
        private static readonly string[] WriterExtensions = { "bmp", "jpg;jpeg", "png", "tif;tiff" };

        private Image input;
        private Property pageNumber, writerFormat, writerExtension;

        private void AddFileReader()
        {
            store.Add(Reader + "FileName", "").Changed = x => OpenInput((string)x);
            store.Add(Reader + "FileFormat", "", false).Choices(ReaderFormats, null);
            store.Add(Reader + "Extension", "", false).Choices(ReaderExtensions, null);
            store.Add(Reader + "ColorDepth", "", false).Choices(Depths, null);
            store.Add(Reader + "Resolution", 0, false);
            store.Add(Reader + "ImageWidth", 0, false);
            store.Add(Reader + "ImageLength", 0, false);
            pageNumber = store.Add(Reader + "PAGENO", 0).Range(0, 0, 1);
            pageNumber.Changed = x => SelectPage((int)x);
            // The mode a file is processed in, as propScanMode for a scan.
            store.Add("FM_propMode", "ModeRGB24bit").Choices(Modes, ModeNames);
            foreach (var row in Adjustments)
                store.Add("FM_" + row[1], row[2]).Range(row[3], row[4], row[5]);
        }

        private void OpenInput(string path)
        {
            Image image = null;
            if (path != "")
            {
                if (!File.Exists(path))
                    throw HResult.Fail(HResult.FileNotFound, path + " not found");
                try
                {
                    image = Imaging.Load(path);
                }
                catch (ArgumentException)
                {
                    throw HResult.Fail(HResult.E_FAIL, path + " is no image file the reader knows");
                }
            }
            if (input != null)
                input.Dispose();
            input = image;

            int pages = input == null ? 0 : input.FrameDimensionsList.Contains(FrameDimension.Page.Guid) ? input.GetFrameCount(FrameDimension.Page) : 1;
            pageNumber.Range(Math.Min(1, pages), pages, 1);
            pageNumber.Value = Math.Min(1, pages);
            SelectPage(pages == 0 ? 0 : 1);
        }

        /// <summary>Makes the page current and fills in its format, depth, resolution and size.</summary>
        private void SelectPage(int page)
        {
            if (input != null && input.FrameDimensionsList.Contains(FrameDimension.Page.Guid))
                input.SelectActiveFrame(FrameDimension.Page, page - 1);
            int format = input == null ? -1 : Array.FindIndex(ReaderImageFormats, x => x.Guid == input.RawFormat.Guid);
            store.Put(Reader + "FileFormat", format < 0 ? "" : ReaderFormats[format]);
            store.Put(Reader + "ColorDepth", input == null ? "" : Imaging.DepthOf(input));
            store.Put(Reader + "Resolution", input == null ? 0 : (int)Math.Round(input.HorizontalResolution));
            store.Put(Reader + "ImageWidth", input == null ? 0 : input.Width);
            store.Put(Reader + "ImageLength", input == null ? 0 : input.Height);
        }

        private Bitmap ReadPage()
        {
            if (input == null)
                throw HResult.Fail(HResult.FileNotFound, "No input file: IMG_IO_R_FileName is empty");
            return Imaging.Convert(input, Imaging.DepthOfMode((string)store["FM_propMode"]), (int)store["FM_propThreshold"]);
        }

        private void AddFileWriter()
        {
            store.Add(Writer + "FileName", "");
            store.Add(Writer + "ColorDepth", "Color").Choices(Depths, null).Changed = x => UpdateWriterFormats((string)x);
            writerFormat = store.Add(Writer + "Format", "TIFF");
            writerExtension = store.Add(Writer + "Extension", "", false);
            store.Add(Writer + "MultipageFormats", "", false).Choices(new object[0], null);
            UpdateWriterFormats("Color");
        }

        /// <summary>
        /// The formats the colour depth can be written in: JPEG (GDI+) and TIFF (libgdiplus) take
        /// colour only.
        /// </summary>
        private void UpdateWriterFormats(string depth)
        {
            var usable = Enumerable.Range(0, WriterFormats.Length).Where(i => depth == "Color" || (WriterFormats[i] != "JPG" && WriterFormats[i] != "TIFF")).ToList();
            writerFormat.Choices(usable.Select(i => (object)WriterFormats[i]).ToArray(), usable.Select(i => (object)WriterFormatNames[i]).ToArray());
            writerExtension.Choices(usable.Select(i => (object)WriterExtensions[i]).ToArray(), null);
            if (!writerFormat.Set.Contains(writerFormat.Value))
                writerFormat.Value = writerFormat.Set[0];
        }

        private Bitmap WritePage(Bitmap page)
        {
            string path = (string)store[Writer + "FileName"];
            if (string.IsNullOrEmpty(path))
                throw HResult.Fail(HResult.E_INVALIDARG, "No output file: IMG_IO_W_FileName is empty");
            var output = Imaging.Convert(page, (string)store[Writer + "ColorDepth"], 128);
            output.Save(path, WriterImageFormats[Array.IndexOf(WriterFormats, (string)store[Writer + "Format"])]);
            return output;
        }
    }
}
