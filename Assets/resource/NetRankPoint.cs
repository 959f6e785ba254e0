/*
 * Holds one player's ranking statistics, folds them into a single weighted score, copies them from
 * another instance, and writes or reads them as a fixed sequence of values. Save and Load must
 * list the fields in the same order and with the same widths, because the stream carries only the
 * raw values.
 */
using java.io;



namespace resource
{
	public class NetRankPoint
	{

		public long hightScore;
		public string name_ = string.Empty;
		public long movieGuest_;
		public int clearBonus_;
		public int winningBonus_;
		public long maxMoney_;
		public long maxSaleNum_;
		public int comicRank_;
		public int createComicNum_;
		public int openPlanNum_;
		public int moneyRank_;


		public NetRankPoint()
		{
		}


		/// <summary>
		/// Sums the statistics with fixed weights, using integer division for the large totals; for
		/// example, maxMoney_ of 25,000 adds 2 and maxSaleNum_ of 350 adds 3. The result is
		/// returned only and is not written to hightScore.
		/// </summary>
		public long ColHightScore()
		{	
			main.AppData appData_ = main.AppData.GetInstance();
			long max = 0;
			max += clearBonus_;
			max += winningBonus_ * 1000000;
			max += maxMoney_ / 10000;
			max += maxSaleNum_ / 100;
			max += comicRank_ * 1000000;
			max += createComicNum_ * 100;
			max += openPlanNum_ * 100000;

			// A moneyRank_ below 1, or not below ranking_.Length, is replaced by 101, which adds
			// nothing. Rank 1 adds (101 - 1) * 100000 = 10,000,000, and each lower place adds
			// 100,000 less.
			int tmp = moneyRank_;
			if ((1 > tmp) || (appData_.ranking_.Length <= tmp))
				tmp = 101;
			max += (tmp - 101) *-1 * 100000;

			return max;
		}
		
		public void Copy(NetRankPoint net)
		{
			hightScore =  net.hightScore;
			name_ = java.lang.JString.New(net.name_);
			movieGuest_ = net.movieGuest_;
			clearBonus_ = net.clearBonus_;
			winningBonus_ = net.winningBonus_;
			maxMoney_ = net.maxMoney_;
			maxSaleNum_ = net.maxSaleNum_;
			comicRank_ = net.comicRank_;
			createComicNum_ = net.createComicNum_;
			openPlanNum_ = net.openPlanNum_;
			moneyRank_ = net.moneyRank_;
		}

		public void Save(DataOutputStream var_out) 
		{
			mySystem.io.MyConnection.WriteLong(var_out, hightScore);
			mySystem.io.MyConnection.WriteString(var_out, name_);
			mySystem.io.MyConnection.WriteLong(var_out, movieGuest_);
			mySystem.io.MyConnection.WriteInt(var_out, clearBonus_);
			mySystem.io.MyConnection.WriteInt(var_out, winningBonus_);
			mySystem.io.MyConnection.WriteLong(var_out, maxMoney_);
			mySystem.io.MyConnection.WriteLong(var_out, maxSaleNum_);
			mySystem.io.MyConnection.WriteInt(var_out, comicRank_);
			mySystem.io.MyConnection.WriteInt(var_out, createComicNum_);
			mySystem.io.MyConnection.WriteInt(var_out, openPlanNum_);
			mySystem.io.MyConnection.WriteInt(var_out, moneyRank_);
		}

		/// <summary>
		/// Reads the fields in exactly the order and widths that Save writes them.
		/// </summary>
		public void Load(DataInputStream var_in)
		{
			hightScore = mySystem.io.MyConnection.ReadLong(var_in);
			name_ = mySystem.io.MyConnection.ReadString(var_in);
			movieGuest_ = mySystem.io.MyConnection.ReadLong(var_in);
			clearBonus_ = mySystem.io.MyConnection.ReadInt(var_in);
			winningBonus_ = mySystem.io.MyConnection.ReadInt(var_in);
			maxMoney_ = mySystem.io.MyConnection.ReadLong(var_in);
			maxSaleNum_ = mySystem.io.MyConnection.ReadLong(var_in);
			comicRank_ = mySystem.io.MyConnection.ReadInt(var_in);
			createComicNum_ = mySystem.io.MyConnection.ReadInt(var_in);
			openPlanNum_ = mySystem.io.MyConnection.ReadInt(var_in);
			moneyRank_ = mySystem.io.MyConnection.ReadInt(var_in);
		}
	}
}
