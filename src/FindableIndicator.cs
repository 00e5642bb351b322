/*
 * A debug toggle on Alt+T that spawns an indicator prefab at every Findable target and removes
 * them again on the next press.
 */
using UnityEngine;


public class FindableIndicator : MonoBehaviour {

    public GameObject indicator; 
    private GameObject[] indicators;

    void Update() {
        if (Sett.ings && Sett.ings.enableDebugShortkeys && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.T)) {

            // If the first indicator was destroyed elsewhere, the set is treated as stale and
            // rebuilt instead of just cleared.
            if (indicators != null && indicators.Length > 0 && indicators[0] == null) {
                DestroyIndicators();
                CreateIndicatorsAtFindables();
            }
            else if(indicators == null || indicators.Length == 0) {
                CreateIndicatorsAtFindables();
            } else {
                DestroyIndicators();
            }
        }
    }

    private void CreateIndicatorsAtFindables() {

        indicators = new GameObject[Findable.targets.Count];

        for (int i = 0; i < Findable.targets.Count; i++) {
            indicators[i] = Instantiate(indicator, Findable.targets[i].transform.position, Quaternion.identity);
            // The indicator prefab must carry a PositionFollow component; its meFollowObject is
            // set to the target's transform.
            indicators[i].GetComponent<PositionFollow>().meFollowObject = Findable.targets[i].transform;
        }
    }

    private void DestroyIndicators() {
        
        foreach (GameObject i in indicators) {
            if (i != null) Destroy(i);
        }
        // An empty array, not null, marks the indicators as off.
        indicators = new GameObject[0];
    }
}
