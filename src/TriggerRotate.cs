using System;
using System.Collections;
using UnityEngine;



/// <summary>
/// Script for controlling any sort of knob.
/// </summary>
public class TriggerRotate : TriggerBehaviour
{
	//The knobs start angle (just the angle on the sprite).
	[Range(0, 360)]
	public float spriteAngle = 0;

	//The most left and right angles counted from spriteAngle.
	[Range(10, 360)]
	public float maxAngles = 90;


	//The base that maxAngles control
	[Range(0, 360)]
	public float maxAnglesBase = 0;
	public bool centerIsZero = false;


	//Whether we should still send a slider value even when we're not actively moving the slider.
	public bool sendValueWhileReleased = false;

	public bool sendValueOnEnable = false;


	//If you want to move the same amount (add to the current slider value)
	public bool sendValueChange = false;

	public ValueBehaviour.SendValueEvent OnRotationChange;


	//Movement.
	private float currentAngle = 0;
	Vector2 touchStart = Vector2.zero;
	Vector2 touchDelta = Vector2.zero;


	//Cache.
	private bool isDragging = false;
	bool isWiggling = false;
	float previousTouchAngle;


	#region Start & Updates

	void Start()
	{
		//Set the correct angle for the knob.
		currentAngle = MiniatureTools.MathFloat.ClampAngle(currentAngle, -0.5f * maxAngles, 0.5f * maxAngles,
			MiniatureTools.MathFloat.WrapAngle(spriteAngle + (360f - maxAnglesBase)));
		transform.rotation = Quaternion.AngleAxis(currentAngle, Vector3.forward);

		//Set the value based on the angle.
		SetCurrentValueBasedOnRotation();



		if (sendValueOnEnable)
			OnRotationChange.Invoke(currentValue);
	}

	public override bool TriggerUp()
	{
		if (isDragging)
		{
			isDragging = false;

			var rotator = GetComponent<Rotator>();
			if (rotator)
				rotator.enabled = true;

			//Ping back that we handled the trigger!
			return true;
		}

		return false;
	}

	public override bool TriggerDown()
	{
		isDragging = true;


		previousTouchAngle = MiniatureTools.MathVector.ToAngle(Inp.ut.To2DWorld(Inp.ut.firstPosition) -
			transform.position);
		touchStart = Inp.ut.firstPosition;
		touchDelta = Vector2.zero;


		CameraBehaviour.instance.WaitForInteraction();

		HiddenFolksAnalytics.SendTap(Inp.ut.To2DWorld(Inp.ut.firstPosition));


		var rotator = GetComponent<Rotator>();
		if (rotator)
			rotator.enabled = false;




		//Ping back that we will want to handle the trigger.
		return false;
	}

	public override bool TriggerQuickTap()
	{
		//Only do the wiggle if we aren't already.
		if (!isWiggling)
		{
			StartCoroutine("AddDecayingWiggle");
			return true;
		}
		return false;
	}

	void Update()
	{
		//Only update angle if we're dragging.
		if (isDragging)
		{
			//Make sure we can actually drag it.
			if (!Inp.ut.any)
			{
				TriggerUp();
				return;
			}

			//The touch total delta.
			touchDelta += Inp.ut.firstDeltaPosition;




			//The current angle between the touch and the object.
			float newAngle = MiniatureTools.MathVector.ToAngle(Inp.ut.To2DWorld(touchStart + touchDelta) -
				transform.position);
			//Calculate the new angle based on where the touch position is relative to the last it was.
			float diff = Mathf.DeltaAngle(previousTouchAngle, newAngle);
			//Set this as the new previous angle.
			previousTouchAngle = newAngle;

			currentAngle += diff;



			//Clamp to max angles.
			float baseAngle = MiniatureTools.MathFloat.WrapAngle(spriteAngle + (360f - maxAnglesBase));
			float maxAngle = baseAngle + 360f + 0.5f * maxAngles;
			float minAngle = baseAngle + 360f + -0.5f * maxAngles;
			if (currentAngle > maxAngle)
				currentAngle = maxAngle;
			if (currentAngle < minAngle)
				currentAngle = minAngle;

			//Clamp it again just to be sure (a full turn's ends are 360 apart and would swap).
			if (maxAngles < 360)
				currentAngle = MiniatureTools.MathFloat.ClampAngle(currentAngle, -0.5f * maxAngles, 0.5f * maxAngles,
				baseAngle);

			//Set the new angle.
			transform.rotation = Quaternion.AngleAxis(currentAngle, Vector3.forward);

			//Set the new current value.
			SetCurrentValueBasedOnRotation();
		}

		//If we are actively moving or we should continuously send the value.
		if (isDragging || sendValueWhileReleased)
			OnRotationChange.Invoke(sendValueChange ? currentValue - lastCurrentValue : currentValue);
	}

	void SetCurrentValueBasedOnRotation()
	{
		// If we want to rotate a full 360
		if (maxAngles == 360)
		{
			//Angle by degrees
			float maxBaseAngle = maxAnglesBase + 360;
			float currentTotalAngle = currentAngle + 360;

			float minAngle = maxBaseAngle - (maxAngles * 0.5f);

			//Shift the angle to the right
			currentValue = (((currentTotalAngle) - minAngle) / maxAngles) * 2 - 1;
			currentValue = Mathf.Clamp(currentValue - 2, -1, 1);
		}
		else
		{
			//Common angle calculation.
			currentValue = Mathf.DeltaAngle(
				MiniatureTools.MathFloat.WrapAngle(spriteAngle + (360f - maxAnglesBase)),
				currentAngle) / maxAngles * 2;

			if (centerIsZero == false)
				currentValue = (currentValue + 1) * 0.5f;
		}



	}
	#endregion


	#region Wiggle

	IEnumerator AddDecayingWiggle()
	{
		isWiggling = true;

		//Get past angle.
		Quaternion orgRot = transform.rotation;

		//Add a slider.
		var rotator = gameObject.AddComponent<Rotator>();
		rotator.baseAngle = rotator.spriteAngle = currentAngle % 360;
		rotator.sineAngle = 10f;
		rotator.loopTime = 0.15f;
		rotator.clockwise = false;

		//Continue cancelling wiggle when we're dragging.
		float wiggleLength = 0.25f;
		while (wiggleLength > 0 && !isDragging)
		{
			wiggleLength -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}

		//Set this to the same state before we started.
		transform.rotation = orgRot;

		//Destroy the slider.
		Destroy(rotator);




		isWiggling = false;
	}
	#endregion

	#region Debugging
	private void OnDrawGizmosSelected()
	{
		//Start angle.
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.TransformPoint(MiniatureTools.MathVector.ToVector3(spriteAngle) * 0.5f));

		//Max angles.
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + MiniatureTools.MathVector.ToVector3(maxAnglesBase) * 0.25f);
		if (maxAngles < 360)
		{
			Gizmos.DrawLine(transform.position, transform.position +
				MiniatureTools.MathVector.ToVector3(maxAnglesBase + (0.5f * maxAngles)) * 0.5f);
			Gizmos.DrawLine(transform.position, transform.position +
				MiniatureTools.MathVector.ToVector3(maxAnglesBase + (-0.5f * maxAngles)) * 0.5f);
		}
		else
		{
			Gizmos.DrawWireSphere(transform.position, 0.25f);
		}
	}
	#endregion
}
