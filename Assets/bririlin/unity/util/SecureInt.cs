/*
 * Wraps an int whose storage is handled by the SecureNumber base through SetLong and GetLong.
 * Implicit conversions accept int, short, sbyte and the smaller secure types. Each conversion
 * decodes its source and builds a separate instance. The increment operators and the static Array
 * and Arraycopy helpers also create or fill instances rather than sharing them. Equality compares
 * decoded values.
 */
using System;

namespace bririlin.unity.util
{
    /// <summary>
    /// SecureInt.
    /// intのコードをオブジェクト上に難読化する。
    /// </summary>
    public class SecureInt : SecureNumber
    {
        public static implicit operator int(SecureInt s)
        {
            return s.Get();
        }
        public static implicit operator SecureInt(int s)
        {
            return new SecureInt(s);
        }
        public static implicit operator SecureInt(short s)
        {
            return new SecureInt((int)s);
        }
        public static implicit operator SecureInt(sbyte s)
        {
            return new SecureInt((int)s);
        }
        /// <summary>
        /// Decodes the smaller secure value and stores it anew, so the two objects stay
        /// independent.
        /// </summary>
        public static implicit operator SecureInt(SecureShort s)
        {
            return new SecureInt((int)s.Get());
        }
        public static implicit operator SecureInt(SecureByte s)
        {
            return new SecureInt((int)s.Get());
        }
        /// <summary>
        /// Returns a new instance instead of changing z, so other references to the old object keep
        /// the old value. In an unchecked context int.MaxValue wraps to int.MinValue.
        /// </summary>
        public static SecureInt operator ++(SecureInt z)
        {
            return new SecureInt(z.Get() + 1);
        }
        public static SecureInt operator --(SecureInt z)
        {
            return new SecureInt(z.Get() - 1);
        }

        public SecureInt()
        {
        }
        public SecureInt(int value)
            : base(value)
        {
        }
        public SecureInt(SecureInt src)
        {
            // Copies through GetLong and SetLong, so the new object shares nothing with src.
            SetLong(src.GetLong());
        }

        internal SecureInt Set(int value)
        {
            SetLong(value);
            return this;
        }
        internal SecureInt Set(SecureInt value)
        {
            SetLong(value.GetLong());
            return this;
        }
        public int Get()
        {
            return (int)GetLong();
        }

        /** java **/
        public static SecureInt[] Array(int n)
        {
            // Each slot receives its own new instance, so no entry is null.
            SecureInt[] items = new SecureInt[n];
            for (int i = 0; i < items.Length; ++i) {
                items[i] = new SecureInt();
            }
            return items;
        }
        public static SecureInt[][] Array(int n1, int n2)
        {
            SecureInt[][] items = java.util.JTool.MakeArray<SecureInt[][]>(new int[] { n1, n2 });
            for (int i = 0; i < items.Length; ++i) {
                for (int j = 0; j < items[i].Length; ++j) {
                    items[i][j] = new SecureInt();
                }
            }
            return items;
        }
        public static void Arraycopy(SecureInt[] srcArray, int srcIndex,
                                     SecureInt[] dstArray, int dstIndex, int length)
        {
            // Null destination slots anywhere in the array are filled first so Set below has a
            // target.
            for (int i = 0; i < dstArray.Length; ++i) {
                if (dstArray[i] == null) {
                    dstArray[i] = new SecureInt();
                }
            }
            for (int k = 0; k < length; ++k) {
                // Copies backwards for an overlapping forward move within the same array. For
                // [1,2,3] with srcIndex 0, dstIndex 1 and length 2, the result is [1,1,2] instead
                // of [1,1,1].
                int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
                dstArray[dstIndex + i].Set(srcArray[srcIndex + i]);
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is SecureInt) {
                // Values are compared after decoding, so two instances with different masks but
                // the same int are equal.
                return (Get() == ((SecureInt)obj).Get());
            } 
            return (this == obj);
        }
        public override int GetHashCode()
        {
            return gk.GetHashCode();
        }
    }
}
