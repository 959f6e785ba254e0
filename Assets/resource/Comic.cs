/*
 * Holds the state of one comic in the game: a lifecycle state code, parameter values, creation
 * progress, serial and sales figures, and several history arrays whose sizes come from AppData's
 * event tables. During creation, ColComicParam turns the progress made since its last call into
 * random parameter gains, using the player's totals and the comic's setting values. AddParam adds
 * to one parameter and restarts that parameter's counter. ParamPro advances the counters, and
 * DrawParam reads a counter to animate the number it draws. Save and Load write and read the
 * persistent fields in one fixed order, so the two methods must change together.
 */
namespace resource
{
    using java.io;
    using java.util;
    using bririlin.unity;
    using bririlin.unity.ui;
    using mySystem.io;
    using mySystem.lib.counter;
    using mySystem.ui;
    using main;
    using script;
    public class Comic
    {
        /// <summary>
        /// Values stored in comicState_. STATE_WRITING and STATE_FIXED are aliases for 1 and 4, so
        /// a switch on comicState_ cannot list both an alias and its target.
        /// </summary>
        public const int STATE_NONE = 0;
        public const int STATE_CREATE_NOW = 1;
        public const int STATE_CONTRIBUTION = 2;
        public const int STATE_CARRY = 3;
        public const int STATE_STOCK = 4;
        public const int STATE_CONTRIBUTION_OK = 5;
        public const int STATE_CONTRIBUTION_NG = 6;
        public const int STATE_CARRY_OK = 7;
        public const int STATE_CARRY_NG = 8;
        public const int STATE_READ_ONE_RESULT_WAIT = 9;
        public const int STATE_READ_ONE_RESULT_OK = 10;
        public const int STATE_READ_ONE_RESULT_NG = 11;
        public const int STATE_SERIAL_NOW = 12;
        public const int STATE_SERIAL_END = 13;
        public const int STATE_PRIZE_SELECTION = 14;
        public const int STATE_PRIZE_LOW_RANK = 15;
        public const int STATE_PRIZE_FINE = 16;
        public const int STATE_PRIZE_GRAND = 17;
        public const int STATE_PRIZE_REJECTED = 18;
        public const int STATE_CARRY_CONTRIBUTION = 19;
        public const int STATE_EX_READ_ONE = 20;
        public const int STATE_WRITING = STATE_CREATE_NOW;
        public const int STATE_FIXED = STATE_STOCK;
        public const int STATE_NK_NET = 21;
        public const int STATE_NK_NET_ADOPTION = 22;
        public const int STATE_NK_NET_OVER = 23;
        public const int STATE_NK_NET_REJECTION = 24;
        /// <summary>
        /// Label table indexed by comicState_. Its 21 entries cover state values 0 through 20, so
        /// states 21 to 24 have no label here.
        /// </summary>
        public static readonly string[] stateStrList = new string[] { "なし", "創作中", "投稿中", "持込中", "一時保管", "投稿 採用", "投稿 不採用", "持込 採用", "持込 不採用", "読切依頼 合否待ち", "読切依頼 採用", "読切依頼 不採用", "連載中", "連載終了", "新人賞 投稿中", "新人賞 最終候補", "新人賞 佳作", "新人賞 大賞", "新人賞 落選", "審査中", "読切掲載" };
        /// <summary>
        /// Values stored in serialState_.
        /// </summary>
        public const int SERIAL_STATE_NONE = 0;
        public const int SERIAL_STATE_FINAL_START = 1;
        public const int SERIAL_STATE_FINAL = 2;
        /// <summary>
        /// Indices into param_ and serialAveParam_, which are sized by PARAM_ALL_NUM (5). The
        /// per-parameter counters cover only indices 0 to 3.
        /// </summary>
        public const int PARAM_PICTURE = 0;
        public const int PARAM_PRODUCTION = 1;
        public const int PARAM_DEVELOP = 2;
        public const int PARAM_UNIQUE = 3;
        public const int PARAM_POPULAR = 4;
        public const int PARAM_ALL_NUM = 5;
        /// <summary>
        /// Five names, one for each PARAM_ index. paramNameStr2 below has only four.
        /// </summary>
        public static string[] paramNameStr = new string[] { "画力", "ｷｬﾗｸﾀｰ", "ｽﾄｰﾘｰ", "個性", "人気" };
        public static readonly string[] paramNameStr2 = new string[] { "絵", "演出", "ｽﾄｰﾘｰ", "個性" };
        /// <summary>
        /// Indices into setting_. Each constant is one more than the previous, so SETTING_ALL_NUM
        /// is 4.
        /// </summary>
        public const int SETTING_SETTING = 0;
        public const int SETTING_THEME = SETTING_SETTING + 1;
        public const int SETTING_STAGE = SETTING_THEME + 1;
        public const int SETTING_KNOW = SETTING_STAGE + 1;
        public const int SETTING_ALL_NUM = SETTING_KNOW + 1;
        /// <summary>
        /// Passed to AppData.DrawNumAnimeImage together with the counter's pass count when
        /// DrawParam draws a parameter value.
        /// </summary>
        private static readonly int[] TJump = new int[] { 0, 1, 2, 3, 4, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0 };

        private AppData ap_ = AppData.GetInstance();
        private Canvas gc_ = Canvas.GetInstance();
        public int publisherIndex_;
        public int comicState_;
        public string name_ = string.Empty;
        /// <summary>
        /// Parameter values are kept scaled by 100. DrawParam shows param_[type] / 100.
        /// </summary>
        public int[] param_ = new int[PARAM_ALL_NUM];
        public int[] serialAveParam_ = new int[PARAM_ALL_NUM];
        public string createDate_ = string.Empty;
        public int createEndPeriod_;
        public int createEndWait_ = 2;
        public java.util.Vector rankHistory = new java.util.Vector();
        public int createNowPeriod_;
        public int createDay_ = 1;
        public int[] eventHistory_;
        public byte createEndFlag_ = 1;
        public int[] planHistory_;
        public int[] planExeHistory_;
        public int planStep_;
        public int pointUpDefRate_;
        public int pointUpRate_;
        public int coledRate_;
        public int createID_;
        public int readOneWait_;
        public int serialNum_;
        public int comicSaleNum_;
        public long comicSaleAllNum_ = 0;
        public int comicSaleRate_;
        public int serialState_;
        public int serialEndCount_;
        public string serialEndDay_ = string.Empty;
        public int[] setting_ = new int[SETTING_ALL_NUM];
        public int[] serialEventCount_;
        public int restCount_;
        public byte[] serialEventFlag_;
        /// <summary>
        /// int.MinValue marks that no judge day has been set.
        /// </summary>
        public int contributeJudgeDay_ = int.MinValue;
        public sbyte[] gradePoint_ = new sbyte[5];
        public int[] knowEffectHistory_;
        public long movieGuestNum_;
        public byte comicMaxSaleUpdataFlag_ = 1;
        public int oldSettingKnow_;
        public byte nominationFlag_ = 1;
        /// <summary>
        /// One counter for each of the first four parameters. AddParam and DrawParam index this
        /// array by parameter type, so type must be 0 to 3.
        /// </summary>
        private Counter[] paramUpAnimeCount = new mySystem.lib.counter.Counter[]{new mySystem.lib.counter.Counter(0), new mySystem.lib.counter.Counter(0), new mySystem.lib.counter.Counter(0), new mySystem.lib.counter.Counter(0)};

        public Comic()
        {
            // Every comEvent_ entry starts with history value 1.
            this.eventHistory_ = new int[this.ap_.comEvent_.Length];
            for (int i = 0; i < this.eventHistory_.Length; i++)
            {
                this.eventHistory_[i] = 1;
            }
            // The plan arrays have one entry for each parameter except the last, which gives 4
            // entries. Plans start at 0 and their execution entries at 1.
            this.planHistory_ = new int[PARAM_ALL_NUM - 1];
            this.planExeHistory_ = new int[PARAM_ALL_NUM - 1];
            for (int i = 0; i < this.planHistory_.Length; i++)
            {
                this.planHistory_[i] = 0;
                this.planExeHistory_[i] = 1;
            }
            // Counters start stopped, so DrawParam reads no pass count until AddParam starts one.
            for (int i = 0; i < this.paramUpAnimeCount.Length; i++)
            {
                this.paramUpAnimeCount[i].StopCount();
            }
            // serialEventFlag_ gets one flag for each seEvent_ entry whose attribute_ is 0.
            // serialEventCount_ gets one slot for every seEvent_ entry.
            int serialCount = 0;
            this.serialEventCount_ = new int[this.ap_.seEvent_.Length];
            for (int i = 0; i < this.serialEventCount_.Length; i++)
            {
                this.serialEventCount_[i] = 0;
                if (this.ap_.seEvent_[i].attribute_ == 0)
                {
                    serialCount++;
                }
            }
            this.serialEventFlag_ = new byte[serialCount];
            for (int i = 0; i < this.serialEventFlag_.Length; i++)
            {
                this.serialEventFlag_[i] = 1;
            }
            // int.MinValue marks an empty slot. ColComicParam and GetKnowEffect read only the last
            // slot.
            this.knowEffectHistory_ = new int[7];
            for (int i = 0; i < this.knowEffectHistory_.Length; i++)
            {
                this.knowEffectHistory_[i] = int.MinValue;
            }
            // Replaces the field initializer's array so that all five grade points start at -1
            // rather than 0.
            this.gradePoint_ = new sbyte[5];
            for (int i = 0; i < this.gradePoint_.Length; i++)
            {
                this.gradePoint_[i] = -1;
            }
        }

        /// <summary>
        /// Raises param_[type] by point and restarts that type's counter from zero. The display
        /// animation then replays for the parameter that changed.
        /// </summary>
        public void AddParam(int type, int point)
        {
            this.param_[type] += point;
            this.paramUpAnimeCount[type].Reset();
            this.paramUpAnimeCount[type].StartCount();
        }

        /// <summary>
        /// Calls Count on each of the four counters once. DrawParam's effect depends on this being
        /// called repeatedly after AddParam.
        /// </summary>
        public void ParamPro()
        {
            for (int i = 0; i < this.paramUpAnimeCount.Length; i++)
            {
                this.paramUpAnimeCount[i].Count();
            }
        }

        /// <summary>
        /// Resets all four counters, which ends any parameter-up animation in progress.
        /// </summary>
        public void ParamMoveReset()
        {
            for (int i = 0; i < this.paramUpAnimeCount.Length; i++)
            {
                this.paramUpAnimeCount[i].Reset();
            }
        }

        /// <summary>
        /// Returns a 5-entry gain array for the creation progress made since the previous call, or
        /// null when the progress has not moved by at least 2 percent. createEndPeriod_ must be
        /// non-zero. Example: coledRate_=10, createNowPeriod_=3, createEndPeriod_=10 gives rate=30,
        /// and the loop runs for i = 10, 12, ..., 28, which is 10 steps.
        /// </summary>
        public int[] ColComicParam(int combi)
        {
            int createNowPeriod = this.createNowPeriod_;
            int createEndPeriod = this.createEndPeriod_;
            int rate = createNowPeriod * 100 / createEndPeriod;
            int totalParam = this.ap_.player.GetTotalParam()[PARAM_PRODUCTION];
            int step = 2;
            // Progress past the end period counts as 100 percent.
            if (rate > 100)
            {
                rate = 100;
            }
            // Once coledRate_ is within one step of 100, it is pinned at 100. The test below then
            // cannot pass, so later calls return null.
            if (this.coledRate_ + step >= 100)
            {
                this.coledRate_ = 100;
            }
            if (rate >= this.coledRate_ + step)
            {
                int[] gains = new int[5];
                int[] assistParam = this.ap_.player.GetTotalParam();
                // Each 2-percent step adds one gain to a randomly chosen slot. The slot tables
                // depend on the quarter of progress: 0–25, 26–50, 51–75 and above 75. The first
                // table holds two 3s and one 1, so a 3 is twice as likely as a 1.
                for (int i = this.coledRate_; i < rate; i += step)
                {
                    int slot = 0;
                    if ((0 <= i) && (i <= 0x19))
                    {
                        int[] firstQuarterSlots = new int[] { 3, 1, 3 };
                        slot = firstQuarterSlots[CanvasEx.GetRandInt(this.gc_, firstQuarterSlots.Length)];
                    }
                    else if ((0x19 < i) && (i <= 50))
                    {
                        int[] secondQuarterSlots = new int[] { 1, 2, 1 };
                        slot = secondQuarterSlots[CanvasEx.GetRandInt(this.gc_, secondQuarterSlots.Length)];
                    }
                    else if ((50 < i) && (i <= 0x4b))
                    {
                        int[] thirdQuarterSlots = new int[] { 2, 0, 2 };
                        slot = thirdQuarterSlots[CanvasEx.GetRandInt(this.gc_, thirdQuarterSlots.Length)];
                    }
                    else if (0x4b < i)
                    {
                        int[] lastQuarterSlots = new int[] { 0, 3, 0 };
                        slot = lastQuarterSlots[CanvasEx.GetRandInt(this.gc_, lastQuarterSlots.Length)];
                    }
                    // The slot picks which player total drives the gain, through this mapping. The
                    // gain itself is stored at gains[slot], not at the parameter's own index, so
                    // gains[4] stays 0.
                    int index = 0;
                    switch (slot)
                    {
                        case 0:
                            index = PARAM_DEVELOP;
                            break;

                        case 1:
                            index = PARAM_UNIQUE;
                            break;

                        case 2:
                            index = PARAM_POPULAR;
                            break;

                        case 3:
                            index = 5;
                            break;
                    }
                    int knowFactor = 0;
                    // With SETTING_KNOW at 0 this is 200, which adds 2 percent of the base points
                    // below.
                    knowFactor = this.setting_[SETTING_KNOW] * 5 + 200;
                    int moundKnow = 0;
                    // Only the newest know effect counts. Among its script entries, the last
                    // MOVE_SCR_COMIC entry whose first parameter equals the current progress step
                    // i supplies a bonus.
                    int key = this.knowEffectHistory_[this.knowEffectHistory_.Length - 1];
                    if (key != int.MinValue)
                    {
                        for (int j = 0; j < this.ap_.knowEffect_[key].moveScr_.Length; j++)
                        {
                            int[] moveEntry = this.ap_.knowEffect_[key].moveScr_[j];
                            if ((moveEntry[KnowEffect.SCR_COMMAND] == KnowEffect.MOVE_SCR_COMIC) && (moveEntry[KnowEffect.SCR_PARAM_1] == i))
                            {
                                moundKnow = moveEntry[KnowEffect.SCR_PARAM_2];
                            }
                        }
                    }
                    int cappedParam = assistParam[index] + moundKnow;
                    int rawParam = assistParam[index] + moundKnow;
                    // Above 200, the total is compressed. For example, a raw value of 280 becomes
                    // 200 + 280/4 = 270.
                    if (cappedParam > 200)
                    {
                        cappedParam = 200 + (rawParam / 4);
                    }
                    // Example: a capped value of 100 gives points 2000. With knowFactor 200, gain
                    // is 2000 + 40 + 120 = 2160 before the random factor.
                    int points = cappedParam * 100 / 5;
                    int gain = points + ((points * knowFactor) / 0x2710);
                    gain += 120;
                    int combiType = combi;
                    // Scales the gain by a random value drawn from the bounds (7+combi)/10 and
                    // 11+combi, divided by 10. Integer division makes the lower bound 0 whenever
                    // combi is below 3.
                    gain = (int)(gain * (CanvasEx.GetRand(this.gc_, (7 + combiType) / 10, (11 + combiType)) / 10f));
                    gains[slot] += gain;
                    // A know setting of 200 or more adds 25 for each full hundred. For example,
                    // 250 adds 50.
                    if (200 <= this.setting_[SETTING_KNOW])
                    {
                        points = (this.setting_[SETTING_KNOW] / 100) * 0x19;
                        gains[slot] += points;
                    }
                    int rangeOffset = 0;
                    // Adds a random amount between 0.8 and 1.2 times the player's PARAM_PRODUCTION
                    // total, using integer arithmetic. For example, a total of 50 gives bounds 40
                    // and 60.
                    gains[slot] += CanvasEx.GetRand(this.gc_, totalParam * (8 + rangeOffset) / 10, totalParam * (12 + rangeOffset) / 10);
                }
                // Records the progress already converted, so that the next call only covers new
                // progress.
                this.coledRate_ = rate;
                return gains;
            }
            return null;
        }

        /// <summary>
        /// Returns the newest know-effect slot, or int.MinValue if that slot is empty. It also
        /// returns int.MinValue if the array has one entry or none.
        /// </summary>
        public int GetKnowEffect()
        {
            int key = int.MinValue;
            if (this.knowEffectHistory_.Length > 1)
            {
                key = this.knowEffectHistory_[this.knowEffectHistory_.Length - 1];
            }
            return key;
        }

        /// <summary>
        /// In the creating or serializing states, the counter started by AddParam drives the
        /// animation. In any other state, p stays 0 and the number is drawn without it.
        /// </summary>
        public void DrawParam(Graphics g, int type, int x, int y, int effect)
        {
            int p = 0;
            if ((this.comicState_ == STATE_CREATE_NOW) || (this.comicState_ == STATE_SERIAL_NOW))
            {
                p = this.paramUpAnimeCount[type].GetPassCount();
                // While the pass count is between 1 and 14 and effect is non-negative, a 16x18
                // frame is drawn. Its column switches between 0 and 16 every four counts, and its
                // row is chosen by effect.
                if (((p > 0) && (p < 15)) && (effect >= 0))
                {
                    GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(0xbf), x - 8, y - 6, 0 + (((p / 4) % 2) * 0x10), effect * 18, 0x10, 18);
                }
            }
            // Draws the parameter value divided by 100, using TJump and the pass count p.
            AppData.DrawNumAnimeImage(g, this.ap_.commonImg.GetImg(1), string.Empty + (this.param_[type] / 100), x, y, 1, 0x36, 10, 12, 0, 2, TJump, p);
        }

        /// <summary>
        /// Field order here is the save format. Load reads the same sequence, so adding or moving a
        /// field means changing both methods.
        /// </summary>
        public void Save(DataOutputStream var_out)
        {
            MyConnection.WriteString(var_out, this.name_);
            MyConnection.WriteString(var_out, this.createDate_);
            MyConnection.WriteString(var_out, this.serialEndDay_);
            MyConnection.WriteInt(var_out, this.comicState_);
            MyConnection.WriteIntArray(var_out, this.param_);
            MyConnection.WriteInt(var_out, this.createEndPeriod_);
            MyConnection.WriteInt(var_out, this.createNowPeriod_);
            MyConnection.WriteIntArray(var_out, this.planHistory_);
            MyConnection.WriteIntArray(var_out, this.planExeHistory_);
            MyConnection.WriteInt(var_out, this.planStep_);
            MyConnection.WriteInt(var_out, this.publisherIndex_);
            MyConnection.WriteInt(var_out, this.createEndWait_);
            MyConnection.WriteInt(var_out, this.createDay_);
            MyConnection.WriteInt(var_out, this.pointUpDefRate_);
            MyConnection.WriteInt(var_out, this.pointUpRate_);
            MyConnection.WriteInt(var_out, this.coledRate_);
            MyConnection.WriteInt(var_out, this.createID_);
            MyConnection.WriteInt(var_out, this.readOneWait_);
            MyConnection.WriteInt(var_out, this.serialNum_);
            // Each rankHistory element is an int[], but only its first value is written, after a
            // count of the elements.
            MyConnection.WriteInt(var_out, this.rankHistory.Size());
            for (int i = 0; i < this.rankHistory.Size(); i++)
            {
                int[] numArray = (int[])this.rankHistory.ElementAt(i);
                MyConnection.WriteInt(var_out, numArray[0]);
            }
            MyConnection.WriteLong(var_out, this.comicSaleAllNum_);
            MyConnection.WriteIntArray(var_out, this.setting_);
            MyConnection.WriteInt(var_out, this.comicSaleNum_);
            MyConnection.WriteInt(var_out, this.comicSaleRate_);
            MyConnection.WriteInt(var_out, this.serialEndCount_);
            MyConnection.WriteIntArray(var_out, this.serialEventCount_);
            MyConnection.WriteInt(var_out, this.serialState_);
            MyConnection.WriteIntArray(var_out, this.serialAveParam_);
            MyConnection.WriteByte(var_out, this.createEndFlag_);
            MyConnection.WriteInt(var_out, this.restCount_);
            MyConnection.WriteByteArray(var_out, this.serialEventFlag_);
            MyConnection.WriteInt(var_out, this.contributeJudgeDay_);
            MyConnection.WriteByteArray(var_out, this.gradePoint_);
            MyConnection.WriteIntArray(var_out, this.knowEffectHistory_);
            MyConnection.WriteLong(var_out, this.movieGuestNum_);
            MyConnection.WriteByte(var_out, this.comicMaxSaleUpdataFlag_);
            MyConnection.WriteInt(var_out, this.oldSettingKnow_);
            MyConnection.WriteByte(var_out, this.nominationFlag_);
        }

        /// <summary>
        /// Arrays are replaced with whatever lengths the stream holds, so sizes set in the
        /// constructor do not survive a load.
        /// </summary>
        public void Load(DataInputStream var_in)
        {
            this.name_ = MyConnection.ReadString(var_in);
            this.createDate_ = MyConnection.ReadString(var_in);
            this.serialEndDay_ = MyConnection.ReadString(var_in);
            this.comicState_ = MyConnection.ReadInt(var_in);
            this.param_ = MyConnection.ReadIntArray(var_in);
            this.createEndPeriod_ = MyConnection.ReadInt(var_in);
            this.createNowPeriod_ = MyConnection.ReadInt(var_in);
            this.planHistory_ = MyConnection.ReadIntArray(var_in);
            this.planExeHistory_ = MyConnection.ReadIntArray(var_in);
            this.planStep_ = MyConnection.ReadInt(var_in);
            this.publisherIndex_ = MyConnection.ReadInt(var_in);
            this.createEndWait_ = MyConnection.ReadInt(var_in);
            this.createDay_ = MyConnection.ReadInt(var_in);
            this.pointUpDefRate_ = MyConnection.ReadInt(var_in);
            this.pointUpRate_ = MyConnection.ReadInt(var_in);
            this.coledRate_ = MyConnection.ReadInt(var_in);
            this.createID_ = MyConnection.ReadInt(var_in);
            this.readOneWait_ = MyConnection.ReadInt(var_in);
            this.serialNum_ = MyConnection.ReadInt(var_in);
            // Each saved rank is rebuilt as a one-element int[]. The ranks are appended without
            // clearing rankHistory, so Load expects an instance whose rankHistory is still empty.
            int rankCount = MyConnection.ReadInt(var_in);
            for (int i = 0; i < rankCount; i++)
            {
                int rank = MyConnection.ReadInt(var_in);
                this.rankHistory.AddElement(new int[] { rank });
            }
            this.comicSaleAllNum_ = MyConnection.ReadLong(var_in);
            this.setting_ = MyConnection.ReadIntArray(var_in);
            this.comicSaleNum_ = MyConnection.ReadInt(var_in);
            this.comicSaleRate_ = MyConnection.ReadInt(var_in);
            this.serialEndCount_ = MyConnection.ReadInt(var_in);
            this.serialEventCount_ = MyConnection.ReadIntArray(var_in);
            this.serialState_ = MyConnection.ReadInt(var_in);
            this.serialAveParam_ = MyConnection.ReadIntArray(var_in);
            this.createEndFlag_ = MyConnection.ReadByte(var_in);
            this.restCount_ = MyConnection.ReadInt(var_in);
            this.serialEventFlag_ = MyConnection.ReadByteArray(var_in);
            this.contributeJudgeDay_ = MyConnection.ReadInt(var_in);
            // Uses the overload with a second argument, whose result is assigned to the sbyte[]
            // gradePoint_. The plain ReadByteArray used for byte fields is not used here.
            this.gradePoint_ = MyConnection.ReadByteArray(var_in, true);
            this.knowEffectHistory_ = MyConnection.ReadIntArray(var_in);
            this.movieGuestNum_ = MyConnection.ReadLong(var_in);
            this.comicMaxSaleUpdataFlag_ = MyConnection.ReadByte(var_in);
            this.oldSettingKnow_ = MyConnection.ReadInt(var_in);
            this.nominationFlag_ = MyConnection.ReadByte(var_in);
        }
    }
}
