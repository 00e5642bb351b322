/*
 * Plays a sound at this object's position on a quick tap and reports whether it played. Awake logs
 * a warning when the sound has no name.
 */
using UnityEngine;

public class TriggerSoundQuickTap : TriggerBehaviour
{
	public Sound soundOnQuickTap;
	protected bool active = true;

	public virtual void Awake()
	{
		this.CheckForEmptySounds();
	}

	protected virtual void CheckForEmptySounds()
	{
		if (string.IsNullOrEmpty(this.soundOnQuickTap.name))
		{
			Debug.LogWarning("This sound trigger has an empty name!", base.gameObject);
		}
	}

	public override bool TriggerQuickTap()
	{
		return this.PlaySound(this.soundOnQuickTap);
	}

	protected virtual bool PlaySound(Sound s)
	{
		// A disabled trigger, a null sound or a nameless sound returns false, and TriggerQuickTap
		// passes that result back to its caller.
		if (!this.active || s == null || s.name == string.Empty)
		{
			return false;
		}
		SoundManager.PlaySound(s, base.transform.position, true);
		return true;
	}

	/// <summary>
	/// Gates playback only through the active flag; the GameObject's own active state is left
	/// unchanged.
	/// </summary>
	public void SetActive(bool state)
	{
		this.active = state;
	}
}
