/*
 * Deactivates its GameObject on its first Start; after that, ToggleActive flips the object's
 * active state on each call.
 */
using UnityEngine;

public class DisableAfterAwake : MonoBehaviour
{
    private bool wasDisabledOnce;

    private void Awake()
    {
        
    }
    
    void Start()
    {
        if (!wasDisabledOnce)
        {
            gameObject.SetActive(false);
            wasDisabledOnce = true;
        }
    }

    public void ToggleActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
