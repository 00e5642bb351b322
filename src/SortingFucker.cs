/*
 * Alt+S debug toggle that sets every sprite renderer's sortingOrder to 0 and, on the next press,
 * puts the saved orders back.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortingFucker : MonoBehaviour {

    bool sortFucked = false;
    Dictionary<SpriteRenderer, int> sortedObjects = new Dictionary<SpriteRenderer, int>();

    void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if(Sett.ings.enableDebugShortkeys && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S)) {
			ToggleEverythingSorted();
		}
	}

	void ToggleEverythingSorted() {
		SpriteRenderer[] everything = FindObjectsOfType<SpriteRenderer>();

		if (sortFucked) {

			for (int i = 0; i < everything.Length; i++) {
				// Renderers created after the first press have no saved entry and keep their
				// current order.
				if (sortedObjects.TryGetValue(everything[i], out int sortingOrder)) everything[i].sortingOrder = sortingOrder;
			}

			sortedObjects.Clear();
            sortFucked = false;

        } else {

			for (int i = 0; i < everything.Length; i++) {
                // The dictionary was cleared on restore, so Add sees no duplicate keys.
                sortedObjects.Add(everything[i], everything[i].sortingOrder);
                everything[i].sortingOrder = 0;
			}

			sortFucked = true;
		}
	}
}
