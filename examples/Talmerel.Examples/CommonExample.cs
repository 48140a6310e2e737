/*
 * Runs the jobs of the Common library as a self-check, one console line per job from Report or
 * Note, and turns the combined result into Run's exit code. Run makes the work folder, then runs
 * the jobs that need no server. The FTP and mail jobs run only when the ports are given, each
 * wrapped in Guarded so that a thrown exception counts as that job's failure. The jobs share only
 * the folder: Languages, Settings, Conversions and Sound write files into it, and Ftp uploads from
 * it and downloads into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Common;
using Common.Network;
using Common.Patterns;

namespace Talmerel.Examples
{
    /// <summary>
    /// Runs the jobs of the Common library on input it makes in a work folder: language tables,
    /// the settings file, FTP, mail, sound, MessageCollection, the patterns and Utility's
    /// conversions, DES and MD5. FTP and mail go to the stand-ins that stubs/start-servers.sh
    /// starts; sound goes to ALSA's default device (stubs/alsa/asound.conf writes it to a file).
    /// </summary>
    public static class CommonExample
    {
        #region Run

        /// <summary>
        /// Arguments: FOLDER HOST FTP_PORT SMTP_PORT POP3_PORT [USER PASSWORD]; without the ports
        /// only the jobs that need no server run.
        /// </summary>
        public static int Run(string[] args)
        {
            // The folder is the only required argument; everything after it is optional.
            if (args.Length < 1)
            {
                Console.WriteLine("usage: Common FOLDER [HOST FTP_PORT SMTP_PORT POP3_PORT [USER PASSWORD]]");
                return 1;
            }
            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(folder);
            // The non-short-circuit & runs and reports every job even after one fails; these jobs
            // are not guarded, so an exception from one of them ends Run.
            bool ok = Languages(folder) & Settings(folder) & Messages() & Patterns() & Conversions(folder) & Sound(folder);
            // notDone gathers suffixes for the closing line; sound counts as unchecked whenever
            // COMMON_SOUND_FILE is unset, matching Sound's early return.
            string notDone = Environment.GetEnvironmentVariable("COMMON_SOUND_FILE") == null ? ", sound not checked" : string.Empty;
            if (args.Length >= 5)
            {
                // With 5 or 6 arguments the user and password fall back to anonymous and guest;
                // only 7 or more take args[5] and args[6].
                string user = args.Length >= 7 ? args[5] : "anonymous";
                string password = args.Length >= 7 ? args[6] : "guest";
                // The ports are parsed inside the lambda, so a bad number is caught by Guarded and
                // reported as that job's failure.
                ok &= Guarded("FTP", () => Ftp(folder, args[1], int.Parse(args[2]), user, password));
                ok &= Guarded("Mail", () => Mail(args[1], int.Parse(args[3]), int.Parse(args[4]), user, password));
            }
            else
            {
                Note("FTP", "skipped", "no server ports given");
                Note("Mail", "skipped", "no server ports given");
                notDone += ", FTP and mail skipped";
            }
            // A failure outranks skips; otherwise, for example, no ports and no sound file give
            // "jobs done, sound not checked, FTP and mail skipped", while the exit code stays 0.
            Console.WriteLine(!ok ? "some jobs failed" : notDone.Length > 0 ? "jobs done" + notDone : "all jobs done");
            return ok ? 0 : 1;
        }

        /// <summary>
        /// Pads the job name to 12 characters and the status to a fixed width so the lines align,
        /// and returns ok so callers can fold it into their result.
        /// </summary>
        private static bool Report(string job, bool ok, string detail)
        {
            Console.WriteLine("{0,-12} {1}  {2}", job, ok ? "ok    " : "FAILED", detail);
            return ok;
        }

        /// <summary>
        /// A job that ran without a check, or did not run: neither ok nor failed.
        /// </summary>
        private static void Note(string job, string status, string detail)
        {
            Console.WriteLine("{0,-12} {1}  {2}", job, status, detail);
        }

        /// <summary>
        /// On success the job has printed its own Report line; on an exception a FAILED line with
        /// the message is printed in its place.
        /// </summary>
        private static bool Guarded(string job, Func<bool> run)
        {
            try
            {
                return run();
            }
            catch (Exception e)
            {
                return Report(job, false, e.Message);
            }
        }

        #endregion

        #region Jobs

        private static bool Languages(string folder)
        {
            string list = Path.Combine(folder, "Languages.xml");
            // Builds an English and French table with English as the default, saves it, then
            // reloads it from the file so the check covers the saved form.
            using (Language maker = new Language())
            {
                maker.NewLanguage("English");
                maker["Hello"] = "Hello";
                maker.NewLanguage("French");
                maker["Hello"] = "Bonjour";
                maker.DefaultLanguage = "English";
                maker.SaveLanguages(list);
            }
            using (Language language = new Language(list))
            {
                int changes = 0;
                // One change of CurrentLanguage is expected to raise LanguageChanged exactly once.
                language.LanguageChanged += (s, e) => changes++;
                string before = language["Hello"];
                language.CurrentLanguage = "French";
                string after = language["Hello"];
                string languages = string.Join(",", language.GetLanguageList());
                // An unknown item name is expected to come back as the name itself.
                return Report("Language", before == "Hello" && after == "Bonjour" && changes == 1 && language["Missing"] == "Missing",
                    "languages " + languages + "; Hello: " + before + " -> " + after + " after " + changes + " LanguageChanged");
            }
        }

        private static bool Settings(string folder)
        {
            string file = Path.Combine(folder, "settings.xml");
            // Starting with no file means the first Save creates it, and the second Save, made
            // with SaveAllLog on, is expected to leave at least one settings.xml_*.bak backup.
            File.Delete(file);
            ProfileFileCore profile = new ProfileFileCore(file);
            profile["Server"] = "127.0.0.1";
            profile.Save();
            profile["Server"] = "localhost";
            profile["Port"] = "8021";
            profile.SaveAllLog = true;
            profile.Save();
            ProfileFileCore loaded = new ProfileFileCore(file);
            loaded.Load();
            string[] backups = Directory.GetFiles(folder, "settings.xml_*.bak");
            return Report("Settings", loaded["Server"] == "localhost" && loaded["Port"] == "8021" && backups.Length > 0,
                "Server=" + loaded["Server"] + " Port=" + loaded["Port"] + "; backups: " + string.Join(", ", backups.Select(Path.GetFileName)));
        }

        private static bool Messages()
        {
            const uint Type = 7;
            MessageCollection messages = new MessageCollection();
            // The type is begun before the worker starts, so the worker's SetData and MessageDone
            // come after it; the worker's 100 ms sleep makes WaitFor wait for real.
            messages.BeginDoMessage(Type);
            Thread worker = new Thread(() =>
            {
                Thread.Sleep(100);
                messages.SetData(Type, Encoding.ASCII.GetBytes("answer"));
                messages.MessageDone(Type);
            });
            worker.IsBackground = true;
            worker.Start();
            bool done = messages.WaitFor(Type, 5);
            // A null from GetData becomes an empty string instead of throwing, so the check fails
            // cleanly.
            string data = Encoding.ASCII.GetString(messages.GetData(Type) ?? new byte[0]);
            return Report("Messages", done && data == "answer", "waited for another thread's data: " + data);
        }

        private static bool Patterns()
        {
            string value = "old";
            // The command is expected to set value to "new" when executed and back to "old" when
            // undone.
            Command<string> command = new Command<string>(p => { value = p; return true; }, "old", "new");
            command.ExecuteCommand();
            string executed = value;
            command.UndoCommand();
            CircleQueue<int> queue = new CircleQueue<int>();
            queue.Add(1, 2, 3);
            // Five reads of Next from three items are expected to wrap around: 1,2,3,1,2.
            string cycle = string.Join(",", Enumerable.Range(0, 5).Select(i => queue.Next));
            string delivered = null;
            int calls = 0;
            using (ManualResetEvent fired = new ManualResetEvent(false))
            using (DelayEvent<string> delay = new DelayEvent<string>(100))
            {
                delay.OnEvent += (s, d) => { delivered = d; calls++; fired.Set(); };
                delay.Start();
                // Three raises within the 100 ms delay are expected to fold into one call that
                // carries the last value.
                delay.Raise("first");
                delay.Raise("second");
                delay.Raise("last");
                fired.WaitOne(3000);
                // The extra 300 ms after the first delivery gives any further call time to arrive,
                // so calls == 1 proves it did not.
                Thread.Sleep(300);
            }
            return Report("Patterns", executed == "new" && value == "old" && cycle == "1,2,3,1,2" && delivered == "last" && calls == 1,
                "Command " + executed + " then undone to " + value + "; CircleQueue " + cycle + "; DelayEvent gave " + delivered + " in " + calls + " call");
        }

        private static bool Conversions(string folder)
        {
            int number = (int)Utility.Bytes2Obj(Utility.Obj2Bytes(123456), typeof(int));
            // Float2Bytes is called twice and its first two elements go to Bytes2Float; the float
            // check allows a difference of 0.001.
            float temperature = Utility.Bytes2Float(Utility.Float2Bytes(-12.34f)[0], Utility.Float2Bytes(-12.34f)[1]);
            string text = Utility.Bytes2String(Utility.String2Bytes("Talmerel"));
            string secret = Utility.DesEncrypt("password", "12345678");
            string plain = Utility.DesDecrypt(secret, "12345678");
            string file = Path.Combine(folder, "hash.txt");
            File.WriteAllText(file, "abc");
            string md5 = Utility.HashFile(file);
            bool ok = number == 123456 && Math.Abs(temperature + 12.34f) < 0.001f && text == "Talmerel" && plain == "password"
                && md5 == "900150983CD24FB0D6963F7D28E17F72" && md5 == Utility.HashData(Encoding.ASCII.GetBytes("abc"))
                && Utility.VersionCompare("1.2.1", "1.2") > 0;
            return Report("Utility", ok, number + ", " + temperature + ", " + text + ", DES " + secret + " -> " + plain + ", MD5(abc) " + md5);
        }

        /// <summary>
        /// Plays a 1 s WAV; with stubs/alsa/asound.conf as ALSA_CONFIG_PATH the samples land in the
        /// file COMMON_SOUND_FILE names. ALSA writes that file a buffer at a time (the last one
        /// when the device closes), so what has arrived is compared with the start of the WAV's.
        /// </summary>
        private static bool Sound(string folder)
        {
            string output = Environment.GetEnvironmentVariable("COMMON_SOUND_FILE");
            byte[] samples = new byte[16000];
            for (int i = 0; i < samples.Length; i += 2)
            {
                // The step of 2 makes sample n (i = 2n) equal 8000·sin(nπ/10), a 20-sample period,
                // so 8000 samples at 8000 Hz give one second of a 400 Hz tone.
                BitConverter.GetBytes((short)(8000 * Math.Sin(i * Math.PI / 20))).CopyTo(samples, i);
            }
            string wav = Path.Combine(folder, "tone.wav");
            File.WriteAllBytes(wav, MakeWav(samples, 8000));
            if (output != null)
            {
                // Deleting the output first stops bytes from an earlier run from being compared.
                File.Delete(output);
            }
            MySoundPlayer.Play(wav);
            if (output == null)
            {
                // The 1.5 s wait outlasts the 1 s tone before the job moves on.
                Thread.Sleep(1500);
                Note("Sound", "not checked", "played " + wav + " (set COMMON_SOUND_FILE and ALSA_CONFIG_PATH to check the bytes)");
                return true;
            }
            byte[] played = new byte[0];
            // Polls every 200 ms for up to 50 rounds (10 s) and stops once a non-empty read has
            // the same length as a fresh read, meaning the file stopped growing between the two.
            for (int i = 0; i < 50 && (played.Length == 0 || played.Length != ReadShared(output).Length); i++)
            {
                Thread.Sleep(200);
                played = File.Exists(output) ? ReadShared(output) : played;
            }
            // Only the prefix that has arrived is compared, since the last buffer may not be
            // written yet.
            return Report("Sound", played.Length > 0 && played.SequenceEqual(samples.Take(played.Length)),
                "played " + samples.Length + " bytes of samples; the device has written " + played.Length + " of them to " + output);
        }

        private static bool Ftp(string folder, string host, int port, string user, string password)
        {
            string local = Path.Combine(folder, "upload.txt");
            File.WriteAllText(local, "FTP example text");
            FtpConnection.Init(host, port, user, password);
            string root = FtpConnection.GetRootDirectory();
            FtpConnection.Upload("example.txt", local);
            // ListFolder(null) lists the root; the check expects the uploaded file among the names
            // and the root reported as "/".
            string names = string.Join(",", FtpConnection.ListFolder(null).Select(f => f.Name));
            bool exists = FtpConnection.IsFileExists("example.txt") && !FtpConnection.IsFileExists("missing.txt");
            string read = FtpConnection.ReadFile("example.txt");
            // The false and true calls are reported as active and passive downloads; both copies
            // must hold the uploaded text.
            FtpConnection.Download("example.txt", Path.Combine(folder, "active.txt"), false);
            FtpConnection.Download("example.txt", Path.Combine(folder, "passive.txt"), true);
            bool downloaded = File.ReadAllText(Path.Combine(folder, "active.txt")) == "FTP example text"
                && File.ReadAllText(Path.Combine(folder, "passive.txt")) == "FTP example text";
            return Report("FTP", root == "/" && names.Split(',').Contains("example.txt") && exists && read == "FTP example text" && downloaded,
                "root " + root + "; list " + names + "; read: " + read + "; downloaded active and passive: " + downloaded);
        }

        private static bool Mail(string host, int smtpPort, int pop3Port, string user, string password)
        {
            int before = (MailReceiver.GetAllMailUID(host, pop3Port, user, password) ?? new string[0]).Length;
            // The ticks make the subject unique to this run, so the subject read back identifies
            // this message.
            string subject = "Example " + DateTime.Now.Ticks;
            AsyncCompletedEventHandlerHolder sent = new AsyncCompletedEventHandlerHolder();
            MailSender.Completed += sent.Handler;
            MailSender.SendEmail(new[] { "to@example.org" }, "from@example.org", subject, "Sent by the Common example.", host, smtpPort, user, password);
            // Waits up to 10 s for Completed and needs it to carry no error; the handler is
            // detached afterwards so later sends don't signal this holder.
            bool sentOk = sent.Done.WaitOne(10000) && sent.Error == null;
            MailSender.Completed -= sent.Handler;
            string[] uids = MailReceiver.GetAllMailUID(host, pop3Port, user, password) ?? new string[0];
            // When the count grew, the first space-separated field of the last UID entry is taken
            // as the new message's number; otherwise "0".
            string number = uids.Length > before ? uids[uids.Length - 1].Split(' ')[0] : "0";
            string[] subjects = MailReceiver.GetMailSubject(host, pop3Port, user, password, new[] { number });
            bool deleted = MailReceiver.DeleteMail(host, pop3Port, user, password, new[] { number });
            int after = (MailReceiver.GetAllMailUID(host, pop3Port, user, password) ?? new string[0]).Length;
            // After the delete the server must hold exactly one message fewer than after the send.
            return Report("Mail", sentOk && subjects != null && subjects[0] == subject && deleted && after == uids.Length - 1,
                "sent " + sentOk + "; " + uids.Length + " on the server; subject of " + number + ": "
                + (subjects == null ? null : subjects[0]) + "; deleted " + deleted + ", " + after + " left");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Bridges MailSender's Completed event to a wait: it keeps the event's error and signals
        /// Done.
        /// </summary>
        private sealed class AsyncCompletedEventHandlerHolder
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public Exception Error;

            public void Handler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
            {
                Error = e.Error;
                Done.Set();
            }
        }

        /// <summary>
        /// Writes a 44-byte mono 16-bit PCM WAV header before the samples; for 16000 bytes the RIFF
        /// size is 16036 and the file 16044 bytes.
        /// </summary>
        private static byte[] MakeWav(byte[] samples, int rate)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after the first 8 bytes: the 36 remaining header
                // bytes plus the data.
                w.Write(36 + samples.Length);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(rate);
                // Byte rate is rate × 2 because each mono 16-bit sample takes 2 bytes, which is
                // also the block align written next.
                w.Write(rate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(samples.Length);
                w.Write(samples);
                w.Flush();
                return ms.ToArray();
            }
        }

        private static byte[] ReadShared(string file)
        {
            // Sharing ReadWrite and Delete lets the file be read while the sound device still
            // holds it open for writing.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (MemoryStream ms = new MemoryStream())
            {
                fs.CopyTo(ms);
                return ms.ToArray();
            }
        }

        #endregion
    }
}
