using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Plays the game as a person would: starts the host with a seed and a prefs file, types the
/// given command lines and returns what it printed.
/// </summary>
static class Player
{
	public static string Play(string commands, string prefs = null, int seed = 1)
	{
		prefs = prefs ?? NewPrefs();
		var start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		start.ArgumentList.Add("--seed");
		start.ArgumentList.Add(seed.ToString());
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(prefs);
		using (var host = Process.Start(start))
		{
			var error = host.StandardError.ReadToEndAsync();
			host.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output + error.Result;
		}
	}

	/// <summary>A prefs file of its own, empty or holding the given lines.</summary>
	public static string NewPrefs(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(path, lines);
		return path;
	}

	/// <summary>The score a printed screen shows, without the dots between thousands.</summary>
	public static int Score(string screen)
	{
		return int.Parse(Regex.Match(screen, @"(?m)^score: ([0-9.]+)").Groups[1].Value.Replace(".", ""));
	}
}
