using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// tvOS has no system cursor, so CustomCursor shows this one there: an image on top of everything
/// that follows the pointer. Made the first time it's used.
/// </summary>
public class TvOSCursor : MonoBehaviour {

	static TvOSCursor instance;

	Image image;

	void Awake () {
		instance = this;

		Canvas canvas = gameObject.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		canvas.sortingOrder = short.MaxValue;

		GameObject imageObject = new GameObject("Cursor", typeof(RectTransform));
		imageObject.transform.SetParent(transform, false);
		image = imageObject.AddComponent<Image>();
		//Never in the way of the interface under it
		image.raycastTarget = false;

		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		image.rectTransform.position = Inp.ut.firstPosition;
	}

	public static void SetCursorVisible (bool visible) {
		Instance().image.gameObject.SetActive(visible);
	}

	public static void SetCursor (CustomCursor.CursorState state) {
		Image image = Instance().image;
		Texture2D texture = state.cursor;

		//The hotspot counts in pixels from the texture's top left, the pivot from its bottom left
		image.rectTransform.pivot = new Vector2(state.hotspot.x / texture.width, 1f - state.hotspot.y / texture.height);
		image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), image.rectTransform.pivot);
		image.SetNativeSize();
	}

	static TvOSCursor Instance () {
		if (instance == null) {
			new GameObject("TvOSCursor", typeof(RectTransform)).AddComponent<TvOSCursor>();
		}
		return instance;
	}
}
