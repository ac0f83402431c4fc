using UnityEngine;

/// <summary>
/// Per-component data for a layer; heightTimer is shared in meaning with the other components in
/// that layer.
/// </summary>
public struct LayerComponent {
	public Transform compTrans; // component transform
	public float targetHeight; // target components' height in this layer
	public float heightTimer; // timer to control this component and the others in the same layer
}
