/*
 * Receives attached objects, tells the linked Creator about them, then destroys them.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    public Creator creatorToNotify;

	public void Attach (Transform obj) {
        if (creatorToNotify) {
            creatorToNotify.NotifyDestroy(obj);
        }
        Destroy(obj.gameObject);
	}

}
