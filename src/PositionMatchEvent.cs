/*
 * Every 31st frame, drops each listed transform that is within 0.1 units of its match position;
 * once none remain it invokes onPositionMatch and disables itself, so the event fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class PositionMatchEvent : ValueBehaviour {

    public UnityEvent onPositionMatch;

    private int frameCounter;

    [System.Serializable]
    public class Positions {
        public Transform transform;
        public Vector2 matchPosition;
    }

    public List<Positions> transforms = new List<Positions>();

    // Update is called once per frame
    void Update () {
        if (frameCounter < 30) {
            frameCounter ++;
            return;
        } else {
            frameCounter = 0;
        }
        for (int i = transforms.Count-1; i >= 0; i--) {
            // Distance is measured in 2D, ignoring z; removed entries never return, and the
            // backward loop keeps indices valid.
            if (Vector2.Distance(transforms[i].transform.position, transforms[i].matchPosition) < 0.1f) {
                transforms.RemoveAt(i);
            }
        }
        if (transforms.Count == 0) {
            onPositionMatch.Invoke();
            enabled = false;
        }
    }
}
