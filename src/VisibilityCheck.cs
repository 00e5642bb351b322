/*
 * Returns 1 when a small box at this object's position overlaps none of the listed sprites, and 0
 * otherwise. The box is drawn as a green wire cube while the object is selected.
 */
using UnityEngine;
using MiniatureTools;

public class VisibilityCheck : ValueBehaviour
{
    public SpriteRenderer[] renderersToCheck;
    public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one*.05f);

    public override float GetCurrentValue()
    {
        // With no renderers to check, the result is 1.
        if (renderersToCheck == null || renderersToCheck.Length == 0)
            return 1;
        Bounds myBounds = localBounds;
        myBounds.center = transform.position + localBounds.center;
        // Only active renderers on the first renderer's sorting layer are counted.
        SpriteRenderer[] otherSprites = LevelTools.GetOverlappingSpritesByBounds(myBounds, renderersToCheck, renderersToCheck[0].sortingLayerID);
        if (otherSprites == null || otherSprites.Length == 0)
            return 1;

        return 0;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position + localBounds.center, localBounds.size);
    }
}
