/*
 * Turns a Guid into a 30-character install key and back, driven by a 28-character factor string.
 * Encoding writes the Guid as 128 bits, inserts six single factor bits at positions the factor
 * names, adds a 16-bit FOLD16 hash of that string, and packs every 5 bits into one of 32 key
 * symbols. Decoding undoes each step in reverse, checking the hash and every factor bit before
 * rebuilding the Guid, so both sides need the same factor.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenvoRix.InstallKey.Common
{
    internal class KeyConverter : IKeyConverter
    {
        /// <summary>
        /// 32 symbols, so each one carries exactly 5 bits: index 0 is A, index 31 is 9, and I, O, 0
        /// and 1 are absent.
        /// </summary>
        private static string _allowableChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private readonly List<string> _factors;
        private string _factor;

        /// <summary>
        /// Each 4-character chunk is a 3-digit bit position followed by the bit to place there, so
        /// "0371" puts a '1' at position 37; the seventh chunk supplies only a position. Lengths
        /// other than 28 throw ArgumentException.
        /// </summary>
        public KeyConverter(string factor)
        {
            _factor = factor;
            if (factor.Length != 28)
                throw new ArgumentException();

            _factors = new List<string>(7);
            for (int i = 0; i < 7; i++)
                _factors.Add(factor.Substring(i*4, 4));
        }

        #region IKeyConverter Members

        public string ConvertToInstallKey(Guid g)
        {
            Hasher hasher = new Hasher(EnumHashSize.FOLD16);

            string docs = g.ToString().ToUpperInvariant().Replace("-", "");
            StringBuilder sb = new StringBuilder();

            //convert each byte to its binary equivalent
            foreach (char ch in docs)
                sb.Append(GetBinaryFromChar(ch));

            // Each insert shifts later bits right, so a position may not exceed the current length
            // (128, then 129, and so on), and decoding must remove them in reverse.
            for (int i = 0; i < _factors.Count - 1; i++)
                sb.Insert(Int32.Parse(_factors[i].Substring(0, 3)), _factors[i].Substring(3, 1));

            // The hash covers all 134 bits, factor bits included; decoding expects 16 hash bits,
            // giving 150 bits or 30 symbols.
            var bytes = hasher.ComputeHashToBytes(sb.ToString());

            StringBuilder sb1 = new StringBuilder();
            foreach (byte b in bytes)
                foreach (char ch in b.ToString("X2"))
                    sb1.Append(GetBinaryFromChar(ch));

            sb.Insert(Int32.Parse(_factors[_factors.Count - 1].Substring(0, 3)), sb1.ToString());

            docs = sb.ToString();
            sb = new StringBuilder();

            // A dash precedes every fifth symbol after the first group, so 30 symbols print as six
            // groups of five.
            for (int i = 0; i < docs.Length; i += 5)
            {
                if (i > 0)
                    if ((i % 25) == 0)
                        sb.Append("-");

                // Bits are read high bit first: "10011" is 16 + 2 + 1 = 19, which is V.
                string check = docs.Substring(i, 5);
                int ndx = 0;
                if (check[0] == '1')
                    ndx += 16;

                if (check[1] == '1')
                    ndx += 8;

                if (check[2] == '1')
                    ndx += 4;

                if (check[3] == '1')
                    ndx += 2;

                if (check[4] == '1')
                    ndx += 1;

                sb.Append(_allowableChars[ndx]);
            }

            return sb.ToString();
        }

        public Guid ConvertFromInstallKey(string installKey)
        {
            //remove dashes; otherwise it's not wellformed
            StringBuilder sb = new StringBuilder();
            // Characters outside the table, dashes included, are dropped; uppercasing first lets
            // lowercase keys through.
            string key = installKey.ToUpperInvariant();
            foreach (char ch in key)
                if (_allowableChars.Contains(ch.ToString())) sb.Append(ch);

            // 30 symbols are 150 bits: 128 Guid bits, six factor bits and 16 hash bits.
            if (sb.Length != 30)
                throw new InstallKeyFormatException("Install Key is not valid");

            //install key to binary
            string docs = sb.ToString();
            sb = new StringBuilder();

            foreach (char ch in docs)
            {
                int ndx = _allowableChars.IndexOf(ch);
                sb.Append((((ndx & 16) == 16) ? 1 : 0));
                sb.Append((((ndx & 8) == 8) ? 1 : 0));
                sb.Append((((ndx & 4) == 4) ? 1 : 0));
                sb.Append((((ndx & 2) == 2) ? 1 : 0));
                sb.Append((((ndx & 1) == 1) ? 1 : 0));
            }

            //extract hashcode
            string hex = sb.ToString(Int32.Parse(_factors[_factors.Count - 1].Substring(0, 3)), 16);
            // The hash comes out first because encoding inserted it last, after the factor bits.
            sb.Remove(Int32.Parse(_factors[_factors.Count - 1].Substring(0, 3)), 16);

            Hasher hasher = new Hasher(EnumHashSize.FOLD16);
            // Rehashing the remaining 134 bits and matching each hex digit against its 4-bit group
            // rejects altered keys at the first mismatch.
            var bytes = hasher.ComputeHashToBytes(sb.ToString());
            int hexCounter = 0;
            foreach (byte b in bytes)
                foreach (char ch in b.ToString("X2"))
                {
                    if (GetCharFromBinary(hex.Substring(hexCounter*4, 4)) != ch.ToString())
                        throw new InstallKeyFormatException("Install Key not valid");

                    hexCounter++;
                }

            //remove extracted keyset factors
            for (int i = _factors.Count - 2; i >= 0; i--)
            {
                // Removing from the sixth factor back to the first undoes the insert order, so
                // each position finds the bit written there.
                hex = sb.ToString(Int32.Parse(_factors[i].Substring(0, 3)), 1);
                if (hex != _factors[i].Substring(3))
                    throw new InstallKeyFormatException("Install Key does not match Keyset Factor");

                sb.Remove(Int32.Parse(_factors[i].Substring(0, 3)), 1);
            }

            //rebuild from binary to characters
            docs = sb.ToString();
            sb = new StringBuilder();
            for (int i = 0; i < docs.Length; i += 4)
                sb.Append(GetCharFromBinary(docs.Substring(i, 4)));

            // Dashes at 8, 13, 18 and 23 restore the 8-4-4-4-12 form the Guid constructor parses.
            sb.Insert(8, "-");
            sb.Insert(13, "-");
            sb.Insert(18, "-");
            sb.Insert(23, "-");
            return new Guid(sb.ToString());
        }

        #endregion

        /// <summary>
        /// Only uppercase hex digits map; anything else throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetBinaryFromChar(char ch)
        {
            switch (ch)
            {
                case '0':
                    return "0000";
                case '1':
                    return "0001";
                case '2':
                    return "0010";
                case '3':
                    return "0011";
                case '4':
                    return "0100";
                case '5':
                    return "0101";
                case '6':
                    return "0110";
                case '7':
                    return "0111";
                case '8':
                    return "1000";
                case '9':
                    return "1001";
                case 'A':
                    return "1010";
                case 'B':
                    return "1011";
                case 'C':
                    return "1100";
                case 'D':
                    return "1101";
                case 'E':
                    return "1110";
                case 'F':
                    return "1111";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Inverse of GetBinaryFromChar; input other than four 0/1 characters throws
        /// ApplicationException.
        /// </summary>
        private string GetCharFromBinary(string binary)
        {
            switch (binary)
            {
                case "0000":
                    return "0";
                case "0001":
                    return "1";
                case "0010":
                    return "2";
                case "0011":
                    return "3";
                case "0100":
                    return "4";
                case "0101":
                    return "5";
                case "0110":
                    return "6";
                case "0111":
                    return "7";
                case "1000":
                    return "8";
                case "1001":
                    return "9";
                case "1010":
                    return "A";
                case "1011":
                    return "B";
                case "1100":
                    return "C";
                case "1101":
                    return "D";
                case "1110":
                    return "E";
                case "1111":
                    return "F";
            }
            throw new ApplicationException("This error should never occur");
        }
    }
}
