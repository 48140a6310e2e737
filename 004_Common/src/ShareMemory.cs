using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Text;

namespace Common
{
    /// <summary>
    /// A named block of memory shared by every process of the machine that opens the same name.
    /// The block is a memory-mapped file in a fixed folder (named memory maps are private to one
    /// process under Mono). Each holder keeps a shared flock on the file; the kernel drops it when
    /// the holder closes or dies, so the block exists while some process holds it and is gone when
    /// the last one closes (which deletes the file) or dies. A guard file serializes create, open,
    /// close and lookup.
    /// </summary>
    public class ShareMemory
    {
        #region Fields

        private const int Capacity = 4096;
        private const int O_RDWR = 2, O_CREAT = 0x40;
        private const int LOCK_SH = 1, LOCK_EX = 2, LOCK_NB = 4;
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "Common.ShareMemory");

        private int _fd = -1;
        private string _path;
        private MemoryMappedFile _map;
        private MemoryMappedViewAccessor _view;

        #endregion

        #region Native

        [DllImport("libc", EntryPoint = "open", SetLastError = true)]
        private static extern int NativeOpen(string path, int flags, int mode);

        [DllImport("libc", EntryPoint = "close")]
        private static extern int NativeClose(int fd);

        [DllImport("libc", EntryPoint = "flock", SetLastError = true)]
        private static extern int NativeFlock(int fd, int operation);

        #endregion

        #region Public methods

        /// <summary>
        /// Tells whether some process holds the block of this name.
        /// </summary>
        public static bool IsExists(string name)
        {
            string path = PathOf(name);
            int guard = Guard();
            try
            {
                return File.Exists(path) && Held(path);
            }
            finally
            {
                NativeClose(guard);
            }
        }

        /// <summary>
        /// Creates the block of this name, zeroed when no other process holds it, and holds it.
        /// </summary>
        public bool Create(string name)
        {
            return Attach(name, true);
        }

        /// <summary>
        /// Opens and holds the block of this name; false when no process holds it.
        /// </summary>
        public bool Open(string name)
        {
            return Attach(name, false);
        }

        /// <summary>
        /// Writes data at the start of the block.
        /// </summary>
        public bool Write(byte[] data)
        {
            if (_view == null || data == null || data.Length > Capacity)
                return false;
            _view.WriteArray(0, data, 0, data.Length);
            _view.Flush();
            return true;
        }

        /// <summary>
        /// Reads length bytes of the block from offset.
        /// </summary>
        public bool Read(out byte[] data, int offset, int length)
        {
            data = null;
            if (_view == null || offset < 0 || length < 0 || offset + length > Capacity)
                return false;
            data = new byte[length];
            _view.ReadArray(offset, data, 0, length);
            return true;
        }

        /// <summary>
        /// Lets the block go; the last holder deletes it.
        /// </summary>
        public void Close()
        {
            if (_fd < 0)
                return;
            int guard = Guard();
            try
            {
                _view.Dispose();
                _map.Dispose();
                _view = null;
                _map = null;
                if (NativeFlock(_fd, LOCK_EX | LOCK_NB) == 0)
                    File.Delete(_path);
                NativeClose(_fd);
                _fd = -1;
            }
            finally
            {
                NativeClose(guard);
            }
        }

        #endregion

        #region Private methods

        private bool Attach(string name, bool create)
        {
            Close();
            string path = PathOf(name);
            int guard = Guard();
            try
            {
                if (!create && !(File.Exists(path) && Held(path)))
                    return false;
                int fd = NativeOpen(path, O_RDWR | O_CREAT, Convert.ToInt32("666", 8));
                if (fd < 0)
                    return false;
                if (create && NativeFlock(fd, LOCK_EX | LOCK_NB) == 0)
                {
                    using (FileStream stale = new FileStream(path, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                    {
                    }
                }
                NativeFlock(fd, LOCK_SH);
                _map = MemoryMappedFile.CreateFromFile(path, FileMode.Open, null, Capacity);
                _view = _map.CreateViewAccessor(0, Capacity);
                _fd = fd;
                _path = path;
                return true;
            }
            finally
            {
                NativeClose(guard);
            }
        }

        /// <summary>
        /// True when some holder keeps its lock on the file; a file left by holders that died is deleted.
        /// </summary>
        private static bool Held(string path)
        {
            int fd = NativeOpen(path, O_RDWR, 0);
            if (fd < 0)
                return false;
            bool held = NativeFlock(fd, LOCK_EX | LOCK_NB) != 0;
            if (!held)
                File.Delete(path);
            NativeClose(fd);
            return held;
        }

        /// <summary>
        /// Takes the folder's guard lock; closing the returned descriptor lets it go.
        /// </summary>
        private static int Guard()
        {
            Directory.CreateDirectory(Folder);
            int fd = NativeOpen(Path.Combine(Folder, "guard"), O_RDWR | O_CREAT, Convert.ToInt32("666", 8));
            if (fd < 0)
                throw new IOException("ShareMemory: cannot open the guard file in " + Folder);
            NativeFlock(fd, LOCK_EX);
            return fd;
        }

        /// <summary>
        /// The file of a name; the name is hex-encoded since it may hold '/', '+' and '='.
        /// </summary>
        private static string PathOf(string name)
        {
            return Path.Combine(Folder, BitConverter.ToString(Encoding.UTF8.GetBytes(name)).Replace("-", "") + ".shm");
        }

        #endregion
    }
}
