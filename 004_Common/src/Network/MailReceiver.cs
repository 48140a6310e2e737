/*
 * Talks POP3 directly over a TcpClient: each public method opens its own connection, reads the
 * greeting, sends USER and PASS, and continues only when each reply starts with +OK. After login
 * the methods list unique ids with UIDL, read header-only copies with TOP to pull out subjects, or
 * mark messages with DELE and commit them with QUIT. Any exception, including a read that exceeds
 * the 10-second timeout, makes a method return null or false, and the finally blocks close the
 * reader, stream and client. Only the login test runs on a background worker, and it reports
 * through the static _receiveSucceeded flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.ComponentModel;

namespace Common.Network {

    public class MailReceiver {

        private static string CRLF = "\r\n";
        private static string OK = "+OK";
        private static string ERR = "-ERR";

        /// <summary>
        /// Result of the last login test; bw_DoWork writes it and TestRecieveEmail reads it, both
        /// under _obj.
        /// </summary>
        private static bool _receiveSucceeded = false;
        private static object _obj = new object();

        /// <summary>
        /// 测试能否接收Email，并返回接收成功与否的情况
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool TestRecieveEmail(string pop3Address, int port, string username, string password) {
            try {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                // The argument order must match the indices unpacked in bw_DoWork: address, port,
                // username, password.
                bw.RunWorkerAsync(new object[] { pop3Address, port, username, password });
                // Waits for the worker while pumping UI messages, so a UI thread is not frozen
                // during the connection attempt; the result is read only after the worker has
                // finished.
                while (bw.IsBusy) {
                    System.Threading.Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
                lock (_obj) {
                    return _receiveSucceeded;
                }
            } catch {
                return false;
            }
        }

        private static void bw_DoWork(object sender, DoWorkEventArgs e) {
            // The lock is held for the whole exchange, so concurrent tests run one after another
            // and each sets _receiveSucceeded before releasing it.
            lock (_obj) {
                TcpClient tc = null;
                NetworkStream ns = null;
                StreamReader sr = null;
                try {
                    string pop3Address = (string)((object[])e.Argument)[0];
                    int port = (int)((object[])e.Argument)[1];
                    string username = (string)((object[])e.Argument)[2];
                    string password = (string)((object[])e.Argument)[3];
                    tc = new TcpClient(pop3Address, port);
                    ns = tc.GetStream();
                    // A ReadLine that waits longer than 10000 ms throws, and the catch turns that
                    // into a failed test.
                    ns.ReadTimeout = 10000;
                    sr = new StreamReader(tc.GetStream());
                    // The server greeting is discarded unchecked; only the USER and PASS replies
                    // decide the result.
                    sr.ReadLine();
                    byte[] buffer = Encoding.ASCII.GetBytes("USER " + username + MailReceiver.CRLF);
                    ns.Write(buffer, 0, buffer.Length);
                    if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                        _receiveSucceeded = false;
                        return;
                    }
                    buffer = Encoding.ASCII.GetBytes("PASS " + password + MailReceiver.CRLF);
                    ns.Write(buffer, 0, buffer.Length);
                    if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                        _receiveSucceeded = false;
                        return;
                    }
                    _receiveSucceeded = true;
                } catch {
                    _receiveSucceeded = false;
                } finally {
                    if (Utility.IsNotNull(sr))
                        sr.Close();
                    if (Utility.IsNotNull(ns))
                        ns.Close();
                    if (Utility.IsNotNull(tc))
                        tc.Close();
                }
            }
        }

        /// <summary>
        /// 获取全部邮件的唯一编号
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string[] GetAllMailUID(string pop3Address, int port, string username, string password) {
            TcpClient tc = null;
            NetworkStream ns = null;
            StreamReader sr = null;
            try {
                List<string> rstList = new List<string>();
                tc = new TcpClient(pop3Address, port);
                ns = tc.GetStream();
                ns.ReadTimeout = 10000;
                sr = new StreamReader(tc.GetStream());
                sr.ReadLine();
                byte[] buffer = Encoding.ASCII.GetBytes("USER " + username + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return null;
                }
                buffer = Encoding.ASCII.GetBytes("PASS " + password + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return null;
                }
                // UIDL without an argument asks for the whole listing: a status line, one line per
                // message, then a line holding only a period.
                buffer = Encoding.ASCII.GetBytes("UIDL" + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                string rst = sr.ReadLine();
                if (rst.StartsWith(MailReceiver.ERR)) {
                    return null;
                }
                // Skips +OK status lines and collects every other line up to the terminating
                // period exactly as sent, without splitting it; an -ERR line is added and then
                // ends the loop. If the connection closes first, ReadLine yields null, StartsWith
                // throws and the method returns null.
                while (rst != ".") {
                    if (rst.StartsWith(MailReceiver.OK)) {
                        rst = sr.ReadLine();
                        continue;
                    }
                    rstList.Add(rst);
                    if (rst.StartsWith(MailReceiver.ERR)) {
                        break;
                    }
                    rst = sr.ReadLine();
                }
                return rstList.ToArray();
            } catch {
                return null;
            } finally {
                if (Utility.IsNotNull(sr))
                    sr.Close();
                if (Utility.IsNotNull(ns))
                    ns.Close();
                if (Utility.IsNotNull(tc))
                    tc.Close();
            }
        }

        /// <summary>
        /// 显示要删除的某一封或多封邮件的邮件头里的邮件主题
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string[] GetMailSubject(string pop3Address, int port, string username, string password, int[] ids) {
            // A null array gives null; otherwise the numbers become strings for the string
            // overload.
            if (Utility.IsNull(ids)) {
                return null;
            }
            string[] tidStrArray = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++) {
                tidStrArray[i] = ids[i].ToString();
            }
            return GetMailSubject(pop3Address, port, username, password, tidStrArray);
        }

        /// <summary>
        /// 显示要删除的某一封或多封邮件的邮件头里的邮件主题，和GetAllMailUID配住用
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string[] GetMailSubject(string pop3Address, int port, string username, string password, string[] ids) {
            TcpClient tc = null;
            NetworkStream ns = null;
            StreamReader sr = null;
            try {
                if (Utility.IsNull(ids)) {
                    return null;
                }
                // Holds one entry per id in the same order as ids, so callers can match subjects
                // back by index.
                List<string> retList = new List<string>();
                tc = new TcpClient(pop3Address, port);
                ns = tc.GetStream();
                ns.ReadTimeout = 10000;
                sr = new StreamReader(tc.GetStream());
                sr.ReadLine();
                byte[] buffer = Encoding.ASCII.GetBytes("USER " + username + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return null;
                }
                buffer = Encoding.ASCII.GetBytes("PASS " + password + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return null;
                }
                foreach (string id in ids) {
                    // TOP with zero body lines returns only the header block, ended by a line
                    // holding a period.
                    buffer = Encoding.ASCII.GetBytes("TOP " + id + " 0" + MailReceiver.CRLF);
                    ns.Write(buffer, 0, buffer.Length);
                    string msg = sr.ReadLine();
                    // A rejected id adds null and moves on to the next id without ending the
                    // session.
                    if (msg.StartsWith(MailReceiver.ERR)) {
                        retList.Add(null);
                        continue;
                    }
                    string subject = null;
                    // Reads the whole header block even after a match so the next TOP reply starts
                    // cleanly; only the first line whose lowercase form starts with subject is
                    // kept, and continuation lines of a folded header are not joined.
                    while ((msg = sr.ReadLine()) != ".") {
                        if (subject == null && msg.ToLower().StartsWith("subject")) {
                            subject = msg;
                        }
                    }
                    if (subject == null) {
                        retList.Add(null);
                        continue;
                    }
                    msg = subject;
                    // Keeps the text after the first colon and drops one leading space, so
                    // Subject: Hello becomes Hello; a line with no colon is kept whole, because
                    // IndexOf returns -1 and Substring(0) is used.
                    msg = msg.Substring(msg.IndexOf(":") + 1);
                    if (msg.StartsWith(" ")) {
                        msg = msg.Substring(1);
                    }
                    retList.Add(msg);
                }
                return retList.ToArray();
            } catch {
                return null;
            } finally {
                if (Utility.IsNotNull(sr))
                    sr.Close();
                if (Utility.IsNotNull(ns))
                    ns.Close();
                if (Utility.IsNotNull(tc))
                    tc.Close();
            }
        }

        /// <summary>
        /// 删除一封或多封邮件
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static bool DeleteMail(string pop3Address, int port, string username, string password, int[] ids) {
            // A null array gives false; otherwise the numbers become strings for the string
            // overload.
            if (Utility.IsNull(ids)) {
                return false;
            }
            string[] stringIds = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++) {
                stringIds[i] = ids[i].ToString();
            }
            return DeleteMail(pop3Address, port, username, password, stringIds);
        }

        /// <summary>
        /// 删除一封或多封邮件，和GetAllMailUID配住用
        /// </summary>
        /// <param name="pop3Address"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static bool DeleteMail(string pop3Address, int port, string username, string password, string[] ids) {
            TcpClient tc = null;
            NetworkStream ns = null;
            StreamReader sr = null;
            try {
                if (Utility.IsNull(ids)) {
                    return false;
                }
                // An empty list succeeds without opening a connection.
                if (ids.Length == 0) {
                    return true;
                }
                tc = new TcpClient(pop3Address, port);
                ns = tc.GetStream();
                ns.ReadTimeout = 10000;
                sr = new StreamReader(tc.GetStream());
                sr.ReadLine();
                byte[] buffer = Encoding.ASCII.GetBytes("USER " + username + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return false;
                }
                buffer = Encoding.ASCII.GetBytes("PASS " + password + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                    return false;
                }
                // Stops at the first DELE not answered with +OK and returns false without sending
                // QUIT.
                foreach (string id in ids) {
                    buffer = Encoding.ASCII.GetBytes("DELE " + id + MailReceiver.CRLF);
                    ns.Write(buffer, 0, buffer.Length);
                    if (!sr.ReadLine().StartsWith(MailReceiver.OK)) {
                        return false;
                    }
                }
                // Under POP3, messages marked with DELE are removed only when the session ends
                // with QUIT; the reply to QUIT is not read before the connection is closed.
                buffer = Encoding.ASCII.GetBytes("QUIT" + MailReceiver.CRLF);
                ns.Write(buffer, 0, buffer.Length);
                return true;
            } catch {
                return false;
            } finally {
                if (Utility.IsNotNull(sr))
                    sr.Close();
                if (Utility.IsNotNull(ns))
                    ns.Close();
                if (Utility.IsNotNull(tc))
                    tc.Close();
            }
        }
    }
}
