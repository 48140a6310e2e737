/*
 * Declares the delegate signature for a plugin's typed service request.
 */
namespace Talmerel.MainFrame
{
    public delegate object ServeiceInvokeHandler(Talmerel.Plugin.IPlugin invoker, int type,params object[] parameters);
}
