using System.Diagnostics;

/// <summary>Plays the start program as a player would: a fresh data folder, the input lines, what it printed.</summary>
public sealed class GameRun
{
	public string DataFolder { get; } = Directory.CreateTempSubdirectory("game-test-").FullName;
	public string Output { get; private set; } = "";
	public string Errors { get; private set; } = "";

	public GameRun Play(params string[] lines)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		start.Environment["GAME_DATA_DIR"] = DataFolder;
		start.Environment["GAME_SEED"] = "1";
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

	/// <summary>The game time of the first printed line that holds the text.</summary>
	public double TimeOf(string text)
	{
		string line = Output.Split('\n').First(l => l.Contains(text));
		return double.Parse(line.Substring(1, line.IndexOf(' ') - 1), System.Globalization.CultureInfo.InvariantCulture);
	}
}
