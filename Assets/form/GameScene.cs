/*
 * Sets up and drives the game scene form. Init prepares the scene: after a load it rebuilds the
 * room grid from the saved room level, places one human at an entrance, reloads walls, date and
 * shop data, and then on every call resets camera, scale and bed effects and builds readers and
 * meetings. Update calls Main each frame and switches to the form whose number Main returns.
 * MoveInit rebuilds only the rooms for a given layout and resets the camera fields, leaving humans
 * untouched.
 */
using UnityEngine;
using System;
using bririlin.unity;
using bririlin.unity.graphics;
using mySystem.lib.geom;
using main;
using objects;
using script;
using mySystem.lib.counter;
using java.util;
using form;
using bririlin.unity.form;
using bririlin.unity.ui;

namespace form
{
    public partial class GameScene : MyFormBase
    {
        const int TOP_INFOBAR_SIZE = 24;
        const int PINCH_SACLE_PADDING = 40;

        /// <summary>
        /// Values for proState_.
        /// </summary>
        public const int PRO_STATE_MAIN = 0;
        public const int PRO_STATE_QUALITY_UP = 1;
        public const int PRO_STATE_ADD_DOOR = 2;
        
        const int ADJUST_INIT = 0;
        const int ADJUST_SELECT_POS = 1;
        const int ADJUST_MOVE_POS = 2;

        AppData ap_;
        public Vector2D curAPos_ = new Vector2D();
        int curLockHumanTime_;
        int oldDate_;
        int oldMonth_;
        bool monthMoveFlag_;
        int rescueCarPos_x_;
        int rescueCarAnimeCount_;
        bool firstShopSkip_;
        /// <summary>
        /// Text shown as reader comments in two pools of seven and eight entries.
        /// </summary>
        string[] commentList = new string[] { "続き見たい!", "胸が熱い…!", "面白すぎる!", "まさか!", "オススメ!", "名作だ!", "癒される!" };
        string[] commentList2 = new string[] { "悩むなぁ…", "なるほど", "たしかに", "一理ある", "ためしに…", "厳しいな", "いけるぞ", "いいかも" };

        Offscreen offscreenObject_;
        int pinchScaleValue_;
        int meetingProductionType_;
        int readingProductionType_;
        int meetingProduction_ = -1;
        int readingProduction_ = -1;
        int proState_;

        bool debugWalkPointMode = false;

        //デバッグ用
        RoomObject selectObject_ = null;
        RoomObject selectDesk_ = null;
        int debugMonth = -1;
        int mainErrLine_;

        bool refreshFlag_;
        int lifeRhythmCount_;
        int arrowMoveCount_;
        int arrowMoveCount2_;
        int debDoorCount_;
        int errLine_;
        int saleRate_;
        int subRate_;
        int moonMoveCount_;
        int cursorPressCnt_;
        int cursorInvisibleCount_;

        int adjustExeNum_;
        Vector2D adjustWorkPos_;
        Vector2D adjustOrgPos_;
        bool touchDragCamera_;
        Counter clockMoveCount_ = new Counter(0);
        int touchSelectValue_ = -1;
        int autoSaveCount_ = -1;
        long oldComicSaleAllNum_ = -1L;
        long comicSaleAchieveValue_ = -1L;
        int comicSaleAchieveCount_ = -1;
        /// <summary>
        /// Sales thresholds in ascending order, from 100,000 up to 100,000,000.
        /// </summary>
        int[] comicSaleAchieveList_ = new int[] { 100000, 300000, 500000, 1000000, 2000000, 3000000, 4000000, 5000000, 6000000, 7000000, 8000000, 9000000, 10000000, 20000000, 30000000, 40000000, 50000000, 60000000, 70000000, 80000000, 90000000, 100000000 };
        Vector2D de = new Vector2D();
        Counter debugCount = new Counter(5);

        int tmpId_ = -1;

        Vector<int[]> readerData = new Vector<int[]>();

        // 会議イラスト選択
        Vector<int[]> meetingData = new Vector<int[]>();

        // 月追従
        Vector2D moonPos_ = new Vector2D(364544,-204800);
        Vector2D pursueCameraPos_ = new Vector2D();
        Counter blink = new Counter(12);
        bool forcusCameraFlag_ = true;
        Rectangle mapBBox = new Rectangle( int.MaxValue,int.MaxValue,int.MinValue,int.MinValue );//マップの縁
        Counter rescueAnimCnt_ = new Counter(3);    // レスキュー出動開始演出
        Counter bedAnimCnt_ = new Counter(20);  // ベッド光モヤ演出
        Vector2D dev = new Vector2D();  // タッチ検知用

        //読み切りデータ
        const int READER_KEY_ID = 0;
        const int READER_KEY_HUMAN = 1;
        const int READER_KEY_ANIME = 2;
        const int READER_KEY_FRAME = 3;
        const int READER_KEY_STATE = 4;
        const int READER_KEY_POSX = 5;
        const int READER_KEY_COMMENT = 6;
        const int READER_KEY_COM_FRAME = 7;
        /// <summary>
        /// READER_KEY_END is 8, the count of keys 0 to 7 before it.
        /// </summary>
        const int READER_KEY_END = 8;

        /// <summary>
        /// SetMyNum(2) sets the number that Update compares against Main's result to decide whether
        /// to stay on this form.
        /// </summary>
        public GameScene()
            : base(AppData.FORMID_GAME)
        {
            //マイフォームヲットイウ
            SetMyNum(2);
        }

        

        /// <summary>
        /// Seventeen entries: values rise from 0 to 4 and fall back over the first ten, and the
        /// last seven are 0.
        /// </summary>
        static readonly int[] TJump = new int[] { 0, 1, 2, 3, 4, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0 };

        public override String ToString()
        {
            // Exposes mainErrLine_ so a logged form name also carries that value.
            return "GameScene:" + mainErrLine_ + "";
        }
        //======================================
        // 初期化
        //======================================
        public override bool Init()
        {
            // Base initialisation runs before any scene state is touched.
            base.Init();
            ap_ = AppData.GetInstance();
            gc_ = bririlin.unity.ui.Canvas.GetInstance();

            //ロードでやってきた場合の初期化
            if (ap_.loadFlag_ == 1)
            {
                // Replaces the human list, so after a load the grid holds only the human created
                // below.
                ap_.human_ = new Vector();

                //ロードしてきた値
                int mapIndex = ap_.player.stateList[resource.Player.STATE_ROOM_LV];

                // 配列の作り直し
                ap_.room_ = JTool.MakeArray<Room[][]>(AppData.roomSet[mapIndex].Length, AppData.roomSet[mapIndex][0].Length);
                // お部屋作成
                for (int i = 0; i < AppData.roomSet[mapIndex].Length; i++)
                {
                    // Outer bounds come from row 0's length, so no row in roomSet may be longer
                    // than row 0 or the assignment runs out of range.
                    for (int j = 0; j < AppData.roomSet[mapIndex][i].Length; j++)
                    {
                        // Room receives its type, then column j, then row i.
                        ap_.room_[i][j] = new Room(AppData.roomSet[mapIndex][i][j], j, i);
                    }
                }

                //とりあえず　主人入れるね
                Human target = new Human(0);

                #region 一階に主人をだすよん
                // Every room of type 1, 19 or 21 rewrites the same human's position, so the last
                // such room in row-major order decides where it stands; with no such room the
                // human keeps its default position.
                for (int i = 0; i < ap_.room_.Length; i++)
                {
                    for (int j = 0; j < ap_.room_[i].Length; j++)
                    {
                        if (ap_.room_[i][j] != null)
                        {
                            //玄関の場合
                            if (ap_.room_[i][j].roomType_ == 1 || ap_.room_[i][j].roomType_ == 19 || ap_.room_[i][j].roomType_ == 21)
                            {
                                Room r = ap_.room_[i][j];
                                Vector2D v = AppData.roomWalkPos[1][0];
                                // Example: walk point (10,20) and room pos (100,200) give x=113,
                                // y=223, then pos (101,196), scaled to (413696, 802816).
                                int x = v.x + r.pos_.x + 3;
                                int y = v.y + r.pos_.y + 3;
                                target.pos_.x = x - 12;
                                target.pos_.y = y - 27;
                                target.pos_.Mul(4096);
                                target.moveWait_ = 5;
                            }
                        }
                    }
                }

                ap_.human_.AddElement(target);
                #endregion

                //初期化
                ap_.mainCurPos_.SetPos(491520, 204800);
                //壁情報更新お願いします
                ap_.UpdataWall();

                //お月さまのお願い
                oldDate_ = ap_.player.stateList[resource.Player.STATE_DATE];
                // Date and month are taken from the loaded player state.
                oldMonth_ = ap_.player.stateList[resource.Player.STATE_MONTH];

                #region カスタマイズ反映
                ap_.player.UpdateEquip();
                #endregion
                ap_.UpDataShopList();
                // Set only on the load path; a fresh Init leaves it as it was.
                firstShopSkip_ = true;
            }

            // The camera reset runs on every Init, loaded or not.
            ap_.cameraMode_ = 0;
            ap_.curLockHumanIndex_ = int.MinValue;

            // Runs even when the load path has already called UpdateEquip.
            ap_.player.UpdateEquip();

            ap_.sndMana_.StopBgm();

            // ピンチ時のスケールを初期化
            pinchScaleValue_ = ap_.scale_;
            // Seeds the pinch value from the stored scale before applying it, so both start equal.
            SetScale(ap_.scale_);

            // ベッド部屋の確認
            ObjectData data = ap_.objData_[2][36];
            // Level 1 of object [2][36] clears assist flag 47, and level 2 of [2][37] clears flag
            // 46. Init never sets either flag back to 1.
            if (1 <= data.Lv)
            {
                // もやもやOFF
                ap_.player.openAssi_[47] = 0;
            }
            data = ap_.objData_[2][37];
            if (2 <= data.Lv)
            {
                // もやもやOFF
                ap_.player.openAssi_[46] = 0;
            }

            // REV3 描画を別スレッド化
            if (offscreenObject_ == null)
            {
                // Created only once and reused on later Init calls, tied to DynamicRender and
                // GetLayoutMethod.
                offscreenObject_ = Offscreen.CreateOffscreen(DynamicRender, null, GetLayoutMethod);
            }

            // 読み切りデータ
            InitReader(meetingProductionType_);

            InitMeeting(readingProductionType_);

            return true;
        }

        /// <summary>
        /// Rebuilds the grid from roomSet[index] with the same loops as the load path, under the
        /// same row-length rule, then refreshes walls. Humans and player state are left as they
        /// are.
        /// </summary>
        public void MoveInit(int index)
        {
            // 配列の作り直し
            ap_.room_ = JTool.MakeArray<Room[][]>(AppData.roomSet[index].Length, AppData.roomSet[index][0].Length);
            // お部屋作成
            for (int i = 0; i < AppData.roomSet[index].Length; i++)
            {
                for (int j = 0; j < AppData.roomSet[index][i].Length; j++)
                {
                    ap_.room_[i][j] = new Room(AppData.roomSet[index][i][j], j, i);
                }
            }
            //壁情報更新お願いします
            ap_.UpdataWall();

            ap_.cameraMode_ = 0;
            ap_.curLockHumanIndex_ = int.MinValue;

        }


        //======================================
        // アップデート
        //======================================
        public override bool Update()
        {
            base.Update();
            // メインアップデート呼び出し
            int r = Main(update_);

            // Main returns a form number; any value other than this form's own number (2) switches
            // to ap_.forms_[r], so r must be a valid index into forms_.
            if (r != GetMyNum())
            {
                FormManager.GetInstance().ChangeCurrentForm(ap_.forms_[r]);
            }
            // Always reports success, whether or not the form changed.
            return true;
        }
    }
}
