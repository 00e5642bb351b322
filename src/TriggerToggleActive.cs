/*
 * Hides objectsToToggle in Awake when disableOnAwake is set, and flips each object's own active
 * state on every quick tap.
 */
using UnityEngine;

public class TriggerToggleActive : TriggerBehaviour
{
	public bool disableOnAwake = true;
	public GameObject[] objectsToToggle;

	private void Awake()
	{
		if (this.disableOnAwake)
		{
			foreach (GameObject objectToToggle in this.objectsToToggle)
			{
				objectToToggle.SetActive(false);
			}
		}
	}

	public override bool TriggerQuickTap()
	{
		foreach (GameObject objectToToggle in this.objectsToToggle)
		{
			bool active = !objectToToggle.activeSelf;
			objectToToggle.SetActive(active);
		}
		// currentValue alternates between 0 and 1 on each tap, independent of the objects' actual
		// states.
		this.currentValue = ((this.currentValue != 1f) ? 1f : 0f);
		return true;
	}
}
