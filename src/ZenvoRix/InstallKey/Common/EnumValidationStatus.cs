namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// The validation result carried by a surety. Callers use the numbers as status codes: None is
    /// no result, OK alone means licensed, and every value stays below 10.
    /// </summary>
    public enum EnumValidationStatus
    {
        None = 0,
        OK = 1,
        Failed = 2,
        InvalidKey = 3,
        Revoked = 4,
        Violation = 5
    }
}
