/*
 * Exercises the Common library end to end: language tables saved to XML and reloaded, a settings
 * file with a time-stamped backup, a message store filled from a worker thread, the command,
 * round-robin and delayed-event patterns, conversions with DES and hashing, and sound played
 * through ALSA into a file. Tests that write files each take a fresh GUID-named temp folder from
 * NewFolder, so runs do not meet on disk.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Common;
using Common.Patterns;
using Xunit;

namespace Talmerel.Tests.Common
{
    public class CommonJobTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "common-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void LanguagesSavedAreLoadedAndSwitched()
        {
            string list = Path.Combine(NewFolder(), "Languages.xml");
            using (Language maker = new Language())
            {
                // The test relies on each NewLanguage making the new language the indexer's
                // target: Hello is stored in English and Bonjour in French.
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
                // The handler is attached after loading, so only the switch to French counts and
                // exactly one event is expected.
                language.LanguageChanged += (s, e) => changes++;
                Assert.Equal(new[] { "English", "French" }, language.GetLanguageList());
                Assert.Equal("Hello", language["Hello"]);
                language.CurrentLanguage = "French";
                Assert.Equal(1, changes);
                Assert.Equal("Bonjour", language["Hello"]);
            }
        }

        [Fact]
        public void LanguageGivesTheKeyOfAMissingItem()
        {
            using (Language language = new Language())
            {
                language.NewLanguage("English");
                Assert.Equal("No such item", language["No such item"]);
            }
        }

        [Fact]
        public void RemovingTheCurrentLanguageSwitchesToAnotherOne()
        {
            using (Language language = new Language())
            {
                language.NewLanguage("English");
                language.NewLanguage("French");
                // French, the language added last, is removed; English must then be current, and
                // the next write must land in its table, found by primary key with the text in
                // column 1.
                language.RemoveLanguage("French");
                Assert.Equal("English", language.CurrentLanguage);
                language["Hello"] = "Hello";
                Assert.Equal("Hello", language.CurrentLanguageTable.Rows.Find("Hello")[1]);
            }
        }

        [Fact]
        public void SettingsAreSavedWithATimedBackupAndLoaded()
        {
            string file = Path.Combine(NewFolder(), "settings.xml");
            ProfileFileCore profile = new ProfileFileCore(file);
            profile["Server"] = "127.0.0.1";
            profile.Save();
            profile["Server"] = "localhost";
            profile.SaveAllLog = true;
            // Taken a second early and floored to a whole second at the assert, because the backup
            // name holds the time only to the second: now at 10:00:05.700 gives a lower bound of
            // 10:00:04.000.
            DateTime before = DateTime.Now.AddSeconds(-1);
            profile.Save();

            ProfileFileCore loaded = new ProfileFileCore(file);
            loaded.Load();
            Assert.Equal("localhost", loaded["Server"]);
            // Exactly one backup is expected, from the second save; "settings.xml_" is 13
            // characters, so the 14-digit yyyyMMddHHmmss stamp starts at index 13.
            string backup = Path.GetFileName(Directory.GetFiles(Path.GetDirectoryName(file), "settings.xml_*.bak").Single());
            DateTime stamp = DateTime.ParseExact(backup.Substring(13, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.InRange(stamp, before.AddTicks(-before.Ticks % TimeSpan.TicksPerSecond), DateTime.Now);
        }

        [Fact]
        public void MessageCollectionWaitsForDataFromAnotherThread()
        {
            MessageCollection messages = new MessageCollection();
            // Message 5 is registered before the worker starts, and the worker sleeps 50 ms so
            // WaitFor really blocks; SetData comes before MessageDone so the data is there when
            // the waiter wakes.
            messages.BeginDoMessage(5);
            Thread worker = new Thread(() =>
            {
                Thread.Sleep(50);
                messages.SetData(5, new byte[] { 1, 2 });
                messages.MessageDone(5);
            });
            worker.Start();
            Assert.True(messages.WaitFor(5, 5));
            worker.Join();
            Assert.Equal(new byte[] { 1, 2 }, messages.GetData(5));
            // A second GetData gives null, so the data is handed out once.
            Assert.Null(messages.GetData(5));
        }

        [Fact]
        public void PatternsDelayUndoAndCycle()
        {
            string value = "old";
            // The delegate gets the new value on execute and the old one on undo, so value swings
            // between the two.
            Command<string> command = new Command<string>(p => { value = p; return true; }, "old", "new");
            Assert.True(command.ExecuteCommand());
            Assert.Equal("new", value);
            Assert.True(command.UndoCommand());
            Assert.Equal("old", value);

            CircleQueue<int> queue = new CircleQueue<int>();
            queue.Add(1, 2, 3);
            Assert.Equal(new[] { 1, 2, 3, 1 }, Enumerable.Range(0, 4).Select(i => queue.Next).ToArray());

            string delivered = null;
            int calls = 0;
            // Two raises within the 200 delay must reach the handler once, carrying the last
            // value; the 1200 ms sleep leaves room for that delivery before disposal.
            using (DelayEvent<string> delay = new DelayEvent<string>(200))
            {
                delay.OnEvent += (s, d) => { delivered = d; calls++; };
                delay.Start();
                delay.Raise("first");
                delay.Raise("last");
                Thread.Sleep(1200);
            }
            Assert.Equal("last", delivered);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void UtilityConvertsEncryptsAndHashes()
        {
            Assert.Equal(123456, (int)Utility.Bytes2Obj(Utility.Obj2Bytes(123456), typeof(int)));
            byte[] temperature = Utility.Float2Bytes(-12.34f);
            Assert.Equal(-12.34f, Utility.Bytes2Float(temperature[0], temperature[1]), 3);
            Assert.Equal("Talmerel", Utility.Bytes2String(Utility.String2Bytes("Talmerel")));
            string secret = Utility.DesEncrypt("password", "12345678");
            Assert.NotEqual("password", secret);
            Assert.Equal("password", Utility.DesDecrypt(secret, "12345678"));
            Assert.Equal("password", Utility.DesDecrypt(Utility.DesEncrypt("password")));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Utility.HashData(Encoding.ASCII.GetBytes("abc")));
        }

        [Fact]
        public void SoundIsPlayedThroughAlsaIntoAFile()
        {
            string dir = NewFolder();
            string output = Path.Combine(dir, "played.raw");
            // ALSA_CONFIG_PATH points alsa-lib at the repository's config, and the test then reads
            // the played bytes from the file named in COMMON_SOUND_FILE.
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(StandIns.RepoRoot(), "stubs", "alsa", "asound.conf"));
            Environment.SetEnvironmentVariable("COMMON_SOUND_FILE", output);
            byte[] samples = Enumerable.Range(0, 16000).Select(i => (byte)(i * 7)).ToArray();
            string wav = Path.Combine(dir, "tone.wav");
            using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after itself: 4 bytes of WAVE, 8 of fmt header,
                // 16 of format fields and 8 of data header make 36, plus the samples.
                w.Write(36 + samples.Length);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(new int[] { 16, 0x10001, 8000, 16000, 0x100002 }.SelectMany(BitConverter.GetBytes).ToArray());
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(samples.Length);
                w.Write(samples);
            }

            MySoundPlayer.Play(wav);
            // The file is polled up to 100 times, 100 ms apart, until it exists and is non-empty,
            // then given 300 ms more for further samples.
            for (int i = 0; i < 100 && (!File.Exists(output) || new FileInfo(output).Length == 0); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(300);
            byte[] played = File.ReadAllBytes(output);
            Assert.NotEmpty(played);
            Assert.Equal(samples.Take(played.Length), played);
        }
    }
}
