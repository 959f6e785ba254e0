/*
 * Holds a property tree made of int, long, string, byte-array and nested-property arrays, using
 * the X wrapper types, and converts it to and from the plain Property form and a byte format.
 * SetData and the constructors replace each array with a new one, deep-copying nested properties,
 * and Get does the reverse to build a Property. ToByteArray writes a section count, then for each
 * section its type index, element count and elements. Load reads that layout back through Read,
 * which fills existing arrays or allocates new ones, while Load_iOS_OLD reads the same layout but
 * stops when the stream runs out.
 */
using java.io;

using bririlin.unity.util;

namespace bririlin.unity.secure
{
	public class XProperty : PropertyBase
	{
		/// <summary>
		/// 暗号化せず送受信してよいときだけ使う
		/// </summary>
		public static implicit operator Property(XProperty s)
		{
			if (s == null)
			{
				return null;
			}
			return s.Get();
		}

		/// <summary>
		/// Goes through the copying constructor, so the result shares no arrays with s.
		/// </summary>
		public static implicit operator XProperty(Property s)
		{
			if (s == null)
			{
				return null;
			}
			return new XProperty(s);
		}

		/// <summary>
		/// Arrays for type sections 0 to 3 of the byte format, in field order; bins, from the base
		/// class, is section 4. A null array serializes as a section with a count of zero.
		/// </summary>
		public XProperty[] pros;
		public XInt[] ints;
		public XLong[] lngs;
		public XString[] strs;

		public XProperty() : base()
		{

		}

		/// <summary>
		/// Each array is copied into a new one, and a null argument leaves that field null.
		/// </summary>
		public XProperty(Property[] pros, int[] ints, long[] lngs, string[] strs, byte[][] bins)
		{
			SetData(ints);
			SetData(lngs);
			SetData(strs);
			SetData(bins);
			SetData(pros);
		}

		public XProperty(XProperty[] pros, XInt[] ints, XLong[] lngs, XString[] strs, byte[][] bins)
		{
			SetData(ints);
			SetData(lngs);
			SetData(strs);
			SetData(bins);
			SetData(pros);
		}

		/// <summary>
		/// A null source leaves every array null. Read relies on this when it builds throwaway
		/// entries past the end of pros.
		/// </summary>
		public XProperty(XProperty property)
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

		public XProperty(Property property)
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
		
		public void SetData (int[] data)
		{
			// Each SetData overload clears its field first, so passing null always ends with a
			// null field and never keeps the old array.
			ints = null;
			if (data == null)
			{
				return;
			}
			ints = new XInt[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, ints, 0, ints.Length);
		}

		public void SetData(XInt[] data)
		{
			ints = null;
			if (data == null)
			{
				return;
			}

			ints = new XInt[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, ints, 0, ints.Length);
		}

		public void SetData(long[] data)
		{
			lngs = null;
			if (data == null)
			{
				return;
			}

			lngs = new XLong[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, lngs, 0, lngs.Length);
		}

		public void SetData (XLong[] data)
		{
			lngs = null;
			if (data == null)
			{
				return;
			}
			lngs = new XLong[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, lngs, 0, lngs.Length);
		}

		public void SetData(string[] data)
		{
			strs = null;
			if (data == null)
			{
				return;
			}

			strs = new XString[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, strs, 0, strs.Length);
		}

		public void SetData(XString[] data)
		{
			strs = null;
			if (data == null)
			{
				return;
			}
			strs = new XString[data.Length];
			java.lang.JSystem.Arraycopy(data, 0, strs, 0, strs.Length);
		}

		public void SetData(byte[][] data)
		{
			bins = null;
			if(data == null)
			{
				return;
			}

			// Unlike Get, each inner byte array is copied here, so later edits to data do not
			// reach this object.
			bins = new byte[data.Length][];
			for (int i = 0; i < bins.Length; i ++)
			{
				bins[i] = new byte[data[i].Length];
				java.lang.JSystem.Arraycopy(data[i], 0, bins[i], 0, bins[i].Length);
			}
		}

		public void SetData(Property[] data)
		{
			pros = null;
			if (data == null)
			{
				return;
			}

			// Each element becomes a new XProperty that recursively copies its own arrays. A null
			// element becomes an empty XProperty, not null.
			pros = new XProperty[data.Length];
			for (int i = 0; i < pros.Length; i ++)
			{
				pros[i] = new XProperty(data[i]);
			}
		}

		public void SetData(XProperty[] data)
		{
			pros = null;
			if (data == null)
			{
				return;
			}

			pros = new XProperty[data.Length];
			for (int i = 0; i < pros.Length; i ++)
			{
				pros[i] = new XProperty(data[i]);
			}
		}

		/// <summary>
		/// Wraps the bytes in a stream for Load(InputStream) and closes it even when reading
		/// throws.
		/// </summary>
		public void Load(byte[] data)
		{
			ByteArrayInputStream os = null;
			try
			{
				os = new ByteArrayInputStream(data);
				Load(os);
			}
			finally
			{
				if (os != null)
				{
					os.Close();
				}
				os = null;
			}
		}

		/// <summary>
		/// systemが使います
		/// </summary>
		public void Load(InputStream stream)
		{
			// The first int is the section count, and each section starts with its type index and
			// element count, matching ToByteArray(OutputStream). For example, 2, then 1, 3 and
			// three ints, then 3, 1 and one string block fills ints with three values and strs
			// with one.
			int size = StreamUtil.ReadInt(stream);
			for (int i = 0; i < size; i ++)
			{
				int type = StreamUtil.ReadInt(stream);
				int size_i = StreamUtil.ReadInt(stream);
				byte[] ids = null;

				Read(stream, type, size_i, ids);
			}
		}

		public void Load_iOS_OLD(byte[] data)
		{
			ByteArrayInputStream os = null;
			try
			{
				os = new ByteArrayInputStream(data);
				Load_iOS_OLD(os);
			}
			finally
			{
				if (os != null)
				{
					os.Close();
				}
				os = null;
			}
		}

		/// <summary>
		/// systemが使います
		/// </summary>
		public void Load_iOS_OLD(InputStream stream)
		{
			int size = StreamUtil.ReadInt(stream);
			for (int i = 0; i < size; i ++)
			{
				// Unlike Load, this stops as soon as no bytes remain, even if fewer sections than
				// announced have been read.
				if (stream.Available() <= 0)
				{
					break;
				}
				int type = StreamUtil.ReadInt(stream);
				int size_i = StreamUtil.ReadInt(stream);
				byte[] ids = null;

				Read_iOS_OLD(stream, type, size_i, ids);
			}
		}

		protected void Read_iOS_OLD(InputStream stream, int type, int size, byte[] ids)
		{
			CheckSize(stream, type, size);
			if (type == 0)
			{
				if (pros == null)
				{
					pros = new XProperty[size];
				}
				for (int i = 0; i < size; i ++)
				{
					// Entries beyond the existing array are still loaded into a throwaway object,
					// which consumes their bytes so the next entry starts at the right place.
					if (i >= pros.Length)
					{
						XProperty tmp = new XProperty();
						tmp.Load(StreamUtil.Read(stream, true));
						continue;
					}
					// Each entry starts as a copy of the current one, so sections present in the
					// stream are layered onto the existing contents.
					XProperty pros_i = new XProperty(pros[i]);
					pros_i.Load(StreamUtil.Read(stream, true));
					if (0 <= i && i < pros.Length)
					{
						pros[i] = pros_i;
					}
				}
			}
			else if (type == 1)
			{
				if (ints == null)
				{
					ints = new XInt[size];
				}
				for (int i = 0; i < size; i ++)
				{
					int ints_i = StreamUtil.ReadInt(stream);
					if (0 <= i && i < ints.Length)
					{
						ints[i] = ints_i;
					}
				}
			}
			else if (type == 2)
			{
				if (lngs == null)
				{
					lngs = new XLong[size];
				}
				for (int i = 0; i < size; i ++)
				{
					long lngs_i = StreamUtil.ReadLong(stream);
					if (0 <= i && i < lngs.Length)
					{
						lngs[i] = lngs_i;
					}
				}
			}
			else if (type == 3)
			{
				if (strs == null)
				{
					strs = new XString[size];
				}
				for (int i = 0; i < size; i ++)
				{
					byte[] strs_i = StreamUtil.Read(stream, true);
					if (0 <= i && i < strs.Length)
					{
						strs[i] = StringUtil.GetString(strs_i);
					}
				}
			}
			else if (type == 4)
			{
				if (bins == null)
				{
					bins = new byte[size][];
				}
				for (int i = 0; i < size; i ++)
				{
					byte[] bins_i = StreamUtil.Read(stream, true);
					if (0 <= i && i < bins.Length)
					{
						bins[i] = bins_i;
					}
				}
			}
		}

		/// <summary>
		/// Nested properties call this again, so each nested entry is a complete serialized
		/// XProperty.
		/// </summary>
		public override byte[] ToByteArray()
		{
			ByteArrayOutputStream os = null;
			try
			{
				os = new ByteArrayOutputStream();

				ToByteArray(os);

				return os.ToByteArray();
			}
			finally
			{
				if (os != null)
				{
					os.Close();
				}
				os = null;
			}
		}

		public void ToByteArray(OutputStream os)
		{
			// Writes a section for every type index below GetTypeNum(), including empty ones with
			// a count of zero.
			int size = GetTypeNum();
			StreamUtil.WriteInt(os, size);
			for (int i = 0; i < size; i ++)
			{
				StreamUtil.WriteInt(os, i);
				StreamUtil.WriteInt(os, Size(i));
				Write(os, i);
			}
		}

		private static void CheckSize(InputStream stream, int type, int size)
		{
			// Rejects a negative count or one larger than the bytes still available, for example a
			// count of 1000 with 12 bytes left. Type indexes outside 0 to 4 pass unchecked.
			if (0 <= type && type <= 4 && (size < 0 || size > stream.Available()))
			{
				throw new System.IO.IOException("invalid size: " + size);
			}
		}

		protected void Read(InputStream stream, int type, int size, byte[] ids)
		{
			CheckSize(stream, type, size);
			if (type == 0)
			{
				// An existing array keeps its length. Stream entries past its end are read and
				// dropped, and slots beyond the stream's count keep their old values. A null array
				// is sized to the count.
				if (pros == null)
				{
					pros = new XProperty[size];
				}
				for (int i = 0; i < size; i ++)
				{
					// Past the end of pros, the entry is built from null, read into an empty
					// object and then discarded, only to advance the stream.
					XProperty pros_i = new XProperty(i < pros.Length ? pros[i] : null);
					pros_i.Load(StreamUtil.Read(stream, true));
					if (0 <= i && i < pros.Length)
					{
						pros[i] = pros_i;
					}
				}
			}
			else if (type == 1)
			{
				if (ints == null)
				{
					ints = new XInt[size];
				}
				for (int i = 0; i < size; i ++)
				{
					int ints_i = StreamUtil.ReadInt(stream);
					if (0 <= i && i < ints.Length)
					{
						ints[i] = ints_i;
					}
				}
			}
			else if (type == 2)
			{
				if (lngs == null)
				{
					lngs = new XLong[size];
				}
				for (int i = 0; i < size; i ++)
				{
					long lngs_i = StreamUtil.ReadLong(stream);
					if (0 <= i && i < lngs.Length)
					{
						lngs[i] = lngs_i;
					}
				}
			}
			else if (type == 3)
			{
				if (strs == null)
				{
					strs = new XString[size];
				}
				for (int i = 0; i < size; i ++)
				{
					byte[] strs_i = StreamUtil.Read(stream, true);
					if (0 <= i && i < strs.Length)
					{
						strs[i] = StringUtil.GetString(strs_i);
					}
				}
			}
			else if (type == 4)
			{
				if (bins == null)
				{
					bins = new byte[size][];
				}
				for (int i = 0; i < size; i ++)
				{
					byte[] bins_i = StreamUtil.Read(stream, true);
					if (0 <= i && i < bins.Length)
					{
						bins[i] = bins_i;
					}
				}
			}
		}

		protected void Write(OutputStream os, int type)
		{
			// Writes only the elements, because the caller has already written the type index and
			// Size(type). A null array writes nothing, matching the zero that Size reports for it.
			if (type == 0)
			{
				if (pros == null)
				{
					return;
				}
				for (int i = 0; i < pros.Length; i ++)
				{
					StreamUtil.Write(os, pros[i].ToByteArray(), true);
				}
			}
			else if (type == 1)
			{
				if (ints == null)
				{
					return;
				}
				for (int i = 0; i < ints.Length; i ++)
				{
					StreamUtil.WriteInt(os, ints[i]);
				}
			}
			else if (type == 2)
			{
				if (lngs == null)
				{
					return;
				}
				for (int i = 0; i < lngs.Length; i ++)
				{
					StreamUtil.WriteLong(os, lngs[i]);
				}
			}
			else if (type == 3)
			{
				if (strs == null)
				{
					return;
				}
				for (int i = 0; i < strs.Length; i ++)
				{
					StreamUtil.Write(os, strs[i].GetBytes(), true);
				}
			}
			else if (type == 4)
			{
				if (bins == null)
				{
					return;
				}
				for (int i = 0; i < bins.Length; i ++)
				{
					StreamUtil.Write(os, bins[i], true);
				}
			}
		}

		/// <summary>
		/// Returns 0 for a null array or for a type outside 0 to 4.
		/// </summary>
		public int Size(int type)
		{
			if (type == 0 && pros != null)
			{
				return pros.Length;
			}
			else if (type == 1 && ints != null)
			{
				return ints.Length;
			}
			else if (type == 2 && lngs != null)
			{
				return lngs.Length;
			}
			else if (type == 3 && strs != null)
			{
				return strs.Length;
			}
			else if (type == 4 && bins != null)
			{
				return bins.Length;
			}
			return 0;
		}

		public void DisposeBin()
		{
			// Replaces every byte array with an empty one but keeps the count, so Size(4) is
			// unchanged and each entry serializes as empty data.
			if (bins != null)
			{
				for (int i = 0; i < bins.Length; i ++)
				{
					bins[i] = new byte[0];
				}
			}
		}

		public Property Get()
		{
			// Ints, longs and strings are copied element by element into new arrays, nested
			// properties are converted recursively, and null nested entries stay null. The inner
			// byte arrays are shared rather than copied, so writing into one of them changes both
			// objects.
			Property res = new Property();
			res.ints = ints == null ? null : new int[ints.Length];
			if (res.ints != null)
			{
				for (int i = 0; i < res.ints.Length; i ++)
				{
					res.ints[i] = ints[i];
				}
			}
			res.lngs = lngs == null ? null : new long[lngs.Length];
			if (res.lngs != null)
			{
				for (int i = 0; i < res.lngs.Length; i ++)
				{
					res.lngs[i] = lngs[i];
				}
			}
			res.strs = strs == null ? null : new string[strs.Length];
			if (res.strs != null)
			{
				for (int i = 0; i < res.strs.Length; i ++)
				{
					res.strs[i] = strs[i];
				}
			}
			res.bins = bins == null ? null : new byte[bins.Length][];
			if (res.bins != null)
			{
				for (int i = 0; i < res.bins.Length; i ++)
				{
					if (bins[i] != null)
					{
						res.bins[i] = bins[i];
					}
				}
			}
			res.pros = pros == null ? null : new Property[pros.Length];
			if (res.pros != null)
			{
				for (int i = 0; i < res.pros.Length; i ++)
				{
					if (pros[i] != null)
					{
						res.pros[i] = pros[i].Get();
					}
				}
			}
			return res;
		}

		public override Property ToProperty ()
		{
			// Returns the same new Property as Get.
			return Get();
		}
	}
}
