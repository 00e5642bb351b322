/*
 * Rotates this transform about its local Z axis, either spinning it continuously or swinging it
 * back and forth along a sine wave. Awake stores the starting local rotation, and every
 * oscillating pose is composed on top of it. Update animates only when automatic is set and
 * loopTime is positive. A sineAngle of zero selects the spin, and any other value selects the
 * swing. SetRotation and SetRotationInverse place the object directly within the swing range from
 * a value in 0..1.
 */
using UnityEngine;
using MiniatureTools;

public class Rotator : ValueBehaviour
{
    [HideWhenFalse("automatic")]
    public bool offsetByPi;
    [HideWhenFalse("automatic")]
    public bool randomOffsetLoopTime;
    public bool automatic = true;
    [Range(0, 360)]
    public float spriteAngle;
    [Range(0, 360)]
    public float sineAngle;
    [Range(0, 360)]
    public float baseAngle;
    [HideWhenFalse("automatic")]
    public bool clockwise = true;
    [HideWhenFalse("automatic")]
    public float loopTime = 1;
    float rotationT;
    /// <summary>
    /// This is captured in Awake, before Start and Update run, so later rotations build on the
    /// authored pose instead of compounding frame by frame.
    /// </summary>
    Quaternion originalRotation;
    float speed = 1;
    void Awake()
    {
        originalRotation = transform.localRotation;
    }
    void Start()
    {
        if (randomOffsetLoopTime)
        {
            // Scales the period by a random factor between 0.7 and 1.3, so a loopTime of 1 becomes
            // 0.7 to 1.3 seconds.
            loopTime = loopTime * Random.Range(.7f, 1.3f);
        }
        if (offsetByPi)
        {
            // Starting half a cycle in makes Mathf.Sin negative first, so this object swings
            // opposite to an un-offset twin.
            this.rotationT += Mathf.PI;
        }
    }
    void Update()
    {
        if (automatic && loopTime > 0)
        {
            if (sineAngle == 0)
            {
                // Degrees per frame are 360 / loopTime × deltaTime × speed, with a negative sign
                // when clockwise. For example, loopTime 2 and deltaTime 0.02 give 3.6 degrees.
                transform.Rotate(Vector3.forward, (clockwise ? -1 : 1) * (1.0f / loopTime) * 360.0f * Time.deltaTime * speed);
            }
            else
            {
                rotationT += Time.deltaTime * (1.0f / loopTime) * Mathf.PI * 2 * speed;
                // Wraps the phase back into 0..2π, so currentValue stays within 0..1.
                if (rotationT > Mathf.PI * 2)
                {
                    rotationT -= Mathf.PI * 2;
                }
                currentValue = (rotationT / (Mathf.PI * 2));
                // Swings ±sineAngle/2 around the centre. With baseAngle 90, spriteAngle 0,
                // sineAngle 60 and clockwise, the angle ranges from -120 to -60.
                float degreesA = ((baseAngle - spriteAngle) * (clockwise ? -1 : 1)) + sineAngle * (Mathf.Sin(rotationT) / 2);
                transform.localRotation = originalRotation * Quaternion.AngleAxis(degreesA, Vector3.forward);
            }
        }
    }
    public void SetLoopTime(float val)
    {
        loopTime = val;
    }
    public void SetSpeed(float val)
    {
        speed = val;
    }
    public void SetSineAngle(float val)
    {
        sineAngle = val;
    }
	public void SetRotationInverse(float val)
	{
		SetRotation(1f - val);
    }
	public void SetRotation(float val)
	{
		currentValue = val;
        // Maps 0..1 linearly across the swing, with 0.5 as the centre. With baseAngle 90 and
        // sineAngle 60, a value of 1 gives -60 degrees.
        transform.localRotation = originalRotation * Quaternion.AngleAxis(-baseAngle + (currentValue - 0.5f) * sineAngle, Vector3.forward);
	}
    void OnDrawGizmosSelected()
    {
        if (automatic && sineAngle == 0)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere(transform.position, 0.2f);
        }
        else
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + MiniatureTools.MathVector.ToVector3(spriteAngle) * 0.5f);
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, transform.position + MiniatureTools.MathVector.ToVector3(baseAngle) * 0.5f);
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(transform.position, transform.position + MiniatureTools.MathVector.ToVector3(baseAngle + sineAngle * 0.5f) * 0.35f);
            Gizmos.DrawLine(transform.position, transform.position + MiniatureTools.MathVector.ToVector3(baseAngle - sineAngle * 0.5f) * 0.35f);
        }
    }
}
