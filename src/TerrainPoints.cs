/*
 * Collects terrain points in a list on a static instance and hands them to another list in one
 * call.
 */
using UnityEngine;

public class TerrainPoints : MonoBehaviour {
	private static TerrainPoints instance;

	public BetterList<Vector3> terrainPoints;
	private Vector3 firstPoint;
	private Vector3 secondPoint;

	public float leftPoint;
	public float belowPoint;
	private int i;

	public static TerrainPoints Instance { get { return instance; } }

	void Awake() {
		instance = this;
		terrainPoints = new BetterList<Vector3>();
	}

	public void SetPoints(float left, float below) {
		leftPoint = left;
		belowPoint = below;
	}

	public void AddPoint(Vector3 point) {
		terrainPoints.Add(point);
	}



	/// <summary>
	/// Copies only points whose x is strictly greater than startCoord, in order, then empties the
	/// buffer so each point is handed off at most once. With startCoord 10, a point at x 10 is
	/// dropped and one at x 10.5 is kept.
	/// </summary>
	public void CopyContentTo(BetterList<Vector3> container, float startCoord) {
		for (i = 0; i < terrainPoints.size; i++) {
			if(terrainPoints.buffer[i].x > startCoord)
				container.Add(terrainPoints.buffer[i]);
		}
		Clear();
	}


	public void Clear() {
		terrainPoints.Clear();
	}
}
