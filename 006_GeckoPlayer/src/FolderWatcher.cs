using System;
using System.IO;


namespace GeckoPlayer
{
    /// <summary>
    /// Watches the directory passed in for new video files. Broadcasts each one we find based
    /// on an event system
    /// </summary>
    public class FolderWatcher : IDisposable
    {
        private readonly FileSystemWatcher _myFileSystemWatcher;
        private readonly FileSystemWatcher _supervisorWatcher;

        /// <summary>
        /// The buffer grows by 4 KB on each error, up to a limit of 64 KB.
        /// </summary>
        private const int BufferIncrement = 0x1000;
        private const int BufferMax = 0x10000;

        public delegate void FileModifiedEvent(string pathToFile);

        public event FileModifiedEvent RecordingFileAdded;
        public event FileModifiedEvent RecordingFileRemoved;
        public event FileModifiedEvent RecordingFileLocked;



        /// <summary>
        /// Initialises the FileSystemWatcher used to watch a folder. 
        /// Additionally a second, higher level watcher is used to watch the parent folder
        /// in case the currently watched folder is deleted
        /// </summary>
        /// <param name="myFileSystemWatcher"></param>
        public FolderWatcher(FileSystemWatcher myFileSystemWatcher)
        {
            _myFileSystemWatcher = myFileSystemWatcher;

            // The supervisor watches the parent folder for directory names only, so it can follow
            // a rename of the watched folder.
            _supervisorWatcher = new FileSystemWatcher
            {
                Path = Path.GetDirectoryName(_myFileSystemWatcher.Path),

                Filter = "",

                NotifyFilter = NotifyFilters.DirectoryName,
                EnableRaisingEvents = true
            };
            // Deletion of the watched folder is subscribed, but its handler does nothing.
            _supervisorWatcher.Deleted += WatchForDirectoryDeletion;
            _supervisorWatcher.Renamed += WatchForDirectoryRename;
            _supervisorWatcher.Error += WatcherBufferOverflowError;


            _myFileSystemWatcher.Deleted += FileRemoved;
            _myFileSystemWatcher.Created += FileCreated;
            _myFileSystemWatcher.Changed += FileChanged;
            _myFileSystemWatcher.Error += BufferOverflowError;
        }

        /// <summary>
        /// A Changed event can come many times for one file while it is written. Each time the file
        /// is not locked, it is raised again as added, so handlers should expect repeats.
        /// </summary>
        private void FileChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            if (FileInUse(fileSystemEventArgs.FullPath))
            {
                if (RecordingFileLocked != null)
                    RecordingFileLocked(fileSystemEventArgs.FullPath);
            }
            else
            {
                if (RecordingFileAdded != null)
                    RecordingFileAdded(fileSystemEventArgs.FullPath);
            }
        }

        /// <summary>
        /// A file that is still being written is reported as locked. It is reported as added once a
        /// later Changed event finds it free.
        /// </summary>
        private void FileCreated(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            if (FileInUse(fileSystemEventArgs.FullPath))
            {
                if (RecordingFileLocked != null)
                    RecordingFileLocked(fileSystemEventArgs.FullPath);
            }
            else
            {
                if (RecordingFileAdded != null)
                    RecordingFileAdded(fileSystemEventArgs.FullPath);
            }
        }

        private void BufferOverflowError(object sender, ErrorEventArgs errorEventArgs)
        {
            // The watcher can lose events on overflow. Only later events benefit from the bigger
            // buffer; nothing lost is replayed.
            if (_myFileSystemWatcher.InternalBufferSize < BufferMax)
                _myFileSystemWatcher.InternalBufferSize += BufferIncrement;
        }

        private void FileRemoved(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            if (RecordingFileRemoved != null)
                RecordingFileRemoved(fileSystemEventArgs.FullPath);
        }

        private void WatchForDirectoryRename(object sender, RenamedEventArgs renamedEventArgs)
        {
            // The comparison is an exact string match, so a path that differs only in case or by a
            // trailing separator is not followed.
            if (renamedEventArgs.OldFullPath == _myFileSystemWatcher.Path)
            {
                _myFileSystemWatcher.Path = renamedEventArgs.FullPath;
            }
        }

        private void WatchForDirectoryDeletion(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
        }

        private void WatcherBufferOverflowError(object sender, ErrorEventArgs errorEventArgs)
        {
            if (_supervisorWatcher.InternalBufferSize < BufferMax)
                _supervisorWatcher.InternalBufferSize += BufferIncrement;
        }


        /// <summary>
        /// Check to see if we can exclusively open this file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool FileInUse(string filePath)
        {
            // The only way to tell if the file is being accessed is to try opening it
            FileInfo fileInfo = new FileInfo(filePath);
            FileStream stream = null;

            try
            {
                // FileShare.None fails while any other handle is open, including one held by a
                // reader.
                stream = fileInfo.Open(FileMode.Open,
                    FileAccess.ReadWrite, FileShare.None);

            }
            catch (IOException)
            {
                // the file is unavailable because it is:
                // still being written to
                // or being processed by another thread
                // or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The handle is closed at once; the check says nothing about the file's state
                // afterwards.
                stream?.Close();
            }

            return false;

        }

        public void Dispose()
        {
            // Stops events only. The watchers are not disposed and the handlers stay attached.
            _supervisorWatcher.EnableRaisingEvents = false;
            _myFileSystemWatcher.EnableRaisingEvents = false;
        }
    }
}
