/*
 * Pairs a ReportStateType with an on/off flag. This is the record that ReportState saves and
 * restores in its enable list.
 */
using System;

namespace CustomReport
{
    [Serializable]
    public class ReportElementEnableState
    {
        ReportStateType _type;
        bool _enabled;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public ReportStateType StateType
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// The type of the content in a ReportState instance.
    /// </summary>
    public enum ReportStateType
    {
        Parent,
        Title,
        Text,
        Table,
        Image,
        HeaderTitle,
        PageHeader,
        PageFooter
    }
}
