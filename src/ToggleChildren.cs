/*
 * Collects the direct children at Awake and switches them all on or off, recording 1 or 0 in
 * currentValue.
 */
using UnityEngine;

public class ToggleChildren : ValueBehaviour
{
    GameObject[] objectsToToggle;
    public bool disableAfterAwake = true;

    void Awake()
    {
        // Only the children present at Awake are captured. Children added later are never toggled.
        objectsToToggle = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            objectsToToggle[i] = transform.GetChild(i).gameObject;
        }
        if (disableAfterAwake)
        {
            // Disabling is deferred through Invoke instead of being done inside Awake, while
            // currentValue reads 0 immediately.
            Invoke("DisableChildren", 0);
            currentValue = 0;
        }
        else
        {
            currentValue = 1;
        }
    }
    public void EnableChildren()
    {
        foreach (GameObject tmpObject in objectsToToggle)
        {
            tmpObject.SetActive(true);
        }
        currentValue = 1;
    }
    public void DisableChildren()
    {
        foreach (GameObject tmpObject in objectsToToggle)
        {
            tmpObject.SetActive(false);
        }
        currentValue = 0;
    }
}
