/*
 * Pulses the local y scale between smallest and largest along a sine wave, using currentValue as a
 * 0-1 phase and keeping x and z as they were in Awake. Update advances the phase when automatic is
 * set, while SetScale and ChangeSize set the scale directly.
 */
using UnityEngine;

public class Stretcher : ValueBehaviour
{

    [Range(0,1)]
    public float offset;
    public bool randomOffset;

    private Vector3 lowest;
    private Vector3 highest;

    public float smallest = 1.0f;
    public float largest = 2.0f;


    public bool automatic = true;
    [HideWhenFalse("automatic")]
    public float loopTime = 2;
    private float multiplier = 1f;


    void Awake()
    {
        lowest = new Vector3(transform.localScale.x, smallest, transform.localScale.z);
        highest = new Vector3(transform.localScale.x, largest, transform.localScale.z);
    }

    void Start()
    {

        if (automatic)
        {
            // A nonzero offset takes precedence over randomOffset.
            if (offset > 0)
            {
                currentValue = offset;
            }
            else if(randomOffset)
            {
                currentValue = Random.value;
            }

            //Smooth the transition so it duplicates the smooth-step curve found in the animation clip for this pulsing event
            transform.localScale = Vector3.Lerp(lowest, highest, (Mathf.Sin(currentValue * Mathf.PI * 2f) + 1f) / 2f);
        }
    }

    void Update()
    {
        if (!automatic) return;

        // At loopTime 2 and multiplier 1 the phase gains 0.5 per second, one full pulse every 2
        // seconds; phase 0 gives the midpoint scale, 0.25 the largest and 0.75 the smallest.
        currentValue += Time.deltaTime * (1f / loopTime) * multiplier;
        if (currentValue > 1)
        {
            currentValue -= 1;
        }

        //Smooth the transition so it duplicates the smooth-step curve found in the animation clip for this pulsing event
        transform.localScale = Vector3.Lerp(lowest, highest, (Mathf.Sin(currentValue * Mathf.PI* 2f) + 1f) / 2f);


    }


    public void SetScale(float scale)
    {
        // Unlike Update, this maps linearly, and the stored scale becomes the phase Update
        // continues from when automatic.
        transform.localScale = Vector3.Lerp(lowest, highest, scale);
        currentValue = scale;
    }


    public void ChangeSize(float direction)
    {
        // Moves y by direction divided by loopTime per second, clamped to smallest and largest.
        transform.localScale = new Vector3(transform.localScale.x, 
            Mathf.Clamp(transform.localScale.y + direction * (1f / loopTime) * Time.deltaTime, smallest, largest), transform.localScale.z);
    }

    public void SetMultiplier(float mult)
    {
        multiplier = mult;
    }
}
