using UnityEngine;

public class TriggerToggleActive : TriggerBehaviour
{
	public bool disableOnAwake = true;
	public GameObject[] objectsToToggle;

	private void Awake()
	{
		if (this.disableOnAwake)
		{
			GameObject[] array = this.objectsToToggle;
			foreach (GameObject gameObject in array)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public override bool TriggerQuickTap()
	{
		GameObject[] array = this.objectsToToggle;
		foreach (GameObject gameObject in array)
		{
			bool active = (!gameObject.activeSelf) ? true : false;
			gameObject.SetActive(active);
		}
		this.currentValue = ((this.currentValue != 1f) ? 1f : 0f);
		return true;
	}
}
