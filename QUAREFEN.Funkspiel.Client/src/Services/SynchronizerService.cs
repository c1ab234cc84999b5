/*
 * Syncs files with the remote service and lets the user upload files. Synchronize asks the server
 * for files changed since the stored time for the current server id. The server then pushes each
 * file as byte parts through Part and closes it with Finished, because Initialize registers this
 * object as the file callback. Finished writes the file to disk and, after the last file, saves
 * the update time. State, Progress, FilesToLoad and FilesLoaded raise property-change
 * notifications so a view can follow the download.
 */
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Common;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading.Tasks;
using FileInfo = QUAREFEN.Funkspiel.Common.FileInfo;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Wait is set before a download and between files, Synchronize while parts arrive, Finished
    /// when nothing is left, and Failed when the request fails.
    /// </summary>
    public enum SynchronizerState
    {
        Wait,
        Synchronize,
        Finished,
        Failed
    }

    public enum FileUploadState
    {
        DoNothing,
        InvalidFileSize,
        InvalidSpace,
        FileAlreadyExists,
        Success
    }

    public class SynchronizerService : BaseService, IRemoteFileCallback
    {
        private int _NOTUSE_FilesLoaded;

        private int _NOTUSE_FilesToLoad;

        private double _NOTUSE_Progress;

        private SynchronizerState _NOTUSE_State;

        /// <summary>
        /// Holds the parts of the file being received; it is null between files, which Part uses to
        /// detect a file's first part.
        /// </summary>
        private MemoryStream fileTempStream;

        private FileUpdateInfo fileUpdateInfo;

        /// <summary>
        /// True until the first remote call of the matching operation; after that, each call passes
        /// true as ExecuteSafe's last argument.
        /// </summary>
        private bool isFilesInitialLoad;

        private bool isSynchronizerInitialLoad;

        private FileInfoRepository repository;

        /// <summary>Gets the service.</summary>
        /// <value>The service.</value>
        protected IRemoteSynchronizerService Service => ServiceFactory.Get<CommonService>().RemoteService;

        /// <summary>Gets the state.</summary>
        /// <value>The state.</value>
        public SynchronizerState State
        {
            get
            {
                return _NOTUSE_State;
            }
            private set
            {
                // Setting the same value again raises no notification; the other three properties
                // follow the same rule.
                if (_NOTUSE_State == value)
                {
                    return;
                }
                _NOTUSE_State = value;
                OnPropertyChanged("State");
            }
        }

        public double Progress
        {
            get
            {
                return _NOTUSE_Progress;
            }
            private set
            {
                if (_NOTUSE_Progress == value)
                {
                    return;
                }
                _NOTUSE_Progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public int FilesToLoad
        {
            get
            {
                return _NOTUSE_FilesToLoad;
            }
            private set
            {
                if (_NOTUSE_FilesToLoad == value)
                {
                    return;
                }
                _NOTUSE_FilesToLoad = value;
                OnPropertyChanged("FilesToLoad");
            }
        }

        public int FilesLoaded
        {
            get
            {
                return _NOTUSE_FilesLoaded;
            }
            private set
            {
                if (_NOTUSE_FilesLoaded == value)
                {
                    return;
                }
                _NOTUSE_FilesLoaded = value;
                OnPropertyChanged("FilesLoaded");
            }
        }

        /// <summary>Initializes a new instance of the <see cref="T:QUAREFEN.Funkspiel.Client.Services.SynchronizerService" /> class.</summary>
        internal SynchronizerService()
        {
            isFilesInitialLoad = true;
            isSynchronizerInitialLoad = true;
        }

        /// <summary>
        /// This method will be invoked only for <b>once</b>. Use it to do some initialization work
        /// here. In contrast to the default constructor, it will be called only if the service was
        /// <b>requested</b>.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This registration lets the remote service's Part and Finished callbacks reach this
            // instance.
            ServiceFactory.Get<CommonService>().FileCallback = this;
        }

        /// <summary>Gets the files.</summary>
        public FileInfoRepository GetFiles()
        {
            // The list is fetched again whenever it is missing or empty; a non-empty list is
            // cached and returned as is.
            if (repository == null || repository.Count == 0)
            {
                ExecuteSafe(delegate
                {
                    repository = Service.GetFiles();
                }, 1, !isFilesInitialLoad);
                isFilesInitialLoad = false;

                if (repository != null && repository.Count > 0)
                {
                    // Two fixed entries are added to every non-empty list the server returns.
                    repository.Add(new FileInfo("FMS.Skin.dll", new DateTime(2011, 9, 16, 14, 27, 0), 182.0));
                    repository.Add(new FileInfo("DME.Skin.dll", new DateTime(2011, 9, 16, 14, 27, 0), 212.0));
                }
                else
                {
                    // An empty repository replaces a null result, so callers never get null; being
                    // empty, it makes the next call fetch again.
                    repository = new FileInfoRepository();
                }

                // The three listed package names get an AvailableSpace of 102400, any other
                // package 10240. The value is set again on every fetch.
                if (ServiceFactory.Get<AuthenticationService>().Authentication.PackageInfo == "Lite" ||
                    ServiceFactory.Get<AuthenticationService>().Authentication.PackageInfo == "Deluxe Pure" ||
                    ServiceFactory.Get<AuthenticationService>().Authentication.PackageInfo == "Deluxe")
                {
                    repository.AvailableSpace = 102400;
                }
                else
                {
                    repository.AvailableSpace = 10240;
                }
            }

            return repository;
        }

        public void Synchronize()
        {
            Task.Factory.StartNew(Synchronize_Async);
        }

        private void Synchronize_Async()
        {
            // The stored times are loaded first so the last update for this server id can be
            // looked up.
            fileUpdateInfo = new FileUpdateInfo(true);

            State = SynchronizerState.Wait;
            DateTime lastUpdate = DateTime.MinValue;

            if (fileUpdateInfo.LastUpdates.ContainsKey(ServerConfiguration.FunkspielId))
            {
                lastUpdate = fileUpdateInfo.LastUpdates[ServerConfiguration.FunkspielId];
            }

            int files = 0;

            bool success = ExecuteSafe(delegate
            {
                files = Service.DownloadFiles(lastUpdate);
                return true;
            }, 1, !isSynchronizerInitialLoad);
            // The initial-load flag is cleared even when the call fails, so later attempts pass
            // true.
            isSynchronizerInitialLoad = false;

            // A failed call or a negative count marks the sync Failed, and zero files marks it
            // Finished at once. With a positive count, the state stays Wait and the callbacks take
            // over.
            if (!success || files < 0)
            {
                State = SynchronizerState.Failed;
            }
            else if (files == 0)
            {
                State = SynchronizerState.Finished;
            }
            else
            {
                // The new time is only kept in memory here; Finished saves it to disk when the
                // last file arrives.
                fileUpdateInfo.LastUpdates[ServerConfiguration.FunkspielId] = DateTime.Now;
            }
            // Counters are reset after the request, so a view sees FilesLoaded 0 of FilesToLoad
            // before any Finished callback counts up.
            FilesLoaded = 0;
            FilesToLoad = files;
        }

        public FileUploadResult Upload(string title, string fileFilter)
        {
            var ofd = new OpenFileDialog();
            ofd.Title = title;
            ofd.Filter = fileFilter;
            ofd.Multiselect = false;

            if (ofd.ShowDialog() == true)
            {
                var fileInfo = new System.IO.FileInfo(ofd.FileName);
                // Only files from 1 to 1048576 bytes (1 MiB) are accepted; an empty file is
                // rejected too.
                if (fileInfo.Length > 1048576 || fileInfo.Length <= 0)
                {
                    return new FileUploadResult(FileUploadState.InvalidFileSize);
                }
                // The size is converted to mebibytes before comparing with FreeSpace; for example,
                // 524288 bytes gives 0.5. This uses the repository filled by GetFiles, so GetFiles
                // must run first.
                if (fileInfo.Length / 1024.0 / 1024.0 > repository.FreeSpace)
                {
                    return new FileUploadResult(FileUploadState.InvalidSpace);
                }

                var fi = new FileInfo(ofd.FileName);
                // Duplicates are detected by bare file name only, whatever folder the file came
                // from.
                if (repository.ContainsName(Path.GetFileName(ofd.FileName)))
                {
                    return new FileUploadResult(FileUploadState.FileAlreadyExists, fi);
                }
                // The upload starts asynchronously, so the copy and repository entry below happen
                // without waiting for the server.
                Upload(ofd.FileName);

                if (!fi.Path.Equals(fi.DiscPath, StringComparison.OrdinalIgnoreCase))
                {
                    // The file is copied to its disc location only when that path differs,
                    // ignoring case, from where it was picked; an existing copy is overwritten.
                    File.Copy(fi.Path, fi.DiscPath, overwrite: true);
                }

                repository.Add(fi);
                return new FileUploadResult(FileUploadState.Success, fi);
            }

            // Cancelling the dialog gives a default result.
            return new FileUploadResult();
        }

        /// <summary>Uploads the specified file.</summary>
        /// <param name="fileName">Name of the file.</param>
        public void Upload(string fileName)
        {
            ExecuteSafeAsync(delegate
            {
                BeginUpload(fileName);
            }, -1, true);
        }

        private void BeginUpload(string fileName)
        {
            // The whole file is read into memory and sent under its bare name.
            var bytes = File.ReadAllBytes(fileName);
            Service.UploadFile(Path.GetFileName(fileName), bytes);
        }

        /// <summary>Parts the specified part.</summary>
        /// <param name="part">The part.</param>
        public void Part(byte[] part)
        {
            State = SynchronizerState.Synchronize;
            // Every part adds 0.01, so 100 parts take Progress from 0 to 1.0; it starts again at
            // each file's first part and stays at 1.0 for longer files.
            Progress = Math.Min(1.0, (fileTempStream == null ? 0 : Progress) + 0.01);
            // The stream is created on a file's first part, after Progress has been reset for that
            // file.
            if (fileTempStream == null)
            {
                fileTempStream = new MemoryStream();
            }

            fileTempStream.Write(part, 0, part.Length);
        }

        /// <summary>Finisheds the specified file name.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isLastFile">If set to <c>true</c> last file.</param>
        public void Finished(string fileName, bool isLastFile)
        {
            if (fileTempStream != null)
            {
                // The disc path is written only if it lies in the folder of the path built from
                // the bare name. Otherwise the buffered bytes are dropped, but the stream is still
                // closed.
                string path = FileInfo.ConvertToDisk(fileName);
                if (IsWithinFolderOf(path, FileInfo.ConvertToDisk(Path.GetFileName(fileName))))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));

                    using (FileStream fileStream = File.Open(path, FileMode.Create))
                    {
                        // Position equals the number of bytes written, because the stream is only
                        // ever written to. GetBuffer may be longer than that.
                        fileStream.Write(fileTempStream.GetBuffer(), 0, (int)fileTempStream.Position);
                    }
                }

                fileTempStream.Close();
                fileTempStream = null;
            }

            // Only the last file saves the update times; fileUpdateInfo comes from
            // Synchronize_Async, which must run first.
            if (!isLastFile)
            {
                State = SynchronizerState.Wait;
            }
            else
            {
                State = SynchronizerState.Finished;
                fileUpdateInfo.Save();
            }

            // The counter rises on every call, even when no parts arrived or nothing was written.
            FilesLoaded++;
        }

        private static bool IsWithinFolderOf(string path, string reference)
        {
            // For a reference that resolves to D:\data\files\a.txt, the folder is D:\data\files\.
            string folder = Path.GetDirectoryName(Path.GetFullPath(reference));
            if (string.IsNullOrEmpty(folder))
            {
                return false;
            }
            folder = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
