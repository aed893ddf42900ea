namespace DorvoLor.Lib
{
    /// <summary>
    /// Values shared with the hosts of the library.
    /// </summary>
    public static class LibValue
    {
        /// <summary>
        /// The platform a host passes to MainForm.Initialize. The values are those of
        /// MainForm.Platform, which MainForm reads them as.
        /// </summary>
        public enum PSMainPlatform
        {
            Jigsaw = (int)MainForm.Platform.JigsawOec,
            Stock = (int)MainForm.Platform.NinjaTrader
        }
    }
}
