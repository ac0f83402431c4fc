// Stand-in for Uni2D's Uni2DAnimationClip and Uni2DAnimationFrame: a named list of named frames.
using System.Collections.Generic;

[System.Serializable]
public class Uni2DAnimationClip {
	public string name;
	public List<Uni2DAnimationFrame> frames = new List<Uni2DAnimationFrame>();

	public Uni2DAnimationClip() {}

	// Host helper: a clip with one frame per name.
	public Uni2DAnimationClip(string name, params string[] frameNames) {
		this.name = name;
		foreach(string frameName in frameNames)
			frames.Add(new Uni2DAnimationFrame(frameName));
	}
}

[System.Serializable]
public class Uni2DAnimationFrame {
	public string name;

	public Uni2DAnimationFrame() {}

	public Uni2DAnimationFrame(string name) {
		this.name = name;
	}
}
