/*
 * Carries objects along the straight segment from redPoint to greenPoint and hands each one to a
 * neighbouring object when it reaches an end. Attach adds an object to load and caches its
 * renderers in loadRefs. Each frame, Move shifts every active object by the signed speed;
 * CheckObjectAtEnd stops one that would reach an end and calls Detach, which drops it and sends an
 * "Attach" message to the next object. While autoSort is on, Sort keeps moved objects drawn above
 * the belt sprites they overlap. Start computes dir and the world-space ends that Move relies on.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniatureTools;

public class ConveyorBelt : MonoBehaviour {

    /// <summary>
    /// Unit vector from redPoint toward greenPoint, so positive speed carries objects toward the
    /// green end.
    /// </summary>
    private Vector3 dir;
    public bool automatic = true;
    public float speed = 0.3f;
    public Vector2 greenPoint;
    /// <summary>
    /// Set once in Start from the belt's position at that moment, so moving the belt later does not
    /// shift the ends.
    /// </summary>
    private Vector2 greenPointWorldSpace;
    public Vector2 redPoint;
    private Vector2 redPointWorldSpace;
    public GameObject nextObjectAfterGreenPoint;
    public GameObject nextObjectAfterRedPoint;
    public List<Transform> load = new List<Transform>();
    public Dictionary<Transform, LoadRefs> loadRefs = new Dictionary<Transform, LoadRefs>();
    public class LoadRefs {
        public SpriteRenderer spriteRenderer;
        public SpriteRenderer[] childrenSpriteRenderers;
        /// <summary>
        /// Each child's sortingOrder minus the parent's, taken once; e.g. parent 5 and child 7
        /// store 2, so when Sort sets the parent to 12 the child becomes 14.
        /// </summary>
        public Dictionary<SpriteRenderer,int> childrenSpriteOrderOffset = new Dictionary<SpriteRenderer, int>();
        public QueuedAttach queuedAttach;
        public LoadRefs(Transform obj) {
            spriteRenderer = obj.GetComponent<SpriteRenderer>();
            queuedAttach = obj.GetComponent<QueuedAttach>();
            if (spriteRenderer != null && obj.childCount > 0) {
                // Children are gathered only when the object has its own SpriteRenderer;
                // GetComponentsInChildren also returns that renderer, which the loop skips.
                childrenSpriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer item in childrenSpriteRenderers) {
                    if (item == spriteRenderer) {continue;}
                    childrenSpriteOrderOffset.Add(item, item.sortingOrder - spriteRenderer.sortingOrder);
                }
            }
        }
    }

    public bool autoSort = true;
    [HideWhenFalse("autoSort")]
    public bool autoSortChildren;
    [HideWhenFalse("autoSort")]
    public bool autoSortByChildrenBounds;
    public SpriteRenderer[] autoSortForBelts;
    private SpriteRenderer[] conveyorSpriteRenderers;


    void Start () {

        dir = (greenPoint - redPoint).normalized;
        greenPointWorldSpace = greenPoint + (Vector2)transform.position;
        redPointWorldSpace = redPoint + (Vector2)transform.position;

        // With no belts assigned by hand, the sorting overlap set is this belt plus the two
        // neighbours, each only if it has a SpriteRenderer.
        if (autoSortForBelts.Length == 0) {
            List<SpriteRenderer> list = new List<SpriteRenderer>();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) {list.Add(sr);}
            if (nextObjectAfterGreenPoint != null) {
                sr = nextObjectAfterGreenPoint.GetComponent<SpriteRenderer>();
                if (sr != null) {list.Add(sr);}
            }
            if (nextObjectAfterRedPoint != null) {
                sr = nextObjectAfterRedPoint.GetComponent<SpriteRenderer>();
                if (sr != null) {list.Add(sr);}
            }
            conveyorSpriteRenderers = list.ToArray();
        }

        // Backward so RemoveAt leaves unvisited indices intact; objects placed in load beforehand
        // get their LoadRefs through Attach, which does not add them twice.
        for (int i = load.Count-1; i >= 0; i--) {
            if (load[i] == null) {
                load.RemoveAt(i);
            } else {
                Attach(load[i]);
            }
        }
    }

    void Update () {
        if (automatic) {Move(speed * 1);}
    }

    public void Move (float direction) {
        if (load.Count > 0) {
            // Backward because an end check can Detach and remove the current entry.
            for (int i = load.Count-1; i >= 0; i--) {
                if (!load[i].gameObject.activeSelf) {continue;}
                Vector3 nextPosition = load[i].position + (dir * direction) * Time.deltaTime;
                // The end test uses the proposed position; if that would reach the end, the object
                // is not moved and stays parked when there is no next object.
                if ((direction > 0 && !CheckObjectAtEnd(load[i], nextPosition, greenPointWorldSpace, nextObjectAfterGreenPoint))
                    ||
                    (direction < 0 && !CheckObjectAtEnd(load[i], nextPosition, redPointWorldSpace, nextObjectAfterRedPoint))) {
                    load[i].position = nextPosition;
                    if (autoSort) {
                        Sort(load[i]);
                    }
                }
            }
        }
    }

    private bool CheckObjectAtEnd (Transform obj, Vector3 nextPosition, Vector3 end, GameObject nextObject) {
        // The proposed position projected onto the segment must equal the end; Unity's Vector2
        // equality allows tiny float error.
        if (MathVector.ClosestPointOnLineSegment(redPointWorldSpace, greenPointWorldSpace, nextPosition) == (Vector2)end) {
            if (nextObject != null) {
                Detach(obj, nextObject);
            }
            return true;
        }
        return false;
    }

    public void Attach (Transform obj) {
        // Repeat calls are harmless; Sort runs only the first time an object is registered.
        if (!load.Contains(obj)) {
            load.Add(obj);
        }
        if (!loadRefs.ContainsKey(obj)) {
            loadRefs.Add(obj, new LoadRefs(obj));
            if (autoSort) {
                Sort(obj);
            }
        }

    }

    private void Sort (Transform obj) {
        int sortingOrder = int.MinValue + 1;

        SpriteRenderer[] overlappingSprites;
        if (autoSortByChildrenBounds && loadRefs[obj].childrenSpriteRenderers != null) {
            Bounds bounds = loadRefs[obj].spriteRenderer.bounds;
            foreach (SpriteRenderer child in loadRefs[obj].childrenSpriteRenderers) {
                bounds.Encapsulate(child.bounds);
            }
            overlappingSprites = LevelTools.GetOverlappingSpritesByBounds(bounds, autoSortForBelts.Length > 0 ? autoSortForBelts : conveyorSpriteRenderers, loadRefs[obj].spriteRenderer.sortingLayerID);
        } else {
            overlappingSprites = LevelTools.GetOverlappingSprites(loadRefs[obj].spriteRenderer, autoSortForBelts.Length > 0 ? autoSortForBelts : conveyorSpriteRenderers);
        }
        if (overlappingSprites.Length == 0) {return;}

        foreach (SpriteRenderer item in overlappingSprites) {
            if (item.sortingOrder > sortingOrder) {
                sortingOrder = item.sortingOrder;
            }
        }
        // E.g. overlapping orders 3 and 8 give 9, drawing the object above every belt it touches.
        loadRefs[obj].spriteRenderer.sortingOrder = sortingOrder + 1;
        if (autoSortChildren) {
            foreach (KeyValuePair<SpriteRenderer, int> item in loadRefs[obj].childrenSpriteOrderOffset) {
                item.Key.sortingOrder = loadRefs[obj].spriteRenderer.sortingOrder + item.Value;
            }
        }
        if (loadRefs[obj].queuedAttach) {
            loadRefs[obj].queuedAttach.OnSort();
        }

    }

    public void Detach (Transform obj, GameObject attachObj) {
        // An object with QueuedAttach hands control to that component and stays in load and
        // loadRefs.
        if (loadRefs[obj].queuedAttach) {
            loadRefs[obj].queuedAttach.Detach();
            return;
        }
        load.Remove(obj);
        loadRefs.Remove(obj);
        if (attachObj != null) {
            attachObj.SendMessage("Attach", obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ToggleSpeed () {
        speed = -speed;
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.cyan;
        foreach (Transform obj in load) {
            if (obj == null) {continue;}
            // Recomputed from the current transform so the markers also work before Start has run.
            Vector2 closestPointOnLine = MathVector.ClosestPointOnLineSegment(greenPoint + (Vector2)transform.position, redPoint + (Vector2)transform.position, obj.transform.position);
            Gizmos.DrawWireSphere(closestPointOnLine, 0.03f);
        }
    }

}
