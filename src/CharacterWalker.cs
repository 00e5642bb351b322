using UnityEngine;

[RequireComponent(typeof(Character))]
public class CharacterWalker : MonoBehaviour {

	public LinePath path;
	// along the path: positive walks from its lower point to its higher point
	public float speed = 0.5f;

	protected Character character;
	protected bool isWalking;
	private string walkState;

	protected void Awake () {
		character = GetComponent<Character>();
	}

	protected void Start () {
		if (path != null) {
			StartWalking();
		}
	}

	protected void Update () {
		if (!isWalking) return;

		Vector3 position = transform.position;
		bool endReached = path.GetNextPosition(ref position, speed);
		transform.position = position;

		if (endReached) {
			ArrivedAtEnd();
		}
	}

	// at the end of its path a walker turns back
	protected virtual void ArrivedAtEnd () {
		TurnBack();
	}

	protected void TurnBack () {
		speed = -speed;
		UpdateAnimation();
	}

	public void StartWalking () {
		isWalking = true;
		UpdateAnimation();
	}

	public void StopWalking () {
		isWalking = false;
		walkState = null;
		character.PlayAnimation("Idle");
	}

	// the walk state for the direction along the path
	public void UpdateAnimation () {
		Vector3 direction = path.lowerToHigher * Mathf.Sign(speed);
		if (path.isHorizontal) {
			walkState = direction.x > 0f ? "WalkRight" : "WalkLeft";
		} else {
			walkState = direction.y > 0f ? "WalkUp" : "WalkDown";
		}

		if (character.currentAnimation != walkState) {
			character.PlayAnimation(walkState);
		}
	}

	// after SortWhileMoving sorted the character: walking sideways, the arm on the far side goes behind the body
	public void OnSort () {
		if (walkState == "WalkRight") {
			character.armL.sortingOrder = character.legL.sortingOrder - 1;
		} else if (walkState == "WalkLeft") {
			character.armR.sortingOrder = character.legL.sortingOrder - 1;
		}
	}
}
