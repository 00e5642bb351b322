/*
 * Shows a circle on the interface around a findable when it is found. Show places a new circle
 * under this object and starts a coroutine that keeps it over the target on screen and scaled to
 * the camera's zoom until it is destroyed.
 */
using System.Collections;
using UnityEngine;

public class FoundFeedback : MonoBehaviour {

	public static FoundFeedback instance;

	public GameObject foundCirclePrefab;
	public RectTransform canvasRect;
	public float showTime = 1.5f;

	void Awake () {
		instance = this;
	}

	public static void Show (Findable findable) {
		GameObject circle = (GameObject)Instantiate(instance.foundCirclePrefab);
		circle.transform.SetParent(instance.transform, false);
		instance.StartCoroutine(instance.PlayFoundAnimation((RectTransform)circle.transform, findable));
	}

	// the circle turns in around the target, stays a moment and turns away, following the target and the camera's zoom
	IEnumerator PlayFoundAnimation (RectTransform circle, Findable findable) {
		Quaternion flat = Quaternion.Euler(90f, 0f, 0f);
		float inTime = 0.5f;
		float outTime = 0.4f;
		Vector3 position = findable.transform.TransformPoint(findable.localCenter);

		// The loop runs for inTime + showTime + outTime seconds, which is 2.4 with the default
		// showTime. If the findable is destroyed or inactive, the circle stays at its last
		// position.
		for (float t = 0f; t < inTime + showTime + outTime; t += Time.deltaTime) {
			if (findable != null && findable.gameObject.activeInHierarchy) {
				position = findable.transform.TransformPoint(findable.localCenter);
			}

			Vector3 viewportPosition = Camera.main.WorldToViewportPoint(position);
			circle.anchoredPosition = new Vector2(canvasRect.sizeDelta.x * (viewportPosition.x - 0.5f), canvasRect.sizeDelta.y * (viewportPosition.y - 0.5f));
			// The circle shrinks as the camera zooms out: it is 256 at size 4 and 128 at size 8.
			circle.sizeDelta = Vector2.one * (4f / Camera.main.orthographicSize) * 256f;

			// turned goes from 0 to 1, holds at 1, then falls back to 0.
			float turned = t < inTime ? t / inTime : (t > inTime + showTime ? 1f - (t - inTime - showTime) / outTime : 1f);
			circle.rotation = Quaternion.Slerp(flat, Quaternion.identity, Mathf.SmoothStep(0f, 1f, turned));

			yield return new WaitForEndOfFrame();
		}

		Destroy(circle.gameObject);
	}
}
