/*
 * Builds and steps the game's modal windows: story talk, event banners, news, yes/no dialogs, the
 * main menu, the system menu and an assistant status view. Each static factory calls the
 * EventWindow constructor with a window-type code as its first argument and fills only the fields
 * that type reads. The caller then runs Process once per frame and Draw to render. Process
 * branches on winType_, reads keys through CanvasEx.GetKeyD, and returns true once the window has
 * finished. Some windows queue further windows on ap_.subEvent or hold a nested dialog_, whose
 * dialogPushState the parent reads after the nested dialog reports it has finished.
 */
namespace resource
{
    using java.lang;
    using java.util;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using main;
    using mySystem.lib.counter;
    using mySystem.lib.graphics;
    using mySystem.ui;
    using objects;
    using script;
    using system;
    using form;
    using System;

    public partial class EventWindow
    {
        /// <summary>
        /// Builds a type-0 talk window. Each input string becomes one page (a MyString in
        /// talkStr_), and every line of every page also gets its own TextLayout in textLays_.
        /// Example: two strings that wrap to 3 and 2 lines give talkStr_.Length 2 and
        /// textLays_.Length 5. The layout for the first line of page 2 is at index 3, so page index
        /// and layout index differ.
        /// </summary>
        public static EventWindow CreateTalkWindow(int after, int headID, int bodyID, string name, string[] text, string repParam)
        {
            EventWindow window = new EventWindow(0, after, 1);
            string[] strArray = new string[text.Length];
            // Placeholder substitution from repParam runs over all raw strings before any
            // localization or line splitting.
            for (int i = 0; i < text.Length; i++)
            {
                strArray[i] = CanvasEx.Replace(text[i], repParam);
            }
            window.talkStr_ = new MyString[text.Length];
            for (int j = 0; j < text.Length; j++)
            {
                // Localization runs on the already-substituted text. Tabs and "<br>" both become
                // newlines so the split below treats them as line breaks.
                strArray[j] = KairoText.LT(strArray[j]).Replace('\t', '\n');
                strArray[j] = StringUtil.Replace(strArray[j], "<br>", "\n");
                // Splits on newlines, then packs the result with ToStrCustomArray using 4 and
                // 0x10. MyString gets the same 0x10 and 4, so the packing and the page object
                // share the same dimensions.
                window.talkStr_[j] = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(strArray[j], "\n", false, false), 4, 0x10), 0x10, 4, 0);
            }
            // First pass totals the lines over all pages so the flat textLays_ array can be sized
            // exactly before it is filled.
            int length = 0;
            for (int k = 0; k < window.talkStr_.Length; k++)
            {
                length += window.talkStr_[k].strArray_.Length;
            }
            window.textLays_ = new TextLayout[length];
            int index = 0;
            for (int m = 0; m < window.talkStr_.Length; m++)
            {
                for (int n = 0; n < window.talkStr_[m].strArray_.Length; n++)
                {
                    string text3 = string.Empty;
                    // Rebuilds the line one character at a time into a new string, which is then
                    // given to the layout.
                    for (int charIndex = 0; charIndex < window.talkStr_[m].strArray_[n].Length; charIndex++)
                    {
                        text3 = text3 + window.talkStr_[m].strArray_[n][charIndex];
                    }
                    window.textLays_[index] = new TextLayout();
                    // Talk layouts are 198x64 with speed 2000. News layouts below use 210x145 and
                    // speed 1000.
                    window.textLays_[index].SetSize(198f, 64f);
                    window.textLays_[index].SetSpeed(2000);
                    window.textLays_[index].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    window.textLays_[index].SetLineSpace(6);
                    window.textLays_[index].SetText(text3);
                    index++;
                }
            }
            window.talkHeadID_ = headID;
            window.talkBodyID_ = bodyID;
            window.talkCharName_ = name;
            // Counter for the speaker's animation. In Process it loops over the frames of
            // Human.animList[2].
            window.talkCharCount_ = new Counter(4);
            return window;
        }

        /// <summary>
        /// Builds a type-1 event banner from literal text, splitting it on sepParam. getTitleId is
        /// stored only for event type 3; for other types eventTitleID_ is left unset here.
        /// </summary>
        public static EventWindow CreateEventWindow(int after, int type, string text, string sepParam, int SeID, int getTitleId = -1)
        {
            EventWindow window = new EventWindow(1, after, 0);
            window.eventText_ = CanvasEx.Split(text, sepParam);
            window.eventType = type;
            // The animation counter starts at 0 and eventSeCheck_ starts false, so Process plays
            // the sound exactly once, on the first frame, and gates the close keys on elapsed
            // time.
            window.eventAnimCount_ = new Counter(0);
            window.eventSeCheck_ = false;
            window.eventSeID_ = SeID;
            if (window.eventType == 3)
            {
                window.eventTitleID_ = getTitleId;
            }
            return window;
        }

        /// <summary>
        /// Builds a type-1 event banner from the event tables in ap_. evMessage_, evMessageType_
        /// and evMessageSEID_ are read at the same eventIndex, so they must stay parallel. repParam
        /// serves two purposes: it supplies placeholder values, and for type 2 it is also parsed as
        /// a tab-separated record.
        /// </summary>
        public static EventWindow CreateEventWindow(int after, int eventIndex, string repParam, Publisher pub = null)
        {
            EventWindow window = new EventWindow(1, after, 0);
            window.eventText_ = CanvasEx.Split(window.ap_.evMessage_[eventIndex], "\n");
            // Substitution is skipped when repParam is empty, so the stored message is used
            // unchanged.
            if (0 < StringEx.Length(repParam))
            {
                for (int i = 0; i < window.eventText_.Length; i++)
                {
                    window.eventText_[i] = CanvasEx.Replace(window.eventText_[i], repParam);
                }
            }
            window.eventType = window.ap_.evMessageType_[eventIndex];
            window.eventSeID_ = window.ap_.evMessageSEID_[eventIndex];
            window.eventAnimCount_ = new Counter(0);
            window.eventSeCheck_ = false;
            if (window.eventType == 2)
            {
                // For type-2 events the fifth tab-separated field of repParam holds the price.
                // Commas are removed before parsing, so "1,200" gives eventPayPrice_ = 1200. With
                // fewer than five fields eventPayPrice_ is left as it was.
                string[] strArray = CanvasEx.Split(repParam, "\t", true, true);
                if (4 < strArray.Length)
                {
                    string input = strArray[4];
                    window.eventPayPrice_ = JInteger.ParseInt(CanvasEx.Replace(input, ",", string.Empty));
                }
            }
            if (window.eventType == 3)
            {
                // The seven localized award names. Their positions in this array decide which
                // trophy image is used below.
                string[] array = new string[] { KairoText.LT("新人賞"), KairoText.LT("長期連載"), KairoText.LT("出版社大賞"), KairoText.LT("長編アニメ映画大賞"), KairoText.LT("漫画ランキング一位"), KairoText.LT("漫画ランク最上級"), KairoText.LT("漫画界大賞") };
                int index = -1;
                // Every line is scanned. The break only leaves the inner loop, so the last line
                // containing any name wins. Within that line, the name earliest in the array wins.
                for (int j = 0; j < window.eventText_.Length; j++)
                {
                    for (int k = 0; k < array.Length; k++)
                    {
                        if (window.eventText_[j].IndexOf(array[k]) != -1)
                        {
                            index = k;
                            break;
                        }
                    }
                }
                // In English the yen-unit suffix in the message is swapped for "G". This runs
                // after the award search, so the search sees the text before the swap.
                if (Language.English())
                {
                    for (int m = 0; m < window.eventText_.Length; m++)
                    {
                        window.eventText_[m] = StringUtil.Replace(window.eventText_[m], "万円", "G");
                    }
                }
                // The first three awards are per publisher, stored in blocks of three at pub.ID*3.
                // For example, pub.ID 2 with index 1 reads trophyList_[7]. This path reads pub.ID,
                // so it needs a publisher.
                if ((index == 0) || (index == 1) || (index == 2))
                {
                    window.eventTitleID_ = AppData.GetInstance().trophyList_[(pub.ID * 3) + index].imgID_;
                }
                else
                {
                    // The remaining awards are shared and start at trophyList_[21]. For example,
                    // index 4 reads trophyList_[22].
                    window.eventTitleID_ = AppData.GetInstance().trophyList_[21 + (index - 3)].imgID_;
                }
            }
            return window;
        }

        /// <summary>
        /// Builds a type-2 news window with two paged forms of the same text. newsText_ (packed
        /// with 7 and 0x10) is paged in non-English mode. textLays_ (chunks of roughly 140
        /// characters) is paged in English mode.
        /// </summary>
        public static EventWindow CreateNewsWindow(int after, int attribute, string headLine, string text, string repParam)
        {
            EventWindow window = new EventWindow(2, after, 1);
            // Tabs become newlines before placeholder substitution, so substituted values are not
            // split on tabs here.
            string input = text.Replace('\t', '\n');
            input = CanvasEx.Replace(input, repParam);
            window.newsAttribute_ = attribute;
            window.newsText_ = CanvasEx.ToStrCustomArray(CanvasEx.Split(input, "\n", false, false, false, false), 7, 0x10);
            window.newsHeadLine_ = headLine;
            int num = 140;
            // Greedy chunking. The length check runs before each line is appended, so a chunk
            // closes only once it already exceeds 140 characters and may end well past 140.
            // Example with line lengths 100, 50 and 30: the chunk grows to 101, then 152, then
            // closes; the 30-character line starts a second chunk, giving two layouts.
            string[] strArray = CanvasEx.Split(input, "\n", false, true);
            string str2 = string.Empty;
            java.util.Vector<string> vector = new java.util.Vector<string>();
            for (int i = 0; i < strArray.Length; i++)
            {
                if (str2.Length > num)
                {
                    vector.Add(str2);
                    str2 = string.Empty;
                }
                // Empty lines are dropped only at the start of a chunk, so a page never begins
                // with a blank line. Blank lines inside a chunk are kept.
                if ((str2.Length == 0) && (strArray[i].Length == 0))
                {
                    continue;
                }
                else
                {
                str2 = (str2 + strArray[i]) + "\n";
                }
            }
            // Pushes the last chunk if it still holds text. Text made only of blank lines
            // therefore yields zero layouts.
            if (str2.Length > 0)
            {
                vector.Add(str2);
            }
            window.textLays_ = new TextLayout[vector.Size()];
            for (int j = 0; j < vector.Size(); j++)
            {
                window.textLays_[j] = new TextLayout();
                window.textLays_[j].SetSize(210f, 145f);
                window.textLays_[j].SetSpeed(1000);
                // News uses a font three steps below the default, with localized-font substitution
                // turned off.
                window.textLays_[j].SetFontSize(GraphicsEx.DEFUALT_FONT_SIZE - 3);
                window.textLays_[j].SetLocalizeFontEnable(false);
                window.textLays_[j].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                window.textLays_[j].SetLineSpace(6);
                window.textLays_[j].SetText(vector.ElementAt(j));
            }
            return window;
        }

        /// <summary>
        /// Single-choice convenience overload with initial focus 0.
        /// </summary>
        public static EventWindow CreateDialogWindow(int after, string text, int type)
        {
            return CreateDialogWindow(after, text, type, 0);
        }

        /// <summary>
        /// Builds a type-3 dialog. "&lt;br&gt;" is turned into a newline before splitting. defFocus
        /// picks which of the two choices starts highlighted for dialog types 1 and 2.
        /// </summary>
        public static EventWindow CreateDialogWindow(int after, string text, int type, int defFocus)
        {
            EventWindow window = new EventWindow(3, after, 1);
            text = StringUtil.Replace(text, "<br>", "\n");
            window.dialogText_ = CanvasEx.Split(text, "\n", true, true);
            window.dialogType_ = type;
            window.winFocus_[0] = defFocus;
            return window;
        }

        /// <summary>
        /// Dialog variant with placeholders and a payment. When choice 0 is confirmed, Process adds
        /// pay to ap_.eventAfterAddMoney_. This overload does no "&lt;br&gt;" conversion, unlike
        /// the one above.
        /// </summary>
        public static EventWindow CreateDialogWindow(int after, string text, string repParam, int type, int pay, int evId = -1)
        {
            EventWindow window = new EventWindow(3, after, 1);
            string input = CanvasEx.Replace(text, repParam);
            window.dialogText_ = CanvasEx.Split(input, "\n", true, true);
            window.dialogType_ = type;
            window.dialogPay_ = pay;
            window.dialogEvId_ = evId;
            window.winFocus_[0] = 0;
            return window;
        }

        /// <summary>
        /// Builds the type-4 main menu. Each element of list is an int[][]: entry[0][0] indexes
        /// menuStrList for the main label, and entry[1] holds the action codes of that entry's
        /// sub-items, which Process reads. subMenuList starts null, so Process begins at the
        /// top-level list.
        /// </summary>
        public static EventWindow CreateMainMenu(int after, java.util.Vector list)
        {
            EventWindow window = new EventWindow(4, after, 1);
            window.menuExeList = list;
            window.menuMainList = new string[window.menuExeList.Size()];
            for (int i = 0; i < window.menuMainList.Length; i++)
            {
                int[][] menuEntry = (int[][])window.menuExeList.ElementAt(i);
                window.menuMainList[i] = JString.New(menuStrList[menuEntry[0][0]]);
            }
            window.subMenuList = null;
            // Two problem lists are rebuilt from the player's counts: slot 1 for attribute-1
            // problems and slot 0 for attribute-0 problems.
            window.problemList_ = new java.util.Vector[2];
            window.problemList_[0] = new java.util.Vector();
            window.problemList_[1] = new java.util.Vector();
            for (int j = 0; j < window.ap_.problemData_.Length; j++)
            {
                // Only problems whose count in player.problemList[j][0] is positive are
                // considered.
                if (0 < window.ap_.player.problemList[j][0])
                {
                    int attribute;
                    bool flag;
                    int assistantCount;
                    Human human;
                    if (window.ap_.problemData_[j].attribute == 1)
                    {
                        // Attribute-1 problems are added once per count. A count of 3 therefore
                        // puts the same entry in the list three times.
                        for (attribute = 0; attribute < window.ap_.player.problemList[j][0]; attribute++)
                        {
                            window.problemList_[1].AddElement(window.ap_.problemData_[j]);
                        }
                    }
                    if (window.ap_.problemData_[j].attribute == 0)
                    {
                        flag = false;
                        // An attribute-0 problem whose move script starts with code 4 is hidden
                        // when no human in ap_.human_ has def type 1. Otherwise it is added once,
                        // whatever its count.
                        if (window.ap_.problemData_[j].GetMoveScript()[0][0] == 4)
                        {
                            assistantCount = 0;
                            for (attribute = 0; attribute < window.ap_.human_.Size(); attribute++)
                            {
                                human = (Human)window.ap_.human_.ElementAt(attribute);
                                if (human.GetDefType() == 1)
                                {
                                    assistantCount++;
                                }
                            }
                            if (assistantCount == 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            window.problemList_[0].AddElement(window.ap_.problemData_[j]);
                        }
                    }
                }
            }
            return window;
        }

        /// <summary>
        /// Builds a type-5 system menu. menuType 4 and 5 each create a nested yes/no dialog;
        /// answering with choice 0 removes all forms or opens the site. menuType 3 creates and
        /// initializes the ranking client. Types 0 to 2 need no setup here.
        /// </summary>
        public static EventWindow CreateSystemMenuWindow(int after, int menuType)
        {
            EventWindow window = new EventWindow(5, after, 1);
            window.systemMenuType_ = menuType;
            if (menuType == 4)
            {
                window.dialog_ = CreateDialogWindow(-1, KairoText.LT("ゲームを終了します"), 1);
            }
            if (menuType == 5)
            {
                window.dialog_ = CreateDialogWindow(-1, KairoText.LT("ゲームを終了して\nカイロパークへ接続します"), 1);
            }
            if (menuType == 3)
            {
                window.netRank_ = new NetRank.RankSample();
                window.netRank_.Init();
            }
            return window;
        }

        /// <summary>
        /// Type-5 system menus are handled by the type-5 branch of Process. The type-8 window built
        /// here only waits in Process for key 0x400000. The shown Human is a new object filled from
        /// the argument through Copy.
        /// </summary>
        public static EventWindow CreateAssiStateWindow(int after, Human human)
        {
            EventWindow window = new EventWindow(8, after, 0);
            window.assiState_ = new Human();
            window.assiState_.Copy(human);
            return window;
        }

        /// <summary>
        /// Same as Process(false). The flag matters only to the window types that take it.
        /// </summary>
        public bool Process()
        {
            return Process(false);
        }

        /// <summary>
        /// Advances the window by one frame and returns true when it has finished. processEnd_
        /// stays 1 only when a branch returns. If no branch returns, the end of the method sets it
        /// to 0, and that includes frames of types 0 to 5 and 8 that are waiting for input.
        /// </summary>
        public bool Process(bool highSpeed)
        {
            this.processEnd_ = 1;
            if (this.winType_ == 4)
            {
                // The main menu asks for a background redraw every frame. menuOpenTime_ counts up
                // to 3 and then stays there.
                this.refreshBackImgFlag_ = true;
                this.menuOpenTime_++;
                if (3 < this.menuOpenTime_)
                {
                    this.menuOpenTime_ = 3;
                }
                if (this.subMenuList == null)
                {
                    this.gc_.SetSoftLabel(KairoText.LT("ｾｰﾌﾞ"), KairoText.LT("戻る"), null, null);
                    // Top level: keys 0x400000 or 0x10000 close the menu. Key 0x200000 queues a
                    // save window (system menu type 0) and closes. Other keys move the focus, and
                    // keys 0x100000 or 0x40000 pass the focused entry to MainMenuDecide, which
                    // decides whether to close.
                    if (CanvasEx.GetKeyD(this.gc_, 0x400000) || CanvasEx.GetKeyD(this.gc_, 0x10000))
                    {
                        return true;
                    }
                    else if (CanvasEx.GetKeyD(this.gc_, 0x200000))
                    {
                        this.ap_.subEvent.AddElement(CreateSystemMenuWindow(-1, 0));
                        return true;
                    }
                    else
                    {
                        menuMainFocus_ = FocusPro(menuMainFocus_, this.menuMainList.Length, 0);
                        if (CanvasEx.GetKeyD(this.gc_, 0x100000) || CanvasEx.GetKeyD(this.gc_, 0x40000))
                        {
                            bool flag = MainMenuDecide(menuMainFocus_);
                            if (flag)
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Sub-menu level, reached when subMenuList is not null.
                    this.subMenuOpenTime_++;
                    int[][] openMenuEntry = (int[][])this.menuExeList.ElementAt(menuMainFocus_);
                    this.gc_.SetSoftLabel(KairoText.LT("ｾｰﾌﾞ"), KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(this.gc_, 0x200000))
                    {
                        this.ap_.subEvent.AddElement(CreateSystemMenuWindow(-1, 0));
                        return true;
                    }
                    else
                    {
                        this.winFocus_[0] = FocusPro(this.winFocus_[0], this.subMenuList.Length, 0);
                        // Keys 0x10000 or 0x400000 step back to the top-level list by clearing
                        // subMenuList. Focus and open time are reset so a later sub-menu starts
                        // fresh.
                        if (CanvasEx.GetKeyD(this.gc_, 0x10000) || CanvasEx.GetKeyD(this.gc_, 0x400000))
                        {
                            this.winFocus_[0] = 0;
                            this.subMenuOpenTime_ = 0;
                            this.subMenuList = null;
                        }
                        if (CanvasEx.GetKeyD(this.gc_, 0x100000))
                        {
                            int[][] menuEntry = (int[][])this.menuExeList.ElementAt(menuMainFocus_);
                            // Action codes 5 and 1 replace ap_.workWindow_ with the go-out window.
                            // Any other code is looked up through GetMenuWindow and queued only
                            // when a window comes back. In every case the menu closes.
                            if (((menuEntry[1][this.winFocus_[0]] == 5) || (menuEntry[1][this.winFocus_[0]] == 1)))
                            {
                                this.ap_.workWindow_ = CreateGoOutHome(-1);
                            }
                            else
                            {
                                EventWindow menuWindow = GetMenuWindow(menuEntry[1][this.winFocus_[0]]);
                                if (menuWindow != null)
                                {
                                    this.ap_.subEvent.AddElement(menuWindow);
                                }
                            }
                            return true;
                        }
                    }
                }
            }
            else if (this.winType_ == 5)
            {
                // Save screen in two steps. The first frame blanks the labels, saves and moves to
                // step 1. Later frames wait for key 0x100000 or 0x400000 to close.
                if (this.systemMenuType_ == 0)
                {
                    if (this.winExeNum_ == 0)
                    {
                        this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
                        this.ap_.Save(false);
                        this.winExeNum_ = 1;
                    }
                    else if (this.winExeNum_ == 1)
                    {
                        this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                        if (CanvasEx.GetKeyD(this.gc_, 0x100000) || CanvasEx.GetKeyD(this.gc_, 0x400000))
                        {
                            return true;
                        }
                    }
                }
                if (this.systemMenuType_ == 1)
                {
                    return this.MenuSystemGameSetting();
                }
                if (this.systemMenuType_ == 2)
                {
                    return this.MenuSystemHelp();
                }
                if (this.systemMenuType_ == 3)
                {
                    // While errState is 0 the ranking client is updated, and the window closes
                    // when Update returns true. While its own window_ is null the background is
                    // redrawn. After an error, key 0x100000 or 0x400000 only clears errState. This
                    // branch returns false itself, so it never falls through.
                    if (this.netRank_.errState == 0)
                    {
                        if (this.netRank_.window_ == null)
                        {
                            this.refreshBackImgFlag_ = true;
                        }
                        if (this.netRank_.Update())
                        {
                            return true;
                        }
                    }
                    else if (CanvasEx.GetKeyD(this.gc_, 0x100000) || CanvasEx.GetKeyD(this.gc_, 0x400000))
                    {
                        this.netRank_.errState = 0;
                    }
                    return false;
                }
                // The nested dialog's Process returns true only when it has finished. A
                // dialogPushState of 0 means choice 0 was taken. While the dialog is still open,
                // control falls through to the end of the method.
                if ((this.systemMenuType_ == 4) && this.dialog_.Process())
                {
                    if (this.dialog_.dialogPushState == 0)
                    {
                        FormManager.GetInstance().RemoveAllForms();
                    }
                    return true;
                }
                if ((this.systemMenuType_ == 5) && this.dialog_.Process())
                {
                    if (this.dialog_.dialogPushState == 0)
                    {
                        // The nested dialog is dropped after the browser opens. Draw then sees
                        // dialog_ as null and attaches the touch list again.
                        Canvas.OpenBrowser(NetRank.siteURL);
                        this.dialog_ = null;
                    }
                    return true;
                }
            }
            if (this.winType_ == 0)
            {
                this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
                if (Language.English())
                {
                    // In English, talk text is driven by the layouts through UpdateTextLayout,
                    // called with the current page index, instead of through MyString.
                    return UpdateTextLayout(this.winFocus_[0]);
                }
                this.talkCharCount_.CountTypePassCountLoop(false, Human.animList[2].Length - 1);
                // The current page's Process gets key 0x100000 as its advance input. A result of 2
                // moves to the next page. Stepping past the last page clamps the focus back to the
                // last index and finishes the window.
                int talkState = this.talkStr_[this.winFocus_[0]].Process(false, false, CanvasEx.GetKeyD(this.gc_, 0x100000));
                if (talkState == 2)
                {
                    this.winFocus_[0]++;
                    if (this.talkStr_.Length - 1 < this.winFocus_[0])
                    {
                        this.winFocus_[0] = this.talkStr_.Length - 1;
                        return true;
                    }
                }
            }
            if (this.winType_ == 1)
            {
                this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
                // The counter advances every frame, and twice its pass count sets how long the
                // banner must show before it can be closed.
                this.eventAnimCount_.Count();
                int animCount = this.eventAnimCount_.GetPassCount() * 2;
                // The sound plays once, on the first processed frame. Type-2 events always play SE
                // 7. Other types play their jingle only when eventSeID_ is 0 or more, so a
                // negative ID means no sound.
                if (!this.eventSeCheck_)
                {
                    this.eventSeCheck_ = true;
                    if (this.eventType != 2)
                    {
                        if (0 <= this.eventSeID_)
                        {
                            this.ap_.sndMana_.PlayJingle(this.eventSeID_);
                        }
                    }
                    else
                    {
                        this.ap_.sndMana_.PlaySe(7);
                    }
                }
                if (this.eventType == 3)
                {
                    int pieceIndex;
                    // For title events (type 3), 40 moving pieces are created lazily on the first
                    // frame and kept in obj_list. Each piece is a six-slot record of random
                    // values.
                    if (this.obj_list == null)
                    {
                        this.obj_list = new object[40][];
                        for (pieceIndex = 0; pieceIndex < this.obj_list.Length; pieceIndex++)
                        {
                            this.obj_list[pieceIndex] = new object[] { AppData.Random(5), AppData.Random(240), -AppData.Random(50), AppData.Random(3) - 1, AppData.Random(3) + 1, AppData.Random(4) };
                        }
                    }
                    // Each frame, slot 1 moves by slot 3 and slot 2 moves by slot 4. When slot 2
                    // passes 160 it restarts at a new small random value. Slot 5 counts 0 to 4 and
                    // wraps back to 0.
                    for (pieceIndex = 0; pieceIndex < this.obj_list.Length; pieceIndex++)
                    {
                        object[] piece = this.obj_list[pieceIndex];
                        int num4 = (int)piece[1];
                        piece[1] = num4 + ((int)piece[3]);
                        int num5 = (int)piece[2];
                        piece[2] = num5 + ((int)piece[4]);
                        if (((int)piece[2]) > 160)
                        {
                            piece[2] = AppData.Random(20);
                        }
                        num4 = (int)piece[5];
                        piece[5] = num4 + 1;
                        if (((int)piece[5]) > 4)
                        {
                            piece[5] = 0;
                        }
                    }
                }
                // Closing is allowed only after the doubled pass count exceeds 0x36. A pass count
                // of 27 gives 54 and still blocks; 28 gives 56 and allows key 0x400000 or 0x100000
                // to finish.
                if (0x36 < animCount)
                {
                    this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(this.gc_, 0x400000))
                    {
                        return true;
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x100000))
                    {
                        return true;
                    }
                }
            }
            if (this.winType_ == 2)
            {
                this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                if (Language.English())
                {
                    // In English the current chunk is flushed at once, so the whole page appears
                    // without waiting for the text animation.
                    if ((this.textLays_.Length > this.winFocus_[0]) && !this.textLays_[this.winFocus_[0]].IsEnd())
                    {
                        this.textLays_[this.winFocus_[0]].Flush();
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x10000))
                    {
                        // Adding the length before the modulo keeps the index non-negative. With 3
                        // pages and focus 0, key 0x10000 gives (0-1+3)%3 = 2.
                        this.winFocus_[0] = ((this.winFocus_[0] - 1) + this.textLays_.Length) % this.textLays_.Length;
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x40000))
                    {
                        this.winFocus_[0] = (this.winFocus_[0] + 1) % this.textLays_.Length;
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x100000))
                    {
                        // The advance key steps forward without wrapping. Past the last page the
                        // focus is clamped and the window finishes.
                        this.winFocus_[0]++;
                        if (this.textLays_.Length <= this.winFocus_[0])
                        {
                            this.winFocus_[0] = this.textLays_.Length - 1;
                            return true;
                        }
                    }
                }
                else
                {
                    // Non-English paging works the same way, but over the newsText_ pages.
                    if (CanvasEx.GetKeyD(this.gc_, 0x10000))
                    {
                        this.winFocus_[0] = ((this.winFocus_[0] - 1) + this.newsText_.Length) % this.newsText_.Length;
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x40000))
                    {
                        this.winFocus_[0] = (this.winFocus_[0] + 1) % this.newsText_.Length;
                    }
                    if (CanvasEx.GetKeyD(this.gc_, 0x100000))
                    {
                        this.winFocus_[0]++;
                        if (this.newsText_.Length <= this.winFocus_[0])
                        {
                            this.winFocus_[0] = this.newsText_.Length - 1;
                            return true;
                        }
                    }
                }
                // Key 0x400000 closes the news window from any page in either language.
                if (CanvasEx.GetKeyD(this.gc_, 0x400000))
                {
                    return true;
                }
            }
            if (this.winType_ == 3)
            {
                // Dialog type 0 has one choice. Key 0x400000 or 0x100000 finishes it with
                // dialogPushState 0.
                if (this.dialogType_ == 0)
                {
                    this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(this.gc_, 0x400000))
                    {
                        this.dialogPushState = 0;
                        return true;
                    }
                }
                // Dialog types 1 and 2 have two choices. Key 0x400000 finishes with
                // dialogPushState 1, the same result as confirming choice 1. Keys 0x10000 and
                // 0x40000, read through GetKeyDtoA, swap the focus between 0 and 1.
                if ((this.dialogType_ == 1) || (this.dialogType_ == 2))
                {
                    this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(this.gc_, 0x400000))
                    {
                        this.dialogPushState = 1;
                        return true;
                    }
                    if (CanvasEx.GetKeyDtoA(this.gc_, 0x10000) || CanvasEx.GetKeyDtoA(this.gc_, 0x40000))
                    {
                        if (this.winFocus_[0] == 0)
                        {
                            this.winFocus_[0] = 1;
                        }
                        else
                        {
                            this.winFocus_[0] = 0;
                        }
                    }
                }
                // Key 0x100000 finishes any dialog type. For types 1 and 2, focus 0 records choice
                // 0 and credits dialogPay_ to ap_.eventAfterAddMoney_; focus 1 records choice 1
                // without payment. For other dialog types dialogPushState is left unchanged.
                if (CanvasEx.GetKeyD(this.gc_, 0x100000))
                {
                    if (this.dialogType_ == 0)
                    {
                        this.dialogPushState = 0;
                    }
                    if ((this.dialogType_ == 1) || (this.dialogType_ == 2))
                    {
                        if (this.winFocus_[0] == 0)
                        {
                            this.dialogPushState = 0;
                            AppData data3 = this.ap_;
                            data3.eventAfterAddMoney_ += this.dialogPay_;
                        }
                        else
                        {
                            this.dialogPushState = 1;
                        }
                    }
                    return true;
                }
            }
            // The remaining window types hand the whole frame to their own handler and return its
            // result. highSpeed is passed only to the go-out, plan-execution and go-out debug
            // handlers.
            if (this.winType_ == 7)
            {
                return this.ProProfile();
            }
            if (this.winType_ == 8)
            {
                this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                if (CanvasEx.GetKeyD(this.gc_, 0x400000))
                {
                    return true;
                }
            }
            if (this.winType_ == 11)
            {
                return this.DebugProcess();
            }
            if (this.winType_ == 12)
            {
                return this.ProObjSelect();
            }
            if (this.winType_ == 13)
            {
                return this.ProHumanCommand();
            }
            if (this.winType_ == 14)
            {
                return this.ProPopUpMessage();
            }
            if (this.winType_ == 0x11)
            {
                return this.ProProblem();
            }
            if (this.winType_ == 0x13)
            {
                return this.ProAddRoomSelect();
            }
            if (this.winType_ == 20)
            {
                return this.ProAddAssistant();
            }
            if (this.winType_ == 0x15)
            {
                return this.ProDismissAssistant();
            }
            if (this.winType_ == 0x16)
            {
                return this.ProWritingComplete();
            }
            if (this.winType_ == 0x17)
            {
                return this.ProSelectPublisher();
            }
            if (this.winType_ == 0x18)
            {
                return this.ProGrowUp();
            }
            if (this.winType_ == 0x19)
            {
                return this.ProCreateStart();
            }
            if (this.winType_ == 0x1a)
            {
                return this.ProDebugHumanAnime();
            }
            if (this.winType_ == 0x1b)
            {
                return this.ProBigEvent();
            }
            if (this.winType_ == 0x1c)
            {
                return this.ProDetiles();
            }
            if (this.winType_ == 0x1d)
            {
                return this.ProTitle();
            }
            if (this.winType_ == 30)
            {
                return this.ProPlan();
            }
            if (this.winType_ == 0x1f)
            {
                return this.ProGoOutHome(highSpeed);
            }
            if (this.winType_ == 0x20)
            {
                return this.ProGrowAssi();
            }
            if (this.winType_ == 0x21)
            {
                return this.ProUseItem();
            }
            if (this.winType_ == 0x22)
            {
                return this.ProParamUp();
            }
            if (this.winType_ == 0x23)
            {
                return this.ProFunList();
            }
            if (this.winType_ == 0x24)
            {
                return this.ProTrophy();
            }
            if (this.winType_ == 0x25)
            {
                return this.ProRequest();
            }
            if (this.winType_ == 0x26)
            {
                return this.ProDeadLine();
            }
            if (this.winType_ == 0x27)
            {
                return this.ProReadOneResult();
            }
            if (this.winType_ == 40)
            {
                return this.ProMove();
            }
            if (this.winType_ == 0x29)
            {
                return this.ProNextSerial();
            }
            if (this.winType_ == 0x2a)
            {
                return this.ProSerialBalloon();
            }
            if (this.winType_ == 0x2b)
            {
                return this.ProSaleComic();
            }
            if (this.winType_ == 0x2c)
            {
                return this.ProExePlan(highSpeed);
            }
            if (this.winType_ == 0x2d)
            {
                return this.ProNewFind();
            }
            if (this.winType_ == 0x2e)
            {
                return this.ProSerialEvent();
            }
            if (this.winType_ == 0x2f)
            {
                return this.ProFindAssi();
            }
            if (this.winType_ == 0x30)
            {
                return this.ProWinning();
            }
            if (this.winType_ == 0x31)
            {
                return this.ProRanking();
            }
            if (this.winType_ == 50)
            {
                return this.ProGetState();
            }
            if (this.winType_ == 0x33)
            {
                return this.ProGetExp();
            }
            if (this.winType_ == 0x34)
            {
                return this.ProKnowEvent();
            }
            if (this.winType_ == 0x35)
            {
                return this.ProPlayPoint();
            }
            if (this.winType_ == 0x36)
            {
                return this.ProComicParamInfo();
            }
            if (this.winType_ == 0x37)
            {
                return this.ProFindCompany();
            }
            if (this.winType_ == 0x38)
            {
                return this.ProFanLetterEvent();
            }
            if (this.winType_ == 0x39)
            {
                return this.ProChangeRhythm();
            }
            if (this.winType_ == 0x3a)
            {
                return this.ProBringing();
            }
            if (this.winType_ == 0x3b)
            {
                return this.ProEvaluation();
            }
            if (this.winType_ == 60)
            {
                return this.ProAutoDenial();
            }
            if (this.winType_ == 0x3d)
            {
                return this.ProConfidenceChange();
            }
            if (this.winType_ == 0x3e)
            {
                return this.ProRecieveSerial();
            }
            if (this.winType_ == 0x3f)
            {
                return this.ProFirstStageTheme();
            }
            if (this.winType_ == 0x40)
            {
                return this.ProGeneralReport();
            }
            if (this.winType_ == 0x41)
            {
                return this.ProCirculation();
            }
            if (this.winType_ == 0x42)
            {
                return this.ProDelivery();
            }
            if (this.winType_ == 0x43)
            {
                return this.ProAwardRace();
            }
            if (this.winType_ == 0x44)
            {
                return this.ProProblemTrans();
            }
            if (this.winType_ == 0x45)
            {
                return this.ProGoOutHomeDebug(highSpeed);
            }
            // No branch returned, so the window stays open and processEnd_ records that nothing
            // finished this frame.
            this.processEnd_ = 0;
            return false;
        }

        /// <summary>
        /// Renders the window. The touch list is cleared before _draw so only areas registered this
        /// frame count, and cleared again afterwards. The areas are attached to g only when there
        /// is no nested dialog or the nested dialog's dialogPushState is not 0.
        /// </summary>
        public void Draw(Graphics g)
        {
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
            ResetTouchList();
            _draw(g);
            if ((this.dialog_ == null) || (this.dialog_.dialogPushState != 0))
            {
                AttachTouchList(g);
            }
            ResetTouchList();
        }
    }
}
