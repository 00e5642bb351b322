/*
 * Each LateUpdate copies meFollowObject's position onto this object, keeping the offset taken in
 * Awake when maintainOffset is set, then copies this object's position onto objectToFollowMe.
 */
using UnityEngine;

public class PositionFollow : MonoBehaviour {

    public Transform meFollowObject;
    public Transform objectToFollowMe;
    public bool maintainOffset;
    private Vector3 offset;

    private void Awake() {
        if (meFollowObject != null && maintainOffset) {
            offset = meFollowObject.position - transform.position;
        }
    }

    private void LateUpdate() {
        if (meFollowObject != null) {
            transform.position = meFollowObject.position - offset;
        }
        if (objectToFollowMe != null) {
            objectToFollowMe.position = transform.position;
        }
    }

}
