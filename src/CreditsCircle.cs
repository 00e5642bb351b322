/*
 * Shows a found-credit marker over a TriggerCredits character: a circle, name and role panels, and
 * an interface copy of the character placed at characterLocator. PlayFoundAnimation links the
 * trigger both ways, fills in the texts, creates the copy and starts two coroutines. From then on
 * the marker is repositioned and rescaled in LateUpdate and again at each end of frame. It follows
 * the character's localCenter, projected through the main camera onto the canvas held by
 * CreditsFeedback. The found routine flips the panels in, holds them for about three seconds,
 * flips everything out, unlinks the trigger and destroys the marker, which also ends its
 * coroutines.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CreditsCircle : MonoBehaviour
{
	public RectTransform panelToPosition;
	public RectTransform namePanel;
	public Text targetName;
	public RectTransform rolePanel;
	public I2.Loc.Localize targetRole;
	public RectTransform circleTransform;
	public RectTransform characterLocator;
	private TriggerCredits connectedCharacter;
	private GameObject characterInInterface;
	private bool revertToLastKnownPosition;
	/// <summary>
	/// Screen tracking falls back to this point whenever the character is inactive in the
	/// hierarchy.
	/// </summary>
	private Vector3 lastKnownPosition = Vector3.zero;

	private void LateUpdate()
	{
		if (this.connectedCharacter)
		{
			this.UpdatePositionAndSize();
		}
	}

	private IEnumerator UpdatePositionAndSizeAfterInterface()
	{
		while (true)
		{
			// Repeats the position and size update at every end of frame, on top of LateUpdate;
			// the loop lasts until the GameObject is destroyed.
			yield return new WaitForEndOfFrame();
			this.UpdatePositionAndSize();
		}
	}

	public void PlayFoundAnimation(TriggerCredits trigger)
	{
		this.connectedCharacter = trigger;
		trigger.circle = this;
		// Seeded before the first position update, so a character that is already inactive still
		// has a point to fall back to.
		this.lastKnownPosition = this.connectedCharacter.transform.TransformPoint(this.connectedCharacter.localCenter);
		this.targetName.text = this.connectedCharacter.GetName();
		this.targetRole.SetTerm("Interface/" + this.connectedCharacter.GetRole(), null);
		this.characterInInterface = MiniatureTools.InterfaceTools.CreateInterfaceCredits(this.characterLocator, this.connectedCharacter);
		this.UpdatePositionAndSize();
		base.StartCoroutine(this.PlayFoundAnimationRoutine());
		base.StartCoroutine(this.UpdatePositionAndSizeAfterInterface());
	}

	private IEnumerator PlayFoundAnimationRoutine()
	{
		// Timeline from the first end of frame: the circle unfolds over 0.5 s, and the name and
		// role start at 0.3 s and take 0.3 s. They fold back at 3.3 s, the circle and character
		// fold at 3.4 s over 0.4 s and 0.3 s, and the marker is destroyed at 3.8 s. The 90-degree
		// X rotation turns the panels edge-on, which hides them before the unfold.
		Quaternion flat = Quaternion.Euler(90f, 0f, 0f);
		this.namePanel.rotation = flat;
		this.rolePanel.rotation = flat;
		this.circleTransform.rotation = flat;
		yield return new WaitForEndOfFrame();
		base.StartCoroutine(this.AnimateRectRotation(this.circleTransform, flat, Quaternion.identity, 0.5f));
		yield return new WaitForSeconds(0.3f);
		base.StartCoroutine(this.AnimateRectRotation(this.namePanel, flat, Quaternion.identity, 0.3f));
		base.StartCoroutine(this.AnimateRectRotation(this.rolePanel, flat, Quaternion.identity, 0.3f));
		yield return new WaitForSeconds(3f);
		base.StartCoroutine(this.AnimateRectRotation(this.namePanel, Quaternion.identity, flat, 0.3f));
		base.StartCoroutine(this.AnimateRectRotation(this.rolePanel, Quaternion.identity, flat, 0.3f));
		yield return new WaitForSeconds(0.1f);
		base.StartCoroutine(this.AnimateRectRotation(this.circleTransform, Quaternion.identity, flat, 0.4f));
		base.StartCoroutine(this.AnimateRectRotation(this.characterInInterface.transform, this.characterInInterface.transform.rotation, flat, 0.3f));
		// The copy's Animator and any OverrideAnimatedTransforms are switched off for the fold,
		// but only when the trigger has a character.
		if (this.connectedCharacter.character != null)
		{
			this.characterInInterface.GetComponent<Animator>().enabled = false;
			OverrideAnimatedTransforms overrideAnimatedTransforms = this.characterInInterface.GetComponent<OverrideAnimatedTransforms>();
			if (overrideAnimatedTransforms != null)
			{
				overrideAnimatedTransforms.enabled = false;
			}
		}
		yield return new WaitForSeconds(0.4f);
		// The trigger's link is cleared before destruction, so it no longer refers to this marker.
		this.connectedCharacter.circle = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator AnimateRectRotation(Transform rect, Quaternion from, Quaternion to, float length)
	{
		float t = 0f;
		while (t < 1f)
		{
			// t runs from 0 to 1 over length seconds, and applying SmoothStep twice gives a
			// stronger ease at both ends than a single pass. The last frame can overshoot 1, so
			// the rotation is set to the exact target after the loop.
			rect.rotation = Quaternion.Slerp(from, to, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, t)));
			t += Time.deltaTime / length;
			yield return new WaitForEndOfFrame();
		}
		rect.rotation = to;
	}

	private void UpdatePositionAndSize()
	{
		this.UpdatePosition();
		this.UpdateSizes();
	}

	private void UpdatePosition()
	{
		if (!this.connectedCharacter.gameObject.activeInHierarchy)
		{
			this.revertToLastKnownPosition = true;
		}
		else
		{
			this.revertToLastKnownPosition = false;
		}
		Vector3 worldPosition = this.connectedCharacter.transform.TransformPoint(this.connectedCharacter.localCenter);
		if (this.revertToLastKnownPosition)
		{
			worldPosition = this.lastKnownPosition;
		}
		else
		{
			this.lastKnownPosition = worldPosition;
		}
		Vector3 viewportPosition = Camera.main.WorldToViewportPoint(worldPosition);
		// Viewport coordinates run from 0 to 1, so subtracting 0.5 centres them before scaling by
		// the canvas size. For example, viewport (0.75, 0.5) on a 1920 by 1080 canvas gives an
		// anchored position of (480, 0).
		Vector3 panelPosition = new Vector3(CreditsFeedback.instance.canvasRect.sizeDelta.x * (viewportPosition.x - 0.5f), CreditsFeedback.instance.canvasRect.sizeDelta.y * (viewportPosition.y - 0.5f), 0f);
		this.panelToPosition.anchoredPosition = panelPosition;
		// Subtracting localCenter places the copy so that its centre, not its pivot, sits at
		// characterLocator.
		this.characterInInterface.transform.position = this.characterLocator.position - this.connectedCharacter.localCenter;
	}

	private void UpdateSizes()
	{
		// Scale is inverse to the orthographic size, with a size of 4 giving 1. A size of 8 gives
		// 0.5, a 128-pixel circle and a name panel at -55.5.
		float zoomScale = 4f / Camera.main.orthographicSize;
		this.circleTransform.sizeDelta = Vector2.one * zoomScale * 256f;
		this.namePanel.anchoredPosition = new Vector2(0f, zoomScale * -111f);
		// The role panel stays a fixed 30 units above the name panel at every zoom level.
		this.rolePanel.anchoredPosition = this.namePanel.anchoredPosition + new Vector2(0f, 30f);
		this.characterInInterface.transform.localScale = Vector3.one * zoomScale * 256f;
		this.characterInInterface.transform.position = this.characterLocator.position - this.connectedCharacter.localCenter;
	}
}
