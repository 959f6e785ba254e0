/*
 * Wraps a char whose storage is handled by the SecureNumber base through SetLong and GetLong. The
 * char is widened to long on store and narrowed back on read. Implicit conversions let it stand in
 * for a char. The static Array and Arraycopy helpers build and copy arrays so every slot holds its
 * own instance, and equality compares the decoded chars.
 */
using System;

namespace bririlin.unity.util
{
    /// <summary>
    /// SecureChar.
    /// charのコードをオブジェクト上に難読化する。
    /// </summary>
    public class SecureChar : SecureNumber
    {
        /// <summary>
        /// Calls Get on s, so converting a null SecureChar throws NullReferenceException.
        /// </summary>
        public static implicit operator char(SecureChar s)
        {
            return s.Get();
        }
        public static implicit operator SecureChar(char s)
        {
            return new SecureChar(s);
        }

        public SecureChar()
        {
        }
        public SecureChar(char value)
            : base(value)
        {
        }
        public SecureChar(SecureChar src)
        {
            SetLong(src.GetLong());
        }

        internal SecureChar Set(char value)
        {
            SetLong(value);
            return this;
        }
        internal SecureChar Set(SecureChar value)
        {
            SetLong(value.GetLong());
            return this;
        }
        public char Get()
        {
            return (char)GetLong();
        }

        /** java **/
        public static SecureChar[] Array(int n)
        {
            // Every slot gets a new instance holding the default value, so callers never meet null
            // entries.
            SecureChar[] items = new SecureChar[n];
            for (int i = 0; i < items.Length; ++i) {
                items[i] = new SecureChar();
            }
            return items;
        }
        public static SecureChar[][] Array(int n1, int n2)
        {
            SecureChar[][] items = java.util.JTool.MakeArray<SecureChar[][]>(new int[] { n1, n2 });
            for (int i = 0; i < items.Length; ++i) {
                for (int j = 0; j < items[i].Length; ++j) {
                    items[i][j] = new SecureChar();
                }
            }
            return items;
        }
        public static void Arraycopy(SecureChar[] srcArray, int srcIndex,
                                     SecureChar[] dstArray, int dstIndex, int length)
        {
            // Every null slot in the whole destination is filled first, so Set below always has an
            // instance to write into. Values are copied, not references.
            for (int i = 0; i < dstArray.Length; ++i) {
                if (dstArray[i] == null) {
                    dstArray[i] = new SecureChar();
                }
            }
            for (int k = 0; k < length; ++k) {
                // Walks backwards when both arrays are the same and the target lies after the
                // source, so overlapping ranges copy intact. For [a,b,c] with srcIndex 0, dstIndex
                // 1 and length 2, slot 2 gets b before slot 1 gets a, giving [a,a,b].
                int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
                dstArray[dstIndex + i].Set(srcArray[srcIndex + i]);
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is SecureChar) {
                return (Get() == ((SecureChar)obj).Get());
            } 
            // Objects of another type fall back to a reference comparison.
            return (this == obj);
        }
        public override int GetHashCode()
        {
            return gk.GetHashCode();
        }
    }
}
