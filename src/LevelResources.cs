/*
 * Holds per-level settings in a scene, publishes the last one to wake as instance, and warns when
 * an enabled target override has no positive count.
 */
using UnityEngine;

public class LevelResources : MonoBehaviour {

	public static LevelResources instance;
	
	public bool overrideTargetsToBeFound;
	[HideWhenFalse("overrideTargetsToBeFound")]
	public int targetsToBeFound;

	public bool noInterface;
	
	void Awake() {
		instance = this;
		if (overrideTargetsToBeFound && targetsToBeFound <= 0) {
			Debug.LogWarning("targetsToBeFound still needs to be set!", gameObject);
		}
	}
}
