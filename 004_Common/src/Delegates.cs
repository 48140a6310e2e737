/*
 * Declares two delegate types: a string check returning an int, and a generic sender-plus-data
 * handler.
 */
using Common.Patterns;


// 用于检查用户输入的密码的委托类型。
namespace Common
{
    public delegate int SecureCheckHandler(string password);
}

namespace Common.Patterns
{
    public delegate void DelayEventHandler<T>(object sender, T data);
}
