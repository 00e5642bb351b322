using UnityEngine;
using System.Collections.Generic;

public class Findable : TriggerBehaviour {

	//Public varaiables
	public MonoBehaviour[]	componentsToRemoveInInterface;
	public int 				listOrder = 9999;

	//System variables
	[System.NonSerialized] public Character 		character;
	[System.NonSerialized] public TargetPreview	interfacePreview;

	//Private
	private BoxCollider2D		boxCollider;

	//----------------------------------------------
	private void Awake(){
	
		//Add to the targets list
		targets.Add(this);
		character = GetComponent<Character>();
		if (character != null) {
			character.isFindable = true;
		}

		//Get references
		boxCollider = GetComponent<BoxCollider2D>();
	}
	
	//----------------------------------------------
	private void Start() {
	}

	//----------------------------------------------
	public Sound foundSound = new Sound("Hallo");

	//----------------------------------------------
	public bool wasFound {
		get {
			//If the game save data doesn't have this, we need to add it
			if (SaveGame.HasFindableData(this) ==false) {
				// Reading wasFound can write to the save data, so counting or checking targets
				// creates an entry for each one.
				SaveGame.AddFindableData(this);
			}
			//Return the current value
			return SaveGame.GetFindableFound(this);
		}
		set {
			//If the game save data doesn't have this, we need to add it
			if (SaveGame.HasFindableData(this) ==false) {
				// The entry must exist before the found flag can be set on it.
				SaveGame.AddFindableData(this);
			}
			//Set the found value
			SaveGame.SetFindableFound(this, value);
		}
	}

	//-----------------------------------------------------
	public Vector3 localCenter {
		get {
			// Fetched again if Awake has not assigned it yet; the object needs a BoxCollider2D for
			// the next line.
			if (boxCollider == null) {  boxCollider = GetComponent<BoxCollider2D>();  }
			return boxCollider.offset;
		}
	}
	
	//Being pressed down
	//==================
	public override bool TriggerDown() {
		
		return false;
	}
	
	//Being released
	//==============
	public override bool TriggerUp() {
		
		return false;
	}
	
	
	//Pressed down and release quickly
	//================================
	public override bool TriggerQuickTap() {

		//Play the sound
		if (!string.IsNullOrEmpty(foundSound.name)) {
			SoundManager.PlaySound(foundSound, transform.position, true);
		}

		//Check hideInterface
		if (Sett.ings.hideInterface == true) {
			// With hideInterface set, the sound still plays but the tap is not recorded as found.
			return true;
		}

		//Was this target already found?
		if (wasFound == true) {
			// An already found target is only highlighted in the panel again, so saving, feedback
			// and the LevelManager call happen once per target.
			TargetsPanel.instance.FindTarget(this);
			return true;
		}

		//Set as 'found'
		wasFound = true;

		//Show feedback
		FoundFeedback.Show(this);

		//Remove this target from the panel and make it stand out as found
		TargetsPanel.instance.FindTarget(this);

		//Let the LevelManager know this target has been found.
		LevelManager.TargetFound(this);

		return true;
	}

	//Return the current value
	//========================
	override public float GetCurrentValue() {
		
		// A found target is worth 1 and an unfound one 0.
		currentValue = wasFound == true ? 1 : 0;
		return currentValue;
	}

	//Check if all the targets are found
	//==================================
	public static bool AllFound() {

		//Loop through all the targets
		foreach (Findable target in targets) {
			// An empty target list counts as all found.
			if (target.wasFound == false) {
				return false;
			}
		}

		//Looks like every target in this level was found - awesome!
		return true;
	}

	//Return the amount of targets found
	//==================================
	public static int FoundCount() {

		//Count the found targets
		int found = 0;

		//Count the found targets
		foreach (Findable target in targets) {
			if (target.wasFound) {
				found++;
			}
		}

		//Return the count
		return found;
	}

	//How many targets are needed for unlock
	//======================================
	public static int GetUnlockAmountForTargetCount(int targetCount) {

		//4 tagets or less
		if (targetCount <= 4) { return targetCount; }

		//5 targets
		if (targetCount == 5 ) { return 4; }

		//6 targets
		if (targetCount == 6 ) { return 4; }

		//7 targets
		if (targetCount == 7 ) { return 4; }

		//8 targets
		if (targetCount == 8 ) { return 5; }
		
		//9 targets
		if (targetCount == 9 ) { return 5; }
		
		//10 targets
		if (targetCount == 10 ) { return 5; }
		
		//11 targets
		if (targetCount == 11 ) { return 6; }
		
		//12 targets or more
		if (targetCount >= 12 ) { return targetCount - 6; }
		
		//Safeguard
		return targetCount - 6;
	}

	//How many targets are left until unlock
	//======================================
	public static int TargetsLeftForUnlock() {

		//Get the amount found
		int foundCount = FoundCount();

		//Amount needed to be found
		int amountToBeFound = GetUnlockAmountForTargetCount(targets.Count);

		//Do we have a LevelResources loaded?
		if (LevelResources.instance && LevelResources.instance.overrideTargetsToBeFound == true) {
			// The level's own count replaces the table value, so the result can be zero or
			// negative once enough targets are found.
			amountToBeFound = LevelResources.instance.targetsToBeFound;
		}

		//Return the amount left
		return amountToBeFound - foundCount;
	}

	//How many targets are left
	//=========================
	public static int TargetsLeft() {
		
		//Return the amount left
		return targets.Count - FoundCount();
	}
	
	//Do we have any targets
	//======================
	public static bool LevelHasTargets() {
		
		//Return whether there are any
		return targets.Count > 0;
	}

	//Check that the target exists
	//============================
	public static bool HasFindableById(string name) {

		//Find the target by searching through the gameobjects names
		foreach (Findable findable in targets) {
			// Names are compared ignoring case, and the first match in the list wins.
			if (findable.name.ToLower() == name.ToLower()) {
				return true;
			}
		}

		//Return false
		return false;
	}

	//Return a findable by its gameobject name
	//========================================
	public static Findable GetFindableById(string name) {
		
		//Find the target by searching through the gameobjects names
		foreach (Findable findable in targets) {
			// Same case-insensitive match as HasFindableById, so the two agree on which names
			// exist.
			if (findable.name.ToLower() == name.ToLower()) {
				return findable;
			}
		}

		//We shouldn't get in here
		Debug.LogError("Findable with name '" + name + "' doesn't exist!");
		// Callers get null for an unknown name and must check it.
		return null;
	}

	//Get the translated name and description
	//=======================================
	public string GetLocalisationKey(string property) {
		
		// For example, level "Forest", target "Owl" and property "Name" give
		// "Targets/forest-owl-name".
		return "Targets/" + LevelManager.CurrentLevel().ToLower() + "-" + name.ToLower() + "-" + property.ToLower();
	}
	
	//End and remove from list
	//========================
	void OnDestroy() {
		
		//Remove the object from the list
		if (targets != null && targets.Contains(this)) {
			// The static list outlives the scene, so destroyed targets must leave it or they would
			// still be counted.
			targets.Remove (this);
		}
	}


	//Public static 
	//=============
	public static List<Findable> targets = new List<Findable>();
}
