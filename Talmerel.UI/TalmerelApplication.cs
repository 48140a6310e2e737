using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using CustomControls;
using Talmerel.MainFrame;
using Talmerel.Plugin;

namespace Talmerel.UI
{
    /// <summary>
    /// The host of the plugins: answers each Invoke through the handler registered for its code.
    /// </summary>
    public class TalmerelApplication : ApplicationBase
    {
        #region Fields

        private readonly Dictionary<int, ServeiceInvokeHandler> _handlers = new Dictionary<int, ServeiceInvokeHandler>();
        private readonly DeviceLink _device;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the host, answering the language, main window, log and device calls.
        /// </summary>
        public TalmerelApplication(DeviceLink device)
        {
            _device = device;
            Register(MethodConst.GetLanguage, GetLanguage);
            Register((int)InvokeType.LocalLanguageText, GetLanguage);
            Register(MethodConst.GetMainForm, delegate { return FrameCommon.MainFrom; });
            Register(MethodConst.WriteLog, delegate(IPlugin invoker, int type, object[] parameters)
            {
                Utility.WriteLog((string)parameters[0]);
                return null;
            });
            Register((int)InvokeType.RemoteControlPluginIsAllow, delegate { return _device.IsConnected; });
            Register((int)InvokeType.ShowRemoteControlPluginNotAllow, delegate
            {
                return MyMessageBox.Show(FrameCommon.MainFrom, FrameCommon.LanguageManager["msgNoDevice"],
                    FrameCommon.LanguageManager["titleInformation"], MessageBoxButtons.OK, MyMessageBoxIcon.Information);
            });
            foreach (int type in new[] { MethodConst.GetScreen, MethodConst.SendMouseDown, MethodConst.SendMouseUp, MethodConst.SendKeyDown, MethodConst.SendKeyUp,
                MethodConst.SetStopWaitingFlag, MethodConst.IsRemoteControlEnabled, MethodConst.NotTX300S })
            {
                Register(type, CallDevice);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the version of this application; plugins do nothing for hosts older than 3.
        /// </summary>
        public override int Version
        {
            get { return 4; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the handler that answers a code, in place of any earlier one.
        /// </summary>
        public void Register(int type, ServeiceInvokeHandler handler)
        {
            _handlers[type] = handler;
        }

        /// <summary>
        /// Invokes the handler registered for the code; null when there is none.
        /// </summary>
        public override object Invoke(IPlugin invoker, int type, params object[] parameters)
        {
            ServeiceInvokeHandler handler;
            return _handlers.TryGetValue(type, out handler) ? handler(invoker, type, parameters) : null;
        }

        private static object GetLanguage(IPlugin invoker, int type, object[] parameters)
        {
            return FrameCommon.LanguageManager[(string)parameters[0]];
        }

        private object CallDevice(IPlugin invoker, int type, object[] parameters)
        {
            return _device.Call(type, type == MethodConst.GetScreen ? typeof(byte[]) : typeof(bool), parameters);
        }

        #endregion
    }
}
