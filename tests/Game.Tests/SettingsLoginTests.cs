using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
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
			// A title row for each category that has binds, then the reset.
			string pane = game.Seen("dump Settings(Clone)", "Row-[\\s\\S]*Row-Reset Controls \\[UI_SettingsPanelTitleRow\\]").Value;
			Assert.Equal(new[] { "Actions", "Movement", "Interface", "Weapons", "Reset Controls" }, Regex.Matches(pane, "Row-([^\\[]+) \\[UI_SettingsPanelTitleRow\\]").Select(m => m.Groups[1].Value));
			game.Send("click Row-Jump/Button1");
			game.Send("key J");
			game.Seen("dump Row-Jump/Button1", "Label \\[TextMesh \"J\"\\]");
			game.Send("click Settings(Clone)/ApplyButton");
			Assert.True(game.WaitFor("OpResponse[SaveSettings] - OK"), game.Output);
			ProfileData.KeyBindData bind = Veteran().Profile.Settings.KeyBindingSettings.Single();
			Assert.Equal(((int)KeyId.Jump, 0, (int)UnityEngine.KeyCode.J), (bind.Id, bind.Slot, bind.KeyCode));

			int saved = game.Output.Split("OpResponse[SaveSettings] - OK").Length;
			game.Send("click Row-Restore the default key bindings/Button");
			Assert.True(game.DumpUntil("OkButton [UIButton]"), game.Output);
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump Row-Jump/Button1", "Label \\[TextMesh \"Space\"\\]");
			Assert.True(game.Output.Split("OpResponse[SaveSettings] - OK").Length > saved, game.Output);
			Assert.Empty(Veteran().Profile.Settings.KeyBindingSettings);
		});
	}

	// About's Log Out leads to the login screen (immediate-mode GUI): the web service refuses a wrong password, and the
	// right one, entered with Return in the password field, connects to the home server and back to the main menu.
	[Fact]
	public void LogoutThenTheLoginScreensEmailLoginReturnsToTheMainMenu()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenSettingsTab(game, "Account", "Row-Account [UI_SettingsPanelButtonRow]");
			game.Send("click Row-Account/Button");
			game.Seen("dump", "^  PasswordField #2 \"\"");
			game.Send("type gui:1 veteran@example.com");
			game.Send("type gui:2 wrong");
			game.Send("click gui:Log In");
			game.Seen("dump", "^  Label \"Account login failed.\"");
			game.Send("type gui:2 veteran-pass");
			game.Send("key Return");
			Assert.True(game.WaitFor("LoginCompleted"), game.Output);
			game.Seen("dump NavBar(Clone)", "Name \\[TextMesh \"Veteran\"\\]");
		});
	}

	// About's redeem code row: a code the home server lists adds its reward to the wallet; any other is refused.
	[Fact]
	public void ARedeemCodeFromTheHomeServersListPaysAndAWrongOneIsRefused()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenSettingsTab(game, "Account", "Row-Code [UI_SettingsPanelTextInputRow");
			game.Send("click Row-Code/InputBackground");
			game.Send("type gui:1 welcome1000");
			game.Send("click Row-Code/Button");
			game.Seen("dump SimpleDialog(Clone)", "Title \\[TextMesh \"Code redeemed\"\\]");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"13500\"\\]");
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Send("type gui:1 welcome1001");
			game.Send("click Row-Code/Button");
			game.Seen("dump SimpleDialog(Clone)", "Title \\[TextMesh \"Code not redeemed\"\\]");
			Assert.Equal(13500, Veteran().Profile.Currency.Coins);
		});
	}

	// About's player name row (the pane's third row, which the handler updates): the new name goes to the home server.
	[Fact]
	public void ThePlayerNameRowRenamesTheAccount()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenSettingsTab(game, "Account", "Row-Player Name [UI_SettingsPanelTextInputRow");
			game.Send("click Row-Player Name/InputBackground");
			game.Send("type gui:1 Old Hand");
			game.Send("click Row-Player Name/Button");
			for (int i = 0; i < 100 && StandInServers.FindAccount(p => p.AccountName == "Old Hand") == null; i++) Thread.Sleep(100);
			Assert.NotNull(StandInServers.FindAccount(p => p.AccountName == "Old Hand"));
			Assert.DoesNotContain("InvalidCastException", game.Output);
		});
	}

	// The main menu's start asks the home server for the daily reward: the day's first login shows the game data's reward
	// and pays it into the wallet, and the popup's OK leads on to the sale dialog; a second login that day gets none.
	[Fact]
	public void TheDailyRewardIsGrantedOnceADay()
	{
		GameProcess.WithServers(() =>
		{
			using (var game = GameProcess.Online(GameProcess.Veteran))
			{
				game.Seen("dump Popups", "DescriptionField \\[TextMesh \"Today's login reward\"\\][\\s\\S]*AmountField \\[TextMesh \"\\+250\"\\]");
				game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12750\"\\]");
				game.Seen("dump", "\\A(?![\\s\\S]*^OnGUI$)[\\s\\S]*NavBar\\(Clone\\)");
				game.Send("click DailyRewardPopup(Clone)/OkButton");
				game.Seen("dump SaleDialog(Clone)", "Body \\[TextMesh \"A sale is on in the shop! Take a look\\?\"\\]");
			}
			using (var game = GameProcess.Online(GameProcess.Veteran))
			{
				Assert.True(game.WaitFor("OpResponse[CheckRetentionAwards] - OK"), game.Output);
				game.Seen("dump Popups", "^Popups\\n(?!  )");
				game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12750\"\\]");
			}
			Assert.Equal(12750, Veteran().Profile.Currency.Coins);
		}, "--dailyReward", "true");
	}

	// A new account's first start offers the change-name dialog; the name typed there goes to the home server, and the nav
	// bar shows it.
	[Fact]
	public void TheFirstStartsNameDialogRenamesTheAccount()
	{
		var newcomer = new Dictionary<string, string> { { "STEAM_USER_ID", "76561199000000141" }, { "STEAM_USER_NAME", "Newcomer" } };
		GameProcess.OnTheMainMenu(newcomer, game =>
		{
			game.Seen("dump ChangeAccountNameDialog(Clone)", "Label \\[TextMesh \"Newcomer\"\\]");
			game.Send("click ChangeAccountNameDialog(Clone)/Row-/InputBackground");
			game.Seen("dump", "^  TextField #1 \"\"");
			game.Send("type gui:1 Fresh Face");
			game.Send("click ChangeAccountNameDialog(Clone)/OkButton");
			game.Seen("dump NavBar(Clone)", "Name \\[TextMesh \"Fresh Face\"\\]");
			for (int i = 0; i < 100 && StandInServers.FindAccount(p => p.AccountName == "Fresh Face") == null; i++) Thread.Sleep(100);
			Assert.Equal(76561199000000141UL, StandInServers.FindAccount(p => p.AccountName == "Fresh Face").Profile.SteamId);
		});
	}
}
