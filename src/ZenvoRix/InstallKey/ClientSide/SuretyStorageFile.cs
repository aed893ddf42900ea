/*
 * Persists the surety string in a file through the base stream class's WriteSurety and ReadSurety
 * helpers. The path is FilePath or, when that is null, the base class's default file name.
 */
using System.IO;

namespace ZenvoRix.InstallKey.ClientSide {
    public class SuretyStorageFile : SuretyStorageStream {
        string _filePath;

        public SuretyStorageFile() {
            _filePath = null;
        }

        public SuretyStorageFile(string filePath) {
            _filePath = filePath;
        }

        public string FilePath {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so the previous surety is replaced.
        /// </summary>
        protected override void OnPersistSurety(string surety) {
            string fullFilePath = FilePath;
            if (fullFilePath == null)
                fullFilePath = GetSuretyFilename();
            using (FileStream stream = new FileStream(fullFilePath, FileMode.Create, FileAccess.Write)) {
                WriteSurety(stream, surety);
                stream.Close();
            }
        }


        protected override string OnRestoreSurety() {
            string fullFilePath = FilePath;
            if (fullFilePath == null)
                fullFilePath = GetSuretyFilename();

            // A missing file returns null, which ClientLicense reads as not licensed.
            if (!File.Exists(fullFilePath))
                return null;

            using (FileStream stream = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read)) {
                string xmlSurety = ReadSurety(stream);
                stream.Close();
                return xmlSurety;
            }

        }
    }
}
