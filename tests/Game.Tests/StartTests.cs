using System.Diagnostics;
using System.IO;
using Xunit;

// Lobby client and module registry, table loading and queries, account login: the start program end to end
public class StartTests
{
	// The start program itself: tables and handlers come up, and the default-account login is answered.
	[Fact]
	public void StartLogsInAgainstTheStandInServer()
	{
		string dll = Path.Combine(System.AppContext.BaseDirectory, "Start.dll");
		Assert.True(File.Exists(dll), "Start.dll is built beside the tests");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process process = Process.Start(info))
		{
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit(120000);
			Assert.Contains("Tables loaded: True", output);
			Assert.Contains("Handlers registered: 167", output);
			Assert.Contains("Login answered by the stand-in server: LOGIN as ", output);
			Assert.Equal(0, process.ExitCode);
		}
	}
}
