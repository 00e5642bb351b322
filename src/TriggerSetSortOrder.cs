/*
 * On the first tap, sets the sorting order of the listed renderers, either one step above or below
 * this object's SpriteRenderer or to a fixed number. Later taps return false.
 */
using UnityEngine;

public class TriggerSetSortOrder : TriggerBehaviour
{
    public SpriteRenderer[] renderersToSort;
    private SpriteRenderer spriteRenderer;

    public bool relative = true;

    [HideWhenFalse("relative")]
    public bool push;

    [HideWhenTrue("relative")]
    public int sortOrder;

    bool wasSorted;

    #region Overrides
    public override bool TriggerQuickTap()
    {
        if (wasSorted) return false;

        if (spriteRenderer == null) spriteRenderer = GetComponent<SpriteRenderer>();


        if (relative)
        {
            foreach (var r in renderersToSort)
            {
                // For example, with this renderer at 5, push gives 6 and no push gives 4.
                r.sortingOrder = spriteRenderer.sortingOrder + (push ? 1 : -1);
            }
        }
        else
        {
            foreach (var r in renderersToSort)
            {
                r.sortingOrder = sortOrder;
            }
        }

        wasSorted = true;

        return true;
    }
    #endregion
}
