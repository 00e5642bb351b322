using UnityEngine;
using UnityEngine.UI;

public class HintIndicator : MonoBehaviour {

	public GameObject panel;
	public RectTransform arrow;
	Vector3 arrowPosition;

	void Awake (){
		// Destroy is deferred to the end of the frame, so Hide below still runs even when either
		// check removes the object.
		if (!LevelManager.instance) {
			Destroy(gameObject);
		}
		if (PlayerPrefs.GetInt("ShownHintIndicator", 0) >= 1){
			Destroy(gameObject);
		}
		Hide();
	}

	void Start (){
		arrowPosition = arrow.anchoredPosition;
	}

	void Update () {
		// Bobs the arrow up to 10 units above and below its start, one full cycle every 2 seconds.
		arrow.anchoredPosition = new Vector3(arrowPosition.x,arrowPosition.y + Mathf.Sin(Time.time * Mathf.PI) * 10,arrowPosition.z);
	}

	public void Show(){
		int shown = PlayerPrefs.GetInt("ShownHintIndicator", 0);
		if (shown < 1){
			// After the first Show stores 1, every later call, including in later sessions,
			// destroys the indicator instead.
			PlayerPrefs.SetInt("ShownHintIndicator", shown + 1);
			panel.SetActive(true);
		} else {
			Destroy(gameObject);
		}
	}
	public void Hide (){
		panel.SetActive(false);
	}
}
