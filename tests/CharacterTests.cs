/*
 * Checks that the randomizer dresses characters from its sprite sets, that an accessory modifier
 * gives a bag arm only to characters near it and that custom visuals stay as they are, then that a
 * popper hides all characters and shows them again on keypad keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : Kit
{
	/// <summary>
	/// A character at x with Idle and Wave clips and six renderer parts named after the limbs; set
	/// runs after the parts exist.
	/// </summary>
	static Character Kid(string name, float x, System.Action<Character> set = null) => Make<Character>(name, x, 0f, c => {
		c.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Character", new AnimationClip("Idle", 1f), new AnimationClip("Wave", 1f));
		SpriteRenderer Part(string n) => Sr(n, 0f, 0f, 0, c.transform);
		c.head = Part("Head");
		c.body = Part("Body");
		c.armL = Part("ArmL");
		c.armR = Part("ArmR");
		c.legL = Part("LegL");
		c.legR = Part("LegR");
		set?.Invoke(c);
	});

	static Sprite[] Set(string name) => new[] { Spr(name + "1"), Spr(name + "2") };

	[Fact]
	public void RandomCharactersWearAccessoriesNearTheModifier()
	{
		var dresser = Make<CharacterRandomizer>("Randomizer", set: r => {
			r.heads = Set("Head");
			r.bodies = Set("Body");
			r.legs = Set("Leg");
			r.armsDown = Set("ArmDown");
			r.armsUp = Set("ArmUp");
			r.differentArmsChance = 0f;
		});
		Character near = Kid("Near", 0f), far = Kid("Far", 9f);
		Character waver = Kid("Waver", 1f, c => { c.hasCustomAnimation = true; c.customAnimationName = "Wave"; c.customAnimationArmCurve = CharacterRandomizer.ArmCurve.Up; });
		Character statue = Kid("Statue", -9f, c => c.hasCustomVisuals = true);
		Sprite bag = Spr("ArmBag");
		Make<AccessoryModifier>("Bags", set: a => { a.armsWithAccessory = new[] { bag }; a.modifyingChance = 101; a.modifyingRadius = 2f; });
		Frames(1);
		Assert.Contains(near.head.sprite, dresser.heads);
		Assert.Contains(near.body.sprite, dresser.bodies);
		Assert.Contains(near.legL.sprite, dresser.legs);
		Assert.Equal(near.legL.sprite, near.legR.sprite);
		// Drops the set digit and sorts, so "ArmUp2" on one arm and "ArmBag" on the other read
		// "ArmBag,ArmUp" whichever arm got which.
		string Arms(Character c) => string.Join(",", new[] { c.armL.sprite.name, c.armR.sprite.name }.Select(n => n.TrimEnd('1', '2')).OrderBy(n => n));
		Assert.Equal("ArmBag,ArmDown", Arms(near));
		Assert.Equal("ArmBag,ArmUp", Arms(waver));
		Assert.Equal("ArmDown,ArmDown", Arms(far));
		// Custom visuals keep the sprite named after its part rather than a Head1 or Head2.
		Assert.Equal("Head", statue.head.sprite.name);
	}

	[Fact]
	public void PopperHidesEveryoneThenShowsThemOnKeys()
	{
		Sounds("Pop1");
		Character[] kids = Enumerable.Range(0, 4).Select(i => Kid("Kid" + i, i, c => { c.hasCustomAnimation = true; c.customAnimationName = "Idle"; })).ToArray();
		Make<CharacterPopper>("Popper", set: p => p.appearSound = new Sound("Pop"));
		int Shown() => kids.Count(k => k.gameObject.activeSelf);
		void Key(KeyCode key)
		{
			EngineHost.HoldKeys(key);
			Frames(1);
		}
		Frames(1);
		Assert.Equal(0, Shown());
		Key(KeyCode.Keypad1);
		Assert.Equal(1, Shown());
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
		Key(KeyCode.Keypad2);
		Assert.Equal(2, Shown());
		// After Keypad2 shows a second character, the other two appear within two more frames;
		// Keypad0 then hides all and Keypad3 shows all at once.
		Frames(2);
		Assert.Equal(4, Shown());
		Key(KeyCode.Keypad0);
		Assert.Equal(0, Shown());
		Key(KeyCode.Keypad3);
		Assert.Equal(4, Shown());
	}
}
