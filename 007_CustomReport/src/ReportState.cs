/*
 * Saves and restores report state: a list of per-kind enable flags and a list of integers kept as
 * page breaks. Write serializes the two lists one after the other with BinaryFormatter, and Read
 * deserializes them in the same order and replaces both lists. During Read, a binder limits the
 * types the file may name to these lists, their element types and int arrays. Apply passes the
 * state to the view of the given ReportBox.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CustomReport
{
    public class ReportState
    {
        List<ReportElementEnableState> _enableStateList = new List<ReportElementEnableState>();
        List<int> _pageBreakList = new List<int>();

        internal List<ReportElementEnableState> EnableStateList
        {
            get
            {
                return _enableStateList;
            }
        }

        internal List<int> PageBreakList
        {
            get
            {
                return _pageBreakList;
            }
        }

        public void Read(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new StateTypeBinder();

                // The order must match Write, with the enable list first and the page breaks
                // second; otherwise the casts throw InvalidCastException. Both fields receive new
                // list objects, so lists fetched earlier through the properties no longer follow
                // this state.
                _enableStateList = (List<ReportElementEnableState>)bf.Deserialize(fs);
                _pageBreakList = (List<int>)bf.Deserialize(fs);
            }
        }

        public void Write(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();

                bf.Serialize(fs, _enableStateList);
                bf.Serialize(fs, _pageBreakList);
            }
        }

        public void Apply(ReportBox reportBox)
        {
            reportBox.ReportView.ApplyState(this);
        }

        sealed class StateTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Tries the assembly-qualified name first, then the bare name in this assembly.
                // Any type outside the allowed set below throws SerializationException and stops
                // the Read.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null)
                    type = typeof(ReportState).Assembly.GetType(typeName, false);

                if (type == typeof(List<ReportElementEnableState>)
                    || type == typeof(List<int>)
                    || type == typeof(ReportElementEnableState)
                    || type == typeof(ReportElementEnableState[])
                    || type == typeof(ReportStateType)
                    || type == typeof(int[]))
                    return type;

                throw new SerializationException("Unexpected type in report state file.");
            }
        }
    }	
}
