/*
 * Checks how the licence library refuses bad input and what its round trips keep. The refusals
 * covered are install keys that fail to parse, a sealed surety whose text was changed, and a
 * client licence whose validation code was built for another keyset. The round trips covered are a
 * UTC date through surety serialization and the text through the storage file. NewSurety gives
 * each test a fresh surety, and the same Password both seals and opens it.
 */
using System;
using System.IO;
using Xunit;
using ZenvoRix.InstallKey.ClientSide;
using ZenvoRix.InstallKey.Common;

namespace DorvoLor.Tests
{
    /// <summary>
    /// Refusal rules of the licence library. Nothing here makes a keyset, key or surety that a
    /// licence check would accept: every surety has status Failed and no keyset is complete.
    /// </summary>
    public class InstallKeyTests
    {
        const string Password = "test password";
        const string Factor = "0011005001000111012001310400";

        static Surety NewSurety()
        {
            // Each call draws a new InstallGuid, so no two tests share a surety.
            var surety = new Surety { Keyset = "TestKeyset", InstallGuid = Guid.NewGuid(), ValidationStatus = EnumValidationStatus.Failed };
            surety.PropertyBag.Add("CurrentPlatform", "Desktop");
            return surety;
        }

        [Fact]
        public void MalformedInstallKeyIsRejectedByBothConverters()
        {
            Assert.Throws<InstallKeyFormatException>(() => new KeysetFactor(Factor).ConvertFromInstallKey("ABCDE-FGHJK-LMNPQ"));
            // Prefixing "1" gives a factor one character longer, and this key has five groups
            // where the first case has three groups of five.
            Assert.Throws<InstallKeyFormatException>(() => new KeysetFactor("1" + Factor).ConvertFromInstallKey("AAAAA-AAAAA-AAAAA-AAAAAAA-AAAAA"));
        }

        [Fact]
        public void SuretyChangedAfterSealingFailsDeserialize()
        {
            string xml = Surety.SerializeSurety(NewSurety(), Password);

            string changed = xml.Replace("<Keyset>TestKeyset</Keyset>", "<Keyset>OtherKeyset</Keyset>");

            // Guards the Replace: if the serialized text held the element in another form, nothing
            // would change and the throw below would prove nothing.
            Assert.NotEqual(xml, changed);
            Assert.Throws<TransferObjectException>(() => Surety.DeserializeSurety(changed, Password));
        }

        [Fact]
        public void ClientLicenseWhoseCodesDoNotMatchItsKeysetIsRefused()
        {
            var hasher = new Hasher(EnumHashSize.SHA256);
            // Two salted hashes joined; the second is of OtherKeyset, so the code does not match
            // the TestKeyset name the constructor is given.
            string validationCode = hasher.ComputeHashWithSalt(Password) + hasher.ComputeHashWithSalt("OtherKeyset");

            var ex = Assert.Throws<ArgumentException>(() => new ClientLicense(Password, "TestKeyset", validationCode, "not a factor code"));
            Assert.Equal("keysetName", ex.ParamName);
        }

        [Fact]
        public void XmlDictionaryKeepsDateTimeAcrossRoundTrip()
        {
            var surety = NewSurety();
            // Milliseconds and Utc kind are both set, so the round trip must keep them and not
            // just whole seconds.
            var checkedAt = new DateTime(2020, 2, 3, 4, 5, 6, 789, DateTimeKind.Utc);
            surety.PropertyBag.Add("FreeVersionCheck", checkedAt);

            var restored = Surety.DeserializeSurety(Surety.SerializeSurety(surety, Password), Password);

            Assert.Equal(checkedAt, (DateTime)restored.PropertyBag["FreeVersionCheck"]);
            Assert.Equal(DateTimeKind.Utc, ((DateTime)restored.PropertyBag["FreeVersionCheck"]).Kind);
        }

        [Fact]
        public void SuretyStorageFileRestoresTheStoredTextWithOneByteOrderMark()
        {
            string path = Path.GetTempFileName();
            try
            {
                string xml = Surety.SerializeSurety(NewSurety(), Password);
                var storage = new SuretyStorageFile(path);

                storage.PersistSurety(xml);

                Assert.Equal(xml, storage.RestoreSurety());
                // EF BB BF is the UTF-8 byte order mark and 3C the '<' that opens the XML, so
                // exactly one mark precedes the text, and restoring gives back the text without
                // it.
                Assert.Equal("EF-BB-BF-3C", BitConverter.ToString(File.ReadAllBytes(path), 0, 4));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
