namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// Where a surety's text is kept between runs. RestoreSurety returns null when nothing is
    /// stored.
    /// </summary>
    public interface ISuretyStorage {
        void Initialize(string keysetName);

        string RestoreSurety();

        void PersistSurety(string surety);
    }
}
