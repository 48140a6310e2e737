namespace CustomReport.Converter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using PdfSharp.Fonts;

    /// <summary>
    /// Gives PDFsharp its fonts from the font files installed on the machine (there are no Windows
    /// fonts here): the Windows family names the code asks for are served by their metric-compatible
    /// Liberation fonts ("Times New Roman" by Liberation Serif, "Arial" by Liberation Sans,
    /// "Courier New" by Liberation Mono), other names by a file of that name; private fonts read
    /// from a file are served from their bytes.
    /// </summary>
    internal class PdfFontResolver : IFontResolver
    {
        #region Fields

        private const string PrivatePrefix = "private:";
        private static readonly object _locker = new object();
        private static readonly Dictionary<string, byte[]> _privateFonts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, string> _fontFiles;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets this resolver as PDFsharp's font resolver unless one is set already.
        /// </summary>
        public static void Install()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
        }

        /// <summary>
        /// Serves the family from the given font file bytes; returns the family name.
        /// </summary>
        public static string AddPrivateFont(string familyName, byte[] data)
        {
            lock (_locker)
            {
                _privateFonts[familyName] = data;
            }
            return familyName;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            lock (_locker)
            {
                if (_privateFonts.ContainsKey(familyName))
                {
                    return new FontResolverInfo(PrivatePrefix + familyName, isBold, isItalic);
                }
            }
            string baseName = BaseFileName(familyName);
            string face = baseName + "-" + (isBold ? (isItalic ? "BoldItalic" : "Bold") : (isItalic ? "Italic" : "Regular"));
            if (FontFiles.ContainsKey(face))
            {
                return new FontResolverInfo(face);
            }
            if (FontFiles.ContainsKey(baseName + "-Regular"))
            {
                return new FontResolverInfo(baseName + "-Regular", isBold, isItalic);
            }
            if (FontFiles.ContainsKey(baseName))
            {
                return new FontResolverInfo(baseName, isBold, isItalic);
            }
            return familyName.Equals("Times New Roman", StringComparison.OrdinalIgnoreCase) ? null : ResolveTypeface("Times New Roman", isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            if (faceName.StartsWith(PrivatePrefix, StringComparison.Ordinal))
            {
                lock (_locker)
                {
                    return _privateFonts[faceName.Substring(PrivatePrefix.Length)];
                }
            }
            return File.ReadAllBytes(FontFiles[faceName]);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The file name (without style and extension) of the font that serves the family.
        /// </summary>
        private static string BaseFileName(string familyName)
        {
            switch (familyName.ToLowerInvariant())
            {
                case "times new roman":
                case "times":
                case "serif":
                    return "LiberationSerif";
                case "arial":
                case "helvetica":
                case "microsoft sans serif":
                case "sans serif":
                case "sans-serif":
                    return "LiberationSans";
                case "courier new":
                case "courier":
                case "monospace":
                    return "LiberationMono";
                default:
                    return familyName.Replace(" ", string.Empty);
            }
        }

        /// <summary>
        /// The installed TrueType files by name without extension, found once.
        /// </summary>
        private static Dictionary<string, string> FontFiles
        {
            get
            {
                lock (_locker)
                {
                    if (_fontFiles == null)
                    {
                        _fontFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                        foreach (string folder in new[] { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Environment.GetFolderPath(Environment.SpecialFolder.Fonts) })
                        {
                            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                            {
                                continue;
                            }
                            foreach (string file in Directory.GetFiles(folder, "*.tt?", SearchOption.AllDirectories))
                            {
                                string name = Path.GetFileNameWithoutExtension(file);
                                if (!_fontFiles.ContainsKey(name))
                                {
                                    _fontFiles[name] = file;
                                }
                            }
                        }
                    }
                    return _fontFiles;
                }
            }
        }

        #endregion
    }
}
