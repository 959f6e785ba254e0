/*
 * A friend-feature screen whose behaviour is picked by the integer type_ set at construction,
 * together with static drawing helpers used by friend UI code. Init reads the per-type soft-key
 * pair from softLabels_ and loads the shared friend resource once into resFriend_. For the friend
 * list it also starts a background JThread that saves, re-registers the play minutes when they
 * changed, and refreshes the list. While that thread is alive (th_ not null), Init and Update
 * blank both soft keys, and once it clears th_ the per-type pair returns. MakeErrorDialog splits
 * message text on "&" into either a plain SubForm dialog or an error-message FriendForm, and
 * DrawRandomFriend draws a card for a random friend and returns its bounds.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.io;
using bririlin.unity.util;
using bririlin.unity.surface;
using bririlin.unity.form;
using bririlin.unity.system;
using bririlin.common.cfg;
using java.lang;

using global::form;
using system.friend;
using system.friend.ui;

namespace system.form
{
public class FriendForm : MyFormBase
{

    // プロパティ
    public const int FORMID_FRIEND = 901;

    /// <summary>
    /// Form type ids. Each value is also the row index into softLabels_, so the numbering must stay
    /// contiguous from 0 and follow that table's order.
    /// </summary>
    public const int TYPE_INPUT_NAME = 0;
    public const int TYPE_RENAME = 1;
    public const int TYPE_FRIEND_LIST = 2;
    public const int TYPE_SEARCH = 3;
    public const int TYPE_APPLY = 4;
    public const int TYPE_APPLY_CONFIRM = 5;
    public const int TYPE_APPROVE = 6;
    public const int TYPE_APPROVE2 = 7;
    public const int TYPE_REFUSE = 8;
    public const int TYPE_REFUSE2 = 9;
    public const int TYPE_ERROR_MSG = 10;
    public const int TYPE_ABOUT_FRIEND = 11;
    public const int TYPE_PLAY_BONUS1 = 12;
    public const int TYPE_PLAY_BONUS2 = 13;
    public const int TYPE_NEW_FRIEND_BONUS1 = 14;
    public const int TYPE_NEW_FRIEND_BONUS2 = 15;
    private const int PLAY_BONUS_END_FRAME = 24;
    private const int PLAY_BONUS2_END_FRAME = 50;
    /// <summary>
    /// Number of list rows addressed by select_; SetTouchValue folds any larger index into
    /// select2_.
    /// </summary>
    private const int FRIEND_LIST_MAX = 5;
    /// <summary>
    /// Set by the constructor or by MakeErrorMsgForm; must be 0..15 because Init and Update index
    /// softLabels_ with it.
    /// </summary>
    public int type_;
    private int frame_;
    private int select_;
    private int select2_;
    private int page_;
    private int value1_;
    /// <summary>
    /// Passed through to AppData.DrawCommand by the DrawCommand overloads.
    /// </summary>
    private int loopCounter_;
    private FriendForm next_;
    /// <summary>
    /// Holds the editable text for the input and search types (empty at start), the stored name for
    /// rename, or the sub-message of an error form.
    /// </summary>
    private string text_;
    private string text2_;
    /// <summary>
    /// Pre-laid-out body text, built in MakeErrorMsgForm (140x44) or in Init for TYPE_ABOUT_FRIEND
    /// (204x128); other types leave it null.
    /// </summary>
    private TextLayout textLay_;
    
    /// <summary>
    /// Set in Init from FriendData.GetInstance(). MakeErrorDialog reads FRIEND_MAX from it, so that
    /// method needs Init to have run first.
    /// </summary>
    private FriendData friendData_;
    
    public Friend friend_;

    /// <summary>
    /// Shared by all instances and the static helpers. It stays null until LoadResource succeeds
    /// and is reset to null when loading fails, which DrawRandomFriend checks before drawing.
    /// </summary>
    public static ResourceManager resFriend_;

    /// <summary>
    /// Background friend-list refresh thread. The lambda clears it in its finally block, and a
    /// non-null value is what makes Init and Update blank both soft keys.
    /// </summary>
    private JThread th_;

    /// <summary>
    /// Per-type soft-key ids as (left, right), indexed by type_; each id is in turn an index into
    /// main.AppData.softLabels_.
    /// </summary>
    static readonly int[][] softLabels_ = {
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 0: TYPE_INPUT_NAME
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 1: TYPE_RENAME
        new int[] { main.AppData.SOFT_RENAME, main.AppData.SOFT_MODORU },  // 2: TYPE_FRIEND_LIST
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 3: TYPE_SEARCH
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 4: TYPE_APPLY
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 5: TYPE_APPLY_CONFIRM
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 6: TYPE_APPROVE
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_NONE },  // 7: TYPE_APPROVE2
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 8: TYPE_REFUSE
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 9: TYPE_REFUSE2
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 10: TYPE_ERROR_MSG
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },  // 11: TYPE_ABOUT_FRIEND
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_NONE },  // 12: TYPE_PLAY_BONUS1
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_NONE },  // 13: TYPE_PLAY_BONUS2
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_NONE },  // 14: TYPE_NEW_FRIEND_BONUS1
        new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_NONE }  // 15: TYPE_NEW_FRIEND_BONUS2
    };

    /// <summary>
    /// Packed colour values computed once at class load by Graphics.GetColorOfRGB and used as the
    /// color arguments of the drawing helpers.
    /// </summary>
    public static int COLOR_WHITE = Graphics.GetColorOfRGB(255, 255, 255);
    public static int COLOR_BLACK = Graphics.GetColorOfRGB(0, 0, 0);
    public static int COLOR_RED = Graphics.GetColorOfRGB(255, 0, 0);
    public static int COLOR_GREEN = Graphics.GetColorOfRGB(0, 255, 0);
    public static int COLOR_BLUE = Graphics.GetColorOfRGB(0, 0, 255);
    public static int COLOR_AQUA = Graphics.GetColorOfRGB(0, 128, 255);

    /// <summary>
    /// Sprite-bank indices into resFriend_.seb. DrawRandomFriend uses STUDENT and TRIAL, and
    /// DrawNumImage takes one as its seb argument.
    /// </summary>
    public const int RESFRIEND_SEB_TRIAL = 0;
    public const int RESFRIEND_SEB_STUDENT = 1;
    public const int RESFRIEND_SEB_OBJ01 = 2;
    public const int RESFRIEND_SEB_EXCLAMATION_MARK00 = 3;
    public const int RESFRIEND_SEB_EFFECT00 = 4;
    public const int RESFRIEND_SEB_FOUNDATION = 5;
    public const int RESFRIEND_SEB_JUMP_ASSIST00 = 6;
    public const int RESFRIEND_SEB_JUMP_ASSIST01 = 7;
    public const int RESFRIEND_SEB_TALK_ASSIST00D = 8;
    public const int RESFRIEND_SEB_TALK_ASSIST00R = 9;
    public const int RESFRIEND_SEB_TALK_ASSIST01D = 10;
    public const int RESFRIEND_SEB_TALK_ASSIST01R = 11;
    public const int RESFRIEND_SEB_CLAP_ASSIST00D = 12;
    public const int RESFRIEND_SEB_CLAP_ASSIST00R = 13;
    public const int RESFRIEND_SEB_CLAP_ASSIST01D = 14;
    public const int RESFRIEND_SEB_CLAP_ASSIST01R = 15;
    public const int RESFRIEND_SEB_TICKET = 16;
    public const int RESFRIEND_SEB_NUM_TICKET = 17;
    public const int RESFRIEND_SEB_GET = 18;

    // コンストラクタ
    public FriendForm()
        : base(901)
    {
    }

    /// <summary>
    /// Only records the type; friend data, resources and labels are resolved later in Init.
    /// </summary>
    public FriendForm(int type)
        : base(901)
    {
        this.type_ = type;
        this.select_ = 0;
    }

    public override string ToString()
    {
        return "FriendForm:" + type_;
    }

    /// <summary>
    /// Builds a TYPE_ERROR_MSG form with the parameterless constructor, so type_ is assigned here.
    /// msg is laid out as a 140x44 black text block, while msg_sub is kept as a raw string in
    /// text_. MakeErrorDialog calls this for messages that contain "&amp;".
    /// </summary>
    public static FriendForm MakeErrorMsgForm(string msg, string msg_sub)
    {
        FriendForm f = new FriendForm();
        f.type_ = TYPE_ERROR_MSG;
        f.textLay_ = new TextLayout();
        f.textLay_.SetSize(140, 44);
        f.textLay_.SetColor(COLOR_BLACK);
        f.textLay_.SetAnchor(34);
        f.textLay_.SetLineSpace(4);
        f.textLay_.SetText(msg);
        f.textLay_.Flush();
        f.text_ = msg_sub;
        return f;
    }

    
    /// <summary>
    /// Loads friend.dat into resFriend_ at most once. An existing instance returns early, and any
    /// exception resets the field to null, so the next call tries again.
    /// </summary>
    internal static void LoadResource() {
        if (resFriend_ != null) {
            return;
        }
        try {
            resFriend_ = new ResourceManager(null, null, null, null, null, null, null)
                .SetRecordNameBits(0);
            resFriend_.Load(Storage.Read(3, false, "friend.dat"), 3);
        } catch (Exception) {
            resFriend_ = null;
        }
    }

    
    /// <summary>
    /// Order matters here: base.Init runs first, friendData_ is fetched before any branch uses it,
    /// and both soft keys stay blank until the type-specific setup has finished.
    /// </summary>
    public override bool Init()
    {
        base.Init();
        friendData_ = FriendData.GetInstance();
        SetSoftLabel(main.AppData.softLabels_[main.AppData.SOFT_NONE], main.AppData.softLabels_[
            main.AppData.SOFT_NONE]);
			LoadResource();
		
			// An out-of-range type_ throws IndexOutOfRangeException here, before any type-specific
			// work.
			int left = softLabels_[type_][0];
			int right = softLabels_[type_][1];
        
			if (type_ == TYPE_INPUT_NAME) {
            text_ = string.Empty;
			} else if (type_ == TYPE_RENAME) {
            // Rename starts from the first string slot of the MyFriend instance's save data.
            text_ = SecureString.ToString(MyFriend.GetInstance().friSave_.strs[0]);
			} else if (type_ == TYPE_FRIEND_LIST) {
						// The friend-list network work runs off the form's thread: save first,
						// then re-register only when the minute value in ints[1] differs from
						// previousUpdateMinute_, then refresh the list.
						th_ = new JThread(() => {
								try {
                        BririlinBase kb = BririlinBase.GetInstance();
                        kb.Save();
                        // Example: with previousUpdateMinute_ 120 and ints[1] 135, CgiRegistFriend
                        // is sent 135 and 135 is then recorded, so later opens with an unchanged
                        // value skip the registration.
                        if (friendData_.previousUpdateMinute_.Get() != friendData_.friSave_.ints[1].Get()) {
                            friendData_.CgiRegistFriend(null, friendData_.friSave_.ints[1].Get());
                            friendData_.previousUpdateMinute_ = new SecureInt(friendData_.friSave_.ints[1]);
                        }
                        friendData_.RefreshFriendList();
                    }
                    catch (Exception e) {
                        // A failure in save, register or refresh is logged only when Config.PRINT
                        // is set, and is then reported through the default dialog from
                        // MakeErrorDialog().
                        if (Config.PRINT) {
                            Log.Info(e);
                        }
                        Push(MakeErrorDialog());
                        Pop();
                    }
                    finally {
                        // Cleared in finally, so the next Update restores the per-type soft labels
                        // after both success and failure.
                        th_ = null;
                    }
                });
                th_.Start();
                // Bit 1 of ints[0] records that the about-friend form was pushed. The first list
                // open sets the bit and stacks TYPE_ABOUT_FRIEND on top, so later opens skip it.
                if (!BitUtil.Check(friendData_.friSave_.ints[0].Get(), 1)) {
                    friendData_.friSave_.ints[0] = new SecureInt(
		                    BitUtil.On((friendData_.friSave_.ints[0].Get()), 1));
                    Push(new FriendForm(TYPE_ABOUT_FRIEND));
                }
			} else if (type_ == TYPE_SEARCH) {
            text_ = string.Empty;
			} else if (type_ == TYPE_APPLY) {
			} else if (type_ == TYPE_APPLY_CONFIRM) {
			} else if (type_ == TYPE_APPROVE) {
			} else if (type_ == TYPE_APPROVE2) {
			} else if (type_ == TYPE_REFUSE) {
			} else if (type_ == TYPE_REFUSE2) {
			} else if (type_ == TYPE_ERROR_MSG) {
			} else if (type_ == TYPE_ABOUT_FRIEND) {
            // The localized text's <0> placeholder is filled with friendData_.FRIEND_MAX by the
            // StringUtil.Replace call below.
            string info = KairoText.LT("全国に散らばるユーザーを<br>フレンドとして最大<0>人まで<br>登録できます。<br>フレンドの合計ﾌﾟﾚｲ時間に<br>よって起動時にボーナスが<br>入ります。IDを聞いて友達<br>に申請してみましょう。");
            textLay_ = new TextLayout();
            textLay_.SetSize(204, 128);
            textLay_.SetColor(COLOR_BLACK);
            textLay_.SetAnchor(34);
            textLay_.SetLineSpace(4);
            textLay_.SetText(StringUtil.Replace(info, JString.ValueOf(friendData_.FRIEND_MAX)));
            textLay_.Flush();
			} else if (type_ == TYPE_PLAY_BONUS1) {
			} else if (type_ == TYPE_PLAY_BONUS2) {
			} else if (type_ == TYPE_NEW_FRIEND_BONUS1) {
			} else if (type_ == TYPE_NEW_FRIEND_BONUS2) {
			}
			// For the friend list the thread has just been started, so th_ is usually still set
			// here and both keys stay blank. Other types get their softLabels_ pair.
			if (th_ != null) {
				SetSoftLabel(main.AppData.softLabels_[main.AppData.SOFT_NONE], main.AppData.softLabels_[
					main.AppData.SOFT_NONE]);
			} else {
			    SetSoftLabel(main.AppData.softLabels_[left], main.AppData.softLabels_[right]);
			}
        return true;
    }

    

    /// <summary>
    /// Reapplies the soft labels in finally after every update, which switches from blank to the
    /// per-type pair once the refresh thread has cleared th_.
    /// </summary>
    public override bool Update()
    {
        try {
            return _update();
        } finally {
					if (th_ != null) {
						SetSoftLabel(main.AppData.softLabels_[main.AppData.SOFT_NONE], main.AppData.softLabels_[
							main.AppData.SOFT_NONE]);
					} else {
						SetSoftLabel(main.AppData.softLabels_[softLabels_[type_][0]],
						             main.AppData.softLabels_[softLabels_[type_][1]]);
					}
        }
    }

    private bool _update()
    {
        base.Update();
        
        return true;
    }

    

    public override void Draw(Graphics g)
    {
        base.Draw(g);
        
        // Centres a 240x240 drawing area by moving the origin. For example, a 320x480 game view
        // gives an origin of (40,120).
        g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);

        // Exceptions from _draw are only logged, and finally always resets the origin to (0,0) so
        // later drawing is not shifted.
        try {
            _draw(g);
        }
        catch (Exception e) {
            if (Config.PRINT) {
                Log.Info(e);
            }
            if (Config.PRINT) {
                Log.Info("type_" + type_);
            }
        } finally {
            g.SetOrigin(0, 0);
        }

    }

    
    public void _draw(Graphics g)
    {
        return;
    }

    
    public override bool Resume()
    {
        bool res = base.Resume();
        
        return res;

    }

    
    public override bool Finish()
    {
        base.Finish();
        
        return true;
    }

    
    /// <summary>
    /// Only the upper 16 bits of type choose the value, and the lower 16 bits are masked off. For
    /// example, 0x00020005 masks to 0x00020000 and returns select_.
    /// </summary>
    public override int GetTouchValue(int type, int index)
    {
        type = (int)(type & 0xffff0000L);
        switch (type) {

            case 0x00020000:
                return select_;
            case 0x3E8 << 16:
                return select2_;
            default:
                return base.GetTouchValue(type, index);
        }
    }

    /// <summary>
    /// Uses the same upper-16-bit masking as GetTouchValue.
    /// </summary>
    public override void SetTouchValue(int type, int value)
    {
        type = (int)(type & 0xffff0000L);
        switch (type) {
            case 0x00020000:
                select_ = value;
                // On the friend list, an index of FRIEND_LIST_MAX or more is split: select_ is
                // clamped to 5 and the remainder goes to select2_. For example, value 7 gives
                // select_ 5 and select2_ 2.
                if (type_ == TYPE_FRIEND_LIST && value >= FRIEND_LIST_MAX) {
                    select2_ = value - FRIEND_LIST_MAX;
                    select_ = FRIEND_LIST_MAX;
                }
                break;
            case 0x3E8 << 16:
                select2_ = value;
                break;
            default:
                base.SetTouchValue(type, value);
                break;
        }
    }

    public override bool OnTouchEvent(TouchEvent e)
    {
        TouchComponent tc = e.component;
        

        return true;
    }
    

    /// <summary>
    /// These overloads default anchor to 0 and margin to 1, then forward to AppData.DrawCommand
    /// together with this form and loopCounter_.
    /// </summary>
    public int[] DrawCommand(Graphics g, string str, int x, int y, bool active, bool cursor)
    {
        return DrawCommand(g, str, x, y, 0, active, 1, cursor);
    }

    public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, bool cursor)
    {
        return DrawCommand(g, str, x, y, anchor, active, 1, cursor);
    }

    public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
    {
        return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
    }

    /// <summary>
    /// Width-based variant that forwards w to the AppData overload in place of a margin.
    /// </summary>
    public int[] DrawCommand(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor)
    {
        return apdat_.DrawCommand(g, str, x, y, w, anchor, active, cursor, this, loopCounter_);
    }

    /// <summary>
    /// Maps both soft-key ids through main.AppData.softLabels_ and passes the mapped labels to the
    /// other SetSoftLabel overload.
    /// </summary>
    public void SetSoftLabel(int left, int right)
    {
        SetSoftLabel(main.AppData.softLabels_[left], main.AppData.softLabels_[right]);
    }

    public static void DrawLine(Graphics g, int x1, int y1, int x2, int y2, int color)
    {
        g.SetColor(color);
        g.DrawLine(x1, y1, x2, y2);
    }

    /// <summary>
    /// Draws a 2-pixel segment every 3 pixels, from x1 up to but not including x2. For example,
    /// x1=0 and x2=9 draw at x 0, 3 and 6. The y values are used as given, so a horizontal line
    /// needs y1 equal to y2.
    /// </summary>
    public static void DrawDotLine(Graphics g, int x1, int y1, int x2, int y2, int color)
    {
        g.SetColor(color);
        for (int x = x1; x < x2; x = x + 3) {
            g.DrawLine(x, y1, x + 1, y2);
        }
    }

    public static void DrawRect(Graphics g, int x, int y, int width, int height, int color)
    {
        g.SetColor(color);
        g.DrawRect(x, y, width, height);
    }

    /// <summary>
    /// Two nested outlines, with the inner one inset by 1 pixel on every side.
    /// </summary>
    public static void DrawRect2(Graphics g, int x, int y, int width, int height, int color1, int color2)
    {
        g.SetColor(color1);
        g.DrawRect(x, y, width, height);
        g.SetColor(color2);
        g.DrawRect(x + 1, y + 1, width - 2, height - 2);
    }

    /// <summary>
    /// Three nested outlines, each inset 1 pixel further than the one before.
    /// </summary>
    public static void DrawRect3(Graphics g, int x, int y, int width, int height, int color1, int color2, int color3)
    {
        g.SetColor(color1);
        g.DrawRect(x, y, width, height);
        g.SetColor(color2);
        g.DrawRect(x + 1, y + 1, width - 2, height - 2);
        g.SetColor(color3);
        g.DrawRect(x + 2, y + 2, width - 4, height - 4);
    }

    public static void FillRect(Graphics g, int x, int y, int width, int height, int color)
    {
        g.SetColor(color);
        g.FillRect(x, y, width, height);
    }

    /// <summary>
    /// The outline uses width-1 and height-1, so its right and bottom edges fall inside the width x
    /// height box; the interior is then filled at an inset of 1.
    /// </summary>
    public static void FillRect2(Graphics g, int x, int y, int width, int height, int color1, int color2)
    {
        DrawRect(g, x, y, width - 1, height - 1, color1);
        FillRect(g, x + 1, y + 1, width - 2, height - 2, color2);
    }

    public static void FillRect3(Graphics g, int x, int y, int width, int height, int color1, int color2, int color3)
    {
        DrawRect(g, x, y, width - 1, height - 1, color1);
        DrawRect(g, x + 1, y + 1, width - 3, height - 3, color2);
        FillRect(g, x + 2, y + 2, width - 4, height - 4, color3);
    }

    /// <summary>
    /// The outline at inset k uses width-1-2k. For example, width 20 gives outlines 19, 17 and 15
    /// wide, then a fill 14 wide at inset 3.
    /// </summary>
    public static void FillRect4(Graphics g, int x, int y, int width, int height, int color1, int color2, int color3,
                                 int color4)
    {
        DrawRect(g, x, y, width - 1, height - 1, color1);
        DrawRect(g, x + 1, y + 1, width - 3, height - 3, color2);
        DrawRect(g, x + 2, y + 2, width - 5, height - 5, color3);
        FillRect(g, x + 3, y + 3, width - 6, height - 6, color4);
    }

    /// <summary>
    /// Draws the outline, then a 1-pixel color2 shadow along the inner bottom row and right column,
    /// then fills the rest of the interior with color3, which leaves that shadow row and column
    /// uncovered.
    /// </summary>
    public static void FillRectShadow(Graphics g, int x, int y, int width, int height, int color1, int color2, int color3)
    {
        DrawRect(g, x, y, width - 1, height - 1, color1);
        DrawLine(g, x + 1, y + height - 2, x + width - 2, y + height - 2, color2);
        DrawLine(g, x + width - 2, y + 1, x + width - 2, y + height - 2, color2);
        FillRect(g, x + 1, y + 1, width - 3, height - 3, color3);
    }

    /// <summary>
    /// Horizontal band: 1-pixel color1 lines at the top and bottom around a color2 body height-2
    /// rows tall.
    /// </summary>
    public static void DrawObi(Graphics g, int x, int y, int width, int height, int color1, int color2)
    {
        FillRect(g, x, y, width, 1, color1);
        FillRect(g, x, y + 1, width, height - 2, color2);
        FillRect(g, x, y + height - 1, width, 1, color1);
    }

    /// <summary>
    /// Vertical gradient drawn in 4-row strips from (sr,sg,sb) towards (dr,dg,db), stepping the
    /// colour once per strip. sy shifts the start colour by sy/4 steps, and sx is not read. Zero or
    /// negative sizes draw nothing.
    /// </summary>
    public static void DrawGradation(Graphics g, int dx, int dy, int sx, int sy, int w, int h, int sr, int sg, int sb,
                                     int dr, int dg, int db)
    {
        if (w <= 0 || h <= 0) {
            return;
        }
        int dx1 = dx;
        int dy1 = dy;
        int dx2 = dx + w;
        int dy2 = dy + h;
        // Uses h/4+1 steps. For example, DrawRandomFriend's h=51 gives 13 steps and a red step of
        // (159-99)/13, about 4.6, across 12 full strips and one final 3-row strip.
        double addR = (dr - sr) / (double)(h / 4 + 1);
        double addG = (dg - sg) / (double)(h / 4 + 1);
        double addB = (db - sb) / (double)(h / 4 + 1);
        double r = sr + (sy / 4) * addR;
        double g2 = sg + (sy / 4) * addG;
        double b = sb + (sy / 4) * addB;
        while (dy1 < dy2) {
            // Each channel is clamped to 0..255 before every strip, because sy or a large step can
            // push it out of range.
            r = r > 255 ? 255 : r;
            r = r < 0 ? 0 : r;
            g2 = g2 > 255 ? 255 : g2;
            g2 = g2 < 0 ? 0 : g2;
            b = b > 255 ? 255 : b;
            b = b < 0 ? 0 : b;
            g.SetColor(Graphics.GetColorOfRGB((int)r, (int)g2, (int)b));
            int ih = 0;
            // The first strip is cut to sy%4 rows when sy is not a multiple of 4, and the last
            // strip is cut to the rows left before dy2.
            if (dy1 == dy && sy % 4 != 0) {
                ih = sy % 4;
            }
            else if (dy1 + 4 > dy2) {
                ih = dy2 - dy1;
            }
            else {
                ih = 4;
            }
            g.FillRect(dx1, dy1, w, ih);
            dy1 += ih;
            r += addR;
            g2 += addG;
            b += addB;
        }
    }

    /// <summary>
    /// Band built from 5-pixel color1 edges, 1-pixel color2 lines inside them and a color3 centre,
    /// with each part drawn only when height leaves room. For example, height 20 gives rows 0-4
    /// color1, 5 color2, 6-13 color3, 14 color2 and 15-19 color1.
    /// </summary>
    public static void DrawBonusObi(Graphics g, int x, int y, int width, int height, int color1, int color2, int color3)
    {
        if (height > 5) {
            FillRect(g, x, y, width, 5, color1);
        }
        if (height > 6) {
            FillRect(g, x, y + 5, width, 1, color2);
        }
        if (height > 12) {
            FillRect(g, x, y + 6, width, height - 12, color3);
        }
        if (height > 6) {
            FillRect(g, x, y + height - 6, width, 1, color2);
        }
        if (height > 5) {
            FillRect(g, x, y + height - 5, width, 5, color1);
        }
    }

    public void DrawNumImage(Graphics g, int seb, long value, int x, int y)
    {
        DrawNumImage(g, seb, value, x, y, 0, 1);
    }

    public void DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding)
    {
        DrawNumImage(g, seb, value, x, y, padding, 1);
    }

    /// <summary>
    /// Draws value with the digit frames of sprite bank seb in resFriend_, using frame n for digit
    /// n. The cell size comes from entries 4 and 5 of frame 0's sprite data, so resFriend_ must
    /// already be loaded.
    /// </summary>
    public void DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding, int anchor)
    {
        ResourceManager rs = resFriend_;
        int[] fseb = rs.seb[seb].GetSprite(0, 0);
        int fw = fseb[4];
        int fh = fseb[5];
        bool isMinus = false;
        if (value < 0) {
            isMinus = true;
            value *= -1;
        }
        long digit = 1;
        long d = 1;
        long temp = value;
        // Counts the digits and builds d as the place value of the leading digit. For example, 305
        // gives digit 3 and d 100; 0 gives digit 1 and d 1.
        while (temp / 10 > 0) {
            temp /= 10;
            d *= 10;
            digit++;
        }
        long len = digit;
        if (isMinus) {
            len++;
        }
        // Total width is count*(fw+padding)-padding. For example, -305 with fw 8 and padding 1 is
        // 4*9-1=35, so anchor bit 2 moves x left by 17 and bit 4 moves it left by 35; bits 32 and
        // 64 do the same vertically with fh.
        len = len * (fw + padding) - padding;
        if ((anchor & 2) != 0) {
            x -= (int)len / 2;
        }
        else if ((anchor & 4) != 0) {
            x -= (int)len;
        }
        if ((anchor & 32) != 0) {
            y -= fh / 2;
        }
        else if ((anchor & 64) != 0) {
            y -= fh;
        }
        if (isMinus) {
            // The sign uses frame 45 when the bank has more than 45 frames; otherwise it falls
            // back to a "-" string drawn in black over a white copy offset by 1 pixel.
            if (45 < rs.seb[seb].GetMaxFrame()) {
                rs.seb[seb].DrawFrame(g, x, y, rs.img, 45, -1);
            }
            else {
                g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                g.DrawString("-", x + 1, y + 1);
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                g.DrawString("-", x, y);
            }
            x += fw + padding;
        }
        temp = value;
        for (int i = 0; i < digit; i++) {
            // Draws the leading digit first: temp/d is the digit, then temp%=d and d/=10 move on
            // to the next place.
            rs.seb[seb].DrawFrame(g, x, y, rs.img, (int)(temp / d), -1);
            temp %= d;
            d /= 10;
            x += fw + padding;
        }
    }

    // エラー時処理
    public bririlin.unity.form.FormBase MakeErrorDialog()
    {
        return MakeErrorDialog(null, null);
    }

    // エラー時処理
    public bririlin.unity.form.FormBase MakeErrorDialog(string msg, string args)
    {
        // A null or empty msg falls back to a default localized text that contains "|" marks, an
        // "&" split and the <friend_max> placeholder.
        if (msg == null || StringEx.Length(msg) == 0) {
            msg = KairoText.LT("通信できませんでした。|設定を確認し時間を|おいて挑戦して下さい。&ﾌﾚﾝﾄﾞは<friend_max>人まで登録できます");
        }
        msg = StringUtil.Replace(msg, "<friend_max>", JString.ValueOf(friendData_.FRIEND_MAX));
        // args are substituted before "|" is removed and the text is split on "&", so those
        // characters inside args also change the result.
        if (args != null) {
            msg = StringUtil.Replace(msg, args);
        }
        msg = StringUtil.Replace(msg, "|", "");
        // A single part becomes a plain SubForm dialog. With an "&", the first part is the main
        // text and the second the sub-message of a TYPE_ERROR_MSG FriendForm, and any third part
        // is dropped.
        string[] be = StringUtil.Split(msg, "&");
        if (be.Length == 1) {
            return SubForm.MakeDialog(be[0]);
        }
        return FriendForm.MakeErrorMsgForm(be[0], be[1]);
    }

    /// <summary>
    /// Result buffer reused by every DrawRandomFriend call; a caller that keeps the bounds must
    /// copy them before the next call.
    /// </summary>
    private static int[] drawRandomFriend_result = new int[4];

    /// <summary>
    /// Returns null when the resource did not load or no random friend exists. Otherwise it draws a
    /// 150x53 card centred horizontally on center, with its top at top, and returns {x, y, width,
    /// height}.
    /// </summary>
    public static int[] DrawRandomFriend(Graphics g, int center, int top)
    {
        LoadResource();
        FriendData fridata = MyFriend.GetInstance();
        if (resFriend_ == null || !fridata.ExistRandomFriend()) {
            return null;
        }
        Friend friend = fridata.GetRandomFriend();
        const int width = 150;
        const int height = 53;
        int x = center - width / 2;
        int y = top;
        g.SetRenderMode(1, 200, 55);
        DrawGradation(g, x + 1,
                      y + 1, 0, 0, width - 2, height - 2, 99, 84, 149, 159, 128, 186);
        g.SetRenderMode(0, 255, 0);
        g.SetColor(92, 50, 104);
        g.DrawRect(x, y, width - 2, height - 2);
        g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
        string nameText = KairoText.LT("<0>さん", SecureString.ToString(friend.name_));
        g.DrawString(nameText, center, y + 4, 2);
        // Play minutes are split into hours and minutes and passed as one tab-separated argument
        // for the <0> and <1> slots. For example, 135 minutes gives 2 and 15.
        string timeText = KairoText.LT("ﾌﾟﾚｲ <0>時間<1>分", (friend.minute_.Get() / 60) + "\t" + (friend.minute_.Get() % 60));
        g.DrawString(timeText, center, y + 20, 2);
        g.SetColor(Graphics.GetColorOfRGB(85, 50, 16));
        g.DrawStringBold(KairoText.LT("申請してみる"), center, y + 37, Graphics.GetColorOfRGB(255, 246, 222), 2);
        resFriend_.seb[RESFRIEND_SEB_STUDENT].DrawFrame(g, x + 4, y + 50, resFriend_.img, 2, -1);
        resFriend_.seb[RESFRIEND_SEB_STUDENT].DrawFrame(g, x + 129, y + 50, resFriend_.img, 1, -1);
        resFriend_.seb[RESFRIEND_SEB_TRIAL].DrawFrame(g, x + 42, y - 11, resFriend_.img, 0, -1);
        drawRandomFriend_result[0] = x;
        drawRandomFriend_result[1] = y;
        drawRandomFriend_result[2] = width;
        drawRandomFriend_result[3] = height;
        return drawRandomFriend_result;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
}
