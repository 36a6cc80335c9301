/*
 * Tests the recorder form's video codec tool button by calling its click handler by name through
 * the shared RecorderFixture. One test picks each of two codecs in the dialog and checks that the
 * closing click writes the choice to Settings.Default. It then records a few frames and searches
 * the AVI bytes for the matching kind of chunk. The other two tests check that a saved container
 * value survives making the dialog, and that an admin password puts a password dialog in front of
 * the codec dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Gecko.Properties;
using Xunit;

namespace Gecko.Tests
{
    /// <summary>The codec dialog and the password lock as Form1's tool bar reaches them.</summary>
    public class SettingsTests : IClassFixture<RecorderFixture>
    {
        /// <summary>
        /// Shared by every test in this class, so state a test leaves on the recorder form is seen
        /// by the next one.
        /// </summary>
        readonly RecorderFixture _rec;
        public SettingsTests(RecorderFixture rec) { _rec = rec; }

        /// <summary>
        /// Read from the form's m_FormCodecs field on each use, so a test always sees the dialog
        /// instance the form holds at that moment.
        /// </summary>
        FormCodec Codecs { get { return _rec.Field<FormCodec>("m_FormCodecs"); } }

        /// <summary>
        /// Calls a form event handler by name with a null sender and empty args, as a tool bar
        /// click would.
        /// </summary>
        void Click(string handler) { _rec.Call(handler, null, EventArgs.Empty); }

        [Fact]
        public void CodecChosenInTheDialogGoesToTheSettingsAndTheNextRecording()
        {
            // A new, uniquely named folder, so the recorded file is the only one in it and is
            // removed with the folder.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gecko-codec-" + Guid.NewGuid().ToString("N"))).FullName;
            // Recording list index 0 below needs exactly one camera. The shared fixture may
            // already have one connected, so it connects only when the count differs.
            if (_rec.Field<int>("m_nConnectedCameras") != 1)
                _rec.Connect(1);
            Settings.Default.szDefaultFolderPath = dir;
            _rec.Ui(f => _rec.Field<ComboBoxCompression>("comboCompression").SetSelectedCompressionMode(COMPRESSIONMODES.CM_DSHW_AVI));
            try
            {
                foreach (string codec in new[] { "Motion JPEG (AVI)", "Uncompressed (AVI)" })
                {
                    // The first click opens the dialog. The second click, after the choice is
                    // made, closes it and stores the settings that the asserts check.
                    Click("tsbVideoCodec_Click");
                    Assert.True(_rec.Ui(f => Codecs.Visible));
                    // Looked up by its display text, so the test does not depend on where each
                    // codec sits in the list.
                    int index = _rec.Ui(f => Codecs.m_CodecsList.Items.IndexOf(codec));   // the list comes from the recorder core
                    Assert.True(index >= 0);
                    _rec.Ui(f => { Codecs.m_CodecsList.SelectedIndex = index; Codecs.nudMJPGThreads.Value = 3; });
                    Click("tsbVideoCodec_Click");
                    Assert.False(_rec.Ui(f => Codecs.Visible));
                    // DefaultCodec stores the list index, not the codec name.
                    Assert.Equal(index, Settings.Default.DefaultCodec);
                    Assert.Equal(3, Settings.Default.nMJPGThreads);

                    _rec.Call("PrepareAndStartRecordingList", new List<int> { 0 });
                    RecorderFixture.WaitFor(() => _rec.Form.m_RInfo[0].NumRecordedFrames >= 3, 10000);
                    _rec.Call("StopRecordingList", new List<int> { 0 }, false);
                    // ASCII decoding keeps the four-letter chunk ids searchable as substrings.
                    string avi = Encoding.ASCII.GetString(File.ReadAllBytes(_rec.Form.m_RInfo[0].szFilename));
                    // Index 0 expects only compressed chunks and any other index only uncompressed
                    // ones, so this relies on Motion JPEG being first in the list.
                    Assert.Contains(index == 0 ? "00dc" : "00db", avi);   // compressed or uncompressed frame chunks
                    Assert.DoesNotContain(index == 0 ? "00db" : "00dc", avi);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SavedContainerIsKeptWhenTheCodecDialogIsMade()
        {
            // Set to 1, not the 0 restored in finally, so the check can tell a kept value from a
            // reset one.
            Settings.Default.nCodecContainer = 1;
            try
            {
                // As Form1's constructor makes the dialog and then loads its settings.
                Assert.Equal(1, _rec.Ui(f => { using (var codecs = new FormCodec(f)) { codecs.LoadMySettings(); return codecs.GetVidContainer(); } }));
                // Making and loading the dialog must not have written another value back into the
                // settings.
                Assert.Equal(1, Settings.Default.nCodecContainer);
            }
            finally { Settings.Default.nCodecContainer = 0; }
        }

        [Fact]
        public void LockedToolAsksForThePasswordAndStaysShutWithoutIt()
        {
            // Both the stored setting and FormPassword's key are set, so the click meets the lock.
            Settings.Default.szAdminPassword = "s3cret";
            FormPassword.SetKey(Settings.Default.szAdminPassword);
            // The fixture's count of closed dialogs before the click, so exactly one new dialog
            // can be checked.
            int dialogs = _rec.DialogsClosed;
            try
            {
                Click("tsbVideoCodec_Click");   // the password dialog is closed unanswered
                Assert.Equal(dialogs + 1, _rec.DialogsClosed);
                Assert.StartsWith("FormPassword", _rec.LastDialog);
                Assert.False(_rec.Ui(f => Codecs.Visible));
            }
            finally
            {
                // Cleared in finally so a failed assert does not leave later tests behind the
                // lock.
                Settings.Default.szAdminPassword = "";
                FormPassword.SetKey("");
            }
            Click("tsbVideoCodec_Click");   // no lock: the dialog opens without asking
            // The count has not moved since the locked click, so no password dialog came up this
            // time.
            Assert.Equal(dialogs + 1, _rec.DialogsClosed);
            Assert.True(_rec.Ui(f => Codecs.Visible));
            // Closes the dialog again so the shared form is left as it was found.
            Click("tsbVideoCodec_Click");
        }
    }
}
