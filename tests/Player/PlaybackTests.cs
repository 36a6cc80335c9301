/*
 * Playback tests on PlayerFixture's window that read the shown frame back from a pane's grey
 * level. They cover loading groups, colour formats, play, pause, scrubbing, playback speed, quick
 * preview and per-pane offsets. FramesShownWhile subscribes to the store's NewFramePosition event
 * only while an action runs and returns every position announced. The list is locked on each add
 * and each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Gecko.Tests.Player
{
    public class PlaybackTests : PlayerFixture
    {
        /// <summary>The frame positions the store announces while <paramref name="during"/> runs.</summary>
        private List<int> FramesShownWhile(Action<List<int>> during)
        {
            var shown = new List<int>();
            GeckoPlayer.FrameHandler record = f => { lock (shown) shown.Add(f); };
            // Subscribed only for the action's duration, so positions announced while the window
            // loaded are not counted.
            Form.Store.NewFramePosition += record;
            during(shown);
            Form.Store.NewFramePosition -= record;
            return shown;
        }

        // Quick preview shows the last frame, then the first.
        private static void WaitForLastThenFirst(List<int> shown)
        {
            // "4,0" means the last of five frames was announced directly before the first. With
            // five frames no index has two digits, so the match cannot come from a longer number.
            WaitFor(() => { lock (shown) return string.Join(",", shown).Contains("4,0"); });
        }

        [Fact]
        public void LoadingARecordingFillsOnePanePerChannel()
        {
            Mjpg("cam_Ch0_16112020_103356", 5);
            Mraw("cam_Ch1_16112020_103356", 5);
            Open().OpenFolder(Dir);
            // The item's Tag holds the group index that LoadGroup takes.
            Form.LoadGroup((int)Form.GroupList.Items[0].Tag);
            WaitFor(() => Form.Panes[0].Image != null && Form.Panes[1].Image != null);
            Assert.Equal(2, Form.Store.NumberOfPanes);
            // Only two channels, so the third pane is hidden.
            Assert.False(Form.Panes[2].Visible);
            Assert.Equal(0, ShownFrame(1));
            // The counter is one-based: frame index 0 of 5 shows as "1/5".
            WaitFor(() => Form.Counter.Text == "1/5");
        }

        [Fact]
        public void AnotherRecordingShowsItsFirstFrameAndAFailedLoadKeepsThePane()
        {
            Mjpg("a_Ch0_16112020_103356", 5);
            Mraw("a_Ch1_16112020_103356", 5);
            Mraw("b_Ch0_17112020_103356", 3);
            Mjpg("b_Ch1_17112020_103356", 3);
            Open().OpenFolder(Dir);
            Form.LoadGroup(0);
            // Moved off frame 0, so the next load has to reset the position itself.
            Form.Controller.ScrubTo(3);
            Form.LoadGroup(1);
            Pump(300);
            // Recording b starts at its own first frame, not at the 3 left from a.
            Assert.Equal(new[] { 0, 0 }, new[] { ShownFrame(0), ShownFrame(1) });

            var empty = System.IO.Path.Combine(Dir, "c_Ch0_18112020_103356.mraw");
            // A zero-byte .mraw fails to load; the status reports it and pane 0 keeps showing
            // frame 0 of b.
            System.IO.File.WriteAllText(empty, "");
            Form.LoadFiles(new List<string> { empty });
            Pump(300);
            Assert.StartsWith("Cannot load: ", Form.Status.Text);
            Assert.Equal(0, ShownFrame(0));
        }

        [Fact]
        public void BayerAndRgb16RecordingsAreShown()
        {
            Open(Mraw("a_Ch0_16112020_103356", 3, Gecko.RawImages.COLORTYPE.RGB16), Mraw("a_Ch1_16112020_103356", 3, Gecko.RawImages.COLORTYPE.BAYERRG));
            Form.Controller.ScrubTo(2);
            Assert.Equal(new[] { 2, 2 }, new[] { ShownFrame(0), ShownFrame(1) });
            // Frame 2 stores Level(2) = 50 in each channel's high byte, so the centre pixel shows
            // grey 50, 50, 50.
            Assert.Equal(System.Drawing.Color.FromArgb(Level(2), Level(2), Level(2)), ((System.Drawing.Bitmap)Form.Panes[0].Image).GetPixel(W / 2, H / 2));
        }

        [Fact]
        public void PlayRunsToTheLastFrameAndStops()
        {
            Open(Mraw("a_Ch0_16112020_103356", 5));
            Form.Controller.Play();
            // Waits for both the store's end-of-file flag and playback to have stopped.
            WaitFor(() => Form.Store.FileEndReached && !Form.Controller.IsPlaying());
            // Five frames end at index 4.
            Assert.Equal(4, Form.Store.CurrentFrameIndex);
            Assert.Equal(4, ShownFrame(0));
        }

        [Fact]
        public void PauseHoldsTheCurrentFrame()
        {
            Open(Mjpg("a_Ch0_16112020_103356", 12));
            Form.Controller.Play();
            // Waits until playback has moved at least two frames, so the pause falls partway
            // through the clip.
            WaitFor(() => Form.Store.CurrentFrameIndex >= 2);
            Form.Controller.Pause();
            var frame = Form.Store.CurrentFrameIndex;
            // 300 ms of pumping would give a running player time to move the index.
            Pump(300);
            Assert.Equal(frame, Form.Store.CurrentFrameIndex);
            Assert.False(Form.Controller.IsPlaying());
        }

        [Fact]
        public void ScrubShowsTheChosenFrameAndJumpsToTheEnd()
        {
            Open(Mjpg("a_Ch0_16112020_103356", 5));
            Form.Controller.ScrubTo(3);
            Assert.Equal(3, ShownFrame(0));
            // Frame index 3 shows as "4/5".
            Assert.Equal("4/5", Form.Counter.Text);
            Form.Controller.ScrubToLast();
            Assert.Equal(4, ShownFrame(0));
            Assert.Equal("5/5", Form.Counter.Text);
        }

        [Fact]
        public void SkipToTheEndWhilePlayingStaysAtTheEnd()
        {
            Open(Mjpg("a_Ch0_16112020_103356", 12));
            var shown = FramesShownWhile(_ =>
            {
                Form.Controller.Play();
                WaitFor(() => Form.Store.CurrentFrameIndex >= 2);
                Form.Controller.ScrubToLast();
                WaitFor(() => !Form.Controller.IsPlaying());
            });
            // Every position announced from the first 11 onward must also be 11, so play does not
            // continue from an earlier frame after the jump.
            Assert.All(shown.SkipWhile(f => f != 11), f => Assert.Equal(11, f));
            Assert.Equal(11, ShownFrame(0));
        }

        [Fact]
        public void FasterSpeedStopsWhenTheShorterChannelEnds()
        {
            Open(Mjpg("a_Ch0_16112020_103356", 10), Mjpg("a_Ch1_16112020_103356", 5));
            Form.Controller.SetPlaybackSpeed(3);
            Form.Controller.Play();
            WaitFor(() => !Form.Controller.IsPlaying());
            // Each channel ends on its own last index: 9 of ten frames and 4 of five.
            Assert.Equal(new[] { 9, 4 }, new[] { ShownFrame(0), ShownFrame(1) });

            // The same check with .mraw files, loaded into the open window through LoadFiles.
            Form.LoadFiles(new List<string> { Mraw("b_Ch0_16112020_103356", 10), Mraw("b_Ch1_16112020_103356", 5) });
            Form.Controller.SetPlaybackSpeed(3);
            Form.Controller.Play();
            WaitFor(() => !Form.Controller.IsPlaying());
            Assert.Equal(new[] { 9, 4 }, new[] { ShownFrame(0), ShownFrame(1) });
        }

        [Fact]
        public void FasterSpeedSkipsFrames()
        {
            Open(Mraw("a_Ch0_16112020_103356", 10));
            var shown = FramesShownWhile(_ =>
            {
                Form.Controller.SetPlaybackSpeed(3);
                Form.Controller.Play();
                WaitFor(() => !Form.Controller.IsPlaying());
            });
            // At speed 3 from frame 0, ten frames give the steps 3, 6 and 9. Position 0 was
            // already shown at load and is not announced again.
            Assert.Equal(new[] { 3, 6, 9 }, shown);
        }

        [Fact]
        public void QuickPreviewOnLoadShowsLastThenFirstFrame()
        {
            // Set before Open so the new window sees it; PlayerFixture.Dispose reloads the
            // settings afterwards.
            GeckoPlayer.Properties.Settings.Default.EnterQuickPreviewOnLoad = true;
            Open(Mraw("a_Ch0_16112020_103356", 5));
            FramesShownWhile(WaitForLastThenFirst);
        }

        [Fact]
        public void QuickPreviewOfTwoChannelsJumpsOncePerStep()
        {
            GeckoPlayer.Properties.Settings.Default.EnterQuickPreviewOnLoad = true;
            Open(Mraw("a_Ch0_16112020_103356", 5), Mraw("a_Ch1_16112020_103356", 5));
            var shown = FramesShownWhile(WaitForLastThenFirst);
            // With two panes, each step is still announced once, so the last position never
            // appears twice in a row.
            Assert.DoesNotContain("4,4", string.Join(",", shown));
        }

        [Fact]
        public void OffsetMovesOnePaneOnAcceptAndCancelKeepsIt()
        {
            Mraw("a_Ch0_16112020_103356", 10);
            Mraw("a_Ch1_16112020_103356", 10);
            Open().OpenFolder(Dir);
            Form.LoadGroup(0);
            Form.Controller.ScrubTo(2);

            // The offset goes to pane 1; pane 0 stays at the scrubbed frame 2.
            Form.ChooseOffsetPane(1);
            Assert.True(Form.Offset.Enabled);
            Form.Offset.Value = 2;
            // Offset 2 on top of frame 2 shows frame 4 in pane 1 at once, before it is accepted.
            Assert.Equal(4, ShownFrame(1));
            Assert.Equal(2, ShownFrame(0));
            Form.Controller.AcceptOffset();
            Assert.Equal(2, Form.Store.GetOffsetOf(1));

            Form.ChooseOffsetPane(1);
            Form.Offset.Value = 1;
            // Cancel drops the new value 1 and keeps the accepted offset of 2.
            Form.Controller.CancelOffset();
            Assert.Equal(2, Form.Store.GetOffsetOf(1));

            Form.Controller.Play();
            Form.ChooseOffsetPane(1);
            // While playing, choosing an offset pane is refused with this status.
            Assert.Equal("Offset needs a paused player and a loaded pane", Form.Status.Text);
        }
    }
}
