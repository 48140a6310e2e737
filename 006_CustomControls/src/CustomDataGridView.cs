/*
 * Declares shared enums for the custom controls: image docking sides, cell style kinds, tab
 * alignment and message box icon choices.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CustomControls
{
    public enum ImageDock { Left, Right, Top, Bottom }
    public enum CellStyles
    {
        Normal, NumericInput, TextInput, IPInput, MACInput,
        CheckBox, RadioButton, List, Date, Time, Parent, IPV6Input
    }
    public enum TabAlign { Left, Right };
    public enum MyMessageBoxIcon { Information, Alarm, Question, Error, Exclamation };
}
