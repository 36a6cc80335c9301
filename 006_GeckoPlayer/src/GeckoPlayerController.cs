/*
 * Drives playback of one frame store through a state pattern: each public call goes to the current
 * state, and a state hands over control by assigning a new object to _state. The states (no file,
 * paused, quick preview, playing, adjusting an offset) share static fields: the store, the timing
 * thread whose tick calls the state's PlayNextFrameCallback, and the pending scrub frame. Because
 * these fields are static, every controller instance drives the same playback. The constructor
 * must run first: it hooks EnterPausedState to the store's decoder-loaded event and starts the
 * thread, and each later load resets playback to Paused or QuickPreview.
 */
using System;
using GeckoPlayer.Properties;

namespace GeckoPlayer
{
    public class GeckoPlayerController : IDisposable
    {
        /// <summary>
        /// A new state object is built on every transition, so its per-state fields always start
        /// fresh.
        /// </summary>
        private static PlaybackState _state;
        /// <summary>
        /// The frame most recently asked for. While playing, the next tick seeks to it whenever it
        /// differs from the current frame.
        /// </summary>
        private static int _scrubFrameRequest;
        private static PlayThread _playThread;
        private static IPlaybackFrameStore _frameStore;

        /// <summary>
        /// The delegate is static, so a handler added through any instance receives every change.
        /// </summary>
        protected static OffsetRange NewOffsetRange;

        public event OffsetRange OffsetRangeChangeEvent
        {
            add { NewOffsetRange += value; }
            remove { NewOffsetRange -= value; }
        }

        private static void OnOffsetRangeChanged(int min, int max)
        {
            if (NewOffsetRange != null)
                NewOffsetRange.Invoke(min, max);
        }

        protected static FrameHandler NewOffsetValue;

        public event FrameHandler OffsetValueChangeEvent
        {
            add { NewOffsetValue += value; }
            remove { NewOffsetValue -= value; }
        }

        private static void OnOffsetValueChanged(int newOffset)
        {
            if (NewOffsetValue != null)
                NewOffsetValue.Invoke(newOffset);
        }

        /// <summary>
        /// The thread is stopped before the shared store is disposed. The store must have been set
        /// by the constructor.
        /// </summary>
        public void Dispose()
        {
            if (_playThread != null)
                _playThread.RequestStop();
            _frameStore.Dispose();
        }

        public void SetPlaybackSpeed(int newSpeed)
        {
            var newFrameSkip = newSpeed;
            // Base tick in milliseconds. For example, at 20 frames per second it is (int)(0.05 ×
            // 1000) = 50 ms.
            var frameTimeDelay = (int)(1f / Settings.Default.DefaultFrameRate * 1000f);
            if (newSpeed <= 0)
            {
                // Zero or negative speeds slow playback by lengthening the tick instead of
                // skipping frames. With a 50 ms base, speed 0 gives 50 ms, -1 gives 50×2+50 = 150
                // ms and -2 gives 250 ms, and each tick advances one frame.
                var multiplier = frameTimeDelay * -2 * newSpeed + frameTimeDelay;
                _playThread.SetTickTime(multiplier);
                newFrameSkip = 1;
            }
            else
                _playThread.SetTickTime(frameTimeDelay);
            // A positive speed keeps the base tick and advances newSpeed frames per step on each
            // pane.
            _frameStore.UpdateFrameSkipSize(newFrameSkip);
        }

        /// <summary>
        /// Runs through the store's DecoderLoaded event every time a decoder is added or inserted,
        /// whatever state is current.
        /// </summary>
        public void EnterPausedState()
        {
            // A newly loaded clip starts at frame 0, so a scrub request left from the last clip goes.
            _scrubFrameRequest = 0;
            // The state being replaced may be driving frames (each pane's load lands here), so its
            // callback and the timer stop before the next state starts.
            _playThread.Pause();
            _playThread.ClearSubscriptions();
            // A setting chooses between the looping first/last preview and a plain pause.
            if (Settings.Default.EnterQuickPreviewOnLoad)
                _state = new QuickPreview();
            else
                _state = new Paused();
        }

        /// <summary>
        /// By default every action is ignored. A scrub records the request and seeks all panes at
        /// once. Each state must say whether offsets may be edited and whether it accepts actions.
        /// </summary>
        private abstract class PlaybackState
        {
            public virtual void Play() { }
            public virtual void ScrubTo(int frame)
            {
                _scrubFrameRequest = frame;
                _frameStore.ScrubTo(frame);
            }
            public virtual void ScrubToLast()
            {
                _scrubFrameRequest = _frameStore.MaxFrameIndex;
                // InternalScrubTo also raises the store's frame-position event, unlike the plain
                // ScrubTo above, so listeners learn of a jump they did not request.
                _frameStore.InternalScrubTo(_frameStore.MaxFrameIndex);
            }
            public virtual void PlayNextFrameCallback() { }
            public virtual void Pause() { }
            public virtual void AcceptOffset() { }
            public virtual void CancelOffset() { }
            public virtual void UpdateOffset(int newOffset) { }
            public virtual void IncrementOffset() { }
            public virtual void DecrementOffset() { }
            public abstract bool ChangeOffsetOf(int playerIndex);
            public abstract bool ReadyForAction();
        }

        /// <summary>
        /// Built only by the constructor. It creates and starts the shared timing thread and
        /// refuses scrubbing and offset edits until a decoder load replaces it.
        /// </summary>
        private class NoFileLoaded : PlaybackState
        {
            public NoFileLoaded()
            {
                _playThread = new PlayThread();
                _playThread.Start();
            }
            public override void ScrubTo(int frame)
            {
                // Not available
            }
            public override bool ChangeOffsetOf(int playerIndex)
            {
                return false;
            }
            public override bool ReadyForAction()
            {
                return false;
            }
        }

        /// <summary>
        /// Clearing IsPlaying raises the store's play-state event.
        /// </summary>
        private class Paused : PlaybackState
        {
            public Paused()
            {
                _frameStore.IsPlaying = false;
            }

            public override void Play()
            {
                if (_playThread == null)
                    throw new NullReferenceException("No timing thread is available to control playback");

                // Playing from the last frame restarts at frame 0 instead of stopping again at
                // once.
                if (_frameStore.FileEndReached)
                {
                    _scrubFrameRequest = 0;
                    _frameStore.ScrubTo(0);
                }
                _state = new Playing();
            }

            /// <summary>
            /// Offsets can only be edited while paused, and only on a pane that holds a decoder.
            /// Other requests return false and keep the state.
            /// </summary>
            public override bool ChangeOffsetOf(int playerIndex)
            {
                if (playerIndex > _frameStore.NumberOfPanes)
                    return false;
                if (!_frameStore.PaneValid(playerIndex))
                    return false;
                _state = new AdjustingOffset(playerIndex);
                return true;
            }

            public override bool ReadyForAction()
            {
                return true;
            }
        }

        /// <summary>
        /// Loops between the first and last frames on the timer: the first frame is held for
        /// MidDelay seconds and the last frame for EndDelay seconds, until Play or Pause replaces
        /// the state.
        /// </summary>
        private class QuickPreview : PlaybackState
        {
            private const float MidDelay = 0.5f;
            private const float EndDelay = 1.5f;

            private int _frameSwitchCountdown;
            private int _nextFrameToJumpTo;

            public QuickPreview()
            {
                _frameStore.IsPlaying = false;
                // The subscription is removed by Pause, by Play, or by the next EnterPausedState,
                // so only one state's callback is ever hooked at a time.
                _playThread.ShowNextFrameEvent += PlayNextFrameCallback;
                _playThread.Play();
            }

            public override void Pause()
            {
                _playThread.Pause();
                _playThread.ClearSubscriptions();
                _state = new Paused();
            }

            public override void Play()
            {
                if (_playThread == null)
                    throw new NullReferenceException("No timing thread is available to control playback");
                // FileEndReached is true whenever the preview is showing the last frame, so Play
                // then restarts from frame 0.
                if (_frameStore.FileEndReached)
                {
                    _scrubFrameRequest = 0;
                    _frameStore.InternalScrubTo(0);
                }
                // The preview callback is removed before Playing subscribes its own. Otherwise
                // both would run on every tick.
                _playThread.ClearSubscriptions();
                _state = new Playing();
            }

            public override void PlayNextFrameCallback()
            {
                // The countdown starts at 0, so the first tick jumps to frame 0 immediately.
                _frameSwitchCountdown--;
                if (_frameSwitchCountdown > 0)
                    return;

                _frameStore.InternalScrubTo(_nextFrameToJumpTo);
                if (_frameStore.CurrentFrameIndex == _frameStore.MaxFrameIndex)
                {
                    _frameStore.FileEndReached = true;
                    _nextFrameToJumpTo = 0;
                    // The delays are counted in ticks. At 20 frames per second the last frame is
                    // held for 30 ticks and the first for 10.
                    _frameSwitchCountdown = SecondsToFrameTick(EndDelay);
                }
                else
                {
                    _frameStore.FileEndReached = false;
                    _nextFrameToJumpTo = _frameStore.MaxFrameIndex;
                    _frameSwitchCountdown = SecondsToFrameTick(MidDelay);
                }
            }

            public override bool ChangeOffsetOf(int playerIndex)
            {
                return false;
            }

            public override bool ReadyForAction()
            {
                return true;
            }
        }

        /// <summary>
        /// On each timer tick this state either seeks to a pending scrub request or steps every
        /// pane forward, and it pauses itself at the end of the clip.
        /// </summary>
        private class Playing : PlaybackState
        {
            public Playing()
            {
                _playThread.ShowNextFrameEvent += PlayNextFrameCallback;
                _playThread.Play();
                _frameStore.IsPlaying = true;
            }

            public override void Pause()
            {
                _playThread.Pause();
                _playThread.ClearSubscriptions();
                _state = new Paused();
            }

            public override bool ChangeOffsetOf(int playerIndex)
            {
                return false;
            }

            public override bool ReadyForAction()
            {
                return true;
            }

            /// <summary>
            /// The seek is deferred to the next tick, so only the last request made between two
            /// ticks is carried out.
            /// </summary>
            public override void ScrubTo(int frame)
            {
                // Cache the last request
                _scrubFrameRequest = frame;
            }

            public override void PlayNextFrameCallback()
            {
                // File End Callback trigger
                if (_frameStore.FileEndReached)
                {
                    _frameStore.FileEndReached = false;
                    return;
                }

                // A pending scrub uses up one tick. Normal stepping resumes from that frame on the
                // next tick.
                if (_frameStore.CurrentFrameIndex != _scrubFrameRequest)
                {
                    _frameStore.ScrubTo(_scrubFrameRequest);
                }
                else
                {
                    // NextFrame returns false if any pane's decoder could not fetch a next frame.
                    var forceTimerEnd = !_frameStore.NextFrame();
                    // The request follows playback, so the next tick steps forward instead of
                    // seeking back.
                    _scrubFrameRequest = _frameStore.CurrentFrameIndex;
                    // If we've reached the end of one or more input sources, but not all,
                    // call pause instantly to kill the timer
                    if (forceTimerEnd)
                        Pause();
                }
                // this is the end of the clip, the next step will detect the anomaly
                if (_frameStore.CurrentFrameIndex == _frameStore.MaxFrameIndex)
                {
                    // The flag is left set, so the next Play restarts from frame 0.
                    _frameStore.FileEndReached = true;
                    Pause();
                }
            }
        }

        /// <summary>
        /// Edits one pane's frame offset while paused. On entry it records the current frame and
        /// the pane's existing offset, then computes an allowed range around that offset. The
        /// preview pane shows frame _baseFrame + offset. Accept stores the new offset and Cancel
        /// restores the old one; both return to Paused.
        /// </summary>
        private class AdjustingOffset : PlaybackState
        {
            private readonly int _offsetIndex;
            private readonly int _frameStart;
            private int _offsetValue;
            private readonly int _baseFrame;
            private readonly int _baseOffset;
            private int _offsetMax;
            private int _offsetMin;

            public AdjustingOffset(int viewIndex)
            {
                _offsetIndex = viewIndex;
                _frameStart = _frameStore.CurrentFrameIndex;
                _baseOffset = _frameStore.GetOffsetOf(_offsetIndex);
                _offsetValue = _baseOffset;
                // For example, current frame 100 with offset 10 gives a base of 90, so a trial
                // offset of 15 previews frame 105.
                _baseFrame = _frameStart - _baseOffset;
                // The pane's offset stays 0 while editing, and Accept or Cancel writes a value
                // back.
                _frameStore.AdjustOffsetOf(_offsetIndex, 0);
                CalculateOffsetRange();
            }

            public override void ScrubTo(int frame)
            {
                // Do nothing, scrubbing is disabled while setting offsets
            }

            public override void AcceptOffset()
            {
                _frameStore.AdjustOffsetOf(_offsetIndex, _offsetValue);
                _state = new Paused();
            }

            public override void CancelOffset()
            {
                _offsetValue = _baseOffset;
                _frameStore.AdjustOffsetOf(_offsetIndex, _baseOffset);
                UpdateOffsetPreview();
                _state = new Paused();
            }

            public override void UpdateOffset(int newOffset)
            {
                // Takes the value as given, with no check against _offsetMin or _offsetMax, and
                // fetches the preview frame.
                _offsetValue = newOffset;
                UpdateOffsetPreview();
            }

            /// <summary>
            /// The new value must stay inside the range and must keep current frame plus offset
            /// within the last index. Only the value event is raised; the preview pane is not
            /// refetched here.
            /// </summary>
            public override void IncrementOffset()
            {
                if (_offsetValue + 1 > _offsetMax)
                    return;
                if (_frameStore.CurrentFrameIndex + _offsetValue + 1 <= _frameStore.MaxFrameIndex)
                {
                    _offsetValue++;
                    OnOffsetValueChanged(_offsetValue);
                }
            }

            public override void DecrementOffset()
            {
                if (_offsetValue - 1 < _offsetMin)
                    return;
                if (_frameStore.CurrentFrameIndex + _offsetValue - 1 >= 0)
                {
                    _offsetValue--;
                    OnOffsetValueChanged(_offsetValue);
                }
            }

            public override bool ChangeOffsetOf(int playerIndex)
            {
                return false;
            }

            public override bool ReadyForAction()
            {
                return true;
            }

            // Private - internal working

            private void UpdateOffsetPreview()
            {
                _frameStore.UpdateOffsetPreviewPane(_offsetIndex, _baseFrame + _offsetValue);
            }

            private void CalculateOffsetRange()
            {
                // The window is 2 × roomToScrub wide around the current offset. For example, a max
                // index of 399 gives min(50, 99) = 50, and base 90 with offset 10 gives a window
                // from -40 to 60.
                var roomToScrub = Math.Min(50, _frameStore.MaxFrameIndex / 4);
                if ((_baseFrame + _offsetValue + roomToScrub) >= _frameStore.MaxFrameIndex)
                {
                    // Near the end the window is shifted down. For example, frame 380, offset 10
                    // and max index 399 give max = 29 and min = 10 - (100 - 19) = -71.
                    _offsetMax = _frameStore.MaxFrameIndex - _frameStart + _offsetValue;
                    _offsetMin = _offsetValue - (roomToScrub * 2 - (_offsetMax - _offsetValue));
                }
                else if ((_baseFrame + _offsetValue - roomToScrub) < 0)
                {
                    // Near the start, the lowest offset brings the preview to frame 0 and the top
                    // of the window is widened instead.
                    _offsetMin = -_baseFrame;
                    _offsetMax = roomToScrub * 2 + _offsetValue;
                }
                else
                {
                    _offsetMin = _offsetValue - roomToScrub;
                    _offsetMax = _offsetValue + roomToScrub;
                }
                // The range is raised before the value, so listeners have their bounds when the
                // value arrives.
                OnOffsetRangeChanged(_offsetMin, _offsetMax);
                OnOffsetValueChanged(_offsetValue);
            }
        }

        /// <summary>
        /// Each public call below is handled by whichever state is current, and that state may
        /// replace itself during the call.
        /// </summary>
        public void Play()
        {
            _state.Play();
        }

        public void Pause()
        {
            _state.Pause();
        }

        public void ScrubTo(int frame)
        {
            _state.ScrubTo(frame);
        }

        public void AcceptOffset()
        {
            _state.AcceptOffset();
        }

        public void CancelOffset()
        {
            _state.CancelOffset();
        }

        public void UpdateOffset(int newOffset)
        {
            _state.UpdateOffset(newOffset);
        }

        public void IncrementOffset()
        {
            _state.IncrementOffset();
        }

        public void DecrementOffset()
        {
            _state.DecrementOffset();
        }

        public bool ChangeOffsetOf(int playerIndex)
        {
            return _state.ChangeOffsetOf(playerIndex);
        }

        public bool ReadyForAction()
        {
            return _state.ReadyForAction();
        }

        public void ScrubToLast()
        {
            _state.ScrubToLast();
        }

        public bool IsPlaying()
        {
            return _frameStore.IsPlaying;
        }

        // Private

        private static int SecondsToFrameTick(float seconds)
        {
            // The result is truncated. For example, 0.5 s at 20 frames per second gives 10 ticks.
            return (int)(seconds * Settings.Default.DefaultFrameRate);
        }

        /// <summary>
        /// Each construction replaces the shared store and state and starts a new timing thread.
        /// The store must not be null.
        /// </summary>
        public GeckoPlayerController(ref IPlaybackFrameStore frameStoreToUse)
        {
            _frameStore = frameStoreToUse;
            _frameStore.DecoderLoaded += EnterPausedState;
            _state = new NoFileLoaded();
        }
    }
}
