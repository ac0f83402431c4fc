// Builds in code the scene the editor would hold: every object the scripts expect, every public field
// wired, every button joined to its handler. Art is a blank placeholder: a sprite is a name and a size.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>
	/// The panels `screen` reports: the UI animator's screens, the quit dialog and the shop info box.
	/// </summary>
	public static List<GameObject> Panels { get; private set; }

	static List<GameObject> roots;
	static Transform templates;
	static Camera mainCamera;

	/// <summary>
	/// Objects are made under inactive roots, so every field is wired before Awake; the roots then
	/// wake in creation order (SavedConfig and ScoreSystem first), as a scene load does.
	/// </summary>
	public static void Build()
	{
		Panels = new List<GameObject>();
		roots = new List<GameObject>();
		templates = Make("templates", null).transform;

		Make("savedConfig", null, typeof(SavedConfig));
		Make("scoreSystem", null, typeof(ScoreSystem));
		Make("ads", null, typeof(AdManager));
		BuildSound();
		GameController game = BuildCamera();
		BuildWorld();
		CommonLibrary common = game.GetComponent<CommonLibrary>();
		common.quitInterface = BuildUi(common);

		List<GameObject> shown = new List<GameObject>(roots);
		shown.Remove(templates.gameObject);
		foreach (GameObject root in shown)
			root.SetActive(true);
		// Every screen woke with the scene; only the start screen stays up.
		foreach (GameObject panel in screensToHide)
			panel.SetActive(false);
	}

	#region Helpers
	/// <summary>
	/// A new object under parent, or a new inactive root that Build wakes at the end.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static GameObject At(GameObject go, float x, float y, float z = 0)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T At<T>(T c, float x, float y, float z = 0) where T : Component
	{
		c.transform.localPosition = new Vector3(x, y, z);
		return c;
	}

	static SpriteRenderer Sprite(string name, Transform parent, float width, float height)
	{
		SpriteRenderer sr = Add<SpriteRenderer>(name, parent);
		sr.sprite = new Sprite(name, new Vector2(width, height));
		return sr;
	}

	static ParticleSystem Particles(string name, Transform parent, float rate, bool playing)
	{
		ParticleSystem ps = Add<ParticleSystem>(name, parent);
		ps.emissionRate = rate;
		ParticleSystemLayer layer = ps.gameObject.AddComponent<ParticleSystemLayer>();
		layer.layerName = "HighGround";
		layer.layerOrder = 20;
		ps.playOnAwake = playing;
		return ps;
	}

	/// <summary>
	/// Adds a clip to the object's Animation (made on first use, not playing by itself); the first
	/// clip is the default one.
	/// </summary>
	static Animation Anim(GameObject go, string clip, float length, params AnimationEvent[] events)
	{
		Animation anim = go.GetComponent<Animation>();
		if (anim == null)
		{
			anim = go.AddComponent<Animation>();
			anim.playAutomatically = false;
		}
		AnimationClip c = new AnimationClip(clip, length);
		foreach (AnimationEvent e in events)
			c.AddEvent(e);
		anim.AddClip(c, clip);
		if (anim.clip == null) anim.clip = c;
		return anim;
	}

	static AnimationEvent Event(float time, string function)
	{
		AnimationEvent e = new AnimationEvent();
		e.time = time;
		e.functionName = function;
		return e;
	}

	static AudioSource Source(string name, Transform parent, bool loop)
	{
		AudioSource src = Add<AudioSource>(name, parent);
		src.loop = loop;
		return src;
	}

	// Flat at both ends: a layer eases in and settles.
	static AnimationCurve Rise()
	{
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	}

	static List<AudioClip> Clips(params string[] names)
	{
		List<AudioClip> list = new List<AudioClip>();
		foreach (string n in names)
			list.Add(new AudioClip(n, 1.5f));
		return list;
	}
	#endregion

	static void BuildSound()
	{
		SoundManager sound = Make("sound", null, typeof(SoundManager)).GetComponent<SoundManager>();
		Transform t = sound.transform;
		sound.backgroundMusic = Source("runMusic", t, true);
		sound.menuMusic = Source("menuMusic", t, true);
		sound.windSound = Source("wind", t, true);
		sound.movementSource = Source("skiing", t, true);
		sound.oneShotSource = Source("effects", t, false);
		sound.backgroundMusicClip = new AudioClip("run_theme", 120);
		sound.menuMusicClip = new AudioClip("menu_theme", 90);
		sound.windSoundClip = new AudioClip("wind", 10);
		sound.movementSoundClip = new AudioClip("skis_on_snow", 4);
		sound.gate = Clips("gate_pass");
		sound.gate_tunel = Clips("tunnel_ping");
		sound.gate_fly = Clips("gate_fly");
		sound.gate_miss_fly = Clips("gate_miss");
		sound.coinCollect = Clips("coin");
		sound.trickSounds = Clips("crowd_cheer");
		sound.deathSounds = Clips("crash");
	}

	/// <summary>
	/// The main camera carries the game loop, scrolls with the skier and holds the snow, the
	/// scenery layers and the death box below its view.
	/// </summary>
	static GameController BuildCamera()
	{
		GameObject cam = Make("mainCamera", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		mainCamera = cam.AddComponent<Camera>();
		mainCamera.orthographic = true;
		mainCamera.orthographicSize = 5;
		GameController game = cam.AddComponent<GameController>();
		cam.AddComponent<CameraScoll>();
		cam.AddComponent<FrameCounter>();
		cam.AddComponent<CommonLibrary>();
		Transform t = cam.transform;

		game.snowSystemTop = Particles("snowTop", t, 150, true);
		At(game.snowSystemTop, 0, 6, 10);
		game.snowSystemRight = Particles("snowRight", t, 150, true);
		At(game.snowSystemRight, 9.5f, 0, 10);
		game.playerPrefab = BuildPlayer();

		GameObject death = At(Make("deathZone", t, typeof(DeathManagement)), 0, -7, 10);
		BoxCollider2D box = death.AddComponent<BoxCollider2D>();
		// Wide: the camera stops when the skier dies, and a dead skier flies on at its speed as it falls.
		box.size = new Vector2(1000, 2);
		box.isTrigger = true;
		death.layer = 2;	// Ignore Raycast, as the gates: only the slope is ground for the skier's ray

		BuildScenery(t);
		return game;
	}

	/// <summary>
	/// The skier template: movement, looks, coin magnet, lane trap, a trigger box and an outfit of
	/// five Uni2D slots.
	/// </summary>
	static GameObject BuildPlayer()
	{
		GameObject p = Make("skier", templates);
		p.tag = "Player";
		Transform t = p.transform;
		p.AddComponent<SpriteRenderer>().sprite = new Sprite("skier", new Vector2(1, 1.5f));
		BoxCollider2D box = p.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.8f, 1.2f);
		box.isTrigger = true;

		Transform fx = Make("particles", t).transform;
		PointToPointMovement move = p.AddComponent<PointToPointMovement>();
		move.explosionParticles = Particles("landingSnow", fx, 300, false);
		move.snowSystem = Particles("skiSpray", fx, 80, true);
		move.animator = p.AddComponent<Animator>();
		move.itemHandler = Outfit(p);
		move.cloakAnchor = At(Make("cloakAnchor", t), -0.3f, 0.4f).transform;
		move.uphillDumpValue = 0.02f;
		move.downhillIncreaseValue = 0.05f;

		p.AddComponent<VisualControler>().particles = fx;
		p.AddComponent<CoinMagnet>().coinCatchSpot = At(Make("catchSpot", t), 0, 0.5f).transform;
		p.AddComponent<TrapMaker>();
		return p;
	}

	/// <summary>
	/// The outfit names are frames of every slot's first clip, so any item can be shown in any slot.
	/// </summary>
	static readonly string[] outfitNames = {
		"ski_0004_hat_default", "ski_0005_hat_red", "ski_0006_hat_wool", "ski_0007_hat_viking",
		"ski_0024_fular_default", "ski_0025_fular_red", "ski_0026_fular_striped",
		"ski_0029_corp_default", "ski_0034_corp_red", "ski_0035_corp_blue",
		"ski_0042_brat_DR_default", "ski_0043_brat_DR_red", "ski_0044_brat_DR_blue",
		"ski_0038_brat_ST_default", "ski_0039_brat_ST_red", "ski_0040_brat_ST_blue" };

	static ItemHandler Outfit(GameObject owner)
	{
		ItemHandler items = owner.AddComponent<ItemHandler>();
		Transform t = owner.transform;
		items.headSlot = Slot("hat", t);
		items.neckClothSlot = Slot("scarf", t);
		items.jacketSlot = Slot("jacket", t);
		items.sleevesSlotFront = Slot("sleeveFront", t);
		items.sleevesSlotBack = Slot("sleeveBack", t);
		return items;
	}

	static Uni2DSprite Slot(string name, Transform parent)
	{
		Uni2DSprite slot = Add<Uni2DSprite>(name, parent);
		slot.spriteAnimation.clips.Add(new Uni2DAnimationClip("outfit", outfitNames));
		return slot;
	}

	/// <summary>
	/// Mountains, forest and hills scroll as endless strips, clouds at random, all as children of
	/// the camera so they drift by a fraction of its motion; trees and rocks stand on the slope.
	/// </summary>
	static void BuildScenery(Transform cam)
	{
		ParalaxManager manager = Make("paralax", null, typeof(ParalaxManager), typeof(ParalaxDelta)).GetComponent<ParalaxManager>();
		manager.mountainLayer = Strip(cam, "mountains", "mountain", 9, 4, 0.1f, -2.5f, 40, 4);
		manager.forestLayer = Strip(cam, "forest", "pines", 6, 2.5f, 0.3f, -3.2f, 30, 5);
		manager.hillLayer = Strip(cam, "hills", "hill", 8, 2, 0.5f, -4.2f, 20, 4);

		ParalaxRandom clouds = Layer(cam, "clouds", 0.05f).gameObject.AddComponent<ParalaxRandom>();
		clouds.myLayer = clouds.GetComponent<ParalaxLayer>();
		clouds.secondLayer = Layer(cam, "farClouds", 0.02f);
		clouds.randomTemplates = new[] { Sprite("cloud", templates, 2.5f, 1).gameObject };
		clouds.minSize = 0.7f;
		clouds.maxSize = 1.3f;
		clouds.minDistance = 3;
		clouds.maxDistance = 8;
		clouds.startHeight = 2;
		clouds.endHeight = 4.5f;
		clouds.depth = 50;
		clouds.entryInterval = 1;
		manager.cloudLayer = clouds;

		GameObject props = Make("slopeProps", null, typeof(ParalaxLayer));
		ParalaxMesh mesh = props.AddComponent<ParalaxMesh>();
		mesh.myLayer = props.GetComponent<ParalaxLayer>();
		mesh.myLayer.heightStartCurve = Rise();
		mesh.templates = new[] { Prop("tree", 1, 2, 12), Prop("rock", 0.8f, 0.5f, 8) };
		manager.meshLayer = mesh;
	}

	static ParalaxLayer Layer(Transform cam, string name, float fraction)
	{
		ParalaxLayer layer = Add<ParalaxLayer>(name, cam);
		layer.layerFraction = fraction;
		layer.heightStartCurve = Rise();
		layer.minHeight = -6;
		layer.maxHeight = 0;
		return layer;
	}

	static ParalaxContinuous Strip(Transform cam, string name, string sprite, float width, float height,
		float fraction, float y, int depth, int count)
	{
		ParalaxContinuous strip = Layer(cam, name, fraction).gameObject.AddComponent<ParalaxContinuous>();
		strip.myLayer = strip.GetComponent<ParalaxLayer>();
		strip.targetHeight = y;
		strip.spawnInterval = width;
		strip.depth = depth;
		strip.entryInterval = 1;
		GameObject segment = Sprite(sprite, templates, width, height).gameObject;
		strip.continuousTemplates = new GameObject[count];
		for (int i = 0; i < count; i++)
			strip.continuousTemplates[i] = segment;
		return strip;
	}

	/// <summary>
	/// A slope prop: its picture stands on the point it is placed at, and it has an idle and an
	/// "exit" clip.
	/// </summary>
	static MeshLayerElement Prop(string name, float width, float height, int count)
	{
		GameObject prop = Make(name + "Prop", templates);
		At(Sprite(name, prop.transform, width, height), 0, height / 2);
		Anim(prop, name + "_sway", 1).playAutomatically = true;
		Anim(prop, "exit", 0.5f);
		MeshLayerElement element = new MeshLayerElement();
		element.prefab = prop;
		element.poolCount = count;
		return element;
	}
}
