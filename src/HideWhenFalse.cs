/*
 * Property attribute that keeps the name of a boolean in hideBoolean.
 */
using UnityEngine;

public class HideWhenFalse : PropertyAttribute
{
    public readonly string hideBoolean;
    public HideWhenFalse(string booleanName)
    {
        hideBoolean = booleanName;
    }
}
