/*
 * Moves the object along a straight segment from offset a to offset b, relative to its starting
 * position, driven by a normalized value. The world endpoints are fixed in Awake so that later
 * moves don't shift them. Outside play mode they follow the transform for previewing.
 */
using UnityEngine;

public class MoveAtoB : ValueBehaviour
{
    private Vector2 _aWorldSpace;
    private Vector2 _bWorldSpace;

    private Vector2 a = new Vector2(0, 0);
    public Vector2 b = new Vector2(0, .5f);


    public Vector2 aWorldSpace
    {
        get
        {
            if (Application.isPlaying)
                return _aWorldSpace;
            else
                return a + (Vector2)transform.position;
        }
    }

    public Vector2 bWorldSpace
    {
        get
        {
            
            if (Application.isPlaying)
                return _bWorldSpace;
            else
                return b + (Vector2)transform.position;
        }
    }

    void Awake()
    {
        _aWorldSpace = a + (Vector2)transform.position;
        _bWorldSpace = b + (Vector2)transform.position;
    }

    
    void Start()
    {
        transform.position = aWorldSpace;
        
    }

    public void SetNormalizedPosition(float nPos)
    {
        // Negative input is mirrored, so -0.5 and 0.5 both place the object halfway. Vector3.Lerp
        // clamps values above 1 to b, but currentValue keeps the value unclamped.
        nPos = Mathf.Abs(nPos);
        transform.position = Vector3.Lerp(aWorldSpace, bWorldSpace, nPos);
        currentValue = nPos;
    }
}
