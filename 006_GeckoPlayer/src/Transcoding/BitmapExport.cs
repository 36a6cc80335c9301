using System.Drawing.Imaging;
using System.IO;

namespace GeckoPlayer.Transcoding
{
    /// <summary>
    /// Writes one .bmp per frame, numbered after the base name: clip.bmp gives clip_000000.bmp,
    /// clip_000001.bmp and so on.
    /// </summary>
    public class BitmapExport : ITranscoder
    {
        private string _baseName;

        public void SetBaseOutputFilename(string outputFilename)
        {
            _baseName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(outputFilename)),
                Path.GetFileNameWithoutExtension(outputFilename));
        }

        public int Transcode(ITranscodeFrameStore source, int pane)
        {
            var index = 0;
            return TranscodeFrame.Run(source, pane,
                frame => frame.Save(_baseName + "_" + (index++).ToString("D6") + ".bmp", ImageFormat.Bmp));
        }
    }
}
