using System.ComponentModel;

namespace CustomControls
{
    /// <summary>
    /// Passed to NewTable.TableDelete; a listener sets Cancel to keep the table.
    /// </summary>
    public class TableDeleteEventArgs : CancelEventArgs
    {
        public TableDeleteEventArgs()
        {
        }
    }
}
