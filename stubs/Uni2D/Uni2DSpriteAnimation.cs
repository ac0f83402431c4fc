// Stand-in for Uni2D's Uni2DSpriteAnimation: the clips of a Uni2DSprite and which frame of the
// first clip is shown.
using System.Collections.Generic;

[System.Serializable]
public class Uni2DSpriteAnimation {
	public List<Uni2DAnimationClip> clips = new List<Uni2DAnimationClip>();

	private int frameIndex;

	public Uni2DAnimationClip GetClipByIndex(int index) {
		return clips[index];
	}

	// Setting it shows that frame.
	public int FrameIndex {
		get { return frameIndex; }
		set { frameIndex = value; }
	}

	// Name of the frame shown (for the host), null while there is none.
	public string FrameName {
		get {
			if(clips.Count == 0 || frameIndex < 0 || frameIndex >= clips[0].frames.Count)
				return null;
			return clips[0].frames[frameIndex].name;
		}
	}
}
