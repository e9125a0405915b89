/*
 * SDK tests that run the game through GameRun, with a saved full board and a score of 900, and
 * click a tile to bring on game over. They check the ad, open-url and share lines that the host
 * prints.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SixLabors.ImageSharp;
using Xunit;

// The PG SDK, used through the host: second chance, recommend ad, share image, other games.
public class SdkTests
{
	const string G = GameRun.GRID;
	const string CONFIRM = "UIRoot/confirmad/center/bg/";

	[Fact]
	public void SecondChanceVideoClearsTheSmallTiles()
	{
		// With isFirstGameOver set, game over first offers a video. Clicking ok shows it, and the
		// second ok click fails because the panel has closed.
		string output = new GameRun().Save(ArenaTests.FULL_BOARD, 900, 900, isFirstGameOver: 1)
			.Run("wait 1", "click " + G + "grid00", "wait 2", "show", "click " + CONFIRM + "ok", "wait 1", "click " + CONFIRM + "ok", "show");
		var confirm = GameRun.Screen(output, CONFIRM);
		Assert.Equal("Yes", confirm[CONFIRM + "ok/Text"]);
		Assert.Equal("No", confirm[CONFIRM + "cancel/Text"]);
		Assert.Equal("Watch a video to clear some tiles and go on?", confirm[CONFIRM + "ad"]);
		Assert.Contains("ad: rewarded video shown", output);
		Assert.Contains("not on screen: " + CONFIRM + "ok", output);
		// The output from the failed ok click onward holds the last show, whose board is left with
		// one tile, 8.
		Assert.Equal(new[] { 8 }, GameRun.Tiles(GameRun.After(output, CONFIRM + "ok")).Values);
		Assert.DoesNotContain("event: gameover", output);
	}

	[Fact]
	public void SecondChanceCancelEndsTheGame()
	{
		// Cancelling plays no video and goes to the score view with the final 900.
		string output = new GameRun().Save(ArenaTests.FULL_BOARD, 900, 900, isFirstGameOver: 1)
			.Run("wait 1", "click " + G + "grid00", "wait 2", "click " + CONFIRM + "cancel", "wait 1", "show");
		Assert.DoesNotContain("rewarded video", output);
		Assert.Contains("UIRoot/score/center/bg/cur: 900", output);
	}

	[Fact]
	public void RecommendAdShowsInTheSystemLanguageAndOpensItsLink()
	{
		GameRun game = new GameRun().Save(ArenaTests.FULL_BOARD, 900, 900);
		// Without isFirstGameOver, game over goes straight to the score view, and its recommend
		// button shows one of two games.
		string output = game.Run("wait 1", "click " + G + "grid00", "wait 2", "show", "click UIRoot/score/center/recommendBtn");
		string desc = GameRun.Screen(output, "UIRoot/score/center/recommendBtn/gameText").Values.Single();
		Assert.Contains(desc, new[] { "Merge Three: match the tiles", "Paper Fly: fold and fly" });
		// The opened link must belong to the game whose text was shown.
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.alvozo." + (desc.StartsWith("Merge") ? "merge3" : "paper"), output);
		// The same data folder is saved again and run under a Chinese locale, and the text must
		// then be in Chinese.
		output = game.Save(ArenaTests.FULL_BOARD, 900, 900).Start("zh_CN.UTF-8").Send("wait 1", "click " + G + "grid00", "wait 2", "show").End();
		desc = GameRun.Screen(output, "UIRoot/score/center/recommendBtn/gameText").Values.Single();
		Assert.Contains(desc, new[] { "合三消：连起相同的方块", "纸飞机：折好就飞" });
	}

	[Fact]
	public void ShareWritesAPictureAndHandsItToTheShareSheet()
	{
		GameRun game = new GameRun().Save(ArenaTests.FULL_BOARD, 900, 900);
		// Share is clicked twice, once from the score panel and once from settings.
		string output = game.Run("wait 1", "click " + G + "grid00", "wait 2", "click UIRoot/score/center/panel/share",
			"click UIRoot/score/center/panel/restart", "click UIRoot/arena/go_top/setting", "click UIRoot/setting/center/panel/share", "wait 1");
		string file = Path.Combine(game.Data, "shareScreenShot.png");
		// The path is escaped because it contains dots and separators. Each share line holds the
		// picture path, a number and a link.
		Assert.Equal(2, Regex.Matches(output, "share: " + Regex.Escape(file) + @" \| \d+ https://").Count);
		using (Image image = Image.Load(file))
			Assert.Equal((1080, 1920), (image.Width, image.Height));
	}

	[Fact]
	public void OtherGamesListsTheGamesAndOpensTheirDownload()
	{
		// The second back click must fail, which shows that the first one closed the list.
		const string LIST = "UIRoot/othergames/center/scroll/Viewport/Content/item0(Clone)/";
		string output = new GameRun().Run("wait 1", "click UIRoot/arena/go_top/setting", "click UIRoot/setting/center/panel/games",
			"show", "click " + LIST + "btn", "click UIRoot/othergames/back", "click UIRoot/othergames/back");
		Assert.Contains(LIST + "name: Merge Three\n" + LIST + "desc: Match the tiles\n" + LIST + "name: Paper Fly\n" + LIST + "desc: Fold and fly\n", output);
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.alvozo.merge3", output);
		Assert.Contains("not on screen: UIRoot/othergames/back", output);
	}
}
