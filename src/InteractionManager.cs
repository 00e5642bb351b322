using UnityEngine;
using System.Collections.Generic;

public class InteractionManager : MonoBehaviour
{
	// Static
	public static InteractionManager instance;

	// Inspector
	public GameObject tapSmoke;

	// Attributes
	private int hitCount = 0;
	/// <summary>
	/// GetRayIntersectionNonAlloc fills at most this many hits, so any further colliders under one
	/// tap are ignored.
	/// </summary>
	private RaycastHit2D[] hits = new RaycastHit2D[6];
	private bool tappedOnNothing = true;
	private bool canInteract = true;
	private List<TriggerBehaviour> triggersOnDown = new List<TriggerBehaviour>();

	// Methods
	void Awake()
	{
		instance = this;
		for (int i = 0; i < hits.Length; i++) {
			hits[i] = new RaycastHit2D();
		}
	}

	void Start()
	{
		
	}

	public void SetInteractable(bool canInteract)
	{
		this.canInteract = canInteract;
	}

	void Update()
	{
		// Can't tap if there is no input or if the user tapped on the UI
		if (!Inp.ut.any || Inp.ut.isOverUI || !canInteract) {
			return;
		}

		if (Inp.ut.firstDown) {

			// Check if the user tapped on a certain object
			// Default distance -> 100f
			tappedOnNothing = true;
			// A new press starts a fresh gesture, so triggers left over from the last release are
			// dropped here.
			triggersOnDown.Clear();

			hitCount = Physics2D.GetRayIntersectionNonAlloc(Camera.main.ScreenPointToRay(Inp.ut.firstPosition), hits, 100f);

			if (hitCount > 0) {
				for (int i = 0; i < hitCount; i++) {

					// Check all TriggerBehaviours of the hit GameObject
					TriggerBehaviour[] triggers = hits[i].transform.GetComponents<TriggerBehaviour>();
					foreach (TriggerBehaviour t in triggers) {
						if (t.enabled && t.RequirementsMet()) {
							if (t.TriggerDown()) {
								tappedOnNothing = false;
							}

							// Kept even when TriggerDown reports nothing, so the release and quick
							// tap still reach it.
							triggersOnDown.Add(t);

						}
					}
				}
			}
		} else if (Inp.ut.firstUp) {
			if (triggersOnDown.Count > 0) {
				// Walk backwards because matched triggers are removed during the loop.
				for (int i = triggersOnDown.Count - 1; i >= 0; i--) {
					// Triggers whose requirements fail on release stay listed until the next press
					// clears them.
					if (triggersOnDown[i].enabled && triggersOnDown[i].RequirementsMet() && triggersOnDown.Contains(triggersOnDown[i])) {
						// Trigger on first up because the player's movement was very small
						if (triggersOnDown[i].TriggerUp()) {
							tappedOnNothing = false;
						}

						// Another additional value to TriggerQuickTap
						if (Inp.ut.firstQuickTap) {
							if (triggersOnDown[i].TriggerQuickTap()) {
								tappedOnNothing = false;
							}
						}

						triggersOnDown.RemoveAt(i);
                    }
				}
			}
			if (Inp.ut.firstQuickTap) {
				// Play tap sound
				Vector3 pos = Inp.ut.To2DWorld(Inp.ut.firstPosition, 0f);
				// Every quick tap is logged, whether or not it hit anything.
				HiddenFolksAnalytics.SendTap(pos);
				if (tappedOnNothing) {
					
					SoundManager.PlaySound(new Sound("Tap", true), pos, true);
					GameObject smoke = Instantiate(tapSmoke, pos, Quaternion.identity);
					if (Random.value > 0.5f) {
						smoke.transform.localScale = new Vector3(-1, 1, 1);
					}
				}
			}
		}

	}
}
