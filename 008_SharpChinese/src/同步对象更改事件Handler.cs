/*
 * Delegate signature carrying the sender plus the old and new values as objects.
 */
namespace SharpChinese
{
    public delegate void 同步对象更改事件Handler(object sender, object 原值, object 新值);
}
