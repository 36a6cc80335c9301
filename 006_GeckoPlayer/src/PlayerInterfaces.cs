using System;
using System.Drawing;
using GeckoPlayer.Transcoding;

namespace GeckoPlayer
{
    /// <summary>
    /// This carries the bounds given to the offset track bar.
    /// </summary>
    public delegate void OffsetRange(int min, int max);
    /// <summary>
    /// NewFramePosition and NewClipLength both use this and send one frame number.
    /// </summary>
    public delegate void FrameHandler(int value);
    public delegate void NoParameterTrigger();
    public delegate void PlayingHandler(bool isPlaying);

    /// <summary>
    /// The pane store as the controller drives it.
    /// </summary>
    public interface IPlaybackFrameStore : IDisposable
    {
        bool IsPlaying { get; set; }
        bool FileEndReached { get; set; }
        int CurrentFrameIndex { get; }
        int MaxFrameIndex { get; }
        int NumberOfPanes { get; }
        event NoParameterTrigger DecoderLoaded;
        void ScrubTo(int frameIndex);
        void InternalScrubTo(int frameIndex);
        bool NextFrame();
        bool PaneValid(int pane);
        int GetOffsetOf(int pane);
        void AdjustOffsetOf(int pane, int newOffset);
        void UpdateOffsetPreviewPane(int pane, int offsetValue);
        void UpdateFrameSkipSize(int newSkipSize);
    }

    /// <summary>
    /// The pane store as the main form sees it.
    /// </summary>
    public interface IPlayerUI
    {
        event NoParameterTrigger RefreshUI;
        event FrameHandler NewFramePosition;
        event PlayingHandler PlayStateChangeEvent;
        event FrameHandler NewClipLength;
        int CurrentFrame { get; }
        int TotalFrameCount { get; }
        /// <summary>
        /// The form sets this to 1, 2 or 4 before AddMultiple.
        /// </summary>
        int NumberOfPanes { get; set; }
        void AddImageCallback(Action<Bitmap> newCallback);
        /// <summary>
        /// The array length equals NumberOfPanes. A null entry leaves its pane empty.
        /// </summary>
        void AddMultiple(IFormatPlayback[] newDecoders);
        /// <summary>
        /// This returns null for an empty pane. RestorePreExportState follows every export, whether
        /// or not it succeeded.
        /// </summary>
        ITranscodeFrameStore SelectPaneForExport(int pane);
        void RestorePreExportState();
    }
}
