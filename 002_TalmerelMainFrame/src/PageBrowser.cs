using System;
using System.Collections.Generic;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// Holds the frame's pages by name and moves between them the way a web browser does: going
    /// to a page records the current one in the back list and clears the forward list; going back
    /// or forward moves the current page to the other list. The events tell when going back or
    /// forward becomes possible or impossible.
    /// </summary>
    public class PageBrowser
    {
        #region fields
        private Dictionary<string, PageBase> _pages = new Dictionary<string, PageBase>();
        private List<string> _backLog = new List<string>();
        private List<string> _forwardLog = new List<string>();
        private string _currentPageName = null;
        private string _previousPageName = null;
        private bool _canGoBack = false;
        private bool _canGoForward = false;
        #endregion

        #region events
        public event EventHandler OnGoBackChangeToDisable;
        public event EventHandler OnGoBackChangeToEnable;
        public event EventHandler OnGoForwardChangeToDisable;
        public event EventHandler OnGoForwardChangeToEnable;
        #endregion

        #region methods
        /// <summary>
        /// Adds a page under its Name.
        /// </summary>
        public void AddPage(PageBase page)
        {
            _pages.Add(page.Name, page);
        }

        /// <summary>
        /// Makes the given page, already shown by the frame, the current one and starts the
        /// history afresh. A different page that was current is hidden.
        /// </summary>
        public void SetHomePage(string pageName)
        {
            if ((_currentPageName != null) && (_currentPageName != pageName))
            {
                _pages[_currentPageName].Visible = false;
                _previousPageName = _currentPageName;
            }
            _currentPageName = pageName;
            ClearLog();
        }

        /// <summary>
        /// Shows the named page. The current page goes to the back list and the forward list is
        /// cleared. Going to the current page does nothing.
        /// </summary>
        public void Goto(string pageName)
        {
            // Looked up first, so an unknown name throws before the history changes.
            PageBase page = _pages[pageName];
            if (pageName == _currentPageName)
            {
                return;
            }
            if (_currentPageName != null)
            {
                _backLog.Add(_currentPageName);
            }
            _forwardLog.Clear();
            ShowPage(pageName);
            UpdateState();
        }

        /// <summary>
        /// Shows the last page of the back list; does nothing when it is empty.
        /// </summary>
        public void GoBack()
        {
            if (_backLog.Count == 0)
            {
                return;
            }
            string pageName = _backLog[_backLog.Count - 1];
            _backLog.RemoveAt(_backLog.Count - 1);
            _forwardLog.Add(_currentPageName);
            ShowPage(pageName);
            UpdateState();
        }

        /// <summary>
        /// Shows the last page of the forward list; does nothing when it is empty.
        /// </summary>
        public void GoForward()
        {
            if (_forwardLog.Count == 0)
            {
                return;
            }
            string pageName = _forwardLog[_forwardLog.Count - 1];
            _forwardLog.RemoveAt(_forwardLog.Count - 1);
            _backLog.Add(_currentPageName);
            ShowPage(pageName);
            UpdateState();
        }

        /// <summary>
        /// Forgets the back and forward lists; the current page stays.
        /// </summary>
        public void ClearLog()
        {
            _backLog.Clear();
            _forwardLog.Clear();
            UpdateState();
        }

        public bool ContainsPage(string pageName)
        {
            return _pages.ContainsKey(pageName);
        }

        /// <summary>
        /// Hides the current page, then raises the new page's before-show event, shows it and
        /// raises its shown event.
        /// </summary>
        private void ShowPage(string pageName)
        {
            PageBase page = _pages[pageName];
            if (_currentPageName != null)
            {
                _pages[_currentPageName].Visible = false;
            }
            _previousPageName = _currentPageName;
            _currentPageName = pageName;
            page.RaiseBeforShowEvent();
            page.Visible = true;
            page.RaiseShownEvent();
        }

        /// <summary>
        /// Raises the enable or disable events for the lists whose emptiness has changed.
        /// </summary>
        private void UpdateState()
        {
            bool canGoBack = _backLog.Count > 0;
            if (canGoBack != _canGoBack)
            {
                _canGoBack = canGoBack;
                Raise(canGoBack ? this.OnGoBackChangeToEnable : this.OnGoBackChangeToDisable);
            }
            bool canGoForward = _forwardLog.Count > 0;
            if (canGoForward != _canGoForward)
            {
                _canGoForward = canGoForward;
                Raise(canGoForward ? this.OnGoForwardChangeToEnable : this.OnGoForwardChangeToDisable);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region properties
        public PageBase this[string pageName]
        {
            get
            {
                return _pages[pageName];
            }
        }

        public string CurrentPageName
        {
            get
            {
                return _currentPageName;
            }
        }

        /// <summary>
        /// The page that was current before the current one, or null.
        /// </summary>
        public string PreviousPageName
        {
            get
            {
                return _previousPageName;
            }
        }
        #endregion
    }
}
