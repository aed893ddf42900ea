/*
 * Converts a Guid to a 27-character install key and back using the same 28-character factor layout
 * and 32-symbol table as KeyConverter, but with a 2-bit checksum in place of a hash. Encoding
 * turns the 32 hex digits into 128 bits while summing their values, takes that sum modulo 4,
 * writes its two bits where the sixth and seventh factors point, places the first five factors'
 * fixed bits, and packs 5 bits per symbol. Decoding removes the seven bits in reverse, checks the
 * fixed bits, rebuilds the hex digits and compares their sum modulo 4 with the two extracted bits.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenvoRix.InstallKey.Common
{
    internal class KeyConverterOne : IKeyConverter
    {
        /// <summary>
        /// Same 32-symbol table as KeyConverter, so each 5-bit value from 0 to 31 maps straight to
        /// one symbol.
        /// </summary>
        private static string _allowableChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private readonly List<string> _factors;

        /// <summary>
        /// Splits factor into seven position-plus-bit chunks, so "1120" puts a '0' at bit 112;
        /// lengths other than 28 throw ArgumentException.
        /// </summary>
        public KeyConverterOne(string factor)
        {
            if (factor.Length != 28)
                throw new ArgumentException();

            _factors = new List<string>(7);
            for (int i = 0; i < 7; i++)
                _factors.Add(factor.Substring(i*4, 4));
        }

        #region IKeyConverter Members

        public string ConvertToInstallKey(Guid g)
        {
            // Dashes are left in here and skipped by the switch; any other non-hex character
            // throws ArgumentOutOfRangeException.
            string docs = g.ToString().ToUpperInvariant();
            StringBuilder sb = new StringBuilder();

            //convert each byte to its binary equivalent
            int hexTotal = 0;
            foreach (char ch in docs)
                switch (ch)
                {
                    case '-':
                        break;
                    case '0':
                        sb.Append("0000");
                        break;
                    case '1':
                        sb.Append("0001");
                        hexTotal += 1;
                        break;
                    case '2':
                        sb.Append("0010");
                        hexTotal += 2;
                        break;
                    case '3':
                        sb.Append("0011");
                        hexTotal += 3;
                        break;
                    case '4':
                        sb.Append("0100");
                        hexTotal += 4;
                        break;
                    case '5':
                        sb.Append("0101");
                        hexTotal += 5;
                        break;
                    case '6':
                        sb.Append("0110");
                        hexTotal += 6;
                        break;
                    case '7':
                        sb.Append("0111");
                        hexTotal += 7;
                        break;
                    case '8':
                        sb.Append("1000");
                        hexTotal += 8;
                        break;
                    case '9':
                        sb.Append("1001");
                        hexTotal += 9;
                        break;
                    case 'A':
                        sb.Append("1010");
                        hexTotal += 10;
                        break;
                    case 'B':
                        sb.Append("1011");
                        hexTotal += 11;
                        break;
                    case 'C':
                        sb.Append("1100");
                        hexTotal += 12;
                        break;
                    case 'D':
                        sb.Append("1101");
                        hexTotal += 13;
                        break;
                    case 'E':
                        sb.Append("1110");
                        hexTotal += 14;
                        break;
                    case 'F':
                        sb.Append("1111");
                        hexTotal += 15;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            // The sum of all 32 digit values is reduced to 0–3; for example, digits summing to 45
            // leave 1.
            hexTotal %= 4;

            //embed hash total
            int counter = 0;
            // Factors are applied in list order, each insert shifting later bits, so decoding
            // removes them from last to first. The sixth factor (counter 5) takes the high
            // checksum bit and the seventh (counter 6) the low bit, ignoring their own fourth
            // characters; a total of 1 writes 0 then 1, and 2 writes 1 then 0.
            foreach (string s in _factors)
            {
                char hashCode = s[3];
                if (counter == 5)
                    hashCode = (hexTotal == 3 || hexTotal == 2) ? '1' : '0';

                if (counter == 6)
                    hashCode = (hexTotal == 3 || hexTotal == 1) ? '1' : '0';

                // Each position must be at most the current length, 128 rising to 134, or Insert
                // throws.
                sb.Insert(Int32.Parse(s.Substring(0, 3)), hashCode);
                counter++;
            }

            docs = sb.ToString();
            sb = new StringBuilder();

            // 135 bits give 27 symbols; dashes go before the 6th, 11th, 16th and 23rd, giving
            // groups of 5, 5, 5, 7 and 5.
            for (int i = 0; i < docs.Length; i += 5)
            {
                if (i == 25 || i == 50 || i == 75 || i == 110)
                    sb.Append("-");

                // The 5 bits are read high bit first, so "01101" is 8 + 4 + 1 = 13, which is P.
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
            //remove dashes; otherwise it's not well formed
            StringBuilder sb = new StringBuilder();
            // Uppercasing lets lowercase input through, and every character outside the table,
            // dashes included, is dropped before the length check.
            string key = installKey.ToUpperInvariant();

            // ReSharper disable ForCanBeConvertedToForeach
            for (int i = 0; i < key.Length; i++)
            {
                char ch = key[i];
                if (_allowableChars.Contains(ch.ToString())) sb.Append(ch);
            }
            // ReSharper restore ForCanBeConvertedToForeach

            if (sb.Length != 27)
                throw new InstallKeyFormatException("Install Key is not valid");

            //install key to binary
            string docs = sb.ToString();
            // Exactly 27 symbols were required above: 135 bits, that is, 128 Guid bits plus the
            // seven inserted bits.
            sb = new StringBuilder();

            foreach (char ch in docs)
            {
                // Each symbol's table index, 0 to 31, is written back as 5 bits, high bit first,
                // matching the encoder.
                int ndx = _allowableChars.IndexOf(ch);
                sb.Append((((ndx & 16) == 16) ? 1 : 0));
                sb.Append((((ndx & 8) == 8) ? 1 : 0));
                sb.Append((((ndx & 4) == 4) ? 1 : 0));
                sb.Append((((ndx & 2) == 2) ? 1 : 0));
                sb.Append((((ndx & 1) == 1) ? 1 : 0));
            }

            // Rebuilt from the bit at the seventh factor (worth 1) and the sixth factor (worth 2),
            // giving back the 0–3 checksum.
            int hashTotal = 0;
            //remove extracted keyset factors
            for (int i = _factors.Count - 1; i >= 0; i--)
            {
                // Reading and removing from the seventh factor down to the first undoes the
                // encoder's inserts, so each position finds the bit written there.
                string hex = sb.ToString(Int32.Parse(_factors[i].Substring(0, 3)), 1);

                if (i == 6)
                {
                    hashTotal += hex == "1" ? 1 : 0;
                }
                else if (i == 5)
                {
                    hashTotal += hex == "1" ? 2 : 0;
                }
                else
                {
                    // The first five factors carry fixed bits, and any difference throws
                    // InstallKeyFormatException.
                    if (hex != _factors[i].Substring(3))
                        throw new InstallKeyFormatException("Install Key failed the itegrity check");
                }

                sb.Remove(Int32.Parse(_factors[i].Substring(0, 3)), 1);
            }

            //rebuild from binary to characters
            docs = sb.ToString();
            sb = new StringBuilder();
            // Sums the rebuilt hex digit values as the encoder did; after the loop, the sum modulo
            // 4 must equal hashTotal.
            int hexcount = 0;
            for (int i = 0; i < docs.Length; i += 4)
            {
                string binary = docs.Substring(i, 4);

                switch (binary)
                {
                    case "0000":
                        sb.Append("0");
                        // continue moves to the next 4-bit group, so the throw below is reached
                        // only for a group that is not a 4-digit binary string.
                        continue;
                    case "0001":
                        sb.Append("1");
                        hexcount += 1;
                        continue;
                    case "0010":
                        sb.Append("2");
                        hexcount += 2;
                        continue;
                    case "0011":
                        sb.Append("3");
                        hexcount += 3;
                        continue;
                    case "0100":
                        sb.Append("4");
                        hexcount += 4;
                        continue;
                    case "0101":
                        sb.Append("5");
                        hexcount += 5;
                        continue;
                    case "0110":
                        sb.Append("6");
                        hexcount += 6;
                        continue;
                    case "0111":
                        sb.Append("7");
                        hexcount += 7;
                        continue;
                    case "1000":
                        sb.Append("8");
                        hexcount += 8;
                        continue;
                    case "1001":
                        sb.Append("9");
                        hexcount += 9;
                        continue;
                    case "1010":
                        sb.Append("A");
                        hexcount += 10;
                        continue;
                    case "1011":
                        sb.Append("B");
                        hexcount += 11;
                        continue;
                    case "1100":
                        sb.Append("C");
                        hexcount += 12;
                        continue;
                    case "1101":
                        sb.Append("D");
                        hexcount += 13;
                        continue;
                    case "1110":
                        sb.Append("E");
                        hexcount += 14;
                        continue;
                    case "1111":
                        sb.Append("F");
                        hexcount += 15;
                        continue;
                }
                throw new ApplicationException("This error should never occur");
            }

            //verify int total
            if ((hexcount%4) != hashTotal)
                throw new InstallKeyFormatException("Install Key failed the itegrity check");

            //insert dashes
            sb.Insert(8, "-");
            // Together with the dash at 8, these give the 8-4-4-4-12 layout that the Guid
            // constructor parses.
            sb.Insert(13, "-");
            sb.Insert(18, "-");
            sb.Insert(23, "-");

            return new Guid(sb.ToString());
        }

        #endregion
    }
}
