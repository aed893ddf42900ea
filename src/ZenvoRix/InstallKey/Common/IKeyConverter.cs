using System;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// Converts between an install GUID and the install key typed by the user. A key that does not
    /// fit throws InstallKeyFormatException.
    /// </summary>
    internal interface IKeyConverter
    {
        string ConvertToInstallKey(Guid g);

        Guid ConvertFromInstallKey(string installKey);
    }
}
