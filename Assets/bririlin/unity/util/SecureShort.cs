/*
 * Wraps a short whose storage is handled by the SecureNumber base through SetLong and GetLong.
 * Implicit conversions accept short, sbyte and SecureByte, each building a separate instance. The
 * increment operators return new objects. The static Array and Arraycopy helpers make sure every
 * array slot owns its instance, and equality compares decoded values.
 */
using System;

namespace bririlin.unity.util
{
    /// <summary>
    /// SecureShort.
    /// shortのコードをオブジェクト上に難読化する。
    /// </summary>
    public class SecureShort : SecureNumber
    {
        public static implicit operator short(SecureShort s)
        {
            return s.Get();
        }
        public static implicit operator SecureShort(short s)
        {
            return new SecureShort(s);
        }
        public static implicit operator SecureShort(sbyte s)
        {
            return new SecureShort((short)s);
        }
        /// <summary>
        /// Decodes the SecureByte and stores the value anew, so the two objects stay independent.
        /// </summary>
        public static implicit operator SecureShort(SecureByte s)
        {
            return new SecureShort((short)s.Get());
        }
        /// <summary>
        /// The int sum is cast back to short, so 32767 + 1 wraps to -32768 in an unchecked context.
        /// A new instance is returned and z is left unchanged.
        /// </summary>
        public static SecureShort operator ++(SecureShort z)
        {
            return new SecureShort((short)(z.Get() + 1));
        }
        public static SecureShort operator --(SecureShort z)
        {
            return new SecureShort((short)(z.Get() - 1));
        }

        public SecureShort()
        {
        }
        public SecureShort(short value)
            : base(value)
        {
        }
        public SecureShort(SecureShort src)
        {
            // Copies the stored value through GetLong and SetLong instead of sharing src.
            SetLong(src.GetLong());
        }

        internal SecureShort Set(short value)
        {
            SetLong(value);
            return this;
        }
        internal SecureShort Set(SecureShort value)
        {
            SetLong(value.GetLong());
            return this;
        }
        public short Get()
        {
            // Narrows the base's long back to short.
            return (short)GetLong();
        }

        /** java **/
        public static SecureShort[] Array(int n)
        {
            // Every slot receives its own instance, so Set can be called on any entry.
            SecureShort[] items = new SecureShort[n];
            for (int i = 0; i < items.Length; ++i) {
                items[i] = new SecureShort();
            }
            return items;
        }
        public static SecureShort[][] Array(int n1, int n2)
        {
            SecureShort[][] items = java.util.JTool.MakeArray<SecureShort[][]>(new int[] { n1, n2 });
            for (int i = 0; i < items.Length; ++i) {
                for (int j = 0; j < items[i].Length; ++j) {
                    items[i][j] = new SecureShort();
                }
            }
            return items;
        }
        public static void Arraycopy(SecureShort[] srcArray, int srcIndex,
                                     SecureShort[] dstArray, int dstIndex, int length)
        {
            // Null slots anywhere in the destination are filled first so each Set below has a
            // target.
            for (int i = 0; i < dstArray.Length; ++i) {
                if (dstArray[i] == null) {
                    dstArray[i] = new SecureShort();
                }
            }
            for (int k = 0; k < length; ++k) {
                // For the same array with dstIndex above srcIndex, the copy runs from the end.
                // [1,2,3] with srcIndex 0, dstIndex 1 and length 2 becomes [1,1,2].
                int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
                dstArray[dstIndex + i].Set(srcArray[srcIndex + i]);
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is SecureShort) {
                // Compares the decoded shorts, so differently masked instances with the same value
                // are equal.
                return (Get() == ((SecureShort)obj).Get());
            } 
            return (this == obj);
        }
        public override int GetHashCode()
        {
            return gk.GetHashCode();
        }
    }
}
