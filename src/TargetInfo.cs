/*
 * A panel showing a findable's name and description. Open fills it from the findable's
 * localisation keys. Close hides it, and Awake calls Close so the panel starts hidden.
 */
using UnityEngine;
using I2.Loc;

public class TargetInfo : MonoBehaviour {

	public static TargetInfo instance;

	public GameObject panel;
	public Localize nameLabel;
	public Localize descriptionLabel;

	[System.NonSerialized] public Findable shownTarget;

	void Awake () {
		instance = this;

		Close();
	}

	void Update () {
		// a tap in the level closes it
		if (shownTarget != null && Inp.ut.firstDown && !Inp.ut.isOverUI) {
			Close();
		}
	}

	public void Open (Findable findable) {
		shownTarget = findable;
		panel.SetActive(true);

		nameLabel.SetTerm(findable.GetLocalisationKey("name"));
		descriptionLabel.SetTerm(findable.GetLocalisationKey("description"));
	}

	public void Close () {
		// Once shownTarget is null, Update stops watching for taps.
		shownTarget = null;
		panel.SetActive(false);
	}
}
