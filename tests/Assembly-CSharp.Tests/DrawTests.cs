using System.Collections.Generic;
using System.Linq;
using bririlin.unity.ui;
using StandIn;
using Xunit;

[Collection("IApplication")]
public class DrawTests
{
	private class DrawApp : IApplication
	{
		public override void Start()
		{
		}
	}

	// 画面に1フレーム描き、エンジンに渡った文字列を返す
	private static List<DrawnText> PaintFrame(System.Action<Graphics> draw)
	{
		Canvas canvas = Canvas.GetInstance();
		Graphics g = canvas.BeginPaint(new Graphics(), -1);
		draw(g);
		canvas.EndPaint(g, -1);
		Host.BeginFrame();
		return Host.LastFrame().ToList();
	}

	[Fact]
	public void StringAtAnAnchorAfterATranslateInsideAClipReachesTheFrameAtItsPlace()
	{
		new DrawApp();
		int width = 0, height = 0;
		List<DrawnText> frame = PaintFrame(g =>
		{
			g.PushOrigin(10, 20, false);
			g.SetClip(0, 0, 100, 50);
			width = g.StringWidth("Studio");
			height = g.GetFont().GetHeight();
			g.DrawString("Studio", 50, 40, Graphics.HCENTER | Graphics.BOTTOM);
			g.DrawString("Outside", 150, 10);
			g.ClearClip();
			g.PopOrigin();
			g.SetColor(255, 0, 0);
			g.DrawString("Left", 0, 0);
		});
		DrawnText studio = frame.Single(t => t.text == "Studio");
		Assert.InRange(studio.x, 10 + 50 - width / 2f - 1, 10 + 50 - width / 2f + 1);
		Assert.Equal(20 + 40 - height, studio.y, 0.01);
		Assert.DoesNotContain(frame, t => t.text == "Outside");
		DrawnText left = frame.Single(t => t.text == "Left");
		Assert.Equal(0f, left.x);
		Assert.Equal(1f, left.color.r);
	}

	[Fact]
	public void ColourTagsAreTakenOutOfTheTextAndColourItsParts()
	{
		new DrawApp();
		List<DrawnText> frame = PaintFrame(g => g.DrawString("Deadline <co=ff0000>today</co>!", 0, 0));
		Assert.Equal(new[] { "Deadline ", "today", "!" }, frame.Select(t => t.text).ToArray());
		Assert.Equal(1f, frame[1].color.r);
		Assert.Equal(0f, frame[0].color.r);
		Assert.True(frame[0].x < frame[1].x && frame[1].x < frame[2].x);
	}

	[Fact]
	public void TextLayoutShowsItsTextALittleMoreEachFrameAndEnds()
	{
		new DrawApp();
		TextLayout layout = new TextLayout();
		layout.SetSize(200, 40);
		layout.SetSpeed(2000);
		layout.SetText("Manga");
		List<string> shown = new List<string>();
		while (!layout.IsEnd())
		{
			layout.Frame();
			shown.Add(string.Concat(PaintFrame(g => layout.Draw(g, 0, 0)).Select(t => t.text)));
		}
		Assert.Equal(new[] { "Ma", "Mang", "Manga" }, shown.ToArray());

		layout.SetText("Manga studio");
		Assert.False(layout.IsEnd());
		layout.Flush();
		Assert.True(layout.IsEnd());
		layout.SetSize(new Graphics().StringWidth("Manga "), 40);
		List<DrawnText> lines = PaintFrame(g => layout.Draw(g, 0, 0));
		Assert.Equal(new[] { "Manga", "studio" }, lines.Select(t => t.text).ToArray());
		Assert.True(lines[1].y > lines[0].y);
	}

	[Fact]
	public void ImageAtlasPacksImagesWithoutOverlapAndFindsEachAgain()
	{
		new DrawApp();
		int[] colors = { Graphics.GetColorOfRGB(255, 0, 0), Graphics.GetColorOfRGB(0, 255, 0), Graphics.GetColorOfRGB(0, 0, 255) };
		int[][] sizes = { new[] { 20, 10 }, new[] { 16, 16 }, new[] { 30, 5 } };
		Image[] images = new Image[3];
		for (int i = 0; i < images.Length; i++)
		{
			images[i] = Image.CreateImage(sizes[i][0], sizes[i][1], Image.Format.ARGB32);
			images[i].SetARGBPixels(0, 0, sizes[i][0], sizes[i][1], Enumerable.Repeat(colors[i], sizes[i][0] * sizes[i][1]).ToArray());
		}
		ImageAtlasManager atlases = ImageAtlasManager.GetInstance();
		atlases.ImageToAtlas(3, 64, images);
		atlases.GetAtlas(3).GetAtlasInfo(out int total, out int used, out int fragment, out int count, out int placed);
		Assert.Equal(3, placed);
		Assert.Equal(20 * 10 + 16 * 16 + 30 * 5, used);
		for (int i = 0; i < images.Length; i++)
		{
			Assert.Null(images[i].GetImage());
			Assert.Equal(Image.Result.Success, images[i].SetImageAtlasId(-1));
			Assert.All(images[i].GetARGBPixels(0, 0, sizes[i][0], sizes[i][1]), c => Assert.Equal(colors[i], c));
		}

		// 図集を止めている間は、新しい番号に名前を付けて頼んでも画像はそのまま残る
		atlases.SetEnable(false);
		try
		{
			atlases.ImageToAtlas(atlases.GetAtlasCount(), 64, images, "hint");
			Assert.All(images, img => Assert.NotNull(img.GetImage()));
		}
		finally
		{
			atlases.SetEnable(true);
		}
	}

	[Fact]
	public void TextFormatParsesFontOffsetsAndAnchor()
	{
		TextFormat lf = new TextFormat("1,+2.5,*2,34");
		Assert.Equal(1, lf.GetFont());
		Assert.Equal(12.5f, lf.GetX(10));
		Assert.Equal(20f, lf.GetY(10));
		Assert.Equal(Graphics.HCENTER | Graphics.VCENTER, lf.GetAnchor(Graphics.LEFT | Graphics.TOP));

		lf = new TextFormat("-1,-3,/2");
		Assert.Equal(-1, lf.GetFont());
		Assert.Equal(7f, lf.GetX(10));
		Assert.Equal(5f, lf.GetY(10));
		Assert.Equal(Graphics.RIGHT | Graphics.BOTTOM, lf.GetAnchor(Graphics.RIGHT | Graphics.BOTTOM));

		lf = new TextFormat("2,4,,");
		Assert.Equal(4f, lf.GetX(100));
		Assert.Equal(100f, lf.GetY(100));
	}
}
