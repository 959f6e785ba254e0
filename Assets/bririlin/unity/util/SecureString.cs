/*
 * Keeps a string in memory as a char array XORed with a random mask. It also keeps the plain
 * string for comparison and an XOR hash of its chars. Set masks the chars and Get unmasks them.
 * Get increments the inherited hacking_ counter when the result differs from the kept string. Most
 * string operations decode through Get, work on the plain string, and wrap any string result in a
 * new, freshly masked SecureString.
 */
using System;
using System.Text;
using java.util;
using java.lang;

using StringComparison = System.StringComparison;

namespace bririlin.unity.util
{
    /// <summary>
    /// SecureString.
    /// stringのコードをオブジェクト上に難読化する。
    /// 
    /// Unityに移行する際、char[]とのbit列で難読化するコードに変更しました。
    /// string(char)と同様で、bit列がchar型より大きい(int)時エラーになります。
    /// </summary>
    public class SecureString : SecureNumber
    {
        /// <summary>
        /// Decodes one char through CharAt, without the comparison Get performs.
        /// </summary>
        public char this[int index] {
            get {
                return CharAt(index);
            }
        }

        /// <summary>
        /// Null maps to null in both conversion directions, unlike the constructors, whose Set
        /// cannot take null.
        /// </summary>
        public static implicit operator string(SecureString s)
        {
            if (s == null) return null;
            return s.ToString();
        }
        public static implicit operator SecureString(string s)
        {
            if (s == null) return null;
            return new SecureString(s);
        }
        public static SecureString operator +(SecureString z, string w)
        {
            // A null operand converts to null, and string concatenation treats it as empty, so
            // null + "x" gives "x".
            return new SecureString((string)z + w);
        }
        public static SecureString operator +(string z, SecureString w)
        {
            return new SecureString(z + (string)w);
        }
        public static SecureString operator +(SecureString z, SecureString w)
        {
            return new SecureString((string)z + (string)w);
        }

        /// <summary>
        /// original_ is the plain string for the check in Get. value_ holds the masked chars, and
        /// buffer_ is reused by every Get. hashCode_ is computed once in Set.
        /// </summary>
        private string original_;
        private char[] value_;
        private char[] buffer_;
        private int hashCode_;

        public SecureString()
        {
            Set("");
        }
        public SecureString(string value)
        {
            Set(value); 
        }
        public SecureString(char[] value)
        {
            Set(new string(value));
        }
        public SecureString(char[] value, int offset, int count)
        {
            Set(new string(value, offset, count));
        }
        public SecureString(byte[] bytes, int offset, int count, string enc)
        {
            Set(JString.New(bytes, offset, count, enc));
        }
        public SecureString(byte[] bytes, string enc)
        {
            Set(JString.New(bytes, enc));
        }
        public SecureString(byte[] bytes, int offset, int count)
        {
            Set(JString.New(bytes, offset, count));
        }
        public SecureString(byte[] bytes)
        {
            Set(JString.New(bytes));
        }
        public SecureString(StringBuilder buffer)
        {
            Set(buffer.ToString());
        }
        public SecureString(SecureString src)
        {
            Set(src.Get());
        }

        /// <summary>
        /// value must not be null, because ToCharArray is called on it.
        /// </summary>
        internal SecureString Set(string value)
        {
            if (random_ == null) {
                random_ = new JRandom();
            }
            // A fresh mask is drawn on each Set, so equal strings stored twice are masked
            // differently.
            bitmask_ = 34 | random_.NextInt();

            original_ = value;

            value_ = original_.ToCharArray();
            // Masks in place. value_ is a new array from ToCharArray, so original_ is not touched.
            Generate(value_, value_);

            hashCode_ = 0;
            // The hash is the XOR of all chars, fixed at Set. "AB" gives 0x41 ^ 0x42 = 0x03, and
            // "" gives 0, so equal strings hash alike.
            for (int i = 0; i < value_.Length; ++i) {
                hashCode_ ^= original_[i];
            }
            return this;
        }
        internal SecureString Set(SecureString value)
        {
            Set(value.Get());
            return this;
        }
        public string Get()
        {
            // The buffer is reallocated only when the length changes. The returned string is
            // always a new object built from it.
            if (buffer_ == null || buffer_.Length != value_.Length) {
                buffer_ = new char[value_.Length];
            }
            Generate(value_, buffer_);
            string s = new string(buffer_);
            // A mismatch means the masked chars or the mask no longer decode to what was stored.
            // The decoded string then becomes the reference, so a single change is counted once.
            if (s.Equals(original_) == false) {
                //オリジナルと違ったら、ハッキング
                ++hacking_;
                original_ = s;
            }
            return s;
        }

        private void Generate(char[] from, char[] to)
        {
            for (int i = 0; i < from.Length; ++i) {
                to[i] = Generate(from[i]);
            }
        }
        private char Generate(char value)
        {
            // Equivalent to value XOR the low 16 bits of bitmask_. With a low mask of 0x005A, 'A'
            // (0x41) becomes 0x1B and 0x1B becomes 'A' again, so this one method masks and
            // unmasks.
            return (char)(~(value | ~bitmask_) | value & ~bitmask_);
        }

        public override string ToString()
        {
            return Get();
        }

        /** java **/
        public static SecureString[] Array(int n)
        {
            SecureString[] items = new SecureString[n];
            for (int i = 0; i < items.Length; ++i) {
                items[i] = new SecureString();
            }
            return items;
        }
        public static SecureString[][] Array(int n1, int n2)
        {
            SecureString[][] items = java.util.JTool.MakeArray<SecureString[][]>(new int[] { n1, n2 });
            for (int i = 0; i < items.Length; ++i) {
                for (int j = 0; j < items[i].Length; ++j) {
                    items[i][j] = new SecureString();
                }
            }
            return items;
        }
        public static void Arraycopy(SecureString[] srcArray, int srcIndex, 
                                     SecureString[] dstArray, int dstIndex, int length)
        {
            // Each non-null entry becomes a new SecureString, and nulls are copied as null. The
            // backward walk keeps an overlapping forward move within one array intact.
            for (int k = 0; k < length; ++k) {
                int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
                if (srcArray[srcIndex+i]==null) {
                    dstArray[dstIndex+i] = null;
                }
                else {
                    dstArray[dstIndex+i] = new SecureString(srcArray[srcIndex+i]);
                }
            }
        }
        public int Length()
        {
            // The masked array has the same length as the string, so no decoding is needed.
            return value_.Length;
        }
        public char CharAt(int index)
        {
            return Generate(value_[index]);
        }
        /// <summary>
        /// Copies srcEnd - srcBegin chars, decoding each one, without the check Get performs.
        /// </summary>
        public void GetChars(int srcBegin, int srcEnd, char[] dst, int dstBegin)
        {
            for (int i=0; i<srcEnd-srcBegin; ++i) {
                dst[dstBegin+i] = Generate(value_[srcBegin+i]);
            }
        }
        public byte[] GetBytes(string enc)
        {
            return StringEx.GetBytes(Get(), enc);
        }
        public byte[] GetBytes()
        {
            return StringEx.GetBytes(Get());
        }
        public bool Equals(string anObject)
        {
            return Get().Equals(anObject);
        }
        public bool Equals(SecureString anObject)
        {
            return Get().Equals(anObject.Get());
        }

        public int CompareTo(string anotherString)
        {
            return Get().CompareTo(anotherString);
        }
        public bool RegionMatches(bool ignoreCase, int toffset, string other, int ooffset, int len)
        {
            // Both Substring calls throw ArgumentOutOfRangeException when a range runs past its
            // string. The comparison uses the current culture, ignoring case only when ignoreCase
            // is set.
            string tSubString = Substring(toffset, len).ToString();
            string oSubString = other.Substring(ooffset, len);
            return tSubString.Equals(oSubString, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
        }
        public bool StartsWith(string prefix, int toffset)
        {
            return StringEx.StartsWith(Get(), prefix, toffset);
        }
        public bool StartsWith(string prefix)
        {
            return Get().StartsWith(prefix);
        }
        public bool EndsWith(string suffix)
        {
            return Get().EndsWith(suffix);
        }
        public int IndexOf(int ch)
        {
            return StringEx.IndexOf(Get(), ch);
        }
        public int IndexOf(int ch, int fromIndex)
        {
            return StringEx.IndexOf(Get(), ch, fromIndex);
        }
        public int LastIndexOf(int ch)
        {
            return StringEx.LastIndexOf(Get(), ch);
        }
        public int LastIndexOf(int ch, int fromIndex)
        {
            return StringEx.LastIndexOf(Get(), ch, fromIndex);
        }
        public int IndexOf(string str)
        {
            return Get().IndexOf(str);
        }
        public int IndexOf(string str, int fromIndex)
        {
            return Get().IndexOf(str, fromIndex);
        }
        public SecureString Substring(int beginIndex)
        {
            return new SecureString(Get().Substring(beginIndex));
        }
        public SecureString Substring(int beginIndex, int length)
        {
            return new SecureString(Get().Substring(beginIndex, length));
        }
        public SecureString SubstringJ(int beginIndex)
        {
            return Substring(beginIndex);
        }
        public SecureString SubstringJ(int beginIndex, int endIndex)
        {
            return new SecureString(StringEx.SubstringJ(Get(), beginIndex, endIndex));
        }
        public SecureString Concat(string str)
        {
            return new SecureString(Get() + str);
        }
        public SecureString Replace(char oldChar, char newChar)
        {
            return new SecureString(Get().Replace(oldChar, newChar));
        }
        public SecureString ToLowerCase()
        {
            return new SecureString(StringEx.ToLowerCase(Get()));
        }
        public SecureString ToUpperCase()
        {
            return new SecureString(StringEx.ToUpperCase(Get()));
        }
        public SecureString Trim()
        {
            return new SecureString(Get().Trim());
        }
        public char[] ToCharArray()
        {
            return Get().ToCharArray();
        }
        public static SecureString ValueOf(object obj)
        {
            return new SecureString(JString.ValueOf(obj));
        }
        public static SecureString ValueOf(char[] data)
        {
            return new SecureString(JString.ValueOf(data));
        }
        public static SecureString ValueOf(char[] data, int offset, int count)
        {
            return new SecureString(JString.ValueOf(data, offset, count));
        }
        public static SecureString ValueOf(bool b)
        {
            return new SecureString(JString.ValueOf(b));
        }
        public static SecureString ValueOf(char c)
        {
            return new SecureString(JString.ValueOf(c));
        }
        public static SecureString ValueOf(int i)
        {
            return new SecureString(JString.ValueOf(i));
        }
        public static SecureString ValueOf(long l)
        {
            return new SecureString(JString.ValueOf(l));
        }
        public static SecureString ValueOf(string str)
        {
            // Returns null for null instead of throwing as the constructor would.
            if (str==null) {
                return null;
            }
            return new SecureString(str);
        }
        public static SecureString ValueOf(byte[] bytes)
        {
            if (bytes==null) {
                return null;
            }
            return new SecureString(bytes);
        }
        public static string ToString(SecureString str)
        {
            if (str==null) {
                return null;
            }
            return str.ToString();
        }
        public override bool Equals(object obj)
        {
            if (obj!=null && obj is SecureString) { 
                // Compares decoded strings, so instances with different masks but the same text
                // are equal. Other objects fall back to reference comparison.
                return Get().Equals(((SecureString)obj).Get());
            } 
            return (this == obj);
        }
        public override int GetHashCode()
        {
            // Matches Equals for equal text, because both hashes come from the same chars at Set.
            return hashCode_;
        }
    }
}
