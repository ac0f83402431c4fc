using UnityEngine;

/// <summary>
/// A cloak of a few parts hung on the skier's cloakAnchor: the first part sits on the anchor and each
/// other part trails the one before it at a fixed spacing. While the cloak is on, score and coins
/// count double.
/// </summary>
public class CloakSimulator : MonoBehaviour {
	public static CloakSimulator instance { get; private set; }

	private static bool cloakEnabled;
	/// <summary>
	/// Not saved, so every launch starts with the cloak off.
	/// </summary>
	public static bool CloakEnabled {
		get { return cloakEnabled; }
		set { cloakEnabled = value; }
	}

	public Transform[] parts;
	public float spacing = 0.3f;

	private Transform anchor;
	private Vector3 dir;
	private bool visible;

	void Awake() {
		instance = this;
		cloakEnabled = false;
	}

	/// <summary>
	/// Called when a run starts: lines the parts up behind the anchor and shows them only while the
	/// cloak is on.
	/// </summary>
	public void PrepareStuff() {
		anchor = PointToPointMovement.instance.cloakAnchor;
		for(int i = 0; i < parts.Length; i++) {
			parts[i].position = anchor.position + Vector3.left * spacing * i;
			parts[i].gameObject.SetActive(cloakEnabled);
		}
	}

	/// <summary>
	/// Runs after the skier moved this frame. The parts are shown while the cloak is on and the
	/// skier is in the scene, so the option can be switched during a pause. A part farther than
	/// spacing from the one before it is pulled back to spacing along the line between them, so the
	/// cloak drags behind.
	/// </summary>
	void LateUpdate() {
		if(anchor == null || parts.Length == 0)
			return;

		visible = cloakEnabled && anchor.gameObject.activeInHierarchy;
		for(int i = 0; i < parts.Length; i++) {
			if(parts[i].gameObject.activeSelf != visible)
				parts[i].gameObject.SetActive(visible);
		}
		if(!visible)
			return;

		parts[0].position = anchor.position;
		for(int i = 1; i < parts.Length; i++) {
			dir = parts[i].position - parts[i - 1].position;
			if(dir.magnitude > spacing)
				parts[i].position = parts[i - 1].position + dir.normalized * spacing;
		}
	}

	/// <summary>
	/// Called when a run is left: lets go of the anchor and hides the parts.
	/// </summary>
	public void ResetData() {
		anchor = null;
		for(int i = 0; i < parts.Length; i++)
			parts[i].gameObject.SetActive(false);
	}
}
