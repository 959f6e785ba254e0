/*
 * Wraps a long whose storage is handled by the SecureNumber base through SetLong and GetLong.
 * Implicit conversions widen int, short, sbyte and every smaller secure type into a new instance.
 * The increment operators return new objects rather than changing the operand. The static Array
 * and Arraycopy helpers build and copy arrays so each slot owns its instance, and equality
 * compares decoded values.
 */
using System;

namespace bririlin.unity.util
{
    /// <summary>
    /// SecureLong.
    /// longのコードをオブジェクト上に難読化する。
    /// </summary>
    public class SecureLong : SecureNumber
    {
        public static implicit operator long(SecureLong s)
        {
            return s.Get();
        }
        public static implicit operator SecureLong(long s)
        {
            return new SecureLong(s);
        }
        /// <summary>
        /// Each widening conversion builds a fresh SecureLong, so nothing is shared with the source
        /// value.
        /// </summary>
        public static implicit operator SecureLong(int s)
        {
            return new SecureLong((long)s);
        }
        public static implicit operator SecureLong(short s)
        {
            return new SecureLong((long)s);
        }
        public static implicit operator SecureLong(sbyte s)
        {
            return new SecureLong((long)s);
        }
        /// <summary>
        /// The secure source is decoded with Get before being stored again.
        /// </summary>
        public static implicit operator SecureLong(SecureInt s)
        {
            return new SecureLong((long)s.Get());
        }
        public static implicit operator SecureLong(SecureShort s)
        {
            return new SecureLong((long)s.Get());
        }
        public static implicit operator SecureLong(SecureByte s)
        {
            return new SecureLong((long)s.Get());
        }
        /// <summary>
        /// Returns a new instance, leaving z untouched. In an unchecked context long.MaxValue wraps
        /// to long.MinValue.
        /// </summary>
        public static SecureLong operator ++(SecureLong z)
        {
            return new SecureLong(z.Get() + 1);
        }
        public static SecureLong operator --(SecureLong z)
        {
            return new SecureLong(z.Get() - 1);
        }

        public SecureLong()
        {
        }
        public SecureLong(long value)
            : base(value)
        {
        }
        public SecureLong(SecureLong src)
        {
            // Copies the stored value through GetLong and SetLong rather than sharing the source
            // object.
            SetLong(src.GetLong());
        }

        internal SecureLong Set(long value)
        {
            SetLong(value);
            return this;
        }
        internal SecureLong Set(SecureLong value)
        {
            SetLong(value.GetLong());
            return this;
        }
        public long Get()
        {
            // Returns GetLong unchanged, since no narrowing is needed for long.
            return GetLong();
        }

        /** java **/
        public static SecureLong[] Array(int n)
        {
            SecureLong[] items = new SecureLong[n];
            for (int i = 0; i < items.Length; ++i) {
                items[i] = new SecureLong();
            }
            return items;
        }
        public static SecureLong[][] Array(int n1, int n2)
        {
            SecureLong[][] items = java.util.JTool.MakeArray<SecureLong[][]>(new int[] { n1, n2 });
            for (int i = 0; i < items.Length; ++i) {
                for (int j = 0; j < items[i].Length; ++j) {
                    items[i][j] = new SecureLong();
                }
            }
            return items;
        }
        public static void Arraycopy(SecureLong[] srcArray, int srcIndex,
                                     SecureLong[] dstArray, int dstIndex, int length)
        {
            // Null slots anywhere in the destination get an instance before copying, because Set
            // needs one.
            for (int i = 0; i < dstArray.Length; ++i) {
                if (dstArray[i] == null) {
                    dstArray[i] = new SecureLong();
                }
            }
            for (int k = 0; k < length; ++k) {
                // Backward order is used only for the same array with dstIndex above srcIndex,
                // which keeps overlapping source values from being overwritten before they are
                // read.
                int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
                dstArray[dstIndex + i].Set(srcArray[srcIndex + i]);
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is SecureLong) {
                // Compares decoded longs, not references or masks.
                return (Get() == ((SecureLong)obj).Get());
            } 
            return (this == obj);
        }
        public override int GetHashCode()
        {
            return gk.GetHashCode();
        }
    }
}
