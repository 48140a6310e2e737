using System;
using System.Windows.Forms;

namespace Talmerel.MainFrame
{
    /// <summary>
    /// A page of the main frame. The frame docks it, and raises its init event once it is added,
    /// and its before-show and shown events each time it is brought up, so the page can fill
    /// itself in at those points. Pages are keyed by their Name.
    /// </summary>
    public class PageBase : UserControl
    {
        #region fields
        private MainForm _motherForm = null;
        #endregion

        #region events
        /// <summary>
        /// Raised once, after the page has been added to the frame.
        /// </summary>
        public event EventHandler OnInit;
        /// <summary>
        /// Raised while the page is still hidden, right before it is shown.
        /// </summary>
        public event EventHandler OnBeforShow;
        /// <summary>
        /// Raised right after the page has been made visible.
        /// </summary>
        public event EventHandler OnShown;
        #endregion

        #region methods
        public void SetMotherForm(MainForm motherForm)
        {
            _motherForm = motherForm;
        }

        public void RaiseInitEvent()
        {
            EventHandler handler = this.OnInit;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void RaiseBeforShowEvent()
        {
            EventHandler handler = this.OnBeforShow;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void RaiseShownEvent()
        {
            EventHandler handler = this.OnShown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// The frame that holds this page.
        /// </summary>
        protected MainForm MotherForm
        {
            get
            {
                return _motherForm;
            }
        }
        #endregion
    }
}
