/*
 * Each frame rotates the object about z to match its movement direction, giving the unsigned angle
 * a sign from the vertical speed, and keeps the particles at zero world rotation.
 */
using UnityEngine;

public class VisualControler : MonoBehaviour {
	
	public Transform particles;

	private Transform mTrans;
	private PointToPointMovement pointMov;
	private Vector3 rotation, delta;
	
	private void Start () {
		mTrans = transform;
		pointMov = GetComponent<PointToPointMovement>();
	}
	
	private void Update () {
		rotation.z = Vector3.Angle(pointMov.Direction, Vector3.right);
		rotation.z *= pointMov.Speed.y > 0 ? 1 : -1;
		
		mTrans.eulerAngles = rotation;
		particles.eulerAngles = Vector3.zero;
	}
}
