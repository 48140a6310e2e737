/*
 * Keeps string settings in an in-memory name-to-value table and stores them as a DataTable written
 * to XML with its schema. Load and Save use a file, and LoadFromBytes and SaveToBytes use a byte
 * array. Both loaders merge rows into the table instead of replacing it, and neither marks it
 * changed. The indexer and all table access lock on the dictionary itself. Save writes only after
 * a change, backs up the previous file first, and restores the .bak copy if the write fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Common {
    /// <summary>
    /// 主要功能是读写ini文件
    /// </summary>
    public class ProfileFileCore {
        private Dictionary<string, string> _profileDic = new Dictionary<string, string>();
        /// <summary>
        /// Set only by the indexer when a value is new or different, and by a failed Save; while it
        /// is false, Save does nothing.
        /// </summary>
        private bool _changed = false;
        private string _fileName;
        /// <summary>
        /// When true, Save keeps every earlier version as fileName_ followed by a yyyyMMddHHmmss
        /// timestamp and .bak; when false, a single fileName.bak is overwritten each time.
        /// </summary>
        private bool _saveAllLog = false;

        /// <summary>
        /// 指定一个ini文件
        /// </summary>
        /// <param name="fileName"></param>
        public ProfileFileCore(string fileName) {
            this._fileName = fileName;
        }

        /// <summary>
        /// 当状态发生变化的时候备份当前ini文件
        /// </summary>
        public bool SaveAllLog {
            get { return _saveAllLog; }
            set { _saveAllLog = value; }
        }

        /// <summary>
        /// 设置或获取ini文件的参数
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string this[string name] {
            get {
                lock (_profileDic) {
                    // Returns null both for a missing name and for a name stored with a null
                    // value; ContainsKey tells them apart.
                    if (_profileDic.ContainsKey(name)) {
                        return _profileDic[name];
                    }
                    return null;
                }
            }
            set {
                lock (_profileDic) {
                    if (_profileDic.ContainsKey(name)) {
                        // Assigning the same string again leaves _changed alone, so repeated
                        // writes do not force a save.
                        if (_profileDic[name] != value) {
                            _profileDic[name] = value;
                            this._changed = true;
                        }
                    } else {
                        _profileDic[name] = value;
                        this._changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// 是否包含这个key值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key) {
            lock (_profileDic) {
                return _profileDic.ContainsKey(key);
            }
        }


        /// <summary>
        /// 加载通过SaveToBytes方法保存的byte数组
        /// </summary>
        /// <param name="data"></param>
        public void LoadFromBytes(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (DataTable dt = new DataTable()) {
                    // Expects the two-column layout written by SaveToBytes or Save: column 0 is
                    // the name and column 1 the value, and a row with an existing name overwrites
                    // it.
                    dt.ReadXml(ms);
                    lock (_profileDic) {
                        foreach (DataRow dr in dt.Rows) {
                            _profileDic[dr[0].ToString()] = dr[1].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从指定的ini文件里加载参数
        /// </summary>
        public void Load() {
            // A missing file is not an error; the table stays as it is.
            if (File.Exists(this._fileName)) {
                using (DataTable dt = new DataTable()) {
                    dt.ReadXml(this._fileName);
                    lock (_profileDic) {
                        foreach (DataRow dr in dt.Rows) {
                            _profileDic[dr[0].ToString()] = dr[1].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 返回byte数组，用于保存到内存，网络上传－下载等特殊条件下的保存
        /// </summary>
        /// <returns></returns>
        public byte[] SaveToBytes() {
            using (DataTable dt = new DataTable("Profiles")) {
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("value", typeof(string));
                lock (_profileDic) {
                    foreach (string name in _profileDic.Keys) {
                        dt.Rows.Add(name, _profileDic[name]);
                    }
                }
                using (MemoryStream ms = new MemoryStream()) {
                    dt.WriteXml(ms, XmlWriteMode.WriteSchema);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// 保存参数值到指定文件里
        /// </summary>
        public void Save() {
            if (!this._changed) {
                return;
            }
            // A failed backup is logged and the save goes on.
            if (File.Exists(_fileName)) {
                if (_saveAllLog) {
                    try {
                        File.Copy(this._fileName, this._fileName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak", true);
                    } catch (Exception ex) {
                        Utility.WriteLog("Failed to create backup file, exception=" + ex.ToString());
                    }
                } else {
                    try {
                        File.Copy(this._fileName, this._fileName + ".bak", true);
                    } catch (Exception ex) {
                        Utility.WriteLog("Failed to create backup file, exception=" + ex.ToString());
                    }
                }
            }
            try {
                using (DataTable dt = new DataTable("Profiles")) {
                    dt.Columns.Add("name", typeof(string));
                    dt.Columns.Add("value", typeof(string));
                    lock (_profileDic) {
                        foreach (string name in _profileDic.Keys) {
                            dt.Rows.Add(name, _profileDic[name]);
                        }
                        // Cleared together with the snapshot; a failed write sets it again, so a
                        // failed save is retried on the next call.
                        this._changed = false;
                    }
                    dt.WriteXml(this._fileName, XmlWriteMode.WriteSchema);
                }
            } catch {
                // Marks the table changed again so the next Save retries, then restores
                // fileName.bak if it exists; this method writes that file only when SaveAllLog is
                // false.
                this._changed = true;
                if (File.Exists(this._fileName + ".bak")) {
                    try {
                        File.Copy(this._fileName + ".bak", this._fileName, true);
                    } catch (Exception ex) {
                        Utility.WriteLog("Failed to resume backup file, exception=" + ex.ToString());
                    }
                }
            }
        }
    }
}
