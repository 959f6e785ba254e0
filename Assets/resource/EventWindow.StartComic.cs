namespace resource
{
    using java.util;
    using main;
    using mySystem.ui;
    using script;
    using system;

    public partial class EventWindow
    {
        /**
         * 創作開始の処理(まんがを描く・連載の次の話・知識の追加)
         * 閉じるとき true。描き始めたら createReturnState_ が 1、やめたら 0
         */
        private bool ProCreateStart()
        {
            const int LINE = 5;                 // テーマ・舞台の一覧の1ページの行数
            int[] state = this.ap_.player.stateList;
            if (this.winExeNum_ == 0) {
                this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                if (this.createMode_ == 0) {
                    this.winFocus_[0] = this.FocusPro(this.winFocus_[0], 6, 0);
                }
                else {
                    // 連載と知識の追加は知識と決定だけ
                    this.winFocus_[0] = 4 + this.FocusPro(AppData.Clamp(this.winFocus_[0] - 4, 0, 1), 2, 0);
                }
                if (this.winFocus_[0] == 4) {
                    if (this.createMode_ == 2) {
                        int max = System.Math.Min(state[8], state[20] - this.createComic.setting_[3]);
                        if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_LEFT)) {
                            this.addKnowPoint_--;
                        }
                        if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)) {
                            this.addKnowPoint_++;
                        }
                        this.addKnowPoint_ = AppData.Clamp(this.addKnowPoint_, 0, System.Math.Max(max, 0));
                    }
                    else {
                        int max = System.Math.Min(state[8], state[20]);
                        if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_LEFT)) {
                            this.createComic.setting_[3]--;
                        }
                        if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)) {
                            this.createComic.setting_[3]++;
                        }
                        this.createComic.setting_[3] = AppData.Clamp(this.createComic.setting_[3], 0, System.Math.Max(max, 0));
                    }
                }
                if (CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_SOFT2) || CanvasEx.GetKeyD(this.gc_, 67108864)) {
                    this.createReturnState_ = 0;
                    return true;
                }
                bool decide = CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_ENTER);
                if (CanvasEx.GetKeyD(this.gc_, 33554432)) {
                    decide = true;
                    this.winFocus_[0] = 5;
                }
                if (decide) {
                    this.refreshBackImgFlag_ = true;
                    if (this.winFocus_[0] == 0) {
                        // 作品名
                        this.comicNamePanel_ = new panel.MainPanel(KairoText.LT("作品名をつける"), this.createComic.name_, AppData.COMIC_NAME_MAX_LENGTH);
                        this.winExeNum_ = 4;
                        this.comicNamePanel_.Show(this.gc_, (string ret) => {
                            if (ret != null) {
                                this.createComic.name_ = ret;
                                this.editComicName_ = true;
                            }
                            this.refreshBackImgFlag_ = true;
                            this.winExeNum_ = 0;
                        });
                    }
                    if (this.winFocus_[0] == 1) {
                        this.winFocus_[1] = 0;
                        for (int i = 0; i < this.createSettingList_.Length; i++) {
                            if (this.createSettingList_[i] == this.createComic.setting_[0]) {
                                this.winFocus_[1] = i;
                            }
                        }
                        this.winExeNum_ = 1;
                    }
                    if (this.winFocus_[0] == 2 || this.winFocus_[0] == 3) {
                        Vector list = (this.winFocus_[0] == 2) ? this.createThemeList_ : this.createStageList_;
                        int now = this.createComic.setting_[this.winFocus_[0] - 1];
                        int index = 0;
                        for (int i = 0; i < list.Size(); i++) {
                            if (((ComicData)list.ElementAt(i)).ID == now) {
                                index = i;
                            }
                        }
                        this.createStartTmpFocus_.x = index / LINE;
                        this.createStartTmpFocus_.y = index % LINE;
                        this.winExeNum_ = this.winFocus_[0];
                    }
                    if (this.winFocus_[0] == 4) {
                        this.winFocus_[0] = 5;
                    }
                    else if (this.winFocus_[0] == 5) {
                        string text = (this.createMode_ == 2) ? KairoText.LT("知識を追加しますか?") : KairoText.LT("この内容で描きますか?");
                        this.dialog_ = CreateDialogWindow(-1, text, 1);
                        this.winExeNum_ = 6;
                    }
                }
            }
            else if (this.winExeNum_ == 1) {
                // 設定の選択(3列)
                this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                int count = 0;
                while (count < this.createSettingList_.Length && this.createSettingList_[count] != int.MinValue) {
                    count++;
                }
                this.winFocus_[1] = this.FocusPro(this.winFocus_[1], count, 1);
                if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_DOWN) && this.winFocus_[1] + 3 < count) {
                    this.winFocus_[1] += 3;
                }
                if (CanvasEx.GetKeyDtoA(this.gc_, bririlin.unity.ui.Canvas.KEY_UP) && 3 <= this.winFocus_[1]) {
                    this.winFocus_[1] -= 3;
                }
                if (CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_ENTER) && this.winFocus_[1] < count) {
                    this.createComic.setting_[0] = this.createSettingList_[this.winFocus_[1]];
                    this.refreshBackImgFlag_ = true;
                    this.winExeNum_ = 0;
                }
                if (CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_SOFT2)) {
                    this.refreshBackImgFlag_ = true;
                    this.winExeNum_ = 0;
                }
            }
            else if (this.winExeNum_ == 2 || this.winExeNum_ == 3) {
                // テーマ・舞台の選択(左右でページ)
                this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                Vector list = (this.winExeNum_ == 2) ? this.createThemeList_ : this.createStageList_;
                int pageMax = (list.Size() + LINE - 1) / LINE;
                if (0 < pageMax) {
                    int oldPage = this.createStartTmpFocus_.x;
                    this.createStartTmpFocus_.x = this.FocusPro(this.createStartTmpFocus_.x, pageMax, 1);
                    if (oldPage != this.createStartTmpFocus_.x) {
                        this.refreshBackImgFlag_ = true;
                    }
                    int rows = System.Math.Min(LINE, list.Size() - this.createStartTmpFocus_.x * LINE);
                    this.createStartTmpFocus_.y = this.FocusPro(AppData.Clamp(this.createStartTmpFocus_.y, 0, rows - 1), rows, 0);
                }
                if (CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_ENTER)) {
                    int index = this.createStartTmpFocus_.x * LINE + this.createStartTmpFocus_.y;
                    if (index < list.Size()) {
                        ComicData cd = (ComicData)list.ElementAt(index);
                        if (this.winExeNum_ == 2) {
                            this.createComic.setting_[1] = cd.ID;
                            this.createStartThemeFocus_.Copy(this.createStartTmpFocus_);
                        }
                        else {
                            this.createComic.setting_[2] = cd.ID;
                            this.createStartStageFocus_.Copy(this.createStartTmpFocus_);
                        }
                        this.refreshBackImgFlag_ = true;
                        this.winExeNum_ = 0;
                    }
                }
                if (CanvasEx.GetKeyD(this.gc_, bririlin.unity.ui.Canvas.KEY_SOFT2)) {
                    this.refreshBackImgFlag_ = true;
                    this.winExeNum_ = 0;
                }
            }
            else if (this.winExeNum_ == 4) {
                // 作品名の入力待ち
                this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
            }
            else if (this.winExeNum_ == 6) {
                if (this.dialog_.Process()) {
                    bool yes = (this.dialog_.dialogPushState == 0);
                    this.dialog_ = null;
                    this.refreshBackImgFlag_ = true;
                    this.winExeNum_ = 0;
                    if (!yes) {
                        return false;
                    }
                    Comic com = this.createComic;
                    if (this.createMode_ == 2) {
                        // 描いている原稿に知識を足す
                        com.setting_[3] += this.addKnowPoint_;
                        state[8] -= this.addKnowPoint_;
                        int last = com.knowEffectHistory_.Length - 1;
                        int effect = com.knowEffectHistory_[last];
                        if (effect == int.MinValue || this.ap_.knowEffect_[effect].attribute_ == 0) {
                            effect = int.MinValue;
                            for (int i = 0; i < this.ap_.knowEffect_.Length; i++) {
                                if (effect == int.MinValue && this.ap_.knowEffect_[i].CheckUseKnowCheck(com, 0)) {
                                    effect = i;
                                }
                            }
                            com.knowEffectHistory_[last] = effect;
                        }
                        this.addKnowPoint_ = 0;
                    }
                    else {
                        state[8] -= com.setting_[3];
                        com.createNowPeriod_ = 0;
                        com.createEndPeriod_ = (this.ap_.comTheme_[com.setting_[1]].volume * 10 + this.ap_.comStage_[com.setting_[2]].volume * 10) * 2;
                        com.createEndFlag_ = 1;
                        com.coledRate_ = 0;
                        if (this.createMode_ == 1) {
                            // 連載の次の話は知識の効果を履歴に積む(並びがそろえば特別な効果)
                            int effect = int.MinValue;
                            for (int i = 0; i < this.ap_.knowEffect_.Length; i++) {
                                if (effect == int.MinValue && this.ap_.knowEffect_[i].CheckExEffect(com)) {
                                    effect = i;
                                }
                            }
                            for (int i = 0; i < this.ap_.knowEffect_.Length; i++) {
                                if (effect == int.MinValue && this.ap_.knowEffect_[i].CheckUseKnowCheck(com, 0)) {
                                    effect = i;
                                }
                            }
                            int last = com.knowEffectHistory_.Length - 1;
                            for (int i = 0; i < last; i++) {
                                com.knowEffectHistory_[i] = com.knowEffectHistory_[i + 1];
                            }
                            com.knowEffectHistory_[last] = effect;
                        }
                        else {
                            com.comicState_ = Comic.STATE_CREATE_NOW;
                            this.ap_.player.oldCreateSetting_ = com.setting_[0];
                            this.ap_.player.oldCreateTheme_ = com.setting_[1];
                            this.ap_.player.oldCreateStage_ = com.setting_[2];
                            this.ap_.comicList_.AddElement(com);
                        }
                        this.ap_.player.createStep_ = 0;
                        this.ap_.player.actionState[1] = 0;
                    }
                    this.createReturnState_ = 1;
                    return true;
                }
            }
            return false;
        }
    }
}
