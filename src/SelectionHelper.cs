/*
 * Tags its GameObject with SelectionBase, so clicking a child in the Scene view selects this
 * object.
 */
using UnityEngine;

[SelectionBase]
public class SelectionHelper : MonoBehaviour
{
}
