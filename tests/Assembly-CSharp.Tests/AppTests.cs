using System.Collections.Generic;
using System.Threading;
using ThreadState = System.Threading.ThreadState;
using System.Threading.Tasks;
using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.ui;
using UnityEngine;
using Xunit;
using Graphics = bririlin.unity.ui.Graphics;

// The frame loop: the engine's frame call through IApplication, Canvas, the surfaces and the form stack.
[Collection("IApplication")]
public class AppTests
{
	class App : IApplication
	{
		public override void Start() { }
		public override FormManagerBase GetFormManager() { return form.FormManager.GetInstance(); }
	}

	class Form : FormBase
	{
		readonly string name_;
		readonly List<string> log_;
		public System.Action OnUpdate;
		public Form(string name, List<string> log) : base(0) { name_ = name; log_ = log; }
		public override bool Init() { log_.Add(name_ + ".Init"); return true; }
		public override bool Update() { log_.Add(name_ + ".Update"); OnUpdate?.Invoke(); return true; }
		public override bool Resume() { log_.Add(name_ + ".Resume"); return true; }
		public override bool Finish() { log_.Add(name_ + ".Finish"); return true; }
	}

	class Surface : SurfaceBase
	{
		public readonly List<string> events = new List<string>();
		protected override void OnTouchEvent(TouchEvent evt) { events.Add(evt.component.id + ":" + evt.type); }
		public override void Draw(Graphics g)
		{
			AddTouchComponent(1, 0, 0, 50, 50, 0, null);
			AddTouchComponent(2, 50, 0, 50, 50, 0, null);
		}
		public override bool IsGameSurface() { return true; }
		public override void RotateClear() { }
	}

	class Surfaces : SurfaceManagerBase
	{
		public Surfaces(SurfaceBase s) { surfaceList_.Add(s); }
		public override void AdjustSurfaceLayout() { }
	}

	static ApplicationBehaviour Engine()
	{
		new App();
		return new GameObject("Main").AddComponent<ApplicationBehaviour>();
	}

	[Fact]
	public void FormsGetInitResumeFinishInOrderAndOnlyTheTopFormUpdates()
	{
		ApplicationBehaviour engine = Engine();
		form.FormManager fm = form.FormManager.GetInstance();
		fm.RemoveAllForms();
		var log = new List<string>();
		Form a = new Form("A", log), b = new Form("B", log), c = new Form("C", log);

		fm.Push(a);
		fm.Push(b);
		engine.Update();
		Assert.Equal(new[] { "A.Init", "B.Init", "B.Update" }, log);
		Assert.Same(b, fm.GetTopForm());
		Assert.Same(a, fm.GetCurrentForm());

		log.Clear();
		fm.Pop(b);
		fm.ChangeCurrentForm(c);
		engine.Update();
		Assert.Equal(new[] { "B.Finish", "A.Resume", "A.Finish", "C.Init", "C.Update" }, log);
		Assert.Equal(1, fm.GetFormsNum());

		// a change asked for during an update waits until that update is over
		log.Clear();
		c.OnUpdate = () => { fm.Push(a); Assert.Same(c, fm.GetTopForm()); };
		engine.Update();
		c.OnUpdate = null;
		engine.Update();
		Assert.Equal(new[] { "C.Update", "A.Init", "A.Update" }, log);
		Assert.Equal(FormBase.ProcessMode.PAUSE, c.GetProcessMode());
		fm.RemoveAllForms();
		Assert.Equal(FormBase.ProcessMode.NONE, c.GetProcessMode());
	}

	[Fact]
	public void RunOnUiThreadFromAWorkerRunsInTheNextFrameOnTheEngineThread()
	{
		ApplicationBehaviour engine = Engine();
		IApplication app = IApplication.GetCurrentApp();
		int engineThread = Thread.CurrentThread.ManagedThreadId;
		int ranOn = -1;
		Assert.Equal(7, app.RunOnUiThread(() => 7, true));
		engine.Update();

		object result = null;
		Thread worker = new Thread(() => result = app.RunOnUiThread(() => { ranOn = Thread.CurrentThread.ManagedThreadId; return 42; }, true));
		worker.Start();
		while (worker.IsAlive && worker.ThreadState != ThreadState.WaitSleepJoin)
		{
			Thread.Sleep(1);
		}
		Thread.Sleep(50);
		Assert.Null(result);
		engine.Update();
		Assert.True(worker.Join(5000));
		Assert.Equal(42, result);
		Assert.Equal(engineThread, ranOn);

		Task failing = Task.Run(() => app.RunOnUiThread(() => { throw new System.InvalidOperationException("x"); }, true));
		while (!failing.IsCompleted)
		{
			engine.Update();
			Thread.Sleep(5);
		}
		Assert.True(failing.IsFaulted);
	}

	[Fact]
	public void ATouchReachesTheComponentUnderItAndNotTheOneBesideIt()
	{
		ApplicationBehaviour engine = Engine();
		Surface surface = new Surface();
		surface.SetSize(100, 50);
		Canvas.GetInstance().SetSurfaceManager(new Surfaces(surface));
		try
		{
			engine.Update();
			engine.OnPostRender();
			// a tap at (20, 10) from the screen's top left; the engine counts y from the bottom
			StandIn.Host.SetMouse(20, Screen.height - 10, true);
			engine.Update();
			engine.OnPostRender();
			StandIn.Host.SetMouse(20, Screen.height - 10, false);
			engine.Update();

			Assert.Contains("1:" + TouchEvent.DOWN, surface.events);
			Assert.Contains("1:" + TouchEvent.CLICK, surface.events);
			Assert.DoesNotContain(surface.events, e => e.StartsWith("2:"));
		}
		finally
		{
			Canvas.GetInstance().SetSurfaceManager(null);
		}
	}

	class OffscreenSurface : Surface
	{
		public bririlin.unity.graphics.Offscreen offscreen;
		public override void Draw(Graphics g) { g.DrawImage(offscreen.Image, 30, 20); }
	}

	[Fact]
	public void AComponentRegisteredWhileDrawingIntoAnOffscreenIsTouchedWhereTheImageIsDrawn()
	{
		ApplicationBehaviour engine = Engine();
		OffscreenSurface surface = new OffscreenSurface();
		surface.SetSize(100, 50);
		surface.offscreen = bririlin.unity.graphics.Offscreen.CreateOffscreen(
			(g, o) => { surface.AddTouchComponent(1, 0, 0, 20, 20, 0, null); return true; }, null,
			(out int w, out int h, out Image.Format f, out Image.Filter m) => { w = 40; h = 20; f = Image.Format.ARGB8888; m = Image.Filter.NEAREST; });
		Canvas.GetInstance().SetSurfaceManager(new Surfaces(surface));
		try
		{
			engine.Update();
			StandIn.Host.Send(surface.offscreen, "OnPostRender");
			engine.OnPostRender();
			// (35, 25) lies in the component once the image is drawn at (30, 20); (5, 5) is where it was drawn inside the image
			foreach (int[] at in new[] { new[] { 5, 5 }, new[] { 35, 25 } })
			{
				StandIn.Host.SetMouse(at[0], Screen.height - at[1], true);
				engine.Update();
				engine.OnPostRender();
				StandIn.Host.SetMouse(at[0], Screen.height - at[1], false);
				engine.Update();
				engine.OnPostRender();
				Assert.Equal(at[0] == 35, surface.events.Contains("1:" + TouchEvent.DOWN));
			}
		}
		finally
		{
			Canvas.GetInstance().SetSurfaceManager(null);
			surface.offscreen.Dispose();
			bririlin.unity.graphics.Offscreen.DisposeAll();	// 捨てたｵﾌｽｸﾘｰﾝは全部を捨てる一覧に残らない
		}
	}

	// 一つ読むごとに区切りの時間を使い切っても、一覧の音は一つずつ一度だけ読まれて終わる
	[Fact]
	public void ASoundListLoadsEachSoundOnceWhenEveryLoadUsesUpTheTimeSlice()
	{
		Engine();
		int yieldTime = ResourceManager.YieldTime;
		ResourceManager.YieldTime = 0;
		try
		{
			ResourceManager se = new ResourceManager(null, null, "se.inf", null, null, null, null);
			Assert.True(Task.Run(() => se.Load(main.AppData.RSFILENAMESS[main.AppData.RS_RESOURCE][main.AppData.RSRES_SOUND], 3)).Wait(10000));
			Assert.All(mySystem.resource.SoundManager.SE, i => Assert.NotNull(se.sound[i]));
			Assert.Equal(100, se.GetProgLevel());
		}
		finally
		{
			ResourceManager.YieldTime = yieldTime;
		}
	}

	[Fact]
	public void AKeyClickIsOnePulseForTheNextUpdateAndATouchHeldKeyLastsUntilTheTouchEnds()
	{
		ApplicationBehaviour engine = Engine();
		Canvas canvas = Canvas.GetInstance();
		form.FormManager fm = form.FormManager.GetInstance();
		fm.RemoveAllForms();
		var seen = new List<string>();
		Form f = new Form("F", new List<string>());
		f.OnUpdate = () => seen.Add(canvas.CheckKeyPulse(Canvas.KEY_ENTER) + "/" + canvas.CheckKeyState(Canvas.KEY_UP));
		fm.Push(f);

		canvas.KeyClick(Canvas.KEY_ENTER);
		engine.Update();
		engine.Update();
		canvas.OnTouchEvent(new MotionEvent(MotionEvent.ACTION_DOWN, new[] { 0 }, new[] { 1f, 1f }, null, true));
		canvas.KeyDown(Canvas.KEY_UP, true);
		engine.Update();
		engine.Update();
		canvas.OnTouchEvent(new MotionEvent(MotionEvent.ACTION_UP, new[] { 0 }, new[] { 1f, 1f }, null, true));
		engine.Update();
		engine.Update();
		Assert.Equal(new[] { "True/False", "False/False", "False/True", "False/True", "False/True", "False/False" }, seen);
		fm.RemoveAllForms();
	}
}
