/*
 * Coordinates work between threads with two tables keyed by a uint type: one holds a byte buffer
 * per type, the other a done flag per type. A caller marks a type pending with BeginDoMessage.
 * Another thread fills the buffer with SetData or AddData and then calls MessageDone. The caller
 * waits in WaitFor until the flag turns true or the timeout passes, then takes the bytes once with
 * GetData. Buffers and flags have separate locks, so a flag and its data are never updated
 * together atomically.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace Common {
    public class MessageCollection {
        private object _objData = new object();
        private object _objMsg = new object();
        private Dictionary<uint, List<byte>> _data = new Dictionary<uint, List<byte>>();
        /// <summary>
        /// A type missing from this table counts as not done, the same as false.
        /// </summary>
        private Dictionary<uint, bool> _msgDone = new Dictionary<uint, bool>();
        private readonly int WaitTimeout = 10;

        /// <summary>
        /// 确定信息是否完成操作
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsMessageDone(uint type) {
            lock (_objMsg) {
                if (_msgDone.ContainsKey(type)) {
                    return _msgDone[type];
                } else return false;
            }
        }

        /// <summary>
        /// 按照参数开始操作
        /// </summary>
        /// <param name="type"></param>
        public void BeginDoMessage(uint type) {
            lock (_objMsg) {
                // Call this before the work starts; otherwise a true flag left by an earlier
                // MessageDone makes WaitFor return at once.
                _msgDone[type] = false;
            }
        }

        /// <summary>
        /// 操作完成
        /// </summary>
        /// <param name="type"></param>
        public void MessageDone(uint type) {
            lock (_objMsg) {
                _msgDone[type] = true;
            }
        }

        /// <summary>
        /// 设置信息参数数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void SetData(uint type, byte[] data) {
            lock (_objData) {
                // Replaces any earlier buffer with a copy of the array, so later changes to the
                // caller's array do not show here; a rejected (null) array keeps the key but with
                // no buffer.
                if (Utility.IsNotNull(data)) {
                    _data[type] = new List<byte>(data);
                } else {
                    _data[type] = null;
                }
            }
        }

        /// <summary>
        /// 获取信息参数数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public byte[] GetData(uint type) {
            lock (_objData) {
                if (_data.ContainsKey(type)) {
                    if (Utility.IsNotNull(_data[type])) {
                        // The read consumes the buffer: the copy is returned, then the buffer is
                        // cleared and set to null, so a second GetData for the same type returns
                        // null until new data arrives, while the key stays.
                        byte[] rst = _data[type].ToArray();
                        _data[type].Clear();
                        _data[type] = null;
                        return rst;
                    } else {
                        return null;
                    }
                } else {
                    return null;
                }
            }
        }

        /// <summary>
        /// 追加信息参数数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void AddData(uint type, byte[] data) {
            lock (_objData) {
                // AddData(5,{1,2}) then AddData(5,{3}) leaves {1,2,3}; a key whose buffer was
                // consumed starts a new one, and a null array changes nothing on an existing key.
                if (_data.ContainsKey(type)) {
                    if (Utility.IsNotNull(data)) {
                        if (Utility.IsNotNull(_data[type])) {
                            _data[type].AddRange(data);
                        } else {
                            _data[type] = new List<byte>(data);
                        }
                    }
                } else {
                    if (Utility.IsNotNull(data)) {
                        _data[type] = new List<byte>(data);
                    } else {
                        _data[type] = null;
                    }
                }
            }
        }

        /// <summary>
        /// 等待操作完成
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool WaitFor(uint message) {
            // Polls the flag every 10 ms and calls Application.DoEvents between polls so a UI
            // thread keeps handling messages; returns false once WaitTimeout seconds pass without
            // MessageDone, true as soon as the flag is set.
            DateTime start = DateTime.Now;
            while (!IsMessageDone(message)) {
                if ((DateTime.Now - start).TotalSeconds < this.WaitTimeout) {
                    Application.DoEvents();
                    Thread.Sleep(10);
                } else {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 等待操作完成并且超时
        /// </summary>
        /// <param name="message"></param>
        /// <param name="timeoutSecond"></param>
        /// <returns></returns>
        public bool WaitFor(uint message, int timeoutSecond) {
            // A limit of zero or less returns false on the first check unless the flag is already
            // true.
            DateTime start = DateTime.Now;
            while (!IsMessageDone(message)) {
                if ((DateTime.Now - start).TotalSeconds < timeoutSecond) {
                    Application.DoEvents();
                    Thread.Sleep(10);
                } else {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 清除参数
        /// </summary>
        public void Clear() {
            lock (_objData) {
                _data.Clear();
            }
            lock (_objMsg) {
                _msgDone.Clear();
            }
        }
    }
}
