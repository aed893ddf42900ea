namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// SHA256 gives the full 32-byte hash. FOLD16 folds that hash into 2 bytes for the install
    /// key's integrity bits.
    /// </summary>
    internal enum EnumHashSize
    {
        SHA256,
        FOLD16
    }
}
