/*
 * Tests the player's recording list built from a folder of files named name_ChN_ddMMyyyy_HHmmss.
 * Channel files that share a name and time make a single list item. The tests cover sorting by
 * name and date, and files left out for an impossible date, an unplayable extension or a duplicate
 * channel. They also cover the folder watcher adding and removing items as files appear and are
 * deleted.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Gecko.Tests.Player
{
    public class FolderTests : PlayerFixture
    {
        [Fact]
        public void OpenFolderListsOneItemPerRecordingAndSortsByNameOrDate()
        {
            Mjpg("cam_Ch0_16112020_103356", 3);
            Mraw("cam_Ch1_16112020_103356", 3);
            Mraw("alpha_Ch0_17112020_090000", 3);
            // The name fits the pattern but .txt is not a recording, so the folder still gives
            // only two items.
            File.WriteAllText(Path.Combine(Dir, "notes_Ch0_18112020_090000.txt"), "");
            Open().OpenFolder(Dir);
            // cam's two channels make one item and alpha makes the other.
            Assert.Equal(2, Form.GroupList.Items.Count);

            Form.SortBy(0);
            Assert.Equal("alpha", Form.GroupList.Items[0].Text);
            // By date, cam (16 Nov 2020) comes before alpha (17 Nov 2020).
            Form.SortBy(1);
            Assert.Equal("cam", Form.GroupList.Items[0].Text);
            // Sorting by the same column again reverses the order.
            Form.SortBy(1);
            Assert.Equal("alpha", Form.GroupList.Items[0].Text);
        }

        [Fact]
        public void FileWithAnImpossibleDateIsLeftOutAndTheGoodRecordingsListed()
        {
            // 31022024 would be 31 February, which does not exist; the file is skipped and the
            // form stays open.
            Mjpg("echo_Ch0_31022024_100000", 2);
            Mjpg("good_Ch0_16112020_103356", 2);
            Open().OpenFolder(Dir);
            Assert.Equal("good", Form.GroupList.Items.Cast<System.Windows.Forms.ListViewItem>().Single().Text);
            Assert.True(Form.Visible);
        }

        [Fact]
        public void ChannelCopyInAnotherFormatIsLeftOut()
        {
            Mjpg("cam_Ch0_16112020_103356", 3);
            // Channel 0 exists as both .mjpg and .mraw; only one copy becomes a pane, so there are
            // two panes, not three.
            Mraw("cam_Ch0_16112020_103356", 3);
            Mraw("cam_Ch1_16112020_103356", 3);
            Open().OpenFolder(Dir);
            Form.LoadGroup(0);
            Assert.Equal(2, Form.Store.NumberOfPanes);
        }

        [Fact]
        public void DeletingOneChannelKeepsTheRecordingSelectedAndTheChannelCanComeBack()
        {
            Mraw("late_Ch0_16112020_120000", 2);
            var ch1 = Mjpg("late_Ch1_16112020_120000", 2);
            Open().OpenFolder(Dir);
            // Selected before the change, so the test can check that the selection survives the
            // refresh.
            Form.GroupList.Items[0].Selected = true;
            File.Delete(ch1);
            // The watcher reports in order, so a new recording listed means the deletion was seen.
            Mraw("next_Ch0_17112020_120000", 2);
            WaitFor(() => Form.GroupList.Items.Count == 2);
            Assert.True(Form.GroupList.Items[0].Selected);

            // Channel 1 comes back, and a further new recording again marks that the watcher has
            // caught up.
            Mjpg("late_Ch1_16112020_120000", 2);
            Mraw("last_Ch0_18112020_120000", 2);
            WaitFor(() => Form.GroupList.Items.Count == 3);
            Form.LoadGroup(0);
            Assert.Equal(2, Form.Store.NumberOfPanes);
        }

        [Fact]
        public void WatchedFolderListFollowsNewAndDeletedRecordings()
        {
            // The folder is opened while empty, so any item can only come from the watcher.
            Open().OpenFolder(Dir);
            var ch0 = Mraw("late_Ch0_16112020_120000", 2);
            var ch1 = Mjpg("late_Ch1_16112020_120000", 2);
            WaitFor(() => Form.GroupList.Items.Count == 1);
            Assert.Equal("late", Form.GroupList.Items.Cast<System.Windows.Forms.ListViewItem>().Single().Text);
            File.Delete(ch0);
            File.Delete(ch1);
            WaitFor(() => Form.GroupList.Items.Count == 0);
        }
    }
}
