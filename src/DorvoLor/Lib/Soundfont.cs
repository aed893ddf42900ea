namespace DorvoLor.Lib
{
    /// <summary>
    /// The sound mode (UserOptions.SoundMode): which output device SoundOutputDevice opens, and
    /// with which soundfont.
    /// </summary>
    public enum Soundfont
    {
        /// <summary>The first installed output device.</summary>
        Default,

        /// <summary>"DorvoLor MidiSynth" with the DorvoLor soundfont.</summary>
        DorvoLor,

        /// <summary>"DorvoLor MidiSynth" with the soundfont at UserOptions.SoundFont.</summary>
        Custom,

        /// <summary>The installed output device named by UserOptions.SoundDevice.</summary>
        External
    }
}
