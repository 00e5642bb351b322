using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Script for handling script events.
/// </summary>
public class TriggerScriptEvents : TriggerScriptEventsQuickTap
{
					  

	//Whether we should invoke the trigger once, or infinite times.
	private bool onTriggerDownTriggered;
	public bool invokeDownOnce = true;

	//The actual script events.
	public UnityEvent onTriggerDown;


	//Whether we should invoke the trigger once, or infinite times.
	private bool onTriggerUpTriggered;
	public bool invokeUpOnce = true;
	//The actual script events.
	public UnityEvent onTriggerUp;

	#region TriggerBehaviour Overrides

	/// <summary>
	/// When first starting to drag the character.
	/// </summary>
	/// <returns></returns>
	public override bool TriggerDown()
	{
		//Cancel if we're only supposed to trigger once and we have already done so, or we don't have any listeners.
		if ((invokeDownOnce && onTriggerDownTriggered) || onTriggerDown.GetPersistentEventCount() == 0)
		{
			return false;
		}

		//Set as triggered.
		onTriggerDownTriggered = true;

		//Invoke the event!
		onTriggerDown.Invoke();
		
		//Ping back that we handled the trigger!
		return true;
	}

	/// <summary>
	/// When letting go of this character.
	/// </summary>
	/// <returns></returns>
	public override bool TriggerUp()
	{
		//Cancel if we're only supposed to trigger once and we have already done so.
		if ((invokeUpOnce && onTriggerUpTriggered) || onTriggerUp.GetPersistentEventCount() == 0)
		{
			return false;
		}

		//Set as triggered.
		onTriggerUpTriggered = true;

		//Invoke the event!
		onTriggerUp.Invoke();

		//Ping back that we handled the trigger!
		return true;
	}


	/// <summary>
	/// When resetting this object. Resets all triggers.
	/// </summary>
	public override void ResetTriggered()
	{
		base.ResetTriggered();
		onTriggerDownTriggered = false;
		onTriggerUpTriggered = false;
	}
	#endregion
}
