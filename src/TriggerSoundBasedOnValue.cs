using UnityEngine;

/// <summary>
/// Script for playing a sound from a trigger.
/// </summary>
public class TriggerSoundBasedOnValue : TriggerSound
{
	public ValueBehaviour valueBehaviour;
	[MinMax(-1, 1)]
	public Vector2 triggerRange = new Vector2(0.7f, 1);


	private void Start()
	{
		if (valueBehaviour == null)
		{
			Debug.LogWarning("No ValueBehaviour was entered here.", this);
		}
	}
	
	protected override bool PlaySound(Sound s)
	{
		//No valid sound?
		if (!active || s == null || s.name == string.Empty)
		{
			return false;
		}

		if (valueBehaviour == null)
		{
			Debug.LogWarning("No ValueBehaviour was entered here.", this);
			return false;
		}

		//Outside of the trigger range?
		if (valueBehaviour.currentValue < triggerRange.x || 
			valueBehaviour.currentValue > triggerRange.y)
		{
			return false;
		}

		//Play it!
		SoundManager.PlaySound(s, transform.position, true);
		return true;
	}
}
