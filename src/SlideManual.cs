/*
 * Keeps a handle on the line from point0Red to point1Green and maps its place there to a 0-1
 * currentValue. Awake derives the starting value and offset from the handle's local origin,
 * ChangeValue sets a direction, and Update turns that direction into steps through SetSliderValue,
 * which moves the transform.
 */
using UnityEngine;
using MiniatureTools;

/// <summary>
/// Keep a handle restricted to a line.
/// </summary>
public class SlideManual : ValueBehaviour
{

    public Vector2 point0Red;
    public Vector2 point1Green;
    public float maxSpeed = 0.5f;

    public bool invertedValue;
    public bool inertia = true;

    private Vector3 startLocalPosition = Vector3.zero;
    private Vector3 offsetToLine = Vector3.zero;

    private float direction = 0;
    private bool shouldUpdateValue = false;


	void Awake()
    {
        //Check for an error
        if(point0Red == point1Green)
        {
            Debug.LogWarning("Both points on this slider are on the same position! That can't be right...", gameObject);
        }



        //Set the current value based on where it is now
        offsetToLine = (Vector2)MiniatureTools.MathVector.ClosestPointOnLine(point1Green, point0Red, Vector2.zero);
        // Fraction of the line from point0Red to the projected origin; for example, points (0,0)
        // and (2,0) with the origin projecting to (1,0) give 0.5.
        currentValue = ((Vector2)offsetToLine- point0Red).magnitude / (point1Green - point0Red).magnitude;
        if (invertedValue)
        {
            currentValue = 1f- currentValue;
        }

        startLocalPosition = transform.localPosition;
    }

    void Update()
    {
        if (shouldUpdateValue || (inertia && direction!=0))
        {

            SetSliderValue(Mathf.Clamp01(currentValue + maxSpeed * direction * Time.deltaTime));
            if (inertia)
            {
                // With a decay of 0.9 per frame, a direction of 1 falls below 0.01 after 44 frames
                // and then stops.
                direction *= 0.9f;
                if(Mathf.Abs(direction) < 0.01f)
                {
                    direction = 0;
                }
            }
            // Without inertia, each ChangeValue call yields only one step.
            shouldUpdateValue = false;

        }
    }


    public void SetSliderValue(float val)
    {
        currentValue = val;
        val = invertedValue ? 1f - val : val;
        // Subtracting offsetToLine makes the value found in Awake map back to startLocalPosition.
        transform.localPosition = startLocalPosition - offsetToLine + Vector3.Lerp(point0Red, point1Green, val);
    }





    /// <summary>
    /// Manually change the value of the slider
    /// </summary>
    /// <param name="direction"></param>
    public void ChangeValue(float direction)
    {
        shouldUpdateValue = true;
        this.direction = direction;
    }



    
}
