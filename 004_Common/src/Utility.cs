/*
 * Static helpers that convert raw byte pairs to and from scaled floats and reshape float series by
 * inserting jittered points and replacing low readings with noise. They also marshal byte arrays
 * to and from structs and provide string encoding, logging, CSV export, modulation classification,
 * DES string encryption, MD5 hex hashing, version comparison and bit and file-name checks. The
 * methods do not call each other except for overload forwarding; the one-argument DES methods
 * share KEY and GetCurrentDate uses the epoch field. Float2Bytes encodes the format that
 * Bytes2Float(byte, byte) decodes, and many methods return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Data;
using System.Data.Common;

namespace Common
{
    public static class Utility
    {
        public static bool IsNotNull(object obj)
        {
            if (obj == null)
                return false;
            else
                return true;
        }

        public static bool IsNull(object obj)
        {
            if (obj == null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// byte[] cam2数据类型转换为浮点数,
        /// 第一个字节低7位为整数，最高一位为符号
        /// 第二个字节为小数
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static float Bytes2Float(byte data1, byte data2)
        {
            float result;
            // The first byte's whole part is read as two's complement, not as a separate sign bit,
            // and the second byte is hundredths added to its magnitude: 0x05,50 gives 5.5 and
            // 0xFE,50 gives -(256-254+0.5) = -2.5. A zero whole part has no sign in two's
            // complement, so 0x80 marks negatives between -1 and 0: 0x80,25 gives -0.25.
            if ((data1 & 0x80) == 0)
            {
                result = data1 + data2 / 100f;
            }
            else if (0x80 == data1)
            {
                result = -(data2 / 100f);
            }
            else
            {
                result = -(0x100 - data1 + data2 / 100f);
            }
            return result;
        }

        /// <summary>
        /// byte[] cam2数据类型转换为浮点数,
        /// 第一个字节低7位为整数，最高一位为符号
        /// 第二个字节为小数
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static float Bytes2Float(sbyte data1, byte data2)
        {
            float result;
            // -128 plays the same negative-zero role as 0x80 in the byte overload: -128,25 gives
            // -0.25.
            if (-128 == data1)
            {
                result = -(data2 / 100f);
            }
            else
            {
                // Other values are rebuilt as text and parsed in the current culture; d2 pads the
                // fraction, so -2 and 5 give "-2" + separator + "05", which is -2.05. If parsing
                // fails, TryParse leaves result at 0.
                string str = data1.ToString() + CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + data2.ToString("d2");
                float.TryParse(str, out result);
            }
            return result;
        }

        /// <summary>
        /// byte[] aten数据类型转换为浮点数,
        /// 2个字节为整数
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static float AnotherBytes2Float(byte data1, byte data2)
        {
            // Big-endian signed 16-bit hundredths: the sbyte cast sign-extends the high byte
            // before the shift, so 0xFF,0x9C gives -256|156 = -100, which is -1.0, and 0x01,0x2C
            // gives 300, which is 3.0.
            return ((sbyte)data1 << 8 | data2) / 100f;
        }

        /// <summary>
        /// byte[] cam2数据类型转换为浮点数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static float[] Bytes2Floats(byte[] data)
        {
            // Null or fewer than two bytes gives null; an odd trailing byte is ignored because the
            // result has Length/2 entries.
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;

            float[] result = new float[data.Length / 2];
            for (int i = 0; i < result.Length; ++i)
            {
                // Same three-case decoding as Bytes2Float(byte, byte), applied to each pair
                // data[2i], data[2i+1].
                if ((data[2 * i] & 0x80) == 0)
                {
                    result[i] = data[2 * i] + data[2 * i + 1] / 100f;
                }
                else if (0x80 == data[2 * i])
                {
                    result[i] = -(data[2 * i + 1] / 100f);
                }
                else
                {
                    result[i] = -(0x100 - data[2 * i] + data[2 * i + 1] / 100f);
                }
            }
            return result;
        }


        public static float[] AnotherBytes2Floats(byte[] data)
        {
            // Uses -40 as the floor, so any decoded value at or below -38 is replaced by a random
            // value from -40 up to -38.
            return AnotherBytes2Floats(data, -40.0f);
        }

        /// <summary>
        /// byte[] aten数据类型转换为浮点数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static float[] AnotherBytes2Floats(byte[] data, float min)
        {
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;

            float[] ret = new float[data.Length / 2];
            Random rand = new Random();
            for (int i = 0; i < ret.Length; i++)
            {
                // Each pair is decoded as in AnotherBytes2Float: big-endian, signed, in
                // hundredths.
                ret[i] = ((sbyte)data[2 * i] << 8 | data[2 * i + 1]) / 100f;
                // Readings at or below min + 2 are replaced with min plus up to 2; with min -40, a
                // raw -3950 decodes to -39.5 and becomes a random value in [-40, -38).
                if (ret[i] <= (min + 2))
                    ret[i] = min + (float)(rand.NextDouble() * 2);
            }
            return ret;
        }

        /// <summary>
        /// Little-endian form of AnotherBytes2Floats without the floor replacement: the second byte
        /// of each pair is the signed high byte, so 0x9C,0xFF gives -1.0.
        /// </summary>
        public static float[] ShortBytes2Floats(byte[] data)
        {
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;

            float[] ret = new float[data.Length / 2];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = ((sbyte)data[2 * i + 1] << 8 | data[2 * i]) / 100f;
            }
            return ret;
        }

        /// <summary>
        /// 在相邻两个数据点之间插入若干个数据点，雪花点
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="count">插入数据点个数</param>
        /// <returns>数据</returns>
        public static float[] InsertPoints(float[] data, int count)
        {
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;
            // Count below 1 returns the same array instance, not a copy.
            if (count < 1)
                return data;

            // The output keeps every original point in order and inserts (count/2)*2 points into
            // each gap, so an odd count inserts one fewer: 3 points with count 2 give 3 + 2*2 = 7
            // values, and count 3 also inserts 2 per gap.
            List<float> list = new List<float>();
            float step;

            Random rand = new Random();
            int stepIndex;
            for (int i = 0; i < data.Length - 1; i++)
            {
                list.Add(data[i]);
                // step divides the gap into count + 1 equal slots; grid position k sits at data[i]
                // + k*step.
                step = (data[i + 1] - data[i]) / (count + 1);
                // For a rising or flat gap, odd positions are pushed up and even ones pulled down
                // by up to one step, so pair j lands between positions 2j+1 and 2j+2: from 0 to 10
                // with count 2, step is 10/3 and both points fall in [3.33, 6.67]. A flat gap
                // inserts exact copies of data[i].
                if (step >= 0)
                {
                    stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
                else
                {
                    // Here step is negative, so subtracting r*step raises the odd point and adding
                    // it lowers the even one; in units of step from data[i], the odd point lands
                    // in (k-1, k] and the even one in [k+1, k+2).
                    stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
            }
            // Each iteration adds only its left point, so the final original point is appended
            // once here.
            list.Add(data[data.Length - 1]);
            return list.ToArray();
        }

        /// <summary>
        /// 在相邻两个数据点之间插入若干个数据点，雪花点
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="count">插入数据点个数</param>
        /// <param name="min">最小值</param>
        /// <param name="noise">噪声</param>
        /// <returns>数据</returns>
        public static float[] InsertPoints(float[] data, int count, float min, float noise)
        {
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;
            Random rand = new Random();
            if (count < 1)
            {
                // With count below 1 the floor replacement runs directly on the caller's array,
                // which is modified in place and returned.
                for (int i = 0; i < data.Length; ++i)
                {
                    // Values at or below min + 2 become noise around min: even indexes get min
                    // plus up to noise and odd indexes get min minus up to noise, so with min -40
                    // and noise 1 the floor alternates within [-40, -39) and (-41, -40].
                    if (data[i] <= (min + 2))
                    {
                        if (i % 2 == 0)
                            data[i] = min + (float)(rand.NextDouble() * noise);
                        else
                            data[i] = min - (float)(rand.NextDouble() * noise);
                    }
                }
                return data;
            }

            List<float> list = new List<float>();
            float step;
            // Interpolation is the same as in the two-argument InsertPoints; only the floor pass
            // after it differs.
            for (int i = 0; i < data.Length - 1; i++)
            {
                list.Add(data[i]);
                step = (data[i + 1] - data[i]) / (count + 1);
                if (step >= 0)
                {
                    int stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
                else
                {
                    int stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
            }
            list.Add(data[data.Length - 1]);

            // The floor pass runs over output positions, so the even/odd alternation follows
            // indexes in the expanded list, and inserted points are treated like original ones.
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] <= (min + 2))
                {
                    if (i % 2 == 0)
                        list[i] = min + (float)(rand.NextDouble() * noise);
                    else
                        list[i] = min - (float)(rand.NextDouble() * noise);
                }
            }

            return list.ToArray();
        }

        public static float[] InsertPoints(float[] data, int count, float min, float noise, float tp)
        {
            if (data == null)
                return null;
            if (data.Length < 2)
                return null;
            Random rand = new Random();
            // As in the four-argument overload, count below 1 edits data in place and returns it.
            if (count < 1)
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    if (data[i] <= (min + 2))
                    {
                        if (i % 2 == 0)
                            data[i] = min + (float)(rand.NextDouble() * noise);
                        else
                            data[i] = min - (float)(rand.NextDouble() * noise);
                    }
                    else
                    {
                        // Only values above the floor get tp added, so tp shifts the signal
                        // without moving the noisy floor.
                        data[i] += tp;
                    }
                }
                return data;
            }

            List<float> list = new List<float>();
            float step;
            // Interpolation uses the unshifted values; tp is applied only in the pass below.
            for (int i = 0; i < data.Length - 1; i++)
            {
                list.Add(data[i]);
                step = (data[i + 1] - data[i]) / (count + 1);
                if (step >= 0)
                {
                    int stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
                else
                {
                    int stepIndex = 1;
                    for (int j = 0; j < count / 2; j++)
                    {
                        list.Add(data[i] + step * stepIndex - (float)(rand.NextDouble() * step));
                        ++stepIndex;
                        list.Add(data[i] + step * stepIndex + (float)(rand.NextDouble() * step));
                        ++stepIndex;
                    }
                }
            }
            list.Add(data[data.Length - 1]);

            // The threshold is tested before tp is added, so tp never changes which points become
            // floor noise.
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] <= (min + 2))
                {
                    if (i % 2 == 0)
                        list[i] = min + (float)(rand.NextDouble() * noise);
                    else
                        list[i] = min - (float)(rand.NextDouble() * noise);
                }
                else
                {
                    list[i] += tp;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 字符串转化为byte数组，编码方式Unicode
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] String2Bytes(string str)
        {
            // Encoding.Unicode is UTF-16 little-endian; GetBytes writes no byte-order mark, so the
            // output is two bytes per BMP character.
            return String2Bytes(str, Encoding.Unicode);
        }

        /// <summary>
        /// 字符串转化为byte数组，编码方式encoding
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] String2Bytes(string str, Encoding encoding)
        {
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// byte数组转化为字符串，编码方式Unicode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Bytes2String(byte[] data)
        {
            // Decodes UTF-16 little-endian, the counterpart of the one-argument String2Bytes.
            return Bytes2String(data, Encoding.Unicode);
        }

        /// <summary>
        /// byte数组转化为字符串，编码方式encoding
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Bytes2String(byte[] data, Encoding encoding)
        {
            return encoding.GetString(data);
        }

        /// <summary>
        /// byte数组转化为结构对象
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static object Bytes2Obj(byte[] bytes, Type type)
        {
            if (bytes == null)
                return null;

            // The buffer is exactly the marshalled size of type: new arrays start zeroed, so
            // shorter input is zero-padded and longer input is truncated; a 3-byte array for an
            // 8-byte struct leaves the last 5 bytes zero.
            byte[] data = new byte[Marshal.SizeOf(type)];
            Array.Copy(bytes, data, Math.Min(bytes.Length, data.Length));
            // PtrToStructure reads from a pointer, so the bytes are staged in unmanaged memory;
            // the finally block frees it on success and on exception.
            IntPtr pBuffer = Marshal.AllocHGlobal(data.Length);
            if (pBuffer == IntPtr.Zero)
                return null;

            try
            {
                Marshal.Copy(data, 0, pBuffer, data.Length);
                // PtrToStructure builds a new object, so the result stays valid after the buffer
                // is freed.
                return Marshal.PtrToStructure(pBuffer, type);
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        public static T BytesTo<T>(byte[] bytes)
        {
            if (bytes == null)
                return default(T);

            // Generic form of Bytes2Obj with the same zero-pad and truncate rules; null input
            // returns default(T).
            Type type = typeof(T);
            byte[] data = new byte[Marshal.SizeOf(type)];
            Array.Copy(bytes, data, Math.Min(bytes.Length, data.Length));
            IntPtr pBuffer = Marshal.AllocHGlobal(data.Length);
            if (pBuffer == IntPtr.Zero)
                return default(T);

            try
            {
                Marshal.Copy(data, 0, pBuffer, data.Length);
                return (T)Marshal.PtrToStructure(pBuffer, type);
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        public static T BytesTo<T>(byte[] bytes, int start)
        {
            if (bytes == null)
                return default(T);

            Type type = typeof(T);
            byte[] data = new byte[Marshal.SizeOf(type)];
            // Copies from start to the end of bytes or up to the struct size, whichever is
            // smaller; a start beyond bytes.Length makes the count negative and Array.Copy throws.
            Array.Copy(bytes, start, data, 0, Math.Min(bytes.Length - start, data.Length));
            IntPtr pBuffer = Marshal.AllocHGlobal(data.Length);
            if (pBuffer == IntPtr.Zero)
                return default(T);

            try
            {
                Marshal.Copy(data, 0, pBuffer, data.Length);
                return (T)Marshal.PtrToStructure(pBuffer, type);
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        public static T BytesTo<T>(byte[] bytes, int start, int len)
        {
            if (bytes == null)
                return default(T);

            Type type = typeof(T);
            byte[] data = new byte[Marshal.SizeOf(type)];
            // len is used as given, so start plus min(len, size) must stay within bytes or
            // Array.Copy throws; a len larger than the struct size is cut to that size.
            Array.Copy(bytes, start, data, 0, Math.Min(len, data.Length));
            IntPtr pBuffer = Marshal.AllocHGlobal(data.Length);
            if (pBuffer == IntPtr.Zero)
                return default(T);

            try
            {
                Marshal.Copy(data, 0, pBuffer, data.Length);
                return (T)Marshal.PtrToStructure(pBuffer, type);
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// 结构对象转化为byte数组
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] Obj2Bytes(object obj)
        {
            // Marshal.SizeOf(obj) sizes both buffers; a null obj makes it throw.
            byte[] data = new byte[Marshal.SizeOf(obj)];
            IntPtr pBuffer = Marshal.AllocHGlobal(data.Length);
            if (pBuffer == IntPtr.Zero)
                return null;

            try
            {
                // fDeleteOld is false because the freshly allocated buffer holds no earlier
                // structure whose references would need releasing.
                Marshal.StructureToPtr(obj, pBuffer, false);
                Marshal.Copy(pBuffer, data, 0, data.Length);
                return data;
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        public static byte[] Float2Bytes(float value)
        {
            // Inverse of Bytes2Float(byte, byte): the whole part goes to the first byte in two's
            // complement and the two fraction digits to the second.
            byte[] data = new byte[2];

            //数字系统显示的数字小数点是“.”
            string str = value.ToString("F2", new CultureInfo("en-us"));
            // F2 rounds to two decimals before splitting, so 0.999 becomes "1.00" and encodes as
            // 1,0; NaN and infinities have no '.' and return null.
            string[] parts = str.Split('.');
            if (parts.Length != 2)
                return null;

            int temp = 0;
            int.TryParse(parts[0], out temp);
            // A zero whole part cannot carry a sign in two's complement, so negatives use the 0x80
            // marker: -0.25 gives 0x80,25, while -2.5 gives "-2.50", temp -2 and 0xFE,50.
            if (0 == temp)
            {
                if (value < 0)
                    data[0] = 0x80;
                else
                    data[0] = 0;
            }
            else if (temp < 0)
            {
                data[0] = (byte)(0x100 + temp);
            }
            else
            {
                data[0] = (byte)temp;
            }
            byte.TryParse(parts[1], out data[1]);
            return data;
        }

        public static void WriteLog(string log)
        {
            // Prefixes the current local time in the current culture's default format and appends
            // to log.txt.
            WriteLog("[" + DateTime.Now.ToString() + "]" + log, "log.txt");
        }

        public static void WriteLog(string log, string fileName)
        {
            StreamWriter sw = null;
            try
            {
                // The file sits in the executable's folder and is opened in append mode, so it is
                // created on first use; any I/O error is dropped by the empty catch.
                sw = new StreamWriter(Application.StartupPath + Path.DirectorySeparatorChar + fileName, true);
                sw.WriteLine(log);
            }
            catch { }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        public static void WriteDataTable2CSV(DataTable table, StringBuilder builder)
        {
            try
            {
                int i;
                // Fields are joined with the current culture's list separator, which differs
                // between cultures, and no separator follows the last column; values are written
                // with ToString as they are, without quoting.
                for (i = 0; i < table.Columns.Count - 1; ++i)
                    builder.Append(table.Columns[i].Caption + CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                // After the loop i is the last column index; a table with no columns makes
                // Columns[0] throw here, and the catch rethrows it.
                builder.AppendLine(table.Columns[i].Caption);

                for (i = 0; i < table.Rows.Count; ++i)
                {
                    int j;
                    for (j = 0; j < table.Columns.Count - 1; ++j)
                        builder.Append(table.Rows[i][j].ToString() + CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    builder.AppendLine(table.Rows[i][j].ToString());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool IsAnalogChannel(string modulation)
        {
            // Matching is case-sensitive: "QAM" and "VOD" match as substrings, every other listed
            // name must match exactly, and any unlisted name counts as analog, so "QAM256" is
            // digital while "qam256" is analog. A null modulation throws.
            return (!modulation.Contains("QAM") && !modulation.Contains("VOD") && modulation != "DOCSIS" && modulation != "QPSK" && modulation != "8-VSB"
                && modulation != "Q64D" && modulation != "Q256D" && modulation != "Q64S" && modulation != "Q256S" && modulation != "ISDB-T");
        }

        public static bool IsDigitalChannel(string modulation)
        {
            return !IsAnalogChannel(modulation);
        }


        /// <summary>
        /// The one-argument DES methods use only its first 8 characters, UTF-8 encoded, as the
        /// 8-byte DES key.
        /// </summary>
        private const string KEY = "KEY_PLACEHOLDER";
        public static string DesEncrypt(string strText)
        {
            if (Utility.IsNull(strText))
                return null;
            byte[] byKey = null;
            // Every DES method here uses this same IV; decryption only succeeds with the key and
            // IV used to encrypt.
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            try
            {
                // A key shorter than 8 characters makes Substring throw, and non-ASCII characters
                // yield more than 8 bytes, which DES rejects; both end in the catch and return
                // null.
                byKey = System.Text.Encoding.UTF8.GetBytes(KEY.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(strText);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);

                        // FlushFinalBlock writes the padded last block; reading the stream before
                        // it would miss that block.
                        cs.FlushFinalBlock();
                        byte[] buffer = ms.ToArray();
                        des.Clear();
                        // The ciphertext is returned as Base64 so it can be stored and passed as a
                        // string.
                        return Convert.ToBase64String(buffer);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        public static string DesEncrypt(string strText, string key)
        {
            if (Utility.IsNull(strText))
                return null;
            if (Utility.IsNull(key))
                return null;
            byte[] byKey = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            try
            {
                // Only the first 8 characters of the caller's key are used, so keys that share
                // them encrypt the same way.
                byKey = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(strText);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);

                        cs.FlushFinalBlock();
                        byte[] buffer = ms.ToArray();
                        des.Clear();
                        return Convert.ToBase64String(buffer);
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        public static string DesDecrypt(string strText)
        {
            if (Utility.IsNull(strText))
                return null;
            byte[] byKey = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            byte[] inputByteArray = new byte[strText.Length];

            try
            {
                byKey = System.Text.Encoding.UTF8.GetBytes(KEY.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text that is not valid Base64, or ciphertext that fails the padding check in
                // FlushFinalBlock, is caught and returns null.
                inputByteArray = Convert.FromBase64String(strText);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        cs.FlushFinalBlock();
                        byte[] buffer = ms.ToArray();
                        des.Clear();
                        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                        // Decrypted bytes are read as UTF-8, matching how DesEncrypt encoded the
                        // plaintext.
                        return encoding.GetString(buffer);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        public static string DesDecrypt(string strText, string key)
        {
            if (Utility.IsNull(strText))
                return null;
            if (Utility.IsNull(key))
                return null;
            byte[] byKey = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            byte[] inputByteArray = new byte[strText.Length];

            try
            {
                // Must be given a key whose first 8 characters match the ones DesEncrypt(string,
                // string) used.
                byKey = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                inputByteArray = Convert.FromBase64String(strText);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        cs.FlushFinalBlock();
                        byte[] buffer = ms.ToArray();
                        des.Clear();
                        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                        return encoding.GetString(buffer);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        private static readonly DateTime DATETIME_1970 = new DateTime(1970, 1, 1, 0, 0, 0);
        public static DateTime GetCurrentDate(int ticks)
        {
            // ticks is counted in seconds, not DateTime ticks: 86400 gives one day after the epoch
            // and negative values go before it. The result has DateTimeKind.Unspecified.
            return DATETIME_1970.AddSeconds(ticks);
        }

        public static int VersionCompare(string ver1, string ver2)
        {
            // Returns -1, 0 or 1; null and empty are equal to each other and lower than any other
            // version.
            if (string.IsNullOrEmpty(ver1))
            {
                if (string.IsNullOrEmpty(ver2))
                    return 0;
                else
                    return -1;
            }
            else if (string.IsNullOrEmpty(ver2))
                return 1;

            // Parts are compared left to right and the first difference decides: "1.10" against
            // "1.9" gives 1 because 10 > 9 numerically.
            string[] v1str = ver1.Split('.'), v2str = ver2.Split('.');
            Array.Resize(ref v1str, Math.Max(v1str.Length, v2str.Length));   //a missing part counts as empty
            Array.Resize(ref v2str, v1str.Length);
            for (int i = 0; i < v1str.Length; ++i)
            {
                if (i < v2str.Length)      //Don't exceed the scope of the array.
                {
                    // An empty or padded part is lower than any non-empty one, so "1.2" against
                    // "1.2.0" gives -1 and "1..3" against "1.0.3" gives -1.
                    if (string.IsNullOrEmpty(v1str[i]))
                    {
                        if (!string.IsNullOrEmpty(v2str[i]))
                            return -1;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(v2str[i]))
                            return 1;

                        // Non-numeric parts count as -1, so they sort below 0 and equal each
                        // other: "1.a" against "1.b" gives 0 and "1.a" against "1.0" gives -1.
                        int v1 = -1, v2 = -1;
                        if (!int.TryParse(v1str[i], out v1))
                            v1 = -1;
                        if (!int.TryParse(v2str[i], out v2))
                            v2 = -1;
                        if (v1 != v2)
                            return (v1 < v2) ? -1 : 1;
                    }
                }
            }

            return 0;
        }

        public static string HashFile(string fileName)
        {
            // Reads the whole file into memory, hashes it with MD5 and returns 32 uppercase hex
            // characters; a missing or unreadable file returns null.
            try
            {
                //创建一个md5对象
                MD5CryptoServiceProvider my_md5 = new MD5CryptoServiceProvider();
                //读取文件流中的数据到byte中
                byte[] file = File.ReadAllBytes(fileName);
                //得到哈希值,也就是我们的md5
                byte[] hash = my_md5.ComputeHash(file);

                StringBuilder strBuilder = new StringBuilder();
                //转化成16进制的字符串
                foreach (Byte val in hash)
                    strBuilder.Append(val.ToString("X2"));
                my_md5.Clear();
                return strBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        public static string HashData(byte[] data)
        {
            // Uses the same hex format as HashFile, so a file and its bytes give the same string;
            // null data throws inside the try and returns null.
            try
            {
                //创建一个md5对象
                MD5CryptoServiceProvider my_md5 = new MD5CryptoServiceProvider();
                //得到哈希值,也就是我们的md5
                byte[] hash = my_md5.ComputeHash(data);

                StringBuilder strBuilder = new StringBuilder();
                //转化成16进制的字符串
                foreach (Byte val in hash)
                    strBuilder.Append(val.ToString("X2"));
                my_md5.Clear();
                return strBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        public static byte BitReverse(byte data)
        {
            // BitArray stores bit 0 as the byte's least significant bit, so swapping i with 7-i
            // for i from 0 to 3 mirrors the byte: 0x01 gives 0x80 and 0xB0 gives 0x0D.
            BitArray bits = new BitArray(new byte[] { data });
            for (int i = 0; i < 4; ++i)
            {
                bool temp = bits[i];
                bits[i] = bits[7 - i];
                bits[7 - i] = temp;
            }
            byte[] result = new byte[1];
            bits.CopyTo(result, 0);
            return result[0];
        }

        public static bool IsValidFileName(string fileName)
        {
            // Checks file names, not paths: '/' is among the invalid characters, so "a/b.txt"
            // returns false, while an empty name returns true and a null name throws.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            if (invalidFileNameChars != null)
            {
                for (int i = 0; i < fileName.Length; ++i)
                {
                    for (int j = 0; j < invalidFileNameChars.Length; ++j)
                    {
                        if (fileName[i] == invalidFileNameChars[j])
                            return false;
                    }
                }
            }
            return true;
        }
    }
}
