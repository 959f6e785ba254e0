/*
 * Holds a string in memory as its characters XORed with a random mask drawn for each instance, and
 * decodes it when needed. Setting Value draws a new mask from XConfig.NextInt, encodes a char
 * array, and also keeps the plain text and its hash. Each read through Value decodes into a reused
 * buffer and compares the result with the kept text, counting any mismatch in the shared
 * XConfig.hacking_ counter. Most members are string or Java-style methods that read Value, call
 * the matching string method, and wrap string results back into a new XString with its own mask.
 * Static ToArray overloads convert jagged arrays of up to five dimensions in either direction.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;

using java.lang;

namespace bririlin.unity.secure
{
	
	/// <summary>
	/// Implicit conversions to and from string let it stand where a string is expected, and null
	/// converts to null both ways. Constructing from a null string throws, though, when the Value
	/// setter calls ToCharArray on it.
	/// </summary>
	public sealed class XString : System.IComparable, System.ICloneable, System.IComparable<string>, IEnumerable, System.IEquatable<string>
	{

		/// <summary>
		/// XOR mask, replaced every time Value is set; only its low 16 bits reach a char after the
		/// cast in Generate.
		/// </summary>
		private int bitmask_;
		/// <summary>
		/// Plain copy of the text, used as the reference that each decoded read is compared
		/// against.
		/// </summary>
		private string original_;
		internal string Value
		{
			get
			{
				// The scratch buffer is reallocated only when its size no longer matches value_,
				// so repeated reads reuse one array.
				if (buffer_ == null || buffer_.Length != value_.Length)
				{
					buffer_ = new char[value_.Length];
				}
				Generate(value_, buffer_);
				bool eq = false;
				if (buffer_.Length == original_.Length)
				{
					for (int i = 0; i < buffer_.Length; i ++)
					{
						if (buffer_[i] != original_[i])
						{
							eq = false;
							break;
						}
					}
				}
				if (eq)
				{
					return original_;
				}
				// A decoded text that differs from the kept copy means value_ or original_ changed
				// outside the setter. The counter records it and the decoded text becomes the new
				// reference, so one change is counted once and not on every later read.
				string tmp = new string(buffer_);
				if (!tmp.Equals(original_))
				{
					XConfig.hacking_ ++;
					original_ = tmp;
				}
				return tmp;
			}
			set
			{
				// OR with 34 forces bits 1 and 5 on, so the mask is never zero and every char
				// differs from its encoded form in at least those bits.
				bitmask_ = 34 | XConfig.NextInt();
				original_ = value;
				value_ = original_.ToCharArray();
				// Encodes in place, so value_ holds only masked chars once the setter returns.
				Generate(value_, value_);
				// The hash is taken once from the plain text and never recomputed on reads, so it
				// equals the hash of an equal string.
				hashCode_ = original_.GetHashCode();
			}
		}

		/// <summary>
		/// Encoded chars, always the same length as the text because XOR works char by char.
		/// </summary>
		private char[] value_;
		/// <summary>
		/// Scratch array for decoding, shared across reads; it holds the decoded chars until the
		/// next read overwrites them.
		/// </summary>
		private char[] buffer_;

		/// <summary>
		/// from and to may be the same array, since each index is read before it is written; to
		/// must be at least as long as from.
		/// </summary>
		private void Generate(char[] from, char[] to)
		{
			for (int i = 0; i < from.Length; i ++)
			{
				to[i] = Generate(from[i]);
			}
		}

		private char Generate(char value)
		{
			// Expands to (~value & mask) | (value & ~mask), which is value XOR mask, so applying
			// it twice restores the char. With mask 0x22, 'A' (0x41) encodes to 0x63, and 0x63
			// decodes back to 0x41.
			return (char)(~(value | ~bitmask_) | (value & ~bitmask_));
		}

		private int hashCode_;

		public XString(string value)
		{
			// Goes through the setter so a mask is drawn, the text is encoded and the hash is
			// stored.
			this.Value = value;
		}
		
		public XString(char[] value) : this(new string(value))
		{

		}
		
		public XString(char c, int count) : this(new string(c, count))
		{

		}

		public XString(char[] value, int startIndex, int length) : this(new string(value, startIndex, length))
		{

		}

		public int Length
		{
			get
			{
				// XOR keeps the length, so the encoded array answers without decoding.
				return value_.Length;
			}
		}

		public char this[int index]
		{
			get
			{
				// Decodes one char without building the whole string; an out-of-range index throws
				// from the array access.
				return CharAt(index);
			}
		}

		public static implicit operator string(XString s)
		{
			if (s == null)
			{
				return null;
			}
			// ToString decodes through Value, so every conversion runs the read check.
			return s.ToString();
		}

		public static implicit operator XString(string s)
		{
			if (s == null)
			{
				return null;
			}
			// Each conversion allocates a new instance with a fresh mask.
			return new XString(s);
		}

		public static XString operator +(XString z, string w)
		{
			// A null XString converts to null, which string concatenation treats as empty, so null
			// + "a" yields an XString holding "a".
			return new XString(((string)z) + w);
		}

		public static XString operator +(string z, XString w)
		{
			return new XString(z + ((string)w));
		}

		public static XString operator +(XString z, XString w)
		{
			return new XString(((string)z) + ((string)w));
		}

		//注！srcを変更してはいけない！
		public static string[] ToArray(XString[] src)
		{
			if (src == null)
			{
				return null;
			}

			string[] res = new string[src.Length];

			for (int i = 0; i < res.Length; i ++)
			{
				// The implicit operator decodes each element; null elements stay null.
				res[i] = src[i];
			}

			return res;
		}

		public static string[][] ToArray(XString[][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			string[][] res = new string[src.Length][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				// Recurses into the overload one dimension lower, keeping null sub-arrays as null.
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}

		public static string[][][] ToArray(XString[][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			string[][][] res = new string[src.Length][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}

		public static string[][][][] ToArray(XString[][][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			string[][][][] res = new string[src.Length][][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}
		
		public static string[][][][][] ToArray(XString[][][][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			string[][][][][] res = new string[src.Length][][][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}

		public static XString[] ToArray(string[] src)
		{
			if (src == null)
			{
				return null;
			}
			
			XString[] res = new XString[src.Length];
			
			for (int i = 0; i < res.Length; i ++)
			{
				// Each string becomes a separate XString with its own mask; null elements stay
				// null.
				res[i] = src[i];
			}
			
			return res;
		}

		public static XString[][] ToArray(string[][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			XString[][] res = new XString[src.Length][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}
		
		public static XString[][][] ToArray(string[][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			XString[][][] res = new XString[src.Length][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}
		
		public static XString[][][][] ToArray(string[][][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			XString[][][][] res = new XString[src.Length][][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}
		
		public static XString[][][][][] ToArray(string[][][][][] src)
		{
			if (src == null)
			{
				return null;
			}
			
			XString[][][][][] res = new XString[src.Length][][][][];
			
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = ToArray(src[i]);
			}
			
			return res;
		}

		#region System.String_class

		public object Clone() {
			return new XString(Value);
		}

		public int CompareTo(object value) {
			// Another XString is compared by its decoded text. Anything else goes to
			// string.CompareTo(object), which throws for an object that is neither null nor a
			// string.
			return Value.CompareTo(value is XString ? ((XString)value).Value : value);
		}

		public int CompareTo(string strB) {
			return Value.CompareTo(strB);
		}

		public bool Contains(string value) {
			return Value.Contains(value);
		}


		public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) {
			Value.CopyTo(sourceIndex, destination, destinationIndex, count);
		}

		public bool EndsWith(string value) {
			return Value.EndsWith(value);
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public bool EndsWith(string value, System.StringComparison comparisonType) {
			return Value.EndsWith(value, comparisonType);
		}

		public bool EndsWith(string value, bool ignoreCase, System.Globalization.CultureInfo culture) {
			return Value.EndsWith(value, ignoreCase, culture);
		}

		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.MayFail)]
		public override bool Equals(object obj) {
			if (obj is XString) {
				return Value.Equals(((XString)obj).Value);
			}
			else if (obj is string) {
				return Value.Equals((string)obj);
			}
			// An object that is neither XString nor string falls through to string.Equals(object),
			// which returns false for it.
			return Value.Equals(obj);
		}

		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.MayFail)]
		public bool Equals(string value) {
			return Value.Equals(value);
		}

		public bool Equals(string value, System.StringComparison comparisonType) {
			return Value.Equals(value, comparisonType);
		}

		public System.Collections.IEnumerator GetEnumerator() {
			return Value.GetEnumerator();
		}

		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.MayFail)]
		public override int GetHashCode() {
			// Returns the hash stored by the setter, so an XString and an equal string hash alike,
			// which keeps this consistent with Equals.
			return hashCode_;
		}

		public System.TypeCode GetTypeCode() {
			return System.TypeCode.String;
		}

		public int IndexOf(char value) {
			return Value.IndexOf(value);
		}

		public int IndexOf(string value) {
			return Value.IndexOf(value);
		}

		public int IndexOf(char value, int startIndex) {
			return Value.IndexOf(value, startIndex);
		}

		public int IndexOf(string value, int startIndex) {
			return Value.IndexOf(value, startIndex);
		}

		public int IndexOf(string value, System.StringComparison comparisonType) {
			return Value.IndexOf(value, comparisonType);
		}

		public int IndexOf(string value, int startIndex, System.StringComparison comparisonType) {
			return Value.IndexOf(value, startIndex, comparisonType);
		}

		public int IndexOf(char value, int startIndex, int count) {
			return Value.IndexOf(value, startIndex, count);
		}

		public int IndexOf(string value, int startIndex, int count) {
			return Value.IndexOf(value, startIndex, count);
		}

		public int IndexOf(string value, int startIndex, int count, System.StringComparison comparisonType) {
			return Value.IndexOf(value, startIndex, count, comparisonType);
		}

		public int IndexOfAny(char[] anyOf) {
			return Value.IndexOfAny(anyOf);
		}

		public int IndexOfAny(char[] anyOf, int startIndex) {
			return Value.IndexOfAny(anyOf, startIndex);
		}
		
		public int IndexOfAny(char[] anyOf, int startIndex, int count) {
			return Value.IndexOfAny(anyOf, startIndex, count);
		}

		public XString Insert(int startIndex, string value) {
			return new XString(Value.Insert(startIndex, value));
		}

		public bool IsNormalized() {
			return Value.IsNormalized();
		}

		public bool IsNormalized(System.Text.NormalizationForm normalizationForm) {
			return Value.IsNormalized(normalizationForm);
		}

		public int LastIndexOf(char value) {
			return Value.LastIndexOf(value);
		}

		public int LastIndexOf(string value) {
			return Value.LastIndexOf(value);
		}

		public int LastIndexOf(char value, int startIndex) {
			return Value.LastIndexOf(value, startIndex);
		}

		public int LastIndexOf(string value, int startIndex) {
			return Value.LastIndexOf(value, startIndex);
		}


		public int LastIndexOf(string value, System.StringComparison comparisonType) {
			return Value.LastIndexOf(value, comparisonType);
		}

		public int LastIndexOf(char value, int startIndex, int count) {
			return Value.LastIndexOf(value, startIndex, count);
		}

		public int LastIndexOf(string value, int startIndex, int count) {
			return Value.LastIndexOf(value, startIndex, count);
		}

		public int LastIndexOf(string value, int startIndex, System.StringComparison comparisonType) {
			return Value.LastIndexOf(value, startIndex, comparisonType);
		}

		public int LastIndexOf(string value, int startIndex, int count, System.StringComparison comparisonType) {
			return Value.LastIndexOf(value, startIndex, count, comparisonType);
		}

		public int LastIndexOfAny(char[] anyOf) {
			return Value.LastIndexOfAny(anyOf);
		}

		public int LastIndexOfAny(char[] anyOf, int startIndex) {
			return Value.LastIndexOfAny(anyOf, startIndex);
		}

		public int LastIndexOfAny(char[] anyOf, int startIndex, int count) {
			return Value.LastIndexOfAny(anyOf, startIndex, count);
		}

		public XString Normalize() {
			// The string result converts implicitly, so each returned XString is newly encoded
			// with its own mask.
			return Value.Normalize();
		}

		public XString Normalize(System.Text.NormalizationForm normalizationForm) {
			return Value.Normalize(normalizationForm);
		}

		public XString PadLeft(int totalWidth) {
			return Value.PadLeft(totalWidth);
		}

		public XString PadLeft(int totalWidth, char paddingChar) {
			return Value.PadLeft(totalWidth, paddingChar);
		}

		public XString PadRight(int totalWidth) {
			return Value.PadRight(totalWidth);
		}

		public XString PadRight(int totalWidth, char paddingChar) {
			return Value.PadRight(totalWidth, paddingChar);
		}

		public XString Remove(int startIndex) {
			return Value.Remove(startIndex);
		}

		public XString Remove(int startIndex, int count) {
			return Value.Remove(startIndex, count);
		}

		public XString Replace(char oldChar, char newChar) {
			return Value.Replace(oldChar, newChar);
		}

		public XString Replace(string oldValue, string newValue) {
			return Value.Replace(oldValue, newValue);
		}

		public XString[] Split(params char[] separator) {
			// Pieces are wrapped one at a time through the implicit conversion, each getting its
			// own mask.
			string[] tmp = Value.Split(separator);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		public XString[] Split(char[] separator, int count) {
			string[] tmp = Value.Split(separator, count);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public XString[] Split(char[] separator, System.StringSplitOptions options) {
			string[] tmp = Value.Split(separator, options);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public XString[] Split(string[] separator, System.StringSplitOptions options) {
			string[] tmp = Value.Split(separator, options);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public XString[] Split(char[] separator, int count, System.StringSplitOptions options) {
			string[] tmp = Value.Split(separator, count, options);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public XString[] Split(string[] separator, int count, System.StringSplitOptions options) {
			string[] tmp = Value.Split(separator, count, options);
			XString[] res = new XString[tmp.Length];
			for (int i = 0; i < res.Length; i ++)
			{
				res[i] = tmp[i];
			}
			return res;
		}

		public bool StartsWith(string value) {
			return Value.StartsWith(value);
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public bool StartsWith(string value, System.StringComparison comparisonType) {
			return Value.StartsWith(value, comparisonType);
		}

		public bool StartsWith(string value, bool ignoreCase, System.Globalization.CultureInfo culture) {
			return Value.StartsWith(value, ignoreCase, culture);
		}

		public XString Substring(int startIndex) {
			return Value.Substring(startIndex);
		}

		public XString Substring(int startIndex, int length) {
			return Value.Substring(startIndex, length);
		}

		public char[] ToCharArray() {
			return Value.ToCharArray();
		}

		public char[] ToCharArray(int startIndex, int length) {
			return Value.ToCharArray(startIndex, length);
		}

		public XString ToLower() {
			return Value.ToLower();
		}

		public XString ToLower(System.Globalization.CultureInfo culture) {
			return Value.ToLower(culture);
		}

		public XString ToLowerInvariant() {
			return Value.ToLowerInvariant();
		}

		public override string ToString() {
			return Value.ToString();
		}

		public XString ToString(System.IFormatProvider provider) {
			return Value.ToString(provider);
		}

		public XString ToUpper() {
			return Value.ToUpper();
		}

		public XString ToUpper(System.Globalization.CultureInfo culture) {
			return Value.ToUpper(culture);
		}

		public XString ToUpperInvariant() {
			return Value.ToUpperInvariant();
		}

		public XString Trim() {
			return Value.Trim();
		}

		public XString Trim(params char[] trimChars) {
			return Value.Trim(trimChars);
		}

		public XString TrimEnd(params char[] trimChars) {
			return Value.TrimEnd(trimChars);
		}

		public XString TrimStart(params char[] trimChars) {
			return Value.TrimStart(trimChars);
		}
		#endregion

		#region java.lang.StringJ_class

		public char CharAt(int index)
		{
			// Decodes just this char with the current mask, without the comparison against
			// original_ that Value performs.
			return Generate(value_[index]);
		}

		public bool EqualsIgnoreCase(string anotherString)
		{
			// Case-insensitive comparison is delegated to StringEx on the decoded text.
			return StringEx.EqualsIgnoreCase(Value, anotherString);
		}

		public byte[] GetBytes() {

			// Encodes the decoded text as UTF-8; ValueOf(byte[]) reverses it.
			return System.Text.Encoding.UTF8.GetBytes(Value);
		}
		
		public byte[] GetBytes(string enc) {
			// enc is an encoding name passed to Encoding.GetEncoding, which throws for a name it
			// does not know.
			return System.Text.Encoding.GetEncoding(enc).GetBytes(Value);
		}

		public int IndexOf(int ch) {
			// The cast keeps only the low 16 bits, so ch 0x10041 searches for 'A' (0x41).
			return Value.IndexOf((char)ch);
		}

		public int IndexOf(int ch, int fromIndex) {
			return Value.IndexOf((char)ch, fromIndex);
		}

		public int LastIndexOf(int ch) {
			return Value.LastIndexOf((char)ch);
		}

		public int LastIndexOf(int ch, int fromIndex) {
			return Value.LastIndexOf((char)ch, fromIndex);
		}

		public bool StartsWith(string prefix, int toffset) {
			// Java-style match at an offset: on "abcdef", ("cd", 2) is true, while ("ef", 5) fails
			// at i = 1 because 6 >= 6. An empty prefix is true for any offset, and a negative
			// offset throws from the indexer. Each pass reads Value, so every iteration decodes
			// again.
			for (int i = 0; i < prefix.Length; i ++)
			{
				if ((i + toffset >= Value.Length) || (Value[i + toffset] != prefix[i]))
				{
					return false;
				}
			}
			return true;
		}

		public XString ToLowerCase() {
			return new XString(Value.ToLower());
		}

		public XString ToUpperCase() {
			new char[10].ToString();
			return new XString(Value.ToUpper());
		}

		public XString SubstringJ(int beginIndex, int endIndex)
		{
			// Java-style end-exclusive range: begin 1 and end 4 on "abcdef" become Substring(1,
			// 3), which gives "bcd".
			return new XString(Value.Substring(beginIndex, endIndex - beginIndex));
		}

		public XString SubstringJ(int beginIndex)
		{
			return new XString(Value.Substring(beginIndex));
		}

		public static XString ValueOf(object obj) {
			// Conversion to text is delegated to JString.ValueOf, and the result is then encoded.
			return new XString(JString.ValueOf(obj));
		}

		public static XString ValueOf(char[] data) {
			return new XString(JString.ValueOf(data));
		}

		public static XString ValueOf(char[] data, int offset, int count) {
			return new XString(JString.ValueOf(data, offset, count));
		}

		public static XString ValueOf(bool b) {
			return new XString(JString.ValueOf(b));
		}

		public static XString ValueOf(char c) {
			return new XString(JString.ValueOf(c));
		}

		public static XString ValueOf(int i) {
			return new XString(JString.ValueOf(i));
		}

		public static XString ValueOf(long l) {
			return new XString(JString.ValueOf(l));
		}

		public static XString ValueOf(string str) {
			// A null string gives null here, where the constructor would throw.
			if (str == null)
			{
				return null;
			}
			return new XString(str);
		}

		public static XString ValueOf(byte[] bytes) {
			if (bytes == null)
			{
				return null;
			}
			// Bytes are decoded as UTF-8, the same encoding GetBytes() writes.
			return new XString(System.Text.Encoding.UTF8.GetString(bytes));
		}
		#endregion
	}
}
