using System;
using System.Windows.Forms;

namespace CustomReport
{
    /// <summary>
    /// Control that hosts a report's on-screen preview. Report.Show fills it and ReportState.Apply
    /// shows or hides kinds of content in it.
    /// </summary>
    public class ReportBox : Control
    {
        #region Fields

        private ReportView _reportView;

        #endregion

        #region Constructor

        public ReportBox()
        {
            _reportView = new ReportView();
            _reportView.Dock = DockStyle.Fill;
            Controls.Add(_reportView);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The paged preview shown in this box.
        /// </summary>
        public ReportView ReportView
        {
            get { return _reportView; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the size of the preview's pages and of their header and footer bands, in screen
        /// pixels.
        /// </summary>
        public void SetSize(int pageWidth, int pageHeight, int headerHeight, int footerHeight)
        {
            _reportView.SetPageSize(pageWidth, pageHeight, headerHeight, footerHeight);
        }

        #endregion
    }
}
