/*
 * Implements three screens of the partial EventWindow class: a player profile paged together with
 * a plan list, a comic details browser, and the equipment replacement screen. Each static Create
 * method builds a window and fills its list fields, which the matching Pro method (input, with a
 * true result handed back to its caller) and Draw method then read each frame. Paging and cursor
 * state live in winFocus_, detailsFocus_ and selectObjWorkFocus_, and are shared between a
 * screen's input and drawing code. Child windows are added through ap_.subEvent, in front when
 * inserted at index 0 or at the end when appended.
 */
using bririlin.unity.ui;
using bririlin.unity.surface;
using java.lang;
using java.util;
using System;
using KairoText=system.KairoText;
using CanvasEx=mySystem.ui.CanvasEx;
using GraphicsEx=mySystem.ui.GraphicsEx;
using MySprite=mySystem.lib.graphics.MySprite;
using Vector2D=mySystem.lib.geom.Vector2D;
using AppData=main.AppData;
namespace resource {
  public partial class EventWindow {
    /// <summary>
    /// Builds a profile window whose plan list holds every ap_.planData_ entry whose openPlan_ flag
    /// is 0, scanning from index 1 so slot 0 is never listed.
    /// </summary>
    public static EventWindow CreateProfileWindow(int after) {
      EventWindow ew = new EventWindow(7, after, 1);
      ew.profilePlanList_ = new Vector();
      for (int i = 1; i < ew.ap_.player.openPlan_.Length; i++) {
        if (ew.ap_.player.openPlan_[i] == 0) {
          ew.profilePlanList_.AddElement(ew.ap_.planData_[i]);
        }
      }
      return ew;
    }
    /// <summary>
    /// Returns true as soon as KEY_SOFT2 is pressed; otherwise it moves winFocus_[0] across one
    /// profile page plus the plan pages and returns false.
    /// </summary>
    private bool ProProfile() {
      gc_.SetSoftLabel("", KairoText.LT("戻る"), null, null);
      if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) return true;
      // Number of plan pages, rounding up at 14 plans per page: 30 plans give 30/14 = 2, remainder
      // 2 lifts it to 3, so focus ranges over 0..3 (page 0 is the profile itself).
      int x = (profilePlanList_.Size() / 14);
      if (profilePlanList_.Size() % 14 != 0) {
        x++;
      }
      winFocus_[0] = FocusPro(winFocus_[0], x + 1, 0);
      return false;
    }
    /// <summary>
    /// Draws page 0 (profile) when winFocus_[0] is 0, and the plan grid for any other page; the
    /// page count is recomputed the same way ProProfile does it.
    /// </summary>
    private void DrawProfile(Graphics g) {
      int wx = DISP_WINDOW_WITDH;
      int wy = 218;
      AppData.DrawWindow(g, -1, KairoText.LT("プロフィール"), wx, wy, 1, null, true, false);
      AppData.DrawBox(g, 8, 43, 218, 160);
      int x = (profilePlanList_.Size() / 14);
      if (profilePlanList_.Size() % 14 != 0) {
        x++;
      }
      AddTouchListEx(12, 224, 51, 3, 154, 262144, TouchOption.Create(2, 1, 196608));
      if (winFocus_[0] == 0) {
        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(127), 8, 43);
        g.SetColor(Graphics.GetColorOfRGB(255, 128, 128, 128));
        GraphicsEx.SetClipEx(g, 16, 24, 88, 16);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        // English builds use a name shortened with an argument of 8 in place of the full name; the
        // clip set just before bounds where it is drawn.
        System.String tmp = ap_.player.GetFullName();
        if (bririlin.unity.util.Language.English()) {
          tmp = ap_.player.GetFullNameShortening(8);
        }
        GraphicsEx.DrawStringEx(g, tmp, 16, 38, 1);
        GraphicsEx.ClearClipEx(g);
        GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>歳", ap_.player.stateList[Player.STATE_AGE]), 135, 38, 4);
        GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>月生まれ", ap_.player.stateList[Player.STATE_BIRTH_MONTH]), 207, 38, 4);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawStringEx(g, KairoText.LT("最高売上"), 79, 63, 1);
        GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>冊", ap_.player.netRank_.maxSaleNum_), 214, 63, 4);
        GraphicsEx.DrawStringEx(g, KairoText.LT("固有ﾌｧﾝ層"), 79, 81, 1);
        // Scales the fan count to a bar width in pixels, then stretches it by 101/100 with integer
        // division: 5000 fans give 500000/9999 = 50, then 5050/100 = 50; 9999 fans give 100, then
        // 101.
        int up = ((ap_.player.playerFan_ * 100) / 0x270F);
        up = 101 * up / 100;
        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 136, 72, 91, 39, up, 10);
        g.SetColor(Graphics.GetColorOfRGB(27, 99, 0));
        // A dark line drawn at the right end of the filled bar marks its edge.
        GraphicsEx.DrawLineEx(g, 136 + up - 1, 72, 136 + up - 1, 81);
        AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + ap_.player.playerFan_, 214, 72, 1, 137, 7, 9, 0, 4);
        ap_.Draw_MenuList1_20_KNOW(g, 85, 97);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawStringEx(g, KairoText.LT("最大所持"), 130, 99, 1);
        GraphicsEx.DrawAnchorString(g, "" + ap_.player.stateList[Player.STATE_KNOW_MAX], 214, 99, 4);
        GraphicsEx.DrawStringEx(g, KairoText.LT("最大投入"), 130, 115, 1);
        GraphicsEx.DrawAnchorString(g, "" + ap_.player.stateList[Player.STATE_USE_KNOW_MAX], 214, 115, 4);
        objects.Human hu = ap_.GetPlayerHuman();
        objects.Human.DrawHuman(g, 0, hu.headID_, hu.bodyID_, 31, 89);
        g.SetColor(Graphics.GetColorOfRGB(59, 112, 112));
        GraphicsEx.DrawStringEx(g, KairoText.LT("ﾗﾝｸ"), 49, 139, 1);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        // Picks the rank entry matching both the player's road and comic rank; the last match
        // wins, and if nothing matches h stays 0 and entry 0 is shown.
        int h = 0;
        for (int i = 0; i < ap_.rankData_.Length; i++) {
          script.RankData r = ap_.rankData_[i];
          if (r.mode_ != ap_.player.myRoad_ || r.rank_ != ap_.player.comicRank_) continue;
          h = i;
        }
        GraphicsEx.DrawStringEx(g, ap_.rankData_[h].name_, 116, 139, 1);
        AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + ap_.rankData_[h].rank_, 92, 128, 1, 80, 8, 12, 0, 2);
        // The offset is shifted up by 18 so the parameter box below is drawn 18 pixels higher than
        // its listed coordinates.
        System.Int32[] offset = GraphicsEx.GetOffSetPos();
        GraphicsEx.AddOffSet(0, -18);
        g.SetColor(Graphics.GetColorOfRGB(101, 188, 255));
        GraphicsEx.DrawRectEx(g, 16, 164, 189, 52);
        g.SetColor(Graphics.GetColorOfRGB(249, 249, 249));
        GraphicsEx.FillRectEx(g, 17, 165, 187, 50);
        int[] totalParam = ap_.player.GetTotalParam();
        // English text gets a font one size smaller and numbers pushed 4 pixels right; the size is
        // restored after the parameter block.
        if (bririlin.unity.util.Language.English()) {
          GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
        }
        int io = 0;
        if (bririlin.unity.util.Language.English()) {
          io = 4;
        }
        g.SetColor(Graphics.GetColorOfRGB(59, 112, 112));
        // The top row shows parameters 1 and 0 side by side; the 2×2 loop below fills the rest.
        GraphicsEx.DrawStringEx(g, Player.skillStrList[1], 38, 179, 1);
        AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + totalParam[1], 104 + io, 168, 1, 80, 8, 12, 0, 4);
        GraphicsEx.DrawStringEx(g, Player.skillStrList[0], 116, 179, 1);
        AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + totalParam[0], 182 + io, 168, 1, 80, 8, 12, 0, 4);
        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 2; j++) {
            // c runs 1..4, so the labels and values shown are indices 2..5: column i is 78 pixels
            // apart and row j 16 apart, e.g. i=1, j=0 gives c=3 and parameter 4 at x=182.
            int c = (i * 2 + j + 1);
            GraphicsEx.DrawStringEx(g, Player.skillStrList[c + 1], 38 + i * 78, 195 + j * 16, 1);
            AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + totalParam[c + 1], 104 + i * 78 + io, 186 + j * 16, 1, 80, 8, 12, 0, 4);
          }
        }
        if (bririlin.unity.util.Language.English()) {
          GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
        }
      }
      // Plan pages: 2 columns of 9 cells, each colored by the plan's attribute_ (1 and 2 get their
      // own colors, others black).
      if (winFocus_[0] != 0) {
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawAnchorString(g, KairoText.LT("所持プラン"), 0, 38, wx, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 9; j++) {
            g.SetColor(Graphics.GetColorOfRGB(195, 218, 235));
            GraphicsEx.DrawRectEx(g, 13 + 106 * i, 51 + j * 16, 98, 16);
            // Cell index for page winFocus_[0]: i*9+j plus 14 per page before it, e.g. page 2,
            // column 1, row 3 gives 9+3+14 = 26; indices past the list end are drawn as filled
            // empty cells.
            int p = i * 9 + j + (winFocus_[0] - 1) * 14;
            if (p < profilePlanList_.Size()) {
              script.PlanData pd = (script.PlanData)profilePlanList_.ElementAt(p);
              int c = GraphicsEx.DEFAULT_COLOR_BLACK;
              if (pd.attribute_ == 1) {
                c = Graphics.GetColorOfRGB(34, 108, 215);
              }
              if (pd.attribute_ == 2) {
                c = Graphics.GetColorOfRGB(0, 128, 64);
              }
              g.SetColor(c);
              GraphicsEx.DrawStringEx(g, pd.name, 18 + 106 * i, 65 + j * 16, 1);
            }
            else {
              g.SetColor(Graphics.GetColorOfRGB(155, 178, 195));
              GraphicsEx.FillRectEx(g, 13 + 106 * i + 1, 51 + j * 16 + 1, 97, 15);
            }
          }
        }
      }
    }
    /// <summary>
    /// Collects every comic whose comicState_ is not 1 and sets winExeNum_ to 1 if any exist; with
    /// none it stays 0 and a dialog is inserted in front of subEvent, so ProDetiles returns true on
    /// its first call.
    /// </summary>
    public static EventWindow CreateDetails(int after, Comic com) {
      EventWindow ew = new EventWindow(TYPE_DETAILS, after, 0);
      ew.winExeNum_ = 0;
      ew.detailsComicList_ = new Vector();
      for (int i = 0; i < ew.ap_.comicList_.Size(); i++) {
        Comic c = (Comic)ew.ap_.comicList_.ElementAt(i);
        if (c.comicState_ == 1) {
          continue;
        }
        ew.detailsComicList_.AddElement(c);
      }
      if (0 < ew.detailsComicList_.Size()) {
        ew.winExeNum_ = 1;
      }
      else {
        ew.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, KairoText.LT("作品がありません"), 0), 0);
      }
      // The cursor starts on the last listed comic (-1 when the list is empty) and is then moved
      // to the last comic whose state is 12, if there is one.
      ew.detailsFocus_ = new Vector2D(ew.detailsComicList_.Size() - 1, 0);
      for (int i = 0; i < ew.detailsComicList_.Size(); i++) {
        Comic c = (Comic)ew.detailsComicList_.ElementAt(i);
        if (c.comicState_ == 12) {
          ew.detailsFocus_.x = i;
        }
      }
      // When com is non-null, ProDetiles shows that comic and the list cursor is not moved.
      ew.winCom_ = com;
      return ew;
    }
    /// <summary>
    /// Handles the details screen: KEY_SOFT2 returns true after flagging backgrounds for redraw,
    /// KEY_SOFT1 opens the parameter info window in front, and otherwise the comic cursor and row
    /// cursor are moved.
    /// </summary>
    private bool ProDetiles() {
      if (winExeNum_ == 0) {
        return true;
      }
      if (winExeNum_ == 1) {
        gc_.SetSoftLabel(KairoText.LT("詳細"), KairoText.LT("戻る"), null, null);
        if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_SOFT2)) {
          refreshBackImgFlag_ = true;
          // The window at subEvent index 1 is also flagged, so it redraws its background as well
          // when this one returns.
          if (1 < ap_.subEvent.Size()) {
            EventWindow ew = (EventWindow)ap_.subEvent.ElementAt(1);
            ew.refreshBackImgFlag_ = true;
          }
          return true;
        }
        if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT1)) {
          refreshBackImgFlag_ = true;
          ap_.subEvent.InsertElementAt(CreateComicParamInfo(-1), 0);
          return false;
        }
        Comic c = null;
        if (winCom_ != null) {
          c = winCom_;
        }
        else {
          // Moving to another comic resets the row cursor to 0, since comics can have different
          // row counts.
          int xold = detailsFocus_.x;
          detailsFocus_.x = FocusPro(detailsFocus_.x, detailsComicList_.Size(), 1);
          if (xold != detailsFocus_.x) {
            detailsFocus_.y = 0;
          }
          c = (Comic)detailsComicList_.ElementAt(detailsFocus_.x);
        }
        // Row count per comic state: states 12 and 13 have 4 rows, state 4 has 1, every other
        // state has 2.
        int yMax = 2;
        if (c.comicState_ == 12 || c.comicState_ == 13) yMax = 4;
        if (c.comicState_ == 4) yMax = 1;
        if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_UP)) {
          detailsFocus_.y--;
          if (detailsFocus_.y < 0) detailsFocus_.y = 0;
        }
        if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_DOWN)) {
          detailsFocus_.y++;
          if (yMax - 1 < detailsFocus_.y) detailsFocus_.y = yMax - 1;
        }
        // Clamps again even with no key pressed, because a fixed winCom_ or a changed comic can
        // leave y beyond the new row count.
        if (yMax - 1 < detailsFocus_.y) detailsFocus_.y = yMax - 1;
        // Enter on row 0 of a state-4 comic appends the writing-complete window at the end of
        // subEvent and returns true.
        if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) && detailsFocus_.y == 0 && c.comicState_ == 4) {
          refreshBackImgFlag_ = true;
          ap_.subEvent.AddElement(CreateWritingCompleteWindow(-1, c));
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Draws the equipment replacement flow: phase 0 is the selection list with before/after
    /// previews and parameter differences, phases 1 and 2 are the result dialog.
    /// </summary>
    private void DrawObjSelect(Graphics g) {
      if (winExeNum_ == 0) {
        int wx = DISP_WINDOW_WITDH;
        int wy = 218;
        AppData.DrawWindow(g, 5, KairoText.LT("機材の置き換え"), wx, wy, 0, null, true, false);
        g.SetColor(Graphics.GetColorOfRGB(154, 201, 192));
        GraphicsEx.DrawRectEx(g, 15, 39, 49, 49);
        System.String small = KairoText.LT("変更前");
        int x11 = 15;
        int y11 = 65;
        // Object type 4 draws its sprite 20 pixels up and left inside the 48×48 preview clip; the
        // same shift is applied to the second preview.
        if (selectObjDefType_ == 4) {
          x11 -= 20;
          y11 -= 20;
        }
        GraphicsEx.SetClipEx(g, 16, 40, 48, 48);
        MySprite drawInfo = null;
        mySystem.resource.ImageManager im = null;
        // Type 2 objects come from objImg through the itemDrawInfo entry for their imgID_; other
        // types index roomDrawInfo directly with the object id. im chosen here is reused for the
        // second preview.
        if (selectObjDefType_ != 2) {
          im = ap_.roomImg;
          drawInfo = objects.RoomObject.roomDrawInfo[winFocus_[0]];
        }
        else {
          im = ap_.objImg;
          int id = ap_.objData_[2][winFocus_[0]].imgID_;
          drawInfo = objects.RoomObject.itemDrawInfo[id][1];
        }
        GraphicsEx.DrawImageEx(g, im.GetImg(drawInfo.imageID), drawInfo, x11, y11);
        GraphicsEx.ClearClipEx(g);
        g.SetColor(Graphics.GetColorOfRGB(215, 243, 228));
        GraphicsEx.FillRectEx(g, 22, 31, g.GetFont(null).StringWidth(small) + 2, 15);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawStringEx(g, small, 23, 44, 1);
        g.SetColor(Graphics.GetColorOfRGB(154, 201, 192));
        GraphicsEx.DrawRectEx(g, 15, 100, 49, 49);
        x11 = 15;
        y11 = 126;
        if (selectObjDefType_ == 4) {
          x11 -= 20;
          y11 -= 20;
        }
        GraphicsEx.SetClipEx(g, 16, 101, 48, 48);
        if (selectObjDefType_ != 2) {
          drawInfo = objects.RoomObject.roomDrawInfo[selectObjList_[winFocus_[1]]];
        }
        else {
          int id = ap_.objData_[2][selectObjList_[winFocus_[1]]].imgID_;
          drawInfo = objects.RoomObject.itemDrawInfo[id][1];
        }
        GraphicsEx.DrawImageEx(g, im.GetImg(drawInfo.imageID), drawInfo, x11, y11);
        GraphicsEx.ClearClipEx(g);
        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 33, 88, 170, 109, 14, 12);
        // Counts valid list entries, skipping int.MinValue slots; with 4 or fewer the scroll bar
        // is given count 0 and step 1.
        int zs = 0;
        for (int i = 0; i < selectObjList_.Length; i++) {
          if (selectObjList_[i] != int.MinValue) {
            zs++;
          }
        }
        int scroll = selectObjWorkFocus_;
        int count = zs;
        if (scroll < 0) scroll = 0;
        int count2 = 5;
        if (count - 4 <= 0) {
          scroll = 0;
          count = 0;
          count2 = 1;
        }
        AddTouchListEx(12, DISP_SCROLL_BAR_X, 26, 3, 178, 1769472, TouchOption.Create(count, count2, 1048576));
        // b becomes the cursor's row within the 5 visible rows starting at selectObjWorkFocus_; if
        // the cursor is outside that range b keeps winFocus_[1].
        int b = winFocus_[1];
        for (int i = 0; i < 5; i++) {
          if (selectObjWorkFocus_ + i == winFocus_[1]) {
            b = i;
          }
        }
        g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
        GraphicsEx.FillRectEx(g, 74, 36 + b * 16 + 2, 137, 15);
        int o = 0;
        // Draws up to 5 entries from the scroll position, skipping int.MinValue slots; o counts
        // rows actually drawn and sets their y spacing of 24.
        for (int i = selectObjWorkFocus_; i < selectObjWorkFocus_ + 5; i++) {
          if (i < selectObjList_.Length && selectObjList_[i] != int.MinValue) {
            int[] n = ap_.player.itemList[selectObjDefType_][selectObjList_[i]];
            // Entries with a nonzero first itemList value, or entry 0, are black; others are gray.
            if (n[0] != 0 || selectObjList_[i] == 0) {
              g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            }
            else {
              g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
            }
            script.ObjectData od = ap_.objData_[selectObjDefType_][selectObjList_[i]];
            System.String str = System.String.Empty;
            // Entry 0 gets a full-width space prefix; non-type-2 names get one more appended
            // below, so every name in those lists is indented.
            if (selectObjList_[i] == 0) {
              str = "\u3000";
            }
            int focus = 0;
            if (b == o) focus = 1;
            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(134), 72, 45 + o * 24 - 14, 0, 24 * focus, 150, 24);
            if (selectObjDefType_ == 2) {
              GraphicsEx.DrawStringEx(g, str + od.name, 80, 46 + o * 24 + 2, 1);
              if (selectObjList_[i] != 0) {
                // Type 2 entries show the next level while LvUpScr_ is longer than Lv, otherwise
                // LvMax.
                if (od.LvUpScr_.Length > od.Lv) {
                  GraphicsEx.DrawStringEx(g, "Lv" + (od.Lv + 1), 164, 46 + o * 24 + 2, 1);
                }
                else {
                  GraphicsEx.DrawStringEx(g, "LvMax", 164, 46 + o * 24 + 2, 1);
                }
              }
            }
            else {
              str += "\u3000";
              GraphicsEx.DrawStringEx(g, str + od.name, 80, 46 + o * 24 + 2, 1);
            }
            if (selectObjList_[i] != 0) {
              GraphicsEx.DrawAnchorString(g, "" + n[0], 205, 46 + o * 24 + 2, 4);
            }
            // The touch id ORs the list index into bit 20 (1048576), so indices below 2^20 stay
            // distinct from the flag.
            AddTouchListEx(11, 72, 45 + o * 24 - 14, 150, 24, 1048576 | i, TouchOption.Create(16).Margin(0, 0, 0, 0));
            o++;
          }
        }
        System.String[] ad1 = Player.skillStrList;
        g.SetColor(Graphics.GetColorOfRGB(154, 201, 192));
        int y22 = 160;
        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(138), 9, y22);
        for (int i = 0; i < 3; i++) {
          for (int j = 0; j < 2; j++) {
            int c = (i * 2) + j;
            g.SetColor(Graphics.GetColorOfRGB(59, 112, 112));
            if (bririlin.unity.util.Language.English()) {
              GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
            }
            GraphicsEx.DrawStringEx(g, Player.skillStrList[c], 16 + i * 71, y22 + j * 19 + 15, 1);
            if (bririlin.unity.util.Language.English()) {
              GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
            }
          }
        }
        for (int i = 0; i < 3; i++) {
          for (int j = 0; j < 2; j++) {
            int stat = (i * 2) + j;
            // Difference of each of six parameters between the selected object and the current
            // room object: 5 vs 3 draws ":2" from source x 80, equal draws "0", 2 vs 5 draws ":3"
            // from source x 67.
            int dif = (ap_.objData_[selectObjDefType_][selectObjList_[winFocus_[1]]].GetParam(stat) - ap_.objData_[roomObj_.defType][roomObj_.objType_].GetParam(stat));
            if (dif >= 0) {
              AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), (dif > 0 ? ":" : System.String.Empty) + dif, 78 + i * 71, y22 + j * 19 + 4, 1, 80, 8, 12, 0, 4);
            }
            else {
              AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), ":" + JMath.Abs(dif), 78 + i * 71, y22 + j * 19 + 4, 1, 67, 8, 12, 0, 4);
            }
          }
        }
      }
      // Phases 1 and 2 share this dialog: the room object's image and name on the left, and six
      // parameters in two columns of three (c = i*3 + j).
      if (winExeNum_ == 1 || winExeNum_ == 2) {
        int wx = DISP_DIALOG_WITDH;
        int wy = DISP_DIALOG_HEIGHT;
        System.String str = KairoText.LT("機材の置き換え");
        AppData.DrawWindow(g, 0, str, wx, wy, 0, null, true, true);
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        MySprite drawInfo = null;
        mySystem.resource.ImageManager im = null;
        if (roomObj_ != null) {
          g.SetColor(Graphics.GetColorOfRGB(172, 218, 255));
          GraphicsEx.FillRectEx(g, 12, 23, 60, 70);
          GraphicsEx.SetClipEx(g, 13, 26, 59, 52);
          if (roomObj_.defType != 2) {
            im = ap_.roomImg;
            drawInfo = objects.RoomObject.roomDrawInfo[roomObj_.objType_];
            GraphicsEx.DrawImageEx(g, im.GetImg(drawInfo.imageID), drawInfo, 0, 25);
          }
          else {
            im = ap_.objImg;
            int id = ap_.objData_[2][roomObj_.objType_].imgID_;
            drawInfo = objects.RoomObject.itemDrawInfo[id][1];
            GraphicsEx.DrawImageEx(g, im.GetImg(drawInfo.imageID), drawInfo, 15, 60);
          }
          GraphicsEx.ClearClipEx(g);
          g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
          // The name is drawn with a font 3 sizes smaller in English and 2 smaller otherwise, then
          // restored to the default.
          if (bririlin.unity.util.Language.English()) {
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 3);
          }
          else {
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 2);
          }
          GraphicsEx.DrawAnchorString(g, ap_.objData_[roomObj_.defType][roomObj_.objType_].name, 42, wy - 42, 2);
          GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
        }
        g.SetColor(Graphics.GetColorOfRGB(59, 112, 112));
        int[] totalParam = ap_.player.GetTotalParam();
        int[] h = new int[]{
            150, 212
          };
        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 3; j++) {
            int c = (i * 3 + j);
            int add = 0;
            if (i != 0) {
              add += 15;
            }
            if (bririlin.unity.util.Language.English()) {
              GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
            }
            GraphicsEx.DrawStringEx(g, Player.skillStrList[c], h[i] - 74 + add, 46 + j * 17, 1);
            if (bririlin.unity.util.Language.English()) {
              GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
            }
            // Each value is clipped to its own cell, so numbers moved by the offsets below are cut
            // at the cell edge.
            GraphicsEx.SetClipEx(g, h[i] - 74 + add, 46 + j * 17 - 14, 92, 15);
            int v2 = bririlin.unity.util.Language.English() ? 1 : -2;
            if (winExeNum_ == 1) {
              // In phase 1 a nonzero change blinks with winBlinkCount_; the marker image sits left
              // of the number, using the width DrawNumImage returns (ds or min) plus 11 pixels.
              if (winBlinkCount_.GetFlag() && selectObjTmpPoint_[c] != 0) {
                if (selectObjTmpPoint_[c] < 0) {
                  int ds = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + -selectObjTmpPoint_[c], h[i] + v2, 35 + j * 17, 1, 67, 8, 12, 0, 4);
                  GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), h[i] - ds - 8 - 3, 39 + j * 17, 81, 71, 8, 4);
                }
                else {
                  int min = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + selectObjTmpPoint_[c], h[i] + v2, 35 + j * 17, 1, 80, 8, 12, 0, 4);
                  GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), h[i] - min - 8 - 3, 37 + j * 17, 82, 82, 8, 8);
                }
              }
            }
            if (winExeNum_ == 2) {
              // In phase 2 the total is pushed down by selectObjPointPos_ in units of 4096 per
              // pixel: 8192 draws it 2 pixels lower.
              AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + totalParam[c], h[i] + v2, 35 + j * 17 + selectObjPointPos_[c] / 4096, 1, 80, 8, 12, 0, 4);
            }
            GraphicsEx.ClearClipEx(g);
          }
        }
        // The closing message appears only once every selectObjPointPos_ entry is zero, with one
        // text for entry 0 and another for any other object.
        bool pointZero = true;
        for (int i = 0; i < selectObjPointPos_.Length; i++) {
          if (selectObjPointPos_[i] != 0) {
            pointZero = false;
          }
        }
        if (pointZero) {
          if (selectObjList_[winFocus_[1]] == 0) {
            DrawWindowBottom(g, wx, wy - 14, KairoText.LT("撤去した"), true, -1, -1, -1);
          }
          else {
            DrawWindowBottom(g, wx, wy - 14, KairoText.LT("設置した"), true, -1, -1, -1);
          }
        }
      }
    }
  }
}
