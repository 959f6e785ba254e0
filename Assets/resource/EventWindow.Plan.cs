/*
 * Handles input and drawing for the plan-setup window, plus factories for the go-out window.
 * ProPlan and DrawPlan are meant to run each frame against the same state. winExeNum_ picks the
 * mode: 0 is the slot list, 1 is the single-plan browser. winFocus_[0] is the focused slot; the
 * index planSetSize_ - 1 is the confirm button. planComic_.planHistory_ holds one plan ID per
 * slot, with 0 meaning empty. openPlanList_ is the pool of choices, rebuilt by ProPlan and read by
 * DrawPlan, and plans whose attribute_ is 2 are locked in place.
 */
namespace resource
{
    using mySystem.lib.counter;
    using mySystem.ui;
    using objects;
    using java.util;
    using bririlin.common.cfg;
    using bririlin.unity.ui;
    using bririlin.unity.surface;
    using bririlin.unity.util;
    using main;
    using script;
    using system;

    public partial class EventWindow
    {
        /// <summary>
        /// Returns true only when Enter is pressed while the confirm button is focused; every other
        /// path returns false. Any key read here also triggers refreshBackImgFlag_ when the mode
        /// changes, so the caller can redraw the backdrop.
        /// </summary>
        private bool ProPlan() {
            // Slot-list mode: the focused slot's plan can be cycled or cleared, focus moves
            // between slots, and then the candidate list is rebuilt for whichever slot now has
            // focus.
            if (this.winExeNum_ == 0) {
                // The soft keys and horizontal cycling apply only while a slot row is focused; the
                // confirm button at planSetSize_ - 1 gets blank soft labels.
                if (this.winFocus_[0] < (this.planSetSize_ - 1)) {
                    // Slot values are used directly as indexes into planData_, so an empty slot
                    // (0) reads planData_[0].
                    PlanData plan = this.ap_.planData_[this.planComic_.planHistory_[this.winFocus_[0]]];
                    bool removeFlag = false;
                    // Removal is offered only for a filled slot whose plan is not locked;
                    // otherwise both soft labels are cleared and removeFlag stays false.
                    if (plan.attribute_ != 2 && this.planComic_.planHistory_[this.winFocus_[0]] != 0) {
                        this.gc_.SetSoftLabel(/*LT*/KairoText.LT("外す"), string.Empty, null, null);
                        removeFlag = CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT1);
                    }
                    else {
                        this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
                    }
                    // planFocus_ keeps a separate list position for each slot, so each slot
                    // remembers its own place while the user moves between slots.
                    int oldFocus = this.planFocus_[this.winFocus_[0]];
                    // Horizontal cycling uses the openPlanList_ built on the previous frame. When
                    // the position changes on an unlocked slot, the plan at the new position is
                    // written into the slot immediately.
                    this.planFocus_[this.winFocus_[0]] = this.FocusPro(this.planFocus_[this.winFocus_[0]], this.openPlanList_.Size(), 1);
                    if (((oldFocus != this.planFocus_[this.winFocus_[0]]) && (plan.attribute_ != 2)) && (plan.attribute_ != 2)) {
                        PlanData selected = this.openPlanList_.ElementAt(this.planFocus_[this.winFocus_[0]]) as PlanData;
                        this.planComic_.planHistory_[this.winFocus_[0]] = selected.ID;
                    }
                    // Clearing is applied after cycling, so a soft-key press in the same frame as
                    // a cycle still leaves the slot empty.
                    if (removeFlag) {
                        this.planComic_.planHistory_[this.winFocus_[0]] = 0;
                    }
                }
                else {
                    this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
                }
                // Vertical focus spans planSetSize_ entries: the slot rows plus the confirm button
                // as the last index.
                this.winFocus_[0] = this.FocusPro(this.winFocus_[0], this.planSetSize_, 0);
                // Rebuilds the candidate list for the newly focused slot. Entry 0 (planData_[0])
                // is always added, and any other plan is added when its openPlan_ flag is 0.
                this.openPlanList_ = new Vector();
                int planIndex = 0;
                while (planIndex < this.ap_.planData_.Length) {
                    if (planIndex == 0 || this.ap_.player.openPlan_[planIndex] == 0) {
                        this.openPlanList_.AddElement(this.ap_.planData_[planIndex]);
                    }
                    planIndex++;
                }
                // Removes plans already held by other slots, so no ID can sit in two slots. The
                // focused slot's own plan and empty slots (0) are skipped, which keeps entry 0 in
                // the list. The scan runs backwards so removals do not shift entries not yet
                // checked.
                int slot = 0;
                while (slot < this.planComic_.planHistory_.Length) {
                    if (this.winFocus_[0] != slot && this.planComic_.planHistory_[slot] != 0) {
                        int listIndex = this.openPlanList_.Size() - 1;
                        while (0 <= listIndex) {
                            PlanData listed = this.openPlanList_.ElementAt(listIndex) as PlanData;
                            if (listed.ID == this.planComic_.planHistory_[slot]) {
                                this.openPlanList_.RemoveElement(listed);
                            }
                            listIndex--;
                        }
                    }
                    slot++;
                }
                // Enter either finishes the window, opens the browser for the focused slot, or
                // shows a dialog when nothing can be chosen.
                if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER)) {
                    if (this.winFocus_[0] == (this.planSetSize_ - 1)) {
                        return true;
                    }
                    // A size of 1 means only the always-present entry 0 is left, so there is no
                    // real plan to browse.
                    if (1 < this.openPlanList_.Size()) {
                        PlanData current = this.ap_.planData_[this.planComic_.planHistory_[this.winFocus_[0]]];
                        if (current.attribute_ != 2) {
                            // Finds the slot's current plan in the list so the browser opens on
                            // it. An empty slot matches entry 0, and the check below moves that to
                            // 1, because the browser pages only cover indexes 1 to Size() - 1.
                            int index = 0;
                            while (index < this.openPlanList_.Size()) {
                                PlanData listed = this.openPlanList_.ElementAt(index) as PlanData;
                                if (listed.ID == this.planComic_.planHistory_[this.winFocus_[0]]) {
                                    this.winFocus_[3] = index;
                                    break;
                                }
                                index++;
                            }
                            if (this.winFocus_[3] == 0) {
                                this.winFocus_[3] = 1;
                            }
                        }
                        else {
                            // For a locked slot, winFocus_[3] is set to the plan ID rather than a
                            // list index; DrawPlan shows the locked plan itself in that case and
                            // does not read the list.
                            this.winFocus_[3] = this.planComic_.planHistory_[this.winFocus_[0]];
                        }
                        // winFocus_[2] is reset to 0, the state in which left/right paging and
                        // Enter are accepted in mode 1.
                        this.winFocus_[2] = 0;
                        this.refreshBackImgFlag_ = true;
                        this.winExeNum_ = 1;
                    }
                    else {
                        // The dialog is inserted at index 0 of subEvent, so it takes precedence
                        // over events already queued there.
                        this.refreshBackImgFlag_ = true;
                        this.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, /*LT*/KairoText.LT("プランがありません"), 0), 0);
                    }
                }
            }
            else if (this.winExeNum_ == 1) {
                // oldExeNum lets the code below set refreshBackImgFlag_ only when this frame
                // actually leaves the browser.
                int oldExeNum = this.winExeNum_;
                PlanData current = this.ap_.planData_[this.planComic_.planHistory_[this.winFocus_[0]]];
                // Unlocked plan: soft 1 clears the slot, soft 2 goes back without changes, and
                // left/right pages through the list.
                if (current.attribute_ != 2) {
                    this.gc_.SetSoftLabel(/*LT*/KairoText.LT("外す"), /*LT*/KairoText.LT("戻る"), null, null);
                    bool removeFlag = CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT1);
                    // Going back returns at once, so the slot keeps its old value and the list is
                    // not rebuilt.
                    if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2)) {
                        this.refreshBackImgFlag_ = true;
                        this.winExeNum_ = 0;
                        return false;
                    }
                    // Paging wraps within 1..Size() - 1 and never lands on entry 0. For example,
                    // with a list of size 4, pressing left on page 1 goes to 3, and pressing right
                    // on page 3 goes to 1.
                    if (this.winFocus_[2] == 0) {
                        if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_LEFT)) {
                            this.winFocus_[3]--;
                            if (this.winFocus_[3] < 1) {
                                this.winFocus_[3] = this.openPlanList_.Size() - 1;
                            }
                        }
                        if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_RIGHT)) {
                            this.winFocus_[3]++;
                            if ((this.openPlanList_.Size() - 1) < this.winFocus_[3]) {
                                this.winFocus_[3] = 1;
                            }
                        }
                    }
                    // Confirming and clearing share one path. Clearing just selects list entry 0
                    // before its ID is written into the slot.
                    if (this.winFocus_[2] == 0 && (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || removeFlag)) {
                        if (removeFlag) {
                            this.winFocus_[3] = 0;
                        }
                        PlanData selected = this.openPlanList_.ElementAt(this.winFocus_[3]) as PlanData;
                        this.planComic_.planHistory_[this.winFocus_[0]] = selected.ID;
                        // Same rebuild as in slot-list mode, so the list DrawPlan shows right
                        // after returning already leaves out the newly assigned plan for the other
                        // slots.
                        this.openPlanList_ = new Vector();
                        int planIndex = 0;
                        while (planIndex < this.ap_.planData_.Length) {
                            if (planIndex == 0 || this.ap_.player.openPlan_[planIndex] == 0) {
                                this.openPlanList_.AddElement(this.ap_.planData_[planIndex]);
                            }
                            planIndex++;
                        }
                        int slot = 0;
                        while (slot < this.planComic_.planHistory_.Length) {
                            if (this.winFocus_[0] != slot && this.planComic_.planHistory_[slot] != 0) {
                                int listIndex = this.openPlanList_.Size() - 1;
                                while (0 <= listIndex) {
                                    PlanData listed = this.openPlanList_.ElementAt(listIndex) as PlanData;
                                    if (listed.ID == this.planComic_.planHistory_[slot]) {
                                        this.openPlanList_.RemoveElement(listed);
                                    }
                                    listIndex--;
                                }
                            }
                            slot++;
                        }
                        // Returning to mode 0 here makes the oldExeNum comparison below raise the
                        // refresh flag.
                        this.winExeNum_ = 0;
                    }
                    if (oldExeNum != this.winExeNum_) {
                        this.refreshBackImgFlag_ = true;
                    }
                    // The clear path also forces mode 0 and a refresh, even when the branch above
                    // did not run because winFocus_[2] was not 0.
                    if (removeFlag) {
                        this.refreshBackImgFlag_ = true;
                        this.winExeNum_ = 0;
                    }
                }
                else {
                    // Locked plan: only the back label is shown, and either Enter or soft 2
                    // returns to the slot list without changing anything.
                    this.gc_.SetSoftLabel(string.Empty, /*LT*/KairoText.LT("戻る"), null, null);
                    if ((CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))) {
                        this.refreshBackImgFlag_ = true;
                        this.winExeNum_ = 0;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the window for the current winExeNum_. Mode 0 shows the slot table with the total
        /// time; mode 1 shows one plan's details. Touch regions are registered as the window is
        /// drawn.
        /// </summary>
        private void DrawPlan(bririlin.unity.ui.Graphics g) {
            if (this.winExeNum_ == 0) {
                int windowWidth = DISP_WINDOW_WITDH;
                int windowHeight = 218;
                int rowCount = 4;
                bool fixedPlan = false;
                // A locked focused slot gets a solid fill instead of the movable cursor, and it
                // also gets no side arrows further down.
                if (this.winFocus_[0] < this.planComic_.planHistory_.Length) {
                    PlanData focused = this.ap_.planData_[this.planComic_.planHistory_[this.winFocus_[0]]];
                    if (focused.attribute_ == 2) {
                        fixedPlan = true;
                    }
                }
                AppData.DrawWindow(g, -1, /*LT*/KairoText.LT("プランの設定"), windowWidth, windowHeight, 1, null, true, false);
                AppData.DrawBox(g, 8, 43, 218, 139);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                int listX = 22;
                int listY = 48;
                int rowHeight = 28;
                // The column headers are drawn one size smaller in English, and the default size
                // is restored afterwards for the rows.
                if (/*English*/Language.English()) {
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
                }
                GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("プラン名"), listX + 50, 39, 1);
                GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("時間"), listX + 134, 39, 1);
                GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("ﾚﾍﾞﾙ"), listX + 166, 39, 1);
                if (/*English*/Language.English()) {
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
                }
                if (this.winFocus_[0] < (this.planSetSize_ - 1)) {
                    if (!fixedPlan) {
                        AppData.DrawCurSor(g, listX + 1, listY + ((this.winFocus_[0] * rowHeight) + 1), 190, 26, false, 2);
                    }
                    else {
                        g.SetColor(100, 228, 164);
                        GraphicsEx.FillRectEx(g, listX + 3, listY + ((this.winFocus_[0] * rowHeight) + 2), 185, 24);
                    }
                }
                // totalTime adds up useTime_ of the filled active slots, and the sum is shown
                // below the table.
                int totalTime = 0;
                int row = 0;
                // Always draws four rows and reads planHistory_[0..3], so planHistory_ needs at
                // least four entries. Rows from planSetSize_ - 1 onward are drawn grey and get no
                // touch region. For example, with planSetSize_ 3, rows 0 and 1 are active and rows
                // 2 and 3 are grey.
                while (row < rowCount) {
                    g.SetColor(164, 226, 196);
                    GraphicsEx.DrawRectEx(g, listX, listY + (row * rowHeight), 191, 27);
                    // The empty-slot fill is drawn first, so grey inactive rows paint over it.
                    if (this.planComic_.planHistory_[row] == 0) {
                        g.SetColor(188, 206, 182);
                        GraphicsEx.FillRectEx(g, listX + 1, listY + ((row * rowHeight) + 1), 190, 26);
                    }
                    if (row >= (this.planSetSize_ - 1)) {
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                        GraphicsEx.FillRectEx(g, listX + 1, listY + ((row * rowHeight) + 1), 190, 26);
                    }
                    else {
                        if (this.planComic_.planHistory_[row] != 0) {
                            PlanData rowPlan = this.ap_.planData_[this.planComic_.planHistory_[row]];
                            // The icon is taken from a sheet, with its source x stepping 25 pixels
                            // per use type: 125 + GetUsePoint()[0] * 25. The amount is drawn as a
                            // small number over the icon.
                            GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(14), listX + 6, listY + ((row * rowHeight) + 1), 1, 125 + rowPlan.GetUsePoint()[0] * 25, 24, 24);
                            AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), rowPlan.GetUsePoint()[1] + string.Empty, ((listX + 6) + 15) - 2, listY + ((row * rowHeight) + 16), 1, 0x89, 7, 9, 0, 2);
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                            GraphicsEx.DrawStringEx(g, rowPlan.name, listX + 40, listY + ((row * rowHeight) + 20), 1);
                            AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + rowPlan.useTime_, (listX + 138) + 10, listY + ((row * rowHeight) + 8), 1, 0x5d, 8, 12, 0, 2);
                            AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + rowPlan.level_, 199, listY + ((row * rowHeight) + 8), 1, 54, 10, 12, 0, 2);
                            totalTime += rowPlan.useTime_;
                        }
                        else {
                            // Empty slots use the icon at source x 200 and a placeholder label in
                            // near-white.
                            GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(14), listX + 6, listY + ((row * rowHeight) + 1), 1, 200, 24, 24);
                            g.SetColor(0xfd, 0xfd, 0xfd);
                            GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("設定なし"), listX + 40, listY + ((row * rowHeight) + 20), 1);
                        }
                        g.SetColor(164, 226, 196);
                        // Vertical dividers at listX + 132 and listX + 162 separate the name, time
                        // and level columns.
                        GraphicsEx.DrawLineEx(g, listX + 132, listY + (row * rowHeight), listX + 132, listY + ((row * rowHeight) + 27));
                        GraphicsEx.DrawLineEx(g, listX + 0xa2, listY + (row * rowHeight), listX + 0xa2, listY + ((row * rowHeight) + 27));
                        // Each row's touch ID is 0x30000 | row, the same scheme the confirm button
                        // uses with planSetSize_ - 1, so touching a row maps onto its focus index.
                        AddTouchListEx(3, listX, listY + (row * rowHeight), 0xc0, rowHeight, 0x30000 | row, TouchOption.Create(16).Margin(0, 0, 0, 0));
                    }
                    row++;
                }
                // The side arrows and their two 32-by-32 touch regions follow the focused row's y
                // and are left out for the confirm button and locked slots.
                if (this.winFocus_[0] < (this.planSetSize_ - 1) && !fixedPlan) {
                    AppData.DrawMoveArrow(g, 1, 2, 10, (listY + (this.winFocus_[0] * rowHeight)) + 10, 204);
                    AddTouchListEx(1, 0, (57 + (this.winFocus_[0] * rowHeight)) - 16, 32, 32, 0x10010, TouchOption.Create(2).Margin(0, 0, 0, 0));
                    AddTouchListEx(1, 198, (57 + (this.winFocus_[0] * rowHeight)) - 16, 32, 32, 0x10012, TouchOption.Create(2).Margin(0, 0, 0, 0));
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("合計所要時間"), 55, windowHeight - 42, 1);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                // DrawAnchorString with anchor 4 is used here and for other right-side numbers,
                // placing the total so it ends near x 170.
                GraphicsEx.DrawAnchorString(g, /*LT*/KairoText.LT("", totalTime), 170, windowHeight - 42, 4);
                // The bottom button is highlighted when vertical focus is on its index,
                // planSetSize_ - 1.
                DrawWindowBottom(g, windowWidth, windowHeight - 14, /*LT*/KairoText.LT("決定"), this.winFocus_[0] == (this.planSetSize_ - 1), 0x30000 | (this.planSetSize_ - 1), -1, -1);
            }
            if (this.winExeNum_ == 1) {
                int windowWidth = DISP_WINDOW_WITDH;
                int windowHeight = 218;
                // pageMax is the last browsable index, because entry 0 is never shown as a page.
                int pageMax = this.openPlanList_.Size() - 1;
                string title = /*LT*/KairoText.LT("プランの設定");
                PlanData plan = null;
                PlanData current = this.ap_.planData_[this.planComic_.planHistory_[this.winFocus_[0]]];
                bool fixedPlan = false;
                // A locked slot displays its own plan. Otherwise the list entry at winFocus_[3] is
                // shown, and the title gets a page counter such as "2/5" when there is at least
                // one page.
                if (current.attribute_ == 2) {
                    plan = current;
                    fixedPlan = true;
                }
                else {
                    plan = this.openPlanList_.ElementAt(this.winFocus_[3]) as PlanData;
                    if (0 < pageMax) {
                        title += "\u3000" + this.winFocus_[3] + "/" + pageMax;
                    }
                }
                AppData.DrawWindow(g, -1, title, windowWidth, windowHeight, 1, null, true, false);
                AppData.DrawBox(g, 8, 43, 218, 140);
                this.ap_.Draw_MenuList1_20_LIFE(g, 34, 35);
                // physicalPoint_ is shown divided by 10, so a stored 455 appears as 45.
                AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + (this.ap_.player.physicalPoint_ / 10), 97, 26, 1, 80, 8, 12, 0, 4);
                this.ap_.Draw_MenuList1_20_KNOW(g, 117, 35);
                AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + this.ap_.player.stateList[Player.STATE_KNOW], 182, 26, 1, 80, 8, 12, 0, 4);
                // Paging arrows and their touch regions appear only when paging input is accepted:
                // winFocus_[2] is 0 and the plan is not locked.
                if (this.winFocus_[2] == 0 && !fixedPlan) {
                    AppData.DrawMoveArrow(g, 1, 2, 18, 59, 196);
                    AddTouchListEx(1, 0, 35, 60, 48, 0x10010, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    AddTouchListEx(1, 180, 35, 60, 48, 0x10012, TouchOption.Create(4).Margin(0, 0, 0, 0));
                }
                GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(131), 28, 46, 0, 0, 180, 40);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                DrawMark(g, 47, 62, 0);
                AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + plan.level_, 68, 60, 1, 54, 10, 12, 0, 1);
                GraphicsEx.DrawAnchorString(g, plan.name, 160, 72, 2);
                g.SetColor(0xe5, 0xe7, 0xe9);
                GraphicsEx.DrawRectEx(g, 38, 86, 157, 25);
                g.SetColor(0xff, 0xff, 0xff);
                GraphicsEx.DrawRectEx(g, 39, 87, 155, 23);
                g.SetColor(0xf2, 0xf2, 0xf2);
                GraphicsEx.FillRectEx(g, 40, 88, 154, 22);
                g.SetColor(0xe5, 0xe7, 0xe9);
                GraphicsEx.DrawRectEx(g, 38, 111, 157, 25);
                g.SetColor(0xff, 0xff, 0xff);
                GraphicsEx.DrawRectEx(g, 39, 112, 155, 23);
                g.SetColor(0xf2, 0xf2, 0xf2);
                GraphicsEx.FillRectEx(g, 40, 113, 154, 22);
                // The time, cost and description block is drawn only for a plan with a nonzero ID,
                // so the list's first entry, planData_[0], shows just the level and name.
                if (plan.ID != 0) {
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                    GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("要"), 49, 104, 1);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    int timeOffsetX = /*English*/Language.English() ? -10 : 0;
                    GraphicsEx.DrawAnchorString(g, string.Empty + plan.useTime_, 0xa2 + timeOffsetX, 104, 4);
                    GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("時間"), 0xa4 + timeOffsetX, 104, 1);
                    GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(14), 84, 111, 1, 125 + plan.GetUsePoint()[0] * 25, 24, 24);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    // A nonzero use type shows that type's name from useTypeStr and the amount.
                    // Type 0 shows the amount as money, with comma separators, through a localized
                    // template.
                    if (plan.GetUsePoint()[0] != 0) {
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                        GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("使用"), 49, 129, 1);
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                        int useOffsetX = /*English*/Language.English() ? -5 : 0;
                        GraphicsEx.DrawStringEx(g, PlanData.useTypeStr[plan.GetUsePoint()[0]], 0x85 + useOffsetX, 129, 1);
                        AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + plan.GetUsePoint()[1], 172, 118, 1, 54, 10, 12, 0, 2);
                    }
                    else {
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                        GraphicsEx.DrawStringEx(g, /*LT*/KairoText.LT("費用"), 49, 129, 1);
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                        GraphicsEx.DrawAnchorString(g, /*LT*/KairoText.LT("<0>万円", CanvasEx.CommaSeparate(plan.GetUsePoint()[1])), 186, 129, 4);
                    }
                    // The description is split on newlines. The centring width comes from the
                    // wider of the first two lines, minus the width of one sentence-ending period,
                    // so every line starts at the same x.
                    string[] lines = CanvasEx.Split(plan.expTxt_, "\n");
                    int[] textPos = new int[2];
                    // 0x17 (23) is the start x used only when the text has no lines; otherwise
                    // GetAnchorPos replaces the whole array.
                    textPos[0] = 0x17;
                    if (2 <= lines.Length) {
                        int firstWidth = g.GetFont(null).StringWidth(lines[0]) - g.GetFont(null).StringWidth(/*LT*/KairoText.LT("。"));
                        int secondWidth = g.GetFont(null).StringWidth(lines[1]) - g.GetFont(null).StringWidth(/*LT*/KairoText.LT("。"));
                        if (secondWidth <= firstWidth) {
                            textPos = GraphicsEx.GetAnchorPos(firstWidth, 0, 0, 0, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                        }
                        else {
                            textPos = GraphicsEx.GetAnchorPos(secondWidth, 0, 0, 0, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                        }
                    }
                    else if (0 < lines.Length) {
                        textPos = GraphicsEx.GetAnchorPos(g.GetFont(null).StringWidth(lines[0]) - g.GetFont(null).StringWidth(/*LT*/KairoText.LT("。")), 0, 0, 0, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                    }
                    GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(132), 14, 138);
                    Human human = this.ap_.GetPlayerHuman();
                    // The clip limits the player figure to a 21-by-24 area beside the text box,
                    // and it is cleared straight after so later drawing is not cut off.
                    GraphicsEx.SetClipEx(g, 186, 157, 21, 24);
                    Human.DrawHuman(g, 2, human.headID_, human.bodyID_, 183, 174);
                    GraphicsEx.ClearClipEx(g);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    int line = 0;
                    // Lines are drawn 16 pixels apart from y 156 in bold white with a black
                    // outline; all lines are drawn, not just the two used for centring.
                    while (line < lines.Length) {
                        GraphicsEx.DrawStringBoldEx(g, lines[line], textPos[0], 156 + (line * 16), GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
                        line++;
                    }
                }
                // Locked plans get a red centred notice in place of the confirm button, matching
                // ProPlan, where Enter only goes back.
                if (fixedPlan) {
                    g.SetColor(0xff, 0, 0);
                    GraphicsEx.DrawAnchorString(g, /*LT*/KairoText.LT("依頼は変更できません"), 0, windowHeight - 13, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                }
                else {
                    // The bottom button is highlighted only when winFocus_[2] is 1.
                    DrawWindowBottom(g, windowWidth, windowHeight - 14, /*LT*/KairoText.LT("決定"), this.winFocus_[2] == 1, -1, -1, -1);
                }
            }
        }

        /// <summary>
        /// Builds the normal go-out window with after and 2 passed to the constructor. It stops
        /// clock advancing, sets up a three-step animation counter, and lists only the destinations
        /// the player has open.
        /// </summary>
        public static EventWindow CreateGoOutHome(int after) {
            EventWindow window = new EventWindow(TYPE_GO_OUT_HOME, after, 2);
            // forwardClockFlag is cleared here, when the window is created, not when it is first
            // drawn.
            window.ap_.player.forwardClockFlag = false;
            window.goOutAnimPos_ = new int[3];
            window.goOutAnimCount_ = new Counter(3);
            window.goOutList_ = new Vector();
            // As with openPlan_, a flag of 0 in openGoOut_ means the destination is included. The
            // loop is bounded by openGoOut_.Length but reads goOutData_ at the same index, so
            // goOutData_ needs at least that many entries.
            int index = 0;
            while (index < window.ap_.player.openGoOut_.Length) {
                if (window.ap_.player.openGoOut_[index] == 0) {
                    window.goOutList_.AddElement(window.ap_.goOutData_[index]);
                }
                index++;
            }
            window.goOutExeFlag_ = false;
            // goOutNewWait_ gets one counter per goOutFirstFlag_ entry, all starting at 0.
            window.goOutNewWait_ = new int[window.ap_.goOutFirstFlag_.Length];
            return window;
        }

        /// <summary>
        /// Debug version of CreateGoOutHome: it lists every destination regardless of open flags
        /// and starts focus on the given index. Outside debug builds it returns the normal window,
        /// and index is ignored.
        /// </summary>
        public static EventWindow CreateDebugGoOutHome(int after, int index) {
            // When Config.DEBUG is off, the debug window type is never created; callers get the
            // ordinary window.
            if (!Config.DEBUG) {
                return CreateGoOutHome(after);
            }
            EventWindow window = new EventWindow(TYPE_GO_OUT_HOME_DEBUG, after, 2);
            window.ap_.player.forwardClockFlag = false;
            window.goOutAnimPos_ = new int[3];
            window.goOutAnimCount_ = new Counter(3);
            window.goOutList_ = new Vector();
            // Every goOutData_ entry is added here, so the list length equals goOutData_.Length.
            int dataIndex = 0;
            while (dataIndex < window.ap_.goOutData_.Length) {
                window.goOutList_.AddElement(window.ap_.goOutData_[dataIndex]);
                dataIndex++;
            }
            window.goOutExeFlag_ = false;
            // index is stored as the starting focus without a range check against goOutList_.
            window.winFocus_[0] = index;
            window.goOutNewWait_ = new int[window.ap_.goOutFirstFlag_.Length];
            return window;
        }
    }
}
