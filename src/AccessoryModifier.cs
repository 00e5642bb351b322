/*
 * Swaps accessory sprites onto the arms of nearby characters: Start gathers the Characters within
 * modifyingRadius once, and each Apply call rolls for each of them.
 */
using UnityEngine;

public class AccessoryModifier : MonoBehaviour {

	private System.Collections.Generic.List<Character> charactersInRange = new System.Collections.Generic.List<Character>();

	public Sprite[] armsWithAccessory;
	public int modifyingChance = 60;
	public float modifyingRadius = 2;

	void Start () {
		Character[] all = FindObjectsOfType<Character>();
		foreach (Character c in all) {
			// Distance is taken in the xy plane, and characters that arrive after Start are never
			// included.
			if ((Vector2.Distance(c.transform.position, transform.position)) < modifyingRadius) {
				charactersInRange.Add(c);
			}
		}
	}

	public void Apply () {
        foreach (Character c in charactersInRange) {
            // Random.Range(0, 100) gives 0 to 99, so a chance of 60 passes 60 times in 100; a coin
            // flip then picks which arm changes.
            if (Random.Range(0, 100) < modifyingChance) {
                if (Random.value > 0.5f) {
                    c.armL.sprite = armsWithAccessory[Random.Range(0, armsWithAccessory.Length)];
                } else {
                    c.armR.sprite = armsWithAccessory[Random.Range(0, armsWithAccessory.Length)];
                }
            }
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, modifyingRadius);    
    }
}
