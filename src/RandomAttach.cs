using UnityEngine;

/// <summary>
/// Send the object randomly to another attach in the list. Repeat to create a star pattern
/// </summary>
public class RandomAttach : MonoBehaviour
{

    public GameObject[] objectsToAttachTo;


    public void Attach(Transform obj)
    {
        if (enabled)
        {
            // The integer Random.Range excludes the upper bound, so every target is equally
            // likely.
            objectsToAttachTo[Random.Range(0, objectsToAttachTo.Length)].SendMessage("Attach", obj);
        }
    }
}
