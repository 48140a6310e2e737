/*
 * Keeps the values of several objects in step by grouping them into chains: a two-way 同步链 pushes a
 * change from any member to the others, while a 单向同步链 accepts changes only from its one source
 * object. Objects derive from 单向同步对象基类, which receives updates through 更新, or from 同步对象基类, which
 * can also start them through 通知更改. Each object keeps the list of chains it belongs to, so a
 * change can hop from one chain into the other chains of the objects it reaches. The static 同步
 * class and the small operation classes are entry points that create chains and cache them in
 * static dictionaries keyed by 无序集合. Because every object is a MarshalByRefObject, the
 * registration and lookup classes can expose objects over .NET Remoting TCP channels, so chains
 * can reach objects in other processes.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace SharpChinese
{
    [Obsolete("Don't use it", false)]
    public class 同步链 : 远程对象基类
    {
        /// <summary>
        /// 构造一个同步连
        /// </summary>
        /// <param name="同步对象">需要同步的对象</param>
        public 同步链(params 同步对象基类[] 同步对象)
        {
            // With no objects the chain stays empty. A single object is added and linked directly,
            // while two or more are linked by passing the list to __遍历器 and calling 等待 on the
            // returned object before the constructor finishes.
            if (同步对象.Length > 0)
            {
                if (同步对象.Length > 1)
                {
                    this._同步对象列表.AddRange(同步对象);
                    __遍历器<同步对象基类>.遍历(this._同步对象列表).对每一个元素执行((对象) => { 对象.添加同步链(this); }).等待();
                }
                else
                {
                    this._同步对象列表.Add(同步对象[0]);
                    同步对象[0].添加同步链(this);
                }
            }
        }

        /// <summary>
        /// 删除同步链中的几个对象
        /// </summary>
        /// <param name="同步对象">需要删除的对象</param>
        public virtual void 删除(params 单向同步对象基类[] 同步对象)
        {
            if (同步对象 != null)
            {
                // Walks backwards so RemoveAt does not shift entries that are still to be visited.
                // An entry is dropped when its ID matches any argument; arguments that are not
                // 同步对象基类 are skipped because this list holds only that type.
                for (int i = this._同步对象列表.Count - 1; i >= 0; i--)
                {
                    foreach (var 对象 in 同步对象)
                    {
                        if (对象 is 同步对象基类 && this._同步对象列表[i].ID == 对象.ID)
                        {
                            this._同步对象列表.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes 源值 into every member except the source, compared by ID, and each updated member
        /// forwards the value to its other chains.
        /// </summary>
        public virtual void 通知更改(同步对象基类 源, object 源值)
        {
            // Reentrancy guard: the flag flips from 0 to 1 only for the first caller. When
            // forwarding through other chains loops back here, or another thread notifies at the
            // same time, that call returns at once instead of updating again. The finally resets
            // the flag even if an update throws.
            if (Interlocked.CompareExchange(ref this._正在通知, 1, 0) != 0) return;
            try
            {
                __遍历器<同步对象基类>.遍历(this._同步对象列表).对每一个元素执行((对象) =>
                {
                    if (对象.ID != 源.ID)
                    {
                        对象.更新(源值);
                        对象.通知其他链更改(this, 源值);
                    }
                }).等待();
            }
            finally
            {
                Interlocked.Exchange(ref this._正在通知, 0);
            }
        }

        private int _正在通知 = 0;
        private List<同步对象基类> _同步对象列表 = new List<同步对象基类>();
    }

    [Obsolete("Don't use it", false)]
    public class 单向同步链 : 同步链
    {
        /// <summary>
        /// 构造一个单向同步连
        /// </summary>
        /// <param name="源对象">作为源的对象</param>
        /// <param name="同步对象">需要同步的对象</param>
        public 单向同步链(同步对象基类 源对象,params 单向同步对象基类[] 同步对象)
            : base(new 同步对象基类[]{})
        {
            // The base gets an empty array, so its list stays empty; this class uses its own
            // private list and flag instead. The source records this chain but is not put in the
            // member list.
            this._源对象 = 源对象;
            this._源对象.添加同步链(this);
            if (同步对象.Length > 0)
            {
                if (同步对象.Length > 1)
                {
                    this._同步对象列表.AddRange(同步对象);
                    __遍历器<单向同步对象基类>.遍历(this._同步对象列表).对每一个元素执行((对象) => { 对象.添加同步链(this); }).等待();
                }
                else
                {
                    this._同步对象列表.Add(同步对象[0]);
                    同步对象[0].添加同步链(this);
                }
            }
        }

        /// <summary>
        /// 删除单向同步链中的几个对象
        /// </summary>
        /// <param name="同步对象">需要删除的对象</param>
        public override void 删除(params 单向同步对象基类[] 同步对象)
        {
            if (同步对象 != null)
            {
                for (int i = this._同步对象列表.Count - 1; i >= 0; i--)
                {
                    foreach (var 对象 in 同步对象)
                    {
                        if (this._同步对象列表[i].ID == 对象.ID)
                        {
                            this._同步对象列表.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notifications from any object other than the source are ignored, so members can receive
        /// through this chain but never send through it.
        /// </summary>
        public override void 通知更改(同步对象基类 源, object 源值)
        {
            //检查源
            if (源.ID != this._源对象.ID) return;
            if (Interlocked.CompareExchange(ref this._正在通知, 1, 0) != 0) return;
            try
            {
                __遍历器<单向同步对象基类>.遍历(this._同步对象列表).对每一个元素执行((对象) =>
                {
                    if (对象.ID != 源.ID)
                    {
                        对象.更新(源值);
                        // Only members that are 同步对象基类 pass the value on to their other chains;
                        // plain one-way members just take the update.
                        if (对象 is 同步对象基类)
                            ((同步对象基类)对象).通知其他链更改(this, 源值);
                    }
                }).等待();
            }
            finally
            {
                Interlocked.Exchange(ref this._正在通知, 0);
            }
        }

        /// <summary>
        /// Separate from the base class's private flag and list, which this class never touches.
        /// </summary>
        private int _正在通知 = 0;
        private 同步对象基类 _源对象;
        private List<单向同步对象基类> _同步对象列表 = new List<单向同步对象基类>();
    }

    public static class 同步
    {
        /// <summary>
        /// 同步
        /// </summary>
        /// <param name="对象">需要同步的对象</param>
        public static void 同步更新(params 同步对象基类[] 对象)
        {
            // If _同步链字典 already holds a key that compares equal to this one, no new chain is made,
            // so repeated calls with an equal key keep the first chain.
            var key = new 无序集合<同步对象基类>(对象);
            if (_同步链字典.ContainsKey(key)) return;
            同步链 链 = new 同步链(对象);
            _同步链字典[key] = 链;
        }

        /// <summary>
        /// 以一个同步对象为源
        /// </summary>
        /// <param name="对象">源</param>
        public static 同步更新操作 根据(同步对象基类 对象)
        {
            return new 同步更新操作(对象);
        }

        /// <summary>
        /// 以一个同步对象为源
        /// </summary>
        /// <param name="对象">源</param>
        public static 同步更新操作 根据(Func<同步对象基类> 对象)
        {
            // The delegate is invoked right away, not when the update is set up later.
            return new 同步更新操作(对象());
        }

        /// <summary>
        /// 注册一个同步对象，以让其他进程能够访问
        /// </summary>
        /// <param name="对象">注册的对象</param>
        public static 远程同步注册操作 注册远程同步对象(单向同步对象基类 对象)
        {
            return new 远程同步注册操作(对象);
        }

        /// <summary>
        /// 注销注册的同步对象
        /// </summary>
        /// <param name="对象">要注销的对象</param>
        public static void 注销远程同步对象(单向同步对象基类 对象)
        {
            // Drops every port and name recorded for the object, then unregisters it from
            // Remoting服务.
            远程同步注册操作._远程对象字典.Remove(对象);
            Remoting服务.注销服务对象(对象);
        }

        /// <summary>
        /// 获取远程进程中的同步对象
        /// </summary>
        /// <param name="url">要获取对象的远程主机地址</param>
        /// <param name="端口">要获取对象的远程主机端口</param>
        public static 远程同步获取操作 从(string url, ushort 端口)
        {
            return new 远程同步获取操作(url, 端口);
        }

        private static Dictionary<无序集合<同步对象基类>, 同步链> _同步链字典 = new Dictionary<无序集合<同步对象基类>, 同步链>();
    }

    public class 同步更新操作
    {
        internal 同步更新操作(同步对象基类 对象) { this._源对象 = 对象; }

        /// <summary>
        /// 和几个对象通信
        /// </summary>
        /// <param name="对象">这几个对象</param>
        public void 来更新(params 单向同步对象基类[] 对象)
        {
            Dictionary<无序集合<单向同步对象基类>, 单向同步链> 链列表 = null;
            List<同步对象基类> 不存在的对象 = new List<同步对象基类>();
            // Finds the source's inner dictionary by comparing IDs rather than by dictionary
            // lookup. Keys whose ID read throws are collected and removed after the loop, because
            // the dictionary cannot be changed while its keys are being enumerated.
            foreach (同步对象基类 item in _单向同步链字典.Keys)
            {
                try
                {
                    if (item.ID == this._源对象.ID)
                    {
                        链列表 = _单向同步链字典[item];
                        break;
                    }
                }
                catch
                {
                    不存在的对象.Add(item);
                }
            }
            foreach (var item in 不存在的对象)
            {
                _单向同步链字典.Remove(item);
            }
            // The first use of a source creates its inner dictionary, stored under the source
            // object itself.
            if (链列表 == null)
            {
                链列表 = new Dictionary<无序集合<单向同步对象基类>, 单向同步链>();
                _单向同步链字典[_源对象] = 链列表;
            }
            var key = new 无序集合<单向同步对象基类>(对象);
            // A target set whose key is already stored for this source returns without creating
            // another chain.
            if (链列表.ContainsKey(key)) return;
            var 链 = new 单向同步链(this._源对象, 对象);
            链列表[key] = 链;
        }

        private 同步对象基类 _源对象;
        /// <summary>
        /// Static, so shared by every instance: source object → target set → chain.
        /// </summary>
        private static Dictionary<同步对象基类, Dictionary<无序集合<单向同步对象基类>, 单向同步链>> _单向同步链字典 = new Dictionary<同步对象基类, Dictionary<无序集合<单向同步对象基类>, 单向同步链>>();
    }

    public class 远程同步注册操作
    {
        internal 远程同步注册操作(单向同步对象基类 对象) { this._对象 = 对象; }

        /// <summary>
        /// 将同步对象在几个端口上以几个名称注册
        /// </summary>
        /// <param name="端口">这几个端口</param>
        /// <param name="名称">这几个名称</param>
        public void 端口和名称为(ushort 端口, string 名称)
        {
            // If the object is already recorded under this port and name, there is nothing to do.
            if (_远程对象字典.ContainsKey(this._对象) &&
                _远程对象字典[this._对象].ContainsKey(端口) &&
                _远程对象字典[this._对象][端口].Contains(名称))
            {
                return;
            }
            // The channel for the port is fetched before the object is registered under the name.
            // The nested record of object → port → names is then updated, creating any missing
            // level.
            Remoting频道.获取Tcp频道(端口);
            Remoting服务.注册服务对象(名称, this._对象);
            if (_远程对象字典.ContainsKey(this._对象))
            {
                if (_远程对象字典[this._对象].ContainsKey(端口))
                {
                    _远程对象字典[this._对象][端口].Add(名称);
                }
                else
                {
                    _远程对象字典[this._对象][端口] = new List<string>();
                    _远程对象字典[this._对象][端口].Add(名称);
                }
            }
            else
            {
                _远程对象字典[this._对象] = new Dictionary<ushort, List<string>>();
                _远程对象字典[this._对象][端口] = new List<string>();
                _远程对象字典[this._对象][端口].Add(名称);
            }
        }

        private 单向同步对象基类 _对象;
        /// <summary>
        /// Also changed by 同步.注销远程同步对象.
        /// </summary>
        internal static Dictionary<单向同步对象基类, Dictionary<ushort, List<string>>> _远程对象字典 = new Dictionary<单向同步对象基类, Dictionary<ushort, List<string>>>();
    }
    
    public class 远程同步获取操作
    {
        internal 远程同步获取操作(string url, ushort 端口) { this._url = url; this._端口 = 端口; }

        /// <summary>
        /// 获取同步对象
        /// </summary>
        /// <param name="名称">要注册的名称</param>
        /// <returns>获取的对象的代理</returns>
        public 同步对象基类 获取远程同步对象(string 名称)
        {
            // Sets up a TCP channel on port 0 when 所有Tcp频道 is null, before any proxy is made.
            if (Remoting频道.所有Tcp频道 == null)
            {
                Remoting频道.获取Tcp频道(0);
            }
            同步对象基类 对象 = (同步对象基类)Activator.GetObject(typeof(同步对象基类), @"tcp://" + this._url + ":" + this._端口 + "/" + 名称);
            if (String.IsNullOrEmpty(对象.ID)) throw new Exception("Invalid sync object");
            return 对象;
        }

        /// <summary>
        /// 获取单向同步对象
        /// </summary>
        /// <param name="名称">要注册的名称</param>
        /// <returns>获取的对象的代理</returns>
        public 单向同步对象基类 获取远程单向同步对象(string 名称)
        {
            if (Remoting频道.所有Tcp频道 == null)
            {
                Remoting频道.获取Tcp频道(0);
            }
            单向同步对象基类 对象 = (单向同步对象基类)Activator.GetObject(typeof(单向同步对象基类), @"tcp://" + this._url + ":" + this._端口 + "/" + 名称);
            if (String.IsNullOrEmpty(对象.ID)) throw new Exception("Invalid sync object");
            return 对象;
        }

        private string _url;
        private ushort _端口;
    }

    public abstract class 单向同步对象基类 : 远程对象基类
    {
        protected 单向同步对象基类()
        {
        }

        public abstract void 更新(object 源值);

        private event 同步对象更改事件Handler _被更改;
        /// <summary>
        /// Explicit add and remove accessors over the private _被更改 field, which 触发被更改事件 raises.
        /// </summary>
        public event 同步对象更改事件Handler 被更改
        {
            add
            {
                this._被更改 += value;
            }
            remove
            {
                this._被更改 -= value;
            }
        }

        [Obsolete("Don't use it", false)]
        public void 添加同步链(同步链 同步链)
        {
            // Adds the chain unless one with the same ID is already present. Entries whose ID read
            // throws are remembered, and the finally removes them from the highest index down so
            // earlier indices stay valid, even when the method returns early on a duplicate.
            List<int> 待删除索引 = new List<int>();
            try
            {
                for (int i = 0; i < this._同步链集合.Count; i++)
                {
                    try
                    {
                        if (this._同步链集合[i].ID == 同步链.ID) return;
                    }
                    catch
                    {
                        待删除索引.Add(i);
                    }
                }
                this._同步链集合.Add(同步链);
            }
            finally
            {
                for (int i = 待删除索引.Count - 1; i >= 0; i--)
                {
                    this._同步链集合.RemoveAt(待删除索引[i]);
                }
            }
        }

        /// <summary>
        /// Takes this object out of every chain's member list, then forgets all chains.
        /// </summary>
        public void 停止同步()
        {
            foreach (var 同步链 in this._同步链集合)
            {
                同步链.删除(this);
            }
            this._同步链集合.Clear();
        }

        protected void 触发被更改事件(object 原值, object 新值)
        {
            // Copies the delegate to a local, so a handler removed on another thread between the
            // check and the call cannot lead to a null call.
            var 处理方法 = this._被更改;
            if (处理方法 != null)
                处理方法(this, 原值, 新值);
        }

        /// <summary>
        /// 该对象所属的链
        /// </summary>
        protected List<同步链> _同步链集合 = new List<同步链>();
    }

    public abstract class 同步对象基类 : 单向同步对象基类
    {
        protected 同步对象基类()
        {
        }

        private 同步对象马甲 _同步对象马甲 = null;
        [Obsolete("Don't use it", false)]
        public void 设置同步对象马甲(同步对象马甲 马甲)
        {
            this._同步对象马甲 = 马甲;
        }

        /// <summary>
        /// Skips the chain the value came from, so the value is not sent straight back into it.
        /// </summary>
        [Obsolete("Don't use it", false)]
        public void 通知其他链更改(同步链 源链, object 源值)
        {
            foreach (var 同步链 in this._同步链集合)
            {
                if (同步链.ID != 源链.ID)
                    同步链.通知更改(this, 源值);
            }
        }

        /// <summary>
        /// Starts a change from this object: each of its chains gets the value with this object as
        /// the source. Then the 马甲, if one is set, passes the value to its own chains.
        /// </summary>
        public void 通知更改(object 源值)
        {
            foreach (var item in this._同步链集合)
            {
                item.通知更改(this, 源值);
            }
            if (this._同步对象马甲 != null)
            {
                this._同步对象马甲.更改(源值);
            }
        }
    }

    public class 同步对象马甲 : 同步对象基类
    {
        private 同步对象基类 _实例 = null;

        [Obsolete("Don't use it", false)]
        public void 更改(object 源值)
        {
            foreach (var 同步链 in this._同步链集合)
            {
                同步链.通知更改(this, 源值);
            }
        }

        /// <summary>
        /// Links both ways: updates to the 马甲 reach the instance through 更新, and the instance's
        /// 通知更改 calls 更改 here, which notifies the 马甲's chains with the 马甲 as the source.
        /// </summary>
        public void 设置实例(同步对象基类 实例)
        {
            this._实例 = 实例;
            实例.设置同步对象马甲(this);
        }

        public override void 更新(object 源值)
        {
            this._实例.更新(源值);
        }
    }

    public class 单向同步对象马甲 : 单向同步对象基类
    {
        private 单向同步对象基类 _实例 = null;

        /// <summary>
        /// Only forwards updates to the instance; unlike 同步对象马甲 it does not register itself with
        /// the instance, so changes never flow back.
        /// </summary>
        public void 设置实例(单向同步对象基类 实例)
        {
            this._实例 = 实例;
        }

        public override void 更新(object 源值)
        {
            this._实例.更新(源值);
        }
    }
}
