/*
 * Keeps a first-in, first-out queue of hidden transforms: Attach hides an object and appends it,
 * and each quick tap shows and removes the oldest one. currentValue is set to 1 through
 * SetCurrentValueOnEndOfFrame on each attach, and to 0 when a tap empties the queue. Awake can
 * preload the queue with a ConveyorBelt's load.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerToggleAttachedActive : TriggerBehaviour
{
	public bool disableConveyorLoad = true;
	private List<Transform> objectsToToggle = new List<Transform>();

	private void Awake()
	{
		if (this.disableConveyorLoad)
		{
			ConveyorBelt conveyorBelt = base.GetComponent<ConveyorBelt>();
			if (conveyorBelt != null)
			{
				foreach (Transform attachedObject in conveyorBelt.load)
				{
					this.Attach(attachedObject);
				}
			}
		}
	}

	public void Attach(Transform obj)
	{
		this.objectsToToggle.Add(obj);
		obj.gameObject.SetActive(false);
		this.SetCurrentValueOnEndOfFrame(1f);
	}

	public override bool TriggerQuickTap()
	{
		if (this.objectsToToggle.Count > 0)
		{
			this.objectsToToggle[0].gameObject.SetActive(true);
			this.objectsToToggle.RemoveAt(0);
			if (this.objectsToToggle.Count == 0)
			{
				this.SetCurrentValueOnEndOfFrame(0f);
			}
			return true;
		}
		// An empty queue makes the tap fail.
		return false;
	}
}
