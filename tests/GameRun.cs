using System.Diagnostics;

/// <summary>Plays the start program as a player would: a fresh data folder, the input lines, what it printed.</summary>
public sealed class GameRun
{
	public string DataFolder { get; }
	readonly int seed;

	/// <summary>A fresh data folder, or the folder an earlier run left (the same phone launching the game again); the seed of the game's Random.</summary>
	public GameRun(string dataFolder = null, int seed = 1)
	{
		DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
		this.seed = seed;
	}
	public string Output { get; private set; } = "";
	public string Errors { get; private set; } = "";

	/// <summary>The taps that reach scMain from a fresh start (guest sign-in, nickname "Fisher").</summary>
	public static readonly string[] ToMainScene =
	{
		"wait 1", "jStartManager.clickedButton_TouchToStart", "wait 1", "jStartManager.endLoadingAnimation",
		"wait 1", "jIntroManager.endIntro", "wait 3", "jStartManager.clickedButton_GuestLogin", "wait 2",
		"type jStartManager.Input_Name Fisher", "jStartManager.nameFieldChanged", "jStartManager.clickedButton_Start", "wait 3",
	};

	/// <summary>A later launch of a named player up to scMain (touch to start, loading, start).</summary>
	public static readonly string[] Relaunch =
	{
		"wait 1", "jStartManager.clickedButton_TouchToStart", "wait 1", "jStartManager.endLoadingAnimation", "wait 3", "jStartManager.clickedButton_Start", "wait 3",
	};

	/// <summary>From scMain's first start, the tutorial's taps to its end (menus enabled, event timers set).</summary>
	public static readonly string[] ThroughTutorial =
	{
		"wait 2", "jFisherMan.clickedButton_Bubble", "wait 2.5", "jFisherMan.clickedButton_Bubble", "wait 3",
		"jMainManager.clickedButton_Fishery", "wait 1.5", "jFisheryManager.clickedButton_saleAll", "wait 1.5",
		"jFisheryManager.clickedButton_Upgrade", "wait 1.5", "jFisheryManager.clickedButton_Upgrade_Gold", "wait 1.5",
		"jFisheryManager.clickedButton_Upgrade_Material", "wait 1.5", "jPopupMenuManager.clickedButton_ClosePopupMenu", "wait 10",
		"jMainManager.clickedButton_MatTransformer", "wait 1.5", "jMatTransformerItem.clickedButton_Transform", "wait 1.5",
		"jPopupMenuManager.clickedButton_ClosePopupMenu", "wait 5",
	};

	/// <summary>A named player's save after the tutorial, which the test changes as play would have, and a later launch under the seed that plays on from it.</summary>
	public static GameRun Later(Action<GameRun> progress, int seed, params string[] lines)
	{
		GameRun first = new GameRun().Play(ToMainScene.Concat(ThroughTutorial).ToArray());
		progress(first);
		return new GameRun(first.DataFolder, seed).Play(Relaunch.Concat(lines).ToArray());
	}

	public GameRun Play(params string[] lines)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		start.Environment["GAME_DATA_DIR"] = DataFolder;
		start.Environment["GAME_SEED"] = seed.ToString();
		start.Environment["GAME_LANGUAGE"] = "English";
		start.Environment["GAME_SERVER_URL"] = "";
		using Process p = Process.Start(start);
		Task<string> err = p.StandardError.ReadToEndAsync();
		Task<string> stdout = p.StandardOutput.ReadToEndAsync();
		foreach (string line in lines.Append("quit")) p.StandardInput.WriteLine(line);
		p.StandardInput.Close();
		if (!p.WaitForExit(120_000)) { p.Kill(true); throw new TimeoutException("the game did not end"); }
		Output = stdout.Result;
		Errors = err.Result;
		return this;
	}

	/// <summary>A saved value as text: the PlayerPrefs entry, else the ES2 file of that key (null if none).</summary>
	public string Saved(string key)
	{
		string file = Path.Combine(DataFolder, "playerprefs.json");
		if (File.Exists(file) && System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)).RootElement.TryGetProperty(key, out var v)) return v.ToString();
		string es2 = Path.Combine(DataFolder, key + ".es2");
		return File.Exists(es2) ? System.Text.Json.JsonDocument.Parse(File.ReadAllText(es2)).RootElement.EnumerateObject().First().Value.ToString() : null;
	}

	/// <summary>Writes a saved value as the game keeps it (its PlayerPrefs entry if it has one, else the ES2 file of that key): progress that play earns.</summary>
	public GameRun Save(string key, object value)
	{
		string file = Path.Combine(DataFolder, "playerprefs.json");
		var prefs = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file)).AsObject();
		if (prefs.ContainsKey(key))
		{
			prefs[key] = System.Text.Json.JsonSerializer.SerializeToNode(value);
			File.WriteAllText(file, prefs.ToJsonString());
		}
		else File.WriteAllText(Path.Combine(DataFolder, key + ".es2"), System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> { [""] = value }));
		return this;
	}

	/// <summary>The last text printed for a label whose path ends with the name (null if none).</summary>
	public string Label(string name)
	{
		string line = Output.Split('\n').LastOrDefault(l => l.Contains("label: ") && l.Contains(name + " = "));
		return line?.Substring(line.IndexOf(" = ") + 3).TrimEnd('\r');
	}

	/// <summary>What the game printed in answer to the last such tap: from its "> tap" line to the next input line.</summary>
	public string Step(string tap)
	{
		int at = Output.LastIndexOf("> " + tap + "\n");
		int end = Output.IndexOf("\n> ", at + 1);
		return Output.Substring(at, (end < 0 ? Output.Length : end) - at);
	}

	/// <summary>The game time of the first printed line that holds the text.</summary>
	public double TimeOf(string text)
	{
		string line = Output.Split('\n').First(l => l.Contains(text));
		return double.Parse(line.Substring(1, line.IndexOf(' ') - 1), System.Globalization.CultureInfo.InvariantCulture);
	}
}
