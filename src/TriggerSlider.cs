using UnityEngine;
using System.Collections;



/// <summary>
/// Script for controlling any sort of slider.
/// </summary>
public class TriggerSlider : TriggerBehaviour
{
	//Determines whether this is a "midpoint" slider. 
	public bool centerIsZero = false;
	//Whether we should still send a slider value even when we're not actively moving the slider.
	[UnityEngine.Serialization.FormerlySerializedAs("sendSliderWhileReleased")]
	public bool sendValueWhileReleased = false;
	public bool invertedControls = false;
	public ValueBehaviour.SendValueEvent OnSliderChange;



	//If true, this script will animate a bounce back effect after a while!
	public bool animateBackToZero = false;

	//The target position to track to (world space).
	public Vector2 maxPosition = Vector2.up;

	//The minimum height of the slider. (world space).
	public Vector2 minPosition = Vector2.zero;



	//Animates back to zero.
	[HideWhenFalse("centerIsZero")]
	public bool snapToZeroIfClose = true;

	[HideWhenFalse("animateBackToZero")]
	public float backToZeroDelay = 5;
	private float animateBackT;
	private Vector3 animateBackStart = Vector3.zero;

	
	


	//Movement.
	private Vector3 max;
	private Vector3 min;
	//world length
	private float minMaxMagnitude;
	Vector2 touchStart = Vector2.zero;
	Vector2 touchDelta = Vector2.zero;

	Vector3 offsetToTouch = Vector3.zero;
	Vector3 offsetToLine = Vector3.zero; 


	//Cache.
	private bool isDragging = false;
	bool isWiggling = false;
	float lastDraggingTime = 0;


	#region Start & Updates

	void Start()
	{
		//Declare some values before continuing.
		//Iniitialize.
		max = transform.TransformPoint(maxPosition);
		min = transform.TransformPoint(minPosition);
		minMaxMagnitude = (max - min).magnitude;
		//How far is this slider from the actual line?
		offsetToLine = transform.InverseTransformPoint(MiniatureTools.MathVector.ClosestPointOnLineSegment(min, max, transform.position));

		//Set the correct position of the slider..
		if (centerIsZero)
		{
			transform.position = Vector3.Lerp(min, max, 0.5f) - offsetToLine;
		}
		else
		{
			if (invertedControls)
			{
				transform.position = max - offsetToLine;
			}
			else
			{
				transform.position = min- offsetToLine;
			}
		}
		
		//Send the value.
		OnSliderChange.Invoke(0);
	}

	public override bool TriggerUp()
	{
		if (isDragging)
		{
			isDragging = false;

			//Set the animation back stuff.
			if (animateBackToZero)
			{
				lastDraggingTime = Time.time;
				animateBackT = 0;
				animateBackStart = transform.position + offsetToLine;
			}

			//Ping back that we handled the trigger!
			return true;
		}

		return false;
	}

	public override bool TriggerDown()
	{
		isDragging = true;

		touchStart = Inp.ut.firstPosition;
		touchDelta = Vector2.zero;

		offsetToTouch = (Vector2)Inp.ut.To2DWorld(Inp.ut.firstPosition) - (Vector2)transform.position;

		CameraBehaviour.instance.WaitForInteraction();

		HiddenFolksAnalytics.SendTap(Inp.ut.To2DWorld(Inp.ut.firstPosition));

		//Ping back that we will want to handle the trigger.
		return true;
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
		//Animate back animation.
		if (!isDragging)
		{
			if (animateBackToZero && lastDraggingTime != 0 && animateBackT < 1 &&
				Time.time > lastDraggingTime + backToZeroDelay)
			{
				animateBackT = Mathf.Clamp01(animateBackT + Time.deltaTime * 1.5f);

				//Sne the lerp from the first position.. and bam.
				if (centerIsZero)
				{
					transform.position = Vector3.Lerp(animateBackStart,
						Vector3.Lerp(min, max, 0.5f), Mathf.SmoothStep(0, 1, animateBackT)) - offsetToLine;
				}
				else
				{
					if (invertedControls)
					{
						transform.position = Vector3.Lerp(animateBackStart, max, 
							Mathf.SmoothStep(0, 1, animateBackT)) - offsetToLine;
					}
					else
					{
						transform.position = Vector3.Lerp(animateBackStart, min, 
							Mathf.SmoothStep(0, 1, animateBackT)) - offsetToLine;
					}
				}

				//Set the value.
				SetCurrentValueBasedOnPosition();
			}
		}

		//Only update position if we're dragging.
		if (isDragging)
		{
			//The touch total delta.
			touchDelta += Inp.ut.firstDeltaPosition;

			//Move the slider position, while keeping it on the line!
			transform.position = (Vector3)MiniatureTools.MathVector.ClosestPointOnLineSegment(min, max,
				Inp.ut.To2DWorld(touchStart + touchDelta) - offsetToTouch) - offsetToLine;

			//Set the new current value.
			SetCurrentValueBasedOnPosition();
		}

		//If we are actively moving or we should continuously send the slider.
		if (isDragging || sendValueWhileReleased)
			OnSliderChange.Invoke(currentValue);
	}

	void SetCurrentValueBasedOnPosition()
	{
		currentValue = (transform.position + offsetToLine - min).magnitude / minMaxMagnitude;
		if (invertedControls) currentValue = 1 - currentValue;

		if (centerIsZero)
			currentValue = (currentValue * 2) - 1;

		//Snap to the center position when close.
		if (centerIsZero && snapToZeroIfClose && Mathf.Abs(currentValue) < 0.1f)
		{
			currentValue = 0;
			transform.position = min + ((max - min) * 0.5f) - offsetToLine;
		}
	}

	private void OnDrawGizmosSelected()
	{
		//The full length of this slider.
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.TransformPoint(maxPosition), transform.TransformPoint(minPosition));
	}
	#endregion


	#region Wiggle

	IEnumerator AddDecayingWiggle()
	{
		isWiggling = true;


		//Get past pos.
		Vector3 orgPos = transform.position;

		//Add a slider.
		var sinus = gameObject.AddComponent<MoveOnSinus>();
		sinus.angle = 90 - MiniatureTools.MathVector.ToAngle(min - max);
		sinus.loopTime = 0.25f;
		sinus.height = 0.04f;
		sinus.addRandomOffset = false;
		
		//Continue cancelling wiggle when we're dragging.
		float wiggleLength = 0.25f;
		while (wiggleLength > 0 && !isDragging)
		{
			wiggleLength -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}

		//Set this to the same state before we started.
		transform.position = orgPos;

		//Destroy the slider.
		Destroy(sinus);
		



		isWiggling = false;
	}
	#endregion
}
