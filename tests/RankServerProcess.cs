using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

// The rank server stand-in as the README starts it: the built RankServer on a free loopback port (0), with a
// players file; Url once its ready line came, Log what it answered; Dispose ends it.
public sealed class RankServerProcess : IDisposable
{
	const string ReadyLine = "RankServer listening on ";

	public readonly string Url;
	readonly Process process;
	readonly string playersFile;
	readonly StringBuilder log = new StringBuilder();
	bool stopped;

	public RankServerProcess(string playersJson)
	{
		// A fresh file name for every server, so servers in tests that run side by side never
		// share a players file; Dispose deletes it.
		playersFile = Path.Combine(Path.GetTempPath(), "angrybaba-players-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(playersFile, playersJson);

		// the same dotnet that runs the tests
		string dotnet = Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet" ? Environment.ProcessPath : "dotnet";
		ProcessStartInfo start = new ProcessStartInfo(dotnet) {
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RankServer.dll"));
		// Port 0 lets the system pick a free port, and the ready line then reports the URL.
		start.ArgumentList.Add("0");
		start.ArgumentList.Add(playersFile);
		TaskCompletionSource<string> ready = new TaskCompletionSource<string>();
		process = new Process { StartInfo = start };
		process.OutputDataReceived += (sender, e) => {
			// Only the first output line completes ready; TrySetResult fails for every later line,
			// and those lines go to the log. If the output ends before any line arrives, the null
			// that ends the stream completes ready with null, and the start fails.
			if (!ready.TrySetResult(e.Data) && e.Data != null)
				lock (log) log.AppendLine(e.Data);
		};
		process.Start();
		// If the test host exits without Dispose, this still kills the server. Dispose removes the
		// handler again.
		AppDomain.CurrentDomain.ProcessExit += Kill;
		process.BeginOutputReadLine();

		string line = ready.Task.Wait(TimeSpan.FromSeconds(30)) ? ready.Task.Result : null;
		if (line == null || !line.StartsWith(ReadyLine)) {
			// Kill comes before the read, because ReadToEnd on standard error returns only once
			// the server has closed it.
			Kill(null, EventArgs.Empty);
			string error = process.StandardError.ReadToEnd();
			Dispose();
			throw new InvalidOperationException("the rank server did not start: " + line + " " + error);
		}
		Url = line.Substring(ReadyLine.Length).Trim();
	}

	// one line a request: "POST /action fields -> status answer"
	public string Log
	{
		get { lock (log) return log.ToString(); }
	}

	// how many requests of the action it answered
	public int Count(string action)
	{
		// The spaces around the action keep "rankTable" from matching a longer action that starts
		// with it. The search moves on by the whole part, so matches never overlap, and an empty
		// log counts 0.
		string text = Log, part = " /" + action + " ";
		int n = 0;
		for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + part.Length))
			n++;
		return n;
	}

	void Kill(object sender, EventArgs e)
	{
		try {
			if (!process.HasExited) {
				// true kills the whole process tree, along with any children the server started.
				process.Kill(true);
				process.WaitForExit(5000);
			}
		}
		catch (InvalidOperationException) {
			// already gone
		}
	}

	public void Dispose()
	{
		// Dispose may run twice, as when a test stops the server itself and the using block ends
		// later.
		if (stopped)
			return;
		stopped = true;
		AppDomain.CurrentDomain.ProcessExit -= Kill;
		Kill(null, EventArgs.Empty);
		process.Dispose();
		File.Delete(playersFile);
	}
}
