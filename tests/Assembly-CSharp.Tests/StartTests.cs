using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using bririlin.unity.native;
using bririlin.unity.ui;
using main;
using mySystem.main;
using resource;
using StandIn;
using system.tapjoy;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The program starts once a process and keeps running threads (the autosave): the start test runs last.
[assembly: TestCollectionOrderer("StartLast", "Assembly-CSharp.Tests")]

public class StartLast : ITestCollectionOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName.Contains("StartTests") ? 1 : 0);
	}
}

public class StartTests
{
	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			foreach (string message in new string[] { "Update", "LateUpdate", "OnPostRender" })
			{
				foreach (MonoBehaviour b in Host.Behaviours())
				{
					Host.Send(b, message);
				}
			}
			Host.BeginFrame();
		}
	}

	private static void Key(int key)
	{
		bririlin.unity.ui.Canvas.GetInstance().KeyClick(key);
		Frames(1);
	}

	[Fact]
	public void TheStartClassShowsTheTitleAndItsNewGameRunsTheStudioClock()
	{
		// the scene of the tests before gone, the surfaces (made once a process) back on the canvas
		for (GameObject left = GameObject.Find("Main"); left != null; left = GameObject.Find("Main"))
		{
			Object.Destroy(left);
		}
		object surfaces = typeof(surface.SurfaceManager).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		if (surfaces != null)
		{
			bririlin.unity.ui.Canvas.GetInstance().SetSurfaceManager((bririlin.unity.surface.SurfaceManagerBase)surfaces);
		}
		// a fresh install: no save yet
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-test-" + System.Guid.NewGuid().ToString("N"));
		Host.PrefsFile = System.IO.Path.Combine(data, "PlayerPrefs.json");
		bririlin.unity.io.Storage.SetRoot(bririlin.unity.io.StorageType.INTERNAL_STORAGE, data);
		Screen.SetResolution(480, 800, false);
		GameObject scene = new GameObject("Main");
		scene.AddComponent<MainBehaviour>();
		scene.AddComponent<MyTapjoy>();
		Frames(3);
		AppData ap = AppData.GetInstance();
		EventWindow title = (EventWindow)ap.subEvent.ElementAt(0);
		Assert.Contains(Host.LastFrame(), t => t.text == "はじめから");

		// new artist, the name typed into the text panel, 次へ, the first road
		Key(bririlin.unity.ui.Canvas.KEY_ENTER);
		Key(bririlin.unity.ui.Canvas.KEY_DOWN);
		Key(bririlin.unity.ui.Canvas.KEY_DOWN);
		Key(bririlin.unity.ui.Canvas.KEY_ENTER);
		BririlinPlugin.NextText = "Taro";
		Frames(2);
		for (int i = 0; i < 3; i++)
		{
			Key(bririlin.unity.ui.Canvas.KEY_UP);
		}
		Key(bririlin.unity.ui.Canvas.KEY_ENTER);
		Key(bririlin.unity.ui.Canvas.KEY_ENTER);
		Frames(2);
		if (ap.subEvent.Contains(title))
		{
			// the data of an earlier game (left by the tests before) is overwritten: yes
			Key(bririlin.unity.ui.Canvas.KEY_ENTER);
		}
		Frames(60);
		Assert.False(ap.subEvent.Contains(title));
		Assert.StartsWith("Taro", ap.player.name_);

		// the opening message closed, the studio's clock goes on
		for (int i = 0; i < 5 && ap.subEvent.Size() > 0; i++)
		{
			Key(bririlin.unity.ui.Canvas.KEY_ENTER);
			Frames(20);
		}
		Assert.Equal(0, ap.subEvent.Size());
		int[] before = { ap.player.stateList[4], ap.player.stateList[5] };
		Frames(100);
		Assert.NotEqual(before, new int[] { ap.player.stateList[4], ap.player.stateList[5] });
	}
}
