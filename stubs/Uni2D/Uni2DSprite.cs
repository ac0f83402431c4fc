// Stand-in for Uni2D's Uni2DSprite: a sprite whose picture is one frame of its sprite animation.
using UnityEngine;

public class Uni2DSprite : MonoBehaviour {
	public Uni2DSpriteAnimation spriteAnimation = new Uni2DSpriteAnimation();
}
