// The world the skier runs in: the drawn slope, jump zones, gates, coins, the cloak and the pointer.
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>
	/// Gates come every 30 units, more than the 25 GateGenerator keeps clear around a jump zone, so
	/// the gate after a zone is placed. The next is spawned once the skier is within 60 of the last
	/// spawn point (15 after two minutes), so none is more than 90 ahead; the window is a distance
	/// in the plane, and a skier passing the point higher or lower than that stops all gates. A
	/// jump zone is laid 120 ahead, more than 25 past every gate, and the next once the skier is 130
	/// to 160 past that point (more than the 120, or one is laid every frame).
	/// </summary>
	static void BuildWorld()
	{
		GameObject slope = Make("slope", null, typeof(TerrainPoints));
		slope.tag = "Mesh";
		Anim(slope, "meshExit", 0.5f);
		slope.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		slope.AddComponent<EdgeCollider2D>();
		slope.AddComponent<MeshGenerator>();

		MeshBlocker blocker = Make("jumpZones", null).AddComponent<MeshBlocker>();
		blocker.minGenDistance = 130;
		blocker.maxGenDistance = 160;
		blocker.minLength = 3;
		blocker.maxLength = 6;
		blocker.offset = 120;
		blocker.helperInterval = 40;
		blocker.startPoint = blocker.endPoint = -200;	// no zone yet, as StartGen leaves it
		JumpVisualHelper jump = Add<JumpVisualHelper>("jumpHelper", blocker.transform);
		jump.top = Sprite("jumpZone", jump.transform, 1, 0.3f).transform;
		jump.top.gameObject.SetActive(false);
		jump.fillTemplate = Sprite("noSlope", templates, 0.5f, 0.5f).gameObject;
		blocker.jumpHelper = jump;

		GateGenerator gates = Make("gates", null).AddComponent<GateGenerator>();
		Anim(gates.gameObject, "gateExit", 0.75f);
		gates.multiplierGateTemplate = Gate<MultiplierGate>("gate", 0.6f, 2.5f);
		gates.disruptionGateTemplate = Gate<DisruptionGate>("barrier", 0.6f, 2);
		gates.tunelgateTemplate = Gate<TunelGate>("tunnelGate", 0.4f, 3);
		gates.multiplierGateInterval = 30;
		gates.disruptionGateInterval = 30;
		gates.tunelGateInterval = 30;
		gates.tunelSpawnInterval = 1;
		gates.gateSpawnInterval = 60;

		CoinGenerator coins = Make("coins", null).AddComponent<CoinGenerator>();
		// A coin is placed when the skier passes the last one, so it comes in from beyond the right
		// edge (about 12 ahead), where its arrow announces it.
		coins.minDistance = 15;
		coins.maxDistance = 30;
		coins.topAnchor = At(Make("topAnchor", coins.transform), 0, 5).transform;
		coins.downAnchor = At(Make("bottomAnchor", coins.transform), 0, -5).transform;
		GameObject coin = Make("coin", templates);
		Coin c = coin.AddComponent<Coin>();
		c.spriteRenderer = coin.AddComponent<SpriteRenderer>();
		c.sprites = new Sprite[5];
		for (int i = 0; i < 5; i++)
			c.sprites[i] = new Sprite("coin_" + (i + 1), new Vector2(0.5f, 0.5f));
		c.spriteRenderer.sprite = c.sprites[0];
		coins.coinTemplate = coin;

		CloakSimulator cloak = Make("skierCloak", null).AddComponent<CloakSimulator>();
		cloak.parts = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			cloak.parts[i] = Sprite("cloakPart", cloak.transform, 0.4f, 0.4f).transform;
			cloak.parts[i].gameObject.SetActive(false);
		}
		cloak.spacing = 0.3f;

		MousePointer pointer = Make("pointer", null).AddComponent<MousePointer>();
		pointer.particles = Particles("pointerSnow", pointer.transform, 40, true);
		pointer.spriteMask = Sprite("pointerMark", pointer.transform, 0.4f, 0.4f).gameObject;
		pointer.sortingLayer = new SortingLayer();
		pointer.sortingLayer.sortingLayerName = "HighGround";
		pointer.sortingLayer.sortingLayerOrder = 30;
	}

	/// <summary>
	/// A gate template: its picture, a trigger box as tall, and a green and a red mark at each end.
	/// </summary>
	static GameObject Gate<T>(string name, float width, float height) where T : GateLogic
	{
		GameObject go = Make(name, templates);
		go.layer = 2;	// Ignore Raycast: only the slope is ground for the skier's ray
		T gate = go.AddComponent<T>();
		gate.spriteRenderer = go.AddComponent<SpriteRenderer>();
		gate.spriteRenderer.sprite = new Sprite(name, new Vector2(width, height));
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width / 2, height);
		box.isTrigger = true;
		gate.mark_I_G = At(Sprite("greenMark", go.transform, 0.3f, 0.3f), 0, height / 2).transform;
		gate.mark_II_G = At(Sprite("greenMark", go.transform, 0.3f, 0.3f), 0, -height / 2).transform;
		gate.mark_I_R = At(Sprite("redMark", go.transform, 0.3f, 0.3f), 0, height / 2).transform;
		gate.mark_II_R = At(Sprite("redMark", go.transform, 0.3f, 0.3f), 0, -height / 2).transform;
		return go;
	}
}
