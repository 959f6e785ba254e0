using System.Globalization;

namespace java.util
{
	/// <summary>
	/// 言語と国のロケール
	/// </summary>
	public class JLocale
	{
		private readonly string language_;
		private readonly string country_;

		private JLocale(string language, string country)
		{
			language_ = language.ToLowerInvariant();
			country_ = country.ToUpperInvariant();
		}

		/// <summary>
		/// 端末のロケールを返す
		/// </summary>
		public static JLocale GetDefault()
		{
			string[] parts = CultureInfo.CurrentCulture.Name.Split('-');
			string country = "";
			for (int i = parts.Length - 1; i >= 1; i--)
			{
				if (parts[i].Length == 2 || (parts[i].Length == 3 && char.IsDigit(parts[i][0])))
				{
					country = parts[i];
					break;
				}
			}
			return new JLocale(parts[0], country);
		}

		/// <summary>
		/// 国コード (大文字の ISO 3166 コード、例: "JP") を返す
		/// </summary>
		public string GetCountry()
		{
			return country_;
		}

		/// <summary>
		/// "ja_JP" の形の文字列を返す
		/// </summary>
		public override string ToString()
		{
			if (country_.Length == 0)
			{
				return language_;
			}
			return language_ + "_" + country_;
		}
	}
}
