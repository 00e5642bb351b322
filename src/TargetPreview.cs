using UnityEngine;

public class TargetPreview : MonoBehaviour {

	public RectTransform locator;
	public GameObject foundMark;

	[System.NonSerialized] public Findable findable;
	[System.NonSerialized] public bool isFound;

	// the target's picture in the panel, marked if it was found before (entering the level again)
	public void Show (Findable target) {
		findable = target;
		findable.interfacePreview = this;
		name = target.name + "Preview";

		MiniatureTools.InterfaceTools.CreateInterfaceFindable(locator, target);

		SetFound(target.wasFound);
	}

	public void SetFound (bool found) {
		isFound = found;
		foundMark.SetActive(found);
	}
}
