using UnityEngine;

public class TransformExposer : MonoBehaviour
{
    /// <summary>
    /// Change local X position in local coordinates 
    /// </summary>
    /// <param name="x">X</param>
    public void ChangePositionX(float x)
    {
        transform.Translate(Vector3.right * x, Space.Self);
    }
    /// <summary>
    /// Change local Y position in local coordinates 
    /// </summary>
    /// <param name="y">Y</param>
    public void ChangePositionY(float y)
    {
        transform.Translate(Vector3.up * y, Space.Self);
    }

    /// <param name="change">Between [-1,1]</param>
    public void ChangeRotationZ(float change)
    {
        transform.Rotate(Vector3.forward, change*360);
    }
    /// <summary>
    /// Sets parent and keeps world transforms
    /// </summary>
    public void SetParent(Transform t)
    {
        transform.SetParent(t);
    }
    /// <summary>
    /// Sets renderers in children active
    /// </summary>
    /// <param name="active">active</param>
    public void ToggleSpriteRenderers(bool active)
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();

        foreach (var r in renderers)
            r.enabled = active;
    }

}
