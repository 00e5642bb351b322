/*
 * Compares each attached object with match: the match toggles the listed GameObjects' active state
 * and behaviours' enabled flags, and any other object is passed on to nextObjectToAttachTo.
 */
using UnityEngine;

public class MatchOrAttach : MonoBehaviour {

    public Transform match;
    public GameObject[] toggleActiveOnMatch;
    public MonoBehaviour[] toggleEnabledOnMatch;
    public GameObject nextObjectToAttachTo;

    public void Attach (Transform obj) {

        // The matched object is not forwarded, so it stays where it is.
        if (obj == match) {
            if (toggleActiveOnMatch.Length > 0) {
                foreach (var item in toggleActiveOnMatch) {
                    item.SetActive(!item.activeSelf);
                }
            }
            if (toggleEnabledOnMatch.Length > 0) {
                foreach (var item in toggleEnabledOnMatch) {
                    item.enabled = !item.enabled;
                }
            }
        } else {
            nextObjectToAttachTo.SendMessage("Attach", obj, SendMessageOptions.DontRequireReceiver);
        }
    }

}
