/*
 * Wiggles the object on a quick tap by adding a Rotator or MoveOnSinus component for loopTime
 * seconds. It then restores the saved rotation or position and removes the component. isWiggling
 * refuses taps while a wiggle runs, so the pose is never saved in the middle of a wiggle.
 */
using System;
using System.Collections;
using UnityEngine;

public class TriggerWiggle : TriggerBehaviour
{
	public enum WiggleType
	{
		Rotational,
		Directional,
		Shake
	}

	public TriggerWiggle.WiggleType wiggleType;
	public float loopTime = 0.5f;
	public float wiggles = 2.5f;
	private bool isWiggling;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override bool TriggerQuickTap()
	{
		if (this.isWiggling)
		{
			return false;
		}
		switch (this.wiggleType)
		{
		case TriggerWiggle.WiggleType.Rotational:
			base.StartCoroutine(this.RotationalWiggle());
			break;
		case TriggerWiggle.WiggleType.Directional:
			base.StartCoroutine(this.DirectionalWiggle());
			break;
		}
		return true;
	}

	private IEnumerator RotationalWiggle()
	{
		this.isWiggling = true;
		Quaternion orgRot = base.transform.rotation;
		Rotator rotator = base.gameObject.AddComponent<Rotator>();
		rotator.baseAngle = 0f;
		rotator.sineAngle = 5f;
		// Each cycle lasts loopTime divided by wiggles; the defaults of 0.5 and 2.5 give 0.2 s
		// cycles, two and a half of them within the wiggle.
		rotator.loopTime = this.loopTime / this.wiggles;
		rotator.clockwise = false;
		yield return new WaitForSeconds(this.loopTime);
		base.transform.rotation = orgRot;
		UnityEngine.Object.Destroy(rotator);
		this.isWiggling = false;
	}

	private IEnumerator DirectionalWiggle()
	{
		this.isWiggling = true;
		Vector3 orgPos = base.transform.position;
		MoveOnSinus sinus = base.gameObject.AddComponent<MoveOnSinus>();
		sinus.angle = 0f;
		sinus.loopTime = this.loopTime / this.wiggles;
		sinus.height = 0.04f;
		sinus.addRandomOffset = false;
		yield return new WaitForSeconds(this.loopTime);
		base.transform.position = orgPos;
		UnityEngine.Object.Destroy(sinus);
		this.isWiggling = false;
	}
}
