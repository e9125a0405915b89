using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

// Runs the game through the host example in its own process, with its own GAME_DATA folder.
public class GameRun
{
	public const string GRID = "UIRoot/arena/go_center/grid/";
	/// <summary>
	/// The example build path is the test output path with its "tests" folder swapped for
	/// "example", so both projects must build to the same layout. For instance,
	/// ".../tests/bin/Debug/" becomes ".../example/bin/Debug/Example.dll".
	/// </summary>
	static readonly string EXAMPLE = AppContext.BaseDirectory.Replace(
		Path.DirectorySeparatorChar + "tests" + Path.DirectorySeparatorChar,
		Path.DirectorySeparatorChar + "example" + Path.DirectorySeparatorChar) + "Example.dll";

	/// <summary>
	/// Each instance gets its own temporary folder, so runs never share a PlayerPrefs.json.
	/// </summary>
	public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
	readonly StringBuilder _output = new StringBuilder();
	Process _process;

	// A hand-written save: an old player's board (25 numbers, row grid0x first) and score.
	public GameRun Save(int[] board, int score, int best, bool isNewRecord = false, int isFirstGameOver = 0, string users = null)
	{
		string file = Path.Combine(Data, "PlayerPrefs.json");
		// Keys already in the file are kept, so a second Save only overwrites the keys set below.
		Dictionary<string, object> prefs = File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(file))
			: new Dictionary<string, object>();
		prefs["isOldDriver"] = 1;
		prefs["hasSave"] = 1;
		prefs["best"] = best;
		prefs["isFirstGameOver"] = isFirstGameOver;
		// Index i maps to row i / 5 and column i % 5. For example, i = 7 gives "grid12".
		prefs["grids"] = JsonSerializer.Serialize(board.Select((s, i) => new { Name = "grid" + i / 5 + i % 5, Score = s }));
		prefs["scoreModel"] = JsonSerializer.Serialize(new { Score = score, Best = best, IsNewRecord = isNewRecord });
		if (users != null)
		{
			prefs["loginUsers"] = users;
			prefs["loginCurUser"] = 1;
		}
		File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		return this;
	}

	public GameRun Start(string lang = "en_US.UTF-8")
	{
		// Clearing here makes a second Start on the same instance capture only its own run.
		_output.Clear();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + EXAMPLE + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		info.Environment["GAME_DATA"] = Data;
		info.Environment["LANG"] = lang;
		info.Environment["LC_ALL"] = lang;
		_process = Process.Start(info);
		_process.OutputDataReceived += (s, e) =>
		{
			lock (_output)
			{
				// A null Data marks the end of the stream.
				if (e.Data != null)
					_output.AppendLine(e.Data);
			}
		};
		// Lines are only raised from here on, so the handler above is in place before the first
		// one.
		_process.BeginOutputReadLine();
		return this;
	}

	public GameRun Send(params string[] commands)
	{
		foreach (string command in commands)
			_process.StandardInput.WriteLine(command);
		_process.StandardInput.Flush();
		return this;
	}

	// Waits for a printed line and gives its first group.
	public string WaitFor(string pattern)
	{
		// The loop gives about 15 seconds, 300 tries of 50 ms each. The whole output since Start
		// is searched, so a line printed earlier also matches.
		for (int i = 0; i < 300; i++)
		{
			Match match;
			lock (_output)
				match = Regex.Match(_output.ToString(), pattern);
			if (match.Success)
				return match.Groups[1].Value;
			Thread.Sleep(50);
		}
		throw new TimeoutException(pattern + " not printed:\n" + Output);
	}

	public string End()
	{
		// Closing input is the end of the commands. The second WaitForExit lets the asynchronous
		// output finish before it is returned.
		_process.StandardInput.Close();
		if (!_process.WaitForExit(60000))
			_process.Kill();
		_process.WaitForExit();
		return Output;
	}

	public string Output
	{
		get
		{
			lock (_output)
				return _output.ToString();
		}
	}

	// One run: the commands, then the end of input.
	public string Run(params string[] commands)
	{
		return Start().Send(commands).End();
	}

	// What the last show printed under a path (tiles: GRID), as path → text.
	public static Dictionary<string, string> Screen(string output, string under)
	{
		Dictionary<string, string> screen = new Dictionary<string, string>();
		// Later lines overwrite earlier ones under the same path, so the last show wins. The
		// trailing '\r' is trimmed for CRLF output.
		foreach (string line in output.Split('\n'))
		{
			int colon = line.IndexOf(": ");
			if (line.StartsWith(under) && colon > 0)
				screen[line.Substring(0, colon)] = line.Substring(colon + 2).TrimEnd('\r');
		}
		return screen;
	}

	// What follows a marker: a click on a path that is not there prints "not on screen: MARK".
	public static string After(string output, string mark)
	{
		// If the marker was never printed, IndexOf gives -1 and Substring throws.
		return output.Substring(output.IndexOf("not on screen: " + mark + "\n"));
	}

	// The board's numbers as grid name → number, from one show's lines.
	public static Dictionary<string, int> Tiles(string output)
	{
		// The key is the path segment right after GRID. Two lines under the same tile would make
		// ToDictionary throw.
		return Screen(output, GRID).ToDictionary(p => p.Key.Substring(GRID.Length).Split('/')[0], p => int.Parse(p.Value));
	}
}
