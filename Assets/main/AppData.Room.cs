using System;
using System.Collections.Generic;
using java.util;
using mySystem.lib.geom;
using objects;
using resource;
using system;

namespace main
{
	//=====================================================
	// アプリケーションデータ：部屋
	//=====================================================
	public partial class AppData
	{
		//------------------------------------------------
		// 部屋の種類（roomType）
		//------------------------------------------------
		public static string[] roomName = {
			"空き地", "玄関", "寝室", "仕事部屋", "ｱｼｽﾀﾝﾄ部屋",
			"倉庫", "居間", "増築部屋", "増築部屋", "ｱｼｽﾀﾝﾄ部屋",
			"ｱｼｽﾀﾝﾄ部屋", "寝室兼仕事部屋", "資料室", "仮眠室", "廊下",
			"広い仕事部屋", "広い寝室", "増築ｱｼｽﾀﾝﾄ部屋", "広い居間", "玄関",
			"仕事部屋", "玄関", "寝室",
		};

		/// <summary>
		/// 住まいごとの間取り [住まい][行][列] = 部屋の種類。
		/// 0 は空き地で増築できる。最後の列は増築部屋(17)が入る
		/// </summary>
		public static int[][][] roomSet = {
			// アパート
			new int[][] {
				new int[] { 1, 3, 0, 0 },
				new int[] { 2, 6, 0, 0 },
			},
			// マンション
			new int[][] {
				new int[] { 19, 20, 4, 0, 0 },
				new int[] { 16, 18, 14, 0, 0 },
			},
			// 豪邸
			new int[][] {
				new int[] { 21, 15, 4, 5, 0, 0 },
				new int[] { 22, 18, 14, 6, 0, 0 },
			},
		};

		/// <summary>
		/// 部屋の種類ごとの設定 [種類] = { {属性}, {変更可}, {床}, {機材種類,x,y,向き,ドア}... }
		/// </summary>
		public static int[][][] roomDefObjPos = {
			/* 0 空き地 */ Def(Room.ATTRIBUTE_NONE, 0, Room.FLOOR_TYPE_NONE),
			/* 1 玄関 */ Def(Room.ATTRIBUTE_DOOR, 0, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DOOR, 20, 30, 0, 0 },
				new int[] { RoomObject.OBJ_DECO, 150, 10, 0, 0 }),
			/* 2 寝室 */ Def(Room.ATTRIBUTE_BED, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_BED, 60, 30, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 }),
			/* 3 仕事部屋 */ Def(Room.ATTRIBUTE_WORK, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DESK, 84, 36, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 112, 50, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 }),
			/* 4 ｱｼｽﾀﾝﾄ部屋 */ AssiRoom(),
			/* 5 倉庫 */ Def(Room.ATTRIBUTE_WAREHOUSE, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_CARPET, 55, 27, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 }),
			/* 6 居間 */ Def(Room.ATTRIBUTE_NONE, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 },
				new int[] { RoomObject.OBJ_DECO, 100, 5, 0, 0 }),
			/* 7 増築部屋 */ ExtraRoom(),
			/* 8 増築部屋 */ ExtraRoom(),
			/* 9 ｱｼｽﾀﾝﾄ部屋 */ AssiRoom(),
			/* 10 ｱｼｽﾀﾝﾄ部屋 */ AssiRoom(),
			/* 11 寝室兼仕事部屋 */ Def(Room.ATTRIBUTE_WORK_BED, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_DESK, 84, 36, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 112, 50, 0, 0 },
				new int[] { RoomObject.OBJ_BED, 30, 50, 0, 0 }),
			/* 12 資料室 */ ExtraRoom(),
			/* 13 仮眠室 */ Def(Room.ATTRIBUTE_BED, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_BED, 60, 30, 0, 0 }),
			/* 14 廊下 */ Def(Room.ATTRIBUTE_NONE, 0, Room.FLOOR_TYPE_FLOORING),
			/* 15 広い仕事部屋 */ Def(Room.ATTRIBUTE_WORK, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DESK, 84, 36, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 112, 50, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 170, 40, 0, 0 }),
			/* 16 広い寝室 */ Def(Room.ATTRIBUTE_BED, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_BED, 60, 30, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 },
				new int[] { RoomObject.OBJ_DECO, 100, 5, 0, 0 }),
			/* 17 増築ｱｼｽﾀﾝﾄ部屋 */ AssiRoom(),
			/* 18 広い居間 */ Def(Room.ATTRIBUTE_NONE, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 },
				new int[] { RoomObject.OBJ_CARPET, 55, 27, 0, 0 }),
			/* 19 玄関 */ Def(Room.ATTRIBUTE_DOOR, 0, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DOOR, 20, 30, 0, 0 }),
			/* 20 仕事部屋 */ Def(Room.ATTRIBUTE_WORK, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DESK, 84, 36, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 112, 50, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 40, 40, 0, 0 }),
			/* 21 玄関 */ Def(Room.ATTRIBUTE_DOOR, 0, Room.FLOOR_TYPE_BATH,
				new int[] { RoomObject.OBJ_DOOR, 20, 30, 0, 0 },
				new int[] { RoomObject.OBJ_DECO, 150, 10, 0, 0 }),
			/* 22 寝室 */ Def(Room.ATTRIBUTE_BED, 1, Room.FLOOR_TYPE_MAT,
				new int[] { RoomObject.OBJ_BED, 60, 30, 0, 0 },
				new int[] { RoomObject.OBJ_ITEM, 150, 14, 0, 0 }),
		};

		private static int[][] Def(int attribute, int changeEnable, int floorType, params int[][] objs)
		{
			int[][] ans = new int[3 + objs.Length][];
			ans[0] = new int[] { attribute };
			ans[1] = new int[] { changeEnable };
			ans[2] = new int[] { floorType };
			for (int i = 0; i < objs.Length; i++)
			{
				ans[3 + i] = objs[i];
			}
			return ans;
		}

		private static int[][] AssiRoom()
		{
			return Def(Room.ATTRIBUTE_ASSISTANT, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_DESK, 60, 40, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 88, 54, 0, 0 },
				new int[] { RoomObject.OBJ_DESK, 120, 20, 0, 0 },
				new int[] { RoomObject.OBJ_CHAIR, 148, 34, 0, 0 });
		}

		private static int[][] ExtraRoom()
		{
			return Def(Room.ATTRIBUTE_EXTRA, 1, Room.FLOOR_TYPE_FLOORING,
				new int[] { RoomObject.OBJ_EXTRA, 57, 28, 0, 0 });
		}

		//------------------------------------------------
		// 歩行ポイント
		// 部屋の中の点（部屋の左上から）。walkState は隣の部屋への出口
		// 1:左上(列-1…行-1) 2:行+1 3:列-1 4:列+1 の向き
		//------------------------------------------------
		public static Vector2D[][] roomWalkPos;
		public static int[][][] roomWalkPosIndex;

		/// <summary>
		/// 隣の部屋の方向 0:行-1 1:行+1 2:列-1 3:列+1
		/// </summary>
		public static Vector2D[] angleList = {
			new Vector2D(0, -1), new Vector2D(0, 1), new Vector2D(-1, 0), new Vector2D(1, 0),
		};

		static AppData()
		{
			roomWalkPos = new Vector2D[roomDefObjPos.Length][];
			roomWalkPosIndex = new int[roomDefObjPos.Length][][];
			for (int i = 0; i < roomWalkPos.Length; i++)
			{
				if (roomDefObjPos[i][2][0] == Room.FLOOR_TYPE_NONE)
				{
					// 空き地は歩けない
					roomWalkPos[i] = new Vector2D[0];
					roomWalkPosIndex[i] = new int[0][];
					continue;
				}
				roomWalkPos[i] = new Vector2D[] {
					WalkPos(110, 54, 0),	// 中央
					WalkPos(160, 28, 1),	// 行-1 への出口
					WalkPos(60, 80, 2),		// 行+1 への出口
					WalkPos(75, 35, 3),		// 列-1 への出口
					WalkPos(146, 72, 4),	// 列+1 への出口
				};
				roomWalkPosIndex[i] = new int[][] {
					new int[] { 0, 1, 2, 3, 4 },
					new int[] { 1, 0 },
					new int[] { 2, 0 },
					new int[] { 3, 0 },
					new int[] { 4, 0 },
				};
			}
		}

		private static Vector2D WalkPos(int x, int y, int walkState)
		{
			Vector2D v = new Vector2D(x, y);
			v.walkState = walkState;
			return v;
		}

		//======================================
		// 部屋の取得
		//======================================
		/// <summary>
		/// 列 x、行 y の部屋。無ければ null
		/// </summary>
		public Room GetRoom(int x, int y)
		{
			if (room_ == null || y < 0 || room_.Length <= y || x < 0 || room_[y].Length <= x)
			{
				return null;
			}
			return room_[y][x];
		}

		/// <summary>
		/// 属性 attribute の最初の部屋（仕事部屋なら 3）
		/// </summary>
		public Room GetRoom(int attribute)
		{
			if (room_ == null)
			{
				return null;
			}
			for (int i = 0; i < room_.Length; i++)
			{
				for (int j = 0; j < room_[i].Length; j++)
				{
					if (room_[i][j] != null && room_[i][j].attribute_ == attribute)
					{
						return room_[i][j];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 画面上の点 (x,y) がある部屋の列・行。部屋の外なら null
		/// </summary>
		public Vector2D GetRoomArrayPos(int x, int y)
		{
			if (room_ == null)
			{
				return null;
			}
			for (int i = 0; i < room_.Length; i++)
			{
				for (int j = 0; j < room_[i].Length; j++)
				{
					if (room_[i][j] != null && room_[i][j].HitCheckCell(x, y))
					{
						return new Vector2D(j, i);
					}
				}
			}
			return null;
		}

		public RoomObject GetRoomObj(int x, int y, int index)
		{
			Room room = GetRoom(x, y);
			if (room == null || room.obj_ == null || index < 0 || room.obj_.Length <= index)
			{
				return null;
			}
			return room.obj_[index];
		}

		/// <summary>
		/// すべての部屋の機材
		/// </summary>
		public Vector GetRoomAllObj()
		{
			Vector ans = new Vector();
			if (room_ == null)
			{
				return ans;
			}
			for (int i = 0; i < room_.Length; i++)
			{
				for (int j = 0; j < room_[i].Length; j++)
				{
					Room room = room_[i][j];
					if (room == null || room.obj_ == null)
					{
						continue;
					}
					for (int k = 0; k < room.obj_.Length; k++)
					{
						ans.AddElement(room.obj_[k]);
					}
				}
			}
			return ans;
		}

		//======================================
		// 見下ろし座標（斜めの部屋の並びをまっすぐに直す）
		//======================================
		public int TransormTopViewX(int x, int y)
		{
			return (x + y * 2) / 2;
		}

		public int TransormTopViewY(int x, int y)
		{
			return (y * 2 - x) / 2;
		}

		//======================================
		// 壁の更新：外側と空き地に面する側は高い壁
		//======================================
		public void UpdataWall()
		{
			if (room_ == null)
			{
				return;
			}
			for (int i = 0; i < room_.Length; i++)
			{
				for (int j = 0; j < room_[i].Length; j++)
				{
					Room room = room_[i][j];
					if (room == null)
					{
						continue;
					}
					room.wallTop_ = IsOpenRoom(j, i - 1) ? Room.WALL_TOP_SHORT : Room.WALL_TOP_LONG;
					room.wallLeft_ = IsOpenRoom(j - 1, i) ? Room.WALL_LEFT_SHORT : Room.WALL_LEFT_LONG;
				}
			}
		}

		private bool IsOpenRoom(int x, int y)
		{
			Room room = GetRoom(x, y);
			return room != null && room.floorType_ != Room.FLOOR_TYPE_NONE;
		}

		//======================================
		// イベントで機材を手に入れる
		// defType：機材の種類 index：番号 mode：0 だまって 2 お知らせ
		//======================================
		public void GetEventRoomObj(int defType, int index, int mode)
		{
			if (defType < 0 || player.itemList.Length <= defType || index < 0 || player.itemList[defType].Length <= index)
			{
				return;
			}
			int[] item = player.itemList[defType][index];
			item[Player.ITEM_HAVE_NUM]++;
			item[Player.ITEM_FIND_FLAG] = 0;
			if (mode != 0 && index < objData_[defType].Length)
			{
				AddPopup(EventWindow.CreatePopUpMessage(-1, player.headID_, player.bodyID_,
					KairoText.LT("<0>を\n手に入れました。", KairoText.LT(objData_[defType][index].name)), 0, 1));
			}
		}

		//======================================
		// 奥から順に描くための並べ替え
		//======================================
		private List<int[]> zList_ = new List<int[]>();
		public int[][] ZSrotList = new int[0][];	//!< {種類, 番号, x, y} を奥から順に

		public void ZSrotListClear()
		{
			zList_.Clear();
			ZSrotList = new int[0][];
		}

		public void InsertGameObject(int type, int n, int x, int y)
		{
			zList_.Add(new int[] { type, n, x, y });
		}

		public void Zsort()
		{
			int[][] list = zList_.ToArray();
			// 同じ奥行きは入れた順（安定な並べ替え）
			for (int i = 1; i < list.Length; i++)
			{
				int[] t = list[i];
				int j = i - 1;
				while (0 <= j && t[3] < list[j][3])
				{
					list[j + 1] = list[j];
					j--;
				}
				list[j + 1] = t;
			}
			ZSrotList = list;
		}
	}
}
