/*
 * Plays the game through GameRun and checks the printed screen dump, tile values and ad, sound,
 * toast, rating and event lines. Boards are 25-cell arrays with 0 for an empty cell. A click on
 * the nonexistent path mark prints "not on screen: mark", and the tests use that line to split
 * output before and after a step. ContinueShowsTheSavedGame and the settings test rely on one
 * GameRun carrying stored state from one Run into the next.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The arena, played through the host: start, tutorial, moves, continue, goal, game over, settings.
public class ArenaTests
{
	/// <summary>
	/// Path prefix for the board cells; adding a cell name such as grid22 gives the path to click.
	/// </summary>
	const string G = GameRun.GRID;
	// One empty corner (grid00) whose neighbours differ and no merge anywhere: the next tap ends the game.
	public static readonly int[] FULL_BOARD = { 0, 4, 2, 4, 2, 8, 2, 4, 2, 4, 2, 4, 2, 4, 2, 4, 2, 4, 2, 4, 2, 4, 2, 4, 2 };
	// grid21 and grid23 hold 2, grid32 holds 4: a tap on grid22 merges the 2s into 4, then the 4s into 8.
	static readonly int[] CHAIN_BOARD = Board((21, 2), (23, 2), (32, 4));

	/// <summary>
	/// A cell code is the row digit then the column digit, so 32 goes to index 3 * 5 + 2 = 17;
	/// cells not named stay 0.
	/// </summary>
	static int[] Board(params (int cell, int score)[] tiles)
	{
		int[] board = new int[25];
		foreach (var tile in tiles)
			board[tile.cell / 10 * 5 + tile.cell % 10] = tile.score;
		return board;
	}

	[Fact]
	public void StartShowsTheTutorialBoardAndBackTwiceQuits()
	{
		// The first Escape only shows the exit toast and the second quits, so the output must end
		// with the toast line and then quit.
		string output = new GameRun().Run("wait 1", "show", "key Escape", "key Escape", "wait 1", "show");
		var screen = GameRun.Screen(output, "UIRoot/arena/");
		Assert.Equal(new[] { ("grid02", 1), ("grid10", 2), ("grid21", 1), ("grid34", 1) },
			GameRun.Tiles(output).OrderBy(t => t.Key).Select(t => (t.Key, t.Value)));
		Assert.Equal("0", screen["UIRoot/arena/go_top/best"]);
		Assert.Equal("256", screen["UIRoot/arena/go_top/cup_bg/target"]);
		Assert.Equal("Best", screen["UIRoot/arena/go_top/l2"]);
		Assert.Equal("Goal", screen["UIRoot/arena/go_top/cup_bg/Text"]);
		Assert.EndsWith("toast: Press back again to exit\nquit\n", output.Replace("\r", ""));
	}

	[Fact]
	public void TutorialLeadsThroughItsFiveTaps()
	{
		// After the taps and waits, the board holds 8 on grid33, 2 on grid41 and on grid12, and
		// one more tile, and the current and best scores both read 20.
		string output = new GameRun().Run("wait 1", "click " + G + "grid00", "click " + G + "grid32", "wait 1",
			"click " + G + "grid30", "wait 1", "click " + G + "grid23", "wait 1", "click " + G + "grid03", "wait 1",
			"click " + G + "grid33", "wait 1", "show");
		var tiles = GameRun.Tiles(output);
		Assert.Equal(8, tiles["grid33"]);
		Assert.Equal(2, tiles["grid41"]);
		Assert.Equal(2, tiles["grid12"]);
		Assert.Equal(4, tiles.Count);
		Assert.Equal("20", GameRun.Screen(output, "UIRoot/arena/go_top/best")["UIRoot/arena/go_top/best"]);
		Assert.Equal("20", GameRun.Screen(output, "UIRoot/arena/go_top/cur_bg/cur")["UIRoot/arena/go_top/cur_bg/cur"]);
	}

	[Fact]
	public void MoveMergesInChainScoresAndSpawnsOneTileAndAFullCellDoesNothing()
	{
		// Starting from a current score of 10, the two merges add 4 and 8, giving 10 + 4 + 8 = 22.
		string output = new GameRun().Save(CHAIN_BOARD, 10, 100)
			.Run("wait 1", "click " + G + "grid22", "wait 2", "show", "click " + G + "grid22", "wait 2", "click mark", "show");
		var tiles = GameRun.Tiles(GameRun.After(output, "mark"));
		// The second tap on grid22, now occupied, must leave the tiles exactly as they were before
		// the divider: the 8 and one spawned tile.
		Assert.Equal(GameRun.Tiles(output.Substring(0, output.IndexOf("not on screen: mark"))), tiles);
		Assert.Equal(8, tiles["grid22"]);
		Assert.Equal(2, tiles.Count);
		Assert.Equal(2, Regex.Matches(output, "sound: Sounds/merge").Count);
		Assert.Contains("UIRoot/arena/go_top/cur_bg/cur: 22", output);
	}

	[Fact]
	public void ContinueShowsTheSavedGame()
	{
		GameRun game = new GameRun().Save(CHAIN_BOARD, 10, 100);
		string first = game.Run("wait 1", "click " + G + "grid22", "wait 2", "show");
		// The second run only waits and shows, so its tiles and top bar must match what the first
		// run left.
		string second = game.Run("wait 1", "show");
		Assert.Equal(GameRun.Tiles(first), GameRun.Tiles(second));
		Assert.Equal(GameRun.Screen(first, "UIRoot/arena/go_top"), GameRun.Screen(second, "UIRoot/arena/go_top"));
	}

	[Fact]
	public void GoalReachedShowsTheTargetViewAndAsksForARatingOnce()
	{
		// A tap on grid11 merges the 128s on both sides into 256, the goal. The target view shows
		// it, the rating prompt appears exactly once, and the next goal is 512.
		string output = new GameRun().Save(Board((10, 128), (12, 128)), 300, 500)
			.Run("wait 1", "click " + G + "grid11", "wait 2", "show");
		var screen = GameRun.Screen(output, "UIRoot/target/");
		Assert.Equal("256", screen["UIRoot/target/center/bg/cur"]);
		Assert.Equal("Congratulations", screen["UIRoot/target/center/bg/l1"]);
		Assert.Equal("You got", screen["UIRoot/target/center/bg/l2"]);
		Assert.Single(Regex.Matches(output, "rate: store rating prompt"));
		Assert.Contains("UIRoot/arena/go_top/cup_bg/target: 512", output);
	}

	[Fact]
	public void GameOverShowsTheScoreViewAndRestartGivesAFreshBoard()
	{
		// The tap on grid00 ends the game at 900 points. In the gameover event, the third value 8
		// is the board's largest tile.
		string output = new GameRun().Save(FULL_BOARD, 900, 900, isNewRecord: true)
			.Run("wait 1", "click " + G + "grid00", "wait 2", "show", "click UIRoot/score/center/panel/restart", "wait 1", "click mark", "show");
		var score = GameRun.Screen(output, "UIRoot/score/");
		Assert.Equal("900", score["UIRoot/score/center/bg/cur"]);
		Assert.Equal("900", score["UIRoot/score/center/bg/best"]);
		Assert.Equal("New Record", score["UIRoot/score/top/bg_record/record"]);
		Assert.Contains("event: gameover 900 900 8 ", output);
		string fresh = GameRun.After(output, "mark");
		Assert.DoesNotContain("UIRoot/score/", fresh);
		// After restart the score view is gone, the new board holds tiles 1, 1, 1 and 2, and the
		// score is 0.
		Assert.Equal(new[] { 1, 1, 1, 2 }, GameRun.Tiles(fresh).Values.OrderBy(v => v));
		Assert.Contains("UIRoot/arena/go_top/cur_bg/cur: 0", fresh);
	}

	[Fact]
	public void SpawnedTileStaysInTheRangeThatTheBiggestNumberSets()
	{
		// The biggest number 1024 sets the range 2..32 (1024 / 32); the smallest on the board is 2.
		string output = new GameRun().Save(Board((0, 1024), (21, 2), (23, 2)), 0, 0)
			.Run("wait 1", "click " + G + "grid22", "wait 2", "show");
		// Every tile other than grid00 (the 1024) and grid22 (the merged 4) was spawned, and
		// exactly one must appear.
		var spawned = GameRun.Tiles(output).Where(t => t.Key != "grid00" && t.Key != "grid22").Select(t => t.Value).ToList();
		Assert.Single(spawned);
		Assert.InRange(spawned[0], 2, 32);
	}

	[Fact]
	public void SettingsMuteSurvivesARestartAndBackOrEscapeCloseIt()
	{
		GameRun game = new GameRun().Save(CHAIN_BOARD, 0, 0);
		string muted = game.Run("wait 1", "click UIRoot/arena/go_top/setting", "click UIRoot/setting/center/panel/vol",
			"click UIRoot/setting/back", "click UIRoot/setting/back", "click " + G + "grid22", "wait 2");
		// The first back closes settings, so the second prints the miss, and the later merge must
		// play no sound while muted.
		Assert.Contains("not on screen: UIRoot/setting/back", muted);
		Assert.DoesNotContain("sound:", muted);
		// Two pairs to merge after unmuting: the tile that the first move spawns may take grid22.
		string unmuted = game.Save(Board((1, 4), (3, 4), (21, 2), (23, 2), (41, 2), (43, 2)), 0, 0).Run("wait 1", "click " + G + "grid02", "wait 2",
			"click UIRoot/arena/go_top/setting", "click UIRoot/setting/center/panel/vol", "key Escape", "wait 1",
			"click UIRoot/setting/back", "click " + G + "grid22", "wait 2", "click " + G + "grid42", "wait 2");
		// Newlines become spaces so the dot crosses lines. The pattern forbids any sound line
		// before the back-button miss and needs a merge sound after it: the stored mute held for
		// the first merge, and unmuting then took effect.
		Assert.Matches("^(?:(?!sound:).)*not on screen: UIRoot/setting/back.*sound: Sounds/merge", unmuted.Replace("\n", " "));
	}
}
