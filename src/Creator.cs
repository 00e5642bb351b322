/*
 * Spawns copies of objectToCreate at createPosition relative to itself and passes each to
 * objectToAttachTo through an "Attach" message, limiting both how many exist at once and how often
 * they appear. The count drops only when NotifyDestroy reports an object gone.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniatureTools;

public class Creator : MonoBehaviour {

    public GameObject objectToCreate;
    public Vector2 createPosition;

    public GameObject objectToAttachTo;

    public int maxObjectCount = 3;
    private float lastCreateTime;
    public float cooldown = 1;

    private List<Transform> createdObjects = new List<Transform>();

	public void CreateObject () {
        if (createdObjects.Count >= maxObjectCount) { return; }
        // A lastCreateTime of 0 means nothing was created yet, so the first call skips the
        // cooldown.
        if (lastCreateTime != 0 && Time.time < lastCreateTime + cooldown) { return; }
        lastCreateTime = Time.time;
        GameObject newObj = (GameObject)Instantiate(objectToCreate, transform.position + (Vector3)createPosition, Quaternion.identity);
        createdObjects.Add(newObj.transform);
        objectToAttachTo.SendMessage("Attach", newObj.transform, SendMessageOptions.DontRequireReceiver);
	}

    public void NotifyDestroy (Transform obj) {
        if (createdObjects.Contains(obj)) {
            createdObjects.Remove(obj);
        }
    }

}
