/*
 * Models one placeable room object, such as a desk, bed, item, chair, extra, door, deco or carpet,
 * selected by the number in defType. Construction, or Init, picks a variant and derives humanPos_,
 * the point where a human stands relative to the object. Process then updates door state and the
 * animation frame held in animCount, and Draw reads that frame to choose a sprite from the static
 * tables. HitCheck tests screen points against a diamond outline, and Save and Load write and read
 * every field in one fixed order. All instances share the static scratch vectors used by HitCheck
 * and the itemDrawInfo and roomDrawInfo tables.
 */
using bririlin.unity.ui;
using mySystem.ui;
using bririlin.unity.io;
using mySystem.io;
using bririlin.unity.graphics;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.lib.counter;
using java.io;

using main;

using Vector2D = mySystem.lib.geom.Vector2D;
using MySprite = mySystem.lib.graphics.MySprite;
using Counter = mySystem.lib.counter.Counter;
using Canvas = bririlin.unity.ui.Canvas;
using Graphics = bririlin.unity.ui.Graphics;

namespace objects {
	/// <summary>
	/// Sprites are looked up as objList[defType][objType_][frame], where frame comes from
	/// animCount's pass count. Doors instead use angle_ as the middle index.
	/// </summary>
	public class RoomObject{
		/// <summary>
		/// Width and height of source rectangles inside floor image 6, used only when the
		/// placeholder image is drawn (Draw with def true).
		/// </summary>
		public const int ITEM_W = 48;
		public const int ITEM_H = 23;
		public const int ROOM_W = 106;
		public const int ROOM_H = 53;
		
		/// <summary>
		/// These values match the raw numbers that the code compares against defType, with 0 for
		/// desk through 7 for carpet. OBJ_ALL_NUM is the count of kinds.
		/// </summary>
		public const int OBJ_NONE = -1;
		public const int OBJ_DESK = 0;
		public const int OBJ_BED = 1;
		public const int OBJ_ITEM = 2;
		public const int OBJ_CHAIR = 3;
		public const int OBJ_EXTRA = 4;
		public const int OBJ_DOOR = 5;
		public const int OBJ_DECO = 6;
		public const int OBJ_CARPET = 7;
		public const int OBJ_ALL_NUM = 8;
		
		/// <summary>
		/// Written to objState_ by Process. Closed pairs with frame 0 and open with frame 1.
		/// </summary>
		public const int DOOR_STATE_CLOSE = 0;
		public const int DOOR_STATE_OPEN = 1;

		
		/// <summary>
		/// Each row holds four outline corners relative to pos_, in the order left, top, right,
		/// bottom. HitCheck covers the outline with triangles (0,1,2) and (0,2,3). HitCheck selects
		/// row 1 for items, row 2 for desks and row 4 for extras.
		/// </summary>
		private static readonly Vector2D[][]	posTable = {
			new Vector2D[] { new Vector2D(0, 31), new Vector2D(62, 0), new Vector2D(105, 21), new Vector2D(43, 52) },
			new Vector2D[] { new Vector2D(0, 11), new Vector2D(21, 0), new Vector2D(45, 11), new Vector2D(22, 22) },
			new Vector2D[] { new Vector2D(0, 17), new Vector2D(34, 0), new Vector2D(51, 8), new Vector2D(16, 25) },
			new Vector2D[] { new Vector2D(0, 8), new Vector2D(18, 0), new Vector2D(17, 35), new Vector2D(0, 44) },
			new Vector2D[] { new Vector2D(0, 31), new Vector2D(62, 0), new Vector2D(105, 21), new Vector2D(43, 52) },
		};

		/// <summary>
		/// Offsets from pos_ to humanPos_, indexed by angle. Rows 0 to 2 serve defType 0 to 2, and
		/// row 3 serves defType 4. Row 3 holds three entries, so extras support angles 0 to 2 only.
		/// </summary>
		public static readonly Vector2D[][]	humanDef = {
			new Vector2D[]{ new Vector2D(47, 2), new Vector2D(4, 23), new Vector2D(13, 6), new Vector2D(39, 19) },
			new Vector2D[]{ new Vector2D(63, 0), new Vector2D(43, 52), new Vector2D(0, 31),  new Vector2D(85, 23) },
			new Vector2D[]{ new Vector2D(37, 5), new Vector2D(7, 22), new Vector2D(10, 5), new Vector2D(37, 17)},
			new Vector2D[] { new Vector2D(85, 11), new Vector2D(32, 16), new Vector2D(75, 38) },
		};
		
		/// <summary>
		/// Rows for defType 2 and 4 are empty because items and extras are drawn from itemDrawInfo
		/// and roomDrawInfo instead. Row [3][0] is also empty, which is why the placeholder path in
		/// Draw indexes chairs by objType_.
		/// </summary>
		public static readonly MySprite[][][] objList = new MySprite[][][]{
			/**-defType = 0-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(6, 0, 0, 106, 63, 52, 26),
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 0--**/
					new MySprite(13, 0, -14, 1, 7, 51, 38),
					/**--angle = 2--**/
					new MySprite(13, 2, -20, 59, 1, 51, 44),
				}
			},
			/**-defType = 1-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(6, 0, 0, 0, 63, 106, 53),
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(8, 15, 3, 0, 0, 82, 44),
				},
				/**-objType_= 2-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(9, 14, -13, 0, 0, 84, 60),
				},
			},
			/**-defType = 2-**/
			new MySprite[][]{
			},
			/**-defType = 3-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 0 or 1 or 2--**/
					new MySprite(5, 19, -14, 0, 0, 18, 33),
					new MySprite(5, 48, 7, 2, 35, 19, 27),
				},
			},
			/**-defType = 4-**/
			new MySprite[][]{
			},
			/**-defType = 5-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
					/**--angle = 0--**/
					new MySprite(7, 14, -36, 47, 0, 28, 51),
					new MySprite(7, 5, -36, 38, 51, 37, 51),
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 1--**/
					new MySprite(7, 4, -23, 95, 3, 18, 45),
					new MySprite(7, 3, -23, 76, 48, 37, 45),
				},
				/**-objType_= 2-**/
				new MySprite[]{
					/**--angle = 2--**/
					new MySprite(7, 5, -36, 0, 0, 28, 51),
					new MySprite(7, 5, -36, 0, 51, 37, 52),
				},
			},
			/**-defType = 6-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(10, 98, 74, 113, 29, 39, 48),
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(10, 132, 100, 161, 15, 30, 34),
				},
				/**-objType_= 2-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(10, 174, 132, 121, 3, 19, 17),
				},
				/**-objType_= 3-**/
				new MySprite[]{
					/**--angle = 0 or 2--**/
					new MySprite(10, 168, 13, 71, 0, 42, 56),
				},
					
			},
			/**-defType = 7-**/
			new MySprite[][]{
				/**-objType_= 0-**/
				new MySprite[]{
					/**--angle = 0--**/
					new MySprite(11, 0, 0, 0, 0, 116, 56)
				},
				/**-objType_= 1-**/
				new MySprite[]{
					/**--angle = 0--**/
					new MySprite(12, 0, 0, 0, 0, 134, 66),
				},
			}
		};
		
		public static readonly MySprite[][] bedAnimeList = {
			new MySprite[]{ },
			/**bed 右上がり**/
			new MySprite[]{ 
				new MySprite(8, 52, 6, 82, 0, 29, 17),
				new MySprite(8, 52, 6, 82, 17, 29, 17),
			},
			/**bed 右下がり**/
			new MySprite[]{ 
				new MySprite(9, 52, 1, 84, 0, 29, 18),
				new MySprite(9, 52, 1, 84, 18, 29, 17),
			},
		};
		
		/// <summary>
		/// Application and canvas singletons, fetched once per instance when it is created.
		/// </summary>
		internal AppData ap_ = AppData.GetInstance();
		internal Canvas gc_ = Canvas.GetInstance();

		/// <summary>
		/// Start as null. Both must be assigned before Draw runs for an item (defType 2) or an
		/// extra (defType 4), because Draw dereferences them without a check.
		/// </summary>
		public static MySprite[][] itemDrawInfo = null;
		public static MySprite[] roomDrawInfo = null;
		
		/// <summary>
		/// Stays -1 until the constructor, Init or Load sets it. HitCheck returns false and Process
		/// does nothing for -1.
		/// </summary>
		public int defType = -1;
		public int objType_;
		public int objState_;	/**0:Close, 1:Open**/
		public Vector2D pos_;
		public int angle_;
		public Vector2D humanPos_;
		public int arrayID_;
		public Vector2D roomPos_;
		public Counter animCount = new Counter(2);
		/// <summary>
		/// int.MinValue means not registered. GetChairOffset matches this value against each
		/// human's assistantID_.
		/// </summary>
		public int deskRegistNum_ = int.MinValue;
		public ObjectBase item_;
		public byte watchPlayerFlag_ = 1;
		public byte watchLockFlag_ = 1;
		public byte doorEnableFlag_ = 1;	/**0:すぐ開く, その他:開かない**/
		public byte writingOnDeskFlag_ = 1;
		/// <summary>
		/// int.MinValue means no paper is drawn. Any other value selects a 10-pixel-high strip of
		/// image 14 at source y = 1 + count*10.
		/// </summary>
		public int writingPaperCount_ = int.MinValue; /**机に貼り付けてある紙**/
		/// <summary>
		/// Countdown that keeps an enabled door open. Process sets it to 20 when a moving human is
		/// near and lowers it by one on each call.
		/// </summary>
		private int doorOpenCount_;
/*------------------------------------------------------------------------*/
		public RoomObject() {
		}

		/// <summary>
		/// Static scratch shared by every instance. Each HitCheck call overwrites these vectors, so
		/// their contents are only meaningful during that call.
		/// </summary>
		static Vector2D[] vec = {new Vector2D(), new Vector2D(), new Vector2D(), new Vector2D()};
		static Vector2D hitTempVec_ = new Vector2D();
		/// <summary>
		/// GetChairOffset returns this same array on every call, so a caller's earlier result is
		/// overwritten by the next call.
		/// </summary>
		private int[] getChairOffset_tmp = new int[2]; /** tmp **/
		
/** Init ***********************************************-*/
		public RoomObject(Room room, int ID, int def, int x, int y, int angle, int doorEnable, int doorAngle) {
			// The constructor chooses objType_ from def, player and room state, derives the door
			// flag and humanPos_, then calls Process once so the door state and frame are set
			// before the first draw.
			item_ = null;
			watchPlayerFlag_ = 1;
			roomPos_ = new Vector2D(room.Apos_);
			
			arrayID_ = ID;
			defType = def;
			objType_ = 0;
			if(def == 0 || def == 3) {
				objType_ = 1;
			}
			
			if(defType == 1) {
				objType_ = 1;/**for bed*/
				// A bed gets variant 2 when the player's room level exceeds 1, and variant 1
				// otherwise.
				if(ap_.player.stateList[resource.Player.STATE_ROOM_LV] > 1) {
					objType_ = 2;
				}
			}
			
			if(def == 7) {//Carpet
				// A carpet uses variant 1 in rooms with attribute 4 or 5, and variant 0 in any
				// other room.
				if(room.attribute_ == 4 || room.attribute_ == 5) {
					objType_ = 1;
				}
			}
			
			pos_ = new Vector2D(x, y);
			angle_ = angle;
			
			humanPos_ = new Vector2D();

			// A value of 0 means the door is drawn and opens automatically. For doors at angle 0
			// or 1 the argument is overridden: the flag becomes 0 only when doorAngle equals
			// angle_. For example, angle_ 1 with doorAngle 1 gives 0, while angle_ 0 with
			// doorAngle 1 gives 1. Angle 2 keeps the doorEnable argument.
			doorEnableFlag_ = (byte)doorEnable;
			if(def == 5 && angle_ != 2) {
				doorEnableFlag_ = 1;
				if(doorAngle == 0 && angle_ == 0) {
					doorEnableFlag_ = 0;
				}
				if(doorAngle == 1 && angle_ == 1) {
					doorEnableFlag_ = 0;
				}
			}
			
			if(def == 4) {
				humanPos_.x = pos_.x + humanDef[3][angle].x;
				humanPos_.y = pos_.y + humanDef[3][angle].y;
			} else if(def == 0 || def == 1 || def == 2) {
				humanPos_.x = pos_.x + humanDef[def][angle].x;
				humanPos_.y = pos_.y + humanDef[def][angle].y;
                // Bed offsets depend on room level: level 2 shifts the point by (-15,-3), and any
                // other level by (-19,-7).
                if(def == 1) {/**bed**/
                    if(ap_.player.stateList[resource.Player.STATE_ROOM_LV] != 2) {
    					humanPos_.x += -19;
    					humanPos_.y += -7;
                    } else {
                    	humanPos_.x += -15;
                    	humanPos_.y += -3;
                    }
				}
            } else if(def != 7) {//Carpet
				int idx = 0;
				if(def == 3 && angle == 2) {
					idx = 1;
				}
				
				MySprite obj = objList[defType][objType_][idx];
				int cx = obj.x + obj.w/2;
				int cy = obj.y + obj.h;

				// At angle 2 the point moves back by a quarter of the sprite's width and height.
				// For example, w 28 and h 51 give cx -= 7 and cy -= 12 with integer division.
				if(angle == 2) {
					cx -= obj.w * 1 / 4;
					cy -= obj.h * 1 / 4;
				}
				
				humanPos_.x = pos_.x + cx;
				humanPos_.y = pos_.y + cy;
				
				// Per-angle adjustments applied to doors on top of the sprite-derived point.
				if(def == 5) {//Door
					if(angle == 2) {
						humanPos_.x += -7;
						humanPos_.y += 5;
					}
					if(angle == 0) {
						humanPos_.x += 4;
						humanPos_.y += -8;
					}
					if(angle == 1) {
						humanPos_.x -= 14;
						humanPos_.y -= 0;
					}
				}
			}
			Process();
		}
		
		/// <summary>
		/// Re-targets an existing object while keeping pos_, which must already be set. Unlike the
		/// constructor, it applies no bed level shift and no carpet exception. Every door gets the
		/// (-7,+5) adjustment whatever its angle, and the frame is reset to 0 before Process.
		/// </summary>
		public void Init(int def, int type, int angle) {
			item_ = null;
			defType = def;
			objType_ = type;
			angle_ = angle;
			
			humanPos_ = new Vector2D();
			if(def == 4) {
				humanPos_.x = pos_.x + humanDef[3][angle].x;
				humanPos_.y = pos_.y + humanDef[3][angle].y;
			} else if(def == 0 || def == 1 || def == 2) {
				humanPos_.x = pos_.x + humanDef[def][angle].x;
				humanPos_.y = pos_.y + humanDef[def][angle].y;
			} else {
				int idx = 0;
				if(def == 3 && angle == 2) {
					idx = 1;
				}
				
				MySprite obj = objList[defType][objType_][idx];
				int cx = obj.x + obj.w/2;
				int cy = obj.y + obj.h;

				if(angle == 2) {
					cx -= obj.w * 1 / 4;
					cy -= obj.h * 1 / 4;
				}
				
				humanPos_.x = pos_.x + cx;
				humanPos_.y = pos_.y + cy;

				if(def == 5) {//Door
					humanPos_.x += -7;
					humanPos_.y += 5;
				}
			}
			animCount.SetPassCount(0);
			Process();
		}
		
/** Process ********************************************-*/
		public void Process() {
			// Only enabled doors (flag 0) react to humans. The human scan runs only once the
			// countdown is below zero. A hit sets the count to 20 but leaves the door closed on
			// that call, so it then shows open for the next 20 calls, while the count reads 19
			// down to 0.
			if(defType == 5 && doorEnableFlag_ == 0) {
				int nearDist = 5;
				bool doorOpenFlag = false;
				doorOpenCount_--;
				if(doorOpenCount_ < 0) {
					for(int i = 0; i < ap_.human_.Size(); i++) {
						Human human = (Human)ap_.human_.ElementAt(i);
						Vector2D hPos = human.GetFootPos();
						int dx = humanPos_.x - hPos.x;
						int dy = humanPos_.y - hPos.y;
						// The distance is truncated to an integer, so only humans within 4 pixels
						// (dist < 5) count. A human must also have a non-zero moveScrNum_ and a
						// moveWait_ of 0 or less.
						int dist = (int)CanvasEx.Sqrt(gc_, dx*dx + dy*dy);
						if(dist < nearDist && human.moveScrNum_ != 0 && human.moveWait_ <= 0) {
							doorOpenCount_ = 20;	
						}
					}
				} else {
					doorOpenFlag = true;
				}
				
				// The door state and the frame always change together, because Draw uses the frame
				// as the door's sprite index.
				if(!doorOpenFlag) {
					objState_ = DOOR_STATE_CLOSE;
					animCount.SetPassCount(0);
				} else {
					objState_ = DOOR_STATE_OPEN;
					animCount.SetPassCount(1);
				}
			} else if(defType == 3) {
				
			} else if(defType == 2) {//Item
				// The checks run in order, so variant 0 ends on frame 0 at any angle. Angle 1
				// gives frame 0 and angle 0 gives frame 1.
				if(angle_ == 1) {
					animCount.SetPassCount(0);
				}
				if(angle_ == 0) {
					animCount.SetPassCount(1);
				}
				if(objType_ == 0) {
					animCount.SetPassCount(0);
				}
			} else if(defType == 0) {
				// A desk at angle 2 uses frame 0 and at angle 3 frame 1. Other angles keep the
				// current frame.
				if(angle_ == 2) {
					animCount.SetPassCount(0);
				}
				if(angle_ == 3) {
					animCount.SetPassCount(1);
				}
			}
		}
		
/** GetChairOffset *************************************-*/
		public int[] GetChairOffset() {
			// Both outputs are reset to zero first. stayRatio ends up reflecting the last matching
			// human within 14 pixels, and stays 0 when no such human is found.
			getChairOffset_tmp[0] = getChairOffset_tmp[1] = 0;
			
			int stayRatio = 0;
			for(int i = 0; i < ap_.human_.Size(); i++) {
				Human human = (Human)ap_.human_.ElementAt(i);
				if(deskRegistNum_ == human.assistantID_ ||
					human.GetDefType() == 0) {
					
					Vector2D hPos = human.GetFootPos();
					// Removing the gap between pos_/4096 and the drawn position measures distance
					// from the human's position rather than from the drawn sprite.
					int offsetX = human.pos_.x / 4096 - human.GetDrawX();
					int offsetY = human.pos_.y / 4096 - human.GetDrawY();
					int dx = humanPos_.x - (hPos.x - offsetX);
					int dy = humanPos_.y - (hPos.y - offsetY);
					int dist = (int)CanvasEx.Sqrt(gc_, dx*dx + dy*dy);
					
					// A ramp over distance: 0 to 4 gives 0 to 100 linearly, 5 to 11 gives 100, and
					// 12 to 14 falls back to 0. For example, dist 2 gives 50, 13 gives 50 and 14
					// gives 0. Larger distances leave stayRatio unchanged.
					int s0 = 0;
					int s1 = 4;
					int s2 = 12;
					int s3 = 14;
					
					if(s0 <= dist &&  dist <= s1) {
						stayRatio = (dist - s0) * 100 / (s1 - s0);
					}
					if(s1 < dist &&  dist < s2) {
						stayRatio = 100;
					}
					if(s2 <= dist &&  dist <= s3) {
						stayRatio = 100 - (dist - s2) * 100 / (s3 - s2);
					}
				}
			}
			
			// The slide direction depends on angle_: angle 3 gives (-6,-3) with frame 0, angle 2
			// gives (6,3) with frame 1, and other angles give no offset.
			if(angle_ == 3) {
				getChairOffset_tmp[0] = -6;
				getChairOffset_tmp[1] = -3;
				animCount.SetPassCount(0);
			}
			if(angle_ == 2) {
				getChairOffset_tmp[0] = 6;
				getChairOffset_tmp[1] = 3;
			 
				animCount.SetPassCount(1);
			}
			
			// Integer scaling. With angle 2 and stayRatio 50, the result is (3,1), because
			// 3*50/100 is 1.
			getChairOffset_tmp[0] = getChairOffset_tmp[0] * stayRatio / 100;
			getChairOffset_tmp[1] = getChairOffset_tmp[1] * stayRatio / 100;
			
			return getChairOffset_tmp;
		}
		
/** draw ***********************************************-*/
		public void Draw(Graphics g) {
			// Draws the object's normal sprite rather than the placeholder.
			Draw(g, false);
		}
		
		public void Draw(Graphics g, bool def) {
			// When def is true, a placeholder image is drawn instead of the object's own sprite.
			int offsetX = 0;
			int offsetY = 0;
			// A chair is shifted by the proximity offset from GetChairOffset.
			if(defType == 3) {//Chair
				if(angle_ == 3) {
					animCount.SetPassCount(0);
				}
				if(angle_ == 2) {
					animCount.SetPassCount(1);
				}
				
				int[] offset = GetChairOffset();
				offsetX = offset[0];
				offsetY = offset[1];
			}
			
			MySprite obj = null;
			if(!def) {
				if(defType == 5) {//Door
					if(doorEnableFlag_ == 0) {
						// Doors are drawn only when enabled. objList[5] has three rows, so angle_
						// must be 0 to 2, and the frame picks the closed or open sprite.
						obj = objList[defType][angle_][animCount.GetPassCount()];
						GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(obj.imageID), obj,
							pos_.x + offsetX, pos_.y + offsetY);
					}
				} else if(defType == 2) {//Item
					// The item sprite is chosen by the image ID recorded in objData_ for this
					// variant and by angle_.
					obj = itemDrawInfo[ap_.objData_[defType][objType_].imgID_][angle_];
					GraphicsEx.DrawImageEx(g, ap_.objImg.GetImg(obj.imageID), obj, pos_.x, pos_.y);
				} else if(defType == 4) {//Extra
					GraphicsEx.DrawImageEx(g, ap_.roomImg.GetImg(roomDrawInfo[objType_].imageID), roomDrawInfo[objType_], 
							pos_.x + 1, pos_.y);//xが奇数だと端の線が出るのをごまかすために+1(20101211追記)
				} else {
					// Beds, decos and carpets have one sprite per variant, so they rely on frame 0
					// here.
					obj = objList[defType][objType_][animCount.GetPassCount()];
					GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(obj.imageID), obj, pos_.x + offsetX, pos_.y + offsetY);
					if(defType == 0) {//Desk
						// The paper strip's source row moves 10 pixels per count. For example,
						// count 2 reads from y 21. Angles 2 and 3 place it at different offsets on
						// the desk.
						if(writingPaperCount_ != int.MinValue) {
							if(angle_ == 2) {
								GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(14), pos_.x + obj.x+ 15, pos_.y + obj.y + 6,
									0, 1 + writingPaperCount_ * 10, 19, 10);
							}
							if(angle_ == 3) {
								GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(14), pos_.x + obj.x+ 18, pos_.y + obj.y + 14,
									0, 1 + writingPaperCount_ * 10, 19, 10);
							}
						}
						// A flag of 0 overlays the writing mark from image 14.
						if(writingOnDeskFlag_ == 0) {
							GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(14), pos_.x + obj.x + 26, pos_.y + obj.y - 2, 19, 1, 21, 12);//Writing Blue
						}
						
						if(objType_ == 1 && angle_ == 2) {
							//Window
							GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(obj.imageID), pos_.x + obj.x + 34, pos_.y + obj.y - 3, 111, 1, 17, 26);
						}
					}
				}

			} else {//for defImg
				// Placeholders: a desk uses a 52x26 region of image 6, beds and extras the full
				// room rectangle, and items the item rectangle. Other kinds draw their own first
				// sprite.
				obj = null;
				if(defType == 2) {//Item
					obj = itemDrawInfo[0][0];
				} else if(defType == 4) {
					obj = roomDrawInfo[0];
				} else {
					obj = objList[defType][defType == 3 ? objType_ : 0][0];
				}

				if(defType == 0) {//desk
					GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(6), pos_.x + obj.x, pos_.y + obj.y,
							ROOM_W, 0, 52, 26);
				} else if(defType == 1 || defType == 4) {//Bed & Extra
					GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(6), pos_.x + obj.x, pos_.y + obj.y,
							0, 0, ROOM_W, ROOM_H);
				} else if(defType == 2) {//Item
					GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(6), pos_.x + obj.x, pos_.y + obj.y,
							ROOM_W, 26, ITEM_W, ITEM_H);
				} else {
					GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(obj.imageID), obj, pos_.x, pos_.y);
				}
			}
			
			// In debug mode, a small blue square marks humanPos_.
			if(AppData.DEBUG_INFO && AppData.GetDebugFlag(0)) {
				g.SetColor(0, 0, 255);
				GraphicsEx.DrawRectEx(g, humanPos_.x-2, humanPos_.y-2, 3, 3);
			}
		}
		
/** HitCheck *******************************************-*/
		public bool HitCheck(int x, int y) {
			// Only items, desks and extras can be hit. The outline is tested, then tested again
			// raised 20 pixels so the object's height is covered too. For example, a desk at pos_
			// (100,100) spans (100,117), (134,100), (151,108), (116,125), and its raised copy
			// spans y 80 to 105.
			if(defType == 2 || defType == 0 || defType == 4) {/**Item & Desk & Extra**/
				int posTableDefType = 0;
				if(defType == 2) {
				posTableDefType = 1;
				}
				if(defType == 0) {
			    posTableDefType = 2;
				}
				if(defType == 4) {
				posTableDefType = 4;
				}
				for(int i = 0; i < vec.Length; i++) {
					vec[i].SetPos(pos_.x + posTable[posTableDefType][i].x, pos_.y + posTable[posTableDefType][i].y);
				}
				
				hitTempVec_.SetPos(x, y);
				bool res = AppData.CheckHitPointTriangle(hitTempVec_, vec[0], vec[1], vec[2]);
				if(res) {
					return true;
				}
				res = AppData.CheckHitPointTriangle(hitTempVec_, vec[0], vec[2], vec[3]);
				if(res) {
					return res;
				}
				
				for(int i = 0; i < vec.Length; i++) {
					vec[i].SetPos(pos_.x + posTable[posTableDefType][i].x, pos_.y + posTable[posTableDefType][i].y - 20);
				}
				
				res = AppData.CheckHitPointTriangle(hitTempVec_, vec[0], vec[1], vec[2]);
				if(res) {
					return true;
				}
				res = AppData.CheckHitPointTriangle(hitTempVec_, vec[0], vec[2], vec[3]);
				if(res) {
					return res;
				}
			}
			
			return false;
		}
		
/** save & load ****************************************-*/
		public void Save(DataOutputStream _out) {
			// The write order must match Load field for field. The item marker is 0 when item data
			// follows and 1 when there is no item.
			MyConnection.WriteInt(_out, defType);
			animCount.Save(_out);

			MyConnection.WriteInt(_out, objType_);
			MyConnection.WriteInt(_out, objState_);
			pos_.Save(_out);
			MyConnection.WriteInt(_out, angle_);
			MyConnection.WriteInt(_out, deskRegistNum_);
			humanPos_.Save(_out);
			MyConnection.WriteInt(_out, arrayID_);
			roomPos_.Save(_out);
			MyConnection.WriteByte(_out, watchPlayerFlag_);
			MyConnection.WriteByte(_out, watchLockFlag_);
			MyConnection.WriteByte(_out, doorEnableFlag_);
			MyConnection.WriteByte(_out, writingOnDeskFlag_);
			MyConnection.WriteInt(_out, writingPaperCount_);
			if(item_!= null) {
				MyConnection.WriteInt(_out, 0);
				item_.SaveItem(_out);
			} else {
				MyConnection.WriteInt(_out, 1);
			}
		}
		
		public void Load(DataInputStream _in) {
			// Reads fields in the order Save writes them and replaces animCount and the three
			// vectors with new objects. Any marker other than 0 leaves item_ as it was. Process is
			// not called.
			defType = MyConnection.ReadInt(_in);
			animCount = Counter.Load(_in);
			objType_ = MyConnection.ReadInt(_in);
			objState_ = MyConnection.ReadInt(_in);
			pos_ = new Vector2D();
			pos_.Load(_in);
			angle_ = MyConnection.ReadInt(_in);
			deskRegistNum_ = MyConnection.ReadInt(_in);
			humanPos_ = new Vector2D();
			humanPos_.Load(_in);
			arrayID_ = MyConnection.ReadInt(_in);
			roomPos_ = new Vector2D();
			roomPos_.Load(_in);
			watchPlayerFlag_ = MyConnection.ReadByte(_in);
			watchLockFlag_ = MyConnection.ReadByte(_in);
			doorEnableFlag_ = MyConnection.ReadByte(_in);
			writingOnDeskFlag_ = MyConnection.ReadByte(_in);
			writingPaperCount_ = MyConnection.ReadInt(_in);
			int flag = MyConnection.ReadInt(_in);
			if(flag == 0) {
				item_ = ObjectBase.LoadItem(_in);
			}
		}
	}
}
