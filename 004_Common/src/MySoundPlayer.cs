/*
 * Plays a sound file path or stream on one shared background worker, so Play returns at once while
 * the shared SoundPlayer plays synchronously on the worker thread. A request that arrives while a
 * sound is still playing is dropped, not queued.
 */
using System;
using System.Media;
using System.IO;
using System.ComponentModel;

namespace Common {
    public static class MySoundPlayer {
        private static SoundPlayer _player;
        private static BackgroundWorker _bw;
        static MySoundPlayer() {
            _player = new SoundPlayer();
            _bw = new BackgroundWorker();
            _bw.DoWork += new DoWorkEventHandler(_bw_DoWork);
        }

        /// <summary>
        /// Playback errors are logged, not rethrown; an argument that is neither a string nor a
        /// Stream is ignored.
        /// </summary>
        private static void _bw_DoWork(object sender, DoWorkEventArgs e) {
            if (e.Argument is string) {
                _player.SoundLocation = (string)e.Argument;
                try {
                    _player.PlaySync();
                } catch (Exception ex) {
                    Utility.WriteLog("Exception in MySoundPlayer: " + ex.ToString());
                }
            } else if (e.Argument is Stream) {
                _player.Stream = (Stream)e.Argument;
                try {
                    _player.PlaySync();
                } catch (Exception ex) {
                    Utility.WriteLog("Exception in MySoundPlayer: " + ex.ToString());
                }
            }
        }

        public static void Play(string fileName) {
            if (_bw.IsBusy)
                return;
            _bw.RunWorkerAsync(fileName);
        }

        public static void Play(Stream stream) {
            if (_bw.IsBusy)
                return;
            _bw.RunWorkerAsync(stream);
        }
    }
}
