/*
 * Keeps one persistent cursor component that swaps textures from the cursors array: Update checks
 * Inp.ut each frame, choosing entry 1 on firstDown, 0 on firstUp and 2 once firstIsPastQuickTap,
 * with tvOS reading its touch-area click button instead, and SetCursor applies the entry through
 * Cursor.SetCursor or TvOSCursor. currentState holds the applied name so repeated requests do
 * nothing.
 */
using UnityEngine;
using System;

public class CustomCursor : MonoBehaviour
{
    public static CustomCursor instance;
    public CursorState[] cursors;
    string currentState = string.Empty;

    [Serializable]
    public class CursorState
    {
        public string name = "Default";
        public Texture2D cursor;
        public Vector2 hotspot;
    }

    void Awake()
    {
        // Console and mobile platforms remove only this component, but tvOS keeps it.
        if (Application.isConsolePlatform || Application.isMobilePlatform)
            if (Application.platform != RuntimePlatform.tvOS)
            {
                Destroy(this);
                return;
            }

        // A duplicate removes its whole game object, unlike the platform check above.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Needs at least three cursors entries, since Update indexes 0 to 2.
        SetCursor(cursors[0]);
    }

    // Update is called once per frame
    void Update()
    {
        if (Inp.ut.any)
        {
            if (Application.platform != RuntimePlatform.tvOS)
            {
                if (Inp.ut.firstDown)
                    SetCursor(cursors[1]);
                else if (Inp.ut.firstUp)
                    SetCursor(cursors[0]);
                else if (Inp.ut.firstIsPastQuickTap)
                    SetCursor(cursors[2]);
            }
            else if (UnityEngine.Input.GetButtonDown("tvOS-TouchAreaClick"))
                SetCursor(cursors[1]);
            else if (UnityEngine.Input.GetButtonUp("tvOS-TouchAreaClick"))
                SetCursor(cursors[0]);
            else if (UnityEngine.Input.GetButton("tvOS-TouchAreaClick") && Inp.ut.firstIsPastQuickTap)
                SetCursor(cursors[2]);
        }
    }

    public static void SetCursorVisible(bool visible)
    {
        // Does nothing when no instance was kept.
        if (!instance)
            return;

        if (Application.platform == RuntimePlatform.tvOS)
            TvOSCursor.SetCursorVisible(visible);
        else
            Cursor.visible = visible;
    }

    public static void SetCursor(string state)
    {
        SetCursor(GetState(state));
    }

    public static void SetCursor(CursorState state)
    {
        // Matching is by name, so entries sharing a name cannot replace each other.
        if (state.name == instance.currentState)
            return;

        instance.currentState = state.name;
        if (Application.platform == RuntimePlatform.tvOS)
            TvOSCursor.SetCursor(state);
        else
            Cursor.SetCursor(state.cursor, state.hotspot, CursorMode.Auto);
    }

    static CursorState GetState(string state)
    {
        // The first name match wins; an unknown name logs a warning and falls back to entry 0.
        for (var i = 0; i < instance.cursors.Length; i++)
        {
            if (instance.cursors[i].name == state)
                return instance.cursors[i];
        }

        Debug.LogWarning("Couldn't find cursor state: " + state);
        return instance.cursors[0];
    }
}
