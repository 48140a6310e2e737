/*
 * Shows a table entry as a title panel with an OK and a Delete image button, mapping its public
 * properties onto those inner controls. Clicking OK raises TableClick. Clicking Delete raises
 * TableDelete and then disposes the control unless a handler sets Cancel. Hovering either button
 * greys both the button strip and the panel, and resizing the panel re-centres the buttons
 * vertically.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CustomControls.Base;
using System.ComponentModel;
using CustomControls.Properties;

namespace CustomControls
{
    public partial class NewTable : UserControl
    {
        public NewTable()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            ibtOK.Size = new Size(20, 20);
            ibtDelete.Size = new Size(20, 20);

        }

        ///<summary>
        ///The name of the table
        ///</summary>
        [Description("The name of the table")]
        public string TableName
        {
            set { Panel.Title = value; }
            get { return Panel.Title; }
        }

        /// <summary>
        /// The icon of the user
        /// </summary>
        [Description("The icon of the user")]
        public Image TableImage
        {

            get { return Panel.Image; }
            set
            {

                // A null image falls back to the Resources.User image, so setting null never
                // leaves the panel without an icon.
                if (value != null)
                    Panel.Image = value;
                else
                    Panel.Image = Resources.User;

            }
        }

        public bool EnableDelete 
        { 
            set { ibtDelete.Enabled = value; }
            get { return ibtDelete.Enabled; }
        }

        //OK Button Click Event
        event EventHandler _tableclick;
        public event EventHandler TableClick
        {
            add { _tableclick += value; }
            remove { _tableclick -= value; }
        }

        //Delete Button Click Event
        event TableDeleteEventHandler _tabledelete;
        public event TableDeleteEventHandler TableDelete
        {
            add { _tabledelete += value; }
            remove { _tabledelete -= value; }
        }
        public delegate void TableDeleteEventHandler(object sender, TableDeleteEventArgs e);

        private void ibtOK_Click(object sender, EventArgs e)
        {

            if (_tableclick != null)
                _tableclick(this, e);

        }

        private void ibtDelete_Click(object sender, EventArgs e)
        {

            // Handlers share one fresh args object. If any of them sets Cancel the control stays;
            // otherwise it disposes itself, which also removes it from its parent.
            TableDeleteEventArgs ee = new TableDeleteEventArgs();

            if (_tabledelete != null)
                _tabledelete(this, ee);

            if (ee.Cancel)
                return;

            this.Dispose();

        }

        private void ibtMouseEnter(object sender, EventArgs e)
        {
            // The chained assignment gives the button strip and the title panel the same colour in
            // one step.
            panel1.BackColor = Panel.NormalColor = Color.LightGray;
        }

        private void ibtMouseLeave(object sender, EventArgs e)
        {
            panel1.BackColor = Panel.NormalColor = Color.White;
        }

        private void Panel_Resize(object sender, EventArgs e)
        {
            // Centres each button vertically: with a panel height of 30 and a button height of 20,
            // Top = (30 - 20) / 2 = 5.
            ibtDelete.Top = (Panel.Height - ibtDelete.Height) / 2;
            ibtOK.Top = (Panel.Height - ibtOK.Height) / 2;
        }


    }


}
