using System;
using System.Drawing;

namespace GeckoPlayer.Transcoding
{
    /// <summary>
    /// One pane's decoder as an export source, stepped one frame at a time from its frame 0. The
    /// decoder is the pane's own, so playback stays paused while it is used.
    /// </summary>
    public class StandaloneTranscodeFrameStore : ITranscodeFrameStore
    {
        private readonly IFormatPlayback _decoder;
        private bool _started;

        public StandaloneTranscodeFrameStore(IFormatPlayback decoder)
        {
            _decoder = decoder;
            _decoder.ChangePlaySpeed(1);
        }

        public bool ExportNextFrame()
        {
            if (_started)
                return _decoder.FetchNextFrame();
            _started = true;
            _decoder.FetchFrame(0);
            return true;
        }

        public void SetImageCallback(Action<Bitmap> newCallback, int pane)
        {
            _decoder.SetBitmapCallback(newCallback);
        }

        public int GetPaneFrameCount(int pane)
        {
            return _decoder.TotalFrameCount;
        }
    }
}
