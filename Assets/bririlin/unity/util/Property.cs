using java.io;
using java.lang;

namespace bririlin.unity.util
{
	/// <summary>
	/// A base class for properties.
	/// </summary>
	public abstract class PropertyBase
	{

		/// <summary>
		/// Proerty tyepe.
		/// </summary>
		public const int TYPE_PRO = 0;

		/// <summary>
		/// Integer type.
		/// </summary>
		public const int TYPE_INT = 1;

		/// <summary>
		/// Lang type.
		/// </summary>
		public const int TYPE_LNG = 2;

		/// <summary>
		/// String type.
		/// </summary>
		public const int TYPE_STR = 3;

		/// <summary>
		/// Bin type.
		/// </summary>
		public const int TYPE_BIN = 4;

		/// <summary>
		/// The TYPE END.
		/// </summary>
		private const int TYPE_END = TYPE_BIN + 1;

		/// <summary>
		/// Binaries.
		/// </summary>
		public byte[][] bins;

		/// <summary>
		/// To the byte array.
		/// </summary>
		/// <returns>The byte array.</returns>
		public abstract byte[] ToByteArray();

		/// <summary>
		/// To the property.
		/// </summary>
		/// <returns>The property.</returns>
		public abstract Property ToProperty();
		
		/// <summary>
		/// Gets the type number.
		/// </summary>
		/// <returns>The type number.</returns>
		public int GetTypeNum()
		{
			return TYPE_END;
		}

		/// <summary>
		/// Gets the type tag.
		/// </summary>
		/// <returns>The type tag.</returns>
		/// <param name="type">Type.</param>
		public string GetTypeTag(int type)
		{
			if (type == TYPE_PRO)
			{
				return "pro";
			}
			if (type == TYPE_INT)
			{
				return "int";
			}
			if (type == TYPE_LNG)
			{
				return "lng";
			}
			if (type == TYPE_STR)
			{
				return "str";
			}
			if (type == TYPE_BIN)
			{
				return "bin";
			}
			return null;
		}
	}

	/// <summary>
	/// Property.
	/// </summary>
	public class Property : PropertyBase
	{
		/// <summary>
		/// Properties.
		/// </summary>
		public Property[] pros;
		/// <summary>
		/// Integers.
		/// </summary>
		public int[] ints;
		/// <summary>
		/// Longs.
		/// </summary>
		public long[] lngs;
		/// <summary>
		/// Strings.
		/// </summary>
		public string[] strs;

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.Property"/> class.
		/// </summary>
		public Property()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.Property"/> class.
		/// </summary>
		/// <param name="pros">Properties.</param>
		/// <param name="ints">Ints.</param>
		/// <param name="lngs">Longs.</param>
		/// <param name="strs">Strings.</param>
		/// <param name="bins">Bins.</param>
		public Property(Property[] pros, int[] ints, long[] lngs, string[] strs, byte[][] bins)
		{
			SetData(ints);
			SetData(lngs);
			SetData(strs);
			SetData(bins);
			SetData(pros);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.Property"/> class.
		/// </summary>
		/// <param name="property">Property.</param>
		public Property(Property property)
		{
			if (property == null)
			{
				return;
			}
			SetData(property.ints);
			SetData(property.lngs);
			SetData(property.strs);
			SetData(property.bins);
			SetData(property.pros);
		}

		/// <summary>
		/// Puts the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(int[] data)
		{
			ints = null;
			if (data == null)
			{
				return;
			}
			ints = new int[data.Length];
			JSystem.Arraycopy(data, 0, ints, 0, ints.Length);
		}

		/// <summary>
		/// Puts the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(long[] data)
		{
			lngs = null;
			if (data == null)
			{
				return;
			}
			lngs = new long[data.Length];
			JSystem.Arraycopy(data, 0, lngs, 0, lngs.Length);
		}

		/// <summary>
		/// Puts the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(string[] data)
		{
			strs = null;
			if (data == null)
			{
				return;
			}
			strs = new string[data.Length];
			JSystem.Arraycopy(data, 0, strs, 0, strs.Length);
		}

		/// <summary>
		/// Puts the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(byte[][] data)
		{
			bins = null;
			if (data == null)
			{
				return;
			}
			bins = new byte[data.Length][];
			for (int i = 0; i < bins.Length; i++)
			{
				bins[i] = new byte[data[i].Length];
				JSystem.Arraycopy(data[i], 0, bins[i], 0, bins[i].Length);
			}
		}

		/// <summary>
		/// Puts the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(Property[] data)
		{
			pros = null;
			if (data == null)
			{
				return;
			}
			pros = new Property[data.Length];
			for (int i = 0; i < pros.Length; i++)
			{
				pros[i] = new Property(data[i]);
			}
		}

		/// <summary>
		/// Load the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void Load(byte[] data)
		{
			ByteArrayInputStream stream = null;
			try
			{
				stream = new ByteArrayInputStream(data);
				Load(stream);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
				stream = null;
			}
		}

		/// <summary>
		/// Load the specified stream.
		/// </summary>
		/// <param name="stream">Stream.</param>
		public void Load(InputStream stream)
		{
			// Read all of datas.
			int cou = StreamUtil.ReadInt(stream);
			for (int i = 0; i < cou; i++)
			{
				int type, size;
				type = StreamUtil.ReadInt(stream);
				size = StreamUtil.ReadInt(stream);
				Read(stream, type, size, null);
			}
		}

		/// <summary>
		/// Load_iOS_OLD the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void Load_iOS_OLD(byte[] data)
		{
			java.io.ByteArrayInputStream stream = null;
			try
			{
				stream = new java.io.ByteArrayInputStream(data);
				Load_iOS_OLD(stream);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
				stream = null;
			}
		}

		/// <summary>
		/// Load_iOS_OLD the specified stream.
		/// </summary>
		/// <param name="stream">Stream.</param>
		public void Load_iOS_OLD(java.io.InputStream stream)
		{
			// Read all of datas.
			int cou = StreamUtil.ReadInt(stream);
			for (int i = 0; i < cou; i++)
			{
				if (stream.Available() <= 0)
				{
					break;
				}
				int type, size;
				type = StreamUtil.ReadInt(stream);
				size = StreamUtil.ReadInt(stream);
				Read_iOS_OLD(stream, type, size, null);
			}
		}

		/// <summary>
		/// Read the specified stream, type, size and ids.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="type">Type.</param>
		/// <param name="size">Size.</param>
		/// <param name="ids">Identifiers.</param>
		protected void Read_iOS_OLD(java.io.InputStream stream, int type, int size, byte[] ids)
		{
			// The property.
			if (type == TYPE_PRO)
			{
				if (pros == null)
				{
					pros = new Property[size];
				}
				for (int i = 0; i < size; i++)
				{
					if (i >= pros.Length)
					{
						Property t = new Property();
						t.Load(StreamUtil.Read(stream, true));
						continue;
					}
					else
					{
						Property t = new Property(pros[i]);
						t.Load(StreamUtil.Read(stream, true));
						if ((0 <= i) && (i < pros.Length))
						{
							pros[i] = t;
						}
					}
				}
				return;
			}

			// The integer.
			if (type == TYPE_INT)
			{
				if (ints == null)
				{
					ints = new int[size];
				}
				for (int i = 0; i < size; i++)
				{
					int t = StreamUtil.ReadInt(stream);
					if ((0 <= i) && (i < ints.Length))
					{
						ints[i] = t;
					}
				}
				return;
			}

			// The lang.
			if (type == TYPE_LNG)
			{
				if (lngs == null)
				{
					lngs = new long[size];
				}
				for (int i = 0; i < size; i++)
				{
					long t = StreamUtil.ReadLong(stream);
					if ((0 <= i) && (i < lngs.Length))
					{
						lngs[i] = t;
					}
				}
				return;
			}

			// The string.
			if (type == TYPE_STR)
			{
				if (strs == null)
				{
					strs = new string[size];
				}
				for (int i = 0; i < size; i++)
				{
					byte[] d = StreamUtil.Read(stream, true);
					if ((0 <= i) && (i < strs.Length))
					{
						strs[i] = StringUtil.GetString(d);
					}
				}
				return;
			}

			// The binary.
			if (type == TYPE_BIN)
			{
				if (bins == null)
				{
					bins = new byte[size][];
				}
				for (int i = 0; i < size; i++)
				{
					byte[] t = StreamUtil.Read(stream, true);
					if ((0 <= i) && (i < bins.Length))
					{
						bins[i] = t;
					}
				}
				return;
			}
		}

		/// <summary>
		/// To the byte array.
		/// </summary>
		/// <returns>The byte array.</returns>
		public override byte[] ToByteArray()
		{
			ByteArrayOutputStream stream = null;
			try
			{
				stream = new ByteArrayOutputStream();
                ToByteArray(stream);
				return stream.ToByteArray();
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
				stream = null;
			}
		}

		/// <summary>
		/// To the byte array.
		/// </summary>
		/// <returns>The byte array.</returns>
		/// <param name="os">Os.</param>
		public void ToByteArray(OutputStream os)
		{
			// Making the data that it was flat first.
			int type = GetTypeNum();
			// The count of data.
			StreamUtil.WriteInt(os, type);
			for (int i = 0; i < type; i++)
			{
				StreamUtil.WriteInt(os, i);
				StreamUtil.WriteInt(os, Size(i));
				// The main body.
				Write(os, i);
			}
		}

		/// <summary>
		/// Read the specified stream, type, size and ids.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="type">Type.</param>
		/// <param name="size">Size.</param>
		/// <param name="ids">Identifiers.</param>
		protected void Read(java.io.InputStream stream, int type, int size, byte[] ids)
		{
			// The property.
			if (type == TYPE_PRO)
			{
				if (pros == null)
				{
					pros = new Property[size];
				}
				for (int i = 0; i < size; i++)
				{
					Property t = new Property(i < pros.Length ? pros[i] : null);
					t.Load(StreamUtil.Read(stream, true));
					if ((0 <= i) && (i < pros.Length))
					{
						pros[i] = t;
					}
				}
				return;
			}

			// The integer.
			if (type == TYPE_INT)
			{
				if (ints == null)
				{
					ints = new int[size];
				}
				for (int i = 0; i < size; i++)
				{
					int t = StreamUtil.ReadInt(stream);
					if ((0 <= i) && (i < ints.Length))
					{
						ints[i] = t;
					}
				}
				return;
			}

			// The lang.
			if (type == TYPE_LNG)
			{
				if (lngs == null)
				{
					lngs = new long[size];
				}
				for (int i = 0; i < size; i++)
				{
					long t = StreamUtil.ReadLong(stream);
					if ((0 <= i) && (i < lngs.Length))
					{
						lngs[i] = t;
					}
				}
				return;
			}

			// The string.
			if (type == TYPE_STR)
			{
				if (strs == null)
				{
					strs = new string[size];
				}
				for (int i = 0; i < size; i++)
				{
					byte[] d = StreamUtil.Read(stream, true);
					if ((0 <= i) && (i < strs.Length))
					{
						strs[i] = StringUtil.GetString(d);
					}
				}
				return;
			}

			// The binary.
			if (type == TYPE_BIN)
			{
				if (bins == null)
				{
					bins = new byte[size][];
				}
				for (int i = 0; i < size; i++)
				{
					byte[] t = StreamUtil.Read(stream, true);
					if ((0 <= i) && (i < bins.Length))
					{
						bins[i] = t;
					}
				}
				return;
			}
		}

		/// <summary>
		/// Write the specified os and type.
		/// </summary>
		/// <param name="os">Os.</param>
		/// <param name="type">Type.</param>
		protected void Write(java.io.OutputStream os, int type)
		{
			if (type == TYPE_PRO)
			{
				if (pros == null)
				{
					return;
				}
				for (int i = 0; i < pros.Length; i++)
				{
					StreamUtil.Write(os, pros[i].ToByteArray(), true);
				}
				return;
			}
			if (type == TYPE_INT)
			{
				if (ints == null)
				{
					return;
				}
				for (int i = 0; i < ints.Length; i++)
				{
					StreamUtil.WriteInt(os, ints[i]);
				}
				return;
			}
			if (type == TYPE_LNG)
			{
				if (lngs == null)
				{
					return;
				}
				for (int i = 0; i < lngs.Length; i++)
				{
					StreamUtil.WriteLong(os, lngs[i]);
				}
				return;
			}
			if (type == TYPE_STR)
			{
				if (strs == null)
				{
					return;
				}
				for (int i = 0; i < strs.Length; i++)
				{
					StreamUtil.Write(os, StringEx.GetBytes(strs[i]), true);
				}
				return;
			}
			if (type == TYPE_BIN)
			{
				if (bins == null)
				{
					return;
				}
				for (int i = 0; i < bins.Length; i++)
				{
					StreamUtil.Write(os, bins[i], true);
				}
			}
		}

		/// <summary>
		/// Size the specified type.
		/// </summary>
		/// <param name="type">Type.</param>
		public int Size(int type)
		{
			if ((type == TYPE_PRO) && (pros != null))
			{
				return pros.Length;
			}
			if ((type == TYPE_INT) && (ints != null))
			{
				return ints.Length;
			}
			if ((type == TYPE_LNG) && (lngs != null))
			{
				return lngs.Length;
			}
			if ((type == TYPE_STR) && (strs != null))
			{
				return strs.Length;
			}
			if ((type == TYPE_BIN) && (bins != null))
			{
				return bins.Length;
			}
			return 0;
		}

		/// <summary>
		/// Replaces every binary with an empty array.
		/// </summary>
		public void DisposeBin()
		{
			if (bins != null)
			{
				for (int i = 0; i < bins.Length; i++)
				{
					bins[i] = new byte[0];
				}
			}
		}

		public override Property ToProperty()
		{
			return new Property(this);
		}
	}
}
