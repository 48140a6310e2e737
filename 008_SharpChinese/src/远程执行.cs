/*
 * Publishes objects derived from 远程对象基类 as remote services on TCP ports and obtains client proxies
 * for them by host, port and type name. 到端口 records each registration in a static map from object
 * to port to class names, and 注销远程执行对象 clears it along with the synchronisation registry before
 * unpublishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpChinese
{
    /// <summary>
    /// 远程执行操作类 
    /// </summary>
    public static class 远程执行
    {
        /// <summary>
        /// 将当前对象注册为远程执行对象, 可供外界调用.
        /// 注册后, 对象处于开放等待状态
        /// </summary>
        public static 远程执行注册操作对象 注册远程执行对象(远程对象基类 对象)
        {
            return new 远程执行注册操作对象(对象);
        }


        /// <summary>
        /// 将当前对象注销为远程执行对象, 将不能再被外界访问
        /// 
        /// 注销后, 如果该远程对象不再被其他类引用, 那么该对象将在GC回收后被销毁
        /// </summary>
        /// <param name="对象"></param>
        public static void 注销远程执行对象(远程对象基类 对象)
        {
            // Removes the object from every port it was registered on in one step.
            if (远程执行注册操作对象._远程对象字典.ContainsKey(对象))
            {
                远程执行注册操作对象._远程对象字典.Remove(对象);
            }

            // Objects of the one-way sync type also have an entry in 远程同步注册操作's registry, which is
            // cleared here too.
            if (对象 is 单向同步对象基类 &&
                远程同步注册操作._远程对象字典.ContainsKey(((单向同步对象基类)对象)))
            {
                远程同步注册操作._远程对象字典.Remove(((单向同步对象基类)对象));
            }

            Remoting服务.注销服务对象(对象);
        }




        /// <summary>
        /// 指定要获取的远程对象的网络地址(ip或域名)
        /// </summary>
        public static 远程执行获取操作对象 从(string url, ushort 端口)
        {
            return new 远程执行获取操作对象(url, 端口);
        }
    }
}


namespace SharpChinese
{

    /// <summary>
    /// 远程对象注册
    /// </summary>
    public class 远程执行注册操作对象
    {
        private 远程对象基类 _对象;
        internal 远程执行注册操作对象(远程对象基类 对象)
        {
            _对象 = 对象;
        }

        /// <summary>
        /// 注册远程对象
        /// </summary>
        /// <param name="端口">注册端口</param>
        public void 到端口(ushort 端口)
        {
            var type = _对象.GetType();
            string 基类名 = typeof(远程对象基类).FullName;
            string 当前类 = type.FullName;

            // Walks up the base types until it reaches 远程对象基类, leaving 当前类 as the type just below
            // it. For C : B : 远程对象基类 the loop visits C, then B, so the service name is B's full
            // name.
            while (type.FullName != 基类名)//确认是远程对象基类的派生类
            {
                当前类 = type.FullName;
                type = type.BaseType;
                if (type == null)
                {
                    throw new Exception("invalid type");
                }
            }

            // Registering the same object, port and class again returns without touching the
            // channel or the service.
            if (_远程对象字典.ContainsKey(_对象) &&
                _远程对象字典[_对象].ContainsKey(端口) &&
                _远程对象字典[_对象][端口].Contains(当前类))
            {
                return;
            }

            // The TCP channel for the port is obtained before the object is published under 当前类;
            // the registry is updated only once both have succeeded.
            Remoting频道.获取Tcp频道(端口);
            Remoting服务.注册服务对象(当前类, _对象);

            if (_远程对象字典.ContainsKey(_对象))
            {
                if (_远程对象字典[_对象].ContainsKey(端口))
                {
                    _远程对象字典[_对象][端口].Add(当前类);
                }
                else
                {
                    _远程对象字典[_对象][端口] = new List<string>();
                    _远程对象字典[_对象][端口].Add(当前类);
                }
            }
            else
            {
                _远程对象字典[_对象] = new Dictionary<ushort, List<string>>();
                _远程对象字典[_对象][端口] = new List<string>();
                _远程对象字典[_对象][端口].Add(当前类);
            }
        }

        /// <summary>
        /// Static registry shared by all instances, with no locking here.
        /// </summary>
        internal static Dictionary<远程对象基类, Dictionary<ushort, List<string>>> _远程对象字典 =
            new Dictionary<远程对象基类, Dictionary<ushort, List<string>>>();
    }

    /// <summary>
    /// 远程对象获取
    /// </summary>
    public class 远程执行获取操作对象
    {
        private string _url;
        private ushort _端口;
        internal 远程执行获取操作对象(string url, ushort 端口)
        {
            _url = url;
            _端口 = 端口;
        }

        /// <summary>
        /// 获取远程对象
        /// </summary>
        public T 获取<T>() where T : 远程对象基类
        {
            // The object URI is T's full name, which matches the name 到端口 registers when T is the
            // direct subclass of 远程对象基类.
            T ret = (T)Activator.GetObject(
                        typeof(T),
                        "tcp://" + _url + ":" + _端口 + "/" + typeof(T).FullName);

            // Reading ID calls through the proxy returned by Activator.GetObject, so an
            // unreachable server fails here. An empty ID is rejected.
            if (string.IsNullOrEmpty(ret.ID))
            {
                throw new Exception("Invalid remote object.");
            }

            return ret;
        }

    }
}
