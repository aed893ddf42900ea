// Replacement for the MIDI library's interval list and its display names.
namespace Midi
{
    /// <summary>
    /// Intervals from a unison to an octave, in semitones. Each name is its display name title-cased
    /// without spaces, as MainForm.GridAudioAndTickData.cs turns it back into a name.
    /// </summary>
    public enum Interval
    {
        Unison = 0,
        Semitone = 1,
        WholeTone = 2,
        MinorThird = 3,
        MajorThird = 4,
        PerfectFourth = 5,
        Tritone = 6,
        PerfectFifth = 7,
        MinorSixth = 8,
        MajorSixth = 9,
        MinorSeventh = 10,
        MajorSeventh = 11,
        Octave = 12
    }

    public static class IntervalExtensionMethods
    {
        private static readonly string[] _names =
        {
            "Unison",
            "Semitone",
            "Whole tone",
            "Minor third",
            "Major third",
            "Perfect fourth",
            "Tritone",
            "Perfect fifth",
            "Minor sixth",
            "Major sixth",
            "Minor seventh",
            "Major seventh",
            "Octave"
        };

        /// <summary>
        /// The display name, as the note interval picker shows it.
        /// </summary>
        public static string Name(this Interval interval)
        {
            return _names[(int)interval];
        }
    }
}
