/*
 * Toggles this object's children, as captured in Awake, on quick taps. Either all of them flip at
 * once with currentValue alternating, or, with oneByOne, a single visible child advances through
 * the list. Children added after Awake are not included.
 */
using UnityEngine;

public class TriggerToggleChildrenActive : TriggerBehaviour
{
	private GameObject[] objectsToToggle;
	public bool disableOnAwake = true;
	public bool oneByOne;
	[HideWhenFalse("oneByOne")]
	public bool keepFirstEnabled;

	private void Awake()
	{
		this.objectsToToggle = new GameObject[base.transform.childCount];
		for (int i = 0; i < base.transform.childCount; i++)
		{
			this.objectsToToggle[i] = base.transform.GetChild(i).gameObject;
		}
		if (this.disableOnAwake)
		{
			// Hiding is deferred through Invoke, while currentValue is set to 0 straight away.
			base.Invoke("DisableChildren", 0f);
			this.currentValue = 0f;
		}
		else
		{
			this.currentValue = 1f;
		}
	}

	public override bool TriggerQuickTap()
	{
		if (this.objectsToToggle.Length == 0)
		{
			return false;
		}
		if (!this.oneByOne)
		{
			foreach (GameObject objectToToggle in this.objectsToToggle)
			{
				bool active = !objectToToggle.activeSelf;
				objectToToggle.SetActive(active);
			}
			this.currentValue = ((this.currentValue != 1f) ? 1f : 0f);
		}
		else
		{
			// with every child hidden, a tap shows the first
			if (!System.Array.Exists(this.objectsToToggle, child => child.activeInHierarchy))
			{
				this.objectsToToggle[0].SetActive(true);
				return true;
			}
			// Only the first child that is active in the hierarchy moves: it is hidden and the
			// next child is shown, wrapping from the last child back to index 0. With three
			// children and child 2 active, child 0 becomes the visible one.
			for (int j = 0; j < this.objectsToToggle.Length; j++)
			{
				if (this.objectsToToggle[j].activeInHierarchy)
				{
					if (j < this.objectsToToggle.Length - 1)
					{
						this.objectsToToggle[j].SetActive(false);
						this.objectsToToggle[j + 1].SetActive(true);
					}
					else
					{
						this.objectsToToggle[j].SetActive(false);
						this.objectsToToggle[0].SetActive(true);
					}
					break;
				}
			}
		}
		return true;
	}

	private void DisableChildren()
	{
		// With keepFirstEnabled the loop starts at index 1, so the first child stays visible as
		// the starting step of a one-by-one cycle.
		for (int i = ((!this.keepFirstEnabled) ? 0 : 1); i < this.objectsToToggle.Length; i++)
		{
			this.objectsToToggle[i].SetActive(false);
		}
	}
}
