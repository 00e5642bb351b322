/*
 * Property attribute that keeps the name of a boolean in hideBoolean.
 */
using UnityEngine;

public class HideWhenTrue : PropertyAttribute
{
    public readonly string hideBoolean;
    public HideWhenTrue(string booleanName)
    {
        hideBoolean = booleanName;
    }
}
