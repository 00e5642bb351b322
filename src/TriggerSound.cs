using UnityEngine;

public class TriggerSound : TriggerSoundQuickTap
{
	//The sound it will play.
	public Sound soundOnDown;
	public Sound soundOnUp;

	protected override void CheckForEmptySounds()
	{
		if (string.IsNullOrEmpty(soundOnQuickTap.name) && 
			string.IsNullOrEmpty(soundOnDown.name) && 
			string.IsNullOrEmpty(soundOnUp.name))
		{
			Debug.LogWarning("This sound trigger doesn't have any sounds!", gameObject);
		}
	}

	#region TriggerBehaviour Overrides


	/// <summary>
	/// When touching the hitbox.
	/// </summary>
	/// <returns></returns>
	public override bool TriggerDown()
	{
		return PlaySound(soundOnDown);
	}

	/// <summary>
	/// When letting go.
	/// </summary>
	/// <returns></returns>
	public override bool TriggerUp()
	{
		if (Inp.ut.firstIsPastQuickTap)
		{
			return PlaySound(soundOnUp);
		}
		return false;
	}

	#endregion
	
}
