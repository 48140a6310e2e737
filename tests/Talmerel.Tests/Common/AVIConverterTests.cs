/*
 * Tests Common.AVIConverter.Bitmaps2AVI by writing bitmaps to a temporary AVI file, reading the
 * bytes back and walking them as RIFF chunks with Chunks. The header, stream and format fields,
 * frame data and index entries are checked at their offsets in the AVI main header, stream header
 * and BITMAPINFOHEADER. Expected frame bytes come from BottomUp and are compared with the file's
 * frames after Unpadded strips the row padding. Each test deletes its temporary file in a finally
 * block, and the last test covers empty input and a path that cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Talmerel.Tests.Common
{
    public class AVIConverterTests
    {
        /// <summary>Every chunk of a RIFF file, lists included, as (id, data offset, size).</summary>
        private static List<Tuple<string, int, int>> Chunks(byte[] file, int start, int end)
        {
            // Lists appear as one entry under their form type, followed by their children, so a
            // lookup such as "movi" finds the list itself.
            List<Tuple<string, int, int>> chunks = new List<Tuple<string, int, int>>();
            // The loop stops once fewer than 8 bytes are left, because a chunk header (id and
            // size) could not be read from them.
            for (int at = start; at + 8 <= end; )
            {
                string id = Encoding.ASCII.GetString(file, at, 4);
                int size = BitConverter.ToInt32(file, at + 4);
                bool list = id == "RIFF" || id == "LIST";
                // For a list, the data offset points at the 4-byte form type, and the size counts
                // that form type plus the children.
                chunks.Add(Tuple.Create(list ? Encoding.ASCII.GetString(file, at + 8, 4) : id, at + 8, size));
                // Children start after the form type at at + 12 and end where the list's data ends
                // at at + 8 + size.
                if (list) chunks.AddRange(Chunks(file, at + 12, at + 8 + size));
                // Odd-sized chunks are followed by one pad byte: a 5-byte chunk at 100 puts the
                // next header at 100 + 8 + 5 + 1 = 114.
                at += 8 + size + (size & 1);
            }
            return chunks;
        }

        /// <summary>The pixel bytes of a 24bpp bitmap's rows bottom-up, as a DIB holds them.</summary>
        private static byte[] BottomUp(Bitmap bitmap)
        {
            // The bitmap is locked in its own pixel format, so the bytes are the stored 24bpp ones
            // with no conversion.
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            // Only width * 3 bytes of each row are kept; the stride's padding is dropped.
            int row = data.Width * 3;
            byte[] rows = new byte[row * data.Height];
            for (int y = 0; y < data.Height; y++)
            {
                // Source row y lands at row height - 1 - y, so the top row comes last.
                Marshal.Copy(data.Scan0 + y * data.Stride, rows, (data.Height - 1 - y) * row, row);
            }
            bitmap.UnlockBits(data);
            return rows;
        }

        /// <summary>A frame's pixel bytes without the padding (left undefined) that ends each row.</summary>
        private static byte[] Unpadded(byte[] file, int offset, int stride, int row, int height)
        {
            byte[] rows = new byte[row * height];
            for (int y = 0; y < height; y++)
            {
                // Each row is read at its stride in the file, but only its first row bytes are
                // kept.
                Array.Copy(file, offset + y * stride, rows, y * row, row);
            }
            return rows;
        }

        [Fact]
        public void Bitmaps2AVIWritesEachBitmapAsAnUncompressedFrame()
        {
            // An odd width gives padded rows (33 * 3 = 99 bytes in a stride of 100).
            Bitmap[] bitmaps = new Bitmap[3];
            List<byte[]> expected = new List<byte[]>();
            for (int i = 0; i < bitmaps.Length; i++)
            {
                bitmaps[i] = new Bitmap(33, 20, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(bitmaps[i]))
                {
                    // Each frame gets its own background and a red bar 5, 15 or 25 pixels wide, so
                    // swapped or repeated frames would fail the comparison.
                    g.Clear(Color.FromArgb(40 * i, 100, 200));
                    g.FillRectangle(Brushes.Red, 0, 0, 5 + 10 * i, 4);
                }
                expected.Add(BottomUp(bitmaps[i]));
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".avi");
            try
            {
                global::Common.AVIConverter.Bitmaps2AVI(bitmaps, path);
                byte[] file = File.ReadAllBytes(path);
                List<Tuple<string, int, int>> chunks = Chunks(file, 0, file.Length);
                // The first entry is the RIFF chunk, whose size is the whole file less its own
                // 8-byte header.
                Assert.Equal(file.Length - 8, chunks[0].Item3);
                int avih = chunks.Find(c => c.Item1 == "avih").Item2;
                // These are dwTotalFrames, dwWidth and dwHeight of the main AVI header, at offsets
                // 16, 32 and 36.
                Assert.Equal(3, BitConverter.ToInt32(file, avih + 16));
                Assert.Equal(33, BitConverter.ToInt32(file, avih + 32));
                Assert.Equal(20, BitConverter.ToInt32(file, avih + 36));
                int strh = chunks.Find(c => c.Item1 == "strh").Item2;
                Assert.Equal("vids", Encoding.ASCII.GetString(file, strh, 4));
                // Offset 32 of the stream header is dwLength, the stream's frame count.
                Assert.Equal(3, BitConverter.ToInt32(file, strh + 32));
                int strf = chunks.Find(c => c.Item1 == "strf").Item2;
                // Offset 14 of BITMAPINFOHEADER is biBitCount.
                Assert.Equal(24, BitConverter.ToInt16(file, strf + 14));

                // "00db" marks an uncompressed DIB frame of stream 0.
                List<Tuple<string, int, int>> frames = chunks.FindAll(c => c.Item1 == "00db");
                Assert.Equal(3, frames.Count);
                Tuple<string, int, int> idx1 = chunks.Find(c => c.Item1 == "idx1");
                // Each idx1 entry is 16 bytes: id, flags, offset and size.
                Assert.Equal(3 * 16, idx1.Item3);
                int movi = chunks.Find(c => c.Item1 == "movi").Item2;
                for (int i = 0; i < 3; i++)
                {
                    // A frame chunk holds 20 rows at a stride of 100 (99 rounded up to a multiple
                    // of 4), which makes 2000 bytes.
                    Assert.Equal(100 * 20, frames[i].Item3);
                    Assert.Equal(expected[i], Unpadded(file, frames[i].Item2, 100, 99, 20));
                    // The index entry points at the frame's chunk, counted from the 'movi' id.
                    Assert.Equal(frames[i].Item2 - 8 - movi, BitConverter.ToInt32(file, idx1.Item2 + 16 * i + 8));
                    // The bitmap is handed back the way it came.
                    Assert.Equal(expected[i], BottomUp(bitmaps[i]));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Bitmaps2AVIWritesTheColourTableOfAnIndexedBitmap()
        {
            Bitmap bitmap = new Bitmap(4, 2, PixelFormat.Format8bppIndexed);
            ColorPalette palette = bitmap.Palette;
            palette.Entries[1] = Color.FromArgb(10, 20, 30);
            bitmap.Palette = palette;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".avi");
            try
            {
                global::Common.AVIConverter.Bitmaps2AVI(new[] { bitmap }, path);
                byte[] file = File.ReadAllBytes(path);
                Tuple<string, int, int> strf = Chunks(file, 0, file.Length).Find(c => c.Item1 == "strf");
                int entries = palette.Entries.Length;
                // The format chunk holds the 40-byte BITMAPINFOHEADER followed by one 4-byte
                // RGBQUAD per palette entry.
                Assert.Equal(40 + 4 * entries, strf.Item3);
                Assert.Equal(8, BitConverter.ToInt16(file, strf.Item2 + 14));
                // Offset 32 is biClrUsed.
                Assert.Equal(entries, BitConverter.ToInt32(file, strf.Item2 + 32));
                // RGBQUAD: blue, green, red, 0.
                Assert.Equal(new byte[] { 30, 20, 10, 0 }, new ArraySegment<byte>(file, strf.Item2 + 40 + 4, 4).ToArray());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Bitmaps2AVIOpensNoFileForNoBitmapsAndReportsAFileThatCannotBeOpened()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".avi");
            // Neither null nor an empty array may create the file.
            global::Common.AVIConverter.Bitmaps2AVI(null, path);
            global::Common.AVIConverter.Bitmaps2AVI(new Bitmap[0], path);
            Assert.False(File.Exists(path));

            Bitmap[] bitmaps = { new Bitmap(4, 4, PixelFormat.Format24bppRgb) };
            // The target lies under a path that exists only as a name and not as a folder, so
            // opening it fails. Assert.Throws requires exactly Exception and not a subclass.
            Exception error = Assert.Throws<Exception>(() => global::Common.AVIConverter.Bitmaps2AVI(bitmaps, Path.Combine(path, "no.avi")));
            Assert.StartsWith("Error in AVIFileOpen", error.Message);
        }
    }
}
