using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using GeckoPlayer.Properties;

namespace GeckoPlayer.Transcoding
{
    /// <summary>
    /// Writes an uncompressed RIFF AVI: one video stream of bottom-up DIB frames ('00db' chunks),
    /// 8 bits with the first frame's palette or 24 bits BGR, at DefaultFrameRate, with an idx1 index.
    /// The size of the first frame is the size of the stream.
    /// </summary>
    public class AviExport : ITranscoder
    {
        private string _fileName;
        private BinaryWriter _out;
        private long _riffSize, _totalFrames, _length, _moviSize, _moviStart;
        private int _width, _height, _rowBytes;
        private readonly List<int> _frameSizes = new List<int>();

        public void SetBaseOutputFilename(string outputFilename)
        {
            _fileName = outputFilename;
        }

        /// <summary>
        /// Headers are written with the first frame, so with no frames the created file stays
        /// empty.
        /// </summary>
        public int Transcode(ITranscodeFrameStore source, int pane)
        {
            _frameSizes.Clear();
            using (_out = new BinaryWriter(File.Create(_fileName)))
            {
                var frames = TranscodeFrame.Run(source, pane, WriteFrame);
                if (frames > 0)
                    Finish();
                return frames;
            }
        }

        private void Fourcc(string code)
        {
            _out.Write(Encoding.ASCII.GetBytes(code));
        }

        /// <summary>
        /// Writes a placeholder and returns its position, to be filled in by Patch.
        /// </summary>
        private long Mark()
        {
            _out.Write(0);
            // The placeholder is a 4-byte zero.
            return _out.BaseStream.Position - 4;
        }

        private void Patch(long position, long value)
        {
            var end = _out.BaseStream.Position;
            _out.Seek((int)position, SeekOrigin.Begin);
            _out.Write((int)value);
            _out.Seek((int)end, SeekOrigin.Begin);
        }

        private void WriteHeaders(Bitmap first)
        {
            var bits = first.PixelFormat == PixelFormat.Format8bppIndexed ? 8 : 24;
            _width = first.Width;
            _height = first.Height;
            // Rows are padded to 4 bytes. Width 641 at 24 bits gives 1923 bytes, padded to 1924.
            _rowBytes = (_width * bits / 8 + 3) & ~3;
            var frameBytes = _rowBytes * _height;
            var rate = Settings.Default.DefaultFrameRate;
            var palette = bits == 8 ? 256 : 0;

            Fourcc("RIFF"); _riffSize = Mark(); Fourcc("AVI ");
            // The hdrl size is the 'hdrl' code, avih (8 + 56), the strl list header (12), strh (8
            // + 56), strf (8 + 40) and 4 bytes per palette entry. At 8 bits it comes to 1216.
            Fourcc("LIST"); _out.Write(4 + 8 + 56 + 12 + 8 + 56 + 8 + 40 + palette * 4); Fourcc("hdrl");
            Fourcc("avih"); _out.Write(56);
            // These are microseconds per frame (25 fps gives 40000), then the maximum bytes per
            // second and zero padding granularity.
            _out.Write(1000000 / rate); _out.Write(frameBytes * rate); _out.Write(0);
            _out.Write(0x10); // AVIF_HASINDEX
            // The total frame count is patched in Finish. It is followed by 0 initial frames, 1
            // stream and the suggested buffer size.
            _totalFrames = Mark(); _out.Write(0); _out.Write(1); _out.Write(frameBytes);
            _out.Write(_width); _out.Write(_height); _out.Write(new byte[16]);
            Fourcc("LIST"); _out.Write(4 + 8 + 56 + 8 + 40 + palette * 4); Fourcc("strl");
            Fourcc("strh"); _out.Write(56);
            Fourcc("vids"); Fourcc("DIB "); _out.Write(0); _out.Write(0); _out.Write(0);
            // Scale 1 and rate DefaultFrameRate give that many frames per second. The length is
            // patched in Finish.
            _out.Write(1); _out.Write(rate); _out.Write(0); _length = Mark();
            _out.Write(frameBytes); _out.Write(-1); _out.Write(0);
            _out.Write((short)0); _out.Write((short)0); _out.Write((short)_width); _out.Write((short)_height);
            Fourcc("strf"); _out.Write(40 + palette * 4);
            // A positive height marks the DIB as bottom-up.
            _out.Write(40); _out.Write(_width); _out.Write(_height); _out.Write((short)1); _out.Write((short)bits);
            // Compression 0 means uncompressed RGB. The palette entries are all used.
            _out.Write(0); _out.Write(frameBytes); _out.Write(0); _out.Write(0); _out.Write(palette); _out.Write(0);
            for (var i = 0; i < palette; i++)
            {
                // A palette with fewer than 256 entries is padded with black. Entries are written
                // as B, G, R, 0.
                var c = i < first.Palette.Entries.Length ? first.Palette.Entries[i] : Color.Black;
                _out.Write(new[] { c.B, c.G, c.R, (byte)0 });
            }
            // The movi size counts from the 'movi' code, as a LIST size must.
            Fourcc("LIST"); _moviSize = Mark(); _moviStart = _out.BaseStream.Position; Fourcc("movi");
        }

        private void WriteFrame(Bitmap frame)
        {
            if (_frameSizes.Count == 0)
                WriteHeaders(frame);
            // Every frame is read at the first frame's size. A smaller frame makes LockBits throw.
            var data = frame.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.ReadOnly, frame.PixelFormat);
            try
            {
                var row = new byte[_rowBytes];
                Fourcc("00db");
                _out.Write(row.Length * _height);
                // DIB rows run bottom-up.
                for (var y = _height - 1; y >= 0; y--)
                {
                    // Scan0 plus y times Stride finds row y whether the stride is positive or
                    // negative.
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, Math.Min(_rowBytes, Math.Abs(data.Stride)));
                    _out.Write(row);
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
            _frameSizes.Add(_rowBytes * _height);
        }

        private void Finish()
        {
            Patch(_moviSize, _out.BaseStream.Position - _moviStart);
            Fourcc("idx1");
            _out.Write(_frameSizes.Count * 16);
            // Index offsets count from the 'movi' code, so the first chunk is at 4. Each step adds
            // the 8-byte chunk header and the data. With 1200-byte frames the offsets are 4, 1212
            // and 2420.
            var offset = 4;
            foreach (var size in _frameSizes)
            {
                Fourcc("00db"); _out.Write(0x10); _out.Write(offset); _out.Write(size); // AVIIF_KEYFRAME
                offset += 8 + size;
            }
            Patch(_totalFrames, _frameSizes.Count);
            Patch(_length, _frameSizes.Count);
            // The RIFF size excludes the 'RIFF' code and the size field itself.
            Patch(_riffSize, _out.BaseStream.Position - 8);
        }
    }
}
