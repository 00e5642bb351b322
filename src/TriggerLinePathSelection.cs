/*
 * Forwards a tap to currentSelector, asking it to switch to nextSelector and nextPath, and returns
 * its answer.
 */
using UnityEngine;

public class TriggerLinePathSelection : TriggerBehaviour
{
    public LinePathSelector currentSelector;
    public LinePathSelector nextSelector;
    public LinePath nextPath;

    #region Overrides
    public override bool TriggerQuickTap()
    {
        return currentSelector.SetNextSelector(nextSelector, nextPath);
    }
    #endregion
}
