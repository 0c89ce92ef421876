using System;
using UnityEngine;

namespace DORLABEX.Math
{
    /// <summary>
    /// A high precision number.
    /// </summary>
    [Serializable]
    public struct HugeNum
    {
        /// <summary>
        /// The significant part.
        /// </summary>
        public long significand;
        /// <summary>
        /// The exponent part.
        /// </summary>
        public int exponent;

        /// <summary>
        /// Constructing a HugeNum from its 2 parts.
        /// </summary>
        /// <param name="significand">The significant part.</param>
        /// <param name="exponent">The exponent part.</param>
        public HugeNum(long significand, int exponent)
        {
            // A value is significand × 10^exponent, e.g. (15, 3) is 15000. The same value can have
            // many forms: (15, 3), (150, 2) and (15000, 0) are all equal.
            this.significand = significand;
            this.exponent = exponent;
            //Reset the exponent value to zero to prevent unnecessary operations
            if (this.significand == 0)
            {
                // Zero always has exponent 0. IsZero, the sign tests and the zero checks in the
                // comparisons look only at the significand.
                this.exponent = 0;
            }
        }

        /// <summary>
        /// Constructing a HugeNum from an Int32 number.
        /// </summary>
        /// <param name="n">An Int32 number.</param>
        public HugeNum(Int32 n) : this((Int64)n)
        {

        }


        /// <summary>
        /// Constructing a HugeNum from an UInt32 number.
        /// </summary>
        /// <param name="n">An UInt32 number.</param>
        public HugeNum(UInt32 n) : this((UInt64)n)
        {

        }

        /// <summary>
        /// Constructing a HugeNum from an Int64 number.
        /// </summary>
        /// <param name="n">An Int64 number.</param>
        public HugeNum(Int64 n)
        {
            significand = n;
            exponent = 0;
        }

       /// <summary>
        /// Constructing a HugeNum from an UInt64 number.
        /// </summary>
        /// <param name="n">An UInt64 number.</param>
        public HugeNum(UInt64 n)
        {
            // Above long.MaxValue the last digit is dropped and the exponent becomes 1. For
            // example, 18446744073709551615 is stored as (1844674407370955161, 1).
            if (n > MaxLongOfULong)
            {
                significand = (Int64)(n / 10);
                exponent = 1;
            }
            else
            {
                significand = (Int64)n;
                exponent = 0;
            }
        }

        /// <summary>
        /// Constructing a HugeNum from a single precision floating number.
        /// </summary>
        /// <param name="n">A float number.</param>
        public HugeNum(float n) : this((double)n)
        {

        }

         /// <summary>
        /// Constructing a HugeNum from a double precision floating number.
        /// </summary>
        /// <param name="n">A double number.</param>
        public HugeNum(double n)
        {
            significand = 0;
            exponent = 0;
            InitWith(n);
        }

        /// <summary>
        /// Convert a double number to a HugeNum.
        /// </summary>
        /// <param name="n">A double number.</param>
        private void InitWith(double n)
        {
            if (1 == n)
            {
                significand = 1;
                exponent = 0;
                return;
            }
            if (0 == n)
            {
                significand = 0;
                exponent = 0;
                return;
            }
            if (double.IsNaN(n))
            {
                significand = 0;
                exponent = 0;
                return;
            }
            if (double.IsPositiveInfinity(n))
            {
                significand = long.MaxValue;
                exponent = Int32.MaxValue;
                return;
            }
            if (double.IsNegativeInfinity(n))
            {
                significand = long.MinValue;
                exponent = Int32.MaxValue;
                return;
            }
            if (n > 0 && n <= double.Epsilon)
            {
                significand = 1;
                exponent = -300;
                return;
            }
            // Inside ±GOOD_NUM_MAX the value keeps four decimal places, e.g. 3.14159 becomes
            // (31415, -4). The ×10000 result stays below long.MaxValue.
            if (n >= GOOD_NUM_MIN && n <= GOOD_NUM_MAX)
            {
                significand = (Int64)(n * 10000.0);
                exponent = -4;
            }
            // This is reached when the value lies outside the range above, or when scaling
            // truncated it to 0 (e.g. 0.00001). Both cases use the scientific form instead.
            if (significand == 0)
            {
                ToScientific(n, out double a, out double b);
                // The mantissa lies in [1, 10), so ×1e17 gives 18 digits and stays inside long.
                // For example, 1.5e20 becomes (150000000000000000, 3).
                significand = (Int64)(a * 1e17);
                exponent = (int)b - 17;
                // Keeps the rule that zero always has exponent 0.
                if (significand == 0 && exponent != 0) { exponent = 0; }
            }
        }

        /// <summary>
        /// Convert a double number into a form that can represent its significand and exponent.
        /// </summary>
        /// <param name="a">A double number.</param>
        /// <param name="significand">Returns the significant part.</param>
        /// <param name="exponent">Returns the exponent part.</param>
        public static void ToScientific(double a, out double significand, out double exponent)
        {
            if (0 == a)
            {
                significand = 0;
                exponent = 0;
                return;
            }
            if (a > 0 && a <= double.Epsilon)
            {
                significand = 1;
                exponent = -300;
                return;
            }
            double b = a > 0 ? a : -a;
            // The int cast truncates toward zero, so the two corrections below fix the exponent.
            // For 0.5, Log10 is -0.30, which casts to 0. Then c is 0.5, so the exponent drops to
            // -1.
            exponent = (int)System.Math.Log10(b);
            double c = b / System.Math.Pow(10, exponent);
            if (c < 1) { exponent--; }
            if (c >= 10) { exponent++; }
            // Divides the signed input, so the returned significand keeps the sign of a.
            significand = a / System.Math.Pow(10, exponent);
        }

        /// <summary>
        /// Convert a string number to a HugeNum.
        /// </summary>
        /// <param name="s">A string number.</param>
        private void InitWith(string s)
        {
            //3.32M
            int len = s.Length;
            // The text is split after its last digit: the number comes before it and the suffix
            // after, e.g. "3.32" and "M".
            int digitsEndsAt = s.LastIndexOfAny(HugeNumHelper.ASCII_DIGITS);
            if (digitsEndsAt >= 0)
            {
                //3.32
                string part1 = s.Substring(0, digitsEndsAt + 1);
                //M
                string part2 = s.Substring(digitsEndsAt + 1);
                double v = double.Parse(part1, System.Globalization.CultureInfo.InvariantCulture);
                if (HugeNumHelper.SuffixToExponent(part2, out int e))
                {
                    // The number is parsed first and then the suffix's exponent is added. For
                    // example, "3.32" gives (33200, -4), then e is added to the exponent.
                    InitWith(v);
                    exponent += e;
                }
                else
                {
                    significand = 0;
                    exponent = 0;
                    // Throws for an unknown suffix or text with no digits. The fields are zeroed
                    // before the throw.
                    throw new System.FormatException();
                }
            }
            else
            {
                significand = 0;
                exponent = 0;
                throw new System.FormatException();
            }
        }

        /// <summary>
        /// Convert a string number to a HugeNum.
        /// </summary>
        /// <param name="s">A string number.</param>
        public HugeNum(string s)
        {
            // Null or empty text gives zero rather than throwing.
            if (string.IsNullOrEmpty(s))
            {
                significand = 0;
                exponent = 0;
                return;
            }
            s = s.Trim();
            if (s.IndexOf('.') >= 0)
            {
                //1.23M
                if (HugeNumHelper.StringEndsWithLetter(s))
                {
                    significand = 0;
                    exponent = 0;
                    InitWith(s);
                }
                //1.23
                else
                {
                    significand = 0;
                    exponent = 0;
                    InitWith(double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            else
            {
                //123M
                if (HugeNumHelper.StringEndsWithLetter(s))
                {
                    significand = 0;
                    exponent = 0;
                    InitWith(s);
                }
                //123
                else
                {
                    try
                    {
                        significand = long.Parse(s);
                        exponent = 0;
                    }
                    catch (System.OverflowException)
                    {
                        // Integers too long for a long go through double instead. They keep about
                        // 17 significant digits.
                        significand = 0;
                        exponent = 0;
                        InitWith(double.Parse(s));
                    }
                }
            }
            if (significand == 0)
            {
                exponent = 0;
            }
        }

        /// <summary>
        /// Determine whether the current value equals 1.
        /// </summary>
        /// <returns>True if the current value equals 1.</returns>
        public bool IsOne()
        {
            if (1 == significand && 0 == exponent)
            {
                return true;
            }
            // Handles forms like (10000, -4), where the digits of a power of ten cancel the
            // exponent.
            int a = HugeNumHelper.Log10(significand);
            return HugeNumHelper.POW_OF_10[a] == significand && a + exponent == 0;
        }

        /// <summary>
        /// Determine whether the current value equals 0.
        /// </summary>
        /// <returns>True if the current value equals 0.</returns>
        public bool IsZero()
        {
            return significand == 0;
        }

        /// <summary>
        /// Determine whether the current value does not equal 0.
        /// </summary>
        /// <returns>True if the current value does not equal 0.</returns>
        public bool NonZero()
        {
            return significand != 0;
        }

        /// <summary>
        /// Determine whether the current value is positive.
        /// </summary>
        /// <returns>True if the current value is positive.</returns>
        public bool IsPositive()
        {
            return significand > 0;
        }

        /// <summary>
        /// Determine whether the current value is negative.
        /// </summary>
        /// <returns>True if the current value is negative.</returns>
         public bool IsNegative()
        {
            return significand < 0;
        }

        /// <summary>
        /// Negate the value of current value.
        /// </summary>
        /// <returns>A negative value relative to the current value.</returns>
        public HugeNum Negate()
        {
            HugeNum rt = this;
            // long.MinValue has no positive long counterpart. It is divided by 10 with exponent +
            // 1 first, which drops its last digit.
            if (rt.significand == long.MinValue)
            {
                rt.significand = -(rt.significand / 10);
                rt.exponent += 1;
            }
            else
            {
                rt.significand = -rt.significand;
            }
            return rt;
        }

        /// <summary>
        /// Returns the specified value raised to the specified power.
        /// </summary>
        /// <param name="v">A HugeNum value to be raised.</param>
        /// <param name="p">The exponent.</param>
        /// <returns>An exponential result.</returns>
        private static HugeNum Pow(HugeNum v, int p)
        {
            // Used when the double result overflows. The power is split into chunks of 300 plus a
            // remainder.
            int a = p / 300;
            int b = p % 300;
            HugeNum t300 = v.Pow(300);
            HugeNum c = t300.Pow(a);
            if (b != 0) { c *= v.Pow(b); }
            return c;
        }

        /// <summary>
        /// Returns the current value raised to the specified power.
        /// </summary>
        /// <param name="x">The exponent.</param>
        /// <returns>An exponential result.</returns>
        public HugeNum Pow(int x)
        {
            if (IsZero()) { return zero; }
            if (0 == x) { return one; }
            if (1 == x) { return this; }
            // The significand is reduced to [1, 10) so that raising it to x in double stays in
            // range. The order of magnitude e is multiplied by x. For example, (2, 20)^2 gives s =
            // 4 and exponent 40.
            int i = HugeNumHelper.Log10(significand);
            int e = exponent + i;
            double s = System.Math.Pow((double)significand / (double)HugeNumHelper.EXP_TO_VAL[i], (double)x);
            if (double.IsInfinity(s) || double.IsNaN(s))
            {
                return Pow(this, x);
            }
            int e2 = x * e;
            HugeNum c = new HugeNum(s);
            c.exponent += e2;
            return c;
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">An Int32 number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(Int32 v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">An UInt32 number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(UInt32 v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">An Int64 number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(Int64 v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">An UInt64 number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(UInt64 v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">A floating number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(float v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override operator for number conversion.
        /// </summary>
        /// <param name="v">A double number.</param>
        /// <returns>A HugeNum number.</returns>
        public static implicit operator HugeNum(double v)
        {
            return new HugeNum(v);
        }

        /// <summary>
        /// Override for negation operator.
        /// </summary>
        /// <param name="a">A HugeNum number.</param>
        /// <returns>A negative value relative to a.</returns>
        public static HugeNum operator -(HugeNum a) 
        {
            return a.Negate();
        }

        /// <summary>
        /// Override for addition operator to generate a HugeNum number.
        /// </summary>
        /// <param name="a">A HugeNum number.</param>
        /// <param name="b">A HugeNum number.</param>
        /// <returns>A HugeNum value representing the operation result of a + b.</returns>
        public static HugeNum operator +(HugeNum a, HugeNum b) 
        {
            return Add(a, b, out bool _);
        }

        /// <summary>
        /// Override for subtraction operator to generate a HugeNum number.
        /// </summary>
        /// <param name="a">A HugeNum number.</param>
        /// <param name="b">A HugeNum number.</param>
        /// <returns>A HugeNum value representing the operation result of a - b.</returns>
        public static HugeNum operator -(HugeNum a, HugeNum b) 
        {
            return Subtract(a, b, out bool _);
        }

        /// <summary>
        /// Override for multiplication operator to generate a HugeNum number.
        /// </summary>
        /// <param name="a">A HugeNum number.</param>
        /// <param name="b">A HugeNum number.</param>
        /// <returns>A HugeNum value representing the operation result of a * b.</returns>
        public static HugeNum operator *(HugeNum a, HugeNum b) 
        {
            if (a.IsZero() || b.IsZero()) { return zero; }
            if (a.IsOne()) { return b; }
            if (b.IsOne()) { return a; }
            // The product of the significands is taken in double, then normalised by InitWith. The
            // exponents simply add.
            double s = (double)a.significand * (double)b.significand;
            HugeNum rt = zero;
            rt.InitWith(s);
            rt.exponent += a.exponent + b.exponent;
            return rt;
        }

        /// <summary>
        /// Override for division operator to generate a HugeNum number.
        /// </summary>
        /// <param name="a">A HugeNum number.</param>
        /// <param name="b">A HugeNum number.</param>
        /// <returns>A HugeNum value representing the operation result of a / b.</returns>
        public static HugeNum operator /(HugeNum a, HugeNum b) 
        {
            if (a.IsZero()) { return zero; }
            // Division by zero never throws. It returns the large value (long.MaxValue, 300).
            if (b.IsZero()) { return new HugeNum(long.MaxValue, 300); }
            double s = (double)a.significand / (double)b.significand;
            HugeNum rt = zero;
            rt.InitWith(s);
            rt.exponent += a.exponent - b.exponent;
            return rt;
        }

        /// <summary>
        /// Determines whether a is greater than b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is greater than b; otherwise, false.</returns>
        public static bool operator >(HugeNum a, HugeNum b) 
        {
            // The signs are decided first. The magnitude test only runs when both values are
            // nonzero and have the same sign.
            if (a.significand > 0 && b.significand < 0) { return true; }
            if (a.significand < 0 && b.significand > 0) { return false; }
            if (a.significand == 0 || b.significand == 0) { return a.significand > b.significand; }

            // e1 and e2 are orders of magnitude: the exponent plus the digit count minus 1. For
            // example, (500, 0) and (5, 2) both give 2.
            int sl1 = HugeNumHelper.Log10(a.significand);
            int e1 = a.exponent + sl1;
            int sl2 = HugeNumHelper.Log10(b.significand);
            int e2 = b.exponent + sl2;
            if (a.significand > 0)
            {
                if (e1 > e2) { return true; }
                if (e1 < e2) { return false; }
                // At equal order of magnitude, the significands reduced to [1, 10) decide the
                // result.
                return a.significand / (double)HugeNumHelper.EXP_TO_VAL[sl1] > b.significand / (double)HugeNumHelper.EXP_TO_VAL[sl2];
            }
            else
            {
                if (e1 > e2) { return false; }
                if (e1 < e2) { return true; }
                return a.significand / (double)HugeNumHelper.EXP_TO_VAL[sl1] > b.significand / (double)HugeNumHelper.EXP_TO_VAL[sl2];
            }
        }

        /// <summary>
        /// Determines whether a is less than b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is less than b; otherwise, false.</returns>
        public static bool operator <(HugeNum a, HugeNum b) 
        {
            if (a.significand > 0 && b.significand < 0) { return false; }
            if (a.significand < 0 && b.significand > 0) { return true; }
            if (a.significand == 0 || b.significand == 0) { return a.significand < b.significand; }

            int sl1 = HugeNumHelper.Log10(a.significand);
            int e1 = a.exponent + sl1;
            int sl2 = HugeNumHelper.Log10(b.significand);
            int e2 = b.exponent + sl2;
            if (a.significand > 0)
            {
                if (e1 > e2) { return false; }
                if (e1 < e2) { return true; }
                return a.significand / (double)HugeNumHelper.EXP_TO_VAL[sl1] < b.significand / (double)HugeNumHelper.EXP_TO_VAL[sl2];
            }
            else
            {
                if (e1 > e2) { return true; }
                if (e1 < e2) { return false; }
                return a.significand / (double)HugeNumHelper.EXP_TO_VAL[sl1] < b.significand / (double)HugeNumHelper.EXP_TO_VAL[sl2];
            }
        }

        /// <summary>
        /// Determines whether a is equal to b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is equal to b; otherwise, false.</returns>
        public static bool operator ==(HugeNum a, HugeNum b) 
        {
            if (a.significand == b.significand && a.significand == 0) { return true; }
            if (a.significand == 0 && b.significand != 0) { return false; }
            if (a.significand != 0 && b.significand == 0) { return false; }
            // With equal exponents the significands can be compared directly. Otherwise the
            // shorter significand is scaled up.
            if (a.exponent == b.exponent)
            {
                return a.significand == b.significand;
            }
            int sl1 = HugeNumHelper.Log10(a.significand);
            int e1 = a.exponent + sl1;
            int sl2 = HugeNumHelper.Log10(b.significand);
            int e2 = b.exponent + sl2;
            if (e1 != e2)
            {
                return false;
            }
            long s1, s2;
            int ea, eb;

            // The shorter significand is padded with zeros to match. For example, (5, 2) against
            // (500, 0) becomes (500, 0), and then both parts are compared.
            if (sl1 >= sl2)
            {
                s1 = a.significand;
                ea = a.exponent;
                int d = sl1 - sl2;
                s2 = b.significand * HugeNumHelper.POW_OF_10[d];
                eb = b.exponent - d;
            }
            else
            {
                s2 = b.significand;
                eb = b.exponent;
                int d = sl2 - sl1;
                s1 = a.significand * HugeNumHelper.POW_OF_10[d];
                ea = a.exponent - d;
            }
            return s1 == s2 && ea == eb;
        }

        /// <summary>
        /// Determines whether a is greater than or equal to b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is greater than or equal to b; otherwise, false.</returns>
         public static bool operator >=(HugeNum a, HugeNum b)
        {
            // This relies on > and == agreeing for values written in different forms.
            return a > b || a == b;
        }

        public bool BiggerOrEqu(HugeNum b) { return this >= b; }

        /// <summary>
        /// Determines whether a is less than or equal to b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is less than or equal to b; otherwise, false.</returns>
        public static bool operator <=(HugeNum a, HugeNum b)
        {
            return a < b || a == b;
        }

        /// <summary>
        /// Determines whether a is not equal to b.
        /// </summary>
        /// <param name="a">A HugeNum number to be compared.</param>
        /// <param name="b">A HugeNum number to be compared.</param>
        /// <returns>True if a is not equal to b; otherwise, false.</returns>
        public static bool operator !=(HugeNum a, HugeNum b)
        {
            return !(a == b);
        }

        private static HugeNum Add(HugeNum a, HugeNum b, int level, out bool changed)
        {
            changed = false;
            return zero;
        }

        /// <summary>
        /// Adds a HugeNum number to a specified number.
        /// </summary>
        /// <param name="a">A HugeNum number to be added.</param>
        /// <param name="b">A HugeNum number to be added.</param>
        /// <param name="changed">Returns true if the operation result value is not equal to that of one of the input parameters.</param>
        /// <returns>A value that represents the operation result of a + b.</returns>
        public static HugeNum Add(HugeNum a, HugeNum b, out bool changed)
        {
            // changed is true whenever a result is computed. It is false only when one operand is
            // too small to affect the other.
            if (a.IsZero()) { changed = true; return b; }
            if (b.IsZero()) { changed = true; return a; }
            int sl1 = HugeNumHelper.Log10(a.significand);
            int e1 = a.exponent + sl1;
            int sl2 = HugeNumHelper.Log10(b.significand);
            int e2 = b.exponent + sl2;

            // When both values lie between 1 and 10^16 with non-negative exponents, the sum is
            // exact in long.
            if (e1 >= 0 && e1 <= 16 && e2 >= 0 && e2 <= 16)
            {
                changed = true;
                if (a.exponent >= 0 && b.exponent >= 0)
                {
                    long ag = a.significand * HugeNumHelper.POW_OF_10[a.exponent];
                    long bg = b.significand * HugeNumHelper.POW_OF_10[b.exponent];
                    return new HugeNum(ag + bg);
                }
                else
                {
                    double ag;
                    if (a.exponent < 0)
                    {
                        // Negative exponents give fractions, so these operands are added in
                        // double.
                        ag = a.significand / (double)HugeNumHelper.POW_OF_10[-a.exponent];
                    }
                    else
                    {
                        ag = a.significand * (double)HugeNumHelper.POW_OF_10[a.exponent];
                    }
                    double bg;
                    if (b.exponent < 0)
                    {
                        bg = b.significand / (double)HugeNumHelper.POW_OF_10[-b.exponent];
                    }
                    else
                    {
                        bg = b.significand * (double)HugeNumHelper.POW_OF_10[b.exponent];
                    }
                    return new HugeNum(ag + bg);
                }
            }
            else if (e1 >= -16 && e1 <= 16 && e2 >= -16 && e2 <= 16)
            {
                double ag = a.significand * System.Math.Pow(10, a.exponent);
                double bg = b.significand * System.Math.Pow(10, b.exponent);
                changed = true;
                return new HugeNum(ag + bg);
            }
            else
            {
                // Otherwise b is aligned to a's exponent. se is b's order of magnitude measured
                // relative to a's exponent.
                long ee = (long)b.exponent - (long)a.exponent;
                long se = sl2 + ee;
                if (se >= -300 && se <= 300)
                {
                    changed = true;
                    double s = a.significand + b.significand * System.Math.Pow(10, ee);
                    HugeNum rt = zero;
                    rt.InitWith(s);
                    rt.exponent += a.exponent;
                    return rt;
                }
                else if(se > 300)
                {
                    changed = false;
                    HugeNum rt = new HugeNum(b.significand, (int)ee);
                    rt.exponent += a.exponent;
                    return rt;
                }
                else
                {
                    // b is negligible against a, so a is returned unchanged.
                    changed = false;
                    return a;
                }
            }
        }

        /// <summary>
        /// Subtracts a specified HugeNum number from another HugeNum number.
        /// </summary>
        /// <param name="a">A HugeNum number to be added or subtracted.</param>
        /// <param name="b">A HugeNum number to be added or subtracted.</param>
        /// <param name="changed">Returns true if the operation result value is not equal to that of one of the input parameters.</param>
        /// <returns>A value that represents the operation result of a - b.</returns>
        public static HugeNum Subtract(HugeNum a, HugeNum b, out bool changed)
        {
            // Subtraction is addition of the negated value. This inherits Negate's rounding at
            // long.MinValue.
            return Add(a, b.Negate(), out changed);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">An object.</param>
        /// <returns>Returns true if the specified object is a HugeNum object and its value is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return obj is HugeNum && this == (HugeNum)obj;
        }

        /// <summary>
        /// Returns the hash code for the current object.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Converts the current object to string.
        /// </summary>
        /// <returns>A string representing the value of the current object.</returns>
        public override string ToString()
        {
            // Integers in (-1000, 1000) are printed without a suffix.
            if (ToLong(out long x))
            {
                if (x < 1000 && x > -1000)
                {
                    return x.ToString();
                }
            }
            if (TryGetFloat(out float xf))
            {
                if (xf > -1000 && xf < 1000)
                {
                    // Fractional values under 1000 are rounded up for display, e.g. 2.1 shows as
                    // 3.
                    return Mathf.CeilToInt(xf).ToString();
                }
            }

            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;
            
            // s is the significand reduced to [1, 10).
            double s = significand / (double)HugeNumHelper.EXP_TO_VAL[sl];
        
            string suffix = "";
            string sn = "";
            int d = 0;
            if (e > 0)
            {
                // d is the number of leftover powers of ten that go into the shown number instead
                // of the suffix. For example, with d = 1, s = 1.2 shows as 12.
                suffix = HugeNumHelper.ExponentToSuffix(e, out d);
            }
        
            if (e < 0)
            {
                
                // Values below 1 that reach this point are shown with one decimal.
                sn = (s * System.Math.Pow(10, e)).ToString("F1");
            }
            else if (d == 0)
            {
                sn = s.ToString("0.#");
            }
            else if(1 == d)
            {
                sn = (s * 10).ToString("0.#");
            }
            else
            {
                sn = (s * 100).ToString("0.#");
            }
            return sn + suffix;
        }

         /// <summary>
        /// Converts the current object to string.
        /// </summary>
        /// <param name="num">Specify a num that represents the valid number, which is the number of digits after the '.' plus 1. If you do not care about the valid number, set to 0.</param>
        /// <returns>A string representing the value of the current object.</returns>
        public string ToString(int num)
        {
            // The output is the same as ToString() with the "0.#" format.
            string mod = "0.#";
            if (ToLong(out long x))
            {
                if (x < 1000 && x > -1000)
                {
                    return x.ToString();
                }
            }
            if (TryGetFloat(out float xf))
            {
                if (xf > -1000 && xf < 1000)
                {
                    return Mathf.CeilToInt(xf).ToString();
                }
            }

            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;

            double s = significand / (double)HugeNumHelper.EXP_TO_VAL[sl];

            string suffix = "";
            string sn = "";
            int d = 0;
            if (e > 0)
            {
                suffix = HugeNumHelper.ExponentToSuffix(e, out d);
            }
        
            if (e < 0)
            {
                
                sn = (s * System.Math.Pow(10, e)).ToString("F1");
            }
            else if (d == 0)
            {
                sn = s.ToString(mod);
            }
            else if(1 == d)
            {
                sn = (s * 10).ToString(mod);
            }
            else
            {
                sn = (s * 100).ToString(mod);
            }
            return sn + suffix;
        }

        public string ToTimer()
        {
            return "";
        }

        /// <summary>
        /// Convert a string number to a HugeNum.
        /// </summary>
        /// <param name="s">A string number.</param>
        /// <returns>A HugeNum number.</returns>
        public HugeNum FromString(string s)
        {
            return new HugeNum(s);
        }

         /// <summary>
        /// Returns a debug string for debugging.
        /// </summary>
        /// <returns>A string in debugging form.</returns>
        public string DebugInfo()
        {
            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;

            double s = significand / (double)HugeNumHelper.EXP_TO_VAL[sl];

            // The output shows the stored pair and its normalised form, e.g. (500, 0) gives
            // sig=500, exp=0 sci=5E2.
            string sn = string.Format("{0}E{1}", s.ToString(), e);

            return string.Format("{{sig={0}, exp={1} sci={2}}}", significand.ToString(), exponent.ToString(), sn);
        }

        /// <summary>
        /// Returns a string represented by scientific notation.
        /// </summary>
        /// <returns>A string represented by scientific notation.</returns>
        public string ScientificNotation()
        {
            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;

            double s = significand / (double)HugeNumHelper.EXP_TO_VAL[sl];

            return string.Format("{0}E{1}", s.ToString(), e);
        }

        /// <summary>
        /// Returns a string represented by scientific notation.
        /// </summary>
        /// <returns>A string represented by scientific notation.</returns>
        public string ShowDetailNum()
        {
            return ScientificNotation();
        }

        /// <summary>
        /// Attempts to convert the current value to a float number, and returns whether the conversion is successful.
        /// </summary>
        /// <param name="f">Returns the float number result if the conversion is successful; otherwise, returns 0.</param>
        /// <returns>True if the conversion succeeds; otherwise, false.</returns>
        public bool TryGetFloat(out float f)
        {
            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;
            // float reaches about 3.4e38, so only orders of magnitude within ±37 are converted.
            if (e >= -37 && e <= 37)
            {
                f = (float)(significand * System.Math.Pow(10, exponent));
                return true;
            }
            f = 0;
            return false;
        }

        /// <summary>
        /// Attempts to convert the current value to a Int64 number, and returns whether the conversion is successful.
        /// </summary>
        /// <param name="result">Returns the Int64 number result if the conversion is successful; otherwise, returns 0.</param>
        /// <returns>True if the conversion succeeds; otherwise, false.</returns>
        public bool ToLong(out long result)
        {
            // With exponent 0 the significand is the value itself, so no conversion is needed.
            if (exponent == 0)
            {
                result = significand;
                return true;
            }
            // Values with a fractional part are refused rather than truncated.
            if (IsFloat())
            {
                result = 0;
                return false;
            }
            int sl = HugeNumHelper.Log10(significand);
            int e = exponent + sl;
            if (e >= 0 && e <= 17)
            {
                try
                {
                    // checked makes an out-of-range cast throw. The catch turns that into a false
                    // result.
                    result = checked((long)(significand * System.Math.Pow(10, exponent)));
                    return true;
                }
                catch (System.OverflowException exception)
                {
                    // 明确处理溢出异常
                    System.Console.WriteLine(exception);
                }
            }
            
            result = 0;
            return false;
        }

        /// <summary>
        /// Determines whether the current value is a float value using mathematical calculations.
        /// </summary>
        /// <returns>True if the current value is a float number; otherwise, false.</returns>
        public bool IsFloat()
        {
            if (0 == exponent)
            {
                return false;
            }
            //123.xyz E0
            if (CountTailZeros(significand) + exponent >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the smallest integer that is greater than or equal to the current value.
        /// </summary>
        /// <returns>The smallest integer that is greater than or equal to the current value.</returns>
        public HugeNum Ceiling()
        {
            //没有小数部分
            if (0 == significand || exponent >= 0) { return this; }
            // Trailing zeros cover the negative exponent, so there is no fractional part.
            if (CountTailZeros(significand) + exponent > 0)
            {
                return this;
            }
            // Values whose magnitude is below 1, e.g. 0.3, end here.
            if (HugeNumHelper.Log10(significand) + exponent < 0)
            {
                if (significand > 0)
                {
                    return one;
                }
                else
                {
                    return zero;
                }
            }
            // Only values below 1000 are rounded. Larger ones are returned as they are.
            if (this < 1000)
            {
                return new HugeNum((long)System.Math.Ceiling(significand * System.Math.Pow(10, exponent)));
            }
            return this;
        }

        /// <summary>
        /// Returns the largest integer that is less than or equal to the current value.
        /// </summary>
        /// <returns>The largest integer that is less than or equal to the current value.</returns>
        public HugeNum Floor()
        {
            //没有小数部分
            if (0 == significand || exponent >= 0) { return this; }
            if (CountTailZeros(significand) + exponent > 0)
            {
                return this;
            }
            // A magnitude below 1 gives zero, or minus one for a negative value.
            if (HugeNumHelper.Log10(significand) + exponent < 0)
            {
                return significand > 0 ? zero : neg_one;
            }
            if (this < 1000)
            {
                return new HugeNum((long)System.Math.Floor(significand * System.Math.Pow(10, exponent)));
            }
            return this;
        }

        /// <summary>
        /// Rounds the current value up to an integer, the same as Ceiling.
        /// </summary>
        /// <returns>A result that is rounded up to an integer.</returns>
        public HugeNum Round()
        {
            // Rounding always goes up. It never goes to the nearest integer.
            return Ceiling();
        }

        /// <summary>
        /// Returns the smallest integer that is greater than or equal to the specified value.
        /// </summary>
        /// <param name="v">A HugeNum number.</param>
        /// <returns>The smallest integer that is greater than or equal to the specified value.</returns>
        public static HugeNum Ceiling(HugeNum v)
        {
            return v.Ceiling();
        }

        /// <summary>
        /// Returns the largest integer that is less than or equal to the specified value.
        /// </summary>
        /// <param name="v">A HugeNum number.</param>
        /// <returns>The largest integer that is less than or equal to the specified value.</returns>
        public static HugeNum Floor(HugeNum v)
        {
            return v.Floor();
        }

        /// <summary>
        /// Count the number of zeros at the end of the integer.
        /// </summary>
        /// <param name="value">An integer expressed with an Int64 number.</param>
        /// <returns>The number of zeros at the end of the integer. If the integer's absolute value is less than 10, returns 0.</returns>
        public static int CountTailZeros(Int64 value)
        {
            // Single digits count as having no trailing zeros, even 0.
            if (value >= -9 && value <= 9)
            {
                return 0;
            }
            int count = 0;
            int log10 = HugeNumHelper.Log10(value);
            long pow = 10;
            // Counts trailing zeros up to the digit count minus 1. For example, 1200 gives 2.
            for (int i = 0; i < log10; i++)
            {
                if (value % pow != 0)
                {
                    break;
                }
                count++;
                pow *= 10;
            }
            return count;
        }

        /// <summary>
        /// Convert a string number to a HugeNum.
        /// </summary>
        /// <param name="s">A string number.</param>
        /// <returns>A HugeNum number.</returns>
        public static HugeNum Parse(string s)
        {
            // "sig,exp" text gives the raw pair, e.g. "15,3" is 15000. Other text goes to the
            // string constructor.
            if (s.Contains(","))
            {
                var arr = s.Split(',');
                return new HugeNum(long.Parse(arr[0]), int.Parse(arr[1]));
            }
            return new HugeNum(s);
        }

        /// <summary>
        /// Represents the substrate number being set to 0.
        /// </summary>

        public static readonly HugeNum zero = new HugeNum(0, 0);

        /// <summary>
        /// Represents the substrate number being set to 1.
        /// </summary>
        public static readonly HugeNum one = new HugeNum(1, 0);

        /// <summary>
        /// Represents the substrate number being set to -1.
        /// </summary>
        public static readonly HugeNum neg_one = new HugeNum(-1, 0);

        /// <summary>
        /// Represents the minimum integer part of a number.
        /// </summary>
        public static readonly double GOOD_NUM_MIN = -9.22337203685477E+14;//-9.223372036854775 E+14

        /// <summary>
        /// Represents the maximum integer part of a number.
        /// </summary>
        public static readonly double GOOD_NUM_MAX = 9.22337203685477E+14;//9.223372036854775 E+14

        /// <summary>
        /// Represents the maximum unsigned long integer.
        /// </summary>
        public static readonly ulong MaxLongOfULong = 9223372036854775807;

        /// <summary>
        /// Represents the maximum number with double
        /// </summary>
        public static readonly double MaxLongOfDouble = 9223372036854775808.0;

        /// <summary>
        /// Represents the minimum number with double
        /// </summary>
        public static readonly double MinLongOfDouble = -9223372036854775808.0;
    }
}
