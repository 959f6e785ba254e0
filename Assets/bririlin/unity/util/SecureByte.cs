using java.lang;
using java.util;

namespace bririlin.unity.util
{

	/// <summary>
	/// Secure byte.
	/// </summary>
	public class SecureByte : SecureNumber
	{

		/// <summary>
		/// Get the specified s.
		/// </summary>
		/// <returns>The return.</returns>
		/// <param name="s">The alpha component.</param>
		public static implicit operator sbyte(SecureByte s)
		{
			return s.Get();
		}

		/// <summary>
		/// Sets the instance.
		/// </summary>
		/// <param name="s">The alpha component.</param>
		public static implicit operator SecureByte(sbyte s)
		{
			return new SecureByte(s);
		}

		/// <summary>
		/// Prefix Increment Operator.
		/// </summary>
		/// <param name="z">Value.</param>
		public static SecureByte operator ++(SecureByte z)
		{
			return new SecureByte((sbyte)(z.Get() + 1));
		}

		/// <summary>
		/// Prefix Decrement Operator.
		/// </summary>
		/// <param name="z">Value.</param>
		public static SecureByte operator --(SecureByte z)
		{
			return new SecureByte((sbyte)(z.Get() - 1));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.SecureByte"/> class.
		/// </summary>
		public SecureByte()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.SecureByte"/> class.
		/// </summary>
		/// <param name="value">Value.</param>
		public SecureByte(sbyte value) : base(value)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.SecureByte"/> class.
		/// </summary>
		/// <param name="src">Source.</param>
		public SecureByte(SecureByte src)
		{
			SetLong(src.GetLong());
		}

		/// <summary>
		/// Set the specified value.
		/// </summary>
		/// <param name="value">Value.</param>
		internal SecureByte Set(sbyte value)
		{
			SetLong(value);
			return this;
		}

		/// <summary>
		/// Set the specified value.
		/// </summary>
		/// <param name="value">Value.</param>
		internal SecureByte Set(SecureByte value)
		{
			SetLong(value.GetLong());
			return this;
		}

		/// <summary>
		/// Gets this instance.
		/// </summary>
		/// <returns>The get.</returns>
		public sbyte Get()
		{
			return (sbyte)GetLong();
		}

		/// <summary>
		/// Array the specified n.
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="n">N.</param>
		public static SecureByte[] Array(int n)
		{
			SecureByte[] s = new SecureByte[n];
			for (int i = 0; i < s.Length; i++)
			{
				s[i] = new SecureByte();
			}
			return s;
		}

		/// <summary>
		/// Array the specified n1 and n2.
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="n1">N1.</param>
		/// <param name="n2">N2.</param>
		public static SecureByte[][] Array(int n1, int n2)
		{
			SecureByte[][] s = JTool.MakeArray<SecureByte[][]>(n1, n2);
			for (int i = 0; i < s.Length; i++)
			{
				for (int j = 0; j < s[i].Length; j++)
				{
					s[i][j] = new SecureByte();
				}
			}
			return s;
		}

		/// <summary>
		/// Arraycopy the specified srcArray, srcIndex, dstArray, dstIndex and length.
		/// </summary>
		/// <param name="srcArray">Source array.</param>
		/// <param name="srcIndex">Source index.</param>
		/// <param name="dstArray">Dst array.</param>
		/// <param name="dstIndex">Dst index.</param>
		/// <param name="length">Length.</param>
		public static void Arraycopy(SecureByte[] srcArray, int srcIndex, SecureByte[] dstArray, int dstIndex, int length)
		{
			for (int i = 0; i < dstArray.Length; i++)
			{
				if (dstArray[i] == null)
				{
					dstArray[i] = new SecureByte();
				}
			}
			for (int k = 0; k < length; k++)
			{
				int i = (srcArray == dstArray && dstIndex > srcIndex) ? length - 1 - k : k;
				dstArray[dstIndex + i].Set(srcArray[srcIndex + i]);
			}
		}

		/// <summary>
		/// Determines if is equals the specified obj.
		/// </summary>
		/// <returns><c>true</c> if this instance equals the specified obj; otherwise, <c>false</c>.</returns>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
			if (obj is SecureByte)
			{
				return Get() == ((SecureByte)obj).Get();
			}
			return ReferenceEquals(this, obj);
		}

		/// <summary>
		/// Serves as a hash function for a <see cref="bririlin.unity.util.SecureByte"/> object.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			return gk.GetHashCode();
		}
	}
}
