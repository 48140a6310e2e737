/*
 * A static FTP client built on FtpWebRequest; it holds one server address, port and credential
 * pair in static fields that Init sets and that every later request reuses, so all callers share
 * one server. CreateRequest builds an ftp URL from those fields and a relative path, and the
 * public methods send PWD, LIST, RETR or STOR through it, closing their streams and responses in
 * finally blocks. Init must run before any other member, because CreateRequest reads the fields
 * without checking them. GetRootDirectory, ReadFile, IsContainsFolder, IsFileExists and TestUpload
 * turn failures into null or false, while ListFolder, Download and Upload pass exceptions on to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;

namespace Common.Network
{
    public static class FtpConnection
    {
        /// <summary>
        /// Chunk size in bytes for the copy loops in Download and Upload.
        /// </summary>
        private static readonly int _bufferSize = 2048;
        private static string _uri;
        private static int _port;
        private static string _username;
        private static string _password;
        /// <summary>
        /// Overload used by most methods; it asks for active mode, since passive is false.
        /// </summary>
        private static FtpWebRequest CreateRequest(string uri, bool isFolder)
        {
            return CreateRequest(uri, isFolder, false);
        }

        private static FtpWebRequest CreateRequest(string uri, bool isFolder, bool passive)
        {
            string url = _uri + ":" + _port + "/" + uri;
            while (url.Contains("//"))
            {
                url = url.Replace("//", "/");
            }
            url = "ftp://" + url;
            if (isFolder)
            {
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }
            }
            Uri u = new Uri(url);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(u);
            request.UseBinary = true;
            request.UsePassive = passive;
            // Binary transfers with KeepAlive off, so each request opens and closes its own
            // control connection.
            request.KeepAlive = false;
            request.Credentials = new NetworkCredential(_username, _password);
            return request;
        }

        /// <summary>
        /// Sends PWD on the root path and returns the quoted path from the reply; any failure,
        /// including a reply with no quotes (Split leaves no index 1), returns null.
        /// </summary>
        public static string GetRootDirectory()
        {
            FtpWebResponse response = null;
            StreamReader reader = null;
            try
            {
                FtpWebRequest request = CreateRequest("/", true);
                request.Method = "PWD";
                response = (FtpWebResponse)request.GetResponse();
                // The reply holds the path in quotes: 257 "/" is the current directory.
                return response.StatusDescription.Split('"')[1];
            }
            catch
            {
                return null;
            }
            finally
            {
                if (Utility.IsNotNull(reader))
                {
                    reader.Close();
                }
                if (Utility.IsNotNull(response))
                {
                    response.Close();
                }
            }
        }

        public static void Init(string uri, int port, string userName, string password)
        {
            if (uri.Contains(@":\\"))
            {
                _uri = uri.Substring(uri.IndexOf(@":\\") + 3);
            }
            else if (uri.Contains("://"))
            {
                _uri = uri.Substring(uri.IndexOf("://") + 3);
            }
            else
            {
                _uri = uri;
            }
            _port = port;
            _username = userName;
            _password = password;
        }

        /// <summary>
        /// One entry of a directory listing: the parsed name and whether the LIST line marked it as
        /// a directory.
        /// </summary>
        public struct FileFolderInfo
        {
            public FileFolderInfo(string name, bool isFolder)
            {
                _name = name;
                _isfolder = isFolder;
            }
            private string _name;
            public string Name
            {
                get { return _name; }
            }
            private bool _isfolder;
            public bool IsFolder
            {
                get { return _isfolder; }
            }
        }

        /// <summary>
        /// A null path lists the root. The parser expects Unix-style long listing lines: tokens 0
        /// to 7 are permissions, link count, owner, group, size and three date or time fields, and
        /// the name is every token from index 8 on.
        /// </summary>
        public static FileFolderInfo[] ListFolder(string path)
        {
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                if (Utility.IsNull(path)) path = string .Empty;
                FtpWebRequest request = CreateRequest(path, true);
                if (Utility.IsNull(request))
                {
                    throw new Exception();
                }
                request.Method = "LIST";
                response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                String line = reader.ReadLine();
                List<FileFolderInfo> listInfo = new List<FileFolderInfo>();
                StringBuilder builder = new StringBuilder();
                while (line != null)
                {
                    // Splitting on runs of spaces means a name such as "my  docs" (two spaces)
                    // comes back rejoined with single spaces as "my docs".
                    string[] tmp = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Lines with one token or fewer are skipped; a line with 2 to 8 tokens yields
                    // an entry with an empty name.
                    if (tmp.Length > 1)
                    {
                        // The builder is reused across lines, so it is emptied before each name is
                        // gathered.
                        builder.Remove(0, builder.Length);
                        for (int i = 8; i < tmp.Length; i++)
                        {
                            builder.Append(tmp[i]);
                            builder.Append(" ");
                        }
                        if (builder.Length > 0)
                        {
                            builder.Remove(builder.Length - 1, 1);
                        }
                        // Token 0 is the permission string, and a leading "d" marks a directory.
                        listInfo.Add(new FileFolderInfo(builder.ToString(), tmp[0].StartsWith("d")));
                    }
                    line = reader.ReadLine();
                }
                return listInfo.ToArray();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (Utility.IsNotNull(reader))
                {
                    reader.Close();
                }
                if (Utility.IsNotNull(response))
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// 此路徑是否包含資料夾
        /// </summary>
        public static bool IsContainsFolder(string path)
        {
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                if (Utility.IsNull(path)) path = string.Empty;
                FtpWebRequest request = CreateRequest(path, true);
                request.Method = "LIST";
                response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                String line = reader.ReadLine();
                while (line != null)
                {
                    // Only the first token is examined, so a plain single-space split is enough
                    // here. The method returns true at the first directory line, and false when
                    // there is none or when any error occurs, so an unreachable path also reads as
                    // false.
                    string[] tmp = line.Split(' ');
                    if (tmp.Length > 1)
                    {
                        if (tmp[0].StartsWith("d"))
                        {
                            return true;
                        }
                    }
                    line = reader.ReadLine();
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (Utility.IsNotNull(reader))
                {
                    reader.Close();
                }
                if (Utility.IsNotNull(response))
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Example: "dir/sub/a.txt" lists "dir/sub" and looks for a non-folder entry named exactly
        /// "a.txt"; a name with no "/" lists the root. Any exception, including one rethrown by
        /// ListFolder, yields false.
        /// </summary>
        public static bool IsFileExists(string fileName)
        {
            try
            {
                if (Utility.IsNull(fileName)) return false;
                string path;
                if (fileName.Contains("/"))
                {
                    path = fileName.Substring(0, fileName.LastIndexOf("/"));
                }
                else
                {
                    path = null;
                }
                string name = Path.GetFileName(fileName);
                FileFolderInfo[] info = ListFolder(path);
                if (Utility.IsNotNull(info))
                {
                    foreach (FileFolderInfo temp in info)
                    {
                        if (temp.IsFolder == false && temp.Name == name)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Active-mode shortcut for the three-argument Download.
        /// </summary>
        public static void Download(string ftpFileName, string localFileName)
        {
            Download(ftpFileName, localFileName, false);
        }

        /// <summary>
        /// 檔案下載
        /// </summary>
        /// <param name="ftpFileName">ftp上檔案路徑(相對路徑)</param>
        /// <param name="localFileName">本機檔案路徑(絕對路徑)</param>
        public static void Download(string ftpFileName, string localFileName, bool passive)
        {
            FileStream stream = null;
            FtpWebResponse response = null;
            Stream reader = null;
            try
            {
                if (Utility.IsNull(ftpFileName)) return;
                if (Utility.IsNull(localFileName)) return;
                // FileMode.Create overwrites an existing local file of that name.
                stream = new FileStream(localFileName, FileMode.Create);
                FtpWebRequest request = CreateRequest(ftpFileName, false, passive);
                request.Method = "RETR";
                response = (FtpWebResponse)request.GetResponse();
                reader = response.GetResponseStream();
                int bytesIn;
                byte[] data = new byte[_bufferSize];
                // Copies in 2048-byte chunks until Read returns 0 at the end of the transfer.
                bytesIn = reader.Read(data, 0, _bufferSize);
                while (bytesIn > 0)
                {
                    stream.Write(data, 0, bytesIn);
                    bytesIn = reader.Read(data, 0, _bufferSize);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (Utility.IsNotNull(reader))
                {
                    reader.Close();
                }
                if (Utility.IsNotNull(stream))
                {
                    stream.Close();
                }
                if (Utility.IsNotNull(response))
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Costs two round trips: a LIST through IsFileExists, then a RETR. The body is read as
        /// text with StreamReader's default decoding, and null stands for a null name, a missing
        /// file or any failure.
        /// </summary>
        public static string ReadFile(string ftpFileName)
        {
            FtpWebResponse response = null;
            StreamReader reader = null;
            try
            {
                if (Utility.IsNull(ftpFileName)) return null;
                if (!IsFileExists(ftpFileName)) return null;
                FtpWebRequest request = CreateRequest(ftpFileName, false);
                request.Method = "RETR";
                response = (FtpWebResponse)request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string str = reader.ReadToEnd();
                return str;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (Utility.IsNotNull(reader))
                {
                    reader.Close();
                }
                if (Utility.IsNotNull(response))
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// 檔案上傳
        /// </summary>
        /// <param name="ftpFileName">ftp上檔案路徑(相對路徑)</param>
        /// <param name="localFileName">原始檔案路徑(絕對路徑)</param>
        public static void Upload(string ftpFileName, string localFileName)
        {
            FileStream stream = null;
            Stream writer = null;
            try
            {
                if (Utility.IsNull(ftpFileName)) return;
                if (Utility.IsNull(localFileName)) return;
                // FileMode.Open requires the local file to exist, and its length becomes the STOR
                // content length.
                stream = new FileStream(localFileName, FileMode.Open);
                FtpWebRequest request = CreateRequest(ftpFileName, false);
                request.Method = "STOR";
                request.ContentLength = stream.Length;
                writer = request.GetRequestStream();
                int byteIn;
                byte[] data = new byte[_bufferSize];
                // Streams the file in 2048-byte chunks; closing the writer in finally ends the
                // upload.
                byteIn = stream.Read(data, 0, _bufferSize);
                while (byteIn > 0)
                {
                    writer.Write(data, 0, byteIn);
                    byteIn = stream.Read(data, 0, _bufferSize);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (Utility.IsNotNull(writer))
                {
                    writer.Close();
                }
                if (Utility.IsNotNull(stream))
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Probes write access by storing 256 bytes, with values 0 through 255, under the given
        /// remote name. It returns true if the write completes without throwing, and nothing here
        /// removes the test file afterwards.
        /// </summary>
        public static bool TestUpload(string ftpFileName)
        {
            Stream writer = null;
            try
            {
                if (Utility.IsNull(ftpFileName)) return false;
                FtpWebRequest request = CreateRequest(ftpFileName, false);
                request.Method = "STOR";
                request.ContentLength = 256;
                writer = request.GetRequestStream();
                byte[] test = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    test[i] = (byte)i;
                }
                writer.Write(test, 0, 256);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (Utility.IsNotNull(writer))
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// These getters return the values stored by Init; before Init they hold null or 0.
        /// </summary>
        public static string URI
        {
            get { return _uri; }
        }
        public static int Port
        {
            get { return _port; }
        }
        public static string Username
        {
            get { return _username; }
        }
        public static string Password
        {
            get { return _password; }
        }
    }
}
