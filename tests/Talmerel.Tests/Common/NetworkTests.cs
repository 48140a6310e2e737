/*
 * Runs the FTP and mail clients of Common.Network against the local servers that a StandIns
 * instance provides for the length of each test. FtpConnection is configured once through its
 * static Init, and each later FtpConnection call uses that host, port and login. The mail test
 * sends through MailSender and waits for its static Completed event. It then adds messages
 * straight into the mailbox folder and checks listing, subjects, a failed login and deletion
 * through MailReceiver.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common.Network;
using Xunit;

namespace Talmerel.Tests.Common
{
    public class NetworkTests
    {
        [Fact]
        public void FtpListsReadsDownloadsActiveAndPassiveAndUploads()
        {
            using (StandIns servers = new StandIns())
            {
                string local = Path.Combine(servers.Folder, "local.txt");
                File.WriteAllText(local, "ftp text");
                // Every FtpConnection call below depends on this Init.
                FtpConnection.Init("ftp://127.0.0.1", servers.FtpPort, StandIns.User, StandIns.Password);
                Directory.CreateDirectory(Path.Combine(servers.Folder, "ftp", "sub dir"));

                // The upload comes first because every read below needs a.txt.
                FtpConnection.Upload("a.txt", local);

                Assert.Equal("/", FtpConnection.GetRootDirectory());
                Assert.Equal(new[] { "a.txt:False", "sub dir:True" },
                    FtpConnection.ListFolder(null).Select(f => f.Name + ":" + f.IsFolder).OrderBy(s => s).ToArray());
                Assert.True(FtpConnection.IsFileExists("a.txt"));
                // A folder does not count as an existing file.
                Assert.False(FtpConnection.IsFileExists("sub dir"));
                Assert.Equal("ftp text", FtpConnection.ReadFile("a.txt"));
                // A missing file gives null rather than an exception.
                Assert.Null(FtpConnection.ReadFile("missing.txt"));
                // Each mode downloads into its own file, so a passive-mode failure cannot pass on
                // the active-mode copy.
                foreach (bool passive in new[] { false, true })
                {
                    string copy = Path.Combine(servers.Folder, "copy" + passive + ".txt");
                    FtpConnection.Download("a.txt", copy, passive);
                    Assert.Equal("ftp text", File.ReadAllText(copy));
                }
            }
        }

        [Fact]
        public void MailSentOverSmtpIsListedReadAndDeletedOverPop3()
        {
            using (StandIns servers = new StandIns())
            {
                // The sentinel tells "not completed yet" apart from a completion with a null
                // error.
                Exception error = new Exception("not completed");
                System.Net.Mail.SendCompletedEventHandler completed = (s, e) => error = e.Error;
                MailSender.Completed += completed;
                try
                {
                    MailSender.SendEmail(new[] { "to@example.org" }, "from@example.org", "Hello POP3", "body",
                        "127.0.0.1", servers.SmtpPort, StandIns.User, StandIns.Password);
                    // The message loop is pumped between 10 ms sleeps, giving the send about 10
                    // seconds to complete.
                    for (int i = 0; i < 1000 && error != null && error.Message == "not completed"; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
                finally
                {
                    // Completed is static, so the handler must be removed or it would outlive this
                    // test.
                    MailSender.Completed -= completed;
                }
                Assert.Null(error);
                // Two more messages, put straight into the mailbox: one with an empty Subject
                // header, one without a Subject header.
                File.WriteAllText(Path.Combine(servers.MailFolder, "new", "9999999998.M1P1Q1.test"), "From: a@example.org\nSubject:\n\nempty subject\n");
                File.WriteAllText(Path.Combine(servers.MailFolder, "new", "9999999999.M1P1Q1.test"), "From: a@example.org\n\nno subject\n");

                string[] uids = MailReceiver.GetAllMailUID("127.0.0.1", servers.Pop3Port, StandIns.User, StandIns.Password);
                Assert.Equal(3, uids.Length);
                DateTime start = DateTime.Now;
                string[] subjects = MailReceiver.GetMailSubject("127.0.0.1", servers.Pop3Port, StandIns.User, StandIns.Password, new[] { 1, 2, 3 });
                // An empty Subject header gives "", and a missing one gives null.
                Assert.Equal(new[] { "Hello POP3", "", null }, subjects);
                Assert.True((DateTime.Now - start).TotalSeconds < 5);
                // A wrong password gives null instead of a list.
                Assert.Null(MailReceiver.GetAllMailUID("127.0.0.1", servers.Pop3Port, StandIns.User, "wrong"));

                Assert.True(MailReceiver.DeleteMail("127.0.0.1", servers.Pop3Port, StandIns.User, StandIns.Password, new[] { 1 }));
                uids = MailReceiver.GetAllMailUID("127.0.0.1", servers.Pop3Port, StandIns.User, StandIns.Password);
                // After message 1 is deleted, the remaining two are renumbered from 1. Each UID
                // line is the message number and the mailbox file name.
                Assert.Equal(new[] { "1 9999999998.M1P1Q1.test", "2 9999999999.M1P1Q1.test" }, uids);
            }
        }
    }
}
