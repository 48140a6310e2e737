/*
 * Declares a contract for types that supply an identifier string through 获取标识符.
 */
namespace SharpChinese
{
    public interface 可标识类接口
    {
        string 获取标识符();
    }
}
