namespace DORLABEX.Math
{
    /// <summary>
    /// Digit counting, powers of ten and the text suffixes HugeNum prints and parses. Each suffix
    /// stands for three powers of ten: K 10^3, M 10^6, B 10^9, T 10^12, then aa 10^15, ab 10^18,
    /// ... az, ba, ... zz, then aaa and so on.
    /// </summary>
    public static class HugeNumHelper
    {
        /// <summary>
        /// POW_OF_10[i] is 10^i, for every i a long can hold (0 to 18).
        /// </summary>
        public static readonly long[] POW_OF_10 = MakePowersOf10();

        /// <summary>
        /// EXP_TO_VAL[i] is 10^i: a significand with i + 1 digits divided by it lies in [1, 10).
        /// </summary>
        public static readonly long[] EXP_TO_VAL = MakePowersOf10();

        public static readonly char[] ASCII_DIGITS = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        private static readonly string[] SHORT_SUFFIXES = { "", "K", "M", "B", "T" };

        private static long[] MakePowersOf10()
        {
            var pows = new long[19];
            pows[0] = 1;
            for (int i = 1; i < pows.Length; i++)
            {
                pows[i] = pows[i - 1] * 10;
            }
            return pows;
        }

        /// <summary>
        /// The digit count of the value, ignoring the sign, minus 1: 0 for 0 to 9, 2 for 500.
        /// </summary>
        public static int Log10(long value)
        {
            ulong a = value < 0 ? (ulong)(-(value + 1)) + 1 : (ulong)value;
            int n = 0;
            while (a >= 10)
            {
                a /= 10;
                n++;
            }
            return n;
        }

        /// <summary>
        /// The suffix for an order of magnitude. leftoverDigits is what the suffix does not cover
        /// (exp % 3): the shown number is multiplied by 10^leftoverDigits. For example, 4 gives "K"
        /// with 1 left over, so 1.5E4 shows as 15K.
        /// </summary>
        public static string ExponentToSuffix(int exp, out int leftoverDigits)
        {
            leftoverDigits = exp % 3;
            int group = exp / 3;
            if (group < SHORT_SUFFIXES.Length)
            {
                return SHORT_SUFFIXES[group];
            }
            // Letters after T count in base 26 from "aa": first every two-letter name, then every
            // three-letter name, and so on.
            long n = group - SHORT_SUFFIXES.Length;
            int len = 2;
            long count = 26 * 26;
            while (n >= count)
            {
                n -= count;
                count *= 26;
                len++;
            }
            var letters = new char[len];
            for (int i = len - 1; i >= 0; i--)
            {
                letters[i] = (char)('a' + n % 26);
                n /= 26;
            }
            return new string(letters);
        }

        /// <summary>
        /// The power of ten a suffix stands for, the reverse of ExponentToSuffix: "" gives 0, "K" 3,
        /// "aa" 15; the four capitals are also read in small letters ("k" 3, "t" 12). False for anything else.
        /// </summary>
        public static bool SuffixToExponent(string suffix, out int exp)
        {
            exp = 0;
            suffix = suffix.Trim();
            int index = System.Array.IndexOf(SHORT_SUFFIXES, suffix.Length == 1 ? suffix.ToUpperInvariant() : suffix);
            if (index >= 0)
            {
                exp = index * 3;
                return true;
            }
            if (suffix.Length < 2 || suffix.Length > 7)
            {
                return false;
            }
            long n = 0;
            long count = 26 * 26;
            for (int len = 2; len < suffix.Length; len++)
            {
                n += count;
                count *= 26;
            }
            long v = 0;
            foreach (char c in suffix)
            {
                if (c < 'a' || c > 'z')
                {
                    return false;
                }
                v = v * 26 + (c - 'a');
            }
            long e = (n + v + SHORT_SUFFIXES.Length) * 3;
            if (e > int.MaxValue)
            {
                return false;
            }
            exp = (int)e;
            return true;
        }

        /// <summary>
        /// True when the text's last character is a letter, i.e. it carries a suffix.
        /// </summary>
        public static bool StringEndsWithLetter(string s)
        {
            return !string.IsNullOrEmpty(s) && char.IsLetter(s[s.Length - 1]);
        }
    }
}
