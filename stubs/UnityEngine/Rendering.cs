// Stand-in for the Unity engine's rendering objects: nothing is drawn, but Sprite, SpriteRenderer,
// Renderer, Mesh and MeshFilter keep their data, and a SpriteRenderer's bounds come from its sprite's
// size, its transform's position, lossy scale and rotation about z.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		readonly Vector2 size;

		// Host: a sprite of that size in world units, pivot in its center.
		public Sprite(string name, Vector2 size) {
			this.name = name;
			this.size = size;
		}

		public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal override void CopyFrom(Component source, Cloner cloner) {
			Renderer r = (Renderer)source;
			enabled = r.enabled;
			sortingLayerName = r.sortingLayerName;
			sortingOrder = r.sortingOrder;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public override Bounds bounds {
			get {
				Transform t = transform;
				if (sprite == null)
					return new Bounds(t.position, Vector3.zero);
				Vector3 s = sprite.bounds.size, ls = t.lossyScale;
				float w = Mathf.Abs(s.x * ls.x), h = Mathf.Abs(s.y * ls.y);
				float a = t.eulerAngles.z * Mathf.Deg2Rad, c = Mathf.Abs(Mathf.Cos(a)), n = Mathf.Abs(Mathf.Sin(a));
				return new Bounds(t.position, new Vector3(w * c + h * n, w * n + h * c, 0f));
			}
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			SpriteRenderer r = (SpriteRenderer)source;
			sprite = r.sprite;
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		bool dynamic;

		public Mesh() { name = ""; }

		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } }

		public void Clear() {
			verts = new Vector3[0];
			norms = new Vector3[0];
			uvs = new Vector2[0];
			tris = new int[0];
		}
		public void MarkDynamic() { dynamic = true; }
		// Unity reorders the data for the GPU cache; with no GPU the order stays.
		public void Optimize() { }

		// Each vertex gets the normalized sum of its triangles' face normals.
		public void RecalculateNormals() {
			norms = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a).normalized;
				norms[tris[i]] += n;
				norms[tris[i + 1]] += n;
				norms[tris[i + 2]] += n;
			}
			for (int i = 0; i < norms.Length; i++)
				norms[i] = norms[i].normalized;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;

		internal override void CopyFrom(Component source, Cloner cloner) {
			sharedMesh = ((MeshFilter)source).sharedMesh;
		}
	}
}
