using UnityEngine;

// The randomizer for the characters under it only (e.g. the custom level editor's preview)
public class CharacterRandomizerSelect : CharacterRandomizer {

	protected override Character[] GetCharacters () {
		return GetComponentsInChildren<Character>(true);
	}

	protected override AccessoryModifier[] GetAccessoryModifiers () {
		return GetComponentsInChildren<AccessoryModifier>(true);
	}
}
