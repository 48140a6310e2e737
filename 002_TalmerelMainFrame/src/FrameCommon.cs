using System;

using Common;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// State shared by the main frame: the language tables and the main window. Init must be
    /// called before any MainForm is built.
    /// </summary>
    public static class FrameCommon
    {
        #region fields
        private static bool _isInited = false;
        private static MainForm _mainFrom = null;
        private static Language _languageManager = null;
        #endregion

        #region methods
        /// <summary>
        /// Loads the language list file (and the language files it names beside it) and marks the
        /// frame as initialised.
        /// </summary>
        /// <param name="languageListFile">path of the language list file</param>
        public static void Init(string languageListFile)
        {
            _languageManager = new Language(languageListFile);
            _isInited = true;
        }
        #endregion

        #region properties
        public static bool IsInited
        {
            get
            {
                return _isInited;
            }
        }

        /// <summary>
        /// The main window; each MainForm sets itself here when it is built.
        /// </summary>
        public static MainForm MainFrom
        {
            get
            {
                return _mainFrom;
            }
            set
            {
                _mainFrom = value;
            }
        }

        public static Language LanguageManager
        {
            get
            {
                return _languageManager;
            }
        }
        #endregion
    }
}
