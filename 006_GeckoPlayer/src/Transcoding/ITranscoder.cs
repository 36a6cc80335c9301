using System;
using System.Drawing;
using System.Drawing.Imaging;
using GeckoPlayer.Properties;

namespace GeckoPlayer.Transcoding
{
    /// <summary>
    /// A frame source for an exporter: frames arrive through the image callback, one per step.
    /// </summary>
    public interface ITranscodeFrameStore
    {
        bool ExportNextFrame();
        void SetImageCallback(Action<Bitmap> newCallback, int pane);
        int GetPaneFrameCount(int pane);
    }

    /// <summary>
    /// Writes every frame of one pane of a frame source to the output file; returns the frames written.
    /// </summary>
    public interface ITranscoder
    {
        void SetBaseOutputFilename(string outputFilename);
        int Transcode(ITranscodeFrameStore source, int pane);
    }

    internal static class TranscodeFrame
    {
        /// <summary>
        /// Grey 8bpp frames stay indexed unless TranscodeConvert24bpp is set; every other format
        /// becomes 24bpp. A converted frame replaces (and disposes) the one passed in.
        /// </summary>
        public static Bitmap Prepare(Bitmap frame)
        {
            if (frame.PixelFormat == PixelFormat.Format24bppRgb ||
                (frame.PixelFormat == PixelFormat.Format8bppIndexed && !Settings.Default.TranscodeConvert24bpp))
                return frame;
            var converted = new Bitmap(frame.Width, frame.Height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(converted))
                g.DrawImage(frame, new Rectangle(0, 0, frame.Width, frame.Height));
            frame.Dispose();
            return converted;
        }

        /// <summary>
        /// Steps the source from its first frame to its last, handing each frame to write.
        /// </summary>
        public static int Run(ITranscodeFrameStore source, int pane, Action<Bitmap> write)
        {
            var written = 0;
            source.SetImageCallback(frame =>
            {
                if (frame == null)
                    return;
                using (var ready = Prepare(frame))
                    write(ready);
                written++;
            }, pane);
            var count = source.GetPaneFrameCount(pane);
            while (written < count && source.ExportNextFrame())
            {
            }
            return written;
        }
    }
}
