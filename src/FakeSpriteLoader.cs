/*
 * Hides and reveals the scene's sprite renderers, either all at once or in batches spreading from
 * or toward a point. HideSprites(point, level) switches off the farthest renderers first, 20 per
 * frame, and can then load a scene; ShowSprites switches them on nearest first, 10 per frame. The
 * debug keys call both directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FakeSpriteLoader : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reachable here.
    /// </summary>
    public static FakeSpriteLoader instance;

    private List<SpriteRenderer> allSprites;
    private string levelToLoad = string.Empty;

    private void Awake() {
        instance = this;
    }

    void Update() {
        if (Sett.ings.enableDebugShortkeys) {
            if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.H)) {
                // StopAllCoroutines halts a half-finished batch sequence, which would otherwise
                // keep toggling renderers after this key.
                StopAllCoroutines();
                HideSprites();
            }

            if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.J)) {
                StopAllCoroutines();
                ShowSprites(Camera.main.transform.position);
            }
        }
    }    

    private void GetAllSprites() {

        allSprites = new List<SpriteRenderer>(FindObjectsOfType<SpriteRenderer>());

        for (int i= allSprites.Count - 1; i >= 0; i--) {
            // Renderers on layer 5 or with a sorting layer ID above 4 are left untouched; removing
            // backwards keeps the remaining indices valid.
            if (allSprites[i].gameObject.layer == 5 || allSprites[i].sortingLayerID > 4) {
                allSprites.RemoveAt(i);
            }
        }
    }

    public void HideSprites(Vector2 endPoint, string levelToLoad = "") {

        GetAllSprites();
        allSprites.Sort(delegate (SpriteRenderer s1, SpriteRenderer s2) {
            return ((Vector2)s1.transform.position - endPoint).sqrMagnitude.CompareTo(((Vector2)s2.transform.position - endPoint).sqrMagnitude);
        });
        // The sort is nearest-first, so reversing it makes the hide start at the farthest sprite
        // and close in on endPoint.
        allSprites.Reverse();
        this.levelToLoad = levelToLoad;
        StartCoroutine("HideSpritesGrowing");
    }

    public void HideSprites() {
        GetAllSprites();

        for (int i = 0; i < allSprites.Count; i++) {
            allSprites[i].enabled = false;
        }
    }

    public void ShowSprites(Vector2 startingPoint) {
        GetAllSprites();
        allSprites.Sort(delegate (SpriteRenderer s1, SpriteRenderer s2) {
            return ((Vector2)s1.transform.position - startingPoint).sqrMagnitude.CompareTo(((Vector2)s2.transform.position - startingPoint).sqrMagnitude);
        });

        StartCoroutine("ShowSpritesGrowing");
    }

    private IEnumerator HideSpritesGrowing() {

        int spritesPerTick = 20;

        for (int i = 0; i < allSprites.Count; i += spritesPerTick) {
            for (int j = 0; i + j < allSprites.Count && j < spritesPerTick; j++) {
                allSprites[i + j].enabled = false;
            }
            yield return new WaitForEndOfFrame();
        }

        // The scene loads only after the last batch is hidden; an empty levelToLoad, the default,
        // skips this.
        if(levelToLoad != string.Empty) {
            LevelManager.LoadScene(levelToLoad);
            levelToLoad = string.Empty;
        }

    }

    private IEnumerator ShowSpritesGrowing() {

        int spritesPerTick = 10;

        for (int i = 0; i < allSprites.Count; i += spritesPerTick) {
            for (int j = 0; i + j < allSprites.Count && j < spritesPerTick; j++) {
                allSprites[i + j].enabled = true;
            }
            yield return new WaitForSeconds(0);
        }
    }

}
