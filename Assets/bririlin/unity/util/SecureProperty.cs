/*
 * Holds nested properties, ints, longs and strings as masked secure objects, plus raw byte arrays
 * in the inherited bins field. It moves them between three forms: copies of other instances, a
 * binary stream, and a plain Property. ToByteArray writes a block count, then for each type id
 * from 0 upward writes the id, the entry count and the entries. Load reads that layout back
 * through Read. Type ids are 0 for nested properties, 1 for ints, 2 for longs, 3 for strings and 4
 * for byte arrays.
 */
using System;
using java.util;
using java.lang;

namespace bririlin.unity.util
{
	public class SecureProperty : PropertyBase
	{
		public SecureProperty[] pros;
		public SecureInt[] ints;
		public SecureLong[] lngs;
		public SecureString[] strs;

		public SecureProperty() : base()
		{
		}
		/// <summary>
		/// Both constructors copy the given arrays through the SetData overloads. A null argument
		/// leaves that field null.
		/// </summary>
		public SecureProperty(SecureProperty[] pros, int[] ints, long[] lngs, string[] strs, byte[][] bins) : base()
		{
			SetData(ints); 
			SetData(lngs); 
			SetData(strs); 
			SetData(bins);
			SetData(pros);
		}
		public SecureProperty(SecureProperty[] pros, SecureInt[] ints, SecureLong[] lngs, SecureString[] strs, byte[][] bins) : base()
		{
			SetData(ints); 
			SetData(lngs); 
			SetData(strs); 
			SetData(bins);
			SetData(pros);
		}
		/// <summary>
		/// Deep copy of another property. With null every field stays unset.
		/// </summary>
		public SecureProperty(SecureProperty property) : base()
		{
			if (property == null) return;

			SetData(property.ints); 
			SetData(property.lngs); 
			SetData(property.strs); 
			SetData(property.bins);
			SetData(property.pros);
		}
		public void SetData(SecureInt[] data)
		{
			ints = null;
			if (data == null) return;
			
			ints = new SecureInt[data.Length];
			for ( int i = 0; i < data.Length; ++i ) {
				// Each value is decoded and stored in a new SecureInt, so the copy shares no
				// instance with data. Null entries stay null.
				ints[i] = data[i] == null ? null : new SecureInt(data[i].Get());
			}
		}
		public void SetData(int[] data)
		{
			ints = null;
			if (data == null) return;
			
			ints = new SecureInt[data.Length];
			for ( int i = 0; i < data.Length; ++i ) {
				ints[i] = new SecureInt(data[i]);
			}
		}
		public void SetData(SecureLong[] data)
		{
			lngs = null;
			if (data == null) return;
			
			lngs = new SecureLong[data.Length];
			for ( int i = 0; i < data.Length; ++i ) {
				lngs[i] = data[i] == null ? null : new SecureLong(data[i].Get());
			}
		}
		public void SetData(long[] data)
		{
			lngs = null;
			if (data == null) return;
			
			lngs = new SecureLong[data.Length];
			for ( int i = 0; i < lngs.Length; ++i ) {
				lngs[i] = new SecureLong(data[i]);
			}
		}
		public void SetData(SecureString[] data)
		{
			strs = null;
			if (data == null) return;
			
			strs = new SecureString[data.Length];
			// Arraycopy creates a new SecureString for each non-null entry and keeps nulls.
			SecureString.Arraycopy(data, 0, strs, 0, strs.Length);
		}
		public void SetData(string[] data)
		{
			strs = null;
			if (data == null) return;
			
			strs = new SecureString[data.Length];
			for ( int i = 0; i < strs.Length; ++i ) {
				strs[i] = SecureString.ValueOf(data[i]);
			}
		}
		public void SetData(byte[][] data)
		{
			bins = null;
			if (data == null) return;
			
			// Each inner array is copied into a new one of the same length.
			bins = new byte[data.Length][];
			for ( int i = 0; i < bins.Length; ++i ) {
				bins[i] = new byte[data[i].Length];
				JSystem.Arraycopy(data[i], 0, bins[i], 0, bins[i].Length);
			}
		}
		public void SetData(SecureProperty[] data)
		{
			pros = null;
			if (data == null) return;
			
			pros = new SecureProperty[data.Length];
			for ( int i = 0; i < pros.Length; ++i ) {
				// The copy constructor returns an empty property for null, so null entries here
				// become empty properties rather than nulls.
				pros[i] = new SecureProperty(data[i]);
			}
		}

		public void Load(byte[] data)
		{
			java.io.ByteArrayInputStream bis = null;
			try {
				// The stream is closed in finally even when Load throws.
				bis = new java.io.ByteArrayInputStream(data);
				Load(bis);
			}
			finally {
				if (bis != null)
					bis.Close();
				bis = null;
			}
		}
		public void Load(java.io.InputStream stream)
		{
			// The layout matches ToByteArray(OutputStream): a block count, then for each block its
			// type id and entry count.
			int num = StreamUtil.ReadInt(stream);
			for (int i=0; i<num; ++i) {
				int type, size;
				byte[] ids = null; 
				type = StreamUtil.ReadInt(stream);
				size = StreamUtil.ReadInt(stream);
				Read(stream, type, size, ids);
			}
		}
		public override byte[] ToByteArray()
		{
			java.io.ByteArrayOutputStream bos = null;
			try {
				bos = new java.io.ByteArrayOutputStream();
				ToByteArray(bos);
				return bos.ToByteArray();
			}
			finally {
				if (bos != null)
					bos.Close();
				bos = null;
			}
		}
		public void ToByteArray(java.io.OutputStream os)
		{
			// Blocks are written for ids 0 through GetTypeNum()-1. Size gives 0 for any id without
			// data, so readers still see every id.
			int num = GetTypeNum();
			StreamUtil.WriteInt(os, num);
			
			for (int i=0; i<num; ++i) {
				StreamUtil.WriteInt(os, i); //type
				StreamUtil.WriteInt(os, Size(i)); //size
				Write(os, i);
			}
		}
		protected void Read(java.io.InputStream stream, int type, int size, byte[] ids)
		{
			if (type==0) {
				// An array that is still null is sized from the stream. An existing array keeps
				// its length, and extra entries are still read and then dropped, so the stream
				// stays aligned with the next block.
				if (pros==null) pros = new SecureProperty[size];
				for (int i=0; i<size; ++i) {
					// Each nested entry starts as a copy of the existing one at that index, or as
					// an empty property, and the stream data is loaded over it.
					SecureProperty p = new SecureProperty(i < pros.Length ? pros[i] : null);
					p.Load( StreamUtil.Read(stream,true) );
					if ( 0<=i && i<pros.Length ) pros[i] = p;
				}
			}
			else if (type==1) {
				// SecureInt.Array fills every slot, so Set below always has an instance.
				if (ints==null) ints = SecureInt.Array(size);
				for (int i=0; i<size; ++i) {
					int val = StreamUtil.ReadInt(stream);
					if ( 0<=i && i<ints.Length ) ints[i].Set(val);
				}
			}
			else if (type==2) {
				if (lngs==null) lngs = SecureLong.Array(size);
				for (int i=0; i<size; ++i) {
					long val = StreamUtil.ReadLong(stream);
					if ( 0<=i && i<lngs.Length ) lngs[i].Set(val);
				}
			}
			else if (type==3) {
				if (strs==null) strs = new SecureString[size];
				for (int i=0; i<size; ++i) {
					byte[] val = StreamUtil.Read(stream,true);
					// The bytes are turned into a string with StringUtil.GetString before being
					// masked.
					if ( 0<=i && i<strs.Length ) strs[i] = new SecureString(StringUtil.GetString(val));
				}
			}
			else if (type==4) {
				if (bins==null) bins = new byte[size][];
				for (int i=0; i<size; ++i) {
					byte[] val = StreamUtil.Read(stream,true);
					if ( 0<=i && i<bins.Length ) bins[i] = val;
				}
			}
		}
		protected void Write(java.io.OutputStream os, int type)
		{
			if (type==0) {
				// A null array writes no entries, while its block header still appears with a
				// count of 0 from Size.
				if (pros==null) return;
				for (int i=0; i<pros.Length; ++i) {
					StreamUtil.Write(os, pros[i].ToByteArray(), true);
				}
			}
			else if (type==1) {
				if (ints==null) return;
				for (int i=0; i<ints.Length; ++i) {
					StreamUtil.WriteInt(os, ints[i].Get());
				}
			}
			else if (type==2) {
				if (lngs==null) return;
				for (int i=0; i<lngs.Length; ++i) {
					StreamUtil.WriteLong(os, lngs[i].Get());
				}
			}
			else if (type==3) {
				if (strs==null) return;
				for (int i=0; i<strs.Length; ++i) {
					StreamUtil.Write(os, strs[i].GetBytes(), true);
				}
			}
			else if (type==4) {
				if (bins==null) return;
				for (int i=0; i<bins.Length; ++i) {
					StreamUtil.Write(os, bins[i], true);
				}
			}
		}
		public int Size(int type)
		{
			// Returns 0 both for an unset array and for an id outside 0 to 4.
			if (type==0 && pros!=null) return pros.Length;
			else if (type==1 && ints!=null) return ints.Length;
			else if (type==2 && lngs!=null) return lngs.Length;
			else if (type==3 && strs!=null) return strs.Length;
			else if (type==4 && bins!=null) return bins.Length;
			return 0;
		}
		public void DisposeBin()
		{
			if (bins != null) {
				for (int i=0; i<bins.Length; ++i) {
					// Entries are replaced with empty arrays rather than nulled, so Size(4) stays
					// the same.
					bins[i] = new byte[0];
				}
			}
		}
		
		public Property Get()
		{
			Property prop = new Property();
			
			prop.ints = ints==null ? null : new int[ints.Length];
			if (prop.ints!=null) {
				for (int i=0; i<prop.ints.Length; ++i) {
					// Uses the implicit SecureInt-to-int conversion, which decodes the value.
					prop.ints[i] = ints[i];
				}
			}
			
			prop.lngs = lngs==null ? null : new long[lngs.Length];
			if (prop.lngs!=null) {
				for (int i=0; i<prop.lngs.Length; ++i) {
					prop.lngs[i] = lngs[i];
				}
			}
			
			prop.strs = strs==null ? null : new string[strs.Length];
			if (prop.strs!=null) {
				for (int i=0; i<prop.strs.Length; ++i) {
					prop.strs[i] = strs[i].Get();
				}
			}
			
			prop.bins = bins==null ? null : new byte[bins.Length][];
			if (prop.bins!=null) {
				for (int i=0; i<prop.bins.Length; ++i) {
					// Byte arrays are passed on by reference, not copied, so changing them through
					// the Property also changes this object's bins.
					if (bins[i]!=null) prop.bins[i] = bins[i];
				}
			}
			
			prop.pros = pros==null ? null : new Property[pros.Length];
			if (prop.pros!=null) {
				for (int i=0; i<prop.pros.Length; ++i) {
					// Null nested entries stay null, and the others are converted recursively.
					if (pros[i]!=null) prop.pros[i] = pros[i].Get();
				}
			}
			
			return prop;
		}
		public override Property ToProperty () {
			return Get();
		}
	}
}
