using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SettingsLoginTests
{
	static Account Veteran() { return StandInServers.FindAccount(p => p.AccountName == "Veteran"); }

	static void OpenSettingsTab(GameProcess game, string tab, string row)
	{
		game.Send("click Buttons/Settings");
		Assert.True(game.DumpUntil("Row-Invert Mouse Y [UI_SettingsPanelCheckboxRow]"), game.Output);
		game.Send("click Tabs/" + tab);
		Assert.True(game.DumpUntil(row), game.Output);
	}

	// The Controls tab: a key pressed after clicking a bind's first slot becomes that bind, saved on Apply; "reset
	// controls", once confirmed, drops every saved bind.
	[Fact]
	public void AKeyBindIsSavedAndResetControlsDropsIt()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenSettingsTab(game, "Controls", "Row-Jump [UI_SettingsPanelKeyBindRow");
			game.Send("click Row-Jump/Button1");
			game.Send("key J");
			game.Seen("dump Row-Jump/Button1", "Label \\[TextMesh \"J\"\\]");
			game.Send("click Settings(Clone)/ApplyButton");
			Assert.True(game.WaitFor("OpResponse[SaveSettings] - OK"), game.Output);
			ProfileData.KeyBindData bind = Veteran().Profile.Settings.KeyBindingSettings.Single();
			Assert.Equal(((int)KeyId.Jump, 0, (int)UnityEngine.KeyCode.J), (bind.Id, bind.Slot, bind.KeyCode));

			int saved = game.Output.Split("OpResponse[SaveSettings] - OK").Length;
			game.Send("click Row-OPTION_RESET_CONTROLS_LABEL/Button");
			Assert.True(game.DumpUntil("OkButton [UIButton]"), game.Output);
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump Row-Jump/Button1", "Label \\[TextMesh \"Space\"\\]");
			Assert.True(game.Output.Split("OpResponse[SaveSettings] - OK").Length > saved, game.Output);
			Assert.Empty(Veteran().Profile.Settings.KeyBindingSettings);
		});
	}
}
