/*
 * Models one isometric room tile: a grid cell that knows its screen position, floor type, walls
 * and furnishing objects. The constructor turns grid coordinates into screen coordinates and
 * builds the room's settings and objects from the per-type table `AppData.roomDefObjPos`. The draw
 * methods paint the floor and then the top and left walls, using image 4 of the floor set for
 * walls. `HitCheckCell` tests a point against the tile's outline. `Save` and `Load` write and read
 * the fields in one fixed order, so the two must stay in step.
 */
using java.io;
using mySystem.io;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.ui;
using bririlin.unity.ui;
using main;

namespace objects
{
    public class Room
    {
        public const int ROOM_SIZE_W = 220;
        public const int ROOM_SIZE_H = 110;
        /// <summary>
        /// Half-steps of the diamond grid: moving one column or one row shifts the tile by 94
        /// horizontally and 47 vertically.
        /// </summary>
        public const int STEP_X = 94;
        public const int STEP_Y = 47;
        public const int FLOOR_TYPE_NONE = -1;
        public const int FLOOR_TYPE_BATH = 0;
        public const int FLOOR_TYPE_MAT = 1;
        public const int FLOOR_TYPE_FLOORING = 2;
        public const int ATTRIBUTE_NONE = 0;
        public const int ATTRIBUTE_DOOR = 1;
        public const int ATTRIBUTE_BED = 2;
        public const int ATTRIBUTE_WORK = 3;
        public const int ATTRIBUTE_ASSISTANT = 4;
        public const int ATTRIBUTE_WAREHOUSE = 5;
        public const int ATTRIBUTE_EXTRA = 6;
        public const int ATTRIBUTE_WORK_BED = 7;
        /// <summary>
        /// Six outline points relative to `pos_`. `HitCheckCell` splits the outline into triangles
        /// (0,1,5) and (2,3,4); points 1/2 and 4/5 sit one pixel apart so the two triangles meet.
        /// </summary>
        public static readonly int[][] vertexDef = {
			new int[]{0, 62},
			new int[]{126, -1},
			new int[]{125, -1},
			new int[]{219, 46},
			new int[]{93, 109},
			new int[]{94, 109}
		};
        /// <summary>
        /// Values of `wallTop_`, used directly as the index into `wallTopList`, so only 0 and 1 are
        /// valid.
        /// </summary>
        public const int WALL_TOP_SHORT = 0;
        public const int WALL_TOP_LONG = 1;
        private Canvas gc_;
        private AppData ap_;
        public int floorType_;
        public int roomType_;
        public int attribute_;
        public int angle_;
        public int changeEnable_;
        public int roomNameIndex_;
        /// <summary>
        /// Grid coordinates as passed to the constructor; `pos_` is the derived screen position of
        /// the tile's drawing origin.
        /// </summary>
        public Vector2D Apos_;
        public Vector2D pos_;
        public int wallTop_;
        public int wallLeft_;
        /// <summary>
        /// Furnishing objects for this room; stays null when the type table gives none or a load
        /// reads a count of 0.
        /// </summary>
        public RoomObject[] obj_;
        public static readonly MySprite[] wallTopList = {
			new MySprite(126, -49, 63, 133, 42, 70),
			new MySprite(126, -49, 136, 0, 100, 114)
		};
        public const int WALL_LEFT_SHORT = 0;
        public const int WALL_LEFT_LONG = 1;
        public static readonly MySprite[] wallLeftList = {
			new MySprite(68, -49, 1, 133, 58, 78),
			new MySprite(-6, -49, 1, 0, 132, 130)
		};
        public Room()
        {
            this.gc_ = Canvas.GetInstance();
            this.ap_ = AppData.GetInstance();
        }
        /// <summary>
        /// Shared scratch vectors for `HitCheckCell`, overwritten on every call by every room
        /// instead of being allocated each time.
        /// </summary>
        private static Vector2D[] vec = new Vector2D[]{
			new Vector2D(),
			new Vector2D(),
			new Vector2D(),
			new Vector2D(),
			new Vector2D(),
			new Vector2D()
		};
        private static Vector2D hitTempVec_ = new Vector2D();
        public Room(int roomType, int x, int y)
        {
            this.gc_ = Canvas.GetInstance();
            this.ap_ = AppData.GetInstance();
            this.roomType_ = roomType;
            Apos_ = new Vector2D(x, y);
            // Grid to screen conversion plus an extra shift of -32,+16 per row. Example x=1,y=1:
            // xx=94-94=0, yy=47+47=94, then xx=-32, yy=110.
            int xx = x * STEP_X - y * STEP_X;
            int yy = y * STEP_Y + x * STEP_Y;

            xx -= y * 32;
            yy += y * 16;
            pos_ = new Vector2D(xx, yy);
            this.roomNameIndex_ = roomType;
            // Rows 0 to 2 of the type's table hold one value each (attribute, changeEnable,
            // floorType); rows from index 3 on describe one object each.
            this.attribute_ = main.AppData.roomDefObjPos[roomType][0][0];
            this.changeEnable_ = main.AppData.roomDefObjPos[roomType][1][0];
            this.floorType_ = main.AppData.roomDefObjPos[roomType][2][0];
            if (1 < main.AppData.roomDefObjPos[roomType].Length)
            {
                // Object rows start at index 3, so a table of length 3 gives an empty array.
                this.obj_ = new RoomObject[main.AppData.roomDefObjPos[roomType].Length - 3];
                int[][] def_obj_pos = main.AppData.roomDefObjPos[roomType];
                for (int i = 0; i < this.obj_.Length; i++)
                {
                    int[] dop = def_obj_pos[(i + 3)];
                    // Each object's position is its table offset added to this room's screen
                    // position, so `pos_` must be set before this loop.
                    this.obj_[i] = new RoomObject(this, i, dop[0], this.pos_.x + dop[1], this.pos_.y + dop[2], dop[3], dop[4], y);
                }
            }
        }
        /// <summary>
        /// Paints only the floor image picked by `floorType_`, at the caller's coordinates rather
        /// than at `pos_`; rooms of type NONE draw nothing.
        /// </summary>
        public void Draw(Graphics g, int x, int y)
        {
            if (this.floorType_ != FLOOR_TYPE_NONE)
            {
                GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(this.floorType_), x, y);
            }
        }

        public bool DrawWallTop(Graphics g, bool longWall)
        {
            return DrawWallTop(g, longWall, false);
        }

        /// <summary>
        /// Called once for long walls and once for short ones. A long wall is drawn whole and
        /// returns false. A short wall draws only half of its sprite width (left half when
        /// `topOrBottom` is true, right half otherwise) and returns true.
        /// </summary>
        public bool DrawWallTop(Graphics g, bool longWall, bool topOrBottom)
        {
            if(floorType_ == FLOOR_TYPE_NONE)
            {
                return false;
            }
            
            bool drawWall = false;
            bool drawWallInvert = false;
            bool isTrasparentWall = false;
            if (longWall && this.wallTop_ == WALL_TOP_LONG)
            {
                drawWall = true;
            }
            if (!longWall && this.wallTop_ != WALL_TOP_LONG)
            {
                drawWallInvert = true;
            }
            // Setting 8 controls short walls: 2 hides them and 0 draws them translucent.
            if (this.ap_.systemSettingInfo_[8] == 2)
                drawWallInvert = false;
            if (this.ap_.systemSettingInfo_[8] == 0)
                isTrasparentWall = true;

            bool wallEnable = false;
            if (drawWall || drawWallInvert)
            {
                if (isTrasparentWall && drawWallInvert)
                {
                    // The translucent mode is switched back with `SetRenderMode(0, 255, 0)` after
                    // drawing, so later draws on `g` are unaffected.
                    g.SetRenderMode(1, 200, 55);
                }
                if (drawWall)
                {
                    GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), Room.wallTopList[this.wallTop_], this.pos_.x, this.pos_.y);
                }
                else
                {
                    MySprite rect = Room.wallTopList[this.wallTop_];
                    if (topOrBottom)
                    {
                        wallEnable = true;
                        // Half width uses integer division; for the short sprite, w=42 gives 21,
                        // and the right half starts 21 pixels further along in both screen and
                        // source coordinates.
                        GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), this.pos_.x + rect.x, this.pos_.y + rect.y, rect.u, rect.v, rect.w / 2, rect.h);
                    }
                    else
                    {
                        wallEnable = true;
                        GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), this.pos_.x + rect.x + rect.w / 2, this.pos_.y + rect.y, rect.u + rect.w / 2, rect.v, rect.w / 2, rect.h);
                    }
                }
                if (isTrasparentWall && drawWallInvert)
                {
                    g.SetRenderMode(0, 255, 0);
                }
            }
            return wallEnable;
        }
        public void DrawWallLeft(Graphics g, bool longWall)
        {
            DrawWallLeft(g, longWall, false);
        }
        /// <summary>
        /// Works the same way as `DrawWallTop`, but the halves are reversed: `topOrBottom` false
        /// draws the left half. Nothing is returned.
        /// </summary>
        public void DrawWallLeft(Graphics g, bool longWall, bool topOrBottom)
        {
            if(floorType_ == FLOOR_TYPE_NONE)
            {
                return;
            }
            
            bool drawWall = false;
            bool drawWallInvert = false;
            bool isTrasparentWall = false;
            if (longWall && this.wallLeft_ == WALL_LEFT_LONG)
            {
                drawWall = true;
            }
            if (!longWall && this.wallLeft_ != WALL_LEFT_LONG)
            {
                drawWallInvert = true;
            }
            if (this.ap_.systemSettingInfo_[8] == 2)
                drawWallInvert = false;
            if (this.ap_.systemSettingInfo_[8] == 0)
                isTrasparentWall = true;
            if (drawWall || drawWallInvert)
            {
                if (isTrasparentWall && drawWallInvert)
                {
                    g.SetRenderMode(1, 200, 55);
                }
                if (drawWall)
                {
                    GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), Room.wallLeftList[this.wallLeft_], this.pos_.x, this.pos_.y);
                }
                else
                {
                    MySprite rect = Room.wallLeftList[this.wallLeft_];
                    if (!topOrBottom)
                    {
                        GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), this.pos_.x + rect.x, this.pos_.y + rect.y, rect.u, rect.v, rect.w / 2, rect.h);
                    }
                    else
                    {
                        GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(4), this.pos_.x + rect.x + rect.w / 2, this.pos_.y + rect.y, rect.u + rect.w / 2, rect.v, rect.w / 2, rect.h);
                    }
                }
                if (isTrasparentWall && drawWallInvert)
                {
                    g.SetRenderMode(0, 255, 0);
                }
            }
        }

        /// <summary>
        /// Places the six outline points at the room's screen position and tests the point against
        /// two triangles; the second test runs only if the first misses.
        /// </summary>
        public bool HitCheckCell(int x, int y)
        {
            for (int i = 0; i < vec.Length; i++ )
            {
                vec[i].SetPos(pos_.x + vertexDef[i][0], pos_.y + vertexDef[i][1]);
            }
            hitTempVec_.SetPos(x, y);
            bool result = AppData.CheckHitPointTriangle(hitTempVec_, vec[0], vec[1], vec[5]);
            if (result)
            {
                return true;
            }
            result = AppData.CheckHitPointTriangle(hitTempVec_, vec[2], vec[3], vec[4]);
            return result;
        }
        /// <summary>
        /// Writes six ints, two vectors, two wall ints, then the object count and each object. A
        /// null `obj_` is written as count 0.
        /// </summary>
        public void Save(DataOutputStream var_out)
        {
            MyConnection.WriteInt(var_out, this.floorType_);
            MyConnection.WriteInt(var_out, this.roomType_);
            MyConnection.WriteInt(var_out, this.attribute_);
            MyConnection.WriteInt(var_out, this.angle_);
            MyConnection.WriteInt(var_out, this.changeEnable_);
            MyConnection.WriteInt(var_out, this.roomNameIndex_);
            this.Apos_.Save(var_out);
            this.pos_.Save(var_out);
            MyConnection.WriteInt(var_out, this.wallTop_);
            MyConnection.WriteInt(var_out, this.wallLeft_);
            if (this.obj_ != null)
            {
                MyConnection.WriteInt(var_out, this.obj_.Length);
                for (int i = 0; i < this.obj_.Length; i++)
                {
                    this.obj_[i].Save(var_out);
                }
            }
            else
            {
                MyConnection.WriteInt(var_out, 0);
            }
        }
        /// <summary>
        /// Reads in exactly the order `Save` writes. A count of 0 leaves `obj_` as it was, so a
        /// freshly built `Room()` keeps it null.
        /// </summary>
        public void Load(DataInputStream var_in)
        {
            this.floorType_ = MyConnection.ReadInt(var_in);
            this.roomType_ = MyConnection.ReadInt(var_in);
            this.attribute_ = MyConnection.ReadInt(var_in);
            this.angle_ = MyConnection.ReadInt(var_in);
            this.changeEnable_ = MyConnection.ReadInt(var_in);
            this.roomNameIndex_ = MyConnection.ReadInt(var_in);
            this.Apos_ = new Vector2D();
            this.Apos_.Load(var_in);
            this.pos_ = new Vector2D();
            this.pos_.Load(var_in);
            this.wallTop_ = MyConnection.ReadInt(var_in);
            this.wallLeft_ = MyConnection.ReadInt(var_in);
            int object_len = MyConnection.ReadInt(var_in);
            if (object_len != 0)
            {
                this.obj_ = new RoomObject[object_len];
                for (int i = 0; i < this.obj_.Length; i++)
                {
                    // Objects are created with the empty constructor and filled entirely from the
                    // stream.
                    this.obj_[i] = new RoomObject();
                    this.obj_[i].Load(var_in);
                }
            }
        }
    }
}
