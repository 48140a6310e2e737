/*
 * Holds and converts the fixed layout of a frame header: a 16-byte MD5 hash at offset 0, up to 8
 * single-byte flag characters at 16, the data length at 24 and the type at 28. One constructor
 * takes the field values and the other parses raw bytes; ToBytes writes the same layout, so a
 * parse of ToBytes output gives back the same values for a flag of at most 8 characters in the
 * range U+0001–U+00FF. A null flag and an empty flag both encode as zeros and both parse back as
 * null. Equality compares all four fields by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Talmerel.NetworkConnections
{
    /*
     * FrameHeader fix size is 32bytes combind by 2 part.
     * 1. MD5 hash value represent as 16bytes , is held by MD5Hash.
     * 2. Application flag (8bytes), data length (4bytes) and type (4bytes) represent as 16bytes.
     */
    internal struct FrameHeader
    {
        #region Consts

        public static readonly int Size = 16;
        public static readonly int HashStartIndex = 0;
        public static readonly int HashSize = 16;
        /// <summary>
        /// The data part begins right after the 16 hash bytes.
        /// </summary>
        public static readonly int DataStartIndex = FrameHeader.HashSize;
        public static readonly int DataSize = 16;

        #endregion

        #region Fields

        private readonly MD5Hash _md5_hash;
        private readonly string _application_flag;
        private readonly UInt32 _data_length;
        private readonly UInt32 _type;

        #endregion

        #region Constructors

        public FrameHeader(string applicationFlag, UInt32 dataLength, UInt32 type, MD5Hash hash)
        {
            _application_flag = applicationFlag;
            _data_length = dataLength;
            _type = type;

            _md5_hash = hash;
        }

        public FrameHeader(byte[] headerData)
        {
            if (headerData == null)
            {
                throw new ArgumentException("headerData can not be null", "headerData");
            }
            if (headerData.Length < DataConst.SIZE_OF_FRAMEHEADER)
            {
                throw new ArgumentException("headerData must be 32 bytes", "headerData");
            }

            // Takes the first 16 bytes of the header as the hash.
            _md5_hash = new MD5Hash(headerData);

            // A zero first flag byte means no flag, which is kept as null rather than an empty
            // string.
            if (headerData[16] == 0)
            {
                _application_flag = null;
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                // Stops at the first zero byte or after 8 bytes, and turns each byte straight into
                // a char. Example: 'A','B',0,… gives "AB".
                for (int i = 16; i < 16 + 8; i++)
                {
                    if (headerData[i] == 0)
                        break;
                    builder.Append((char)headerData[i]);
                }
                _application_flag = builder.ToString();
            }
            // BitConverter uses the machine's byte order, so both ends must share it for the
            // length and type to match.
            _data_length = BitConverter.ToUInt32(headerData, 24);
            _type = BitConverter.ToUInt32(headerData, 28);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The new array starts zeroed, so a short flag leaves zero bytes after it, and parsing
        /// uses the first one as a terminator. Characters beyond the eighth are dropped, and each
        /// char keeps only its low 8 bits.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] headerData = new byte[DataConst.SIZE_OF_FRAMEHEADER];
            _md5_hash.ToBytes().CopyTo(headerData, 0);
            if (_application_flag != null)
            {
                for (int i = 0; i < _application_flag.Length; i++)
                {
                    if (i < 8)
                    {
                        headerData[16 + i] = (byte)_application_flag[i];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            BitConverter.GetBytes(_data_length).CopyTo(headerData, 24);
            BitConverter.GetBytes(_type).CopyTo(headerData, 28);

            return headerData;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            if (_application_flag == null)
            {
                builder.Append("FrameHeader:null,");
            }
            else
            {
                builder.Append("FrameHeader:" + _application_flag + ",");
            }

            builder.AppendFormat("{0},{1},{2}", _data_length, _type, _md5_hash.ToString());

            return builder.ToString();
        }
        #endregion

        #region Properties

        public string ApplicationFlag
        {
            get
            {
                return _application_flag;
            }
        }

        public UInt32 DataLength
        {
            get
            {
                return _data_length;
            }
        }

        public UInt32 Type
        {
            get
            {
                return _type;
            }
        }

        public MD5Hash MD5Hash
        {
            get
            {
                return _md5_hash;
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Flags compare as string values, so a null flag equals only another null flag; the hashes
        /// compare byte by byte through MD5Hash's ==.
        /// </summary>
        public static bool operator ==(FrameHeader frameHeader1, FrameHeader frameHeader2)
        {
            if (frameHeader1._application_flag == frameHeader2._application_flag &&
                frameHeader1._data_length == frameHeader2._data_length &&
                frameHeader1._md5_hash == frameHeader2._md5_hash &&
                frameHeader1._type == frameHeader2._type)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(FrameHeader frameHeader1, FrameHeader frameHeader2)
        {
            return !(frameHeader1 == frameHeader2);
        }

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

            // Unboxes and defers to ==, so Equals and == agree.
            FrameHeader headerObj = (FrameHeader)obj;
            return this == headerObj;
        } 

        #endregion
    }
}
