/*
 * Builds display copies of level objects inside UI locators, plus a helper that substitutes text
 * in localized strings. Each Create method clones the source, parents the clone under the locator,
 * copies rotation and scale, and moves the clone to layer 5. It then enables the sprites and, for
 * characters, replays the current animation at the same point. Next it strips interaction
 * components and the collider. Finally it puts the sprites on the parent canvas's sorting layer,
 * starting one order above the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

namespace MiniatureTools
{
    public static class InterfaceTools
    {
        /// <summary>
        /// Initializes target in existing interface (locator) in Hierarchy for UI display
        /// </summary>
        /// <param name="locator">Gameobject as UI object</param>
        /// <param name="findable">The "real" object in Hierarchy</param>
        public static GameObject CreateInterfaceFindable(Transform locator, Findable findable)
        {
            GameObject iface = MonoBehaviour.Instantiate(findable.gameObject);
            iface.name = findable.name + "Interface";
            iface.transform.SetParent(locator,false);
            // Parenting uses worldPositionStays false, so the world position is set explicitly
            // afterwards.
            iface.transform.position = locator.position;
            locator.rotation = findable.transform.rotation;
            iface.transform.rotation = findable.transform.rotation;
            // The locator takes the source's world scale, and the clone's local scale is that
            // value times 256. The two factors combine in the clone's final world size.
            locator.localScale = findable.transform.lossyScale;
            iface.transform.localScale = findable.transform.lossyScale*256;
            iface.SetActive(true);

            // Layer 5 is applied to the clone and to every descendant that GetComponentsInChildren
            // returns.
            LevelTools.SetGameObjectLayer(iface, 5);
            LevelTools.EnableSpriteRenderers(iface.transform);

            if (findable.character)
            {
                // The original's animator is sampled so the copy starts at the same normalized
                // point of the same animation.
                float normalizedAnimationTime = AnimationTools.GetNormalizedTimeInState(findable.GetComponent<Animator>());
                iface.GetComponent<Character>().PlayAnimation(findable.character.currentAnimation, normalizedAnimationTime);
            }

            //disable Interactions and other stuff
            Findable c = iface.GetComponent<Findable>();
            // Destroy is deferred to the end of the frame, so these components are still present
            // while the lists are walked. The requirements list is then cleared by hand.
            foreach (var v in c.componentsToRemoveInInterface)
                GameObject.Destroy(v);
            foreach (var r in c.requirements)
                GameObject.Destroy(r);

            c.requirements.Clear();
            // Shifts the clone by localCenter so that point, rather than the pivot, lands on the
            // locator.
            iface.transform.position -= c.localCenter;

            // Taken out of the static Findable.targets list before the component is destroyed, so
            // the copy is not left in it.
            Findable.targets.Remove(c);
            GameObject.Destroy(c);
            GameObject.Destroy(iface.GetComponent<BoxCollider2D>());


            //Setting layers to highest existing for parent canvas, when using layers
            Canvas pCanvas = locator.GetComponentInParent<Canvas>();
            // Needs a Canvas among the locator's parents. Without one, pCanvas is null and this
            // line throws.
            string layer = pCanvas.sortingLayerName;
            int order = pCanvas.sortingOrder + 1;

            SpriteRenderer[] ifaceSRs = iface.GetComponentsInChildren<SpriteRenderer>();
            LevelTools.SetSortLayer(ifaceSRs, layer);
            // Because push is false, the lowest order among the clone's sprites becomes canvas
            // order + 1 and the others keep their offsets. For example, with canvas 10 and sprites
            // at 3 and 5, the sprites end up at 11 and 13.
            LevelTools.SortDepthRelativeToOutmost(ifaceSRs, order, false);

            return iface;
        }
        /// <summary>
        /// Initializes target in existing interface (locator) in Hierarchy for UI display
        /// </summary>
        /// <param name="locator">Gameobject as UI object</param>
        /// <param name="trigger">The "real" object in Hierarchy</param>
        public static GameObject CreateInterfaceCredits(Transform locator, TriggerCredits trigger)
        {
            // Same steps as CreateInterfaceFindable, but the clone keeps the source's name and
            // Findable.targets is not touched.
            GameObject iface = MonoBehaviour.Instantiate(trigger.gameObject);
            iface.name = trigger.name;
            iface.transform.SetParent(locator, false);
            iface.transform.position = locator.position;
            locator.rotation = trigger.transform.rotation;
            iface.transform.rotation = trigger.transform.rotation;
            locator.localScale = trigger.transform.lossyScale;
            iface.transform.localScale = trigger.transform.lossyScale * 256;
            iface.SetActive(true);

            LevelTools.SetGameObjectLayer(iface, 5);
            LevelTools.EnableSpriteRenderers(iface.transform);

            if (trigger.character)
            {
                float normalizedAnimationTime = AnimationTools.GetNormalizedTimeInState(trigger.GetComponent<Animator>());
                iface.GetComponent<Character>().PlayAnimation(trigger.character.currentAnimation, normalizedAnimationTime);
            }

            //disable Interactions and other stuff
            TriggerCredits tc = iface.GetComponent<TriggerCredits>();
            foreach (var v in tc.componentsToRemoveInInterface)
                GameObject.Destroy(v);
            foreach (var r in tc.requirements)
                GameObject.Destroy(r);

            tc.requirements.Clear();
            iface.transform.position -= tc.localCenter;

            GameObject.Destroy(tc);
            GameObject.Destroy(iface.GetComponent<BoxCollider2D>());


            //Setting layers to highest existing for parent canvas, when using layers
            Canvas pCanvas = locator.GetComponentInParent<Canvas>();
            string layer = pCanvas.sortingLayerName;
            int order = pCanvas.sortingOrder + 1;

            SpriteRenderer[] ifaceSRs = iface.GetComponentsInChildren<SpriteRenderer>();
            LevelTools.SetSortLayer(ifaceSRs, layer);
            LevelTools.SortDepthRelativeToOutmost(ifaceSRs, order, false);

            return iface;
        }

        public static string GetReplacedText(string localisationId, string selector, string replacement)
        {
            // Replace substitutes every occurrence of selector, not only the first.
            string r = ScriptLocalization.Get(localisationId);
            r = r.Replace(selector, replacement);
            return r;
        }
    }
}
