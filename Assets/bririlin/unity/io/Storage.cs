using System;
using System.IO;

namespace bririlin.unity.io
{
	/// <summary>
	/// ファイル保存領域.
	/// 種類(StorageType)ごとにフォルダを持ち、その下のファイルを読み書きします。
	/// フォルダは起動時に SetRoot で指定できます。
	/// 指定が無ければ、同梱データ(3)は Assets/Resources、アプリ領域(1)はユーザーのローカルデータ領域です。
	/// </summary>
	public class Storage
	{
		private static readonly string[] roots_ = new string[4];
		private static readonly object lock_ = new object();

		private int type_;

		private Storage(int type)
		{
			type_ = type;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 保存先フォルダを指定します
		/// </summary>
		//---------------------------------------------------------------------
		public static void SetRoot(int type, string folder)
		{
			lock (lock_) {
				roots_[type] = folder;
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 保存領域を開きます
		/// </summary>
		/// <param name="type">StorageType</param>
		/// <param name="privateArea">true: アプリ専用の領域(ここではどちらも同じフォルダ)</param>
		//---------------------------------------------------------------------
		public static Storage Open(int type, bool privateArea)
		{
			return new Storage(type);
		}

		public bool Exists(string name)
		{
			return Exists(type_, name);
		}

		public void Close()
		{
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// ファイル(名前が / で終わればフォルダ)があるか
		/// </summary>
		//---------------------------------------------------------------------
		public static bool Exists(int type, string name)
		{
			string path = GetPath(type, name);
			return File.Exists(path) || Directory.Exists(path);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 読み込みます。無ければ null
		/// </summary>
		//---------------------------------------------------------------------
		public static byte[] Read(int type, bool privateArea, string name)
		{
			string path = GetPath(type, name);
			lock (lock_) {
				if (!File.Exists(path)) {
					return null;
				}
				return File.ReadAllBytes(path);
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 書き込みます。名前が / で終わればフォルダを作ります
		/// </summary>
		//---------------------------------------------------------------------
		public static void Write(int type, bool privateArea, string name, byte[] data)
		{
			if (type == StorageType.RESOURCE) {
				throw new IOException("read only: " + name);
			}
			string path = GetPath(type, name);
			lock (lock_) {
				if (name.EndsWith("/")) {
					Directory.CreateDirectory(path);
					return;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, data ?? new byte[0]);
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 削除します。名前が / で終わればフォルダごと削除します
		/// </summary>
		//---------------------------------------------------------------------
		public static void Delete(int type, string name)
		{
			if (type == StorageType.RESOURCE) {
				throw new IOException("read only: " + name);
			}
			string path = GetPath(type, name);
			lock (lock_) {
				if (Directory.Exists(path)) {
					Directory.Delete(path, true);
				}
				else if (File.Exists(path)) {
					File.Delete(path);
				}
			}
		}

		private static string GetPath(int type, string name)
		{
			if (name.Contains("..")) {
				throw new IOException("invalid name: " + name);
			}
			return Path.Combine(GetRoot(type), name);
		}

		private static string GetRoot(int type)
		{
			lock (lock_) {
				if (roots_[type] == null) {
					if (type == StorageType.RESOURCE) {
						roots_[type] = FindResources();
					}
					else {
						string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
						if (local.Length == 0) {
							local = Path.GetTempPath();
						}
						roots_[type] = Path.Combine(local, "bririlin", "game" + bririlin.common.cfg.Config.PID, "storage" + type);
					}
				}
				return roots_[type];
			}
		}

		/// <summary>
		/// 実行フォルダから上へたどって Assets/Resources を探します
		/// </summary>
		private static string FindResources()
		{
			foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
					string path = Path.Combine(d.FullName, "Assets", "Resources");
					if (Directory.Exists(path)) {
						return path;
					}
				}
			}
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}
	}
}
