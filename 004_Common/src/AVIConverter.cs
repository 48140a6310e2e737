/*
 * Writes an array of bitmaps as the frames of an AVI video through the Windows Video for Windows
 * API in avifil32.dll, whose entry points and interop structs are declared in the nested AVI
 * class. Bitmaps2AVI opens the file and creates an uncompressed video stream sized from the first
 * bitmap. It then has the user pick a codec in the modal AVISaveOptions dialog, wraps the stream
 * in a compressed one, sets its format from a BITMAPINFOHEADER plus any palette, and writes each
 * bitmap as one frame. The first bitmap fixes the frame size, pixel format and buffer size for the
 * whole stream. At the end the streams are released, then the file, then the library.
 */
using System;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Common
{
    public class AVIConverter
    {
        /// <summary>
        /// Holds the P/Invoke declarations and their structs; every struct is Sequential with Pack
        /// = 1, so field order and types must match the native layouts byte for byte or the calls
        /// read garbage.
        /// </summary>
        private class AVI
        {
            /// <summary>
            /// Bitmaps2AVI ORs these two into uMode so that AVIFileOpen creates the file and opens
            /// it for writing.
            /// </summary>
            public const int OF_WRITE = 0x1;
            public const int OF_CREATE = 0x1000;

            [DllImport("avifil32.dll")]
            public static extern void AVIFileInit();
            [DllImport("avifil32.dll")]
            public static extern int AVIFileOpen(ref IntPtr ppfile, String szFile, int uMode, int pclsidHandler);
            [DllImport("avifil32.dll")]
            public static extern int AVIFileCreateStream(IntPtr pfile, out IntPtr ppavi, ref AVISTREAMINFO ptr_streaminfo);
            [DllImport("avifil32.dll")]
            public static extern int AVIStreamSetFormat(IntPtr aviStream, int lPos, IntPtr lpFormat, int cbFormat);
            [DllImport("avifil32.dll")]
            public static extern int AVIStreamWrite(IntPtr aviStream, int lStart, int lSamples, IntPtr lpBuffer, int cbBuffer, int dwFlags, int dummy1, int dummy2);
            [DllImport("avifil32.dll")]
            public static extern int AVIStreamRelease(IntPtr aviStream);
            [DllImport("avifil32.dll")]
            public static extern int AVIFileRelease(IntPtr pfile);
            [DllImport("avifil32.dll")]
            public static extern void AVIFileExit();
            [DllImport("avifil32.dll")]
            public static extern int AVIMakeCompressedStream(out IntPtr ppsCompressed, IntPtr aviStream, ref AVICOMPRESSOPTIONS ao, int dummy);
            [DllImport("avifil32.dll")]
            public static extern bool AVISaveOptions(IntPtr hwnd, uint uiFlags, int nStreams, ref IntPtr ppavi, ref IntPtr plpOptions);
            [DllImport("avifil32.dll")]
            public static extern long AVISaveOptionsFree(int nStreams, ref IntPtr plpOptions);
            [DllImport("winmm.dll", EntryPoint = "mmioStringToFOURCCA")]
            public static extern int mmioStringToFOURCC(String sz, int uFlags);

            /// <summary>
            /// Class form of the compression options so it can be copied to and from the block
            /// that AVISaveOptions fills; the field order must stay identical to the
            /// AVICOMPRESSOPTIONS struct below.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class AVICOMPRESSOPTIONS_CLASS
            {
                public UInt32 fccType;
                public UInt32 fccHandler;
                public UInt32 dwKeyFrameEvery;
                public UInt32 dwQuality;
                public UInt32 dwBytesPerSecond;
                public UInt32 dwFlags;
                /// <summary>
                /// The lpFormat/cbFormat and lpParms/cbParms pairs point at buffers filled by the
                /// dialog, and those buffers stay valid until AVISaveOptionsFree runs.
                /// </summary>
                public IntPtr lpFormat;
                public UInt32 cbFormat;
                public IntPtr lpParms;
                public UInt32 cbParms;
                public UInt32 dwInterleaveEvery;

                /// <summary>
                /// Copies the fields one by one into the struct form that AVIMakeCompressedStream
                /// takes by ref; the pointers are copied as plain values, so the struct refers to
                /// the same dialog buffers.
                /// </summary>
                public AVICOMPRESSOPTIONS ToStruct()
                {
                    AVICOMPRESSOPTIONS result = new AVICOMPRESSOPTIONS();
                    result.fccType = fccType;
                    result.fccHandler = fccHandler;
                    result.dwKeyFrameEvery = dwKeyFrameEvery;
                    result.dwQuality = dwQuality;
                    result.dwBytesPerSecond = dwBytesPerSecond;
                    result.dwFlags = dwFlags;
                    result.lpFormat = lpFormat;
                    result.cbFormat = cbFormat;
                    result.lpParms = lpParms;
                    result.cbParms = cbParms;
                    result.dwInterleaveEvery = dwInterleaveEvery;
                    return result;
                }
            }

            /// <summary>
            /// Struct form of the options, passed by ref to AVIMakeCompressedStream.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct AVICOMPRESSOPTIONS
            {
                public UInt32 fccType;
                public UInt32 fccHandler;
                public UInt32 dwKeyFrameEvery;
                public UInt32 dwQuality;
                public UInt32 dwBytesPerSecond;
                public UInt32 dwFlags;
                public IntPtr lpFormat;
                public UInt32 cbFormat;
                public IntPtr lpParms;
                public UInt32 cbParms;
                public UInt32 dwInterleaveEvery;
            }

            /// <summary>
            /// szName is 64 UInt16 characters inline, so the caller must assign an array of exactly
            /// that length before the struct is marshalled.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct AVISTREAMINFO
            {
                public Int32 fccType;
                public Int32 fccHandler;
                public Int32 dwFlags;
                public Int32 dwCaps;
                public Int16 wPriority;
                public Int16 wLanguage;
                public Int32 dwScale;
                public Int32 dwRate;
                public Int32 dwStart;
                public Int32 dwLength;
                public Int32 dwInitialFrames;
                public Int32 dwSuggestedBufferSize;
                public Int32 dwQuality;
                public Int32 dwSampleSize;
                /// <summary>
                /// Bitmaps2AVI sets only right and bottom, so the frame rectangle runs from the
                /// origin to the bitmap's width and height.
                /// </summary>
                public RECT rcFrame;
                public Int32 dwEditCount;
                public Int32 dwFormatChangeCount;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public UInt16[] szName;
            }

            /// <summary>
            /// With Pack = 1 the fields total 4+4+4+2+2+6×4 = 40 bytes, and Marshal.SizeOf gives
            /// that value for biSize.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct BITMAPINFOHEADER
            {
                public Int32 biSize;
                public Int32 biWidth;
                public Int32 biHeight;
                public Int16 biPlanes;
                public Int16 biBitCount;
                public Int32 biCompression;
                public Int32 biSizeImage;
                public Int32 biXPelsPerMeter;
                public Int32 biYPelsPerMeter;
                public Int32 biClrUsed;
                public Int32 biClrImportant;
            }

            /// <summary>
            /// Declared unsigned here, so callers cast sizes to UInt32 when filling it.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct RECT
            {
                public UInt32 left;
                public UInt32 top;
                public UInt32 right;
                public UInt32 bottom;
            }
        }
        /// <summary>
        /// Returns at once for a null or empty array. All bitmaps are expected to share the first
        /// one's size and pixel format, because the stream format is built from bitmaps[0] alone.
        /// Each failing API call throws an Exception that carries its nonzero result code.
        /// </summary>
        public static void Bitmaps2AVI(Bitmap[] bitmaps, String fileName)
        {
            if (Utility.IsNull(bitmaps)) return;
            if (bitmaps.Length == 0) return;
            // Init library
            AVIConverter.AVI.AVIFileInit();
            int hr = 0;
            // Open file for writing
            IntPtr file = IntPtr.Zero;
            if ((hr = AVIConverter.AVI.AVIFileOpen(ref file, fileName, AVIConverter.AVI.OF_CREATE | AVIConverter.AVI.OF_WRITE, 0)) != 0)
            {
                throw new Exception("Error in AVIFileOpen: " + hr);
            }
            // Calculate uncompressed size of bitmaps in bytes
            BitmapData data = bitmaps[0].LockBits(new Rectangle(0, 0, bitmaps[0].Width, bitmaps[0].Height), ImageLockMode.ReadOnly, bitmaps[0].PixelFormat);
            // GDI+ pads each row to a multiple of 4 bytes, so for example a 641-pixel-wide 24bpp
            // row is 1923 bytes padded to 1924; this size becomes the suggested buffer size and
            // biSizeImage.
            int rawsize = data.Stride * data.Height;
            bitmaps[0].UnlockBits(data);
            // Create video stream for uncompressed bitmaps
            AVIConverter.AVI.AVISTREAMINFO avistreaminfo = new AVIConverter.AVI.AVISTREAMINFO();
            // The FOURCC built from "vids" marks the stream as video; fccHandler 0 means the
            // stream itself is uncompressed.
            avistreaminfo.fccType = AVIConverter.AVI.mmioStringToFOURCC("vids", 0);
            avistreaminfo.fccHandler = 0;
            // The frame rate is dwRate / dwScale = 1 / 1, one frame per second, so N bitmaps give
            // an N-second video.
            avistreaminfo.dwScale = 1;
            avistreaminfo.dwRate = 1;
            avistreaminfo.dwSuggestedBufferSize = rawsize;
            // -1 asks for the default quality.
            avistreaminfo.dwQuality = -1;
            avistreaminfo.rcFrame.bottom = (UInt32)bitmaps[0].Height;
            avistreaminfo.rcFrame.right = (UInt32)bitmaps[0].Width;
            // The array must have the 64 elements that SizeConst declares for ByValArray
            // marshalling.
            avistreaminfo.szName = new ushort[64];
            // Stream
            IntPtr uncompStream;
            if ((hr = AVIConverter.AVI.AVIFileCreateStream(file, out uncompStream, ref avistreaminfo)) != 0)
            {
                throw new Exception("Error in AVIFileCreateStream: " + hr);
            }
            // Here we need dialog to select compression settings, so create AVICOMPRESSOPTIONS_CLASS object
            AVIConverter.AVI.AVICOMPRESSOPTIONS_CLASS opts = new AVIConverter.AVI.AVICOMPRESSOPTIONS_CLASS();
            // Only the stream type and cleared pointers are preset; the dialog fills the codec
            // handler and its format and parameter buffers.
            opts.fccType = (uint)AVIConverter.AVI.mmioStringToFOURCC("vids", 0);
            opts.lpParms = IntPtr.Zero;
            opts.lpFormat = IntPtr.Zero;
            opts.dwQuality = 5000;

            // Shows the modal compression dialog. The return value is not checked, so when the
            // user cancels, opts keeps the defaults set above.
            // Mono passes a class by ref as a pointer into the caller's stack frame, not to a copy,
            // so the options travel in an unmanaged block of their own.
            IntPtr optsBlock = Marshal.AllocHGlobal(Marshal.SizeOf(opts));
            Marshal.StructureToPtr(opts, optsBlock, false);
            AVIConverter.AVI.AVISaveOptions(IntPtr.Zero, 0, 1, ref uncompStream, ref optsBlock);
            Marshal.PtrToStructure(optsBlock, opts);

            // Struct copy built from the options read back out of the block.
            AVIConverter.AVI.AVICOMPRESSOPTIONS opts2 = opts.ToStruct();
            // Make compressed stream from uncompressed
            IntPtr compressedStream;
            hr = AVIConverter.AVI.AVIMakeCompressedStream(out compressedStream, uncompStream, ref opts2, 0);
            // Frees the buffers the dialog allocated for lpFormat and lpParms, once the compressed
            // stream has been made with them.
            AVIConverter.AVI.AVISaveOptionsFree(1, ref optsBlock);
            // Runs after AVISaveOptionsFree, because that call reads the buffer pointers from
            // inside this block.
            Marshal.FreeHGlobal(optsBlock);
            // Tested only after both frees, so the option buffers and the block are released even
            // when AVIMakeCompressedStream failed.
            if (hr != 0)
            {
                throw new Exception("Exception in AVIMakeCompressedStream: " + hr);
            }
            // Describe bitmap
            AVIConverter.AVI.BITMAPINFOHEADER bitmapinfoheader = new AVIConverter.AVI.BITMAPINFOHEADER();
            // Comes to 40 bytes, as worked out on the struct.
            bitmapinfoheader.biSize = Marshal.SizeOf(bitmapinfoheader);
            bitmapinfoheader.biWidth = bitmaps[0].Width;
            // A positive height declares a bottom-up DIB, with its last row stored first; the
            // vertical flip in the write loop exists to match this.
            bitmapinfoheader.biHeight = bitmaps[0].Height;
            bitmapinfoheader.biPlanes = 1;
            // Maps the GDI+ pixel format to bits per pixel. biCompression is left at 0
            // (uncompressed RGB), and any format not listed throws.
            switch (bitmaps[0].PixelFormat)
            {
                case PixelFormat.Format16bppGrayScale:
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format16bppArgb1555:
                    bitmapinfoheader.biBitCount = 16;
                    break;
                case PixelFormat.Format1bppIndexed:
                    bitmapinfoheader.biBitCount = 1;
                    break;
                case PixelFormat.Format24bppRgb:
                    bitmapinfoheader.biBitCount = 24;
                    break;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                    bitmapinfoheader.biBitCount = 32;
                    break;
                case PixelFormat.Format4bppIndexed:
                    bitmapinfoheader.biBitCount = 4;
                    break;
                case PixelFormat.Format8bppIndexed:
                    bitmapinfoheader.biBitCount = 8;
                    break;
                case PixelFormat.Format48bppRgb:
                    bitmapinfoheader.biBitCount = 48;
                    break;
                case PixelFormat.Format64bppArgb:
                case PixelFormat.Format64bppPArgb:
                    bitmapinfoheader.biBitCount = 64;
                    break;
                default:
                    throw new Exception("Unknown pixel format: " + bitmaps[0].PixelFormat);
            }
            bitmapinfoheader.biSizeImage = rawsize;
            // Indexed formats carry their colour table after the header, one RGBQUAD (blue, green,
            // red, 0) per palette entry.
            Color[] palette = (bitmaps[0].PixelFormat & PixelFormat.Indexed) != 0 ? bitmaps[0].Palette.Entries : new Color[0];
            bitmapinfoheader.biClrUsed = palette.Length;
            int headerSize = Marshal.SizeOf(bitmapinfoheader);
            IntPtr format = Marshal.AllocHGlobal(headerSize + palette.Length * 4);
            Marshal.StructureToPtr(bitmapinfoheader, format, false);
            for (int i = 0; i < palette.Length; i++)
            {
                // ToArgb & 0xFFFFFF clears the alpha byte; written as a little-endian int, the
                // bytes come out as blue, green, red, 0.
                Marshal.WriteInt32(format, headerSize + i * 4, palette[i].ToArgb() & 0xFFFFFF);
            }
            // Set stream format
            hr = AVIConverter.AVI.AVIStreamSetFormat(compressedStream, 0, format, headerSize + palette.Length * 4);
            Marshal.FreeHGlobal(format);
            if (hr != 0)
            {
                throw new Exception("Exception in AVIStreamSetFormat: " + hr);
            }

            // Frame i is written at stream position i, one frame per call.
            for (int i = 0; i < bitmaps.Length; i++)
            {
                // Rotate180FlipX amounts to a vertical flip: it turns GDI+'s top-down rows into
                // the bottom-up order the header declares, and the second flip after the write
                // puts the caller's bitmap back.
                bitmaps[i].RotateFlip(RotateFlipType.Rotate180FlipX);
                // Write frame
                data = bitmaps[i].LockBits(new Rectangle(0, 0, bitmaps[i].Width, bitmaps[i].Height), ImageLockMode.ReadOnly, bitmaps[i].PixelFormat);
                // Recomputed from each bitmap's own stride and height.
                rawsize = data.Stride * data.Height;
                if ((hr = AVIConverter.AVI.AVIStreamWrite(compressedStream, i, 1, data.Scan0, rawsize, 0, 0, 0)) != 0)
                {
                    throw new Exception("Exception in AVIStreamWrite: " + hr);
                }
                bitmaps[i].UnlockBits(data);
                bitmaps[i].RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            // Release compressed stream
            if ((hr = AVIConverter.AVI.AVIStreamRelease(compressedStream)) != 0)
            {
                throw new Exception("Exception in AVIStreamRelease: " + hr);
            }
            // Release uncompressed stream
            if ((hr = AVIConverter.AVI.AVIStreamRelease(uncompStream)) != 0)
            {
                throw new Exception("Exception in AVIStreamRelease: " + hr);
            }
            // Close file
            if ((hr = AVIConverter.AVI.AVIFileRelease(file)) != 0)
            {
                throw new Exception("Exception in AVIFileRelease: " + hr);
            }
            // Release resources used by library
            AVIConverter.AVI.AVIFileExit();
        }
    }
}
