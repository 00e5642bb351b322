// Job 1: the host's own boot, with typed commands and a data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameKit
{
	[Fact]
	public void FirstRunStaysInTheMenu_NextRunOpensTheLastLevelPlayedWithItsSave()
	{
		// Both runs share one data folder, so the second run reads what the first saved when it
		// quit.
		string[] args = { "--data", EngineHost.persistentDataPath };
		StringWriter first = new StringWriter();
		// The tap at (-6, 2.5) lands on Ada, which the second dump lists as found.
		Program.Run(args, new StringReader("dump\nclick JungleTutorial\nwait 2\ntap -6 2.5\nwait 1\nquit\n"), first);
		string o = first.ToString();
		Assert.Contains("[Menu-LevelSelection] (active)", o);
		Assert.Contains("[Scene] JungleTutorial loaded", o);
		Assert.Contains("[Quit] saved in", o);

		Fresh();	// a new process
		StringWriter second = new StringWriter();
		Program.Run(args, new StringReader("dump\nquit\n"), second);
		o = second.ToString();
		// Carriage returns are stripped so the multi-line match holds with either line ending.
		Assert.Contains("[DontDestroyOnLoad]\n  Sett (0, 0)\n  LevelManager (0, 0)", o.Replace("\r", ""));
		Assert.Contains("[JungleTutorial] (active)", o);
		Assert.Contains("Ada (-6, 2.5) target found", o);
		Assert.Contains("Bo (-3, -2) target\n", o.Replace("\r", ""));
	}

	[Fact]
	public void AnUnknownSettingOrInstallModeIsRefused_ListingTheNames()
	{
		ArgumentException e = Assert.Throws<ArgumentException>(() => Program.Run(new[] { "--set", "noSuch" }, new StringReader(""), new StringWriter()));
		// The message for each refused name lists the valid names, such as checkForUpdates or
		// Enterprise.
		Assert.Contains("checkForUpdates", e.Message);
		e = Assert.Throws<ArgumentException>(() => Program.Run(new[] { "--install-mode", "Nope" }, new StringReader(""), new StringWriter()));
		Assert.Contains("Enterprise", e.Message);
	}
}
