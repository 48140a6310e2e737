using System.Drawing;
using System.Windows.Forms;
using Talmerel.MainFrame;
using Talmerel.Plugin;

namespace Talmerel.UI
{
    /// <summary>
    /// A page listing plugins, each with its icon, title and description.
    /// </summary>
    public class PluginsPage : PageBase
    {
        #region Constructors

        /// <summary>
        /// Creates the page under the name given, listing the plugins given.
        /// </summary>
        public PluginsPage(string name, IPlugin[] plugins)
        {
            Name = name;
            BackColor = Color.White;
            AutoScroll = true;
            int top = 0;
            foreach (IPlugin plugin in plugins)
            {
                Controls.Add(new PictureBox { Image = plugin.Icon, Location = new Point(0, top), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom });
                Controls.Add(new Label { Text = plugin.Title, Location = new Point(60, top), AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                Controls.Add(new Label { Text = plugin.Description, Location = new Point(60, top + 22), AutoSize = true });
                top += 60;
            }
        }

        #endregion
    }
}
