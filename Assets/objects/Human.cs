// ********************************************************* 登場人物 
using System;



using UnityEngine;

using java.util;
using mySystem.lib.graphics;

namespace objects
{
	/// <summary>
	/// Runs one character, either the player or an assistant, moving through a grid of rooms: it
	/// picks a sleep, rest or writing mode, chooses walk targets and steps the figure along
	/// per-room walk points, and draws head and body sprites. ForwardClockProcess sets proExeNum_
	/// from player state and calls StateInit when the mode changes. It then runs ProSleepMode,
	/// ProRestMode or ProCreate, each advancing commonStep_ and starting walks through helpers such
	/// as ScrGoDesk, ScrGoSome and SetWalkPoint. MoveProcess drives moveScrNum_ back to
	/// MOVE_SCR_NONE and applies nextAnimState on arrival. Positions are fixed point at 4096 units
	/// per pixel, FrmProcess records them for smoothed drawing, and Save and Load must keep the
	/// same field order.
	/// </summary>
	public class Human
	{
		#region ==================== 定数
		/// <summary>
		/// Each IMG_TYPE value picks a row of headImgID and bodyImgID; the IMG_TYPE_EX row holds
		/// the three EX_ ids.
		/// </summary>
		public const Int32 IMG_TYPE_MAN = 0;
		public const Int32 IMG_TYPE_WOMAN = 1;
		public const Int32 IMG_TYPE_EX = 2;

		/// <summary>
		/// These three head ids are the only ones GetExHumanHead shifts vertically; every other id
		/// leaves that method with y unchanged.
		/// </summary>
		public const Int32 EX_KAIRO = 37;
		public const Int32 EX_CHINPAN = 38;
		public const Int32 EX_PANDA = 39;

		/// <summary>
		/// The foot point is pos_ in pixels plus 12 (half of BODY_W) across and BODY_H down, as
		/// GetFootPos, Move and the door searches compute it. MoveStateInit and Move subtract the
		/// same amounts to turn a foot point back into pos_.
		/// </summary>
		public const Int32 BODY_W = 24;
		public const Int32 BODY_H = 27;
		public const Int32 HEAD_W = 22;
		public const Int32 HEAD_H = 22;

		/// <summary>
		/// Compared with each sprite's imageID so that the draw methods and GetPos use the head
		/// image set and head offsets, or the body image set.
		/// </summary>
		public const Int32 DRAW_HEAD = 0;
		public const Int32 DRAW_BODY = 1;

		/// <summary>
		/// Each ANIM value is a first-level index into animList, which is laid out as
		/// [state][frame][sprite], so a value must match the table's order. Values 0–7 are the
		/// stand and walk states that GetwalkCheck tests; states 14 and 16 have no name here and
		/// hold one empty frame.
		/// </summary>
		public const Int32 ANIM_RIGHT_DOWM_STOP = 0,        ANIM_RIGHT_DOWN_WALK = 1;
		public const Int32 ANIM_LEFT_DOWM_STOP = 2,         ANIM_LEFT_DOWN_WALK = 3;
		public const Int32 ANIM_RIGHT_UP_STOP = 4,          ANIM_RIGHT_UP_WALK = 5;
		public const Int32 ANIM_LEFT_UP_STOP = 6,           ANIM_LEFT_UP_WALK = 7;
		public const Int32 ANIM_RIGHT_SIT = 8,              ANIM_RIGHT_DRAW = 9;
		public const Int32 ANIM_LEFT_SIT = 10,              ANIM_LEFT_DRAW = 11;
		public const Int32 ANIM_SLEEP = 12;
		public const Int32 ANIM_GRIP_DOWN = 13;
		public const Int32 ANIM_GRIP_TOP = 15;
		public const Int32 ANIM_GRIP_WAIT_DOWN = 17,	    ANIM_GRIP_WAIT_TOP = 18;
		public const Int32 ANIM_EVENT_LEFT_DRAW = 19,       ANIM_EVENT_RIGHT_DRAW = 20;
		
		/// <summary>
		/// Sentinel for nextAnimState, not an animList index. ChangeAnimeState turns it into the
		/// stand pose for the current walk direction; for example, ANIM_LEFT_UP_WALK becomes
		/// ANIM_LEFT_UP_STOP.
		/// </summary>
		public const Int32 ANIM_WALK_STOP = Int32.MinValue;

		/// <summary>
		/// Values of actionState. ForwardClockProcess copies nextActionState into actionState only
		/// on a tick where commonStep_ changed, so a step can queue a state for the next step
		/// change.
		/// </summary>
		public const Int32 STATE_NONE = 0,        STATE_ON_DESK = 1,    STATE_SLEEPING = 2;
		public const Int32 STATE_DRAW = 3,        STATE_OUT_HOME = 4,   STATE_WALK = 5;
		public const Int32 STATE_NEAR_SOME = 6;

		/// <summary>
		/// The player's desk objects carry deskRegistNum_ Int32.MaxValue; an assistant's carry its
		/// assistantID_. GetMyDesk, ScrGoDesk and ScrGoSome rely on this to tell ownership apart.
		/// </summary>
		public const Int32 DEF_TYPE_PLAYER = 0;
		public const Int32 DEF_TYPE_ASSISTANT = 1;
		public const Int32 DEF_TYPE_PERSON = 2;

		public const Int32 MOVE_DEF_WAIT = 5;

		/// <summary>
		/// With a human target, MoveProcess widens the arrival radius from viewArea_ to 13/10 of
		/// it, and Move stops 15 pixels short instead of snapping onto the target point.
		/// </summary>
		public const Int32 WALK_TARGET_TYPE_OBJ = 0,          WALK_TARGET_TYPE_HUMAN = 1;

		/// <summary>
		/// Rows are indexed by IMG_TYPE_MAN, IMG_TYPE_WOMAN and IMG_TYPE_EX; the last row lists the
		/// three EX_ head ids.
		/// </summary>
		public static readonly Int32[][] headImgID = { 
			new Int32[]{	0, 1,
							3, 4, 5, 6, 7, 8, 9, 
							10, 11, 13, 14, 15, 16, 19 },
			new Int32[]{	20, 21, 22,
							23, 24, 25, 26, 27, 28, 29, 30,
							31, 32, 33, 34, 36 
			},
			new Int32[] { EX_KAIRO, EX_CHINPAN, EX_PANDA } 
		};

		public static readonly Int32[][] bodyImgID = { 
			new Int32[]{	0, 1,
							3, 4, 5, 6, 7, 8, 9, 
							10, 11, 13, 14, 15, 16, 19 },
			new Int32[]{	20, 21, 22,
							23, 24, 25, 26,	27, 28, 29, 30,
							31, 32, 33, 34, 36
			},
			new Int32[] { EX_KAIRO, EX_CHINPAN, EX_PANDA } 
		};

		public static readonly Int32[][] exBodyImgID = {	
			new Int32[]
			{	0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 },
			new Int32[]
			{	20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36 }
		};

		public static readonly Int32[][] exHeadImgID = {	
			new Int32[]
			{	0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 },
			new Int32[]
			{	20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36 }
		};
		#endregion   ==================== 定数

		// --------------------------------------------  
		#region ==================== パラメ－タ

		#region 設定

		public static readonly MySprite[][][] animList = {
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0, 0,  0, 24, 27),
					new MySprite( 0, 1,-17, 0,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  1, 0,  0, 24,  6),
					new MySprite( 1, 0,  6, 0,  6, 24, 21),
					new MySprite( 0, 1,-16, 0,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0, 0,  0, 24, 27),
					new MySprite( 0, 1,-17, 0,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0, 24,  0, 24, 27),
					new MySprite( 0, 1,-16, 0,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0, 0,  0, 24, 27),
					new MySprite( 0, 1,-17, 0,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 1,  0, 48,  0, 24, 27),
					new MySprite( 0, 1,-16, 0,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0, 72,  0, 24, 27),
					new MySprite( 0, 3,-17, 22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  1, 72,  0, 24,  6),
					new MySprite( 1, 0,  6, 72,  6, 24, 21),
					new MySprite( 0, 3,-16, 22,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0, 72,  0, 24, 27),
					new MySprite( 0, 3,-17, 22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0, 96,  0, 24, 27),
					new MySprite( 0, 3,-16, 22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0, 72,  0, 24, 27),
					new MySprite( 0, 3,-17, 22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 1,  0, 120,  0, 24, 27),
					new MySprite( 0, 3,-16, 22,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0,  0,  27, 24, 27),
					new MySprite( 0, 0,-18, 44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  1,  0,  27, 24,  6),
					new MySprite( 1, 0,  6,  0,  33, 24, 21),
					new MySprite( 0, 0,-17, 44,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0,  0,  27, 24, 27),
					new MySprite( 0, 0,-18, 44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 1,  0,  24,  27, 24, 27),
					new MySprite( 0, 0,-17, 44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0,  0,  27, 24, 27),
					new MySprite( 0, 0,-18, 44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 1,  0,  48,  27, 24, 27),
					new MySprite( 0, 0,-17, 44,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  0,  72,  27, 24, 27),
					new MySprite( 0, 3,-18, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  1,  72,  27, 24,  6),
					new MySprite( 1, 0,  6,  72,  33, 24, 21),
					new MySprite( 0, 3,-17, 66,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, -1,  0,  72,  27, 24, 27),
					new MySprite( 0, 2,-18, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -1,  0,  96,  27, 24, 27),
					new MySprite( 0, 2,-17, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -1,  0,  72,  27, 24, 27),
					new MySprite( 0, 2,-18, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 0,  0,  120,  27, 24, 27),
					new MySprite( 0, 2,-17, 66,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 19,-6,  0,  54, 24, 18),
					new MySprite( 0, 20,-23,  0,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 19,-6,  0,  54, 24, 18),
					new MySprite( 0, 20,-23, 44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 19,-6,  0,  54, 24, 18),
					new MySprite( 0, 20,-22, 22,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 0, 20,-22,  0,  0, 22, 22),
					new MySprite( 1, 19,-6, 24,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 20,-22,  0,  0, 22, 22),
					new MySprite( 1, 19,-6, 24,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-20,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  48,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-19,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  72,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-20,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  48,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-19,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  72,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-20,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  48,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-19,  0,  0, 22, 22),
					new MySprite( 1, 19,-6,  72,  54, 24, 18),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 40, 1,  0,  73, 24, 31),
					new MySprite( 0, 42,-10, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 40, 1,  0,  73, 24, 31),
					new MySprite( 0, 41,-9, 22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 40, 1,  0,  73, 24, 31),
					new MySprite( 0, 41,-9, 44,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 38, 1,  24,  73, 24, 31),
					new MySprite( 0, 42,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 38, 1,  24,  73, 24, 31),
					new MySprite( 0, 42,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 38, 1,  48,  73, 24, 31),
					new MySprite( 0, 42,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 39, 1,  72,  73, 24, 31),
					new MySprite( 0, 41,-8, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 38, 1,  48,  73, 24, 31),
					new MySprite( 0, 42,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 39, 1,  72,  73, 24, 31),
					new MySprite( 0, 41,-8, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 38, 1,  48,  73, 24, 31),
					new MySprite( 0, 42,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 39, 1,  72,  73, 24, 31),
					new MySprite( 0, 41,-8, 66,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 0,  66,  0, 90, 3, 16, 17),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 27,-21,  96,  54, 24, 27),
					new MySprite( 0, 29,-38,  22,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 0,  -7,  120, 54, 24, 27),
					new MySprite( 0, 0,-25,  44,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 25,-22,  72,  0, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 25,-22,  72,  0, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 26,-22,  96,  54, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 26,-22,  96,  54, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 26,-22,  96,  54, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 25,-22,  72,  0, 24, 27),
					new MySprite( 0, 28,-39,  22,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, -5,-5,  0,  27, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -5,-5,  0,  27, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -4, -5,  120, 54, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -4, -5,  120, 54, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -4, -5,  120, 54, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, -5,-5,  0,  27, 24, 27),
					new MySprite( 0, -4,-23,  44,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 1, 38, 0,  48,  73, 24, 31),
					new MySprite( 0, 41,-9, 66,  0, 22, 22),
				},
				new MySprite[]{
					new MySprite( 1, 39, 0,  72,  73, 24, 31),
					new MySprite( 0, 40,-8, 66,  0, 22, 22),
				},
			},
			new MySprite[][]{
				new MySprite[]{
					new MySprite( 0, 21,-20,  0,  0, 22, 22),
					new MySprite( 1, 19,-6, 48,  54, 24, 18),
				},
				new MySprite[]{
					new MySprite( 0, 21,-19,  0,  0, 22, 22),
					new MySprite( 1, 19,-6, 72,  54, 24, 18),
				},
			},
		};

        /// <summary>
        /// Display labels with nine entries, indexed by position.
        /// </summary>
        public static readonly String[] stateList = {
			"なし",	"机に向かう", "机にいる",
			"布団に向かう",	"寝てる",	"執筆中",
			"玄関に向かう",	"家の外",	"歩行中"
		} ;

        /// <summary>
        /// gc_ is the canvas singleton that supplies random numbers and integer square roots; ap_
        /// is the shared application data that holds the rooms, objects, comics and player counters
        /// that this class reads and changes.
        /// </summary>
        private bririlin.unity.ui.Canvas gc_ = bririlin.unity.ui.Canvas.GetInstance(); 
        private main.AppData ap_ = main.AppData.GetInstance(); 

		#endregion   設定

		#region 登場人物-キャラクタ

		/// <summary>
		/// A single counter shared by every call of the static DrawHuman overload without a frame
		/// number, so all figures drawn through it step through frames together.
		/// </summary>
		public static mySystem.lib.counter.Counter counter_ = new mySystem.lib.counter.Counter( 6 ); 
		
		#endregion 登場人物-キャラクタ
		#endregion ================ パラメ－タ

		#region ==================== ローカル変数
		/// <summary>
		/// Debug text giving mode, step and the last errLine_ marker, which is enough to locate a
		/// stuck state machine.
		/// </summary>
		public override String ToString() {
			return "Human:" +
				proExeNum_ + ":" +
				commonStep_ + ":" +
				errLine_;
		}
		/// <summary>
		/// Progress marker set as ProRestMode and ScrSomeMove run, so the ScrSomeMove catch handler
		/// and ToString can report how far execution got.
		/// </summary>
		private Int32 errLine_ = 0;
		#endregion

		// --------------------------------------------
		#region ==================== インスタンス変数

		#region ----------共有

		public Int32 animState_ = 0,  nextAnimState = 0;
		/// <summary>
		/// Frame index for animList[animState_] through GetPassCount. Walk and draw animations loop
		/// it; in stand and sit poses HeadAngleChange sets it directly so the frame stands for the
		/// head direction.
		/// </summary>
		private mySystem.lib.counter.Counter animCount 
			= new mySystem.lib.counter.Counter( 2 ); 
		public mySystem.lib.counter.Counter sleepAnimCount
			= new mySystem.lib.counter.Counter( 6 ); 

		/// <summary>
		/// sleepDown_ keeps ForwardClockProcess in sleep mode and restDown_ in rest mode; when
		/// sleep time comes, both are cleared.
		/// </summary>
		public Boolean sleepDown_ = false, restDown_ = false;

		/// <summary>
		/// actionState holds a STATE_ value that Draw and other code read; nextActionState is
		/// applied to it on the next commonStep_ change.
		/// </summary>
		public Int32 actionState = 0, nextActionState = 0;
		
		public String name_ = String.Empty;
		public Int32 bodyID_ = 0, headID_ = 0;
		
		/// <summary>
		/// Top-left of the body in 1/4096-pixel units; the start value 491520 / 4096 is pixel 120
		/// on both axes.
		/// </summary>
		public mySystem.lib.geom.Vector2D pos_ 
			= new mySystem.lib.geom.Vector2D( 491520, 491520); 
		public mySystem.lib.geom.Vector2D Apos_ 
			= new mySystem.lib.geom.Vector2D();
		/// <summary>
		/// Holds the last step Move applied, in the same fixed-point units as pos_.
		/// </summary>
		public mySystem.lib.geom.Vector2D speed_ 
			= new mySystem.lib.geom.Vector2D();

		private Int32 defType_ = 0;
		public Int32 gender_ = 0;
		/// <summary>
		/// Int32.MinValue for the player; for an assistant it is compared with deskRegistNum_ to
		/// find that assistant's desk.
		/// </summary>
		public Int32 assistantID_ = Int32.MinValue;

		/// <summary>
		/// Staggers assistants: moveWait_ = (arrayID_ + 1) * 5, so arrayID_ 2 waits 15 ticks before
		/// walking or appearing.
		/// </summary>
		public Int32 arrayID_ = 0;
		/// <summary>
		/// While this is not zero, Draw shows nothing and the MOVE_SCR_MOVE_START stage only counts
		/// it down.
		/// </summary>
		public Int32 moveWait_ = 0;

		/// <summary>
		/// Base step in pixels for Move; MoveProcess halves it for the final approach and for
		/// detour waypoints.
		/// </summary>
		public Int32 MOVE_DEF_SPEED = 4;

		/// <summary>
		/// SetNextAnime stores the target object's position here, and MoveProcess copies it into
		/// drawPos_ on arrival. drawPos_ is then the draw origin for every pose that is not a walk
		/// state.
		/// </summary>
		private mySystem.lib.geom.Vector2D drawTmpPos_ 
			= new mySystem.lib.geom.Vector2D( Int32.MinValue, Int32.MinValue ); 
		public mySystem.lib.geom.Vector2D drawPos_ 
			= new mySystem.lib.geom.Vector2D( Int32.MinValue, Int32.MinValue ); 

		/// <summary>
		/// One flag per walk point of the current room: 1 means still free on this route and 0
		/// means already taken. It stays null until GetNearPoint allocates it for a room, and
		/// StateInit, MoveStart and arrival reset all entries to 1.
		/// </summary>
		private Int32[] rootHistory_ = null;
		/// <summary>
		/// headAngleCount_ counts down to the next head re-roll in HeadAngleChange; headAngle (0, 1
		/// or 2) is the frame used as the head pose.
		/// </summary>
		private Int32 headAngleCount_ = 30;
		private Int32 headAngle = 0;
		/// <summary>
		/// walkGoalPos_ is the final foot target. rootGoalPos_ is the walk point nearest that
		/// target, or the entry point of the next room. rootNextPos_ is the waypoint currently
		/// being walked to.
		/// </summary>
		public mySystem.lib.geom.Vector2D walkGoalPos_ 
			= new mySystem.lib.geom.Vector2D(); 
		private mySystem.lib.geom.Vector2D rootGoalPos_ 
			= new mySystem.lib.geom.Vector2D(); 
		private mySystem.lib.geom.Vector2D rootNextPos_ 
			= new mySystem.lib.geom.Vector2D(); 
		/// <summary>
		/// Index of the walk point last chosen; its row in roomWalkPosIndex gives the candidate
		/// next points, from entry 1 onward.
		/// </summary>
		private Int32 moveOldArray_ = Int32.MinValue;

		public Int32 walkTargetType_ = 0;

		/// <summary>
		/// Arrival radius in pixels: 20 for objects, and 20 * 13 / 10 = 26 when the target is a
		/// human.
		/// </summary>
		private Int32 viewArea_ = 20;

		/// <summary>
		/// The watched object is found again each time through ap_.GetRoomObj(watchObjRoomPos_.x,
		/// watchObjRoomPos_.y, watchObjIndex_), not kept as a reference.
		/// </summary>
		public mySystem.lib.geom.Vector2D watchObjRoomPos_
			= new mySystem.lib.geom.Vector2D();	
		public Int32 watchObjIndex_ = Int32.MinValue;

		/// <summary>
		/// balloonType_ MAX means no balloon. FrmProcess counts balloonWait_ down before it starts
		/// counting balloonLife_ down, and Draw shows the balloon once the wait is 0 or below.
		/// </summary>
		public Int32 balloonLife_ = 0; 
		public Int32 balloonWait_ = 0; 
		public ObjectBase.BALLOON	 balloonType_
			= ObjectBase.BALLOON.MAX; 
		/// <summary>
		/// Minutes spent watching, per [defType][objType]; reaching a multiple of 640 finishes one
		/// watch cycle in ScrSomeMove.
		/// </summary>
		public Int32[][] watchItemTime_ = null;

		/// <summary>
		/// Cleared to 0 during the morning greeting in ProCreate and ProRestMode and set back to 1
		/// on the following step.
		/// </summary>
		public Int32 assiGoingWorkFlag_ = 1; 
		private Int32 assiAddDoorCount_ = 0; 

		public Boolean materDrawFlag_ = false; 

		/// <summary>
		/// Param-up object created by this character. While it is not null, the player's ProCreate
		/// neither spawns another popup nor completes the comic.
		/// </summary>
		public ObjectBase comicAddParamObj_ = null; 
		/// <summary>
		/// Five accumulators filled from comic.ColComicParam each hour; ProCreate shows slots 0–3
		/// as param-up object types 3–6, one slot per hour.
		/// </summary>
		public Int32[] comicAddParamTmp_ = new Int32[ 5 ]; 

		/// <summary>
		/// Hours left until an assistant's next param-up popup; it is reset from the assistant's
		/// first parameter.
		/// </summary>
		private Int32 assiCreateWait_ = 0; 

		/// <summary>
		/// SPEED_ value set in MOVE_SCR_MOVE_START from the straight distance to the goal; Move
		/// uses it to scale the angled step.
		/// </summary>
		private Int32 speedType_ 
			= 0; 
		/// <summary>
		/// Number of visits to the first defType 3 object left before ScrGoSome next chooses the
		/// least-watched object type.
		/// </summary>
		public Int32 deskWatchCount_ 
			= 0; 
		/// <summary>
		/// 0 means the next arrival finishes at once; after a tick of approaching it is 1, and
		/// arrival then waits until it passes 5.
		/// </summary>
		public Int32 arriveGoalWait_ 
			= 0; 
		/// <summary>
		/// Ring-buffer cursor and fill count for positionList_, which GetDrawX and GetDrawY
		/// average.
		/// </summary>
		private Int32 positionIndex_ 
			= 0; 
		private Int32 positionListNum_ 
			= 0; 

		#endregion !共有

		#region 処理番号・状態管理
		/// <summary>
		/// proExeNum_ holds a PRO_ mode and commonStep_ the step inside it. Both are saved, and
		/// ForwardClockProcess uses changes to them to reset state and to promote nextActionState.
		/// </summary>
		public Int32 proExeNum_ = 0, commonStep_ = 0; 
		#endregion 

		#region 移動
		private Int32 getPosErrLine_ = 0;
		/// <summary>
		/// Both timers lose 10 per forward minute: the desk timer in ScrDeskWait, and the object
		/// timer in ScrSomeMove.
		/// </summary>
		private Int32 restModeDeskWaitTime_ = 0; 
		private Int32 restModeSomeMoveTime_ = 0; 
		/// <summary>
		/// MOVE_SCR_ stage of the current walk; MOVE_SCR_NONE means standing still.
		/// </summary>
		public Int32 moveScrNum_ = 0; 
		public Int32 moveTime_ = 0; 
		/// <summary>
		/// Set to 3 when a walk starts; Move runs at 60% speed while it counts down.
		/// </summary>
		private Int32 moveStartWait_ = 0; 
		/// <summary>
		/// Counts MoveProcess failures; only the first three write the extra debug walk text.
		/// </summary>
		private Int32 errCount_ = 0; 

		/// <summary>
		/// Set to 0 right after an object visit so the next ScrGoDesk call receives true;
		/// ProRestMode step 0 then sets it back to 1.
		/// </summary>
		private Int32 restModeReturnDesk_ = 1; 
		/// <summary>
		/// Last commonStep_ seen by ProRestMode, so rootHistory_ is cleared once for each step
		/// change.
		/// </summary>
		private Int32 restModeOldStep_ = Int32.MinValue; 

		/// <summary>
		/// Drives AssistantCreatePro: GO_PLAYER walks to the player's desk, RETURN_DESK sends every
		/// assistant back, and CREATE means working.
		/// </summary>
		public Int32 assiMode_ = Human.ASSI_MODE_NONE; 
		public const Int32	ASSI_MODE_NONE = 0; 
		public const Int32	ASSI_MODE_GO_PLAYER = 1; 
		public const Int32	ASSI_MODE_CATCH = 2; 
		public const Int32	ASSI_MODE_RETURN_DESK = 3; 
		public const Int32	ASSI_MODE_CREATE = 4; 
		/// <summary>
		/// Ticks spent beside the player's desk before the hand-off; it restarts at 10, which gives
		/// 11 ticks.
		/// </summary>
		private Int32		assiCatchWait_ = 10; 

		/// <summary>
		/// MAX means no balloon chosen yet for this visit; the value -99 means the roll chose none.
		/// SetBalloon ignores negative values, so -99 shows nothing.
		/// </summary>
		public ObjectBase.BALLOON restModeBalloon_ 
			= ObjectBase.BALLOON.MAX; 
		#endregion

		#region 位置記録

		/// <summary>位置履歴
		/// </summary>
		private Int32[][] positionList_ = 
			JTool.MakeArray<Int32[][]>( new Int32[] { 3, 2 } );

		#endregion

		#region 定数

		/// <summary>
		/// Values of proExeNum_. PRO_JOB has no case in the ForwardClockProcess switch, so no step
		/// method runs in that mode.
		/// </summary>
		public const Int32 PRO_SLEEP_MODE = 0, 
			PRO_REST_MODE = 1, 
			PRO_CREATE_MODE = 2, 
			PRO_JOB 		= 3; 
		private const Int32	CREATE_MODE_GO_DESK 	= 0; 
		private const Int32	CREATE_MODE_CREATE 		= 1; 
		private const Int32	CREATE_MODE_TEACHER 	= 2; 
		/// <summary>
		/// BlinkCount on this counter alternates the flame sprite column in Draw.
		/// </summary>
		private mySystem.lib.counter.Counter flameCount_ = new mySystem.lib.counter.Counter( 2 ); 

		/// <summary>
		/// Step values for the sleep mode.
		/// </summary>
		public const Int32 SLEEP_MODE_GO_BED 	= 0; 
		public const Int32 SLEEP_MODE_SLEEP 	= 1; 
		public const Int32 SLEEP_MODE_OUT_HOME 	= 2; 

		/// <summary>
		/// Step values written to commonStep_ in ProRestMode; step 0 also serves as the start of
		/// each rest cycle.
		/// </summary>
		public const Int32 REST_MODE_GO_DESK 	= 0; 
		public const Int32 REST_MODE_DESK_WAIT 	= 1; 
		public const Int32 REST_MODE_GO_SOME 	= 2; 
		public const Int32 REST_MODE_SOME_MOVE 	= 3; 

		/// <summary>
		/// START plans the route, GOAL_ROOM walks toward the entry point of the next room, and ROOM
		/// walks inside the goal's room up to walkGoalPos_.
		/// </summary>
		public const Int32 MOVE_SCR_NONE 		= 0; 
		public const Int32 MOVE_SCR_MOVE_START 	= 1; 
		public const Int32 MOVE_SCR_MOVE_GOAL_ROOM 	= 2; 
		public const Int32 MOVE_SCR_MOVE_ROOM 	= 3; 

		/// <summary>
		/// Chosen in MoveProcess: a straight distance above 200 pixels gives L, above 100 gives M,
		/// and otherwise S.
		/// </summary>
		private const Int32 SPEED_S 		= 0; 
		private const Int32 SPEED_M 		= 1; 
		private const Int32 SPEED_L 		= 2; 

		#endregion

		#endregion !インスタンス変数

		#region ==================== 生成

		/// <summary>
		/// Leaves watchItemTime_ null; AssistantInit or Load must run before ScrSomeMove indexes
		/// it.
		/// </summary>
		public Human() {
		}

		/// <summary>主人公として生成する
		/// </summary>
		/// <param name="defType">登場人物の種類</param>
		public Human( Int32 defType ) {
			// Player setup: a localized name, the player's appearance ids, and a random desk-visit
			// count from 4 to 8.
			this.name_ = system.KairoText.LT( "主人公" ); 
			this.defType_ = defType; 
			this.bodyID_ = ap_.player.bodyID_; 
			this.headID_ = ap_.player.headID_; 
			this.deskWatchCount_ = mySystem.ui.CanvasEx.GetRand( gc_, 4, 8 ); 
			// Eight rows indexed by defType. Row 2 is sized by RoomObject.itemDrawInfo, row 4 by
			// roomDrawInfo, and the rest by objList[i], so each row can be indexed by objType.
			watchItemTime_ = new Int32[8][]; 
			for ( Int32 i = 0; i < watchItemTime_.Length; i++ ) { 
				if ( i == 2 ) { 
					watchItemTime_[ i ] = new Int32[ RoomObject.itemDrawInfo.Length ]; 
				} else if ( i == 4 ) { 
					watchItemTime_[ i ] = new Int32[ RoomObject.roomDrawInfo.Length ]; 
				} else { 
					watchItemTime_[ i ] = new Int32[ RoomObject.objList[i].Length ]; 
				}
			}
		}

		#endregion

		#region ==================== 位置

		public Int32 GetDefType () { 
			return defType_; 
		}

		/// <summary>
		/// Stores the pixel position in the ring slot positionIndex_ and advances it modulo the
		/// ring length. positionListNum_ grows up to that length and then stays there, so the
		/// averages only use filled slots.
		/// </summary>
		public void RecordPosition () { 
			positionList_[positionIndex_][0] = pos_.x / 4096; 
			positionList_[positionIndex_][1] = pos_.y / 4096; 
			positionListNum_++; 
			if ( positionListNum_ > positionList_.Length ) { 
				positionListNum_ = positionList_.Length; 
			}
			positionIndex_ = ( positionIndex_ + 1 ) % positionList_.Length;
		}

		/// <summary>位置情報を得る
		/// </summary>
		public Int32 GetDrawX () { 
			// Averages the x of the newest positionListNum_ samples, walking back from
			// positionIndex_ - 1. For example, samples 100, 102 and 104 give 102. A result more
			// than 20 pixels from the current position is dropped for the current position, so a
			// teleport shows at once instead of gliding.
			Int32 ret = 0; 
			for ( Int32 i = 0; i < positionListNum_; i++ ) { 
				ret += positionList_ 
					[ (positionIndex_ + positionList_.Length - i - 1) %  positionList_.Length ][ 0 ]; 
			}
			if ( 0 < positionListNum_ ) { 
				ret /= positionListNum_; 
			}
			Int32 diff = ret - pos_.x / 4096; 
			if ( diff < -20 || 20 < diff ) { 
				ret = pos_.x / 4096; 
			}
			return ret; 
		}

		/// <summary>位置情報を得る
		/// </summary>
		public Int32 GetDrawY () { 
			// Same averaging as GetDrawX on the y slots, with the same 20-pixel snap to the
			// current position.
			Int32 ret = 0; 
			for ( Int32 i = 0; i < positionListNum_; i++ ) { 
				ret += positionList_ 
					[ (positionIndex_ + positionList_.Length - i - 1) %  positionList_.Length ][ 1 ]; 
			}
			if ( 0 < positionListNum_ ) { 
				ret /= positionListNum_; 
			}
			Int32 diff = ret - pos_.y / 4096; 
			if ( diff < -20 || 20 < diff ) { 
				ret = pos_.y / 4096; 
			}
			return ret; 
		}

		/// <summary>コピー
		/// </summary>
		/// <param name="h">コピー元</param>
		public void Copy( Human h ) { 
			// Copies only movement, identity and route fields. Vectors are copied into this
			// object's own instances, and the name becomes a new string; the balloon, mode and
			// watch state keep their current values.
			this.animState_ = h.animState_; this.nextAnimState = h.nextAnimState; 
			this.animCount.Copy( h.animCount ); 
			this.name_ = java.lang.JString.New( h.name_ ); 
			this.pos_.Copy( h.pos_ ); 
			this.Apos_.Copy( h.Apos_ ); 
			this.speed_.Copy( h.speed_ ); 

			this.defType_ = h.defType_; this.assistantID_ = h.assistantID_; 
			this.drawTmpPos_.Copy( h.drawTmpPos_ ); 
			this.walkGoalPos_.Copy( h.walkGoalPos_ ); 
			this.rootGoalPos_.Copy( h.rootGoalPos_ ); 
			this.rootNextPos_.Copy( h.rootNextPos_ ); 
			this.moveOldArray_ = h.moveOldArray_; 
			this.viewArea_ = h.viewArea_; 
		}

		/// <summary>
		/// Takes identity and appearance from the assistant data. MoveStateInit places the figure
		/// at the entrance, hidden behind moveWait_, before the watch-time table is built the same
		/// way as in the player constructor.
		/// </summary>
		public void AssistantInit ( script.AssistantData ad ) { 

			this.assistantID_ = ad.ID; 
			this.name_ = ad.name; 
			this.defType_ = Human.DEF_TYPE_ASSISTANT; 
			
			this.headID_ = ad.headID; 
			this.bodyID_ = ad.bodyID; 
			this.gender_ = ad.gender; 

			MoveStateInit(); 

			watchItemTime_ = new Int32[8][]; 
			for ( Int32 i = 0; i < watchItemTime_.Length; i++ ) { 
				if ( i == 2 ) { 
					watchItemTime_[ i ] = new Int32[ RoomObject.itemDrawInfo.Length ]; 
				} else if ( i == 4 ) { 
					watchItemTime_[ i ] = new Int32[ RoomObject.roomDrawInfo.Length ]; 
				} else { 
					watchItemTime_[ i ] = new Int32[ RoomObject.objList[i].Length ]; 
				}
			}

		}

		#endregion

		#region ==================== 処理

		/// <summary>
		/// Ages the balloon. For example, life 20 and wait 5 take five frames to reach wait 0, when
		/// it becomes visible; it then loses one life per frame until life falls below 0 about 21
		/// frames later. At that point the type becomes MAX and the life Int32.MinValue.
		/// </summary>
		public void FrmProcess() {
			if ( balloonType_ != ObjectBase.BALLOON.MAX ) { 
				balloonWait_--; 
				if ( balloonWait_ < 0 ) { 
					balloonWait_ = 0; 
					balloonLife_--; 
					if ( balloonLife_ < 0 ) { 
						balloonType_ = ObjectBase.BALLOON.MAX; 
						balloonLife_ = Int32.MinValue; 
					}
				}
			} 
			// Recording every frame keeps the smoothed draw position trailing the real position by
			// at most the ring length.
			RecordPosition(); 
		}

		/// <summary>
		/// Every timed effect below runs only when the player's GetForwardHour or GetForwardMinute
		/// is non-zero; other calls just update the mode and pose.
		/// </summary>
		public void ForwardClockProcess() {
			Boolean sleepTime = ap_.player.CheckSleepTime (); 

			// An assistant is sent out of the house and hidden whenever player actionState[3] or
			// actionState[2] is 0.
			if ( defType_ == Human.DEF_TYPE_ASSISTANT ) { 
				if (ap_.player.actionState [3] == 0 || ap_.player.actionState[2] == 0) {
					MoveStateInit (); 
					moveWait_ = ( arrayID_ + 1 ) * 5; 
					actionState = STATE_OUT_HOME; 
					return; 
				}
			}
			if ( defType_ == Human.DEF_TYPE_PLAYER ) { 
				// When player physical points drop below 20 while actionState[3] is 1, the code
				// looks for a room object carrying an item whose effect data has an entry of kind
				// 7.
				if (ap_.player.actionState [3] == 1) {
					if (ap_.player.physicalPoint_ < 20){
						Vector objRoomList = ap_.GetRoomAllObj (); 
						RoomObject panelObj = null; 
						for ( Int32 i = 0; i < objRoomList.Size (); i++ ) { 
							RoomObject obj = ( RoomObject )objRoomList.ElementAt (i); 
							if (obj.item_ != null && panelObj == null) {
								Int32[][] dataList = ap_.dataList_ [obj.item_.effectNum_]; 
								for ( Int32 j = 0; j < dataList.Length; j++ ) { 
									if ( dataList [j] [0] == 7 ) { 
										panelObj = obj; 
										break; 
									}
								}
							}
						}
						// No such item: every human is reset to the entrance with waits of 0, 5,
						// 10 and so on; player actionState[3] becomes 0, a dialog is queued, and
						// fixed event 49 runs if allowed.
						if (panelObj == null) {
							for ( Int32 i = 0; i < ap_.human_.Size (); i++ ) { 
								Human h = ( Human )ap_.human_.ElementAt( i ); 
								h.MoveStateInit (); 
								h.moveWait_ = i * 5; 
							} 
							ap_.player.actionState[ 3 ] = 0; 
							ap_.subEvent.AddElement( resource.EventWindow.CreateDialogWindow(-1, system.KairoText.LT( "体力がなくなり\n入院しました" ), 0)); 
							if ( ap_.CheckExeEvent( 49 ) ) { 
								ap_.ExeFixedEvent( 49 ); 
							}
						} else {
							// Only queues the talk and use-item windows when no window of type 33
							// is already pending, so the prompt is not stacked on later ticks.
							Int32 childCount = 0; 
							for ( Int32 i = 0; i < ap_.subEvent.Size (); i++ ) { 
								resource.EventWindow window = ( resource.EventWindow )ap_.subEvent.ElementAt (i); 
								if ( window.GetWindowType () == 33 ) { 
									childCount++; 
								} 
							}
							if ( childCount == 0 ) { 
								String[] tmpTalk = { 
									system.KairoText.LT( "体力がなくなりそうです。\n回復ｱｲﾃﾑを使いますか？" )
								};
								ap_.subEvent.AddElement( resource.EventWindow.CreateTalkWindow( -1, ap_.player.headID_, ap_.player.bodyID_, 
									ap_.player.GetFullName(), tmpTalk, String.Empty ) ); 
								ap_.subEvent.AddElement( resource.EventWindow.CreateUseItem( -1, panelObj, 1 ) ); 
							}
						}
						return; 
					}
				} else { 
					// While actionState[3] is not 1, the player stays hidden behind moveWait_ and
					// recovers 6 points per forward hour, or 12 if a defType 4 object has the
					// matching name.
					moveWait_ = 10; 
					if (ap_.player.GetForwardHour () != 0) {
						Int32 healPoint = 6; 
						Vector objRoomList = ap_.GetRoomAllObj (); 
						for ( Int32 i = 0; i < objRoomList.Size (); i++ ) { 
							RoomObject obj = ( RoomObject )objRoomList.ElementAt (i); 
							if ( obj.defType == 4 ) { 
								if ( ap_.objData_[obj.defType][obj.objType_].name.Equals( "温泉" ) 
										|| ap_.objData_[obj.defType][obj.objType_].name.Equals(system.KairoText.LT("温泉")) ) { 
									healPoint = 12;
								}
							}
						}
						ap_.player.physicalPoint_ += healPoint; 
						Int32[] param = ap_.player.GetTotalParam (); 
						// The cap is param[0] * 10. For example, with param[0] 10 and 98 points,
						// +6 gives 104, which exceeds 100, so the points are clamped to 100,
						// actionState[3] returns to 1 and the recovery dialog is queued.
						if ((param [0] * 10) < ap_.player.physicalPoint_) {
							moveWait_ = 0; 
							ap_.player.actionState [3] = 1; 
							ap_.player.physicalPoint_ = (param [0] * 10); 
							ap_.subEvent.AddElement( resource.EventWindow.CreateDialogWindow(-1, system.KairoText.LT( "体力が全快し\n退院しました" ), 0)); 
						}
					}
					return; 
				} 
				// With player actionState[2] at 0 the player enters PRO_JOB, which runs no step
				// method here.
				if ( ap_.player.actionState [2] == 0 ) {
					moveWait_ = 5; 
					proExeNum_ = Human.PRO_JOB;
					return; 
				}
			} 

			Int32 oldNum = proExeNum_; 
			// Sleep time wins and clears both override flags. Otherwise sleepDown_ forces sleep.
			// Otherwise rest is chosen when stateList[9] is 3 or actionState[1] is 1, and writing
			// when actionState[1] is 0; restDown_ overrides with rest last.
			if ( sleepTime ) { 
				proExeNum_ = PRO_SLEEP_MODE; 
				sleepDown_ = false; 
				restDown_ = false; 
			} else if ( sleepDown_ ) { 
				proExeNum_ = PRO_SLEEP_MODE; 
			} else {
				if ( ap_.player.stateList [9] == 3 ||
					ap_.player.actionState [1] == 1 ) {
					proExeNum_ = PRO_REST_MODE; 
				} else {
					if ( ap_.player.actionState [1] == 0 ) { 
						proExeNum_ = PRO_CREATE_MODE;
					}
				}
				if ( restDown_ ) { 
					proExeNum_ = PRO_REST_MODE; 
				}
			}
			// StateInit runs only when the mode really changes, so staying in one mode keeps
			// commonStep_ and the walk in progress.
			if ( proExeNum_ != oldNum ) { 
				StateInit(); 
			}

			// The step is sampled after any StateInit reset, so only a change made by the mode's
			// own step counts as a step change below.
			oldNum = commonStep_; 

			// Exceptions from a mode step are logged and swallowed, so one bad tick does not stop
			// later ticks.
			try {
				switch ( proExeNum_ ) { 
					case PRO_SLEEP_MODE:
						ProSleepMode (); 
						break; 
					case PRO_REST_MODE:
						ProRestMode (); 
						break; 
					case PRO_CREATE_MODE:
						ProCreate (); 
						break; 
				} 
			} catch ( System.Exception e ) { 
				bririlin.unity.util.Log.Info (e);
			}

			if ( commonStep_ != oldNum ) { 
				actionState = nextActionState; 
				nextActionState = 0; 
			}
			
		}

		/// <summary>状態の初期化
		/// </summary>
		public void StateInit() {
			// Unlocks the object this character was watching by setting its watchLockFlag_ back to
			// 1, so other characters can choose it again.
			RoomObject tmpObj = 
				ap_.GetRoomObj( 
					watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
			if ( tmpObj != null ) { 
				tmpObj.watchLockFlag_ = 1; 
			}
			commonStep_ = 0; 
			balloonType_ = ObjectBase.BALLOON.MAX; 
			balloonLife_ = Int32.MinValue; 
			balloonWait_ = 0; 
			this.assiGoingWorkFlag_ = 1; 
			this.materDrawFlag_ = false; 
			this.headAngleCount_ = 0; 
			this.restModeBalloon_ = ObjectBase.BALLOON.MAX; 
			this.actionState = 0; 
			// Marks every walk point free again so the next route is planned from scratch.
			if ( this.rootHistory_ != null ) { 
				for ( Int32 i = 0; i < this.rootHistory_.Length; i++ ) { 
					this.rootHistory_[ i ] = 1; 
				}
			}
		}

		/// <summary>執筆モード
		/// </summary>
		private void ProCreate() {
			// Writing is paused while a work window is open.
			if ( ap_.workWindow_ != null ) { 
				return; 
			}

			if ( commonStep_ == 0 ) { 
				// 朝の挨拶
				if ( ap_.player.CheckMorning () ) { 
					this.assiGoingWorkFlag_ = 0; 
					// Morning greeting: a balloon is set only when GetRandInt(gc_, 100) is 30 or
					// less.
					if ( mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) <= 30 ) {
						ObjectBase.BALLOON[] tmp = new ObjectBase.BALLOON[ 1 ]; 
						this.SetBalloon( 
							tmp[ mySystem.ui.CanvasEx.GetRandInt( gc_, tmp.Length ) ] );
					}
				}

				// Step 0 only starts the walk to the desk; step 1 runs on each later tick.
				ScrGoDesk( ap_.player.CheckMorning() ); 
				// 机向かう
				commonStep_ = 1; 
			} else if ( commonStep_ == 1 ) { 

				this.assiGoingWorkFlag_ = 1; 

				resource.Comic comic = null; 
				// A serial (createType_ 2) works on the comic at serialIndex_; any other type
				// works on the last comic in comicList_.
				if (ap_.player.createType_ == 2) { 
					comic = ap_.GetComic (ap_.player.serialIndex_); 
				} else {
					comic = (resource.Comic)ap_.comicList_.LastElement (); 
				}
				// Keeps the pose in step with progress: a finished period turns drawing into
				// sitting, and createEndFlag_ 1 turns sitting back into drawing, the second check
				// winning when both hold.
				if (comic.createEndPeriod_ <= comic.createNowPeriod_ ) {
					if ( animState_ == ANIM_RIGHT_DRAW ) { 
						animState_ = ANIM_RIGHT_SIT; 
					}
					if ( animState_ == ANIM_LEFT_DRAW ) { 
						animState_ = ANIM_LEFT_SIT; 
					}
				} 
				if (comic.createEndFlag_ == 1) {
					if ( animState_ == ANIM_RIGHT_SIT) { 
						animState_ = ANIM_RIGHT_DRAW; 
					}
					if ( animState_ == ANIM_LEFT_SIT ) { 
						animState_ = ANIM_LEFT_DRAW; 
					}
				}
				// An assistant works only when standing still and when AssistantCreatePro reports
				// ASSI_MODE_CREATE; otherwise it just turns its head.
				if ( defType_ == DEF_TYPE_ASSISTANT ) {
					if ( this.moveScrNum_ == MOVE_SCR_NONE ) { 
						if ( this.AssistantCreatePro() ) { 

							Boolean flag = false; 
							if ( animState_ == ANIM_LEFT_DRAW 
									|| animState_ == ANIM_RIGHT_DRAW ) { 
								this.animCount.CountTypePassCountLoop( 
									false, animList[ animState_ ].Length - 1 );
							} else { 
								this.HeadAngleChange( false ); 
							}

							// The paper counter on the desk advances when the counter flag is set
							// on every third frame pass, cycling 0–4; Int32.MinValue means not
							// started and becomes 0.
							if ( animCount.GetFlag() && 
									animCount.GetPassCount() % 3 == 0 ) { 
								flag = true; 
							}
							Vector v = ap_.GetRoomAllObj(); 
							for ( Int32 i = 0; i < v.Size (); i++ ) { 
								RoomObject rObj = ( RoomObject )v.ElementAt( i ); 
								if ( rObj.defType == 0 && 
										rObj.deskRegistNum_ == assistantID_ ) { 
									if ( rObj.writingPaperCount_ == Int32.MinValue ) { 
										rObj.writingPaperCount_ = 0; 
									}
									if ( flag ) { 
										rObj.writingPaperCount_ = 
											( rObj.writingPaperCount_ + 1 ) % 5; 
									}
								}
							} 
							if (ap_.player.GetForwardHour () != 0) {
								Int32[] pLv = ap_.assiData_[ assistantID_ ].param_; 
								// Hourly assistant popup. The wait resets to (150 - pLv[0]) / 15,
								// so pLv[0] 60 gives 6 hours.
								assiCreateWait_--; 
								if ( assiCreateWait_ < 0 ) { 
									assiCreateWait_ = ( 150 - pLv[ 0 ] ) / 15; 
									RoomObject desk = GetMyDesk(); 
									Int32 x = 0, y = 0; 
									// The popup appears at a fixed offset from the desk: +21 and
									// -21 pixels when angle_ is 2, and +26 and -17 otherwise.
									if ( desk.angle_ == 2 ) { 
										x = desk.pos_.x + 15 + 3 + 4 + 2 - 3; 
										y = desk.pos_.y - 8 - 8 - 8 + 2 + 4 - 3; 
									} else {
										x = desk.pos_.x + 15 + 3 + 2 + 3 + 3; 
										y = desk.pos_.y - 8 - 1 - 8; 
									}
									// The value is a random number from pLv[1] / 2 (at least 1) up
									// to pLv[1], times 100 and halved, with a floor of 100. For
									// example, pLv[1] 10 with a roll of 7 gives 350, and pLv[1] 1
									// gives 50, which is raised to 100.
									Int32 minVal = pLv[ 1 ] / 2; 
									if ( minVal <= 0 ) { 
										minVal = 1; 
									}
									Int32 tmpVal = mySystem.ui.CanvasEx.GetRand( 
											gc_, minVal, pLv[ 1 ] ); 
									tmpVal *= 100; 
									tmpVal /= 2; 
									if ( tmpVal <= 100 ) { 
										tmpVal = 100; 
									}
									comicAddParamObj_ = ObjectBase.CreateParamUpObj( 
										3, 
										tmpVal, 
										x, 
										y, 
										0 ); 
								} 
							}
						} else { 
							this.HeadAngleChange( false ); 
						} 
					}
				} 

				// The player's desk is the defType 0 object registered with Int32.MaxValue.
				if ( defType_ == DEF_TYPE_PLAYER ) {
					if ( this.moveScrNum_ == MOVE_SCR_NONE ) { 
						Boolean flag = false; 
						if ( animState_ == ANIM_LEFT_DRAW 
								|| animState_ == ANIM_RIGHT_DRAW ) { 
							this.animCount.CountTypePassCountLoop( 
								false, animList[ animState_ ].Length - 1 );
						} else { 
							this.HeadAngleChange( false ); 
						}

						if ( animState_ == ANIM_LEFT_DRAW 
								|| animState_ == ANIM_RIGHT_DRAW ) { 
							if ( animCount.GetFlag() && 
									animCount.GetPassCount() % 3 == 0 ) { 
								flag = true; 
							}
						}

						Vector v = ap_.GetRoomAllObj(); 
						for ( Int32 i = 0; i < v.Size (); i++ ) { 
							RoomObject rObj = ( RoomObject )v.ElementAt( i ); 
							if ( rObj.defType == 0 && 
									rObj.deskRegistNum_ == Int32.MaxValue ) { 
								if ( rObj.writingPaperCount_ == Int32.MinValue ) { 
									rObj.writingPaperCount_ = 0; 
								}
								if ( flag ) { 
									rObj.writingPaperCount_ = 
										( rObj.writingPaperCount_ + 1 ) % 5; 
								}
							}
						} 
						if (ap_.player.GetForwardHour () != 0) {
							// Each forward hour of writing costs 5 physical points and uses up one
							// hour of the speed boost.
							ap_.player.physicalPoint_ -= 5; 
							Int32 val = ap_.player.GetCreateSpeed (); 
							if ( 0 < ap_.player.createSpeedBoost_[ 1 ] ) { 
								ap_.player.createSpeedBoost_[ 1 ]--; 
							}
							// Progress per hour is capped at an eighth of the total. For example,
							// createEndPeriod_ 800 allows at most 100, so a comic always needs at
							// least 8 hours.
							Int32 oldMin = comic.createEndPeriod_ / 8; 
							if ( oldMin < val ) { 
								val = oldMin; 
							}
							comic.createNowPeriod_ += val; 
							Int32 now = comic.createNowPeriod_; 
							Int32 max = comic.createEndPeriod_; 
							// pol is progress as a whole percentage. For example, 250 of 800 gives
							// 31.
							Int32 pol = now * 100 / max; 
							// Fixed events 75 and 76 and the parameter info window run once, the
							// first time progress reaches 10% while event 75 is allowed.
							if ( 10 <= pol && ap_.CheckExeEvent( 75 ) ) { 
								ap_.ExeFixedEvent( 75 ); 
								ap_.subEvent.AddElement( 
									resource.EventWindow.CreateComicParamInfo( -1 ) ); 
								ap_.ExeFixedEvent( 76 ); 
							}
							// Plans recorded in planHistory_ fire once each at 30, 50, 70 and 90
							// percent; planExeHistory_ 1 means not yet fired.
							Int32[] check = { 30, 50, 70, 90 }; 
							for ( Int32 i = 0; i < check.Length; i++ ) { 
								if ( check[ i ] <= pol && 
										comic.planExeHistory_[ i ] == 1 ) { 
									comic.planExeHistory_[ i ] = 0; 
									ap_.planData_[ comic.planHistory_[ i ] ]. 
										ExeScript( comic ); 
								}
							} 
							Boolean planFlag = true; 
							if ( main.AppData.DEBUG_INFO ) {
								planFlag = main.AppData.debugFlag[ 35 ] == 1; 
							}
							// For a serial at 10% with planStep_ 0, the method opens the plan
							// window and returns, skipping the rest of the hour. The debug flag
							// can disable this.
							if ( ap_.player.createType_ == 2 
									&& 10 <= pol && comic.planStep_ == 0 
									&& planFlag ) { 
								comic.planStep_++; 
								// For the second serial entry, the event depends on the theme plus
								// stage volume. For example, 70 + 40 = 110 falls in the 90–119
								// band and runs event 5; 120 or more runs 6, 50–89 runs 4, and
								// below 50 runs 3.
								if ( comic.serialNum_ == 2 ) { 
									Int32 tmp = 
										ap_.comTheme_[ comic.setting_[ 1 ] ].volume 
										+ ap_.comStage_[ comic.setting_[ 2 ] ].volume; 
									if ( 120 <= tmp ) { 
										ap_.ExeFixedEvent( 6 ); 
									} else if ( 90 <= tmp ) { 
										ap_.ExeFixedEvent( 5 ); 
									} else if ( 50 <= tmp ) { 
										ap_.ExeFixedEvent( 4 ); 
									} else { 
										ap_.ExeFixedEvent( 3 ); 
									}
								} else { 
									ap_.ExeFixedEvent( 14 ); 
								}
								ap_.subEvent.AddElement( 
									resource.EventWindow.CreatePlanWindow( -1, comic ) ); 
								return; 
							} 
			  				// The theme and stage pairing from combiList picks which gains
			  				// ColComicParam returns; they pile up in comicAddParamTmp_ until
			  				// shown.
			  				Int32 combiType = 
			  					script.ComicData.combiList[ comic.setting_[ 1 ] ] 
													[ comic.setting_[ 2 ] ]; 
			  				Int32[] add = comic.ColComicParam( combiType ); 

							if ( add != null ) {
								for ( Int32 i = 0; i < add.Length; i++ ) { 
									comicAddParamTmp_[ i ] += add[ i ]; 
								}
							}

							// createStep_ records milestones so each runs once: at 0% the desks
							// are cleared, at 25% and 50% a first-time window opens for a fresh
							// theme or stage, and at 75% an event plays for the pairing.
							Int32 step = ap_.player.createStep_; 
							if ( 0 <= pol && step == 0 ) {
								ap_.player.stateList[ 14 ] = 0; 
								Room room = ap_.GetRoom( 3 ); 
								for ( Int32 i = 0; i < room.obj_.Length; i++ ) { 
									RoomObject obj = room.obj_[ i ]; 
									if ( obj.defType == 0 ) { 
										obj.writingOnDeskFlag_ = 0; 
									}
								}
								ap_.player.createStep_ = 1; 
							}
							if ( 25 <= pol && step == 1 ) { 
								ap_.player.createStep_ = 2; 
								if (	ap_.comTheme_ 
												[ comic.setting_[ 1 ] ].Lv == 0 
										&& ap_.comTheme_ 
													[ comic.setting_[ 1 ] ].createNum == 0 ) { 
									ap_.subEvent.AddElement( 
										resource.EventWindow.CreateFirstStageTheme( -1, 
											2, comic.setting_[ 1 ] ) ); 
								} 
							}
							if ( 50 <= pol && step == 2 ) { 
								ap_.player.createStep_ = 3; 
								if (	ap_.comStage_ 
												[ comic.setting_[ 2 ] ].Lv == 0 
										&& ap_.comStage_ 
													[ comic.setting_[ 2 ] ].createNum == 0 ) { 
									ap_.subEvent.AddElement( 
										resource.EventWindow.CreateFirstStageTheme( -1, 
											1, comic.setting_[ 2 ] ) ); 
								} 
							}
							if ( 75 <= pol && step == 3 ) { 
								ap_.player.createStep_ = 4; 
								// At 75%, one-off comics play event 10, 11, 12 or 13 for pairing
								// 2, 1, -1 or -2; pairing 0 plays nothing.
								if ( ap_.player.createType_ != 2 ) { 
									Int32 type = script.ComicData.combiList[ comic.setting_[ 1 ] ] 
																	[ comic.setting_[ 2 ] ]; 
									if ( type == 2 ) {
										ap_.ExeFixedEvent( 10 ); 
									} 
									if ( type == 1 ) {
										ap_.ExeFixedEvent( 11 ); 
									} 
									if ( type == -1 ) {
										ap_.ExeFixedEvent( 12 ); 
									} 
									if ( type == -2 ) {
										ap_.ExeFixedEvent( 13 ); 
									} 
								}
							}
							// At most one popup per hour: the first non-zero slot becomes a
							// param-up object of type 3, 4, 5 or 6 for slots 0 to 3; slot 4 maps
							// to type 0.
							if ( comicAddParamObj_ == null ) { 
								for ( Int32 i = 0; i < comicAddParamTmp_.Length; i++ ) { 
									if ( comicAddParamTmp_[ i ] != 0 ) { 
										Int32 tmpObjType = 0; 
										if ( i == 0 ) { 
											tmpObjType = 3; 
										} 
										if ( i == 1 ) { 
											tmpObjType = 4; 
										} 
										if ( i == 2 ) { 
											tmpObjType = 5; 
										} 
										if ( i == 3 ) { 
											tmpObjType = 6; 
										} 

										RoomObject desk = GetMyDesk(); 
										Int32 tmpX = 0, tmpY = 0; 
										if ( desk.angle_ == 2 ) { 
											tmpX = desk.pos_.x - 16 + 15; 
											tmpY = desk.pos_.y - 50 + 10; 
										} else {
											tmpX = desk.pos_.x - 16 + 15; 
											tmpY = desk.pos_.y - 50 + 10; 
										}
										// The shown value is 80% of the slot with a floor of 100.
										// For example, 450 shows 360, and 90 gives 72, which is
										// raised to 100.
										Int32 tmpVal = comicAddParamTmp_[ i ] * 8 / 10; 
										if ( tmpVal / 100 <= 0 ) { 
											tmpVal = 100; 
										}

										comicAddParamObj_ = ObjectBase.CreateParamUpObj( 
											tmpObjType, 
											tmpVal, 
											tmpX, 
											tmpY, 
											11 ); 
										comicAddParamTmp_[ i ] = 0; 

										// The comment balloon comes from lotPointComment; types
										// outside 3–6 return MAX, and no balloon is set.
										ObjectBase.BALLOON tmp = lotPointComment( tmpObjType, tmpVal ); 
										if ( tmp != ObjectBase.BALLOON.MAX ) { 
											this.SetBalloon( tmp, 12, 0 ); 
										} 
										break; 
									} 
								}
							}

							// Progress is clamped so the percentage cannot run past 100 on later
							// hours.
							if ( comic.createEndPeriod_ <= comic.createNowPeriod_ ) { 
								comic.createNowPeriod_ = comic.createEndPeriod_; 
							}
							Boolean colZero = true; 
							for ( Int32 i = 0; i < comicAddParamTmp_.Length; i++ ) { 
								if ( comicAddParamTmp_[ i ] != 0 ) { 
									colZero = false; 
								}
							}
							// Completion needs every pending popup shown and cleared, 100%
							// progress and coledRate_ of at least 100; until then the comic stays
							// open hour after hour.
							if ( comicAddParamObj_ == null && colZero 
									&& 100 <= pol 
									&& 100 <= comic.coledRate_ ) { 
								ap_.player.createSpeedBoost_[ 0 ] = 0; 
								ap_.player.createSpeedBoost_[ 1 ] = 0; 
								comic.createEndFlag_ = 0; 
								for ( Int32 i = 0; i < comic.planExeHistory_.Length; i++ ) { 
									comic.planExeHistory_[ i ] = 1; 
								}
								ap_.player.createStep_ = 0; 
								comic.ParamMoveReset (); 
								comic.param_[ 4 ] = ap_.GetColPopular( comic ); 

								Int32 combiTypeT = 
			  						script.ComicData.combiList[ comic.setting_[ 1 ] ] 
			  											[ comic.setting_[ 2 ] ]; 
								Int32 colMulP = 0;  
								// The pairing shifts popularity by +40, +20, -20 or -40 percent.
								// For example, base 500 with pairing 1 adds 100, giving 600.
								if ( combiTypeT == 2 ) { 
									colMulP = 40; 
								} 
								if ( combiTypeT == 1 ) { 
									colMulP = 20; 
								} 
								if ( combiTypeT == -1 ) { 
									colMulP = -20; 
								}
								if ( combiTypeT == -2 ) { 
									colMulP = -40; 
								} 
								Int32 addPopular = comic.param_[ 4 ] * colMulP / 100; 

								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "完成時人気量=" + comic.param_[4] ); 
								}
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( 
										"相性合算人気量=" + ( comic.param_[4] + addPopular ) ); 
								}
								comic.param_[ 4 ] += addPopular; 
								comic.planStep_ = 0; 
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "step=" + comic.planStep_ ); 
								}

								// Every desk loses its paper stack and is marked for writing
								// again.
								Vector rObjList = ap_.GetRoomAllObj(); 
								for ( Int32 j = 0; j < rObjList.Size (); j++ ) { 
									RoomObject rObj = ( RoomObject )rObjList.ElementAt( j ); 
									if ( rObj.defType == 0 ) { 
										rObj.writingPaperCount_ = Int32.MinValue; 
										rObj.writingOnDeskFlag_ = 1; 
									}
								}
								// Assistants drop back to ASSI_MODE_NONE, so AssistantCreatePro
								// stops reporting work until they are called again.
								for ( Int32 j = 0; j < ap_.human_.Size (); j++ ) { 
									Human h = ( Human )ap_.human_.ElementAt( j ); 
									if ( h.GetDefType () == Human.DEF_TYPE_ASSISTANT ) { 
										h.assiMode_ = Human.ASSI_MODE_NONE; 
									}
								}
										
								script.ComicData theme = ap_.comTheme_[ comic.setting_[ 1 ] ]; 
								script.ComicData stage = ap_.comStage_[ comic.setting_[ 2 ] ]; 
								
								Int32 getInfoBase = 0; 

								// True when serialNum_ is a positive multiple of 5; it grants the
								// volume bonus for a theme or stage that did not level up.
								Boolean tenthFlag = 
									comic.serialNum_ > 0 && comic.serialNum_ % 5 == 0; 
								Boolean upThemeFlag = false; 
								Boolean upStageFlag = false; 
								// Each completed comic counts toward the theme level; reaching
								// LvUpTable[Lv] raises the level and restarts the count. Each
								// level-up adds 1 experience base for volume under 50, or 2
								// otherwise.
								theme.createNum++; 
								if ( theme.Lv < script.ComicData.LvUpTable.Length 
										&& script.ComicData.LvUpTable[ theme.Lv ] <= theme.createNum ) { 
									theme.Lv++; 
									theme.createNum = 0; 
									upThemeFlag = true; 
									if ( theme.volume < 50 ) { 
										getInfoBase += 1; 
									} else { 
										getInfoBase += 2; 
									}
								}
								if ( tenthFlag && ! upThemeFlag ) { 
									if ( theme.volume < 50 ) { 
										getInfoBase += 1; 
									} else { 
										getInfoBase += 2; 
									}
								}
								stage.createNum++; 
								if ( stage.Lv < script.ComicData.LvUpTable.Length 
										&& script.ComicData.LvUpTable[ stage.Lv ] <= stage.createNum ) { 
									stage.Lv++; 
									stage.createNum = 0; 
									upStageFlag = true; 
									if ( stage.volume < 50 ) { 
										getInfoBase += 1; 
									} else { 
										getInfoBase += 2; 
									}
								}
								if ( tenthFlag && ! upStageFlag ) { 
									if ( stage.volume < 50 ) { 
										getInfoBase += 1; 
									} else { 
										getInfoBase += 2; 
									}
								}
								// A positive affinity of the theme and of the stage with the
								// setting each add one count, so a comic adds 0 to 2 to the
								// setting's counter.
								if ( 0 < theme.affinity[ ap_.player.myRoad_ ][ comic.setting_[ 0 ] ] ) { 
									ap_.comSetting_[ ap_.player.myRoad_ ] 
											.settingCreateNum[ comic.setting_[ 0 ] ] ++; 
								}
								if ( 0 < stage.affinity[ ap_.player.myRoad_ ][ comic.setting_[ 0 ] ] ) { 
									ap_.comSetting_[ ap_.player.myRoad_ ] 
											.settingCreateNum[ comic.setting_[ 0 ] ] ++; 
								}
								Int32 createNum 
									= ap_.comSetting_[ ap_.player.myRoad_ ] 
											.settingCreateNum[ comic.setting_[ 0 ] ]; 
								Int32 settingLv 
									= ap_.comSetting_[ ap_.player.myRoad_ ] 
											.settingLv[ comic.setting_[ 0 ] ]; 
								// Reaching settingLvUpTable[level] raises the setting level,
								// resets its count and queues a popup message.
								if ( settingLv < script.ComicData.settingLvUpTable.Length 
										&& script.ComicData.settingLvUpTable[ settingLv ] <= createNum ) { 
									ap_.comSetting_[ ap_.player.myRoad_ ] . 
											settingLv[ comic.setting_[ 0 ] ] ++; 
									ap_.comSetting_[ ap_.player.myRoad_ ] . 
											settingCreateNum[ comic.setting_[ 0 ] ] = 0; 
									String settingName = ap_.comSetting_[ 
											ap_.player.myRoad_ ].settingName[ comic.setting_[ 0 ] ]; 
									ap_.popUpMessasge.AddElement( 
										resource.EventWindow.CreatePopUpMessage( -1, 
											ap_.player.headID_, ap_.player.bodyID_, 
												system.KairoText.LT( "", settingName ), 
												0, 0 ) ); 
								}

								ap_.player.settingFirstFlag_[ comic.setting_[ 0 ] ] = 1; 

								// Every publisher deadline extension on the current road is
								// cleared.
								for ( Int32 i = 0; 
										i < ap_.publishData_[ ap_.player.myRoad_ ].Length; 
										i++ ) { 
									ap_.publishData_ 
											[ ap_.player.myRoad_ ][ i ].deadLinePlus_ = 0; 
								}
								// Both branches set actionState[1] to 1, which makes
								// ForwardClockProcess switch to rest mode on the next tick.
								if ( ap_.player.createType_ == 2 ) { 
									ap_.subEvent.AddElement( 
										resource.EventWindow.CreateSerialBalloon( -1, pos_ ) ); 
									ap_.player.actionState[ 1 ] = 1; 
									if ( ap_.CheckExeEvent( 87 ) ) { 
										ap_.ExeFixedEvent( 87 ); 
									} 
								} else {
									ap_.player.createAllNum_++;	//累計作成数
									ap_.subEvent.AddElement( 
										resource.EventWindow.CreateWritingCompleteWindow( -1, null ) ); 
									ap_.player.actionState[ 1 ] = 1; 

									// The list is kept at 1000 entries: the oldest comic is
									// removed, after a pending result is resolved through the game
									// scene when its state is 2 or 9.
									if (999 < ap_.comicList_.Size()) {
										if ( ap_.CheckExeEvent( 56 ) ) { 
											ap_.ExeFixedEvent( 56 ); 
										} 
										resource.Comic outed = (resource.Comic)ap_.comicList_.ElementAt (0); 
										if ( outed.comicState_ == 2 || outed.comicState_ == 9 ) { 
											if (outed.comicState_ == 2) { 
												if ( main.AppData.DEBUG_INFO ) { 
													bririlin.unity.util.Log.Info( outed.createID_ + "作目 特殊投稿判定" ); 
												} 
												form.GameScene g = (form.GameScene)(object)mySystem.ui.CanvasEx.GetExeProcess( gc_ ); 
												g.Pro15Hour( outed ); 
											} 
											if (outed.comicState_ == 9) { 
												if ( main.AppData.DEBUG_INFO ) { 
													bririlin.unity.util.Log.Info( outed.createID_ + "作目 特殊読切判定" ); 
												} 
												form.GameScene g = (form.GameScene)(object)mySystem.ui.CanvasEx.GetExeProcess( gc_ ); 
												g.ProReadOneResult( outed ); 
											}
										}
										
										ap_.comicList_.RemoveElementAt(0); 
									}
								}
								// Example: a base of 2 becomes 6 experience. With setting_[3] 40
								// and stateList[20] 20, the bonus is (6 / 2 + 1) * 2.0 = 8, and a
								// second grant of 3 + 8 = 11 follows.
								getInfoBase *= 3; 
								if ( 0 < getInfoBase ) {
									ap_.subEvent.AddElement( 
										resource.EventWindow.CreateGetExp( -1, getInfoBase, 
											String.Empty ) ); 
									ap_.player.stateList[ 13 ] += getInfoBase; 
									Int32 addRead 
										= (Int32)( ( getInfoBase / 2 + 1 ) 
												* ( comic.setting_[ 3 ] 
													/ (Single)ap_.player.stateList[ 20 ] ) ); 
									if ( 0 < addRead ) { 
										Int32 plusTot = ( getInfoBase / 2 ) + addRead; 
										ap_.subEvent.AddElement( 
											resource.EventWindow.CreateGetExp( -1, plusTot, 
												system.KairoText.LT( 
													"さらに…\n投入知識 <0> ボーナス", 
													comic.setting_[ 3 ] ) ) ); 
										ap_.player.stateList[ 13 ] += plusTot; 
									} 
								}
							}
						} 
					} 
				}
			}  
		
		}

		/// <summary>就寝モード
		/// </summary>
		private void ProSleepMode() {
			
			// Step 0: the player walks to bed and then sleeps; anyone else walks to the nearest
			// enabled entrance and ends at step 2.
			if ( commonStep_ == 0 ) { 
				if ( defType_ == DEF_TYPE_PLAYER ) { 
					ScrGoBed(); 
					commonStep_ = 1; 
				} else { 
					// A farewell balloon is set only at return time and when GetRandInt(gc_, 100)
					// is 30 or less.
					if ( mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) <= 30 ) {
						if (ap_.player.CheckReturnTime ()) {
							ObjectBase.BALLOON[] tmp = { 
								ObjectBase.BALLOON.SAYONARA, ObjectBase.BALLOON.TUKARETA, 
								ObjectBase.BALLOON.OTUKARESAMA }; 
							this.SetBalloon( 
								tmp[ mySystem.ui.CanvasEx.GetRandInt( gc_, tmp.Length ) ] ); 
						}
					}
					// Nearest enabled door (defType 5 with doorEnableFlag_ 0) by squared pixel
					// distance from the foot point.
					Vector v = ap_.GetRoomAllObj(); 
					RoomObject minObj = null; 
					Int32 x = pos_.x / 4096 + 12; 
					Int32 y = pos_.y / 4096 + Human.BODY_H; 
					Int32 min = Int32.MaxValue; 
					for ( Int32 i = 0; i < v.Size (); i++ ) { 
						RoomObject obj = ( RoomObject )v.ElementAt( i ); 
						if ( obj.defType == 5 
								&& obj.doorEnableFlag_ == 0 ) { /* == 玄関 */  
							Int32 diffX = obj.humanPos_.x - x; 
							Int32 diffY = obj.humanPos_.y - y; 
							Int32 tmpMin = diffX * diffX + diffY * diffY; 
							if ( tmpMin < min ) { 
								min = tmpMin; 
								minObj = obj; 
							}
						}
					}
					SetNextAnime( minObj, false ); 
					walkGoalPos_ = new mySystem.lib.geom.Vector2D( minObj.humanPos_ ); 
					moveScrNum_ = MOVE_SCR_MOVE_START; 
					if ( rootHistory_ != null ) { 
						for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
							rootHistory_[ i ] = 1; 
						}
					}
					commonStep_ = 2; 
				}
			} else if ( commonStep_ == 1 ) { 
				
				// Each tick while asleep restores physical points through ScrSleep and keeps
				// actionState at STATE_SLEEPING.
				ScrSleep(); 
				this.actionState = STATE_SLEEPING; 
				nextActionState = STATE_NONE; 
				
			} else if ( commonStep_ == 2 ) { 
				
				// After arriving at the door, the character is marked out of the house and hidden
				// behind a wait staggered by arrayID_.
				if ( moveScrNum_ == MOVE_SCR_NONE ) { 
					moveWait_ = ( arrayID_ + 1 ) * 5; 
					actionState = STATE_OUT_HOME; 
					nextActionState = STATE_NONE; 
					
				} 
				
			}
		}

		/// <summary>休憩モード
		/// </summary>
		private void ProRestMode () {

			// The player always runs the rest cycle; an assistant runs it only while standing, so
			// the steps below never interrupt its walk.
			if ( defType_ == DEF_TYPE_PLAYER 
					|| ( defType_ == DEF_TYPE_ASSISTANT && moveScrNum_ == MOVE_SCR_NONE ) ) {

				if ( commonStep_ == 0 ) { 
					errLine_ = 0; 

					// 朝の挨拶
					if ( ap_.player.CheckMorning () ) { 
						// In rest mode the greeting has a higher chance and shows after a wait of
						// 5 with a life of 20.
						assiGoingWorkFlag_ = 0; 
						if ( mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) <= 40 ) {
							ObjectBase.BALLOON[] tmp = {  
								ObjectBase.BALLOON.OHAYOU, ObjectBase.BALLOON.IIASADA, 
								ObjectBase.BALLOON.MUNYA_MUNYA }; 
							this.SetBalloon( 
								tmp[ mySystem.ui.CanvasEx.GetRandInt( gc_, tmp.Length ) ], 
								20, 5 ); 
						}
					}

					errLine_ = 1; 
					// Coming back from an object passes true; restModeReturnDesk_ is then re-armed
					// to 1.
					ScrGoDesk( restModeReturnDesk_ == 0 ); 
					restModeReturnDesk_ = 1; 

					// The desk wait starts between 30 and 60 and loses 10 per forward minute in
					// ScrDeskWait.
					restModeDeskWaitTime_ = mySystem.ui.CanvasEx.GetRand( gc_, 30, 60 ); 
					commonStep_ = REST_MODE_DESK_WAIT; 

					// If any object is marked with watchPlayerFlag_ 0, the player skips the desk
					// wait and heads straight to it.
					Boolean tmpFlag = false; 
					if ( defType_ == DEF_TYPE_PLAYER ) { 
						Vector v = ap_.GetRoomAllObj(); 
						for ( Int32 i = 0; i < v.Size (); i++ ) { 
							RoomObject obj = ( RoomObject )v.ElementAt( i ); 
							if ( obj.watchPlayerFlag_ == 0 ) { 
								tmpFlag = true; 
							}
						}
					}
					if ( tmpFlag ) { 
						ScrGoSome( true ); 
						commonStep_ = REST_MODE_SOME_MOVE; 
					}

					errLine_ = 2; 
				} else if ( commonStep_ == REST_MODE_DESK_WAIT ) { 
					
					errLine_ = 0; 

					assiGoingWorkFlag_ = 1; 

					// While seated the character reports STATE_ON_DESK; ScrDeskWait returns true
					// once the wait runs out.
					actionState = STATE_ON_DESK; 
					if ( ScrDeskWait () ) { 
						commonStep_ = REST_MODE_GO_SOME; 
					}

					errLine_ = 1; 

				} else if ( commonStep_ == REST_MODE_GO_SOME ) { 
					
					ScrGoSome( true ); 
					// The visit lasts between 180 and 240, or exactly 180 when the chosen object
					// has defType 0.
					restModeSomeMoveTime_ = mySystem.ui.CanvasEx.GetRand( gc_, 180, 240 ); 
					RoomObject tmpObj = 
						ap_.GetRoomObj( 
							watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
					if ( tmpObj.defType == 0 ) { 
						restModeSomeMoveTime_ = 180; 
					}
					commonStep_ = REST_MODE_SOME_MOVE; 
					
				} else if ( commonStep_ == REST_MODE_SOME_MOVE ) { 
					
					actionState = STATE_NEAR_SOME; 
					nextActionState = STATE_NONE; 
					RoomObject obj = 
						ap_.GetRoomObj( 
							watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
					// When the visit ends, the object is unlocked and the cycle restarts at step 0
					// with a return to the desk.
					if ( ScrSomeMove() ) { 
						obj = 
							ap_.GetRoomObj( 
								watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
						if ( obj != null ) { 
							obj.watchLockFlag_ = 1; 
						}
						restModeBalloon_ = ObjectBase.BALLOON.MAX; 
						restModeReturnDesk_ = 0; 
						commonStep_ = 0; 
					}
				}
				// A step change clears the walk-point history once, so the route planner does not
				// carry old visited marks into the new walk.
				if ( restModeOldStep_ != commonStep_ ) { 
					restModeOldStep_ = commonStep_; 
					if ( rootHistory_ != null ) { 
						for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
							rootHistory_[ i ] = 1; 
						}
					}
				}
			}
		}

		#endregion ================ 処理

		#region ==================== 状態変更
		
		/// <summary>机のオブジェクトを得る（自分の所有している机
		/// </summary>
		/// <returns>反映する机のオブジェクト</returns>
		private RoomObject GetMyDesk() {
			// Returns the first defType 0 object registered to this character (Int32.MaxValue for
			// the player, assistantID_ otherwise), or null if there is none.
			Vector v = ap_.GetRoomAllObj ();
			for ( Int32 i = 0; i < v.Size (); i++ ) { 
				RoomObject obj = ( RoomObject )v.ElementAt( i ); 
				if ( obj.defType == 0 ) { 
					if ( defType_ == DEF_TYPE_PLAYER ) { 
						if ( obj.deskRegistNum_ == Int32.MaxValue ) { 
							return obj; 
						}
					} else { 
						if ( obj.deskRegistNum_ == assistantID_ ) { 
							return obj; 
						}
					}
				}
			}
			return null; 
		}

		/// <summary>机に向かう状態にする
		/// </summary>
		/// <param name="flag">歩みだすかどうか</param>
		public void ScrGoDesk( Boolean flag ) {
			// The player walks to the first defType 3 object in the room with attribute 3 or 7;
			// every defType 3 and 0 object in that room is then registered to the player.
			if ( defType_ == DEF_TYPE_PLAYER ) { 
				Room room = SetWalkPoint( 3, 3 ); 
				for ( Int32 i = 0; i < room.obj_.Length; i++ ) { 
					if ( room.obj_[ i ].defType == 3 || room.obj_[ i ].defType == 0 ) { 
						room.obj_[ i ].deskRegistNum_ = Int32.MaxValue; 
					}
				}
			} else { 
				// An assistant walks to the defType 3 object registered to its assistantID_ in a
				// room with attribute 4; if none is found, no walk starts.
				Room room = null; 
				for ( Int32 i = 0; i < ap_.room_.Length; i++ ) { 
					for ( Int32 j = 0; j < ap_.room_[i].Length; j++ ) { 
						if ( ap_.room_[i][j] != null 
								&& ap_.room_[i][j].attribute_ == 4 ) { 
							room = ap_.room_[i][j]; 
							for ( Int32 k = 0; k < room.obj_.Length; k++ ) { 
								RoomObject obj = room.obj_[ k ]; 
								if ( obj.defType == 3 ) { 
									if ( obj.deskRegistNum_ == assistantID_ ) { 
										SetNextAnime( obj, false ); 
								    	walkGoalPos_ = new mySystem.lib.geom.Vector2D( obj.humanPos_ ); 
										moveScrNum_ = Human.MOVE_SCR_MOVE_START; 
										return; 
									}
								}
							}
						}
					}
				}
			}
			
		}

		/// <summary>机に向かった状態から待機状態にするまで
		/// </summary>
		/// <returns>終了したかどうか</returns>
		private Boolean ScrDeskWait () {
			// Seated characters stop the drawing pose and go back to sitting while they wait.
			if ( animState_ == ANIM_RIGHT_DRAW ) { 
				this.ChangeAnimeState( ANIM_RIGHT_SIT ); 
			}
			if ( animState_ == ANIM_LEFT_DRAW ) { 
				this.ChangeAnimeState( ANIM_LEFT_SIT ); 
			}

			// Once the wait is at 50 or less the head is kept facing forward.
			Boolean forwardFlag = false; 
			if ( restModeDeskWaitTime_ <= 50 ) {
				forwardFlag = true; 
			}
			HeadAngleChange( forwardFlag ); 

			// The wait only counts down in allowed hours, taken from the life-rhythm state
			// (ap_.lifeRyhthm_ once writing has ended). States 2 and 3 stop after hour 19; for
			// example, hour 20 gives 21 - 20 - 2 = -1, so the character stays at the desk. State 1
			// stops after hour 22, and state 0 from hour 1 to 8.
			Boolean retFlag = true; 
			Int32 tmpState = ap_.player.stateList [ 9 ]; 
			if ( ap_.player.actionState [ 1 ] == 1 ) { 
				tmpState = ap_.lifeRyhthm_;
			}
			if ( tmpState == 2 || tmpState == 3 ) { 
				if ( 21 - ap_.player.stateList[resource.Player.STATE_HOUR] - 2 < 0 ) { 
					retFlag = false; 
				}
			}
			if ( tmpState == 1 && 
					24 - ap_.player.stateList[resource.Player.STATE_HOUR] - 2 < 0 ) { 
				retFlag = false; 
			}
			if ( tmpState == 0 ) { 
				Int32 tmpS = ap_.player.stateList[resource.Player.STATE_HOUR]; 
				if ( 1 <= tmpS && tmpS < 9 ) { 
					retFlag = false; 
				}
			}
			if ( retFlag && ap_.player.GetForwardMinute () != 0 ) { 
				restModeDeskWaitTime_ -= 10; 

				// 吹き出し 
				if ( 100 <= restModeDeskWaitTime_ 
						&& restModeDeskWaitTime_ < 200 ) {
					// A "no stock" balloon is shown when the player has request state 1, or state
					// 2 with no serial, and no comic is in state 4; otherwise there is a random
					// chance of another balloon. Both apply only while the wait is between 100 and
					// 199.
					Boolean flag = false; 
					if ( 	defType_ == DEF_TYPE_PLAYER && 
							ap_.player.requestIndex_ != Int32.MinValue && 
						 	ap_.player.requestState_[ ap_.player.requestIndex_ ] != 0 ) { 
						if ( ap_.player.requestState_[ ap_.player.requestIndex_ ] == 1 ) { 
							flag = true; 
						}
						if ( 	ap_.player.requestState_[ ap_.player.requestIndex_ ] == 2 && 
						 		ap_.player.serialIndex_ == Int32.MinValue ) {
							flag = true; 
						}
						if ( flag ) { 
							for ( Int32 i = 0; i < ap_.comicList_.Size (); i++ ) { 
								resource.Comic cLis = ( resource.Comic )ap_.comicList_.ElementAt( i ); 
								if ( cLis.comicState_ == 4 ) { 
									flag = false; 
								}
							}
						}
					}
					if ( flag && 
							this.balloonType_ == ObjectBase.BALLOON.MAX ) { 
						SetBalloon( ObjectBase.BALLOON.STOCK_NAI ); 
					} else if ( this.balloonType_ == ObjectBase.BALLOON.MAX && 
							mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) <= 30 ) { 
						SetBalloon( ObjectBase.BALLOON.NANIWOSIYOU ); 
					} 
				} 
				if ( restModeDeskWaitTime_ <= 0 ) { 
					restModeDeskWaitTime_ = 0; 
					return true; 
				} 
			} 
			
			return false; 
		}

		/// <summary>気になる物に向かう状態にする
		/// </summary>
		/// <param name="flag">歩みだすかどうか</param>
		/// <returns>気になるｵﾌﾞｼﾞｪｸﾄ</returns>
		private RoomObject ScrGoSome ( Boolean flag ) {
			// errPoint marks progress for the log in the catch block; on an exception the method
			// returns whatever object had been chosen so far.
			Int32 errPoint = 0; 
			RoomObject watchDrawObj = null; 
			try {
				Vector v = ap_.GetRoomAllObj (); 
				watchDrawObj = null; 
				// Objects flagged with watchPlayerFlag_ 0 take priority for the player; the last
				// such object in the list wins.
				if ( defType_ == DEF_TYPE_PLAYER ) { 
					for ( Int32 i = 0; i < v.Size(); i++ ) { 
						RoomObject obj = ( RoomObject )v.ElementAt( i ); 
						if ( obj.watchPlayerFlag_ == 0 ) { 
							watchDrawObj = obj; 
						}
					} 
				} 

				errPoint = 1; 
				Int32 min = Int32.MaxValue; 
				if ( watchDrawObj == null ) { 
					RoomObject minObj = null; 
					// When the desk-visit count has run out, it is re-rolled to 3–6, and the
					// least-watched type among free (watchLockFlag_ 1) objects of defType 2 or 3
					// is picked by the player's total watch count.
					if ( deskWatchCount_ < 0 ) { 
						deskWatchCount_ = mySystem.ui.CanvasEx.GetRand( gc_, 3, 6 ); 

						for ( Int32 i = 0; i < v.Size(); i++ ) { 
							RoomObject obj = ( RoomObject )v.ElementAt( i ); 
							if ( obj.watchLockFlag_ == 1 && obj.watchPlayerFlag_ == 1 ) { 
								if ( obj.defType == 2 || obj.defType == 3 ) { 
									Int32 tmp = 
										ap_.player.watchItemAllTime 
													[ obj.defType ][ obj.objType_ ]; 

									// A defType 3 object uses the watch count of the object just
									// before it in the list, and it must belong to this character.
									if ( obj.defType == 3 ) { 
										RoomObject obj2 = ( RoomObject )v.ElementAt( i - 1 ); 
										tmp = 
											ap_.player.watchItemAllTime 
														[ obj2.defType ][ obj2.objType_ ]; 
									}

									Boolean tmpFlag = false; 
									if ( obj.defType == 3 ) { 
										if ( defType_ == DEF_TYPE_PLAYER ) { 
											tmpFlag = obj.deskRegistNum_ == Int32.MaxValue; 
										} else { 
											tmpFlag = obj.deskRegistNum_ == assistantID_; 
										}
									} else { 
										tmpFlag = true; 
									}

									if ( tmp < min && tmpFlag ) { 
										min = tmp; 
										minObj = obj; 
									}
								}
							}
						} 
					} else { 
						// Otherwise the count drops by one and the first defType 3 object sets the
						// type to visit.
						deskWatchCount_--; 
						for ( Int32 i = 0; i < v.Size(); i++ ) { 
							RoomObject obj = ( RoomObject )v.ElementAt( i ); 
							if ( obj.defType == 3 ) { 
								minObj = obj; 
								break; 
							}
						}
					}
					errPoint = 2; 
					// All free objects of the picked defType and objType that this character may
					// use are gathered, and one is drawn at random.
					Vector vec = new Vector(); 
					for ( Int32 i = 0; i < v.Size(); i++ ) { 
						RoomObject obj = ( RoomObject )v.ElementAt( i ); 
						if ( obj.watchLockFlag_ == 1 && obj.watchPlayerFlag_ == 1 
								&& minObj.defType == obj.defType 
								&& minObj.objType_ == obj.objType_ ) { 
							Boolean tmpFlag = false; 
							if ( obj.defType == 3 ) { 
								if ( defType_ == Human.DEF_TYPE_PLAYER ) { 
									tmpFlag = obj.deskRegistNum_ == Int32.MaxValue; 
								} else { 
									tmpFlag = obj.deskRegistNum_ == assistantID_; 
								}
							} else { 
								tmpFlag = true; 
							}
							if ( tmpFlag ) { 
								vec.AddElement( obj ); 
							}
						}
					} 

					watchDrawObj = ( RoomObject )vec.ElementAt( 
						mySystem.ui.CanvasEx.GetRandInt( gc_, vec.Size() ) ); 
					errPoint = 3; 
				}
				errPoint = 4; 
				// The goal is the object's stand point, and the object is locked (watchLockFlag_
				// 0) after its anim is chosen. MoveProcess runs once right away, so the walk
				// starts on this tick.
				if ( flag && watchDrawObj != null ) { 

					SetNextAnime( watchDrawObj, true ); 
					this.walkGoalPos_ = new mySystem.lib.geom.Vector2D( watchDrawObj.humanPos_ );
					this.watchObjRoomPos_.Copy( watchDrawObj.roomPos_ ); 
					this.watchObjIndex_ = watchDrawObj.arrayID_; 
					watchDrawObj = 
						ap_.GetRoomObj( 
							watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
					watchDrawObj.watchLockFlag_ = 0; 

					moveScrNum_ = Human.MOVE_SCR_MOVE_START; 

					MoveProcess (); 
				}
				errPoint = 5; 
			} catch ( System.Exception e ) { 
				bririlin.unity.util.Log.Info( "scrGoSome err line=" + errPoint );
				bririlin.unity.util.Log.Info( e ); 
			}
			return watchDrawObj; 
		}

		/// <summary>目的のｵﾌﾞｼﾞｪｸﾄに移るまで
		/// </summary>
		/// <returns>移り終わったかどうか</returns>
		private Boolean ScrSomeMove () {

			try {

			errLine_ = 111; 
			// The watched object is looked up again on each tick by room position and index.
			RoomObject obj = 
				ap_.GetRoomObj( 
					watchObjRoomPos_.x, watchObjRoomPos_.y, watchObjIndex_ ); 
			errLine_ = 112; 
			Int32 returnTime = ap_.player.GetReturnTime (); 
			errLine_ = 113; 
			// Watch progress as a percentage of the 640-minute cycle. For example, 128 minutes is
			// 20%.
			Int32 percent = watchItemTime_[obj.defType][obj.objType_] * 100 / 640; 
			errLine_ = 114; 
			// Early in a visit (progress at most 20%, at least 50 left on the timer, return time
			// at least 2), the character may comment once per visit.
			if ( 2 <= returnTime && percent <= 20 && 50 <= restModeSomeMoveTime_ ) { 
				Boolean tmpFlag = false; 
				if ( defType_ == Human.DEF_TYPE_PLAYER && 
						defType_ == Human.DEF_TYPE_PLAYER && 
						ap_.player.requestIndex_ != Int32.MinValue && 
						ap_.player.requestState_[ ap_.player.requestIndex_ ] != 0 ) { 
					if ( ap_.player.requestState_[ ap_.player.requestIndex_ ] == 1 ) { 
						tmpFlag = true; 
					}
					if ( ap_.player.requestState_[ ap_.player.requestIndex_ ] == 2 && 
							ap_.player.serialIndex_ == Int32.MinValue ) {
						tmpFlag = true; 
					}
					if ( tmpFlag ) { 
						for ( Int32 i = 0; i < ap_.comicList_.Size (); i++ ) { 
							resource.Comic cLis = ( resource.Comic )ap_.comicList_.ElementAt( i ); 
							if ( cLis.comicState_ == 4 ) { 
								tmpFlag = false; 
							}
						}
					}
				}
				// An 80% roll picks a comment from the object's touchWord list, replaced by "no
				// stock" when a request is pending; a failed roll stores -99 so no further roll
				// happens this visit.
				if ( restModeBalloon_ == ObjectBase.BALLOON.MAX ) {
					if ( mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) <= 80 ) { 
						restModeBalloon_ = GetBalloonType( obj.defType, obj.objType_ ); 
						if ( ! tmpFlag ) { 
							this.SetBalloon( restModeBalloon_ ); 
						} else { 
							this.SetBalloon( ObjectBase.BALLOON.STOCK_NAI ); 
						}
					} else { 
						restModeBalloon_ = (ObjectBase.BALLOON)( -99 ); 
					}
				}
			}

			// ----------

			errLine_ = 1; 
			// The grip-wait poses play once; after the last frame the character switches to a
			// standing pose and that tick ends without counting watch time.
			if ( animState_ == ANIM_GRIP_WAIT_DOWN || animState_ == ANIM_GRIP_WAIT_TOP ) { 
				this.animCount.Count (); 
				errLine_ = 221; 
				if ( Human.animList[ animState_ ].Length - 1 
						< this.animCount.GetPassCount() ) { 
					errLine_ = 222; 
					Int32 enemyState = ANIM_LEFT_DOWM_STOP; 
					if ( animState_ == ANIM_GRIP_WAIT_TOP ) { 
						enemyState = ANIM_RIGHT_UP_STOP; 
					}
					ChangeAnimeState( enemyState ); 
					
				}
				errLine_ = 223; 
				return false; 
			}
			// At defType 0 objects only the head turns; at other objects the animation loops,
			// restarting if the frame index is past the end.
			if ( obj.defType == 0 ) { 
				this.HeadAngleChange( false ); 
			} else { 
				errLine_ = 224; 
				if ( Human.animList[ animState_ ].Length - 1 
						< this.animCount.GetPassCount() ) { 
					this.animCount.Reset (); 
				}

				this.animCount.CountTypePassCountLoop( 
					false, animList[ animState_ ].Length - 1 );
				errLine_ = 225; 
			}
			
			errLine_ = 2; 

			// Watch time grows by 20 per forward minute, but only after any balloon has expired,
			// since FrmProcess parks balloonLife_ at Int32.MinValue then.
			if ( ap_.player.GetForwardMinute () != 0 
					&& this.balloonLife_ <= -20 ) { 
				Int32 addVal = 20; 
				if ( restModeBalloon_ == ( ObjectBase.BALLOON )( -99 ) ) { 
					addVal = 20; 
				}
				watchItemTime_[ obj.defType ][ obj.objType_ ] += addVal;  
				errLine_ = 3; 

				// Every 640 minutes, that is 32 ticks of 20, a watch cycle completes. Watch time
				// survives between visits until a cycle completes, so short visits add up.
				if ( watchItemTime_[ obj.defType ][ obj.objType_ ] % 640 == 0 ) { 

					errLine_ = 4; 
					ap_.player.watchItemAllTime[ obj.defType ][ obj.objType_ ]++; 

					errLine_ = 444; 
					script.ObjectData o = ap_.objData_[ obj.defType ][ obj.objType_ ]; 

					errLine_ = 555; 
					o.materMaxExpCount_++; 

					errLine_ = 5; 
					// Having a defType 4 object with the matching name adds 20 points to each
					// item-discovery roll below.
					Int32 theaterBonus = 0; 
					Vector v = ap_.GetRoomAllObj (); 
					for ( Int32 i = 0; i < v.Size (); i++ ) { 
						RoomObject obj2 = ( RoomObject )v.ElementAt( i ); 
						if ( obj2.defType == 4 ) { 
							if ( ap_.objData_[obj2.defType][obj2.objType_].name.Equals( "ﾌﾟﾗｲﾍﾞｰﾄｼｱﾀｰ" ) 
									|| ap_.objData_[obj2.defType][obj2.objType_].name.Equals( system.KairoText.LT( "ﾌﾟﾗｲﾍﾞｰﾄｼｱﾀｰ" ) ) ) { 
								theaterBonus = 20;
							}
						}
					}
					// Each event script entry with at least two values is a counter: after tmp[0]
					// cycles it resets and, on a roll of at most tmp[1] plus the bonus, creates
					// item tmp[2].
					for ( Int32 i = 0; i < o.eventScript.Length; i++ ) { 
						errLine_ = 11; 
						o.meterMaxCount_[ i ]++; 
						Int32[] tmp = o.eventScript[ i ]; 
						errLine_ = 12; 
						if ( 1 < tmp.Length ) { 

	                        errLine_ = 13; 
	                        if ( tmp[ 0 ] <= o.meterMaxCount_[ i ] ) { 

								errLine_ = 14; 

	                            o.meterMaxCount_[ i ] = 0; 
								if ( mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ) 
										<= tmp[ 1 ] + theaterBonus ) { 

									MySprite draw = null; 
									if ( obj.defType == 2 ) { 
										draw = RoomObject.itemDrawInfo [ ap_.objData_ [ obj.defType ] [ obj.objType_ ].imgID_ ] [ obj.angle_ ]; 
									} else if ( obj.defType == 4 ) { 
										draw = RoomObject.roomDrawInfo [0]; 
									} else { 
										draw = RoomObject.objList [ obj.defType ] [ 0 ] [ 0 ]; 
									}
									SetBalloon( ObjectBase.BALLOON.ITEM_HAKKEN ); 
									// The item appears centred on the object's sprite, using
									// sprite offset plus object position plus half the sprite
									// size, minus 8 on each axis.
									obj.item_ = ObjectBase.CreateItem( 
											tmp[ 2 ], 
											draw.x + obj.pos_.x + draw.w / 2 - 8, 
											draw.y + obj.pos_.y + draw.h / 2 - 8 );
									if ( ap_.CheckExeEvent( 48 ) ) { 
										ap_.ExeFixedEvent( 48 ); 
									} 
	                            }

	                            errLine_ = 15; 
	                        }
						}
					} 

					errLine_ = 6; 
					// Each entry of kind 8 in the object's data list grants random knowledge
					// between tmp[1] and tmp[2], shown as a param-up icon above the object; an
					// item-found balloon is not overwritten.
					foreach ( Int32[] tmp in 
							ap_.dataList_[ o.meterMaxEffect_ ] ) { 
						if ( tmp [0] == 8 ) { 
							Int32 val = mySystem.ui.CanvasEx.GetRand( 
								gc_, tmp [ 1 ], tmp [ 2 ] ); 
							Int32 tmpX = 0, tmpY = 0; 
							if ( obj.defType != 0 ) {
								tmpX = obj.pos_.x + 10; 
								tmpY = obj.pos_.y - 64; 
							} else {
								if ( obj.angle_ == 2 ) { 
									tmpX = obj.pos_.x - 16; 
									tmpY = obj.pos_.y - 62; 
								} else {
									tmpX = obj.pos_.x - 16; 
									tmpY = obj.pos_.y - 62; 
								}
							}
							if ( balloonType_ 
									!= ObjectBase.BALLOON.ITEM_HAKKEN ) { 
								this.SetBalloon( 
									ObjectBase.BALLOON.TISHIKI_GET, 
									20, 7 ); 
							}
							ap_.moveIcon_.AddElement( 
								ObjectBase.CreateParamUpObj( 
									2, 
									val, 
									tmpX, 
									tmpY, 
									0 ) ); 
						}
					} 
					// Watch time returns to 0 and the visit ends as soon as a cycle completes.
					watchItemTime_[ obj.defType ][ obj.objType_ ] = 0; 
          			errLine_ = 7; 
					return true; 
				} else { 
					// An ordinary object shortens the visit by 10 per minute. An object flagged
					// for the player holds the timer at 1, so that visit lasts until a watch cycle
					// completes.
					if ( obj.watchPlayerFlag_ == 1 ) { 
						this.restModeSomeMoveTime_ -= 10; 
					} else { 
						this.restModeSomeMoveTime_ = 1; 
					}
					if ( restModeSomeMoveTime_ <= 0 ) {
						return true; 
					} 
				} 
			}
			} catch ( System.Exception e ) { 
				// Any failure is logged with the last errLine_ and treated as not finished.
				bririlin.unity.util.Log.Info( "scrSomeMove errLine=" + errLine_ );
				bririlin.unity.util.Log.Info( e ); 
			}
			return false; 
		}

		/// <summary>布団に向かう
		/// </summary>
		private void ScrGoBed() {
			// The bed is the defType 1 object in the room with attribute 2 (or 7).
			SetWalkPoint( 2, 1 ); 
		}

		#endregion ================ 状態変更

		#region ==================== 移動
		/// <summary>移動処理
		/// </summary>
		/// <returns>移動中かどうか</returns>
		public Boolean MoveProcess () {
			// Collects diagnostic text for the failure paths below. The method returns true while
			// walking or waiting and false once the walk is over.
			String errInfo = String.Empty; 
			// The walk animation advances on every call while a walk is active, even on ticks
			// spent waiting.
			if ( moveScrNum_ != MOVE_SCR_NONE ) { 
				animCount.CountTypePassCountLoop( 
					false, animList[ animState_ ].Length - 1 );
			}
			Int32 step = 0; 
			try {
				if ( moveScrNum_ == MOVE_SCR_MOVE_START ) { 
					// Each new route restarts the slow start in Move.
					moveStartWait_ = 3; 
					if ( walkGoalPos_ == null ) { 
						return true; 
					}

					// Assistants do not count down their start delay during sleep time.
					if ( defType_ == DEF_TYPE_ASSISTANT ) { 
						if ( !  ap_.player.CheckSleepTime () ) { 
							moveWait_--; 
						}
					} else { 
						moveWait_--; 
					}

					if ( 0 < moveWait_ ) { 
						return true; 
					}
					moveWait_ = 0; 

					step = 1; 

					mySystem.lib.geom.Vector2D footPos = GetFootPos(); 
					mySystem.lib.geom.Vector2D goalArrayPos = 
						ap_.GetRoomArrayPos( walkGoalPos_.x, walkGoalPos_.y ); 
					mySystem.lib.geom.Vector2D posArrayPos = 
						ap_.GetRoomArrayPos( footPos.x, footPos.y ); 

					if ( main.AppData.DEBUG_INFO ) { 
						if ( footPos == null ) { 
							if ( main.AppData.DEBUG_INFO ) { 
								bririlin.unity.util.Log.Info( "foot null" ); 
							}
						}
						if ( goalArrayPos == null ) { 
							if ( main.AppData.DEBUG_INFO ) { 
								bririlin.unity.util.Log.Info( "goal null" ); 
							}
							if ( main.AppData.DEBUG_INFO ) { 
								bririlin.unity.util.Log.Info( "x=" + walkGoalPos_.x + "y=" + walkGoalPos_.y ); 
							}
						}
						if ( posArrayPos == null ) { 
							if ( main.AppData.DEBUG_INFO ) { 
								bririlin.unity.util.Log.Info( "Apos null" ); 
							}
						}
					}

					step = 1; 

					Int32 diffX = walkGoalPos_.x - footPos.x; 
					Int32 diffY = walkGoalPos_.y - footPos.y; 
					// Straight-line distance in pixels chooses the speed band used by Move.
					Int32 spring = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY ); 
					if ( 200 < spring ) { 
						speedType_ = SPEED_L; 
					} else if ( 100 < spring ) { 
						speedType_ = SPEED_M; 
					} else { 
						speedType_ = SPEED_S; 
					}

					step = 2; 

					// Goal in the same room: start from the nearest walk point and aim at the walk
					// point nearest the goal.
					if ( goalArrayPos.x == posArrayPos.x && goalArrayPos.y == posArrayPos.y ) { 

						step = 3; 

						this.rootNextPos_ 
							= GetNearPoint( footPos.x, footPos.y );
						Room room = ap_.GetRoom( posArrayPos.x, posArrayPos.y ); 
						Int32 min = Int32.MaxValue; 
						foreach ( mySystem.lib.geom.Vector2D p in main.AppData.roomWalkPos[ room.roomType_ ] ) { 
								
							Int32 walkX = walkGoalPos_.x - ( p.x + room.pos_.x );  
							Int32 walkY = walkGoalPos_.y - ( p.y + room.pos_.y );  
							Int32 walkDist = mySystem.ui.CanvasEx.Sqrt( gc_, walkX * walkX + walkY * walkY ); 
							if ( walkDist < min ) { 
								min = walkDist; 
								rootGoalPos_.x = p.x + room.pos_.x; 
								rootGoalPos_.y = p.y + room.pos_.y; 
							}
						}

						diffX = walkGoalPos_.x - footPos.x; 
						diffY = walkGoalPos_.y - footPos.y; 
						Int32 spring2 = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY ); 
						Int32 dis = 10; 
						if ( walkTargetType_ == WALK_TARGET_TYPE_HUMAN ) { 
							dis = 13; 
						}
						// Already within the arrival radius: if the nearest walk point lies behind
						// the goal direction (negative dot product), walk straight to the goal
						// instead.
						if ( spring2 <= viewArea_ * dis / 10 ) { 
							mySystem.lib.geom.Vector2D neV = 
								new mySystem.lib.geom.Vector2D( 
									rootNextPos_.x - footPos.x, rootNextPos_.y - footPos.y ); 
							mySystem.lib.geom.Vector2D neV2 = 
								new mySystem.lib.geom.Vector2D( 
									walkGoalPos_.x - footPos.x, walkGoalPos_.y - footPos.y ); 
							Int32 dot = neV.x * neV2.x + neV.y * neV2.y; 
							if ( dot < 0 ) { 
								rootNextPos_ 
									= new mySystem.lib.geom.Vector2D( 
										walkGoalPos_ ); 
							}
						} else { 
							
							// Otherwise, of the free neighbours of the current point, take the one
							// closest to rootGoalPos_ in top-view coordinates, and switch to it
							// when the nearest point lies behind it.
							min = Int32.MaxValue; 
							Int32 minIndex = Int32.MaxValue; 
							Int32[] index = main.AppData.roomWalkPosIndex[ room.roomType_ ][ moveOldArray_ ]; 
							Int32 neX = ap_.TransormTopViewX( rootGoalPos_.x, rootGoalPos_.y ); 
							Int32 neY = ap_.TransormTopViewY( rootGoalPos_.x, rootGoalPos_.y ); 
							for ( Int32 j = 1; j < index.Length; j++ ) { 
								if ( rootHistory_[ index[ j ] ] == 0 ) { 
									continue; 
								}
								mySystem.lib.geom.Vector2D walkPos
									= main.AppData.roomWalkPos[ room.roomType_ ][ index[ j ] ]; 
								Int32 topX = ap_.TransormTopViewX( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
								Int32 topY = ap_.TransormTopViewY( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
								Int32 disX = neX - topX;  
								Int32 disY = neY - topY;  
								Int32 spring3 = mySystem.ui.CanvasEx.Sqrt( gc_, disX * disX + disY * disY ); 
								if ( spring3 < min ) { 
									min = spring3; 
									minIndex = index[ j ]; 
								}
							}

							mySystem.lib.geom.Vector2D p 
								= main.AppData.roomWalkPos[ room.roomType_ ][ minIndex ]; 
							Int32 tmpX = p.x + room.pos_.x; 
							Int32 tmpY = p.y + room.pos_.y; 

							mySystem.lib.geom.Vector2D neV = 
								new mySystem.lib.geom.Vector2D( 
									rootNextPos_.x - footPos.x, rootNextPos_.y - footPos.y ); 
							mySystem.lib.geom.Vector2D neV2 = 
								new mySystem.lib.geom.Vector2D( 
									tmpX - footPos.x,  tmpY - footPos.y ); 
							Int32 dot = neV.x * neV2.x + neV.y * neV2.y; 
							if ( dot < 0 ) { 
								rootNextPos_ 
									= new mySystem.lib.geom.Vector2D( 
										tmpX, tmpY ); 
								moveOldArray_ = minIndex; 
								rootHistory_[ minIndex ] = 0; 
							}
						}
						// Move is called with addSpeed false, so this first call only sets the
						// walk animation; the position starts changing on the next tick.
						Move( rootNextPos_, true, MOVE_DEF_SPEED, false, false );
						moveScrNum_ = MOVE_SCR_MOVE_ROOM; 

						step = 4; 
					} else { 

						step = 5; 

						// Goal in another room: try directions in the order 2, 3, 0, 1, that is
						// array x-1, x+1, y-1, y+1, keeping only those toward the goal room where
						// a room exists.
						Int32 roomDiffX = goalArrayPos.x - posArrayPos.x; 
						Int32 roomDiffY = goalArrayPos.y - posArrayPos.y; 
						
						Int32[] angleList = { 2, 3, 0, 1 }; 
						for ( Int32 i = 0; i < angleList.Length; i++ ) { 

							Boolean flag = false; 
							if ( angleList[ i ] == 0 
									&& roomDiffY < 0 
									&& ap_.GetRoom( 
										posArrayPos.x, posArrayPos.y - 1 ) != null ) { 
								flag = true; 
							}
							if ( angleList[ i ] == 1 
									&& 0 < roomDiffY 
									&& ap_.GetRoom( 
										posArrayPos.x, posArrayPos.y + 1 ) != null ) { 
								flag = true; 
							}
							if ( angleList[ i ] == 2 
									&& roomDiffX < 0 
									&& ap_.GetRoom( 
										posArrayPos.x - 1, posArrayPos.y ) != null ) { 
								flag = true; 
							}
							if ( angleList[ i ] == 3 
									&& 0 < roomDiffX 
									&& ap_.GetRoom( 
										posArrayPos.x + 1, posArrayPos.y ) != null ) { 
								flag = true; 
							}

							if ( ! flag ) { 
								continue; 
							}

							Room[] roomList = new Room[ 2 ]; 
							roomList[ 0 ] = ap_.GetRoom( 
								posArrayPos.x, posArrayPos.y ); 
							roomList[ 1 ] = ap_.GetRoom( 
								posArrayPos.x + main.AppData.angleList[ angleList[ i ] ].x,
								posArrayPos.y + main.AppData.angleList[ angleList[ i ] ].y ); 

						    // check[j][k] records whether room j, the current room or the
						    // neighbour, has any walk point with walkState k + 1.
						    Boolean[][] check = JTool.MakeArray< Boolean[][] >( new Int32[] { 2, 4 } ); 
							for ( Int32 j = 0; j < check.Length; j++ ) { 
								mySystem.lib.geom.Vector2D[] checkPosList =
									main.AppData.roomWalkPos[ roomList[ j ].roomType_ ]; 
								for ( Int32 k = 0; k < checkPosList.Length; k++ ) { 
									if ( checkPosList[ k ].walkState == 1 ) {	//左
										check[ j ][ 0 ] = true; 
									}
									if ( checkPosList[ k ].walkState == 2 ) {	//右
										check[ j ][ 1 ] = true; 
									}
									if ( checkPosList[ k ].walkState == 3 ) {	//上
										check[ j ][ 2 ] = true; 
									}
									if ( checkPosList[ k ].walkState == 4 ) {	//下
										check[ j ][ 3 ] = true; 
									}
								}
							}

							// A crossing needs matching exit kinds in both rooms. For example,
							// moving to y-1 needs a walkState 1 point here and a walkState 2 point
							// in the neighbour; that neighbour point, looked up through entry 0 of
							// its roomWalkPosIndex row, becomes rootGoalPos_.
							mySystem.lib.geom.Vector2D[] roomPosList
								= main.AppData.roomWalkPos[ roomList[ 1 ].roomType_ ]; 
							rootGoalPos_ = null; 
							for ( Int32 j = 0; j < roomPosList.Length; j++ ) { 
								Int32 angle = Int32.MinValue; 
								if (    angleList[ i ] == 0  
										&& check[0][0] && check[1][1] 
										&& roomPosList[ j ].walkState == 2 ) { 
									angle = 1; 
								} else if ( angleList[ i ] == 1 
										&& check[0][1] && check[1][0] 
										&& roomPosList[ j ].walkState == 1 ) { 
									angle = 0; 
								} else if ( angleList[ i ] == 2 
										&& check[0][2] && check[1][3] 
										&& roomPosList[ j ].walkState == 4 ) { 
									angle = 3; 
								} else if ( angleList[ i ] == 3 
										&& check[0][3] && check[1][2] 
										&& roomPosList[ j ].walkState == 3 ) { 
									angle = 2; 
								}
								if ( angle != Int32.MinValue ) { 
									Int32 index = main.AppData.roomWalkPosIndex 
										[ roomList[ 1 ].roomType_ ][ j ][ 0 ]; 
									rootGoalPos_ = new mySystem.lib.geom.Vector2D( 
										roomPosList[ index ] ); 
									break; 
								}
							}
							// The entry point is offset from room-local to world pixels, and the
							// walk switches to MOVE_SCR_MOVE_GOAL_ROOM.
							if ( rootGoalPos_ != null ) { 
								rootGoalPos_.x += roomList[ 1 ].pos_.x; 
								rootGoalPos_.y += roomList[ 1 ].pos_.y; 
								rootNextPos_ 
									= GetNearPoint( footPos.x, footPos.y ); 
								moveScrNum_ = MOVE_SCR_MOVE_GOAL_ROOM; 
								break; 
							}
						}

						if ( ! rootNextPos_.Equals( rootGoalPos_ ) ) { 
							
							Room room = ap_.GetRoom( 
								posArrayPos.x, posArrayPos.y ); 

							Int32 min = Int32.MaxValue; 
							Int32 minIndex = Int32.MaxValue; 
							Int32[] index = main.AppData.roomWalkPosIndex 
									[ room.roomType_ ][ moveOldArray_ ]; 
							// From an interior point (walkState 0), the free neighbour nearest the
							// entry point is taken when the nearest point lies behind it.
							Int32 historyState = main.AppData.roomWalkPos[ room.roomType_ ][ index[ 0 ] ].walkState; 
							if ( historyState == 0 ) { 
								Int32 neX = ap_.TransormTopViewX( rootGoalPos_.x, rootGoalPos_.y ); 
								Int32 neY = ap_.TransormTopViewY( rootGoalPos_.x, rootGoalPos_.y ); 
								for ( Int32 j = 1; j < index.Length; j++ ) { 
									if ( rootHistory_[ index[ j ] ] == 0 ) { 
										continue; 
									}
									mySystem.lib.geom.Vector2D walkPos 
										= main.AppData.roomWalkPos[ room.roomType_ ][ index[ j ] ]; 
									Int32 topX = ap_.TransormTopViewX( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
									Int32 topY = ap_.TransormTopViewY( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
									Int32 disX = neX - topX;  
									Int32 disY = neY - topY;  
									Int32 spring3 = disX * disX + disY * disY;  
									if ( spring3 < min ) { 
										min = spring3; 
										minIndex = index[ j ]; 
									}
								}
								mySystem.lib.geom.Vector2D p 
									= main.AppData.roomWalkPos[ room.roomType_ ][ minIndex ]; 
								Int32 tmpX = p.x + room.pos_.x;  
								Int32 tmpY = p.y + room.pos_.y;  
								
								mySystem.lib.geom.Vector2D neV 
									= new mySystem.lib.geom.Vector2D( 
										rootNextPos_.x - footPos.x, rootNextPos_.y - footPos.y ); 
								mySystem.lib.geom.Vector2D neV2 
									= new mySystem.lib.geom.Vector2D( 
										tmpX - footPos.x, tmpY - footPos.y ); 
								Int32 dot = neV.x * neV2.x + neV.y * neV2.y;  
								if ( dot < 0 ) { 
									rootNextPos_ 
										= new mySystem.lib.geom.Vector2D( tmpX, tmpY ); 
									moveOldArray_ = minIndex; 
									rootHistory_[ minIndex ] = 0; 
								}
							}
						} 
						
						Move( rootNextPos_, true, MOVE_DEF_SPEED, false, false );
						step = 6; 
					} 
				} 
				// The loop makes one pass; setting loopMax to 0 only ends it early.
				if ( moveScrNum_ == MOVE_SCR_MOVE_GOAL_ROOM ) { 
					for ( Int32 loopMax = 1, loop = 0; loop < loopMax; loop++ ) { 
						if ( Move( rootNextPos_, true, MOVE_DEF_SPEED, false, true ) ) { 
							// Reaching the next room's entry point restarts planning from
							// MOVE_SCR_MOVE_START for the new room, within this same call.
							if ( rootNextPos_.Equals( rootGoalPos_ ) ) { 
								moveScrNum_ = MOVE_SCR_MOVE_START; 
								MoveProcess(); 
								return true; 
							}

							step = 1; 
							mySystem.lib.geom.Vector2D footPos = GetFootPos(); 
							mySystem.lib.geom.Vector2D posArrayPos
								= ap_.GetRoomArrayPos( footPos.x, footPos.y );  
							Room room = ap_.GetRoom( posArrayPos.x, posArrayPos.y ); 
							step = 2; 

							Int32 min = Int32.MaxValue; 
							Int32 minIndex = Int32.MaxValue; 
							// Standing on an exit point of the current room whose kind matches the
							// goal direction (kind 1 with goal above, 2 below, 3 left, 4 right)
							// heads straight for the entry point.
							Int32[] index = main.AppData.roomWalkPosIndex[ room.roomType_ ][ moveOldArray_ ]; 
							Int32 historyState = main.AppData.roomWalkPos[ room.roomType_ ][ index[ 0 ] ].walkState; 
							if ( historyState != 0 ) { 
								mySystem.lib.geom.Vector2D goalArrayPos 
									= ap_.GetRoomArrayPos( walkGoalPos_.x, walkGoalPos_.y ); 
								Int32 roomDiffX = goalArrayPos.x - posArrayPos.x; 
								Int32 roomDiffY = goalArrayPos.y - posArrayPos.y; 
								Int32 exitAngle = -1; 
								if ( roomDiffY < 0 && historyState == 1 ) { 
									exitAngle = 0; 
								}
								if ( roomDiffY > 0 && historyState == 2 ) { 
									exitAngle = 1; 
								}
								if ( roomDiffX < 0 && historyState == 3 ) { 
									exitAngle = 2; 
								}
								if ( roomDiffX > 0 && historyState == 4 ) { 
									exitAngle = 3; 
								}
								if ( exitAngle != -1 ) { 
									rootNextPos_.x = rootGoalPos_.x; 
									rootNextPos_.y = rootGoalPos_.y; 
									MoveProcess(); 
									return true; 
								}
							}

							step = 3; 
							Int32 neX = ap_.TransormTopViewX( rootGoalPos_.x, rootGoalPos_.y ); 
							Int32 neY = ap_.TransormTopViewY( rootGoalPos_.x, rootGoalPos_.y ); 
							// Otherwise the free neighbour nearest the entry point becomes the
							// next waypoint, is marked visited, and the character moves toward it
							// at half speed.
							for ( Int32 j = 1; j < index.Length; j++ ) { 
								if ( rootHistory_[ index[ j ] ] == 1 ) { 
									mySystem.lib.geom.Vector2D walkPos 
										= main.AppData.roomWalkPos[ room.roomType_ ][ index[ j ] ]; 
									Int32 topX = ap_.TransormTopViewX( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
									Int32 topY = ap_.TransormTopViewY( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
									Int32 disX = neX - topX;  
									Int32 disY = neY - topY;  
									Int32 spring3 = disX * disX + disY * disY;  
									if ( spring3 < min ) { 
										min = spring3; 
										minIndex = index[ j ]; 
									}
								}
							}

							step = 4; 
							// minIndex still Int32.MaxValue means no free neighbour was found;
							// errInfo collects the room name, the visit history and the goal
							// before the lookup below.
							if ( minIndex == Int32.MaxValue ) { 
								errInfo += "out room err\n"; 
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "out room err" ); 
								}
								errInfo += "room name=" + main.AppData.roomName[ room.roomNameIndex_ ] + "\n"; 
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "room name=" + main.AppData.roomName[ room.roomNameIndex_ ] ); 
								}
								for ( Int32 w = 0; w < rootHistory_.Length; w++ ) { 
									if ( main.AppData.DEBUG_INFO ) { 
										bririlin.unity.util.Log.Info( w + ":history=" + ( rootHistory_[ w ] == 0 ? "yes" : "no" ) ); 
									}
									errInfo += w + ":history=" + ( rootHistory_[ w ] == 0 ? "yes" : "no" ) + "\n"; 
								}
								errInfo += "goal x=" + walkGoalPos_.x + "y=" + walkGoalPos_.y + "\n"; 
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "goal x=" + walkGoalPos_.x + "y=" + walkGoalPos_.y ); 
								}
							}

							mySystem.lib.geom.Vector2D p
								= main.AppData.roomWalkPos[ room.roomType_ ][ minIndex ]; 
							Int32 neNextX = p.x + room.pos_.x;  
							Int32 neNextY = p.y + room.pos_.y;  
							rootNextPos_ = new mySystem.lib.geom.Vector2D( 
								neNextX, neNextY ); 
							moveOldArray_ = minIndex; 
							rootHistory_[ minIndex ] = 0; 
							step = 5; 
							if ( Move( rootNextPos_, true, MOVE_DEF_SPEED / 2, false, true ) ) { 
								if ( main.AppData.DEBUG_INFO ) { 
									bririlin.unity.util.Log.Info( "no move goal" ); 
								}
								loopMax = 0; 
							}
							step = 6; 
						}
					}
				}
				// Inside the goal's room: within the arrival radius, walk straight to walkGoalPos_
				// at half speed; otherwise keep following walk points.
				if ( moveScrNum_ == MOVE_SCR_MOVE_ROOM ) { 

					mySystem.lib.geom.Vector2D footPos = GetFootPos(); 
					Int32 diffX = walkGoalPos_.x - footPos.x; 
					Int32 diffY = walkGoalPos_.y - footPos.y; 
					Int32 spring = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY ); 

					Int32 ansType = 10; 
					if ( walkTargetType_ == Human.WALK_TARGET_TYPE_HUMAN ) { 
						ansType = 13; 
					}

					step = 1; 
					if ( spring <= viewArea_ * ansType / 10 ) { 
						step = 2; 
						if ( Move( walkGoalPos_, true, MOVE_DEF_SPEED / 2, 
									walkTargetType_ == Human.WALK_TARGET_TYPE_HUMAN, true ) ) { 
							// Arrival finishes at once if the character was already there on
							// entry. After a tick of approach it holds about five more ticks, then
							// takes the object's draw origin and next pose, clears the history and
							// stops.
							if ( arriveGoalWait_ == 0 
									|| ( arriveGoalWait_ += 1 ) > 5 ) {  
								arriveGoalWait_ = 0; 
								drawPos_.Copy( drawTmpPos_ ); 
								ChangeAnimeState( nextAnimState ); 
								if ( rootHistory_ != null ) { 
									for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
										rootHistory_[ i ] = 1; 
									}
								}
								moveScrNum_ = MOVE_SCR_NONE; 
							}
						} else { 
							this.arriveGoalWait_ = 1; 
						} 
						step = 3; 
					} else { 

						step = 4; 

						// The same waypoint step as in MOVE_SCR_MOVE_GOAL_ROOM: the free neighbour
						// nearest rootGoalPos_, taken at half speed.
						for ( Int32 loopMax = 1, loop = 0; loop < loopMax; loop++ ) { 
							if ( Move( rootNextPos_, true, MOVE_DEF_SPEED, false, true ) ) { 
								
		                        footPos = GetFootPos(); 
								mySystem.lib.geom.Vector2D posArrayPos
									= ap_.GetRoomArrayPos( footPos.x, footPos.y );  
		                        
								Room room = ap_.GetRoom( posArrayPos.x, posArrayPos.y ); 
								step = 5; 
								Int32 min = Int32.MaxValue; 
								Int32 minIndex = Int32.MaxValue; 
								Int32[] index = main.AppData.roomWalkPosIndex [ room.roomType_ ][ moveOldArray_ ]; 
								Int32 neX = ap_.TransormTopViewX( rootGoalPos_.x, rootGoalPos_.y ); 
								Int32 neY = ap_.TransormTopViewY( rootGoalPos_.x, rootGoalPos_.y ); 
								step = 6; 
								for ( Int32 j = 1; j < index.Length; j++ ) { 
									if ( rootHistory_[ index[ j ] ] == 1 ) { 
										mySystem.lib.geom.Vector2D walkPos 
											= main.AppData.roomWalkPos[ room.roomType_ ][ index[ j ] ]; 
										Int32 topX = ap_.TransormTopViewX( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
										Int32 topY = ap_.TransormTopViewY( walkPos.x + room.pos_.x, walkPos.y + room.pos_.y ); 
										Int32 disX = neX - topX;  
										Int32 disY = neY - topY;  
										Int32 spring3 = mySystem.ui.CanvasEx.Sqrt( gc_, disX * disX + disY * disY ); 
										if ( spring3 < min ) { 
											min = spring3; 
											minIndex = index[ j ]; 
										}
									}
								}
								step = 7; 
								if ( minIndex == Int32.MaxValue ) { 
									if ( main.AppData.DEBUG_INFO ) { 
										bririlin.unity.util.Log.Info( "goal room err" ); 
									}
									errInfo += "goal room err\n"; 
									if ( main.AppData.DEBUG_INFO ) { 
										bririlin.unity.util.Log.Info( "room name=" + main.AppData.roomName[ room.roomNameIndex_ ] ); 
									}
									errInfo += "room name=" + main.AppData.roomName[ room.roomNameIndex_ ] + "\n"; 
									for ( Int32 w = 0; w < rootHistory_.Length; w++ ) { 
										if ( main.AppData.DEBUG_INFO ) { 
											bririlin.unity.util.Log.Info( w + ":history=" + ( rootHistory_[ w ] == 0 ? "yes" : "no" ) ); 
										}
										errInfo += w + ":history=" + ( rootHistory_[ w ] == 0 ? "yes" : "no" ) + "\n"; 
									}
									errInfo += "goal x=" + walkGoalPos_.x + "y=" + walkGoalPos_.y + "\n"; 
									if ( main.AppData.DEBUG_INFO ) { 
										bririlin.unity.util.Log.Info( "goal x=" + walkGoalPos_.x + "y=" + walkGoalPos_.y ); 
									}
								}
								mySystem.lib.geom.Vector2D p
									= main.AppData.roomWalkPos[ room.roomType_ ][ minIndex ]; 
								Int32 neNextX = p.x + room.pos_.x;  
								Int32 neNextY = p.y + room.pos_.y;  
								rootNextPos_ = new mySystem.lib.geom.Vector2D( 
									neNextX, neNextY ); 
								moveOldArray_ = minIndex; 
								rootHistory_[ minIndex ] = 0; 
								step = 8; 
								if ( Move( rootNextPos_, true, MOVE_DEF_SPEED / 2, false, true ) ) { 
									bririlin.unity.util.Log.Info( "no move goal 2 " ); 
									loopMax = 0; 
								}
								step = 9; 
							}
						} 
					} 
				} 
					
				// Once stopped, the target type returns to an object so later walks use the normal
				// radius.
				if ( moveScrNum_ == MOVE_SCR_NONE ) { 
					walkTargetType_ = WALK_TARGET_TYPE_OBJ; 
					return false; 
				}
			} catch ( System.Exception e ) { 
				// Any failure resets the character to the entrance through MoveStateInit and
				// reports true, so callers treat it as still moving.
				errCount_++; 
				bririlin.unity.util.Log.Info( "err state=" + moveScrNum_ + ":" + step ); 
				errInfo += "err state=" + moveScrNum_ + ":" + step + "\n"; 
				MoveStateInit (); 
				errInfo += "human type=" + defType_ + "\n"; 
				if ( errCount_ < 4 ) { 
					if ( main.AppData.DEBUG_INFO ) { 
						bririlin.unity.util.Log.Info( "human walk err" + errInfo ); 
					}
					if ( main.AppData.DEBUG_INFO ) { 
						bririlin.unity.util.Log.Info( "human walk err確認用" + errInfo ); 
					}
				}
				bririlin.unity.util.Log.Info( e ); 
				return true; 
			}
			return true; 
		}

		/// <summary>
		/// Resets the mode state, stops any walk and hides the character, marked out of the house
		/// (actionState 4), behind moveWait_.
		/// </summary>
		public void MoveStateInit () {
			StateInit (); 
			moveScrNum_ = 0; 
			moveWait_ = 10; 
			actionState = 4; 
			animState_ = Human.ANIM_RIGHT_DOWM_STOP; 
			// The character is placed at walk point 0 of room type 1 inside every room of type 1,
			// 19 or 21, plus 3 pixels on each axis; the last such room wins. The foot point
			// becomes pos_ by subtracting 12 and BODY_H before scaling by 4096.
			for ( Int32 i = 0; i < ap_.room_.Length; i++ ) { 
				for ( Int32 j = 0; j < ap_.room_[i].Length; j++ ) { 
					if ( ap_.room_[i][j] != null ) { 
						if ( ap_.room_[i][j].roomType_ == 1 
								|| ap_.room_[i][j].roomType_ == 19 
								|| ap_.room_[i][j].roomType_ == 21 ) { 
							Room tmpRoom = ap_.room_[i][j]; 
							mySystem.lib.geom.Vector2D posList = main.AppData.roomWalkPos[1][0]; 
							Int32 neX = posList.x + tmpRoom.pos_.x + 3; 
							Int32 neY = posList.y + tmpRoom.pos_.y + 3; 
							pos_.x = neX - 12; 
							pos_.y = neY - Human.BODY_H; 
							pos_.Mul( 4096 ); 
							moveWait_ = 5; 
						}
					}
				}
			}
		}

		/// <summary>対象のポジションへ移動できるかどうか
		/// </summary>
		/// <param name="next">目標位置</param>
		/// <param name="mode">移動する方向を角度で決めるかどうか</param>
		/// <param name="speed">歩行速度</param>
		/// <param name="nearHuman">人物に近づくかどうか</param>
		/// <param name="addSpeed">速度を反映させるかどうか</param> 
		/// <returns>歩き終わった</returns>
		private Boolean Move ( mySystem.lib.geom.Vector2D next, 
					Boolean mode, Int32 speed, Boolean nearHuman, Boolean addSpeed ) {
			// Works in pixels from the foot point and returns true once next is within one step,
			// but only when addSpeed is true.
			Int32 x = pos_.x / 4096 + 12; 
			Int32 y = pos_.y / 4096 + Human.BODY_H; 
			Int32 diffX = next.x - x; 
			Int32 diffY = next.y - y; 
			Int32 spring = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY ); 

			Int32 speedP = speed; 
			// The first three calls after a route start run at 60%. For example, speed 4 becomes 4
			// * 6 / 10 = 2.
			moveStartWait_--; 
			if ( moveStartWait_ < 0 ) { 
				moveStartWait_ = 0; 
			} else { 
				speedP = speedP * 6 / 10; 
			}

			Int32 rmn = 0; 
			// For human targets, the walk stops 15 pixels short.
			if ( nearHuman ) { 
				rmn = 15; 
			}

			if ( speedP + rmn <= spring ) { 

				Int32 addX = speedP * 4096;    //4096はposの増加率
				Int32 addY = speedP * 4096 / 2;

				// Angled step: the speed is scaled by 11 and the band factor (1.0, 1.2 or 1.25),
				// spread along the direction and divided by 10. For example, speed 4 in band M
				// gives 52; toward (60, 80) with distance 100, x gets 60 * 52 / 100 = 31, then 31
				// * 4096 / 10 = 12697, about 3.1 pixels.
				if ( mode ) { 
					Int32 neX = next.x - x; 
					Int32 neY = next.y - y; 
					spring = mySystem.ui.CanvasEx.Sqrt(gc_, neX * neX + neY * neY ); 
					
					speedP *= 11; 
					if (speedType_ == SPEED_S) { 
						speedP = speedP * 10 / 10; 
					}
					if (speedType_ == SPEED_M) { 
						speedP = speedP * 120 / 100; 
					}
					if (speedType_ == SPEED_L) { 
						speedP = speedP * 125 / 100; 
					}

					addX = neX * speedP / spring * 4096 / 10; 
					addY = neY * speedP / spring * 4096 / 10; 
				} else {
					// Axis step: full speed on x and half on y, each with the sign of the
					// remaining distance.
					addX = speedP * 4096; 
					addY = speedP / 2 * 4096; 
					if ( diffX < 0 ) { 
						addX = -addX; 
					}
					if ( diffY < 0 ) { 
						addY = -addY; 
					}
				}
				// Only calls with addSpeed true change the position; the rest just pick the
				// animation.
				if ( addSpeed ) { 
					speed_.SetPos( addX, addY ); 
					pos_.x += addX; 
					pos_.y += addY; 
				}
				// A positive y difference selects the down walk states and a positive x difference
				// the right ones; reset is false, so the walk cycle carries over when the
				// direction changes.
				Boolean right = false, up = false; 
				if ( 0 < diffX ) { 
					right = true; 
				}
				if ( 0 < diffY ) { 
					up = true; 
				}
				Int32 animFrame = 0; 
				if ( right && up ) { 
					animFrame = Human.ANIM_RIGHT_DOWN_WALK; 
				} else if ( right && ! up ) { 
					animFrame = Human.ANIM_RIGHT_UP_WALK; 
				} else if ( ! right && up ) { 
					animFrame = Human.ANIM_LEFT_DOWN_WALK; 
				} else if ( ! right && ! up ) { 
					animFrame = Human.ANIM_LEFT_UP_WALK; 
				}
				ChangeAnimeState( animFrame, false ); 
			} else { 
				// On arrival the foot snaps exactly onto next, except for human targets, where the
				// character stays where it stopped.
				if ( addSpeed ) { 
					if ( ! nearHuman ) { 
						pos_.x = ( next.x - 12 ) * 4096; 
						pos_.y = ( next.y - Human.BODY_H ) * 4096; 
					}
					return true; 
				}
			}
			return false; 
		}

		/// <summary>最寄りの歩行ポイントを得る
		/// </summary>
		/// <param name="px">基準位置Ｘ</param>
		/// <param name="py">基準位置Ｙ</param>
		/// <returns>歩行ポイント</returns>
		private mySystem.lib.geom.Vector2D GetNearPoint ( Int32 px, Int32 py ) {
			// Finds the walk point nearest (px, py) in the room containing it, by squared
			// distance. It also restarts the route: rootHistory_ is reallocated to that room's
			// walk-point count with all points free except the chosen one, which becomes
			// moveOldArray_.
			mySystem.lib.geom.Vector2D p = ap_.GetRoomArrayPos( px, py ); 
			Room room = ap_.GetRoom( p.x, p.y ); 
			Int32 min = Int32.MaxValue; 
			Int32 minIndex = Int32.MaxValue; 
			for ( Int32 i = 0; i < main.AppData.roomWalkPos[ room.roomType_ ].Length; i++ ) { 
				mySystem.lib.geom.Vector2D vec = main.AppData.roomWalkPos[ room.roomType_ ][ i ]; 
				Int32 tmpX = vec.x + room.pos_.x - px; 
				Int32 tmpY = vec.y + room.pos_.y - py; 
				Int32 val = tmpX * tmpX + tmpY * tmpY; 
				if ( val < min ) { 
					min = val; 
					minIndex = i; 
				}
			}
			mySystem.lib.geom.Vector2D vec2 = main.AppData.roomWalkPos[ room.roomType_ ][ minIndex ]; 
			Int32 newX = vec2.x + room.pos_.x; 
			Int32 newY = vec2.y + room.pos_.y; 
			moveOldArray_ = minIndex; 
			rootHistory_ = new Int32[ main.AppData.roomWalkPos[ room.roomType_ ].Length ]; 
			for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
				rootHistory_[ i ] = 1; 
			}
			rootHistory_[ minIndex ] = 0; 
			return new mySystem.lib.geom.Vector2D( newX, newY ); 
		}

		/// <summary>足下の位置を取得
		/// </summary>
		private static mySystem.lib.geom.Vector2D footPos_ 
			= new mySystem.lib.geom.Vector2D(); 
		/// <summary>
		/// Returns one static vector shared by every Human, so the next call on any character
		/// overwrites values a caller still holds.
		/// </summary>
		public mySystem.lib.geom.Vector2D GetFootPos () {
			footPos_.x = pos_.x / 4096 + 12; 
			footPos_.y = pos_.y / 4096 + Human.BODY_H; 
			return footPos_; 
		}

		/// <summary>指定の部屋のオブジェクトへ歩き出す
		/// </summary>
		/// <param name="roomType">部屋の属性</param>
		/// <param name="objType">オブジェクトの種類</param>
		/// <returns>対象の部屋</returns>
		public Room SetWalkPoint( Int32 roomType, Int32 objType ) { 
			// Every room is scanned and the last match wins; attribute 7 also counts when the
			// request is 2 or 3. The goal is the first object of defType objType in that room.
			Room room = null; 
			for ( Int32 i = 0; i < ap_.room_.Length; i++ ) { 
				for ( Int32 j = 0; j < ap_.room_[i].Length; j++ ) { 
					Int32 attribute = ap_.room_[i][j].attribute_; 
					if ( attribute == roomType 
							|| ( attribute == 7 && ( roomType == 2 || roomType == 3 ) ) ) { 
						room = ap_.room_[i][j]; 
					}
				}
			}
			for ( Int32 i = 0; i < room.obj_.Length; i++ ) { 
				if ( room.obj_[ i ].defType == objType ) { 
					walkGoalPos_ = new mySystem.lib.geom.Vector2D( room.obj_[ i ].humanPos_ ); 
					SetNextAnime( room.obj_[ i ], false ); 
					break; 
				}
			}
			moveScrNum_ = MOVE_SCR_MOVE_START; 
			return room; 
		}

		/// <summary>オブジェクトへ歩き出す
		/// </summary>
		/// <param name="obj">目標のオブジェクト</param>
		public void MoveStart( RoomObject obj ) { 
			// Starts a walk to an object from outside the mode logic, clearing the visit history
			// first.
			walkGoalPos_ = new mySystem.lib.geom.Vector2D( obj.humanPos_ ); 
			SetNextAnime( obj, false ); 
			if ( rootHistory_ != null ) { 
				for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
					rootHistory_[ i ] = 1; 
				}
			}
			moveScrNum_ = MOVE_SCR_MOVE_START; 
		}

		/// <summary>頭の位置を取得する
		/// </summary>
		/// <returns>頭の位置</returns>
		private static mySystem.lib.geom.Vector2D retPos_ 
			= new mySystem.lib.geom.Vector2D(); 
		public mySystem.lib.geom.Vector2D GetPos () {
			try { 
				// While walking, the head point is the smoothed position raised 14 pixels. In
				// other poses it is drawPos_ plus the head sprite offset of the current frame; for
				// example, drawPos_ (100, 50) with head offset (20, -23) gives (120, 27). In both
				// cases the result is scaled by 4096.
				if ( GetwalkCheck( animState_ ) ) { 
					retPos_.x = GetDrawX (); 
					retPos_.y = GetDrawY (); 
					retPos_.y -= 14; 
					retPos_.x *= 4096; 
					retPos_.y *= 4096; 
				} else { 
					// The result goes into a static vector shared by all characters, like
					// GetFootPos.
					retPos_.Copy( drawPos_ ); 
					if ( Human.animList[ animState_ ].Length - 1 
							< this.animCount.GetPassCount() ) { 
						this.animCount.Reset (); 
					}

					getPosErrLine_ = 1; 
					for ( Int32 i = 0; i < Human.animList[ animState_ ][ animCount.GetPassCount() ].Length; i++ ) { 
						MySprite p = Human.animList[ animState_ ][ animCount.GetPassCount() ][ i ]; 
						if ( p.imageID == Human.DRAW_HEAD ) { 
							retPos_.x += p.x; 
							retPos_.y += p.y; 
						}
					}

					getPosErrLine_ = 2; 
					retPos_.Mul( 4096 ); 
				}
			} catch ( System.Exception e ) {
				if ( main.AppData.DEBUG_INFO ) { 
					bririlin.unity.util.Log.Info( "get pos err line=" + getPosErrLine_ );
				}
				if ( main.AppData.DEBUG_INFO ) { 
					bririlin.unity.util.Log.Info( "state=" + animState_ );
				}
				if ( main.AppData.DEBUG_INFO ) { 
					bririlin.unity.util.Log.Info( "count=" + animCount.GetPassCount() );
				}
				if ( main.AppData.DEBUG_INFO ) { 
					bririlin.unity.util.Log.Info( e ); 
				}
			}
			return retPos_; 
		}

		/// <summary>歩行アニメーションかどうか
		/// </summary>
		/// <param name="state">アニメーション番号</param>
		/// <returns>歩行系かどうか</returns>
		private Boolean GetwalkCheck( Int32 state ) { 
			// States 0–7 are the stand and walk poses, whose position comes from pos_ instead of
			// drawPos_.
			return ANIM_RIGHT_DOWM_STOP <= state && state <= ANIM_LEFT_UP_WALK; 
		}

		/// <summary>頭の向きを変える
		/// </summary>
		/// <param name="flag">正面を向かせるかどうか</param>
		private void HeadAngleChange( Boolean flag ) { 
			// Every 20 calls the head pose is re-rolled: a roll of 80 or less faces front, a
			// turned head always comes back to front first, and otherwise an even roll gives pose
			// 1 and an odd roll pose 2.
			headAngleCount_--; 
			if ( headAngleCount_ <= 0 ) { 
				headAngleCount_ = 20; 
				Int32 rand = mySystem.ui.CanvasEx.GetRandInt( gc_, 100 ); 
				if ( rand <= 80 ) { 
					headAngle = 0; 
				} else if ( headAngle != 0 ) { 
					headAngle = 0; 
				} else if ( rand % 2 == 0 ) { 
					headAngle = 1; 
				} else { 
					headAngle = 2; 
				}
				if ( flag ) { 
					headAngle = 0; 
				}
				// The head is also kept forward when flag is set or when return time is 0 to 2.
				Int32 returnTime = ap_.player.GetReturnTime(); 
				if ( 0 <= returnTime && returnTime <= 2 ) { 
					headAngle = 0; 
				}
			}
			// The pose is written as the frame index, so stand and sit animations show the head
			// direction instead of playing.
			animCount.SetPassCount( headAngle ); 
		}

		/// <summary>アニメーション状態を変更する
		/// </summary>
		/// <param name="state">アニメーション</param> 
		private void ChangeAnimeState( Int32 state ) { 
			ChangeAnimeState( state, true ); 
		}

		/// <summary>アニメーション状態を変更する
		/// </summary>
		/// <param name="state">アニメーション番号</param>
		/// <param name="reset">描画ｶｳﾝﾄを初期化するか</param>
		private void ChangeAnimeState( Int32 state, Boolean reset ) {
			// Switching to the same state does nothing, so repeated calls keep the current frame;
			// ANIM_WALK_STOP always goes through the walk-to-stand mapping.
			if ( animState_ != state || state == Human.ANIM_WALK_STOP ) { 
				if ( state == Human.ANIM_WALK_STOP ) { 
					if ( animState_ == Human.ANIM_RIGHT_DOWN_WALK ) {
						state = Human.ANIM_RIGHT_DOWM_STOP; 
					}
					if ( animState_ == Human.ANIM_LEFT_DOWN_WALK ) {
						state = Human.ANIM_LEFT_DOWM_STOP; 
					}
					if ( animState_ == Human.ANIM_RIGHT_UP_WALK ) {
						state = Human.ANIM_RIGHT_UP_STOP; 
					}
					if ( animState_ == Human.ANIM_LEFT_UP_WALK ) {
						state = Human.ANIM_LEFT_UP_STOP; 
					}
				}
				animState_ = state; 
				if ( reset ) { 
					this.animCount.Reset (); 
				}
			}
		}

		/// <summary>吹き出しを設定する
		/// </summary>
		/// <param name="type">吹き出しの種類</param>
		public void SetBalloon ( ObjectBase.BALLOON type ) {
			SetBalloon( type, 20, 0 ); 
		}

		/// <summary>吹き出しを設定する
		/// </summary>
		/// <param name="type">吹き出しの種類</param>
		/// <param name="life">生存時間</param>
		/// <param name="wait">表示までの待ち時間</param>
		public void SetBalloon ( ObjectBase.BALLOON type, Int32 life, Int32 wait ) {
			// Negative types such as the -99 marker are ignored, leaving any current balloon in
			// place.
			if ( (Int32)type < 0 ) { 
				return; 
			}
			this.balloonType_ = type; 
			this.balloonLife_ = life; 
			this.balloonWait_ = wait; 
		}

		/// <summary>気になるオブジェクトに合う吹き出しを得る
		/// </summary>
		/// <param name="defType">オブジェクトのbase定義</param> 
		/// <param name="objType">オブジェクトの種類</param> 
		/// <returns>吹き出しの種類</returns>
		private ObjectBase.BALLOON GetBalloonType( Int32 defType, Int32 objType ) {
			// A random word from the object data's touchWord list; the list must not be empty.
			ObjectBase.BALLOON[] list = ap_.objData_[ defType ][ objType ].touchWord; 
			Int32 index = mySystem.ui.CanvasEx.GetRandInt( gc_, list.Length ); 
			return list[ index ]; 
		}

		/// <summary>アシスタントの作業処理
		/// </summary>
		/// <returns>作業中かどうか</returns>
		private Boolean AssistantCreatePro () {
			// Returns true only in ASSI_MODE_CREATE. The other modes move the assistant through
			// collecting the player and returning to the desks.
			if ( assiMode_ == Human.ASSI_MODE_NONE ) { 
				return false; 
			}
			if ( assiMode_ == Human.ASSI_MODE_GO_PLAYER ) { 
				// The player's desk is the last defType 0 object in room 3. Its stand point is the
				// desk position plus humanDef offset 0.
				Room room = ap_.GetRoom( 3 ); 
				RoomObject playerDesk = null; 
				for ( Int32 i = 0; i < room.obj_.Length; i++ ) { 
					if ( room.obj_[ i ].defType == 0 ) { 
						playerDesk = room.obj_[ i ]; 
					}
				}
				
				mySystem.lib.geom.Vector2D p = GetFootPos(); 
				Int32 diffX = playerDesk.pos_.x 
					+ RoomObject.humanDef[ playerDesk.defType ][ 0 ].x  
					- p.x; 
				Int32 diffY = playerDesk.pos_.y 
					+ RoomObject.humanDef[ playerDesk.defType ][ 0 ].y  
					- p.y; 
				Int32 spring = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY ); 
				Int32 dis = 15; 
				// Within 15/10 of viewArea_ (30 pixels), the assistant takes the grip pose aligned
				// with its body; after the wait it greets the player, marks the desk for writing
				// and switches to RETURN_DESK. Its step is reset so ProCreate sends it back.
				if ( spring <= viewArea_ * dis / 10 ) { 

					MySprite p2 = Human.animList[ Human.ANIM_GRIP_DOWN ][ 0 ][ 0 ]; 
					drawPos_.x = pos_.x / 4096 - p2.x; 
					drawPos_.y = pos_.y / 4096 - p2.y; 

					assiCatchWait_--; 
					ChangeAnimeState( Human.ANIM_GRIP_DOWN, false ); 
					if ( assiCatchWait_ < 0 ) { 
						ap_.GetPlayerHuman ().SetBalloon( ObjectBase.BALLOON.YOROSHIKU ); 
						playerDesk.writingOnDeskFlag_ = 1; 
						assiCatchWait_ = 10; 
						assiMode_ = Human.ASSI_MODE_RETURN_DESK; 
						commonStep_ = 0; 
						return false; 
					}
				} else { 
					this.walkGoalPos_  
						= new mySystem.lib.geom.Vector2D( playerDesk.humanPos_ ); 
					// Otherwise the goal is the desk stand point; the walk ends in a standing
					// pose, and the draw origin stays at the current position.
					this.walkGoalPos_.x = playerDesk.pos_.x + 
						RoomObject.humanDef[ playerDesk.defType ][ 0 ].x; 
					this.walkGoalPos_.y = playerDesk.pos_.y + 
						RoomObject.humanDef[ playerDesk.defType ][ 0 ].y; 
					nextAnimState = Human.ANIM_WALK_STOP; 
		            drawTmpPos_.x = pos_.x / 4096; 
		            drawTmpPos_.y = pos_.y / 4096; 
					moveScrNum_ = MOVE_SCR_MOVE_START; 
				}
			} else if ( assiMode_ == Human.ASSI_MODE_RETURN_DESK ) { 
				// Every assistant, this one included, says its balloon, enters ASSI_MODE_CREATE
				// and walks to its own desk.
				for ( Int32 i = 0; i < ap_.human_.Size (); i++ ) { 
					Human h = ( Human )ap_.human_.ElementAt (i); 
					if ( h.GetDefType () == Human.DEF_TYPE_ASSISTANT ) { 
						h.SetBalloon( ObjectBase.BALLOON.GANBARUZO ); 
						h.assiMode_ = Human.ASSI_MODE_CREATE; 
						h.ScrGoDesk( true ); 
					}
				} 
				assiMode_ = Human.ASSI_MODE_CREATE; 
			} else if ( assiMode_ == Human.ASSI_MODE_CREATE ) { 
				return true; 
			}
			return false; 
		}

		/// <summary>玄関に近づく
		/// </summary>
		public void GoNearDoor () {
			// Same nearest-enabled-door choice as sleep mode, with the walk-point history cleared
			// before the walk starts.
			Vector v = ap_.GetRoomAllObj(); 
			RoomObject minObj = null; 
			Int32 x = pos_.x / 4096 + 12; 
			Int32 y = pos_.y / 4096 + Human.BODY_H; 
			Int32 min = Int32.MaxValue; 
			for ( Int32 i = 0; i < v.Size (); i++ ) { 
				RoomObject obj = ( RoomObject )v.ElementAt( i ); 
				if ( obj.defType == 5 
						&& obj.doorEnableFlag_ == 0 ) { /* == 玄関 */  
					Int32 diffX = obj.humanPos_.x - x; 
					Int32 diffY = obj.humanPos_.y - y; 
					Int32 tmpMin = diffX * diffX + diffY * diffY; 
					if ( tmpMin < min ) { 
						min = tmpMin; 
						minObj = obj; 
					}
				}
			}
			SetNextAnime( minObj, false ); 
			walkGoalPos_ = new mySystem.lib.geom.Vector2D( minObj.humanPos_ ); 
			if ( rootHistory_ != null ) { 
				for ( Int32 i = 0; i < rootHistory_.Length; i++ ) { 
					rootHistory_[ i ] = 1; 
				}
			}
			moveScrNum_ = 1; 
		}

		/// <summary>次の移動先を設定する
		/// </summary>
		/// <param name="obj">オブジェクト情報</param>
		/// <param name="desk">机かどうか</param>
		public void SetNextAnime( RoomObject obj, Boolean desk ) { 
			// A null object leaves the draw origin and next pose unchanged.
			if ( obj == null ) { 
				if ( main.AppData.DEBUG_INFO ) { 
					bririlin.unity.util.Log.Info( "none anime" ); 
				}
				return; 
			}
			// The object position becomes the draw origin applied on arrival.
			drawTmpPos_.x = obj.pos_.x; 
			drawTmpPos_.y = obj.pos_.y; 
			// At a desk seat, angle 3 gives a right-facing pose and angle 2 a left-facing one. The
			// draw pose is chosen when the object's watchLockFlag_ is 0, or while writing is
			// active for the player or for an assistant in ASSI_MODE_CREATE; otherwise the
			// character sits.
			if ( obj.defType == 3 ) { 
				Boolean flag = false; 
				if ( obj.watchLockFlag_ == 0 || 
						( ap_.player.actionState[ 1 ] == 0 && 
						  defType_ == Human.DEF_TYPE_ASSISTANT && assiMode_ == ASSI_MODE_CREATE ) || 
						( ap_.player.actionState[ 1 ] == 0 && 
						  defType_ == Human.DEF_TYPE_PLAYER ) ) { 
			  		flag = true; 
				}
				if ( obj.angle_ == 3 ) { 
					nextAnimState = Human.ANIM_RIGHT_SIT; 
					if ( flag ) { 
						nextAnimState = Human.ANIM_RIGHT_DRAW; 
					}
				} 
				if ( obj.angle_ == 2 ) { 
					nextAnimState = Human.ANIM_LEFT_SIT; 
					if ( flag ) { 
						nextAnimState = Human.ANIM_LEFT_DRAW; 
					}
				} 
			}
			// Beds give the sleep pose, defType 2 objects a grip-wait pose by angle, doors a
			// standing pose, and defType 4 objects an up-facing stand by angle. Other types keep
			// the previous next pose.
			if ( obj.defType == 1 ) { 
				nextAnimState = Human.ANIM_SLEEP; 
			}
			if ( obj.defType == 2 ) { 
				if ( obj.angle_ == 0 ) { 
					nextAnimState = Human.ANIM_GRIP_WAIT_DOWN; 
				}
				if ( obj.angle_ == 1 ) { 
					nextAnimState = Human.ANIM_GRIP_WAIT_TOP; 
				}
			}
			if ( obj.defType == 5 ) { 
				nextAnimState = Human.ANIM_RIGHT_DOWM_STOP; 
			}
			if ( obj.defType == 4 ) { 
				if ( obj.angle_ == 0 ) { 
					nextAnimState = Human.ANIM_LEFT_UP_STOP; 
				}
				if ( obj.angle_ == 1 ) { 
					nextAnimState = Human.ANIM_RIGHT_UP_STOP; 
				}
			}
		}

		/// <summary>セーブする
		/// </summary>
		/// <param name="var_out">書込み先</param>
 		public void Save( java.io.DataOutputStream var_out ) {
			// The field order here must match Load exactly; adding a field means writing and
			// reading it at the same position in both.
			mySystem.io.MyConnection.WriteInt( var_out, animState_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, nextAnimState ); 
			animCount.Save( var_out ); 
			sleepAnimCount.Save( var_out ); 

			mySystem.io.MyConnection.WriteString( var_out, name_ ); 
			pos_.Save( var_out ); 
			Apos_.Save( var_out ); 
			speed_.Save( var_out ); 

			mySystem.io.MyConnection.WriteInt( var_out, actionState ); 
			mySystem.io.MyConnection.WriteInt( var_out, nextActionState ); 
			mySystem.io.MyConnection.WriteInt( var_out, bodyID_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, headID_ ); 

			mySystem.io.MyConnection.WriteInt( var_out, defType_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, gender_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, assistantID_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, arrayID_ ); 

			drawTmpPos_.Save( var_out ); 
			drawPos_.Save( var_out ); 
			walkGoalPos_.Save( var_out ); 
			rootGoalPos_.Save( var_out ); 
			rootNextPos_.Save( var_out ); 
			mySystem.io.MyConnection.WriteInt( var_out, moveOldArray_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, moveWait_ ); 
			// A null history is replaced by a one-element array so the write always has an array.
			if ( rootHistory_ == null ) { 
				rootHistory_ = new Int32[ 1 ]; 
			}
			mySystem.io.MyConnection.WriteIntArray( var_out, rootHistory_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, headAngleCount_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, headAngle ); 

			mySystem.io.MyConnection.WriteInt( var_out, walkTargetType_ ); 
			watchObjRoomPos_.Save( var_out ); 		
			mySystem.io.MyConnection.WriteInt( var_out, watchObjIndex_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, (Int32)balloonType_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, balloonLife_ ); 
			mySystem.io.MyConnection.WriteIntDoubleArray( var_out, watchItemTime_ ); 

			mySystem.io.MyConnection.WriteInt( var_out, assiGoingWorkFlag_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, assiAddDoorCount_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, assiMode_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, assiCatchWait_ ); 

			mySystem.io.MyConnection.WriteInt( var_out, moveScrNum_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, moveTime_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, restModeDeskWaitTime_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, restModeSomeMoveTime_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, restModeReturnDesk_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, (Int32)restModeBalloon_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, proExeNum_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, commonStep_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, deskWatchCount_ ); 
			mySystem.io.MyConnection.WriteIntArray ( var_out, comicAddParamTmp_ ); 
			// The flag is inverted from what one might expect: 1 means no param-up object, and 0
			// means its data follows.
			if ( comicAddParamObj_ == null ) { 
				mySystem.io.MyConnection.WriteInt( var_out, 1 ); 
			} else {
				mySystem.io.MyConnection.WriteInt( var_out, 0 ); 
				comicAddParamObj_.SaveParamUp( var_out ); 
			}
			mySystem.io.MyConnection.WriteInt( var_out, speedType_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, balloonWait_ ); 
			mySystem.io.MyConnection.WriteInt( var_out, assiCreateWait_ ); 
		}


		/// <summary>ロードする
		/// </summary>
		/// <param name="var_in">読込み元</param>
		public void Load( java.io.DataInputStream var_in ) {
			// Reads in the order Save writes. Vectors are replaced with new instances, and fields
			// Save does not write keep their in-memory values.
			animState_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			nextAnimState = mySystem.io.MyConnection.ReadInt( var_in ); 
			animCount = mySystem.lib.counter.Counter.Load( var_in ); 
			sleepAnimCount = mySystem.lib.counter.Counter.Load( var_in ); 
			
			name_ = mySystem.io.MyConnection.ReadString( var_in ); 
			pos_ = new mySystem.lib.geom.Vector2D(); 
			pos_.Load( var_in ); 
			Apos_ = new mySystem.lib.geom.Vector2D(); 
			Apos_.Load( var_in ); 
			speed_ = new mySystem.lib.geom.Vector2D(); 
			speed_.Load( var_in ); 
			
			actionState = mySystem.io.MyConnection.ReadInt( var_in ); 
			nextActionState = mySystem.io.MyConnection.ReadInt( var_in ); 
			bodyID_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			headID_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			
			defType_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			gender_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			assistantID_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			arrayID_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			
			drawTmpPos_ = new mySystem.lib.geom.Vector2D(); 
			drawTmpPos_.Load( var_in ); 
			drawPos_ = new mySystem.lib.geom.Vector2D(); 
			drawPos_.Load( var_in ); 
			walkGoalPos_ = new mySystem.lib.geom.Vector2D(); 
			walkGoalPos_.Load( var_in ); 
			rootGoalPos_ = new mySystem.lib.geom.Vector2D(); 
			rootGoalPos_.Load( var_in ); 
			rootNextPos_ = new mySystem.lib.geom.Vector2D(); 
			rootNextPos_.Load( var_in ); 
			moveOldArray_ = mySystem.io.MyConnection.ReadInt( var_in );
			moveWait_ = mySystem.io.MyConnection.ReadInt( var_in );
			rootHistory_ = mySystem.io.MyConnection.ReadIntArray( var_in ); 
			headAngleCount_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			headAngle = mySystem.io.MyConnection.ReadInt( var_in ); 
			
			walkTargetType_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			watchObjRoomPos_ = new mySystem.lib.geom.Vector2D(); 
			watchObjRoomPos_.Load( var_in ); 
			watchObjIndex_ = mySystem.io.MyConnection.ReadInt( var_in );
			balloonType_ = ( ObjectBase.BALLOON )( mySystem.io.MyConnection.ReadInt( var_in ) ); 
			balloonLife_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			watchItemTime_ = mySystem.io.MyConnection.ReadIntDoubleArray( var_in ); 
			
			assiGoingWorkFlag_ = mySystem.io.MyConnection.ReadInt( var_in );
			assiAddDoorCount_ = mySystem.io.MyConnection.ReadInt( var_in );
			assiMode_ = mySystem.io.MyConnection.ReadInt( var_in );
			assiCatchWait_ = mySystem.io.MyConnection.ReadInt( var_in );
			
			moveScrNum_ = mySystem.io.MyConnection.ReadInt( var_in );
			moveTime_ = mySystem.io.MyConnection.ReadInt( var_in );
			restModeDeskWaitTime_ = mySystem.io.MyConnection.ReadInt( var_in );
			restModeSomeMoveTime_ = mySystem.io.MyConnection.ReadInt( var_in );
			restModeReturnDesk_ = mySystem.io.MyConnection.ReadInt( var_in );
			restModeBalloon_ = ( ObjectBase.BALLOON )( mySystem.io.MyConnection.ReadInt( var_in ) ); 
			proExeNum_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			commonStep_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			deskWatchCount_ = mySystem.io.MyConnection.ReadInt( var_in ); 
			comicAddParamTmp_ = mySystem.io.MyConnection.ReadIntArray( var_in ); 
			// 0 means a param-up object follows in the stream; any other value leaves the field
			// null.
			Int32 tmpFlag = mySystem.io.MyConnection.ReadInt( var_in ); 
			if ( tmpFlag == 0 ) { 
				comicAddParamObj_ = ObjectBase.LoadParamUp( var_in ); 
			} else {
				comicAddParamObj_ = null; 
			}
			speedType_ = mySystem.io.MyConnection.ReadInt( var_in );
			balloonWait_ = mySystem.io.MyConnection.ReadInt( var_in );
			assiCreateWait_ = mySystem.io.MyConnection.ReadInt( var_in );
		}

		#endregion ==================== 移動

		// ****************************************************** 描画
		#region ==================== 描画

		/// <summary>すり抜け判定をする
		/// </summary>
		/// <param name="hx">判定Ｘ</param>
		/// <param name="hy">判定Ｙ</param>
		/// <returns>すり抜け判定</returns>
		public Boolean HitCheck ( Int32 hx, Int32 hy ) {
			// The hit box starts at the head point from GetPos, is BODY_W wide and 49 tall, and is
			// passed to ColRect in pixels.
			mySystem.lib.geom.Vector2D bt = GetPos (); 
	        return main.AppData.ColRect( hx, hy,
				bt.x / 4096, bt.y / 4096, Human.BODY_W, 49 );
		}

		/// <summary>共通カウンタで人物を描画する
		/// </summary>
		public static void DrawHuman( bririlin.unity.ui.Graphics g, Int32 state, Int32 head, Int32 body, Int32 x, Int32 y ) { 
			// Advances the shared counter_ within the frame count of state, restarting it when a
			// different state left it past the end.
			if ( animList[ state ].Length - 1 < counter_.GetPassCount() ) { 
				counter_.Reset(); 
			}
			counter_.CountTypePassCountLoop( false, animList[ state ].Length - 1 ); 
			DrawHuman( g, state, counter_.GetPassCount(), head, body, x, y ); 
		}

		/// <summary>指定コマで人物を描画する
		/// </summary>
		public static void DrawHuman( bririlin.unity.ui.Graphics g, Int32 state, Int32 count, Int32 head, Int32 body, Int32 x, Int32 y ) { 
			main.AppData ap = main.AppData.GetInstance(); 
			mySystem.resource.ImageManager manager = null; 
			// Only frames with more than one sprite are drawn here; each sprite takes the head or
			// body image chosen by its imageID.
			for ( Int32 i = 0; i < animList[ state ][ count ].Length; i++ ) { 
				MySprite[] sprites = animList[ state ][ count ]; 
				if ( 1 < sprites.Length ) { 
					for ( Int32 j = 0; j < sprites.Length; j++ ) { 
						Int32 file = 0; 
						Int32 posY = y; 
						if ( sprites[ j ].imageID == DRAW_HEAD ) { 
							file = head; 
							manager = ap.headImg_; 
							posY = GetExHumanHead( file, state, count, posY ); 
						}
						if ( sprites[ j ].imageID == DRAW_BODY ) { 
							file = body; 
							manager = ap.bodyImg_; 
						}
						mySystem.ui.GraphicsEx.DrawImageEx( g, manager.GetImg( file ), sprites[ j ], x, posY ); 
					}
				}
			}
		}

		/// <summary>通常画像手前の描画を行う
		/// </summary>
		/// <param name="g">描画情報</param>
		public void Draw ( bririlin.unity.ui.Graphics g ) { 
			Draw( g, false, 0 ); 
		}

		/// <summary>通常画像手前の描画を行う
		/// </summary>
		/// <param name="g">描画情報</param>
		public void Draw ( bririlin.unity.ui.Graphics g, Boolean pursuit, Int32 pursuitTime ) { 
			// Characters still waiting to enter are not drawn.
			if ( moveWait_ != 0 ) { 
				return; 
			}

			if ( Human.animList[ animState_ ].Length - 1 
					< this.animCount.GetPassCount() ) { 
				this.animCount.Reset (); 
			}
			// The four walk states set the counter interval to 3.
			if ( animState_ == ANIM_RIGHT_DOWN_WALK || animState_ == ANIM_LEFT_DOWN_WALK 
					|| animState_ == ANIM_RIGHT_UP_WALK || animState_ == ANIM_LEFT_UP_WALK ) { 
				this.animCount.SetInterval( 3 ); 
			}

			// Walk poses use the smoothed position and other poses use drawPos_.
			Int32 x = pos_.x / 4096; 
			Int32 y = pos_.y / 4096; 
			x = GetDrawX (); 
			y = GetDrawY (); 
			Boolean drawFlag = true; 
			if ( ! GetwalkCheck( animState_ ) ) { 
				x = drawPos_.x; 
				y = drawPos_.y; 
			}

			// Nothing is drawn while out of the house, or while player actionState[3] or
			// actionState[2] is 0.
			if ( this.actionState == STATE_OUT_HOME || 
				ap_.player.actionState[ 3 ] == 0 || 
				ap_.player.actionState[ 2 ] == 0 ) { 
				drawFlag = false; 
			}

			if ( drawFlag ) { 

				// While both speed-boost counters are positive and the player is writing in the
				// right-facing draw pose, a flame sprite is drawn at an offset of +15 and -36
				// pixels. Its 26-pixel column alternates with flameCount_.
				if ( 0 < ap_.player.createSpeedBoost_[ 1 ] && 
						0 < ap_.player.createSpeedBoost_[ 0 ] && 
						defType_ == DEF_TYPE_PLAYER && 
						ap_.player.actionState[ 1 ] == 0 && 
						animState_ == Human.ANIM_RIGHT_DRAW ) { 
					Int32 tmpX = 0; 
					if ( flameCount_.BlinkCount() ) { 
						tmpX = 26; 
					}
					mySystem.ui.GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 32 ), 
						x + 20 - 2 - 2- 1, 
						y - 40 + 5 - 4 + 3, 
						tmpX, 0, 26, 46 ); 
				}
				mySystem.resource.ImageManager manager = null; 

				for ( Int32 i = 0; i < Human.animList[ animState_ ] 
											[ animCount.GetPassCount() ].Length; i++ ) { 
					MySprite[] sprites = Human.animList[ animState_ ] 
											[ animCount.GetPassCount() ]; 
					if ( 1 < sprites.Length ) { 
						for ( Int32 j = 0; j < sprites.Length; j++ ) { 
							Int32 posX = x; 
							Int32 posY = y; 
							Int32 file = bodyID_;
							if ( sprites[ j ].imageID == DRAW_HEAD ) { 
								file = headID_; 
								manager = ap_.headImg_; 
			                   	posY = GetExHumanHead( file, animState_, animCount.GetPassCount(), posY ); 
							}
							if ( sprites[ j ].imageID == DRAW_BODY ) { 
								file = bodyID_; 
								manager = ap_.bodyImg_; 
							}
							mySystem.ui.GraphicsEx.DrawImageEx( g, manager.GetImg( file ), 
								sprites[ j ], posX, posY ); 
						}
					} else { 
						// A single-sprite frame such as the sleep pose draws only the head; each
						// defType 1 object with objType 2 moves it by -1 and -6 pixels.
						Int32 posX = x; 
						Int32 posY = y; 

						Vector v = ap_.GetRoomAllObj(); 
						for ( Int32 j = 0; j < v.Size (); j++ ) { 
							RoomObject rObj = ( RoomObject )v.ElementAt( j ); 
							if ( rObj.defType == 1 && rObj.objType_ == 2 ) { 
								posX += -1; 
								posY += -6; 
							}
						} 
						mySystem.ui.GraphicsEx.DrawImageEx( g, 
							ap_.headImg_.GetImg( headID_ ), sprites[ i ], posX, posY ); 
					}
				} 
			}

			// The balloon follows the smoothed position. localPosY centres a 240-pixel layout in
			// the game height; for example, height 320 gives 40.
			if ( drawFlag && balloonType_ != ObjectBase.BALLOON.MAX 
					&& balloonWait_ <= 0 ) { 
				x = GetDrawX (); 
				y = GetDrawY (); 
				Int32 localPosY = ( surface.GameView.GetInstance().GetGameHeight() - 240 ) / 2; 

				Int32 tmpX = x + mySystem.ui.GraphicsEx.GetOffSetPosX() + 16; 
				Int32 tmpY = y + mySystem.ui.GraphicsEx.GetOffSetPosY() - 8 + localPosY; 
				ObjectBase.DrawFukidashi( g, tmpX, tmpY, balloonType_ ); 
			}

			// The debug overlay draws the line to the goal, the arrival radius along it and the
			// current waypoint.
			if ( main.AppData.DEBUG_INFO && main.AppData.GetDebugFlag( 1 ) ) { 
				if ( walkGoalPos_ != null ) { 
					Int32 x2 = pos_.x / 4096 + 12; 
					Int32 y2 = pos_.y / 4096 + Human.BODY_H; 
					g.SetColor( 0, 0, 255 ); 
					mySystem.ui.GraphicsEx.DrawLineEx( g, x2, y2, walkGoalPos_.x, walkGoalPos_.y ); 
					Int32 diffX = walkGoalPos_.x - x2; 
					Int32 diffY = walkGoalPos_.y - y2; 
					Int32 spring = mySystem.ui.CanvasEx.Sqrt( gc_, diffX * diffX + diffY * diffY );  
					if ( spring != 0 ) { 
						diffX = diffX * viewArea_ / spring + x2; 
						diffY = diffY * viewArea_ / spring + y2; 
						g.SetColor( 0, 0, 255 ); 
						mySystem.ui.GraphicsEx.DrawLineEx( g, x2, y2, diffX, diffY ); 
						g.SetColor( 0, 0, 255 ); 
						mySystem.ui.GraphicsEx.DrawRectEx( g, walkGoalPos_.x - 1, walkGoalPos_.y - 1, 3, 3 ); 
					}
				} 
				if ( rootNextPos_ != null ) { 

					mySystem.lib.geom.Vector2D pos = GetFootPos(); 
					g.SetColor( 0, 0, 255 ); 
					mySystem.ui.GraphicsEx.DrawLineEx( g, pos.x, pos.y, rootNextPos_.x, rootNextPos_.y ); 
					g.SetColor( 0, 255, 0 ); 
					mySystem.ui.GraphicsEx.DrawRectEx( g, rootNextPos_.x - 1, rootNextPos_.y - 1, 3, 3 ); 
				}
			}
		} 

		/// <summary>特殊キャラの頭の表示位置を補正する
		/// </summary>
		/// <param name="id">頭ID</param>
		/// <param name="state">アニメーション番号</param>
		/// <param name="frame">コマ番号</param>
		/// <param name="y">表示位置Ｙ</param>
		/// <returns>補正後の表示位置Ｙ</returns>
		public static Int32 GetExHumanHead( Int32 id, Int32 state, Int32 frame, Int32 y ) { 
			// Gives a vertical head offset for the three special heads; other ids return y
			// unchanged.
			if ( id != EX_KAIRO && id != EX_PANDA && id != EX_CHINPAN ) { 
				return y; 
			}
			if ( id == EX_KAIRO && state == ANIM_EVENT_LEFT_DRAW ) { 
				y += 4; 
			}

			// Walk poses move the head down 11 pixels (8 for EX_PANDA), plus 1 when facing up. For
			// example, EX_CHINPAN in ANIM_RIGHT_UP_WALK gets +12.
			Boolean walk = ANIM_RIGHT_DOWM_STOP <= state && state <= ANIM_LEFT_UP_WALK; 
			Boolean walkUp = ANIM_RIGHT_UP_STOP <= state && state <= ANIM_LEFT_UP_WALK; 
			if ( walk ) { 
				if ( id == EX_CHINPAN || id == EX_KAIRO ) { 
					y += 11; 
				} else { 
					y += 8; 
				}
				if ( walkUp ) { 
					y++; 
				}
			}

			if ( state == ANIM_RIGHT_SIT || state == ANIM_RIGHT_DRAW 
					|| state == ANIM_LEFT_SIT || state == ANIM_LEFT_DRAW 
					|| state == ANIM_EVENT_RIGHT_DRAW ) { 
				// In sit and draw poses the offset depends on the head and the frame. For example,
				// EX_KAIRO in ANIM_EVENT_RIGHT_DRAW frame 1 gets +4 for the head frames and -3 for
				// that event frame, +1 in total.
				Boolean frameHead = frame == 0 || frame == 1; 
				Boolean frameEven = frame == 2 || frame == 4 || frame == 6; 
				Boolean frameOdd = frame == 3 || frame == 5 || frame == 7; 
				if ( id == EX_CHINPAN ) { 
					if ( state == ANIM_RIGHT_SIT ) { 
						y += 5; 
					}
					if ( state == ANIM_RIGHT_DRAW || state == ANIM_EVENT_RIGHT_DRAW ) { 
						if ( frameHead ) { 
							y += 4; 
						}
						if ( frameEven ) { 
							y += 3; 
						}
						if ( frameOdd ) { 
							y += 2; 
						}
					}
					if ( state == ANIM_EVENT_RIGHT_DRAW ) { 
						if ( frame == 0 ) { 
							y += -1; 
						}
						if ( frame == 1 ) { 
							y += -3; 
						}
					}
					if ( state == ANIM_LEFT_SIT || state == ANIM_LEFT_DRAW ) { 
						y += 2; 
					}
				}
				if ( id == EX_PANDA ) { 
					if ( state == ANIM_RIGHT_SIT ) { 
						y += 2; 
					}
					if ( state == ANIM_RIGHT_DRAW ) { 
						if ( frameHead ) { 
							y++; 
						}
						if ( frameEven || frameOdd ) { 
							y += -1; 
						}
					}
					if ( state == ANIM_EVENT_RIGHT_DRAW && frame == 1 ) { 
						y += -2; 
					}
					if ( state == ANIM_LEFT_SIT ) { 
						y += 2; 
					}
					if ( state == ANIM_LEFT_DRAW ) { 
						y++; 
					}
				}
				if ( id == EX_KAIRO ) { 
					if ( state == ANIM_RIGHT_SIT ) { 
						y += 6; 
					}
					if ( state == ANIM_RIGHT_DRAW || state == ANIM_EVENT_RIGHT_DRAW ) { 
						if ( frameHead ) { 
							y += 4; 
						}
						if ( frameEven || frameOdd ) { 
							y += 2; 
						}
					}
					if ( state == ANIM_EVENT_RIGHT_DRAW ) { 
						if ( frame == 0 ) { 
							y += -1; 
						}
						if ( frame == 1 ) { 
							y += -3; 
						}
					}
					if ( state == ANIM_LEFT_SIT ) { 
						y += 6; 
					}
					if ( state == ANIM_LEFT_DRAW ) { 
						y += 5; 
					}
				}
			}

			// Grip poses move the head down 11, or 12 when facing the top, for EX_CHINPAN and
			// EX_KAIRO, and 8 or 9 for EX_PANDA.
			Boolean gripDown = state == ANIM_GRIP_DOWN || state == ANIM_GRIP_WAIT_DOWN; 
			Boolean gripTop = state == ANIM_GRIP_TOP || state == ANIM_GRIP_WAIT_TOP; 
			if ( gripDown || gripTop ) { 
				if ( id == EX_CHINPAN || id == EX_KAIRO ) { 
					y += gripDown ? 11 : 12; 
				}
				if ( id == EX_PANDA ) { 
					y += gripDown ? 8 : 9; 
				}
			}
			return y; 
		}

		/// <summary>拡大率を指定して人物を描画する
		/// </summary>
		/// <param name="g">描画情報</param>
		/// <param name="x">表示位置Ｘ</param>
		/// <param name="y">表示位置Ｙ</param>
		/// <param name="body">体ID</param>
		/// <param name="head">頭ID</param>
		/// <param name="anim">アニメーション番号</param>
		/// <param name="frame">コマ番号</param>
		/// <param name="scale">拡大率（％）</param>
		public static void DrawHumanScaled( bririlin.unity.ui.Graphics g, Int32 x, Int32 y, 
					Int32 body, Int32 head, Int32 anim, Int32 frame, Int32 scale = 100 ) { 
			// Draws every sprite of one frame, including single-sprite frames. At scale 100 no
			// matrix is pushed.
			main.AppData ap = main.AppData.GetInstance(); 
			bririlin.unity.ui.Matrix matrix = null; 
			for ( Int32 i = 0; i < animList[ anim ][ frame ].Length; i++ ) { 
				MySprite[] sprites = animList[ anim ][ frame ]; 
				for ( Int32 j = 0; j < sprites.Length; j++ ) { 
					Int32 posX = x; 
					Int32 posY = y; 
					Int32 file = body; 
					mySystem.resource.ImageManager manager = null; 
					if ( sprites[ j ].imageID == DRAW_HEAD ) { 
						file = head; 
						manager = ap.headImg_; 
						// When scaled, the head moves down 10 pixels and scales with the sprite's
						// bottom centre passed to SetScale, which keeps it against the body.
						if ( scale != 100 ) { 
							matrix = new bririlin.unity.ui.Matrix(); 
							posY += 10; 
							matrix.SetScale( scale / 100f, scale / 100f, 
								 sprites[ j ].w / 2, sprites[ j ].h ); 
							g.PushMatrix( matrix ); 
						}
						posY = GetExHumanHead( file, anim, frame, posY ); 
					}
					if ( sprites[ j ].imageID == DRAW_BODY ) { 
						file = body; 
						manager = ap.bodyImg_; 
						// The body scales with its top centre passed to SetScale; the left-down
						// walk is also shifted 3 pixels left.
						if ( scale != 100 ) { 
							if ( anim == ANIM_LEFT_DOWN_WALK ) { 
								posX -= 3; 
							}
							matrix = new bririlin.unity.ui.Matrix(); 
							matrix.SetScale( scale / 100f, scale / 100f, 
								 sprites[ j ].w / 2, 0f ); 
							g.PushMatrix( matrix ); 
						}
					}
					mySystem.ui.GraphicsEx.DrawImageEx( g, manager.GetImg( file ), sprites[ j ], posX, posY ); 
					// Each pushed matrix is popped straight after its sprite, so the next sprite
					// starts from the caller's transform.
					if ( matrix != null ) { 
						g.PopMatrix(); 
						matrix = null; 
					}
				}
			}
		}

		#endregion ==================== 描画

		// **************************************************
		#region ==================== キャラ処理

		/// <summary>寝てる
		/// </summary>
		private void ScrSleep() {
			// Sleep restores 8 points per forward hour plus 3 for each defType 4 object with the
			// matching name, capped at param[0] * 10. For example, one such object gives 11 per
			// hour, up to 100 when param[0] is 10.
			Int32[] param = ap_.player.GetTotalParam (); 
			if ( ap_.player.GetForwardHour () != 0 ) { 
				ap_.player.physicalPoint_ += 8; 
				Int32 healVal = 0; 
				Vector v = ap_.GetRoomAllObj (); 
				for ( Int32 i = 0; i < v.Size (); i++ ) { 
					RoomObject obj = ( RoomObject )v.ElementAt( i ); 
					if ( obj.defType == 4 ) { 
						if ( ap_.objData_[obj.defType][obj.objType_].name.Equals( "温泉" ) 
								|| ap_.objData_[obj.defType][obj.objType_].name.Equals(system.KairoText.LT("温泉")) ) { 
							healVal++; 
						}
					}
				} 
				ap_.player.physicalPoint_ += 3 * healVal; 
				if ((param [0] * 10) <= ap_.player.physicalPoint_) {
					ap_.player.physicalPoint_ = (param [0] * 10); 
				}
			}
		}

		#endregion ================ キャラ処理

		// **************************************************
		#region ==================== ローカル変数

		public Boolean GetSleepDown () { 
			// The flag makes ForwardClockProcess keep sleep mode until sleep time clears it.
			return sleepDown_; 
		}

		public void SetSleepDown ( Boolean val ) { 
			sleepDown_ = val; 
		}

		/// <summary>
		/// The flag makes ForwardClockProcess choose rest mode outside sleep; sleep time clears it.
		/// </summary>
		public Boolean GetRestDown () {
			return restDown_; 
		}

		public void SetRestDown ( Boolean val ) { 
			restDown_ = val; 
		}

		#endregion ================ ローカル変数

  		public ObjectBase.BALLOON lotPointComment(Int32 type, Int32 point) { 

  			// point is reduced to hundreds; for example, 1234 becomes 12. Any type other than 3–6
  			// returns MAX.
  			ObjectBase.BALLOON comment = ObjectBase.BALLOON.MAX;
  			point /= 100; 
  			// Half the rolls draw evenly from five generic lines for the type; the other half draw
  			// from lines unlocked by the point value.
  			Int32 tmp = main.AppData.Random(2); 
			if (tmp == 0) { 
				ObjectBase.BALLOON[] comList = {}; 
				if (type == 3) { 
					comList = new ObjectBase.BALLOON[] { 
						ObjectBase.BALLOON.GENERAL_PIC_UP_01, 
						ObjectBase.BALLOON.GENERAL_PIC_UP_02, 
						ObjectBase.BALLOON.GENERAL_PIC_UP_03, 
						ObjectBase.BALLOON.GENERAL_PIC_UP_04, 
						ObjectBase.BALLOON.GENERAL_PIC_UP_05, 
					}; 
				} else if (type == 4) {
					comList = new ObjectBase.BALLOON[] { 
						ObjectBase.BALLOON.GENERAL_CHARA_UP_01, 
						ObjectBase.BALLOON.GENERAL_CHARA_UP_02, 
						ObjectBase.BALLOON.GENERAL_CHARA_UP_03, 
						ObjectBase.BALLOON.GENERAL_CHARA_UP_04, 
						ObjectBase.BALLOON.GENERAL_CHARA_UP_05, 
					}; 
				} else if (type == 5) {
					comList = new ObjectBase.BALLOON[] { 
						ObjectBase.BALLOON.GENERAL_STORY_UP_01, 
						ObjectBase.BALLOON.GENERAL_STORY_UP_02, 
						ObjectBase.BALLOON.GENERAL_STORY_UP_03, 
						ObjectBase.BALLOON.GENERAL_STORY_UP_04, 
						ObjectBase.BALLOON.GENERAL_STORY_UP_05, 
					}; 
				} else if (type == 6) {
					comList = new ObjectBase.BALLOON[] { 
						ObjectBase.BALLOON.GENERAL_UNIQUE_UP_01, 
						ObjectBase.BALLOON.GENERAL_UNIQUE_UP_02, 
						ObjectBase.BALLOON.GENERAL_UNIQUE_UP_03, 
						ObjectBase.BALLOON.GENERAL_UNIQUE_UP_04, 
						ObjectBase.BALLOON.GENERAL_UNIQUE_UP_05, 
					}; 
				}
				if ( 0< comList.Length ) { 
					comment = comList [main.AppData.Random ( comList.Length )]; 
				}
			} else {
				// Lines unlock at 1, 1, 3, 5, 8, 10, 25, 50, 100 and 500 hundreds. With point 12,
				// the first six qualify.
				java.util.Vector<ObjectBase.BALLOON> comList = new java.util.Vector< ObjectBase.BALLOON >(); 
				if ( type == 3 ) { 
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_PIC_UP_01);}
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_PIC_UP_02);}
					if (3 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_PIC_UP_03);}
					if (5 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_PIC_UP_04);}
					if (8 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_PIC_UP_05); } 
					if (10 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_PIC_UP_06); } 
					if (25 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_PIC_UP_07); } 
					if (50 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_PIC_UP_08); } 
					if (100 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_PIC_UP_09);}
					if (500 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_PIC_UP_10); } 
				} else if ( type == 4 ) { 
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_CHARA_UP_01);}
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_CHARA_UP_02);}
					if (3 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_CHARA_UP_03);}
					if (5 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_CHARA_UP_04);}
					if (8 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_CHARA_UP_05); } 
					if (10 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_CHARA_UP_06); } 
					if (25 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_CHARA_UP_07); } 
					if (50 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_CHARA_UP_08); } 
					if (100 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_CHARA_UP_09);}
					if (500 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_CHARA_UP_10); } 
				} else if ( type == 5 ) { 
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_STORY_UP_01);}
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_STORY_UP_02);}
					if (3 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_STORY_UP_03);}
					if (5 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_STORY_UP_04);}
					if (8 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_STORY_UP_05); } 
					if (10 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_STORY_UP_06); } 
					if (25 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_STORY_UP_07); } 
					if (50 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_STORY_UP_08); } 
					if (100 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_STORY_UP_09);}
					if (500 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_STORY_UP_10); } 
				} else if ( type == 6 ) {
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_UNIQUE_UP_01);}
					if (1 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_UNIQUE_UP_02);}
					if (3 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_UNIQUE_UP_03);}
					if (5 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_UNIQUE_UP_04);}
					if (8 <= point) {comList.AddElement ( ObjectBase.BALLOON.WK_UNIQUE_UP_05); } 
					if (10 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_UNIQUE_UP_06); } 
					if (25 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_UNIQUE_UP_07); } 
					if (50 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_UNIQUE_UP_08); } 
					if (100 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_UNIQUE_UP_09);}
					if (500 <= point) {comList.AddElement (ObjectBase.BALLOON.WK_UNIQUE_UP_10); } 
				}
				if (comList.Size() == 0) { 
					return comment; 
				}
				while (3 < comList.Size()) {
					comList.RemoveElementAt (0); 
				}
				Int32 total = 0; 
				ObjectBase.BALLOON ret = ObjectBase.BALLOON.MAX; 
				// Each kept line gets weight (i + 1) * 80, that is 80, 160 and 240; the weight is
				// stored in the second slot through an enum cast.
				ObjectBase.BALLOON[][] boolList = new ObjectBase.BALLOON[comList.Size()][]; 
				for (Int32 i = 0; i < boolList.Length; i++) { 
				   	boolList[i] = new ObjectBase.BALLOON[2]; 
				    boolList[i][0] = comList.ElementAt (i); 
				    Int32 value = (i + 1) * 10 * 8; 
				    boolList[i][1] = (ObjectBase.BALLOON)value; 
				    total += value; 
				}
				// Sequential draw without replacement: if Random(n) yields 0 to n-1, the first
				// line wins 8000 of 48000, otherwise the second 16000 of 40000, and the third then
				// always wins. That gives odds of 1/6, 1/3 and 1/2.
				for (Int32 i = 0; i < boolList.Length; i++) { 
					Int32 weight = (Int32)boolList[i][1]; 
					Int32 index = main.AppData.Random(total * 100); 
					if (weight * 100 > index) { 
						ret = boolList [i][0]; break; 
					} 
					total -= (Int32)boolList [i][1];
				}
				comment = ret;
			}
			return comment; 
		}

		public override Int32 GetHashCode() { 
			return base.GetHashCode(); 
		}

	}
}
