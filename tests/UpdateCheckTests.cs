// Job 25, update check of iOS enterprise builds: the manifest's version line is read over HTTP and a
// newer version is offered. The manifest is served from a local listener on 127.0.0.1 only.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpdateCheckTests : LateJobsKit, IDisposable
{
	readonly string gameUrl = UpdateCheck.updateCheckURL;
	readonly HttpListener server = new HttpListener();
	int requests;

	// Serves a manifest whose 34th line holds the version, or 404 when version is null; the address.
	string Serve(string version)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string prefix = "http://127.0.0.1:" + port + "/";
		server.Prefixes.Add(prefix);
		server.Start();
		string url = prefix + "manifest.plist";
		UpdateCheck.updateCheckURL = url;
		StringBuilder manifest = new StringBuilder();
		for (int i = 0; i < 40; i++)
			manifest.Append(i == 33 ? "\t\t\t\t<string>" + version + "</string>" : "<key>line" + i + "</key>").Append('\n');
		byte[] body = Encoding.UTF8.GetBytes(manifest.ToString());
		new Thread(() => {
			try {
				while (true) {
					HttpListenerContext c = server.GetContext();
					Interlocked.Increment(ref requests);
					if (version == null) c.Response.StatusCode = 404;
					else c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		return url;
	}

	public void Dispose()
	{
		UpdateCheck.updateCheckURL = gameUrl;
		EngineHost.installMode = ApplicationInstallMode.Unknown;
		if (server.IsListening) server.Stop();
		server.Close();
	}

	// The first scene's check, booted with the setting on or off.
	static UpdateCheck Check(bool setting = true)
	{
		Boot(LevelManager.menuLevelSelection, setting ? new[] { "checkForUpdates" } : new string[0]);
		return Find<UpdateCheck>("UpdateCheck");
	}

	// Typed commands as a player types them, a moment apart, so the answer has time to come.
	class Typed : StringReader
	{
		public Typed(string s) : base(s) { }
		public override string ReadLine() { Thread.Sleep(50); return base.ReadLine(); }
	}

	static void Until(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 10000) {
			EngineHost.Step();
			Thread.Sleep(5);
		}
	}

	static void Enterprise(RuntimePlatform p = RuntimePlatform.IPhonePlayer)
	{
		EngineHost.platform = p;
		EngineHost.installMode = ApplicationInstallMode.Enterprise;
	}

	[Fact]
	public void NewerVersionIsOfferedAndOpensTheInstall()
	{
		string url = Serve("1.1");
		StringWriter o = new StringWriter();
		Program.Run(new[] { "--data", EngineHost.persistentDataPath, "--platform", "IPhonePlayer", "--install-mode", "Enterprise",
			"--set", "checkForUpdates", "--update-url", url }, new Typed(string.Concat(Enumerable.Repeat("wait 0.1\n", 40)) + "dump\nclick UpdateButton\nquit\n"), o);
		Assert.Contains("text \"Your version: 1.0\nNew version: 1.1\"", o.ToString());
		Assert.Contains("[Log] OpenURL itms-services://?action=download-manifest", o.ToString());
	}

	// Up to date: the check goes away; no answer: a warning and nothing offered.
	[Fact]
	public void NothingOfferedWhenUpToDateOrUnreachable()
	{
		Serve("1.0");
		Enterprise();
		UpdateCheck current = Check();
		Until(() => !current);
		Assert.False(current);

		server.Stop();
		UpdateCheck unreachable = Check();
		Until(() => logs.Contains("[Warning] Couldn't connect to server to check for updates."));
		Assert.Contains("[Warning] Couldn't connect to server to check for updates.", logs);
		Assert.False(unreachable.updateNotificationPanel.activeSelf);
	}

	// Only an iOS enterprise build with the setting on asks the server.
	[Fact]
	public void OnlyIOSEnterpriseBuildsWithTheSettingAsk()
	{
		Serve("2.0");
		foreach ((RuntimePlatform p, ApplicationInstallMode mode, bool setting) in new[] {
			(RuntimePlatform.IPhonePlayer, ApplicationInstallMode.Store, true),
			(RuntimePlatform.Android, ApplicationInstallMode.Enterprise, true),
			(RuntimePlatform.IPhonePlayer, ApplicationInstallMode.Enterprise, false) }) {
			EngineHost.Reset();
			EngineHost.platform = p;
			EngineHost.installMode = mode;
			UpdateCheck uc = Check(setting);
			EngineHost.RunSeconds(0.5f);
			Assert.False(uc);
		}
		Thread.Sleep(200);
		Assert.Equal(0, requests);
	}
}
