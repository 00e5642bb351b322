/*
 * Keeps a static instance, set in Awake, through which credit markers are spawned. Show
 * instantiates the marker prefab under this object and hands the trigger to its CreditsCircle, so
 * Awake must have run before Show is called.
 */
using System;
using UnityEngine;

public class CreditsFeedback : MonoBehaviour
{
	public static CreditsFeedback instance;
	public GameObject creditsCirclePrefab;
	public RectTransform canvasRect;

	private void Awake()
	{
		CreditsFeedback.instance = this;
	}

	public static void Show(TriggerCredits trigger)
	{
		GameObject circle = UnityEngine.Object.Instantiate<GameObject>(CreditsFeedback.instance.creditsCirclePrefab);
		// Passing false keeps the prefab's local layout rather than its world position.
		circle.transform.SetParent(CreditsFeedback.instance.transform, false);
		circle.GetComponent<CreditsCircle>().PlayFoundAnimation(trigger);
	}
}
