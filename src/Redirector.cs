using UnityEngine;

/// <summary>
/// Pass an object to a spec
/// </summary>
public class Redirector : MonoBehaviour
{
    public SpriteRenderer arrowRenderer;
    public Direction[] directions;

    public int currentDirection = 0;

    [System.Serializable]
    public class Direction
    {
        public Sprite arrow;
        public GameObject attachingObject;
    }

    void Awake()
    {
        // Run in Awake so the arrow sprite matches the starting direction before any load arrives.
        SetDirection(currentDirection);
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    /// <summary>
    /// Attach the obect to the attach that has the current direction.
    /// </summary>
    /// <param name="obj"></param>
    public void Attach(Transform obj)
    {
            // A load goes wherever the arrow points when it arrives. Toggling later does not
            // reroute it.
            directions[currentDirection].attachingObject.SendMessage("Attach", obj);
    }

    /// <summary>
    /// Toggle to the next direction, cycling around to the first if necessary
    /// </summary>
    public void ToggleDirection()
    {
        currentDirection++;
        // Wraps to the first entry. With 3 directions the cycle is 0, 1, 2, 0.
        if (currentDirection >= directions.Length)
        {
            currentDirection = 0;
        }

        SetDirection(currentDirection);
    }

    /// <summary>
    /// Change the sprite of the arrow
    /// </summary>
    /// <param name="directionIndex"></param>
    public void SetDirection(int directionIndex)
    {
        // directionIndex must be a valid index into directions.
        currentDirection = directionIndex;
        arrowRenderer.sprite = directions[currentDirection].arrow;
    }
}
