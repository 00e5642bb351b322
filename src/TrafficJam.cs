/*
 * Moves the child vehicles, one turn at a time, along the line from the red point to the green
 * point. Start wraps each child in a JamVehicle in hierarchy order. drivableVehicle is the index
 * whose turn it is, and only that vehicle can start; its start advances the turn, wrapping at the
 * end. Each drive moves the vehicle each frame by the direction times the curve value, speed and
 * frame time until the curve's last key time. A vehicle whose left edge ends past the green x is
 * moved back by the whole red-to-green vector and driven again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniatureTools;
using UnityEngine.UI;

public class TrafficJam : MonoBehaviour {

    public Vector2 redPointInWorldSpace;
    public Vector2 greenPointInWorldSpace;

    public int drivableVehicle;

    private Vector3 redToGreen;
    private Vector3 dirRedToGreen;
    private Vector3[] offsetToLine;

    public AnimationCurve driveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    /// <summary>
    /// Filled in Start in child order. Indices here are the turn order used by drivableVehicle.
    /// </summary>
    List<JamVehicle> vehicles = new List<JamVehicle>();

    public class JamVehicle
    {
        public Transform transform;
        public Bounds bounds;
        public JamVehicle(Transform t)
        {
            transform = t;
            SpriteRenderer[] srs = t.GetComponentsInChildren<SpriteRenderer>();
            // Needs at least one SpriteRenderer in the child, or srs[0] throws. The result is the
            // union of the sprites' own bounds, without their transforms.
            bounds = srs[0].sprite.bounds;
            foreach (var sr in srs)
                bounds.Encapsulate(sr.sprite.bounds);
        }
    }

    public float speed = 1;



    void Start ()
    {
        redToGreen = greenPointInWorldSpace - redPointInWorldSpace;
        dirRedToGreen = redToGreen.normalized;

        for (int i = 0; i < transform.childCount; i++)
            vehicles.Add(new JamVehicle(transform.GetChild(i)));
    }
	
	void Update ()
    {
    }

    public void DriveNextVehicle()
    {
        DriveJamVehicle(vehicles[drivableVehicle]);
    }

    public void DriveVehicle(Transform vehicle)
    {
        JamVehicle v = null;
        foreach (var jv in vehicles)
            if (jv.transform == vehicle)
            {
                v = jv; break;
            }

        if(v != null)
            DriveJamVehicle(v);
    }

    void DriveJamVehicle(JamVehicle v)
    {
        // A call for a vehicle out of turn does nothing. For example, with three vehicles, driving
        // index 2 sets the turn back to 0.
        if (vehicles.IndexOf(v) == drivableVehicle)
        {
            drivableVehicle++;
            if (drivableVehicle >= vehicles.Count)
                drivableVehicle = 0;

            StartCoroutine(DoDriveVehicle(v));
        }
    }

    IEnumerator DoDriveVehicle(JamVehicle vehicle)
    {
        // One step is taken at curve time 0, which is 0 for the default EaseInOut curve.
        vehicle.transform.Translate(driveCurve.Evaluate(0) * dirRedToGreen * speed * Time.deltaTime);
        yield return new WaitForEndOfFrame();
        float t = 0;
        // Runs until t reaches the time of the curve's last key, which is 1 second for the default
        // curve.
        while (t < driveCurve[driveCurve.length - 1].time)
        {
            t += Time.deltaTime;
            vehicle.transform.Translate(driveCurve.Evaluate(t) * dirRedToGreen * speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // Only world x is compared: the vehicle's centre x minus its half-width against the green
        // point's x.
        if (vehicle.transform.position.x - vehicle.bounds.extents.x > greenPointInWorldSpace.x)
        {
            vehicle.transform.Translate(-redToGreen);
            StartCoroutine(DoDriveVehicle(vehicle));
        }
    }

}
