/*
 * Holds a 16-byte MD5 value in a value type with contents-based equality. The constructors copy 16
 * bytes out of an array, starting at index 0 or at a given offset. ToBytes gives them back in the
 * same order, and ToString renders them as 32 uppercase hex characters. ComputeHash hashes a slice
 * of a buffer with MD5CryptoServiceProvider and returns null instead of throwing. FrameHeader
 * keeps one of these in its first 16 bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Talmerel.NetworkConnections
{
    /*
     * MD5Hash code using an general class MD5CryptoServiceProvider to encode an byte array.
     * The returned byte array is will be convert to hex string as the hash code.
     * 
     */
    internal struct MD5Hash
    {
        #region Fields
        /// <summary>
        /// b1 through b16 hold the bytes in order. Because they are separate fields rather than an
        /// array, copies of the struct share no storage and == can compare contents directly.
        /// </summary>
        private readonly Byte b1;
        private readonly Byte b2;
        private readonly Byte b3;
        private readonly Byte b4;
        private readonly Byte b5;
        private readonly Byte b6;
        private readonly Byte b7;
        private readonly Byte b8;
        private readonly Byte b9;
        private readonly Byte b10;
        private readonly Byte b11;
        private readonly Byte b12;
        private readonly Byte b13;
        private readonly Byte b14;
        private readonly Byte b15;
        private readonly Byte b16;
        #endregion

        #region Constructors
        /// <summary>
        /// Needs at least 16 bytes from startIndex onward. Example: with a 32-byte array,
        /// startIndex 16 passes (32 − 16 = 16), but 17 throws ArgumentException.
        /// </summary>
        public MD5Hash(Byte[] bytes, int startIndex)
        {
            if (bytes == null)
            {
                throw new ArgumentException("bytes can not be null", "bytes");
            }
            if (bytes.Length < 16)
            {
                throw new ArgumentException("length of bytes can not less than 16", "bytes");
            }
            if (bytes.Length - startIndex < 16)
            {
                throw new ArgumentException("startIndex cause overflow in bytes.", "startIndex");
            }

            this.b1 = bytes[startIndex];
            this.b2 = bytes[startIndex + 1];
            this.b3 = bytes[startIndex + 2];
            this.b4 = bytes[startIndex + 3];
            this.b5 = bytes[startIndex + 4];
            this.b6 = bytes[startIndex + 5];
            this.b7 = bytes[startIndex + 6];
            this.b8 = bytes[startIndex + 7];
            this.b9 = bytes[startIndex + 8];
            this.b10 = bytes[startIndex + 9];
            this.b11 = bytes[startIndex + 10];
            this.b12 = bytes[startIndex + 11];
            this.b13 = bytes[startIndex + 12];
            this.b14 = bytes[startIndex + 13];
            this.b15 = bytes[startIndex + 14];
            this.b16 = bytes[startIndex + 15];
        }
        /// <summary>
        /// Copies only the first 16 bytes and ignores the rest, so a whole 32-byte frame header can
        /// be passed in.
        /// </summary>
        public MD5Hash(Byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentException("bytes can not be null", "bytes");
            }
            if (bytes.Length < 16)
            {
                throw new ArgumentException("length of bytes can not less than 16", "bytes");
            }

            this.b1 = bytes[0];
            this.b2 = bytes[1];
            this.b3 = bytes[2];
            this.b4 = bytes[3];
            this.b5 = bytes[4];
            this.b6 = bytes[5];
            this.b7 = bytes[6];
            this.b8 = bytes[7];
            this.b9 = bytes[8];
            this.b10 = bytes[9];
            this.b11 = bytes[10];
            this.b12 = bytes[11];
            this.b13 = bytes[12];
            this.b14 = bytes[13];
            this.b15 = bytes[14];
            this.b16 = bytes[15];
        }  
        #endregion

        #region Safe Methods

        /// <summary>
        /// Returns the 16-byte MD5 digest of buffer[offset..offset+count). Any exception, such as a
        /// null buffer or an out-of-range slice, yields null, so callers must test for null rather
        /// than catch. A new provider is created for each call and disposed by the using block.
        /// </summary>
        public static Byte[] ComputeHash(Byte[] buffer, int offset, int count)
        {
            Byte[] result = null;
            try
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    result = md5.ComputeHash(buffer, offset, count);
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Builds a new array on each call, so changing the result leaves the struct unchanged.
        /// </summary>
        public byte[] ToBytes()
        {
            Byte[] bytes = new Byte[16] { this.b1, this.b2, this.b3, this.b4, this.b5, this.b6, this.b7, this.b8, this.b9, this.b10, this.b11, this.b12, this.b13, this.b14, this.b15, this.b16 };
            return bytes;
        }

        /// <summary>
        /// "X2" writes two zero-padded uppercase hex digits per byte. Example: 0x0A becomes "0A",
        /// and 16 bytes give 32 characters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Byte[] bytes = this.ToBytes();

            foreach (Byte b in bytes)
            {
                builder.Append(b.ToString("X2"));
            }

            return builder.ToString();
        }
        #endregion

        #region Operators
        /// <summary>
        /// Equal only when all 16 bytes match in position; default(MD5Hash) is 16 zero bytes.
        /// </summary>
        public static bool operator ==(MD5Hash hash1, MD5Hash hash2)
        {
            if (hash1.b1 == hash2.b1 &&
                hash1.b2 == hash2.b2 &&
                hash1.b3 == hash2.b3 &&
                hash1.b4 == hash2.b4 &&
                hash1.b5 == hash2.b5 &&
                hash1.b6 == hash2.b6 &&
                hash1.b7 == hash2.b7 &&
                hash1.b8 == hash2.b8 &&
                hash1.b9 == hash2.b9 &&
                hash1.b10 == hash2.b10 &&
                hash1.b11 == hash2.b11 &&
                hash1.b12 == hash2.b12 &&
                hash1.b13 == hash2.b13 &&
                hash1.b14 == hash2.b14 &&
                hash1.b15 == hash2.b15 &&
                hash1.b16 == hash2.b16)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(MD5Hash hash1, MD5Hash hash2)
        {
            return !(hash1 == hash2);
        }

        /// <summary>
        /// Returns false for null or for any object that is not an MD5Hash; otherwise it unboxes
        /// and uses ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            MD5Hash hashObj = (MD5Hash)obj;
            return this == hashObj;
        }
        #endregion
    }
}
