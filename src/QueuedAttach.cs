using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A special script that attaches objects to it, and when they get inside of the ending zone, passes it as a load to the qeuued next ModuleSortig that it's connected to.
/// </summary>
public class QueuedAttach : MonoBehaviour
{
    //Use world units, relative to the attach coordinate!

    //Location of the pickup. Only one object can be attached at a time.
    public Vector2 redPickupLocation;
    //Location of the drop - drop the loop here.
    public Vector2 greenDropLocation;
    public GameObject nextPickupObject;

    //Optional. This is what will be carried by this module, and is ready to dispatch.
    public Transform carryingObject;

    //Automatically sort the carried object to show on top of this object. The carry object will have to include a sprite renderer.
    public bool autoSortCarry = true;

    private SpriteRenderer carryingSpriteRenderer;


    //In world points
    private Vector2 objectPickupWorld;

    private Vector2 objectDropWorld;
    private SpriteRenderer spriteRenderer;
    

    public List<Transform> waitingLoad = new List<Transform>();


    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Pickup and drop points are fixed in world space once, at Start, so they stay put while
        // this module moves and the module has to travel to them.
        objectPickupWorld = redPickupLocation + (Vector2)transform.position;
        objectDropWorld = greenDropLocation + (Vector2)transform.position;

        //Start carrying object if there is one
        if (carryingObject != null)
        {
            carryingObject.parent = transform;

            //Put it on top of this object - assuming that both have sprite renderers
            if (autoSortCarry)
            {
                carryingSpriteRenderer = carryingObject.GetComponent<SpriteRenderer>();
                if (carryingSpriteRenderer != null)
                {
                    // One above this module's own order so the carried sprite draws on top. This
                    // object needs a SpriteRenderer.
                    carryingSpriteRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
                }

            }



        }

    }

    void Update()
    {
        // Loads are taken one at a time, oldest first, and only while nothing is carried and the
        // module is within 0.2 world units of the pickup point. For example, a pickup at (1,0)
        // with the module at (1.15,0) qualifies.
        if(waitingLoad.Count > 0 && carryingObject == null && Vector2.Distance(transform.position, objectPickupWorld) < 0.2f)
        {
            //Pick up the first object in the waiting load
            carryingObject = waitingLoad[0];
            carryingObject.parent = transform;

            carryingSpriteRenderer = carryingObject.GetComponent<SpriteRenderer>();
            if(carryingSpriteRenderer != null)
            {
                carryingSpriteRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
            }

            //Remove it from the waiting loa
            waitingLoad.Remove(waitingLoad[0]);


        }

        //if we reach the dropoff - release the carrying object!
        if(carryingObject != null && Vector2.Distance(transform.position, objectDropWorld) < 0.2f)
        {

            // Detach clears carryingObject, so the drop check runs only once per load.
            Detach();
  

        }
    }

    /// <summary>
    /// Add a new load to deliver
    /// </summary>
    /// <param name="obj"></param>
    public void Attach(Transform obj)
    {
        // Duplicates are ignored, so an object already queued is never carried twice.
        if (!waitingLoad.Contains(obj))
        {
            waitingLoad.Add(obj);

        }
    }

    public void Detach()
    { 
        if (carryingObject != null)
        {
            // Unparented before forwarding, so the next module can reparent it.
            carryingObject.parent = null;
            if(nextPickupObject != null)
            {
                // The receiver must have an Attach(Transform) method. By default SendMessage logs
                // an error when nothing receives it.
                nextPickupObject.SendMessage("Attach", carryingObject);
            }
        }

        // Cleared even when nothing was carried, so Detach can be called at any time.
        carryingObject = null;
        carryingSpriteRenderer = null;

    
    }


    /// <summary>
    /// If requested, sort the object
    /// </summary>
    public void OnSort()
    {
        if(carryingObject == null)
        {
            return;
        }


        // The cached renderer is reused and only looked up when it is missing.
        if (carryingSpriteRenderer == null)
        {
            carryingSpriteRenderer = carryingObject.GetComponent<SpriteRenderer>();
        }

        if (carryingSpriteRenderer != null)
        {
            carryingSpriteRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
        }

    }

   
}
