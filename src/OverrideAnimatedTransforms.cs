/*
 * Pins chosen transforms to the rotation, scale and sprite flips they had at Awake, restoring them
 * every LateUpdate so that anything that changed them during the frame, such as animation, is
 * undone.
 */
using UnityEngine;

public class OverrideAnimatedTransforms : MonoBehaviour {

    public Transform[] transformsToKeepItsRotation;
    /// <summary>
    /// One snapshot per entry of transformsToKeepItsRotation, in the same order.
    /// </summary>
    private RotationOverride[] rotationOverrides;

    public class RotationOverride {
        public Transform transform;
        public Quaternion rotation;
        public Vector3 scale;
        public SpriteRenderer spriteRenderer;
        public bool flipX;
        public bool flipY;
    }

	void Awake () {
        rotationOverrides = new RotationOverride[transformsToKeepItsRotation.Length];
        for (int i = 0; i < transformsToKeepItsRotation.Length; i++) {
            rotationOverrides[i] = new RotationOverride();
            rotationOverrides[i].transform = transformsToKeepItsRotation[i];
            // World rotation is stored but scale is local, so parent scaling still affects the
            // child while parent rotation does not.
            rotationOverrides[i].rotation = transformsToKeepItsRotation[i].rotation;
            rotationOverrides[i].scale = transformsToKeepItsRotation[i].localScale;
            rotationOverrides[i].spriteRenderer = transformsToKeepItsRotation[i].GetComponent<SpriteRenderer>();
            if(rotationOverrides[i].spriteRenderer != null) {
                rotationOverrides[i].flipX = rotationOverrides[i].spriteRenderer.flipX;
                rotationOverrides[i].flipY = rotationOverrides[i].spriteRenderer.flipY;
            }
        }
	}
	
	void LateUpdate () {
        foreach (RotationOverride ro in rotationOverrides) {
            ro.transform.rotation = ro.rotation;
            ro.transform.localScale = ro.scale;
            // Flips are only restored on transforms that had a SpriteRenderer at Awake.
            if (ro.spriteRenderer) {
                ro.spriteRenderer.flipX = ro.flipX;
                ro.spriteRenderer.flipY = ro.flipY;
            }
        }
	}
}
