/*
 * Static helpers for 2D draw order and object setup. Sorting order comes from a sprite's lowest
 * world Y times -100, so sprites lower on screen draw in front. A character is sorted as a group
 * of six renderers offset from its left leg. Other helpers find active, same-sorting-layer sprites
 * whose bounds intersect a sprite, a character or a box, and shift a set of sprites so its
 * back-most or front-most member reaches a target order. The rest set layers, sorting layers,
 * renderer flags and animator overrides.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace MiniatureTools
{
    public static class LevelTools
    {
        public static void SortDepth(SpriteRenderer s)
        {
            if (s != null)
                s.sortingOrder = (int)(s.bounds.min.y * -100);
        }

        /// <summary>
        /// When pushing, only renderers at or behind sr count. With outmost set, sr goes one below
        /// the farthest back of these; otherwise it goes one below the nearest. For example, with
        /// sr at 10 and others at 3, 7 and 12, outmost gives 2 and not outmost gives 6. Renderers
        /// under a Character use that character's left-leg order. A renderer with sr's own order
        /// also qualifies, including sr itself if it is in srs.
        /// </summary>
        public static void SortDepthRelative(SpriteRenderer sr, SpriteRenderer[] srs, bool push, bool outmost)
        {
            Character c = null;
            int lowest = 0;
            int current = 0;
            if (push)
            {
                lowest = outmost ? int.MaxValue : int.MinValue + 1;
                foreach (var r in srs)
                {
                    c = r.gameObject.GetComponentInParent<Character>();
                    int so = c == null ? r.sortingOrder : c.legL.sortingOrder;
                    current = so;
                    if (current <= sr.sortingOrder && (outmost && current <= lowest || !outmost && lowest <= current))
                    {
                        lowest = current - 1;
                    }
                }
            }
            else
            {
                // When not pushing, only renderers at or in front of sr count, and a character
                // counts as left leg + 4, its head. For example, with sr at 10 and others at 12
                // and 15, outmost gives 16 and not outmost gives 13.
                lowest = outmost ? int.MinValue + 1 : int.MaxValue;
                foreach (var r in srs)
                {
                    c = r.gameObject.GetComponentInParent<Character>();
                    int so = c == null ? r.sortingOrder : c.legL.sortingOrder + 4;
                    current = so;
                    if (current >= sr.sortingOrder && (outmost && current >= lowest || !outmost && lowest >= current))
                        lowest = current + 1;
                }
            }

            // If no renderer qualified, lowest still holds its starting sentinel and sr is left
            // unchanged.
            if (lowest != int.MaxValue && lowest != int.MinValue + 1)
                sr.sortingOrder = lowest;
        }

        public static void SortCharacterDepth(Character c)
        {
            SetCharacterSortOrder(c, (int)(c.legL.bounds.min.y * -100));
        }

        public static void SortCharacterDepthRelative(Character c, SpriteRenderer[] srs, bool push, bool outmost)
        {
            SortDepthRelative(c.legL, srs, push, outmost);
            // After a push, the base is set five below the left leg's new order, so the whole
            // group sits under the renderer it was placed behind. For example, if the leg is
            // placed at 6 (behind 7), the parts end up at 1 to 5.
            SetCharacterSortOrder(c, push ? c.legL.sortingOrder - 5 : c.legL.sortingOrder);
        }
        public static void SetCharacterSortOrder(Character character, int baseSortOrder)
        {
            // The offsets are: legs 0 and 1, body 2, both arms 3, head 4. The group spans five
            // consecutive orders.
            character.legL.sortingOrder = baseSortOrder;
            character.legR.sortingOrder = baseSortOrder + 1;
            character.body.sortingOrder = baseSortOrder + 2;
            character.head.sortingOrder = baseSortOrder + 4;
            character.armL.sortingOrder = baseSortOrder + 3;
            character.armR.sortingOrder = baseSortOrder + 3;
        }

        public static void SetCharacterSortLayer(Character character, string sortLayerName)
        {
            character.legL.sortingLayerName = sortLayerName;
            character.legR.sortingLayerName = sortLayerName;
            character.body.sortingLayerName = sortLayerName;
            character.head.sortingLayerName = sortLayerName;
            character.armL.sortingLayerName = sortLayerName;
            character.armR.sortingLayerName = sortLayerName;
        }

        public static SpriteRenderer[] GetOverlappingSprites(SpriteRenderer sr, SpriteRenderer[] srs)
        {
            List<SpriteRenderer> touchingSprites = new List<SpriteRenderer>();
            // Only active sprites on sr's sorting layer are collected, and sr itself is then
            // removed from the result.
            GetOverlappingSpritesByBounds(sr.bounds, ref touchingSprites, srs, sr.sortingLayerID);
            touchingSprites.Remove(sr);
            return touchingSprites.ToArray();
        }
        public static SpriteRenderer[] GetOverlappingSprites(Character c, SpriteRenderer[] srs)
        {
            // The search box is the union of all six part bounds. The character's own parts are
            // removed from the result afterwards.
            Bounds b = c.body.bounds;
            b.Encapsulate(c.head.bounds);
            b.Encapsulate(c.armL.bounds);
            b.Encapsulate(c.armR.bounds);
            b.Encapsulate(c.legL.bounds);
            b.Encapsulate(c.legR.bounds);
            List<SpriteRenderer> touchingSprites = new List<SpriteRenderer>();
            GetOverlappingSpritesByBounds(b, ref touchingSprites, srs, c.body.sortingLayerID);
            touchingSprites.Remove(c.body);
            touchingSprites.Remove(c.head);
            touchingSprites.Remove(c.armL);
            touchingSprites.Remove(c.armR);
            touchingSprites.Remove(c.legL);
            touchingSprites.Remove(c.legR);

            return touchingSprites.ToArray();
        }

        static void GetOverlappingSpritesByBounds(Bounds bounds, ref List<SpriteRenderer> touchingSprites, SpriteRenderer[] srs, int sortingLayer)
        {
            foreach (var s in srs)
            {
                if (s.gameObject.activeInHierarchy == false) continue;

                if (s.sortingLayerID != sortingLayer) continue;

                if (bounds.Intersects(s.bounds))
                    touchingSprites.Add(s);
            }
        }

        /// <summary>
        /// Same filter as the private overload, but returns a new array. Inactive objects and other
        /// sorting layers are skipped.
        /// </summary>
        public static SpriteRenderer[] GetOverlappingSpritesByBounds(Bounds bounds, SpriteRenderer[] srs, int sortingLayer)
        {
            List<SpriteRenderer> touchingSprites = new List<SpriteRenderer>();

            foreach (var s in srs)
            {
                if (s.gameObject.activeInHierarchy == false) continue;

                if (s.sortingLayerID != sortingLayer) continue;

                if (bounds.Intersects(s.bounds))
                    touchingSprites.Add(s);
            }

            return touchingSprites.ToArray();
        }

        public static SpriteRenderer GetSpriteRenderer(GameObject obj)
        {
            var sr = obj.GetComponent<SpriteRenderer>();
            if (sr != null)
                return sr;
            sr = obj.GetComponentInChildren<SpriteRenderer>();
            if (sr != null)
                return sr;
            // Reached only when neither the object nor its children have a SpriteRenderer. Logs
            // the error and returns null.
            Debug.LogError("An object doesn't have a SpriteRenderer attached to it!", obj);
            return null;
        }

        public static SpriteRenderer[] GetSpriteRenderers(GameObject[] objs)
        {
            List<SpriteRenderer> r = new List<SpriteRenderer>();
            foreach (var o in objs)
                r.AddRange(o.GetComponentsInChildren<SpriteRenderer>());

            return r.ToArray();
        }

        /// <summary>
        /// Finds the back-most renderer (lowest order) or, with push, the front-most (highest), and
        /// shifts every renderer so that one equals outmost while the differences stay the same.
        /// For example, orders 4, 6 and 9 with outmost 20 and push false become 20, 22 and 25. An
        /// empty array throws at index 0.
        /// </summary>
        public static void SortDepthRelativeToOutmost(SpriteRenderer[] spriteRenderers, int outmost, bool push = false)
        {
            if (spriteRenderers.Length == 1)
            {
                spriteRenderers[0].sortingOrder = outmost;
                return;
            }

            SpriteRenderer s = spriteRenderers[0];

            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                if (push && spriteRenderers[i].sortingOrder > s.sortingOrder)
                    s = spriteRenderers[i];
                else if (!push && spriteRenderers[i].sortingOrder < s.sortingOrder)
                    s = spriteRenderers[i];
            }
            int currentOutmost = s.sortingOrder;
            foreach (var r in spriteRenderers)
                r.sortingOrder = outmost + (r.sortingOrder - currentOutmost);
        }
        public static void OverrideAnimation(Animator animator, string animationName, AnimationClip animationClip)
        {
            AnimatorOverrideController aoc = new AnimatorOverrideController();
            aoc.runtimeAnimatorController = animator.runtimeAnimatorController;
            aoc[animationName] = animationClip;
            animator.runtimeAnimatorController = aoc;
            // Needs a state named "Idle" on layer 0. The start time is a random normalized value
            // from 0 to 10, so animators that share a clip start out of step.
            animator.Play("Idle", 0, Random.value * 10);
        }

        public static void EnableSpriteRenderers(Transform objParent)
        {
            // GetComponentsInChildren skips inactive children by default, so their renderers stay
            // disabled.
            SpriteRenderer[] srs = objParent.GetComponentsInChildren<SpriteRenderer>();

            foreach(var sr in srs)
            {
                sr.enabled = true;
            }
        }

        public static void SetSortLayer(SpriteRenderer[] spriteRenderers, string layer)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].sortingLayerName = layer;
            }
        }

        public static void SetGameObjectLayer(GameObject parent, int layer)
        {
            // Covers the parent and its active descendants. Inactive children are not returned by
            // default, so they keep their layer.
            Transform[] ts = parent.GetComponentsInChildren<Transform>();

            for (int i = 0; i < ts.Length; i++)
            {
                ts[i].gameObject.layer = layer;
            }
        }

    }
}
