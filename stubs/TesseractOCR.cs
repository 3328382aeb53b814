/*
 * Stand-in for the TesseractOCR package, which is not served here: it calls Debian's libtesseract
 * (package tesseract-ocr) and Leptonica through their C APIs. Debian ships English data only, so
 * every language reads as English.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using TesseractOCR.Enums;

namespace TesseractOCR.Enums
{
    public enum Language { }
    public enum EngineMode { Default = 3 }
    public enum PageSegMode { Auto = 3 }
}

namespace TesseractOCR
{
    public static class Pix
    {
        public class Image : IDisposable
        {
            internal IntPtr Handle;

            [DllImport("liblept.so.5")] private static extern IntPtr pixRead(string filename);
            [DllImport("liblept.so.5")] private static extern void pixDestroy(ref IntPtr pix);

            public static Image LoadFromFile(string filename)
            {
                var handle = pixRead(filename);
                if (handle == IntPtr.Zero) throw new IOException("Can't read the image " + filename);
                return new Image { Handle = handle };
            }

            public void Dispose() => pixDestroy(ref Handle);
        }
    }

    public class Page : IDisposable
    {
        public string Text { get; internal set; }

        /// <summary>The text is copied out at once, so a page holds nothing native here.</summary>
        public void Dispose() { }
    }

    public class Engine : IDisposable
    {
        private const string Lib = "libtesseract.so.5";
        [DllImport(Lib)] private static extern IntPtr TessBaseAPICreate();
        [DllImport(Lib)] private static extern int TessBaseAPIInit2(IntPtr api, string dataPath, string language, int mode);
        [DllImport(Lib)] private static extern void TessBaseAPISetPageSegMode(IntPtr api, int mode);
        [DllImport(Lib)] private static extern void TessBaseAPISetImage2(IntPtr api, IntPtr pix);
        [DllImport(Lib)] private static extern IntPtr TessBaseAPIGetUTF8Text(IntPtr api);
        [DllImport(Lib)] private static extern void TessDeleteText(IntPtr text);
        [DllImport(Lib)] private static extern void TessBaseAPIDelete(IntPtr api);
        private IntPtr api;

        /// <summary>A data path without eng.traineddata falls back to the system's tessdata.</summary>
        public Engine(string dataPath, Language language, EngineMode engineMode, object configFiles, object initialOptions, bool setOnlyNonDebugVariables, object logger)
        {
            api = TessBaseAPICreate();
            if (!File.Exists(Path.Combine(dataPath ?? "", "eng.traineddata"))) dataPath = null;
            // The language argument is ignored and "eng" is always loaded, and configFiles,
            // initialOptions and logger go unused here, whereas the TesseractOCR package's Engine
            // initialises with the languages and options it is given.
            if (TessBaseAPIInit2(api, dataPath, "eng", (int)engineMode) != 0)
                throw new InvalidOperationException("Tesseract could not start: no English data");
        }

        public Page Process(Pix.Image image, PageSegMode? pageSegMode)
        {
            TessBaseAPISetPageSegMode(api, (int)(pageSegMode ?? PageSegMode.Auto));
            TessBaseAPISetImage2(api, image.Handle);
            var text = TessBaseAPIGetUTF8Text(api);
            try
            {
                int length = 0;
                while (Marshal.ReadByte(text, length) != 0) length++;
                var bytes = new byte[length];
                Marshal.Copy(text, bytes, 0, length);
                return new Page { Text = System.Text.Encoding.UTF8.GetString(bytes) };
            }
            finally
            {
                TessDeleteText(text);
            }
        }

        public void Dispose() => TessBaseAPIDelete(api);
    }
}
