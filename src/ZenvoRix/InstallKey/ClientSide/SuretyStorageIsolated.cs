/*
 * Persists the surety in isolated storage through the base stream class's helpers, by default in
 * the machine-scoped store for the application domain. A StorageFile supplied by the caller is
 * used as is and left open. A store opened here is closed and disposed after each operation in a
 * finally block. The file name is FilePath or the base class default.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace ZenvoRix.InstallKey.ClientSide {
    public class SuretyStorageIsolated : SuretyStorageStream {
        private string _filePath;
        private IsolatedStorageFile _storageFile;

        public SuretyStorageIsolated() {
            _storageFile = null;
            _filePath = null;
        }

        public IsolatedStorageFile StorageFile {
            get { return _storageFile; }
            set { _storageFile = value; }
        }

        public string FilePath {
            get { return _filePath; }
            set { _filePath = value; }
        }

        private string GetFilePath() {
            if (FilePath == null)
                return GetSuretyFilename();
            return FilePath;
        }


        protected override void OnPersistSurety(string surety) {
            IsolatedStorageFile storageFile = GetStorageFile();
            try {
                // FileMode.Create replaces any earlier surety in the store.
                using (Stream stream = new IsolatedStorageFileStream(GetFilePath(), FileMode.Create, FileAccess.Write, storageFile)) {
                    WriteSurety(stream, surety);
                    stream.Close();
                }
            } finally {
                RelaseStorageFile(storageFile);
            }
        }


        protected override string OnRestoreSurety() {
            IsolatedStorageFile storageFile = GetStorageFile();
            try {
                string filePath = GetFilePath();
                string xmlSurety = null;
                // A missing file leaves the result null, so the caller sees no stored surety.
                if (Exists(storageFile, filePath)) {
                    using (Stream stream = new IsolatedStorageFileStream(filePath, FileMode.Open, FileAccess.Read, storageFile)) {
                        xmlSurety = ReadSurety(stream);
                        stream.Close();
                    }
                }
                return xmlSurety;
            } finally {
                RelaseStorageFile(storageFile);
            }
        }

        /// <summary>
        /// GetFileNames treats the path as a search pattern, and only exactly one hit counts as
        /// existing. A name with wildcards that matches several files therefore reads as absent.
        /// </summary>
        private bool Exists(IsolatedStorageFile storFile, string filePath) {
            if (storFile.GetFileNames(filePath).Length == 1)
                return true;
            return false;
        }

        private IsolatedStorageFile GetStorageFile() {
            if (StorageFile != null)
                return StorageFile;
            return IsolatedStorageFile.GetMachineStoreForDomain();
        }

        private void RelaseStorageFile(IsolatedStorageFile storFile) {
            if (StorageFile == null) {
                storFile.Close();
                storFile.Dispose();
            }
        }
    }
}
