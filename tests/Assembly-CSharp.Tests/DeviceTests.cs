using System.IO;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.ui;
using system.notification;
using system.panel;
using UnityEngine;
using Xunit;

// The program has one current application and one device: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The device plugin stand-in answers dialogs and text panels with what a test sets in it.
[Collection("IApplication")]
public class DeviceTests
{
	private class DeviceApp : IApplication
	{
		public override void Start()
		{
		}
	}

	[Fact]
	public void ADialogWhoseTextCarriesAnAddressOpensItOnYesOrOkAndNotOnNo()
	{
		new DeviceApp();
		Dialog dialog = new Dialog(Dialog.DIALOG_YESNO, "Site");
		dialog.SetText("Open the site?\thttp://site.test/yes");
		BririlinPlugin.NextButton = Dialog.BUTTON_YES;
		Assert.Equal(Dialog.BUTTON_YES, dialog.Show());
		Assert.Contains("http://site.test/yes", BririlinPlugin.Opened);

		dialog.SetText("Open the site?\thttp://site.test/no");
		BririlinPlugin.NextButton = Dialog.BUTTON_NO;
		Assert.Equal(Dialog.BUTTON_NO, dialog.Show());
		Assert.DoesNotContain("http://site.test/no", BririlinPlugin.Opened);

		Dialog info = new Dialog(Dialog.DIALOG_INFO, "Help");
		info.SetText("See the help\thttp://site.test/help");
		Assert.Equal(Dialog.BUTTON_OK, info.Show());
		Assert.Contains("http://site.test/help", BririlinPlugin.Opened);
	}

	// 入力パネルを開いてテキストを入力し、閉じるまでフレームを進める
	private static string[] Type(InputPanel panel, params string[] typed)
	{
		IApplication app = new DeviceApp();
		string[] result = { "(none)" };
		panel.Show(Canvas.GetInstance(), r => result[0] = r);
		foreach (string text in typed)
		{
			BririlinPlugin.NextText = text;
			app.Frame();
		}
		return result;
	}

	[Fact]
	public void ATextEntryPanelGivesTheTypedTextToItsCallback()
	{
		Assert.Equal("Taro", Type(new InputPanel("Name", "", 8, 1), "  Taro ")[0]);
		// かなの入力では、既定のテキストから変えたことを示す印が付く
		Assert.Equal("Hanako\b", Type(new InputPanel("Name", "Taro"), "Hanako")[0]);
		Assert.Equal("Taro", Type(new InputPanel("Name", "Taro"), "Taro")[0]);
	}

	[Fact]
	public void ATextEntryPanelRefusesEmptyLongOrForbiddenTextAndStaysOpen()
	{
		BririlinPlugin.Shown.Clear();
		InputPanel panel = new InputPanel("Name", "", 8, 1);
		string[] result = Type(panel, " ", "Taro/Jiro", "WWWWWWWWWWWW", "a';b");
		Assert.Equal("(none)", result[0]);
		Assert.Same(panel, bririlin.unity.panel.FepPanel.Current);
		// パネルを開き直すたびに、その前に理由のダイアログが1つ出る
		Assert.Equal(4, BririlinPlugin.Shown.FindAll(s => !s.StartsWith("[Name]")).Count);

		BririlinPlugin.NextTextBack = true;
		IApplication.GetCurrentApp().Frame();
		Assert.Null(bririlin.unity.panel.FepPanel.Current);
	}

	[Fact]
	public void NotifyManagerKeepsTheDeviceNotificationDataAndRemovesIt()
	{
		new DeviceApp();
		PlayerPrefs.SetString("_notification_data", "gift\nnews");
		MyNotify notify = MyNotify.GetInstance();
		Assert.Equal(2, notify.GetValuesNum());
		Assert.Equal("news", notify.GetValue(1));

		notify.RemoveValues(0);
		Assert.Equal(1, notify.GetValuesNum());
		Assert.Equal("news", PlayerPrefs.GetString("_notification_data"));
		notify.ClearValues();
		Assert.Null(notify.GetValue(0));

		notify.SendString(3, 60000, "Deadline tomorrow");
		Assert.Contains(BririlinPlugin.Notifications, n => n[1] == "Deadline tomorrow" && n[2].StartsWith("@id 3 @level 0"));
	}

	[Fact]
	public void TheLicenceCheckOfARegistrationFailsWhenTheDeviceRefuses()
	{
		new DeviceApp();
		HttpObject http = new HttpObject();
		Assert.Throws<IOException>(() => http.Connect("http://rank.test/regist.php?id=1", null, false));
		Assert.Equal(-1, http.GetErrorCode());
		Assert.Contains("\thttp://support.example/", http.GetErrorText2());
	}
}
