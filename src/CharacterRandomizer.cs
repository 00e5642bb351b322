using System.Collections;
using UnityEngine;

public class CharacterRandomizer : MonoBehaviour {

	// The shapes the arm sprites come in: hanging down, or bent up (waving, cheering)
	public enum ArmCurve {
		Down,
		Up
	}

	public static CharacterRandomizer instance;

	public Sprite[] heads;
	public Sprite[] bodies;
	public Sprite[] legs;
	public Sprite[] armsDown;
	public Sprite[] armsUp;

	// chance that one arm gets another sprite than the other
	[Range(0f, 1f)]
	public float differentArmsChance = 0.3f;

	protected void Awake () {
		instance = this;
	}

	// after every character's Awake (their arm curve is set there), before the interface copies the targets
	protected void Start () {
		RandomizeAllCharacters();
	}

	public void RandomizeAllCharacters () {
		foreach (Character c in GetCharacters()) {
			Randomize(c);
		}

		// accessory modifiers collect the characters near them in their Start
		StartCoroutine(ApplyAccessoriesAfterStart());
	}

	protected virtual Character[] GetCharacters () {
		return FindObjectsOfType<Character>();
	}

	protected virtual AccessoryModifier[] GetAccessoryModifiers () {
		return FindObjectsOfType<AccessoryModifier>();
	}

	public void Randomize (Character c) {
		if (c.hasCustomVisuals) return;

		// a custom animation needs the arms its pose was drawn for
		if (c.hasCustomAnimation) {
			c.armCurve = c.customAnimationArmCurve;
		}

		c.head.sprite = Pick(heads, c.head.sprite);
		c.body.sprite = Pick(bodies, c.body.sprite);
		c.legL.sprite = Pick(legs, c.legL.sprite);
		c.legR.sprite = c.legL.sprite;

		Sprite[] arms = c.armCurve == ArmCurve.Up ? armsUp : armsDown;
		c.armL.sprite = Pick(arms, c.armL.sprite);
		c.armR.sprite = c.armL.sprite;

		if (Random.value < differentArmsChance) {
			if (Random.value < 0.5f) {
				c.armL.sprite = Pick(arms, c.armL.sprite);
			} else {
				c.armR.sprite = Pick(arms, c.armR.sprite);
			}
		}
	}

	IEnumerator ApplyAccessoriesAfterStart () {
		yield return new WaitForEndOfFrame();

		foreach (AccessoryModifier modifier in GetAccessoryModifiers()) {
			modifier.Apply();
		}
	}

	// a random sprite of the set; an empty set keeps the one drawn
	static Sprite Pick (Sprite[] set, Sprite current) {
		return set.Length > 0 ? set[Random.Range(0, set.Length)] : current;
	}
}
