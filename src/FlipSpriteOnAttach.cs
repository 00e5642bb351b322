/*
 * Toggles flipX on the sprite of each object attached here.
 */
using UnityEngine;

public class FlipSpriteOnAttach : MonoBehaviour {

	public void Attach (Transform obj) {
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        sr.flipX = !sr.flipX;
	}

}
