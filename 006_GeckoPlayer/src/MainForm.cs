using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GeckoPlayer.Properties;

namespace GeckoPlayer
{
    /// <summary>
    /// The player window: the recording list of a folder, 1, 2 or 4 panes, transport, speed and
    /// per-pane offset controls, and a menu for folder, export, snapshot and settings.
    /// </summary>
    public class MainForm : Form
    {
        private readonly string[] _startFiles;
        internal readonly PlayerFrameStore Store = new PlayerFrameStore();
        private readonly IPlayerUI _ui;
        private readonly LayoutManager _layout = new LayoutManager();
        private readonly GeckoPlayerFactory _factory = new GeckoPlayerFactory();
        private readonly HashSet<string> _knownFiles = new HashSet<string>();
        internal readonly GeckoPlayerController Controller;
        internal readonly PictureBox[] Panes = new PictureBox[4];
        internal MenuStrip MenuBar;
        internal ListView GroupList;
        internal Label Counter, Status;
        internal TrackBar Scrub, Speed, Offset;
        private Panel _bar;
        private Button _play;
        private Control[] _transport, _offsetButtons, _offsetControls;
        private FileGrouping _groups;
        private FileSystemWatcher _fileSystemWatcher;
        private FolderWatcher _watcher;
        private NameComparer _nameComparer;
        private DateComparer _dateComparer;
        private bool _aspectSet, _exitChosen;

        public MainForm(string[] startFiles)
        {
            _startFiles = startFiles;
            _ui = Store;
            InitializeComponent();
            for (var i = 0; i < Panes.Length; i++)
            {
                // Each closure needs its own copy of the index; capturing i would give every
                // callback the final value.
                var pane = i;
                // Frames arrive off the UI thread, so the pane update is posted to the window.
                _ui.AddImageCallback(bmp => BeginInvoke((Action)(() => ShowFrame(pane, bmp))));
                _layout.AddCallback(r => Panes[pane].Bounds = r, i + 1);
            }
            _ui.NumberOfPanes = 1;
            _layout.UpdateViewCount(1);
            // A ref argument needs a variable of exactly the parameter type, so the store goes
            // through a local of the interface type.
            IPlaybackFrameStore frameStore = Store;
            Controller = new GeckoPlayerController(ref frameStore);
            _ui.NewFramePosition += OnFrameEvent;
            _ui.NewClipLength += OnFrameEvent;
            _ui.RefreshUI += OnRefresh;
            _ui.PlayStateChangeEvent += OnPlayState;
            Controller.OffsetRangeChangeEvent += OnOffsetRange;
            Controller.OffsetValueChangeEvent += OnOffsetValue;

            if (Settings.Default.StartMaximised)
                WindowState = FormWindowState.Maximized;
            MenuBar.Visible = Settings.Default.MenuVisibleOnStartup;
            GroupList.Visible = Settings.Default.GroupListEnabled;
            EnableControls();
        }

        private void InitializeComponent()
        {
            Text = "Gecko Player";
            ClientSize = new Size(1000, 680);
            BackColor = Color.DimGray;
            for (var i = 0; i < Panes.Length; i++)
            {
                Panes[i] = new PictureBox { BackColor = Color.Black, SizeMode = PictureBoxSizeMode.Zoom, Visible = i == 0 };
                Controls.Add(Panes[i]);
            }

            MenuBar = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open folder...", null, (s, e) => ChooseFolder());
            var export = new ToolStripMenuItem("&Export pane");
            for (var i = 0; i < Panes.Length; i++)
            {
                var pane = i;
                export.DropDownItems.Add("Pane " + (i + 1) + "...", null, (s, e) => ChooseExport(pane));
            }
            export.DropDownOpening += (s, e) =>
            {
                for (var i = 0; i < Panes.Length; i++)
                    export.DropDownItems[i].Enabled = i < _ui.NumberOfPanes;
            };
            file.DropDownItems.Add(export);
            file.DropDownItems.Add("Save &snapshot...", null, (s, e) => ChooseSnapshot());
            file.DropDownItems.Add("Se&ttings...", null, (s, e) => ShowSettings());
            file.DropDownItems.Add("E&xit", null, (s, e) => { _exitChosen = true; Close(); });
            MenuBar.Items.Add(file);
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Show/hide menu", null, (s, e) => { MenuBar.Visible = !MenuBar.Visible; Relayout(); });

            GroupList = new ListView { Dock = DockStyle.Left, Width = 260, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
            GroupList.Columns.Add("Recording", 130);
            GroupList.Columns.Add("Date", 125);
            GroupList.ColumnClick += (s, e) => SortBy(e.Column);
            GroupList.ItemActivate += (s, e) => LoadGroup((int)GroupList.SelectedItems[0].Tag);

            _bar = new Panel { Dock = DockStyle.Bottom, Width = ClientSize.Width, Height = 96 };
            Scrub = new TrackBar { Location = new Point(4, 4), Width = 880, AutoSize = false, Height = 30, TickStyle = TickStyle.None, Maximum = 0, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
            Scrub.Scroll += (s, e) => Controller.ScrubTo(Scrub.Value);
            Counter = new Label { Location = new Point(890, 8), Width = 106, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            var toStart = new Button { Text = "|<", Width = 36 };
            toStart.Click += (s, e) => Controller.ScrubTo(0);
            _play = new Button { Text = "Play", Width = 56 };
            _play.Click += (s, e) => { if (Controller.IsPlaying()) Controller.Pause(); else Controller.Play(); };
            var toEnd = new Button { Text = ">|", Width = 36 };
            toEnd.Click += (s, e) => Controller.ScrubToLast();
            Speed = new TrackBar { Minimum = -2, Maximum = 4, Width = 110, AutoSize = false, Height = 30, TickStyle = TickStyle.None };
            Speed.Scroll += (s, e) => Controller.SetPlaybackSpeed(Speed.Value);
            _offsetButtons = Enumerable.Range(0, Panes.Length).Select(i => new Button { Text = "Offset " + (i + 1), Width = 62 }).ToArray();
            for (var i = 0; i < _offsetButtons.Length; i++)
            {
                var pane = i;
                _offsetButtons[i].Click += (s, e) => ChooseOffsetPane(pane);
            }
            Offset = new TrackBar { Width = 140, AutoSize = false, Height = 30, TickStyle = TickStyle.None };
            Offset.ValueChanged += (s, e) => Controller.UpdateOffset(Offset.Value);
            var minus = new Button { Text = "-", Width = 26 };
            minus.Click += (s, e) => Controller.DecrementOffset();
            var plus = new Button { Text = "+", Width = 26 };
            plus.Click += (s, e) => Controller.IncrementOffset();
            var accept = new Button { Text = "Accept", Width = 58 };
            accept.Click += (s, e) => { Controller.AcceptOffset(); EnableControls(); };
            var cancel = new Button { Text = "Cancel", Width = 58 };
            cancel.Click += (s, e) => { Controller.CancelOffset(); EnableControls(); };
            Status = new Label { AutoSize = true, Location = new Point(4, 76) };
            _transport = new Control[] { Scrub, toStart, _play, toEnd, Speed };
            _offsetControls = new Control[] { Offset, minus, plus, accept, cancel };
            var x = 4;
            foreach (var control in new Control[] { toStart, _play, toEnd, new Label { Text = "Speed", Width = 40 }, Speed }
                         .Concat(_offsetButtons).Concat(_offsetControls))
            {
                control.Location = new Point(x, 42);
                x += control.Width + 4;
                _bar.Controls.Add(control);
            }
            _bar.Controls.Add(Scrub);
            _bar.Controls.Add(Status);
            _bar.Controls.Add(Counter);

            Controls.Add(GroupList);
            Controls.Add(_bar);
            Controls.Add(MenuBar);
            MainMenuStrip = MenuBar;
            Resize += (s, e) => Relayout();
            Load += OnLoad;
            // Child controls report themselves visible only once the window shows.
            Shown += (s, e) => Relayout();
            // With BlockFormClosing only the menu's Exit closes the window.
            FormClosing += (s, e) => e.Cancel = Settings.Default.BlockFormClosing && e.CloseReason == CloseReason.UserClosing && !_exitChosen;
            FormClosed += OnFormClosed;
        }

        /// <summary>
        /// Start files wait for Load because the frame callbacks use BeginInvoke, which needs the
        /// window's handle.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            if (_startFiles.Length > 0)
                LoadFiles(_startFiles.ToList());
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // The store and controller events are static: leave them for the next window.
            _ui.NewFramePosition -= OnFrameEvent;
            _ui.NewClipLength -= OnFrameEvent;
            _ui.RefreshUI -= OnRefresh;
            _ui.PlayStateChangeEvent -= OnPlayState;
            Controller.OffsetRangeChangeEvent -= OnOffsetRange;
            Controller.OffsetValueChangeEvent -= OnOffsetValue;
            // The controller is disposed only after its events are unhooked.
            Controller.Dispose();
            if (_watcher != null)
                _watcher.Dispose();
        }

        private void Relayout()
        {
            // Panes are drawn inside the space left by the group list on the left, the menu on top
            // and the bar at the bottom.
            _layout.DrawLimits = new Padding(GroupList.Visible ? GroupList.Width : 0, MenuBar.Visible ? MenuBar.Height : 0, 0, _bar.Height);
            _layout.NewWindowSize(ClientSize.Width, ClientSize.Height);
        }

        private void ShowFrame(int pane, Bitmap frame)
        {
            // The old bitmap is disposed only after the pane stops showing it.
            var old = Panes[pane].Image;
            Panes[pane].Image = frame;
            if (old != null)
                old.Dispose();
            // The aspect ratio is taken once per load, from the first frame of pane 0. LoadFiles
            // resets _aspectSet.
            if (pane == 0 && frame != null && !_aspectSet)
            {
                _aspectSet = true;
                _layout.UpdateAspectRatio(frame.Width / (float)frame.Height);
            }
        }

        // Store events come from the play thread.
        private void OnFrameEvent(int value)
        {
            BeginInvoke((Action)UpdateCounter);
        }

        private void OnRefresh()
        {
            BeginInvoke((Action)UpdateCounter);
        }

        private void OnPlayState(bool isPlaying)
        {
            BeginInvoke((Action)(() => _play.Text = isPlaying ? "Pause" : "Play"));
        }

        private void UpdateCounter()
        {
            // CurrentFrame counts from 1 and Scrub counts from 0. Frame 1 of 250 gives Value 0 and
            // Maximum 249, and Math.Min keeps Value within Maximum.
            Scrub.Maximum = _ui.TotalFrameCount - 1;
            Scrub.Value = Math.Min(_ui.CurrentFrame - 1, Scrub.Maximum);
            Counter.Text = _ui.CurrentFrame + "/" + _ui.TotalFrameCount;
        }

        private void OnOffsetRange(int min, int max)
        {
            Offset.SetRange(min, max);
        }

        private void OnOffsetValue(int value)
        {
            Offset.Value = value;
        }

        private void EnableControls(bool adjustingOffset = false)
        {
            foreach (var control in _transport)
                control.Enabled = Controller.ReadyForAction() && !adjustingOffset;
            // Offset buttons are enabled only for panes that are shown.
            for (var i = 0; i < _offsetButtons.Length; i++)
                _offsetButtons[i].Enabled = Controller.ReadyForAction() && !adjustingOffset && i < _ui.NumberOfPanes;
            foreach (var control in _offsetControls)
                control.Enabled = adjustingOffset;
        }

        internal void ChooseOffsetPane(int pane)
        {
            if (Controller.ChangeOffsetOf(pane))
                EnableControls(true);
            else
                Status.Text = "Offset needs a paused player and a loaded pane";
        }

        private void ChooseFolder()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = Environment.CurrentDirectory })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenFolder(dialog.SelectedPath);
        }

        /// <summary>
        /// Lists the recordings of a folder and keeps the list live while files come and go.
        /// </summary>
        internal void OpenFolder(string folder)
        {
            // On the first open there is no watcher yet.
            if (_watcher != null)
            {
                _watcher.Dispose();
                _fileSystemWatcher.Dispose();
            }
            // Known paths are cleared so that files of the new folder are added even if their
            // paths were seen before.
            _knownFiles.Clear();
            GroupList.Items.Clear();
            // While a sorter is set, added items are placed in sorted order rather than group
            // order.
            GroupList.ListViewItemSorter = null;
            _groups = new FileGrouping();
            _groups.NewGroupCreated += AddGroupItem;
            _groups.GroupRemoved += name => RebuildGroupList();
            _dateComparer = new DateComparer(ref _groups, 1);
            _nameComparer = new NameComparer(0);
            // SynchronizingObject raises the watcher's events on the UI thread, so the handlers
            // may touch controls.
            _fileSystemWatcher = new FileSystemWatcher(folder) { SynchronizingObject = this, EnableRaisingEvents = true };
            _watcher = new FolderWatcher(_fileSystemWatcher);
            _watcher.RecordingFileAdded += AddRecordingFile;
            // Only files that were accepted are removed from the groups.
            _watcher.RecordingFileRemoved += path => { if (_knownFiles.Remove(path)) _groups.RemoveFile(path); };
            _watcher.RecordingFileLocked += path => Status.Text = "Recording in progress: " + Path.GetFileName(path);
            var files = Directory.GetFiles(folder);
            // Ordinal sorting makes the order of adding independent of culture and of the order
            // GetFiles returns.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var path in files)
                AddRecordingFile(path);
            Text = "Gecko Player - " + folder;
        }

        private void AddRecordingFile(string path)
        {
            // The watcher reports a file again on every change. A name with an impossible date
            // (31 February) is left out, whether the folder was opened or the file came later, and
            // is not kept as known, so its deletion does not ask the groups to remove it.
            if (_factory.FileExtensionSupported(Path.GetExtension(path)) && _knownFiles.Add(path))
                try { _groups.AddNewFile(path); } catch (FormatException) { _knownFiles.Remove(path); }
        }

        private void AddGroupItem(FileGrouping.GroupedFiles group, int index)
        {
            // Tag holds the group index that LoadGroup reads. A null name shows as empty.
            GroupList.Items.Add(new ListViewItem(new[] { group.UserFacingName ?? "", group.RecordingDateTime.ToString("dd/MM/yyyy HH:mm:ss") }) { Tag = index });
        }

        /// <summary>
        /// A removal shifts the group indexes the items hold, so the list is made again.
        /// </summary>
        private void RebuildGroupList()
        {
            GroupList.Items.Clear();
            try
            {
                // The loop ends when GetGroup throws past the last group.
                for (var i = 0; ; i++)
                    AddGroupItem(_groups.GetGroup(i), i);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        internal void SortBy(int column)
        {
            if (column == 0)
            {
                // Clicking the same column again flips the order; another column starts ascending.
                _nameComparer.SortOrder = GroupList.ListViewItemSorter == _nameComparer && _nameComparer.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                GroupList.ListViewItemSorter = _nameComparer;
            }
            else
            {
                _dateComparer.SortOrder = GroupList.ListViewItemSorter == _dateComparer && _dateComparer.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                GroupList.ListViewItemSorter = _dateComparer;
            }
            GroupList.Sort();
        }

        internal void LoadGroup(int groupIndex)
        {
            // The list is copied so that sorting it leaves the group's own list unchanged.
            var files = new List<string>(_groups.GetGroup(groupIndex).pathList);
            files.Sort(StringComparer.Ordinal);
            LoadFiles(files);
        }

        /// <summary>
        /// Loads up to four files into 1, 2 or 4 panes; files that are missing or of another type
        /// are left out.
        /// </summary>
        internal void LoadFiles(List<string> files)
        {
            // Playback is paused before the decoders are replaced.
            Controller.Pause();
            List<string> valid;
            _factory.CheckInputFileList(files, 4, out valid);
            if (valid.Count == 0)
            {
                Status.Text = "No playable recording";
                return;
            }
            // Three files take four panes.
            var panes = valid.Count == 1 ? 1 : valid.Count == 2 ? 2 : 4;
            _ui.NumberOfPanes = panes;
            _layout.UpdateViewCount(panes);
            for (var i = 0; i < Panes.Length; i++)
                Panes[i].Visible = i < panes;
            _aspectSet = false;
            try
            {
                // A null decoder empties its pane, so 3 files leave the fourth pane blank.
                var decoders = new IFormatPlayback[panes];
                // With 3 files the array has 4 slots and 3 are filled. Math.Min keeps the copy
                // within the four panes.
                Array.Copy(_factory.MultipleDecoderFactory(valid.Take(4).ToArray()), decoders, Math.Min(4, valid.Count));
                _ui.AddMultiple(decoders);
                Status.Text = string.Join(", ", valid.Take(4).Select(Path.GetFileName));
            }
            catch (Exception ex)
            {
                Status.Text = "Cannot load: " + ex.Message;
            }
            Controller.SetPlaybackSpeed(Speed.Value);
            EnableControls();
        }

        private void ChooseExport(int pane)
        {
            using (var dialog = new SaveFileDialog { Filter = "AVI video (*.avi)|*.avi|Bitmaps, one per frame (*.bmp)|*.bmp" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportPane(pane, dialog.FileName);
        }

        /// <summary>
        /// Writes every frame of one pane to .avi or .bmp; returns the number of frames written.
        /// </summary>
        internal int ExportPane(int pane, string fileName)
        {
            // The finally block restores the store's state and the speed even when the transcoder
            // throws.
            Controller.Pause();
            var source = _ui.SelectPaneForExport(pane);
            if (source == null)
            {
                Status.Text = "Pane " + (pane + 1) + " is empty";
                return 0;
            }
            try
            {
                var frames = _factory.TranscoderFactory(fileName).Transcode(source, pane);
                Status.Text = frames + " frames exported to " + fileName;
                return frames;
            }
            catch (Exception ex)
            {
                Status.Text = "Export failed: " + ex.Message;
                return 0;
            }
            finally
            {
                _ui.RestorePreExportState();
                Controller.SetPlaybackSpeed(Speed.Value);
            }
        }

        private void ChooseSnapshot()
        {
            using (var dialog = new SaveFileDialog { Filter = "Bitmap (*.bmp)|*.bmp" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveSnapshot(dialog.FileName);
        }

        /// <summary>
        /// Saves the shown panes as one bitmap, arranged as on screen.
        /// </summary>
        internal void SaveSnapshot(string fileName)
        {
            try
            {
                // With 4 panes they form a 2 by 2 image. With 1 pane the second image is null. The
                // composed image is disposed, but the pane images are not, since they are still
                // shown.
                using (var image = _ui.NumberOfPanes == 4
                           ? _layout.ComposeImages(Panes[0].Image, Panes[1].Image, Panes[2].Image, Panes[3].Image)
                           : _layout.ComposeImages(Panes[0].Image, _ui.NumberOfPanes == 2 ? Panes[1].Image : null))
                    image.Save(fileName, ImageFormat.Bmp);
                Status.Text = "Snapshot saved to " + fileName;
            }
            catch (Exception ex)
            {
                Status.Text = "Snapshot failed: " + ex.Message;
            }
        }

        private void ShowSettings()
        {
            using (var settings = new FormSettings())
                settings.ShowDialog(this);
            // The dialog may change GroupListEnabled. The list's width changes the draw limits, so
            // the layout is redone.
            GroupList.Visible = Settings.Default.GroupListEnabled;
            Relayout();
            Controller.SetPlaybackSpeed(Speed.Value);
        }
    }
}
