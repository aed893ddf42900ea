using System;
using System.IO;
using System.Text;

namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// Base for storages that keep the surety in a stream. Subclasses open the stream; this class
    /// writes and reads the text. Initialize is needed only for the default file name.
    /// </summary>
    public abstract class SuretyStorageStream : ISuretyStorage {
        private string _keysetName;

        public void Initialize(string keysetName) {
            _keysetName = keysetName;
        }

        public string RestoreSurety() {
            return OnRestoreSurety();
        }

        public void PersistSurety(string surety) {
            OnPersistSurety(surety);
        }

        protected abstract void OnPersistSurety(string surety);

        protected abstract string OnRestoreSurety();

        /// <summary>
        /// A relative file name made from the keyset name given to Initialize.
        /// </summary>
        protected string GetSuretyFilename() {
            return (_keysetName ?? String.Empty) + "Surety.xml";
        }

        /// <summary>
        /// The text is written as UTF-8 with no byte order mark added. A serialized surety already
        /// starts with U+FEFF, so the file gets exactly one.
        /// </summary>
        protected void WriteSurety(Stream stream, string surety) {
            byte[] bytes = Encoding.UTF8.GetBytes(surety);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads the whole stream back as UTF-8 without removing a leading U+FEFF, so the text
        /// comes back exactly as it was written.
        /// </summary>
        protected string ReadSurety(Stream stream) {
            using (MemoryStream ms = new MemoryStream()) {
                stream.CopyTo(ms);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
