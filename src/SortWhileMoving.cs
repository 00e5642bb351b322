/*
 * Updates this object's sorting order each LateUpdate. When relativeToRenderers is non-empty, the
 * order is placed just below or just above the overlapping renderers in that list. Otherwise it
 * falls back to LevelTools depth sorting. A Character on the same object routes sorting through
 * the character helpers instead of the plain SpriteRenderer. An attached CharacterWalker is
 * notified after each pass.
 */
using UnityEngine;

public class SortWhileMoving : MonoBehaviour
{
    [Header("Optional:")]
    public SpriteRenderer[] relativeToRenderers;
    public bool relativePush;
    SpriteRenderer spriteRenderer;
    Character character;
    CharacterWalker walker;
    SpriteRenderer[] tmpOverlappingRenderers;
    int tmpSortOrder = int.MaxValue;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        character = GetComponent<Character>();
        walker = GetComponent<CharacterWalker>();
    }
    public void SetRenderers(SpriteRenderer[] renderers, bool push)
    {
        relativeToRenderers = renderers;
        relativePush = push;
    }
    void LateUpdate()
    {
        if (relativeToRenderers.Length > 0)
        {
            // This starting value is a sentinel that survives only if no overlapping renderer is
            // found.
            tmpSortOrder = relativePush ? int.MaxValue : -int.MaxValue;
            if (character != null)
            {
                tmpOverlappingRenderers = MiniatureTools.LevelTools.GetOverlappingSprites(character, relativeToRenderers);
            }
            else
            {
                tmpOverlappingRenderers = MiniatureTools.LevelTools.GetOverlappingSprites(spriteRenderer, relativeToRenderers);
            }
            foreach (SpriteRenderer tmpR in tmpOverlappingRenderers)
            {
                // Push mode tracks the lowest overlapping order so this object can sit below it.
                // Otherwise it tracks the highest so this object can sit above it.
                if ((relativePush && tmpR.sortingOrder <= tmpSortOrder) ||
                 (!relativePush && tmpR.sortingOrder >= tmpSortOrder))
                {
                    tmpSortOrder = tmpR.sortingOrder;
                }
            }
            // When nothing overlaps, the sentinel remains and the current order is left unchanged.
            if (tmpSortOrder != int.MaxValue && tmpSortOrder != -int.MaxValue)
            {
                if (character != null)
                {
                    // Characters step down by 5 when pushed, while a plain sprite steps down by
                    // only 1.
                    MiniatureTools.LevelTools.SetCharacterSortOrder(character, relativePush ? tmpSortOrder - 5 : tmpSortOrder + 1);
                }
                else
                {
                    spriteRenderer.sortingOrder = relativePush ? tmpSortOrder - 1 : tmpSortOrder + 1;
                }
            }
        }
        else if (character != null)
        {
            MiniatureTools.LevelTools.SortCharacterDepth(character);
        }
        else
        {
            MiniatureTools.LevelTools.SortDepth(spriteRenderer);
        }
        if (walker != null)
        {
            // Runs after the order has been set, so the walker sees this frame's sort.
            walker.OnSort();
        }
    }
}
