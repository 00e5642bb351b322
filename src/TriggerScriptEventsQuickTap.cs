using UnityEngine;
using UnityEngine.Events;

public class TriggerScriptEventsQuickTap : TriggerBehaviour
{
	//Whether we should invoke the trigger once, or infinite times.
	public bool invokeQuickTapOnce;
	protected bool onTriggerQuickTapTriggered;

	//The actual script events.
	public UnityEvent onTriggerQuickTap = new UnityEvent();
	#region TriggerBehaviour Overrides
	

	/// <summary>
	/// When triggering this.
	/// </summary>
	/// <returns></returns>
	public override bool TriggerQuickTap()
	{
		//Cancel if we're only supposed to trigger once and we have already done so.
		if ((invokeQuickTapOnce && onTriggerQuickTapTriggered) || onTriggerQuickTap.GetPersistentEventCount() == 0)
		{
			return false;
		}

		//Set as triggered.
		onTriggerQuickTapTriggered = true;

		//Invoke the event!
		onTriggerQuickTap.Invoke();
		currentValue = 1;
		
		//Ping back that we handled the trigger!
		return true;
	}

	/// <summary>
	/// When resetting this trigger.
	/// </summary>
	public virtual void ResetTriggered()
	{
		onTriggerQuickTapTriggered = false;
		currentValue = 0;
	}
	#endregion
}
