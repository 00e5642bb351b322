using UnityEngine;

// A walker that a LinePathSelector sends on along other paths
public class CharacterWalkerRedirectable : CharacterWalker {

	public LinePathSelector currentSelector;
	// through the selector's paths in order
	public bool walkingForward = true;

	// set by the selector when it sends the walker on at the end of a path
	[System.NonSerialized] public bool walkAfterEndInvoke;

	protected override void ArrivedAtEnd () {
		walkAfterEndInvoke = false;

		if (currentSelector != null) {
			currentSelector.ArrivedAtEnd(this);
		}

		// neither sent on nor stopped to wait: turn back
		if (!walkAfterEndInvoke && isWalking) {
			TurnBack();
		}
	}
}
