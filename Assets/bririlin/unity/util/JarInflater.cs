using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using bririlin.unity.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// アーカイブ(jar/zip)の読み込み.
	/// バイト配列から作ると中のファイルを展開して持ちます。
	/// フォルダ名から作ると同梱データのそのフォルダのファイルを読みます。
	/// </summary>
	public class JarInflater
	{
		private Dictionary<string, byte[]> entries_;
		private string directory_;

		/// <summary>
		/// アーカイブのデータから作ります
		/// </summary>
		public JarInflater(byte[] data)
		{
			entries_ = new Dictionary<string, byte[]>();
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read)) {
				foreach (ZipArchiveEntry e in zip.Entries) {
					if (e.FullName.EndsWith("/")) {
						continue;
					}
					MemoryStream ms = new MemoryStream();
					using (Stream s = e.Open()) {
						s.CopyTo(ms);
					}
					entries_[e.FullName] = ms.ToArray();
				}
			}
		}

		/// <summary>
		/// 同梱データのフォルダから作ります
		/// </summary>
		public JarInflater(string directory)
		{
			directory_ = directory.EndsWith("/") ? directory : directory + "/";
		}

		public bool Exist(string name)
		{
			if (entries_ != null) {
				return entries_.ContainsKey(name);
			}
			return Storage.Exists(StorageType.RESOURCE, directory_ + name);
		}

		/// <summary>
		/// ファイルの中身を取得します。無ければ null
		/// </summary>
		public byte[] GetData(string name)
		{
			if (entries_ != null) {
				byte[] data;
				return entries_.TryGetValue(name, out data) ? data : null;
			}
			return Storage.Read(StorageType.RESOURCE, false, directory_ + name);
		}

		/// <summary>
		/// ファイルのサイズを取得します。無ければ -1
		/// </summary>
		public int GetSize(string name)
		{
			byte[] data = GetData(name);
			return data == null ? -1 : data.Length;
		}

		/// <summary>
		/// フォルダから作った時のフォルダ名("/"付き)。アーカイブなら null
		/// </summary>
		public string GetDirectory()
		{
			return directory_;
		}

		public java.io.InputStream GetInputStream(string name)
		{
			byte[] data = GetData(name);
			return data == null ? null : new java.io.ByteArrayInputStream(data);
		}

		public void Close()
		{
			if (entries_ != null) {
				entries_.Clear();
			}
		}
	}
}
