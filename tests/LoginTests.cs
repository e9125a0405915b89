/*
 * Login tests that run the game in its own process through GameRun, each with its own data folder.
 * Each test sends text commands (wait, click, type, show, key) and checks the printed output.
 * Clicking a path that does not exist, such as mark1, prints "not on screen: mark1", and
 * GameRun.After uses that line to cut the output at that point. The constants build the UI paths
 * under the head panel.
 */
using System.IO;
using Xunit;

// Login, used through the host: phone code, tourist and binding, switching account, back key.
public class LoginTests
{
	const string HEAD = "UIRoot/topleftHead/";
	const string LOGIN = HEAD + "login/bg/login_phone/";
	const string HAS = HEAD + "haslogin/bg/login_phone/";
	const string CHANGE = HEAD + "change/bg/login_phone/";
	const string ITEM = CHANGE + "scrollbg/scroll/Viewport/Content/item0(Clone)/";
	/// <summary>
	/// The + is escaped for the regex; group 1 captures the digits of the SMS code that WaitFor
	/// returns.
	/// </summary>
	const string CODE = @"sms to \+86 13800138000: code (\d+)";
	/// <summary>
	/// Two saved accounts, each a device and a phone, written into loginUsers by GameRun.Save.
	/// </summary>
	const string TWO_USERS = "[{\"device\":\"dev1\",\"phone\":\"13800138000\"},{\"device\":\"dev2\",\"phone\":\"13900139000\"}]";

	[Fact]
	public void PhoneCodeLogsIn()
	{
		GameRun game = new GameRun().Start().Send("wait 1", "click " + HEAD + "head", "show",
			"type " + LOGIN + "phone 13800138000", "click " + LOGIN + "getcode", "show");
		// Blocks until the SMS line is printed, polling for up to 300 × 50 ms = 15 s.
		string code = game.WaitFor(CODE);
		// A wrong code is made by putting 1 in front of the real one. It must give a toast and
		// leave the typed text in the field. The real code then logs in.
		string output = game.Send("type " + LOGIN + "code 1" + code, "click " + LOGIN + "login", "click mark1", "show",
			"type " + LOGIN + "code " + code, "click " + LOGIN + "login", "wait 1", "click mark2", "show").End();
		Assert.Contains(LOGIN + "code: \n", output);
		Assert.Contains(LOGIN + "getcode/Text: 60s", output);
		Assert.Contains("toast: wrong code", output);
		Assert.Contains(LOGIN + "code: 1" + code, GameRun.After(output, "mark1"));
		string loggedIn = GameRun.After(output, "mark2");
		// The phone is shown grouped 3-4-4: 13800138000 becomes 138 0013 8000.
		Assert.Contains(HEAD + "welcome/phone: 138 0013 8000", loggedIn);
		Assert.DoesNotContain(LOGIN, loggedIn);
	}

	[Fact]
	public void RefusedNumberShowsTheReason()
	{
		// A number with letters is refused with the reason, and no SMS is sent.
		string output = new GameRun().Run("wait 1", "click " + HEAD + "head", "type " + LOGIN + "phone 138abc", "click " + LOGIN + "getcode");
		Assert.Contains("toast: invalid phone number: 138abc", output);
		Assert.DoesNotContain("sms to", output);
	}

	[Fact]
	public void TouristLogsInAndBindsAPhone()
	{
		// A tourist login opens the logged-in panel, where del offers binding. Clicking it reopens
		// the phone login, which binds the number to the tourist.
		GameRun game = new GameRun().Start().Send("wait 1", "click " + HEAD + "head", "click " + LOGIN + "tourist", "wait 1",
			"click " + HEAD + "head", "click mark1", "show", "click " + HAS + "del", "type " + LOGIN + "phone 13800138000", "click " + LOGIN + "getcode");
		string code = game.WaitFor(CODE);
		string output = game.Send("type " + LOGIN + "code " + code, "click " + LOGIN + "login", "wait 1",
			"click " + HEAD + "head", "click mark2", "show", "click " + HAS + "change", "click " + CHANGE + "kuang/down", "click mark3", "show").End();
		string tourist = GameRun.After(output, "mark1");
		// The tourist section ends at mark2 so that only the first show is checked.
		tourist = tourist.Substring(0, tourist.IndexOf("mark2"));
		string device = GameRun.Screen(tourist, HEAD + "welcome/phone")[HEAD + "welcome/phone"];
		// Before binding, the welcome text is a six-character device name.
		Assert.Equal(6, device.Length);
		Assert.Contains(HAS + "phone: " + device, tourist);
		Assert.Contains(HAS + "del/Text: 绑 定", tourist);
		string bound = GameRun.After(output, "mark2");
		Assert.Contains(HAS + "phone: 138 0013 8000", bound);
		Assert.Contains(HAS + "del/Text: 注 销", bound);
		// After binding, the account list holds exactly one entry, the bound phone.
		var users = GameRun.Screen(GameRun.After(output, "mark3"), CHANGE + "scrollbg");
		Assert.Equal("138 0013 8000", Assert.Single(users).Value);
	}

	[Fact]
	public void ChangeAccountListsDeletesPicksAndLogsOut()
	{
		GameRun game = new GameRun().Save(new int[25], 0, 0, users: TWO_USERS);
		string output = game.Run("wait 1", "click " + HEAD + "head", "click " + HAS + "change", "click " + CHANGE + "kuang/down",
			"show", "click " + ITEM + "del", "click mark1", "show", "click " + ITEM + "btn", "click " + CHANGE + "login", "wait 1",
			"click mark2", "show", "click " + HEAD + "head", "click " + HAS + "del");
		// Both saved accounts are listed, in the order they were saved.
		Assert.Contains(ITEM + "phone: 138 0013 8000\n" + ITEM + "phone: 139 0013 9000", output);
		string deleted = GameRun.After(output, "mark1");
		Assert.DoesNotContain(ITEM + "phone: 138 0013 8000", deleted);
		Assert.Contains(HEAD + "welcome/phone: 139 0013 9000", GameRun.After(output, "mark2"));
		// Deleting one account, logging in with the other and then logging out leaves an empty
		// saved list.
		Assert.Contains("\"loginUsers\":\"[]\"", File.ReadAllText(Path.Combine(game.Data, "PlayerPrefs.json")));
	}

	[Fact]
	public void DeletingTheSelectedAccountLeavesNobodyLoggedIn()
	{
		string output = new GameRun().Save(new int[25], 0, 0, users: TWO_USERS).Run("wait 1", "click " + HEAD + "head",
			"click " + HAS + "change", "click " + CHANGE + "kuang/down", "click " + ITEM + "del", "click mark1", "show",
			"click " + CHANGE + "login", "wait 1", "click " + HEAD + "head", "click " + CHANGE + "kuang/down", "click " + ITEM + "btn",
			"click " + CHANGE + "login", "wait 1", "click " + HEAD + "head", "click " + HAS + "change", "click " + CHANGE + "kuang/down",
			"click " + ITEM + "del", "click " + CHANGE + "back", "click " + HEAD + "head", "click mark2", "show");
		// Deleting the selected account leaves no phone in the selector.
		Assert.DoesNotContain(CHANGE + "kuang/phone", GameRun.After(output, "mark1"));
		// At mark2 the account panel is gone and the phone login shows an empty number field.
		Assert.DoesNotContain(HAS, GameRun.After(output, "mark2"));
		Assert.Contains(LOGIN + "phone: \n", GameRun.After(output, "mark2"));
	}

	[Fact]
	public void BackKeyClosesTheLoginPanelFirst()
	{
		// The first Escape closes the login panel; only the second one gives the exit toast.
		string output = new GameRun().Run("wait 1", "click " + HEAD + "head", "key Escape", "click mark", "show", "key Escape");
		string after = GameRun.After(output, "mark");
		Assert.DoesNotContain(LOGIN, after);
		Assert.Contains("toast: Press back again to exit", after);
	}
}
