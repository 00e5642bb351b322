/*
 * Lets a parameterless UnityEvent pass nextSelector and nextPath to currentSelector's
 * SetNextSelector.
 */
using UnityEngine;

public class LinePathSelectorHelper : ValueBehaviour
{
    public LinePathSelector currentSelector;
    public LinePathSelector nextSelector;
    public LinePath nextPath;

    public void SetNextSelector()
    {
        currentSelector.SetNextSelector(nextSelector, nextPath);
    }
}
