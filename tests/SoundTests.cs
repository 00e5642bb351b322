/*
 * Tests SoundManager and the components that trigger sounds: tap and click playback, clip groups
 * looked up by name without digits, volume and zoom values in the mixer, ambient sources, and
 * triggers on press, release, intervals and values. Sounds registers clips by name before a test.
 * Made and Playing let tests count the sound objects that exist and the clip names that are
 * playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests : Kit
{
	/// <summary>
	/// Counts every live game object whose name matches exactly. Tests count sound objects named
	/// after the sound that was played.
	/// </summary>
	static int Made(string name) => EngineHost.AllGameObjects().Count(g => g.name == name);

	[Fact]
	public void TappedToyAndClickedButtonPlayTheirSounds()
	{
		Sounds("Bell1", "Click1");
		Make<TriggerSoundQuickTap>("Doorbell", 2f, 1f, t => t.soundOnQuickTap = new Sound("Bell"));
		var click = Make<PlaySound>("Click", set: p => p.sound = new Sound("Click"));
		Tap(2f, 1f);
		// Exactly one source plays after the tap. It plays Bell1 through the Interactions group,
		// placed at the tap point with z -10.
		AudioSource bell = Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
		Assert.Equal("Bell1", bell.clip.name);
		Assert.Equal("Interactions", bell.outputAudioMixerGroup.name);
		Near(new Vector3(2f, 1f, -10f), bell.transform.position);
		click.Play();
		// The click is played by the SoundManager's own source rather than by a positioned object.
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.name == "SoundManager" && s.isPlaying);
		EngineHost.RunSeconds(1.6f);
		Assert.Empty(Playing());
		// After 1.6 s nothing is playing and no object named Bell is left.
		Assert.Equal(0, Made("Bell"));
	}

	[Fact]
	public void SoundGroupsPickByNameWithoutNumbers()
	{
		SoundResource res = Sounds("Hallo1", "Hallo2", "Hallo13", "Halloween1");
		// The group name is lower-cased with its digits dropped, "Hallo13" becomes "hallo".
		// Halloween1 becomes "halloween", so it stays out of the Hallo group.
		Assert.Equal("hallo", SoundManager.SoundToGroupName("Hallo13"));
		Assert.Equal(new[] { "Hallo1", "Hallo13", "Hallo2" }, SoundManager.GetAllClips(new Sound("Hallo")).Select(c => c.name).OrderBy(n => n));
		// With false as the second argument, "hallo2" resolves to the single clip Hallo2.
		Assert.Equal("Hallo2", Assert.Single(SoundManager.GetAllClips(new Sound("hallo2", false))).name);
		var any = new HashSet<string>();
		// Across 80 plays in 40 frames, all three clips of the group are expected to be heard.
		for (int i = 0; i < 40; i++) {
			SoundManager.PlaySound(new Sound("Hallo"), Vector3.zero);
			SoundManager.PlaySound(new Sound("Hallo"), Vector3.zero);
			Frames(1);
			any.UnionWith(Playing());
		}
		Assert.Equal(new[] { "Hallo1", "Hallo13", "Hallo2" }, any.OrderBy(n => n));
		Assert.Equal(40, Made("Hallo"));
		SoundManager.PlaySound(new Sound("Moo"), Vector3.zero);
		Assert.Contains(logs, l => l.StartsWith("[Warning]") && l.Contains("'Moo'"));
		Object.Destroy(res.gameObject);
		Frames(1);
		// Destroying the SoundResource removes its clips, so the group lookup returns null.
		Assert.Null(SoundManager.GetAllClips(new Sound("Hallo")));
	}

	[Fact]
	public void VolumeIsKeptAndZoomFiltersTheWorld()
	{
		SoundManager.SetVolumeMultiplier(1f);
		PlayerPrefs.SetFloat("masterVolume", 0.25f);
		AudioMixer mixer = Sounds("Tap1").mixer;
		Frames(1);
		float Get(string name) => mixer.GetFloat(name, out float v) ? v : float.NaN;
		// A linear volume of 0.25 is 20 × log10(0.25) = -12.04 dB in the mixer.
		Assert.Equal(-12.04f, Get("masterVolume"), 2);
		SoundManager.SetVolume(1f);
		Assert.Equal(0f, Get("masterVolume"), 4);
		Assert.Equal(1f, PlayerPrefs.GetFloat("masterVolume"));
		SoundManager.SetZoom(1f);
		Assert.Equal(new[] { 10f, 210f, 0f, -6f }, new[] { "interactionsCutOff", "spacialAmbientCutOff", "interactionsVolume", "staticAmbientVolume" }.Select(Get));
		SoundManager.SetZoom(0f);
		// At zoom 0 the interactions group is 12.04 dB down, the same quarter amplitude, and the
		// cutoffs rise to 600 and 800.
		Assert.Equal(new[] { 600f, 800f, -12.04f, 0f }, new[] { "interactionsCutOff", "spacialAmbientCutOff", "interactionsVolume", "staticAmbientVolume" }.Select(n => (float)System.Math.Round(Get(n), 2)));
	}

	[Fact]
	public void AmbientSourcesLoopOrTakeTurnsAndFade()
	{
		AudioMixerGroup group = Sounds("Sea1", "Bird1", "Bird2", "Owl1").mixer.FindMatchingGroups("StaticAmbient")[0];
		// With maxTimeBetweenPlays at 0 the sea loops straight away.
		var sea = Make<AmbientSource>("Sea", set: a => { a.sound = new Sound("Sea"); a.maxTimeBetweenPlays = 0f; a.GetComponent<AudioSource>().outputAudioMixerGroup = group; });
		var birds = Make<AmbientSource>("Birds", set: a => { a.sound = new Sound("Bird"); a.maxTimeBetweenPlays = 1f; a.GetComponent<AudioSource>().outputAudioMixerGroup = group; });
		var owl = Make<AmbientSource>("Owl", set: a => { a.sound = new Sound("Owl"); a.maxTimeBetweenPlays = 1f; a.GetComponent<AudioSource>().outputAudioMixerGroup = group; });
		Frames(1);
		AudioSource seaSource = sea.GetComponent<AudioSource>(), birdSource = birds.GetComponent<AudioSource>();
		Assert.True(seaSource.isPlaying && seaSource.loop);
		Assert.Equal(-10f, sea.transform.position.z);
		var heard = new List<string>();
		bool was = false;
		for (int i = 0; i < 360; i++) {
			Frames(1);
			// A clip is recorded when the bird source starts playing or changes clip, so each new
			// bird call counts once.
			if (birdSource.isPlaying && (!was || birdSource.clip.name != heard.Last())) heard.Add(birdSource.clip.name);
			was = birdSource.isPlaying;
		}
		Assert.InRange(heard.Count, 2, 7);
		// Zip pairs each entry with the one before it, so no clip is heard twice in a row.
		Assert.All(heard.Skip(1).Zip(heard), p => Assert.NotEqual(p.First, p.Second));
		Assert.Equal("Owl1", owl.GetComponent<AudioSource>().clip?.name);
		sea.FadeOutToZeroInTime(0.5f);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(0f, seaSource.volume);
	}

	[Fact]
	public void SoundTriggersPlayOnPressLongReleaseStepsAndInRange()
	{
		Sounds("Squeak1", "Creak1", "Tick1", "Ding1");
		// A quick press and release plays only the down sound. Holding for 0.5 s before release
		// creates one Creak object.
		Make<TriggerSound>("Duck", set: t => { t.soundOnDown = new Sound("Squeak"); t.soundOnUp = new Sound("Creak"); });
		Press(Vector2.zero);
		Release();
		Assert.Equal(new[] { "Squeak1" }, Playing());
		Press(Vector2.zero);
		EngineHost.RunSeconds(0.5f);
		Release();
		Assert.Equal(1, Made("Creak"));

		var ticker = Make<TriggerSoundAtIntervals>("Ticker", 5f, 5f, t => t.soundOnInterval = new Sound("Tick"));
		var ticks = new List<int>();
		foreach (float v in new[] { 0.1f, 0.25f, 0.4f, 0.5f, 1f, 1f, 0f }) {
			ticker.SetCurrentValue(v);
			Frames(1);
			ticks.Add(Made("Tick"));
		}
		// The counts are cumulative tick objects after each value. 0.1 gives 0, 0.25 gives 1, 0.4
		// adds none, 0.5 gives 2, 1 gives 3, 1 again adds none, and 0 gives 4.
		Assert.Equal(new[] { 0, 1, 1, 2, 3, 3, 4 }, ticks);

		var level = Make<ValueBehaviour>("Level", 5f, 5f);
		Make<TriggerSoundBasedOnValue>("Bell", 2f, 0f, t => { t.soundOnQuickTap = new Sound("Ding"); t.valueBehaviour = level; });
		Tap(2f, 0f);
		Assert.Equal(0, Made("Ding"));
		level.currentValue = 0.8f;
		Tap(2f, 0f);
		// At the level's default value the tap rings nothing. After the value is set to 0.8 it
		// rings once.
		Assert.Equal(1, Made("Ding"));
	}
}
