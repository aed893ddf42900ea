// Stand-in for the loader that writes the embedded native BASS libraries and the packed soundfont
// to a temporary folder. The BASS stand-in loads no native library, so only the folder and the
// file writing that MidiSynthPlayer uses are here.
namespace MidiSynth
{
    using System.IO;

    public static class EmbeddedDllClass
    {
        /// <summary>
        /// The folder that embedded files are written to: MidiSynth under the user's temp folder.
        /// </summary>
        public static string TempFolder
        {
            get
            {
                return Path.Combine(Path.GetTempPath(), "MidiSynth");
            }
        }

        /// <summary>
        /// Writes data to name in TempFolder, creating the folder when needed.
        /// </summary>
        public static void ExtractEmbeddedFile(string name, byte[] data)
        {
            Directory.CreateDirectory(TempFolder);
            File.WriteAllBytes(Path.Combine(TempFolder, name), data);
        }
    }
}
