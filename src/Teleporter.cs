using UnityEngine;
using System.Collections;

/// <summary>
/// Teleports an object to the local coordinate space, and forwards the object if anohter teleporter is attached to it.
/// </summary>
public class Teleporter : MonoBehaviour
{

    public Vector2 positionToTeleportTo;
    public GameObject nextObjectToAttachTo;

    public bool teleportAfterRandomDelay = true;
    [HideWhenFalse("teleportAfterRandomDelay")]
    public float randomDelayMax = 10f;

    void Start()
    {
    }

    void Update()
    {


    }

    public void Teleport(Transform obj)
    {
        if (teleportAfterRandomDelay)
        {
            // Each object waits its own random time, from 0 to randomDelayMax seconds, so several
            // objects can be in flight at once.
            StartCoroutine(WaitAndTeleport(randomDelayMax * Random.value, obj));
        }
        else
        {
            DoTeleport(obj);
        }
    }

    void DoTeleport(Transform obj)
    {
        // The target is offset from this teleporter's position, without its rotation or scale.
        obj.transform.position = transform.position + (Vector3)positionToTeleportTo;

        //Send to the next attach
        if (nextObjectToAttachTo != null)
        {
            nextObjectToAttachTo.SendMessage("Attach", obj);
        }

    }

    public void Attach(Transform obj)
    {
        // Attach is the message the other modules send, so an incoming load is teleported.
        Teleport(obj);
    }

    IEnumerator WaitAndTeleport(float wait, Transform obj)
    {
        yield return new WaitForSeconds(wait);
        DoTeleport(obj);
    }
}
