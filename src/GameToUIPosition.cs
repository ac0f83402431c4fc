/*
 * Keeps this UI object over a world target: the target's position plus offset becomes a
 * main-camera viewport point, and then a UI-camera world point at zero depth. If no target is
 * assigned, Start falls back to the controller's player, and Update does nothing while the target
 * is null.
 */
using UnityEngine;

public class GameToUIPosition : MonoBehaviour
{
	#region Singleton
	public static GameToUIPosition instance { get; private set; }
	void Awake() { instance = this; }
	#endregion

	public Transform target;
	public Camera mainCamera;
	public Vector2 offset;

	private Transform mTrans;
	private Vector3 rectValue;

	// Use this for initialization
	void Start()
	{
		mTrans = transform;
		if (target == null)
		{
			target = GameController.instance.PlayerRef;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (target == null)
		{
			return;
		}

		rectValue = mainCamera.ScreenToViewportPoint(mainCamera.WorldToScreenPoint(target.position + (Vector3)offset));
		rectValue.z = 0;

		mTrans.position = UI.instance.uiCamera.ViewportToWorldPoint(rectValue);
	}
}
