using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TargetsPanel : MonoBehaviour {

	public static TargetsPanel instance;

	public GameObject targetPreviewPrefab;
	public ScrollHorizontalBase scroll;

	void Awake () {
		instance = this;
	}

	void Start () {
		// one preview per target, in list order (a copy: making a preview clones the target, which passes through the list)
		List<Findable> targets = Findable.targets.OrderBy(t => t.listOrder).ToList();

		RectTransform content = scroll.content;
		float width = ((RectTransform)targetPreviewPrefab.transform).sizeDelta.x;
		content.sizeDelta = new Vector2(width * targets.Count, content.sizeDelta.y);

		TargetPreview firstToFind = null;
		for (int i = 0; i < targets.Count; i++) {
			TargetPreview preview = ((GameObject)Instantiate(targetPreviewPrefab)).GetComponent<TargetPreview>();
			preview.transform.SetParent(content, false);
			((RectTransform)preview.transform).anchoredPosition = new Vector2(width * (i + 0.5f) - content.sizeDelta.x / 2f, 0f);
			preview.Show(targets[i]);

			if (firstToFind == null && !preview.isFound) {
				firstToFind = preview;
			}
		}

		// start at the first target still to be found
		if (firstToFind != null) {
			scroll.SetTo((RectTransform)firstToFind.transform);
		}
	}

	public void FindTarget (Findable findable) {
		findable.interfacePreview.SetFound(true);
		scroll.AnimateTo((RectTransform)findable.interfacePreview.transform);
	}

	// the scroll's OnRectQuickTap: show what the tapped preview's target is
	public void OpenTargetInfo (RectTransform previewRect) {
		TargetPreview preview = previewRect.GetComponent<TargetPreview>();
		if (preview != null) {
			TargetInfo.instance.Open(preview.findable);
		}
	}
}
