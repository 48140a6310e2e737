/*
 * Sends mail through System.Net.Mail.SmtpClient in two ways. SendEmail builds a plain-text,
 * high-priority MailMessage and sends it with SendAsync, and the client's completion is forwarded
 * to subscribers of the static Completed event. TestSendEmail sends a fixed test message
 * synchronously on a background worker, pumping UI messages while it waits. It retries once on
 * failure and returns the outcome through the static _sendSucceeded flag guarded by _obj. Both
 * paths first try to replace the client's local host name with an address resolved for it.
 */
using System;
using System.Net.Mail;
using System.ComponentModel;
using System.Net;

namespace Common.Network {
    public class MailSender {
        /// <summary>
        /// Outcome of the last test send; bw_DoWork sets it and TestSendEmail reads it under _obj.
        /// </summary>
        private static bool _sendSucceeded = false;
        private static object _obj = new object();

        /// <summary>
        /// 异步发送Email的调用类的事件
        /// </summary>
        static public event SendCompletedEventHandler Completed {
            // Stores handlers in the private static _completed, which serves both SendEmail
            // completions and the notification raised at the end of TestSendEmail.
            add {
                _completed += value;
            }
            remove {
                _completed -= value;
            }
        }

        /// <summary>
        /// 不采用ssl发送Email
        /// </summary>
        /// <param name="to">收件人地址数组</param>
        /// <param name="from">发件人地址</param>
        /// <param name="subject">主题</param>
        /// <param name="body">内容</param>
        /// <param name="smtpAddress">发件人服务器</param>
        /// <param name="port">端口</param>
        /// <param name="username">发件人用户名</param>
        /// <param name="password">发件人密码</param>
        static public void SendEmail(string[] to, string from, string subject, string body, string smtpAddress, int port, string username, string password) {
            // Overloads without cc, bcc or ssl pass null and false and end in the full overload
            // below.
            SendEmail(to, null, null, from, subject, body, smtpAddress, port, username, password, false);
        }

        /// <summary>
        /// 采用ssl发送Email
        /// </summary>
        /// <param name="to">收件人地址数组</param>
        /// <param name="from">发件人地址</param>
        /// <param name="subject">主题</param>
        /// <param name="body">内容</param>
        /// <param name="smtpAddress">发件人服务器</param>
        /// <param name="port">端口</param>
        /// <param name="username">发件人用户名</param>
        /// <param name="password">发件人密码</param>
        /// <param name="ssl">true采用ssl发送，false不采用ssl发送</param>
        static public void SendEmail(string[] to, string from, string subject, string body, string smtpAddress, int port, string username, string password, bool ssl) {
            SendEmail(to, null, null, from, subject, body, smtpAddress, port, username, password, ssl);
        }

        /// <summary>
        /// 不采用ssl发送Email
        /// </summary>
        /// <param name="to">收件人地址数组</param>
        /// <param name="cc">抄送密地址数组</param>
        /// <param name="bcc">密送地址数组</param>
        /// <param name="from">发件人地址</param>
        /// <param name="subject">主题</param>
        /// <param name="body">内容</param>
        /// <param name="smtpAddress">发件人服务器</param>
        /// <param name="port">端口</param>
        /// <param name="username">发件人用户名</param>
        /// <param name="password">发件人密码</param>
        static public void SendEmail(string[] to, string[] cc, string[] bcc, string from, string subject, string body, string smtpAddress, int port, string username, string password) {
            SendEmail(to, cc, bcc, from, subject, body, smtpAddress, port, username, password, false);
        }

        /// <summary>
        /// 采用ssl发送Email
        /// </summary>
        /// <param name="to">收件人地址数组</param>
        /// <param name="cc">抄送密地址数组</param>
        /// <param name="bcc">密送地址数组</param>
        /// <param name="from">发件人地址</param>
        /// <param name="subject">主题</param>
        /// <param name="body">内容</param>
        /// <param name="smtpAddress">发件人服务器</param>
        /// <param name="port">端口</param>
        /// <param name="username">发件人用户名</param>
        /// <param name="password">发件人密码</param>
        /// <param name="ssl">true采用ssl发送，false不采用ssl发送</param>
        static public void SendEmail(string[] to, string[] cc, string[] bcc, string from, string subject, string body, string smtpAddress, int port, string username, string password, bool ssl, params Attachment[] attchments) {
            // Null recipient arrays are skipped, but each address that is present goes through
            // MailAddressCollection.Add, which throws on a malformed address before anything is
            // sent.
            MailMessage message = new MailMessage();
            if (Utility.IsNotNull(to)) {
                foreach (string t in to) {
                    message.To.Add(t);
                }
            }
            if (Utility.IsNotNull(cc)) {
                foreach (string s in cc) {
                    message.CC.Add(s);
                }
            }
            if (Utility.IsNotNull(bcc)) {
                foreach (string s in bcc) {
                    message.Bcc.Add(s);
                }
            }
            message.From = new MailAddress(from);
            message.Subject = subject;
            message.Body = body;
            message.IsBodyHtml = false;
            message.Priority = MailPriority.High;
            // When an overload calls this without attachments the params array is empty, not null;
            // the null check covers an explicit null.
            if (attchments != null) {
                foreach (Attachment attchment in attchments) {
                    message.Attachments.Add(attchment);
                }
            }
            SmtpClient client = new SmtpClient(smtpAddress, port);
            // A new client is created per call and this handler is attached to each one, so every
            // send raises one completion.
            client.SendCompleted += client_SendCompleted;
            client.Credentials = new System.Net.NetworkCredential(username, password);
            client.EnableSsl = ssl;
            try {
                // Reads the client's private localHostName field by reflection and sets it to the
                // first IP address resolved for that name; if the field is missing, resolution
                // fails or the list is empty, the exception is swallowed and the client keeps its
                // own value.
                Type type = typeof(SmtpClient);
                System.Reflection.FieldInfo finfo = type.GetField("localHostName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
                string valueHostName = finfo.GetValue(client).ToString();
                valueHostName = Dns.GetHostAddresses(valueHostName)[0].ToString();
                finfo.SetValue(client, valueHostName);
            } catch {
            }
            // The message itself is passed as the user state, so Completed handlers can reach it
            // through e.UserState.
            client.SendAsync(message, message);
        }

        static private event SendCompletedEventHandler _completed;
        /// <summary>
        /// Copies the delegate before the null check so that a handler removed on another thread
        /// between the check and the call does not lead to a call on null.
        /// </summary>
        static private void client_SendCompleted(object sender, AsyncCompletedEventArgs e) {
            SendCompletedEventHandler handler = _completed;
            if (handler != null) {
                handler(sender, e);
            }
        }

        /// <summary>
        /// 不采用ssl发送Email
        /// </summary>
        /// <param name="to"></param>
        /// <param name="from"></param>
        /// <param name="smtpAddress"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        static public bool TestSendEmail(string to, string from, string smtpAddress, int port, string username, string password) {
            return TestSendEmail(to, from, smtpAddress, port, username, password, false);
        }

        /// <summary>
        /// 采用ssl发送Email
        /// </summary>
        /// <param name="to"></param>
        /// <param name="from"></param>
        /// <param name="smtpAddress"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ssl"></param>
        /// <returns></returns>
        static public bool TestSendEmail(string to, string from, string smtpAddress, int port, string username, string password, bool ssl) {
            try {
                MailMessage mail = new MailMessage();

                // Accepts a semicolon-separated list: empty pieces are skipped and any address
                // that fails to parse is dropped silently, so the test runs with only the valid
                // addresses.
                string[] toList = to.Split(new char[] { ';' });
                foreach (string toAddress in toList) {
                    if (toAddress.Length > 0) {
                        try {
                            mail.To.Add(toAddress);
                        } catch { }
                    }
                }
                mail.From = new MailAddress(from);
                mail.Subject = "test";
                mail.Body = "test mail";
                mail.IsBodyHtml = false;

                SmtpClient client = new SmtpClient(smtpAddress, port);
                client.Credentials = new NetworkCredential(username, password);
                client.DeliveryMethod = SmtpDeliveryMethod.Network; //You must not set this to "SpecifiedPickupDirectory"
                client.EnableSsl = ssl;

                try {
                    Type type = typeof(SmtpClient);
                    System.Reflection.FieldInfo finfo = type.GetField("localHostName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
                    string valueHostName = finfo.GetValue(client).ToString();
                    valueHostName = Dns.GetHostAddresses(valueHostName)[0].ToString();
                    finfo.SetValue(client, valueHostName);
                } catch {
                }

                // The send runs on a worker while this thread sleeps and pumps UI messages, which
                // keeps a UI caller responsive even though Send itself blocks.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerAsync(new object[] { client, mail });
                while (bw.IsBusy) {
                    System.Threading.Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
                if (mail != null) {
                    mail.Dispose();
                }
                // Subscribers are notified with no error and no cancellation whatever the result;
                // the return value is what carries success or failure.
                SendCompletedEventHandler handler = _completed;
                if (handler != null) {
                    handler(client, new AsyncCompletedEventArgs(null, false, null));
                }
                lock (_obj) {
                    return _sendSucceeded;
                }
            } catch (Exception ex) {
                Utility.WriteLog("Exception in MailSender.TestSendEmail: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Holding _obj across both attempts keeps concurrent tests from overwriting each other's
        /// result.
        /// </summary>
        private static void bw_DoWork(object sender, DoWorkEventArgs e) {
            lock (_obj) {
                object[] args = e.Argument as object[];
                //客户端第一次发送可能会出错，再发一次
                try {
                    SmtpClient client = args[0] as SmtpClient;
                    MailMessage mail = args[1] as MailMessage;
                    client.Send(mail);
                    _sendSucceeded = true;
                } catch (Exception ex1) {
                    try {
                        SmtpClient client = args[0] as SmtpClient;
                        MailMessage mail = args[1] as MailMessage;
                        // Before the retry, when the sender is also a recipient and the SMTP host
                        // name does not contain the sender's domain, the sender is replaced with a
                        // fixed placeholder address; both exceptions are logged if the retry also
                        // fails.
                        if (mail.To.Contains(mail.From)) {
                            if (!client.Host.Contains(mail.From.Host))
                                mail.From = new MailAddress("test@test.com");
                        }
                        client.Send(mail);
                        _sendSucceeded = true;
                    } catch (Exception ex2) {
                        Utility.WriteLog("Exception in MailSender.DoWork: " + ex1.ToString() + "; " + ex2.ToString());
                        _sendSucceeded = false;
                    }
                }
            }
        }
    }
}
