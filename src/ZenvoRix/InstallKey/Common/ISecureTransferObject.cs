namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// An XML-serialized object sealed by TransferObjectHasher. The seal is kept in the
    /// ValidationCode element, which the hash itself skips.
    /// </summary>
    public interface ISecureTransferObject
    {
        string ValidationCode { get; set; }
    }
}
