using bririlin.unity.ui;
using form;
using main;
using resource;
using Xunit;
using static GameDriver;

[Collection("IApplication")]
public class SceneTests
{
	private class SceneApp : IApplication
	{
		public override void Start()
		{
		}
	}

	[Fact]
	public void PaidDialogAnsweredYesAddsThePriceAndAnsweredNoLeavesIt()
	{
		IApplication app = new SceneApp();
		AppData ap = AppData.GetInstance();
		ap.eventAfterAddMoney_ = 0;
		EventWindow yes = EventWindow.CreateDialogWindow(-1, "買いますか", "", 2, 50);
		Press(app, Canvas.KEY_ENTER);
		Assert.True(yes.Process());
		Assert.Equal(0, yes.dialogPushState);
		Assert.Equal(50, ap.eventAfterAddMoney_);

		EventWindow no = EventWindow.CreateDialogWindow(-1, "買いますか", "", 2, 50);
		Press(app, Canvas.KEY_RIGHT);
		Assert.False(no.Process());
		Press(app, Canvas.KEY_ENTER);
		Assert.True(no.Process());
		Assert.Equal(1, no.dialogPushState);
		Assert.Equal(50, ap.eventAfterAddMoney_);
	}

	[Fact]
	public void GameSceneMainRunsTheOpenWindowInsteadOfTheClock()
	{
		IApplication app = new SceneApp();
		AppData ap = AppData.GetInstance();
		ap.InitResource();
		surface.SurfaceManager.Setup();
		ap.NewGame(0);
		GameScene scene = (GameScene)ap.forms_[AppData.FORMID_GAME];
		scene.Init();
		int minute = ap.player.stateList[resource.Player.STATE_MINUTE];
		EventWindow dialog = EventWindow.CreateDialogWindow(-1, "確認", 0);
		ap.subEvent.AddElement(dialog);
		Press(app, Canvas.KEY_ENTER);
		scene.Main(1);
		Assert.Equal(0, ap.subEvent.Size());
		Assert.Equal(minute, ap.player.stateList[resource.Player.STATE_MINUTE]);
		app.Frame();
		scene.Main(2);
		Assert.NotEqual(minute, ap.player.stateList[resource.Player.STATE_MINUTE]);
	}
	[Fact]
	public void ComicStartedOnYesJoinsTheListAndOnNoTheWindowStaysOpen()
	{
		IApplication app = new SceneApp();
		AppData ap = AppData.GetInstance();
		ap.NewGame(0);
		int comics = ap.comicList_.Size();
		EventWindow start = EventWindow.CreateCreateStart(-1, null, -1);
		for (int i = 0; i < 4; i++) {
			Press(app, Canvas.KEY_DOWN);
			Assert.False(start.Process());
		}
		Press(app, Canvas.KEY_ENTER);
		Assert.False(start.Process());
		Press(app, Canvas.KEY_RIGHT);
		start.Process();
		Press(app, Canvas.KEY_ENTER);
		Assert.False(start.Process());
		Assert.Equal(comics, ap.comicList_.Size());

		Press(app, Canvas.KEY_ENTER);
		Assert.False(start.Process());
		Press(app, Canvas.KEY_ENTER);
		Assert.True(start.Process());
		Assert.Equal(comics + 1, ap.comicList_.Size());
		Comic comic = (Comic)ap.comicList_.LastElement();
		Assert.Equal(Comic.STATE_CREATE_NOW, comic.comicState_);
		Assert.True(0 < comic.createEndPeriod_);
		Assert.Equal(0, ap.player.actionState[1]);
	}
}
