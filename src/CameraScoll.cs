using UnityEngine;

/// <summary>
/// Scrolls the main camera right with the skier, keeping it at playerScreenX of the view width.
/// The camera never moves back and keeps its height.
/// </summary>
public class CameraScoll : MonoBehaviour {

	/// <summary>
	/// Viewport x where the skier is held; 0.3 keeps it about a third of the screen from the left.
	/// </summary>
	public float playerScreenX = 0.3f;

	private PointToPointMovement player;
	private Transform target;
	private Transform mTrans;
	private float offset;

	void Awake() {
		mTrans = transform;
	}

	/// <summary>
	/// The skier spawns left of the screen, so the camera waits until it reaches playerScreenX.
	/// </summary>
	public void Init(PointToPointMovement playerControl, Transform playerTransform) {
		player = playerControl;
		target = playerTransform;
		Camera cam = GetComponent<Camera>();
		// World distance from the held point to the camera centre.
		offset = mTrans.position.x - cam.ViewportToWorldPoint(new Vector3(playerScreenX, 0.5f, 0)).x;
	}

	void LateUpdate() {
		if(player == null || !GameController.GameStarted || GameController.PlayerIsDead)
			return;

		Vector3 pos = mTrans.position;
		pos.x = Mathf.Max(pos.x, target.position.x + offset);
		mTrans.position = pos;
	}
}
