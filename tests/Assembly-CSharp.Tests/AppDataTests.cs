using System.IO;
using bririlin.unity.io;
using java.util;
using main;
using mySystem.lib.geom;
using objects;
using resource;
using Xunit;

[Collection("IApplication")]
public class AppDataTests
{
	private static readonly string saveDir_ = Path.Combine(Path.GetTempPath(), "appdata-tests-" + System.Guid.NewGuid());

	private static AppData NewGameWithRooms()
	{
		Storage.SetRoot(StorageType.INTERNAL_STORAGE, saveDir_);
		AppData ap = AppData.GetInstance();
		ap.NewGame(0);
		int[][] map = AppData.roomSet[0];
		ap.room_ = new Room[map.Length][];
		for (int i = 0; i < map.Length; i++)
		{
			ap.room_[i] = new Room[map[i].Length];
			for (int j = 0; j < map[i].Length; j++)
			{
				ap.room_[i][j] = new Room(map[i][j], j, i);
			}
		}
		ap.UpdataWall();
		return ap;
	}

	[Fact]
	public void GameSavedAndLoadedAgainHasTheSamePlayerMoneyDateComicsAndAssistants()
	{
		AppData ap = NewGameWithRooms();
		ap.player.familyName_ = "藤山";
		ap.player.name_ = "ふじお";
		ap.player.haveMoney = 12345;
		ap.player.stateList[Player.STATE_MONTH] = 7;
		ap.player.stateList[Player.STATE_DATE] = 21;
		Comic com = new Comic();
		com.name_ = "鉄腕";
		com.createID_ = 3;
		ap.comicList_.AddElement(com);
		Human assi = new Human(0);
		assi.AssistantInit(ap.assiData_[2]);
		ap.human_.AddElement(assi);

		Storage.SetRoot(StorageType.INTERNAL_STORAGE, saveDir_);
		ap.Save(false);
		ap.NewGame(1);
		Assert.Equal(0, ap.comicList_.Size());
		Storage.SetRoot(StorageType.INTERNAL_STORAGE, saveDir_);
		ap.LoadSaveData(true);

		Assert.Equal("藤山", ap.player.familyName_);
		Assert.Equal("ふじお", ap.player.name_);
		Assert.Equal(0, ap.player.myRoad_);
		Assert.Equal(12345L, ap.player.haveMoney);
		Assert.Equal(7, ap.player.stateList[Player.STATE_MONTH]);
		Assert.Equal(21, ap.player.stateList[Player.STATE_DATE]);
		Assert.Equal("鉄腕", ap.GetComic(3).name_);
		Human loaded = (Human)ap.human_.ElementAt(0);
		Assert.Equal(Human.DEF_TYPE_ASSISTANT, loaded.GetDefType());
		Assert.Equal(2, loaded.assistantID_);
		Assert.Equal(0, ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE]);

		// the tests after this one start from a fresh install again
		ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] = 1;
	}

	[Fact]
	public void RulesThatJobsRestOn()
	{
		// 値の範囲
		Assert.Equal(0, AppData.Clamp(-5, 0, 9));
		Assert.Equal(9, AppData.Clamp(15, 0, 9));
		Assert.Equal(4, AppData.Clamp(4, 0, 9));
		Assert.Equal(1f, AppData.Clamp(1.5f, 0f, 1f));
		Assert.Equal(999, AppData.ClampMax(1200, 999));
		Assert.Equal(0, AppData.ClampMin(-3, 0));

		// 三角形の当たり（辺の上も当たり）
		Vector2D a = new Vector2D(0, 0), b = new Vector2D(10, 0), c = new Vector2D(0, 10);
		Assert.True(AppData.CheckHitPointTriangle(new Vector2D(2, 2), a, b, c));
		Assert.True(AppData.CheckHitPointTriangle(new Vector2D(5, 0), a, b, c));
		Assert.False(AppData.CheckHitPointTriangle(new Vector2D(8, 8), a, b, c));

		// 点のある部屋
		AppData ap = NewGameWithRooms();
		Room work = ap.GetRoom(Room.ATTRIBUTE_WORK);
		Vector2D pos = ap.GetRoomArrayPos(work.pos_.x + 110, work.pos_.y + 54);
		Assert.Same(work, ap.GetRoom(pos.x, pos.y));
		Assert.Null(ap.GetRoomArrayPos(-5000, -5000));

		// 一度きりの固定イベント
		Vector stock = new Vector();
		Assert.True(ap.CheckExeEvent(2));
		Assert.True(ap.ExeFixedEvent(stock, 2));
		Assert.Equal(1, stock.Size());
		Assert.False(ap.CheckExeEvent(2));
	}
}
