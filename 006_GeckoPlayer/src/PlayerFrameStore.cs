/*
 * Holds one decoder per pane and moves them together: a scrub fetches the same frame index on
 * every pane, a step advances every pane, and the store tracks the current and maximum frame
 * index, raising events for position, clip length, play state, display refresh and decoder load.
 * The list is padded with nulls up to NumberOfPanes, so a null slot is an empty pane. Each pane's
 * images go to the callback registered at the same index with AddImageCallback, which must happen
 * before a decoder fills that pane. Export hands one pane's decoder to a standalone transcode
 * store and afterwards restores the saved position and callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GeckoPlayer.Transcoding;

namespace GeckoPlayer
{
    public class PlayerFrameStore : IPlaybackFrameStore, IDisposable, IPlayerUI, ITranscodeFrameStore
    {
        private int _currentFrameIndex;
        private int _maxFrameIndex;
        private NoParameterTrigger _refreshDisplay;
        /// <summary>
        /// These three handlers are static, so their events reach subscribers of every store
        /// instance.
        /// </summary>
        private static FrameHandler _newFramePosition;
        private static PlayingHandler _playing;
        private static FrameHandler _newClipLength;
        private bool _fileIsPlaying;
        private NoParameterTrigger _decoderLoaded;

        public event NoParameterTrigger RefreshUI
        {
            add { _refreshDisplay += value; }
            remove { if (_refreshDisplay != null) _refreshDisplay -= value; }
        }

        public event FrameHandler NewFramePosition
        {
            add { _newFramePosition += value; }
            remove { if (_newFramePosition != null) _newFramePosition -= value; }
        }

        public event PlayingHandler PlayStateChangeEvent
        {
            add { _playing += value; }
            remove { if (_playing != null) _playing -= value; }
        }

        public event FrameHandler NewClipLength
        {
            add { _newClipLength += value; }
            remove { if (_newClipLength != null) _newClipLength -= value; }
        }

        public int CurrentFrame
        {
            // One-based: index 0 reports frame 1.
            get { return _currentFrameIndex + 1; }
        }

        public int CurrentFrameIndex
        {
            get { return _currentFrameIndex; }
            // The setter raises the position event. ScrubTo writes the field directly, so only
            // InternalScrubTo, NextFrame and AddMultiple announce the position.
            private set {
                _currentFrameIndex = value;
                if (_newFramePosition != null) 
                    _newFramePosition.Invoke(_currentFrameIndex);
            }
        }

        public int MaxFrameIndex
        {
            get { return _maxFrameIndex; }
            private set
            {
                // Negative values are ignored.
                if (value < 0)
                    return;
                _maxFrameIndex = value;
                if (_newClipLength != null)
                {
                    // The event carries a frame count, not an index: a max index of 99 sends 100.
                    _newClipLength.Invoke(TotalFrameCount);
                }
            }
        }

        public int TotalFrameCount
        {
            get { return _maxFrameIndex + 1; }
        }

        public bool IsPlaying
        {
            get { return _fileIsPlaying; }
            set
            {
                _fileIsPlaying = value;
                if (_playing != null)
                    _playing.Invoke(_fileIsPlaying);
            }
        }

        public event NoParameterTrigger DecoderLoaded
        {
            add { _decoderLoaded += value; }
            remove { _decoderLoaded -= value; }
        }

        private readonly List<IFormatPlayback> _decoderList = new List<IFormatPlayback>();
        private readonly List<Action<Bitmap>> _imageCallbacks = new List<Action<Bitmap>>();
        private int _maxViewsEnabled = 1;

        // ExportToFile functions

        private int _saveMaxFrameCount;
        private int _saveCurrentFrame;
        private int _currentExportIndex;

        /// <summary>
        /// Saves the current and maximum indices and rewinds the chosen decoder to frame 0.
        /// RestorePreExportState must be called afterwards to put them back. An empty pane returns
        /// null.
        /// </summary>
        public ITranscodeFrameStore SelectPaneForExport(int pane)
        {
            if (_decoderList[pane] == null)
                return null;
            _currentExportIndex = pane;
            _saveMaxFrameCount = MaxFrameIndex;
            _saveCurrentFrame = CurrentFrameIndex;
            _decoderList[pane].FetchFrame(0);
            return new StandaloneTranscodeFrameStore(_decoderList[pane]);
        }

        public int GetPaneFrameCount(int pane)
        {
            if (_decoderList[pane] == null)
                return 0;
            lock (_decoderList)
            {
                return _decoderList[pane].TotalFrameCount;
            }
        }

        /// <summary>
        /// Appends a decoder to the next slot, so an image callback must already exist at that
        /// index. DecoderLoaded listeners run before the clip length is updated.
        /// </summary>
        public void Add(IFormatPlayback newDecoder)
        {
            // The new decoder takes the callback of the slot it is appended to.
            newDecoder.SetBitmapCallback(_imageCallbacks[_decoderList.Count]);
            newDecoder.OpenFile(newDecoder.FileToLoad);
            if (newDecoder.TotalFrameCount <= 0)
            {
                newDecoder.Dispose();
                throw new ArgumentOutOfRangeException("No frames in file");
            }
            
            lock (_decoderList)
            {
                _decoderList.Add(newDecoder);
            }
            if (_decoderLoaded != null)
                _decoderLoaded.Invoke();

            if (_decoderList.Count > 0)
            {
                // The clip length follows the longest pane: for example, max indices 99 and 149
                // give 149.
                MaxFrameIndex = Math.Max(newDecoder.MaxFrameIndex, MaxFrameIndex);
            }
            else
                MaxFrameIndex = newDecoder.MaxFrameIndex;
        }

        /// <summary>
        /// Set by AddMultiple so that the first Insert of a batch replaces the clip length instead
        /// of keeping the old maximum.
        /// </summary>
        private bool _maxFrameReset;

        /// <summary>
        /// Entries beyond NumberOfPanes are ignored and a null entry empties its pane. The batch
        /// ends at frame 0 with a position event.
        /// </summary>
        public void AddMultiple(IFormatPlayback[] newDecoders)
        {
            _maxFrameReset = true;
            for (var i = 0; i < newDecoders.Length; i++)
            {
                if (i == NumberOfPanes)
                    break;
                if (newDecoders[i] == null)
                {
                    Remove(i);
                }
                else
                {
                    Insert(newDecoders[i], i);
                }
            }
            CurrentFrameIndex = 0;
        }

        /// <summary>
        /// The slot is nulled rather than removed, so later panes keep their indices.
        /// </summary>
        private void Remove(int pane)
        {
            if (_decoderList[pane] == null)
                return;
            lock (_decoderList)
            {
                _decoderList[pane].Dispose();
                _decoderList[pane] = null;
            }
        }

        public void Insert(IFormatPlayback newDecoder, int pane)
        {
            // The list is padded up to the shown count, so that count is the first hidden pane.
            if (pane >= _maxViewsEnabled)
                throw new IndexOutOfRangeException("Cannot add a file to a hidden viewing pane");

            // set the decoder to send data to the correct ImageCallBack
            newDecoder.SetBitmapCallback(_imageCallbacks[pane]);
            newDecoder.OpenFile(newDecoder.FileToLoad);
            
            if (newDecoder.TotalFrameCount <= 0)
            {
                // Unhooked first, so its Dispose sends no empty image to the pane.
                newDecoder.SetBitmapCallback(null);
                newDecoder.Dispose();
                throw new ArgumentOutOfRangeException("No frames in file");
            }

            // The old decoder is freed only after the new file opened with frames, so a bad file
            // leaves the pane as it was. It is unhooked first, so its Dispose does not blank the
            // new file's first frame.
            _decoderList[pane]?.SetBitmapCallback(null);
            Remove(pane);
            // swap it in
            lock (_decoderList)
            {
                _decoderList[pane] = newDecoder;
            }
            if (_decoderLoaded != null)
                _decoderLoaded.Invoke();
            if (_refreshDisplay != null) _refreshDisplay.Invoke();

            // A single-pane view or a new batch takes its length from this decoder. For example,
            // replacing a 200-frame file with a 50-frame one gives a max index of 49, while other
            // multi-pane inserts keep the larger length.
            if ((pane == 0 && 1 == _maxViewsEnabled ) || _maxFrameReset)
            {
                MaxFrameIndex = newDecoder.MaxFrameIndex;
                _maxFrameReset = false;
            }
            else
                MaxFrameIndex = Math.Max(newDecoder.MaxFrameIndex, MaxFrameIndex);
        }
        
        /// <summary>
        /// Redirects one pane's images. For the export pane, RestorePreExportState later puts back
        /// the registered callback.
        /// </summary>
        public void SetImageCallback(Action<Bitmap> newCallback, int pane)
        {
            if (_decoderList[pane] == null)
                throw new NullReferenceException("Trying to export a non-existant pane");
            lock (_decoderList)
            {
                _decoderList[pane].SetBitmapCallback(newCallback);
            }
        }

        /// <summary>
        /// The fields are written directly, so no position or length events fire on restore.
        /// </summary>
        public void RestorePreExportState()
        {
            // restore the original callback
            lock (_decoderList)
            {
                _decoderList[_currentExportIndex].SetBitmapCallback(_imageCallbacks[_currentExportIndex]);
                _maxFrameIndex = _saveMaxFrameCount;
                _currentFrameIndex = _saveCurrentFrame;
                // Back to the saved position, as the other panes still show it.
                _decoderList[_currentExportIndex].FetchFrame(_saveCurrentFrame);
            }
        }

        public void AddImageCallback(Action<Bitmap> newCallback)
        {
            _imageCallbacks.Add(newCallback);
        }

        public string FileName(int pane)
        {
            if (_decoderList[pane] == null)
                return (null);
            lock (_decoderList)
            {
                return _decoderList[pane].FileToLoad;
            }
        }

        public int NumberOfPanes
        {
            get
            {
                return _maxViewsEnabled;
            }
            // Shrinking disposes decoders beyond the new count but leaves their null slots, so the
            // list never gets shorter. Growing appends nulls.
            set
            {
                // truncate our list
                for (var i = _decoderList.Count - 1; i > value - 1; i--)
                {
                    if (_decoderList[i] != null)
                        Remove(i);
                }
                // pad our list for its use
                for (var i = _decoderList.Count; i < value; i++)
                {
                    lock (_decoderList)
                    {
                        _decoderList.Add(null);
                    }
                }
                _maxViewsEnabled = value;
            }
        }

        /// <summary>
        /// Returns false when the export pane is empty or its decoder has no next frame.
        /// </summary>
        public bool ExportNextFrame()
        {
            if (_decoderList[_currentExportIndex] == null)
                return (false);
            lock (_decoderList)
            {
                return  _decoderList[_currentExportIndex].FetchNextFrame();
            }
        }

        public void ScrubTo(int frameIndex)
        {
            lock (_decoderList)
            {
                _decoderList.ForEach(frameSeek =>
                {
                    if (frameSeek != null)
                        frameSeek.FetchFrame(frameIndex);
                });
            }
            // Refresh display
            if (_refreshDisplay != null) _refreshDisplay.Invoke();
            // Recomputed on each scrub: true only when the target is the last index.
            FileEndReached = frameIndex == MaxFrameIndex;

            _currentFrameIndex = frameIndex;
        }

        /// <summary>
        /// The same seek as ScrubTo, plus the position event.
        /// </summary>
        public void InternalScrubTo(int frameIndex)
        {
            ScrubTo(frameIndex);
            CurrentFrameIndex = frameIndex;
        }

        /// <summary>
        /// Steps each non-null decoder. The current index is taken from the last non-null pane in
        /// list order, and the position event fires once per pane. Returns false if any decoder
        /// failed to step.
        /// </summary>
        public bool NextFrame()
        {
            var success = true;
            lock (_decoderList)
            {
                _decoderList.ForEach(playback =>
                {
                    if (playback != null)
                    {
                        if (!playback.FetchNextFrame())
                            success = false;
                        CurrentFrameIndex = playback.CurrentFrameIndex;
                    }
                });
            }
            if (_refreshDisplay != null) _refreshDisplay.Invoke();

            return success;
        }

        public bool PaneValid(int pane)
        {
            return _decoderList[pane] != null;
        }

        /// <summary>
        /// The pane must hold a decoder; the controller checks PaneValid before editing offsets.
        /// </summary>
        public void AdjustOffsetOf(int pane, int newOffset)
        {
            lock (_decoderList)
            {
                _decoderList[pane].CurrentOffset = newOffset;
            }
        }

        public int GetOffsetOf(int pane)
        {
            lock (_decoderList)
            {
                return _decoderList[pane].CurrentOffset;
            }
        }

        /// <summary>
        /// offsetValue is passed to FetchFrame as a frame index.
        /// </summary>
        public void UpdateOffsetPreviewPane(int pane, int offsetValue)
        {
            if (_decoderList[pane] != null)
            {
                lock (_decoderList)
                {
                    _decoderList[pane].FetchFrame(offsetValue);
                }
            }
        }

        public bool FileEndReached { get; set; }

        /// <summary>
        /// Applies only to the decoders present now. A decoder added later starts with its own
        /// default step of 1.
        /// </summary>
        public void UpdateFrameSkipSize(int newSkipSize)
        {
            lock (_decoderList)
            {
                _decoderList.ForEach(speedChange =>
                {
                    if (speedChange != null)
                        speedChange.ChangePlaySpeed(newSkipSize);
                });
            }
        }

        /// <summary>
        /// Disposes each decoder but leaves the references in the list.
        /// </summary>
        public void Dispose()
        {
            lock (_decoderList)
            {
                _decoderList.ForEach(closeThem =>
                {
                    if (closeThem != null)
                        closeThem.Dispose();
                });
            }
        }
    }
}
