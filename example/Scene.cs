// The one scene of Angry BABA, built in code as the Unity player would load it: the objects the
// scripts look up by name, their components and inspector fields, and the prefabs for Resources.Load.
// Art is a blank placeholder: clips with a length, sounds and textures with a name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	// BABA's fist and the guide line its punch angle is measured from
	public static readonly Vector3 PunchPoint = new Vector3(3f, 5f, 0f);
	public static readonly Vector3 GuidePoint = new Vector3(0f, 2f, 0f);

	// falling objects come down a straight line from the sky through the fist
	public const float ApproachTime = 3f;
	/// <summary>
	/// SkyPoint, PunchPoint and PastBabaPoint lie on one line of slope 1: the sky-to-fist step is
	/// (-30, -30) and the fist-to-past step is (-6, -6), so the path ends a fifth of the approach
	/// beyond the fist.
	/// </summary>
	static readonly Vector3 SkyPoint = new Vector3(33f, 35f, 0f);
	static readonly Vector3 PastBabaPoint = new Vector3(-3f, -1f, 0f);
	static readonly Vector3 LowSkyPoint = new Vector3(37f, 24f, 0f);
	/// <summary>
	/// Extends the low line past the fist by 6/34 of its sky-to-fist step (-34, -19): (3, 5) + (-6,
	/// -3.35) gives about (-3, 1.65), so the low path ends at the same x of -3 as the high one.
	/// </summary>
	static readonly Vector3 LowPastBabaPoint = PunchPoint + (PunchPoint - LowSkyPoint) * (6f / 34f);

	/// <summary>
	/// Set by Build before Managers runs, which then finds the Acheive, Ruby, Skin, Back and Front
	/// cameras under it by name.
	/// </summary>
	static GameObject cameras;

	// Unity's "Ignore Raycast" layer: the falling objects and the angry-point boxes, so that a touch finds
	// the angry points and items in front of them
	const int IgnoreRaycast = 2;

	// builds the scene; the settings come from the environment (RANK_SERVER_URL)
	public static void Build()
	{
		// All building happens inside the callback handed to Host.LoadScene; Build itself creates
		// nothing.
		Host.LoadScene(() => {
			GameObject managers = new GameObject("Managers");
			cameras = Cameras();
			// World() and Ui() are evaluated left to right as arguments before Managers starts, so
			// the static fields they fill (fallingObjects, the bosses, boundParticle, itemButtons,
			// uiControllers, facebookLankPanel) are already set when Managers reads them.
			Managers(managers, World(), Ui());
		});
	}

	#region building blocks

	/// <summary>
	/// Positions are local: with a parent they are offsets from it, and with a null parent the
	/// object is a scene root, so they are world coordinates.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Deactivates and returns the same object, so a call can wrap Obj or Visual inline.
	/// </summary>
	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// a prefab: built out of the scene, copied by Instantiate / NGUITools.AddChild
	static GameObject Prefab(string name, Action<GameObject> build)
	{
		// The build callback fills the object before Host.MakePrefab sees it, and callers keep
		// whatever MakePrefab returns.
		GameObject go = new GameObject(name);
		build(go);
		return Host.MakePrefab(go);
	}

	/// <summary>
	/// Writes a field found by reflection, public or not, so private inspector fields can be
	/// filled. GetField searches the target's runtime type, so a private field declared only in a
	/// base class is not found, and properties are never set. A missing name throws
	/// ArgumentException naming the type and the field, so a misspelled name fails while the scene
	/// is built.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (info == null)
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		info.SetValue(target, value);
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// a label whose text is a localization key
	static UILocalize Localized(string name, GameObject parent, string key)
	{
		// The UILabel and the UILocalize that holds its key sit on one object; the method returns
		// the UILocalize, and callers reach the label through GetComponent<UILabel>, as
		// PopupPrefab does.
		GameObject go = Obj(name, parent);
		go.AddComponent<UILabel>();
		UILocalize localize = go.AddComponent<UILocalize>();
		localize.key = key;
		return localize;
	}

	/// <summary>
	/// A clickable sprite whose UIButtonMessage sends function to target. With a null key no Label
	/// child is made; SceneRank adds its own label to one such button.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string function, string key = null)
	{
		GameObject go = Obj(name, parent);
		if (key != null)
			Localized("Label", go, key);
		go.AddComponent<UISprite>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		go.AddComponent<UIClick>();
		return go;
	}

	/// <summary>
	/// In NGUI, toggles that share a non-zero group switch each other off, while group 0 leaves
	/// each toggle independent. A null target adds no UIButtonMessage, as for the store's tabs.
	/// </summary>
	static UIToggle Toggle(string name, GameObject parent, int group, GameObject target, string function)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>();
		UIToggle toggle = go.AddComponent<UIToggle>();
		toggle.group = group;
		if (target != null) {
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
		}
		return toggle;
	}

	/// <summary>
	/// Adds a tween of the given duration in seconds and disables it, so it does not run on its own
	/// when the scene starts.
	/// </summary>
	static T Tweened<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}

	static GameObject TweenPanel(string name, GameObject parent, float duration = 0.5f)
	{
		GameObject go = Obj(name, parent);
		Tweened<TweenPosition>(go, duration);
		return go;
	}

	/// <summary>
	/// Reuses an Animation already on the object, so clips can be added over several calls. Only
	/// the first clip ever added becomes animation.clip: for the main camera that is CameraAni, not
	/// CameraMoonAni.
	/// </summary>
	static Animation Clips(GameObject go, params (string name, float length)[] clips)
	{
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (var clip in clips) {
			AnimationClip created = Host.CreateClip(clip.name, clip.length);
			animation.AddClip(created, clip.name);
			if (animation.clip == null)
				animation.clip = created;
		}
		return animation;
	}

	/// <summary>
	/// Follows the same default-clip rule as Clips: Falling adds its 1 clip before its 2 clip, so
	/// the high path becomes the default.
	/// </summary>
	static void MovingClip(GameObject go, string name, Vector3 from, Vector3 to, float length)
	{
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		AnimationClip clip = Host.CreateMovingClip(name, length, from, to);
		animation.AddClip(clip, name);
		if (animation.clip == null)
			animation.clip = clip;
	}

	/// <summary>
	/// A trigger box reports overlaps without blocking; a non-trigger box collides.
	/// </summary>
	static Collider Box(GameObject go, Vector3 size, bool trigger)
	{
		Collider collider = go.AddComponent<Collider>();
		collider.size = size;
		collider.isTrigger = trigger;
		return collider;
	}

	static Rigidbody Body(GameObject go, bool kinematic, bool gravity = true)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		body.useGravity = gravity;
		return body;
	}

	static GameObject Visual(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Renderer>();
		return go;
	}

	static GameObject Particle(string name, GameObject parent)
	{
		GameObject go = Visual(name, parent);
		go.AddComponent<ParticleEmitter>().maxEnergy = 1f;
		go.AddComponent<ParticleAnimator>();
		return go;
	}

	#endregion

	#region cameras

	/// <summary>
	/// Every camera name here must match the strings Managers passes to Find. Main, Front and Back
	/// share x 10 and y 12 and sit at z -30, -40 and -50.
	/// </summary>
	static GameObject Cameras()
	{
		GameObject root = new GameObject("Cameras");

		GameObject main = Obj("Main Camera", root, 10f, 12f, -30f);
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		Clips(main, ("CameraAni", 0.5f), ("CameraMoonAni", 2f));

		Obj("Front Camera", root, 10f, 12f, -40f).AddComponent<Camera>();
		GameObject back = Obj("Back Camera", root, 10f, 12f, -50f);
		back.AddComponent<Camera>();
		Clips(back, ("BackCameraAni", 0.5f));

		Obj("UI Camera", root).AddComponent<Camera>();
		Obj("Popup Camera", root).AddComponent<Camera>();
		Obj("Skin Camera", root).AddComponent<Camera>();
		// Only this camera also gets a UIViewport.
		GameObject acheive = Obj("Acheive Camera", root);
		acheive.AddComponent<Camera>();
		acheive.AddComponent<UIViewport>();
		Obj("Ruby Camera", root).AddComponent<Camera>();
		return root;
	}

	#endregion

	#region world

	// the background layers that scroll with the flight (a Sprite each; FallingObjectManager's m_<name>)
	static readonly string[] BackgroundLayers = { "BG1plane", "BG1water", "BG2mountain", "BG2sky", "BG2smoke", "BG3space1", "BG3space2",
		"BG4heaven1", "BG4heaven2", "BGaurora1", "BGaurora2", "BGaurora3", "BGcloude1", "BGcloude2", "BGcloude3" };

	/// <summary>
	/// Filled by World and read by Managers after World has returned.
	/// </summary>
	static GameObject world;
	static GameObject[] fallingObjects;
	static GameObject moon, jupiter, ray, boundParticle;

	static GameObject World()
	{
		world = new GameObject("World");

		// A 2000-wide trigger centred at x 500 spans x -500 to 1500 of the world.
		GameObject ground = Obj("Ground", world, 500f, 0f, 0f);
		ground.tag = "Plane";
		Box(ground, new Vector3(2000f, 4f, 200f), true);
		// Centred at x -2 with width 8, it covers x -6 to 2, just left of the fist at x 3.
		GameObject moonPlane = Obj("Moon Plane", world, -2f, 0f, 0f);
		moonPlane.tag = "MoonPlane";
		Box(moonPlane, new Vector3(8f, 2f, 200f), true);

		Obj("GideLine", world, GuidePoint.x, GuidePoint.y, GuidePoint.z).AddComponent<AngleCalcu>();
		GameObject pivot = Obj("Dust Effect Scale Pivot", world, PunchPoint.x, PunchPoint.y, 0f);
		Visual("Dust Effect", pivot);

		// background layers
		foreach (string name in BackgroundLayers) {
			// Each layer's name is also its field: Managers sets m_ plus this name on
			// FallingObjectManager, so a name here without a matching field throws.
			Visual(name, world).AddComponent<Sprite>();
		}
		Visual("Shadow", world);
		Visual("BG Fire", world);
		Visual("BG Smoke", world);
		Visual("BG Angry", world);
		GameObject moonBack = Visual("Moon Back", world);
		moonBack.AddComponent<MoonMove>();
		GameObject bug = Visual("Bug", world);
		Clips(bug, ("idle", 1f));
		bug.AddComponent<Bug>();

		Obj("Fixing Point", world, 3.5f, 5f, 0f);
		Obj("Mars Center", world, 0f, 120f, 0f);
		Obj("Jupiter Center", world, 0f, 200f, 0f);
		boundParticle = Particle("Bound Particle", world);

		// The order is fixed, because Managers assigns these by index, from 0 the meteor through 6
		// the pumpkin. The pumpkin reuses the meteor's MeteoAni clip names.
		fallingObjects = new[] {
			Falling("Meteo Parent", "Meteor", "MeteoAni"),
			Falling("UFO Parent", "UFO", "UfoAni"),
			Falling("Bug Parent", "Bat", "BugAni"),
			Falling("Drum Parent", "Drum Smoke", "DrumAni"),
			Falling("Roket1 Parent", "Roket1 Fire", "Roket1Ani"),
			Falling("Roket2 Parent", "Roket2 Fire", "Roket2Ani"),
			Falling("Pumpkin Parent", "Pumpkin Fire", "MeteoAni"),
		};

		moon = Boss("Moon", "Moon");
		jupiter = Boss("Jupiter", "Jupiter");
		ray = Boss("Ray", "Ray");
		// Find compares names exactly, so this child named ray is distinct from its parent Ray,
		// and a depth-first search from the world meets the parent first.
		Clips(Obj("ray", ray), ("idle", 1f));
		return world;
	}

	// a falling object: kinematic until Init, its approach clips end past BABA's fist
	static GameObject Falling(string name, string particle, string clip)
	{
		// Parked at (-40, 50) until its clips move it; the Ignore Raycast layer lets touches pass
		// through to the angry points and items.
		GameObject go = Obj(name, world, -40f, 50f, 0f);
		go.tag = "Roket";
		go.layer = IgnoreRaycast;
		Body(go, true);
		Box(go, new Vector3(3f, 3f, 3f), false);
		// Two approach paths, e.g. MeteoAni1 from SkyPoint and MeteoAni2 from LowSkyPoint, both
		// lasting ApproachTime seconds and both passing through the fist.
		MovingClip(go, clip + "1", SkyPoint, PastBabaPoint, ApproachTime);
		MovingClip(go, clip + "2", LowSkyPoint, LowPastBabaPoint, ApproachTime);
		FallingObject falling = go.AddComponent<FallingObject>();
		// The visible child takes the parent's name without " Parent", so Meteo Parent gives
		// Meteo.
		falling.m_childObject = Visual(name.Replace(" Parent", ""), go);
		falling.m_particle = Particle(particle, go);
		// Names the high-path clip, the same one MovingClip made the default.
		falling.m_meteoAnimationName = clip + "1";
		return go;
	}

	static GameObject Boss(string name, string tag)
	{
		// Starts at (-13, 35) and has only the high approach clip, named after the boss, e.g.
		// MoonAni.
		GameObject go = Obj(name, world, -13f, 35f, 0f);
		go.tag = tag;
		Body(go, true);
		Box(go, new Vector3(2f, 2f, 2f), false);
		MovingClip(go, name + "Ani", SkyPoint, PastBabaPoint, ApproachTime);
		Visual(name + " Body", go);
		return go;
	}

	#endregion

	#region prefabs

	/// <summary>
	/// An angry point that physics moves: not kinematic, under gravity, with a trigger box. The
	/// script is added by Type, so the caller picks the subclass.
	/// </summary>
	static GameObject AngryPointPrefab(string name, string tag, Type script)
	{
		return Prefab(name, go => {
			go.tag = tag;
			Body(go, false);
			Box(go, new Vector3(2f, 2f, 2f), true);
			Visual("ap", go);
			go.AddComponent(script);
		});
	}

	/// <summary>
	/// The constraint allows only AngryPointEffect or a subclass such as StarEffect.
	/// </summary>
	static GameObject EffectPrefab<T>(string name) where T : AngryPointEffect
	{
		return Prefab(name, go => {
			Clips(go, ("AngryPointAni", 1f));
			go.AddComponent<T>();
		});
	}

	/// <summary>
	/// A non-kinematic body without gravity on the Ignore Raycast layer. Its model child holds the
	/// idle and attack clips, with idle as the default, and AngryPointBox gets that child.
	/// </summary>
	static GameObject BoxPrefab(string name, string tag)
	{
		return Prefab(name, go => {
			go.tag = tag;
			go.layer = IgnoreRaycast;
			Body(go, false, false);
			Box(go, new Vector3(4f, 4f, 2f), true);
			GameObject child = Obj(name + " Model", go);
			Clips(child, ("idle", 1f), ("attack", 0.5f));
			Visual("Box001", child);
			go.AddComponent<AngryPointBox>().m_childObject = child;
		});
	}

	#endregion

	#region managers

	static void Managers(GameObject managers, GameObject worldRoot, GameObject ui)
	{
		// first the saved game and the sound
		Obj("DataManager", managers).AddComponent<DataManager>();
		SoundManager sound = Obj("SoundManager", managers).AddComponent<SoundManager>();
		// One clip per name of each enum, in the order Enum.GetNames returns, which sorts by
		// underlying value. An effect member X becomes SE-X of 0.5 s, and a BGM member lasts 60 s.
		sound.m_effectClips = Array.ConvertAll(Enum.GetNames(typeof(SoundManager.EEffect)), n => Host.CreateAudioClip("SE-" + n, 0.5f));
		sound.m_bgmClips = Array.ConvertAll(Enum.GetNames(typeof(SoundManager.EBGM)), n => Host.CreateAudioClip("BGM-" + n, 60f));

		GameObject starEffect = EffectPrefab<StarEffect>("Star Effect");
		GameObject apEffect = EffectPrefab<AngryPointEffect>("AngryPoint Effect");
		GameObject apNormal = AngryPointPrefab("AngryPoint Normal", "AngryPointNormal", typeof(AngryPointNormal));

		GameManager game = Obj("GameManager", managers).AddComponent<GameManager>();
		game.m_moon = moon;
		game.m_jupiter = jupiter;
		game.m_ray = ray;
		// These fields are not public on GameManager, so they are filled through Set.
		Set(game, "_acheieveCamera", Find(cameras, "Acheive Camera").GetComponent<Camera>());
		Set(game, "_rubyCamera", Find(cameras, "Ruby Camera").GetComponent<Camera>());
		Set(game, "_skinCamera", Find(cameras, "Skin Camera").GetComponent<Camera>());
		// itemButtons was created by Game during Ui(), which ran before this method; if it were
		// null, Obj would make these buttons scene roots.
		Button("Time Machine Button", itemButtons, game.gameObject, "TimeMachineItemUsing");
		Button("Mammoth Button", itemButtons, game.gameObject, "MammothPowerUpItemUsing");
		Button("Angry Button", itemButtons, game.gameObject, "AnagryStateItemUsing");

		// the falling objects and the bosses
		FallingObjectManager falling = Obj("FallingObjectManager", managers).AddComponent<FallingObjectManager>();
		// Indexes follow the order of the array built in World.
		falling.m_meteoParent = fallingObjects[0];
		falling.m_ufoParent = fallingObjects[1];
		falling.m_bugParent = fallingObjects[2];
		falling.m_drumParent = fallingObjects[3];
		falling.m_roket1Parent = fallingObjects[4];
		falling.m_roket2Parent = fallingObjects[5];
		falling.m_pumpkinParent = fallingObjects[6];
		falling.m_moon = moon;
		falling.m_jupiter = jupiter;
		falling.m_ray = ray;
		foreach (string name in BackgroundLayers) {
			// For example, BG1plane goes into m_BG1plane.
			Set(falling, "m_" + name, Find(worldRoot, name));
		}
		falling.m_Shadow = Find(worldRoot, "Shadow");
		falling.m_fixingPoint = Find(worldRoot, "Fixing Point");
		falling.m_backCamera = Find(cameras, "Back Camera");
		falling.m_frontCamera = Find(cameras, "Front Camera");
		falling.m_boundParticle = boundParticle;
		falling.m_marsCenter = Find(worldRoot, "Mars Center").transform;
		falling.m_jupiterCenter = Find(worldRoot, "Jupiter Center").transform;
		falling.m_warningEffectPrefeb = Prefab("Warning Effect", go => Visual("Warning", go));

		// The three bosses share one pair of item prefabs and the normal angry-point prefab.
		GameObject itemTimeMachine = ItemPrefab("Item Time Machine", "ItemTimeMachine");
		GameObject itemMammoth = ItemPrefab("Item Mammoth PowerUp", "ItemMammothPowerUp");
		// Every boss, Jupiter and Ray included, gets the same Moon script.
		foreach (GameObject boss in new[] { moon, jupiter, ray }) {
			Moon script = boss.AddComponent<Moon>();
			script.m_angryPointPrefeb = apNormal;
			script.m_itemTimeMachinePrefeb = itemTimeMachine;
			script.m_itemMammothPowerUpPrefeb = itemMammoth;
			script.m_boundParticle = boundParticle;
		}

		// BABA and the fist
		BabaManager baba = Obj("BabaManager", managers).AddComponent<BabaManager>();
		string[] babaNames = { "Giant BABA", "Zombie BABA", "Golem BABA", "Santa BABA", "Gang BABA", "Robot BABA" };
		// Six prefabs in this order, each placed at (1, 3, 0) with idle as its default clip.
		baba.m_babaPrefebs = Array.ConvertAll(babaNames, n => Prefab(n, go => {
			go.transform.position = new Vector3(1f, 3f, 0f);
			Clips(go, ("idle", 1f), ("ready", 0.3f), ("go", 0.5f), ("damage", 0.5f));
			Visual(n + " Body", go);
		}));
		// The fist's trigger box sits at PunchPoint, the point that both falling paths pass
		// through.
		GameObject punch = Obj("PunchManager", managers, PunchPoint.x, PunchPoint.y, PunchPoint.z);
		Box(punch, new Vector3(2f, 2f, 4f), true);
		punch.AddComponent<PunchManager>();

		MammothManager mammoth = Obj("MammothManager", managers).AddComponent<MammothManager>();
		mammoth.m_mammothPrefeb = Prefab("Mammoth", go => {
			go.tag = "Mammoth";
			Box(go, new Vector3(6f, 6f, 6f), true);
			Clips(go, ("go", 0.5f));
			Visual("Box001", go);
			go.AddComponent<Mammoth>();
		});
		mammoth.m_mammothEffect = Visual("Mammoth Effect", worldRoot);
		// FallingObjectManager and MammothManager share one Mammoth prefab.
		falling.m_mammothPrefeb = mammoth.m_mammothPrefeb;
		falling.m_mammothManager = mammoth.gameObject;

		// the angry points flying out of the boxes
		AngryPointBoxManager boxes = Obj("AngryPointBoxManager", managers).AddComponent<AngryPointBoxManager>();
		boxes.m_angryPointBoxPrefeb = BoxPrefab("AngryPointBox Pelican", "Pelican");
		boxes.m_angryPointBoxTurtlePrefeb = BoxPrefab("AngryPointBox Turtle", "Turtle");
		boxes.m_angryPointBoxRayPrefeb = BoxPrefab("AngryPointBox Ray", "Ray");
		boxes.m_backCamera = falling.m_backCamera;
		// Ten points named AngryPoint 1 to AngryPoint 10, all parked at (-100, -100) under the
		// world.
		boxes.m_angryPoints = new GameObject[10];
		for (int i = 0; i < boxes.m_angryPoints.Length; i++)
			boxes.m_angryPoints[i] = ReleasedPoint("AngryPoint " + (i + 1), "ap", worldRoot);
		// candies keep their name (AngryPoint counts them by it): each has a holder to tell them apart
		boxes.m_candys = new GameObject[3];
		for (int i = 0; i < boxes.m_candys.Length; i++)
			boxes.m_candys[i] = ReleasedPoint("Candy", "Candy", Obj("Candy " + (i + 1), worldRoot));
		// One prefab placed at (300, 250) that holds five kinematic normal angry points at x 0, 4,
		// 8, 12 and 16 from it.
		boxes.m_bonusRubyPrefebs = new[] { Prefab("Bonus Ruby", go => {
			go.transform.position = new Vector3(300f, 250f, 0f);
			for (int i = 0; i < 5; i++) {
				GameObject point = Obj("Bonus AngryPoint " + (i + 1), go, i * 4f, 0f, 0f);
				point.tag = "AngryPointNormal";
				Body(point, true);
				Box(point, new Vector3(2f, 2f, 2f), true);
				point.AddComponent<AngryPointNormal>();
			}
		}) };
		// The clash particle starts hidden.
		boxes._clashParticle = Hidden(Particle("Clash Particle", worldRoot));

		ParticleManager particles = Obj("ParticleManager", managers).AddComponent<ParticleManager>();
		particles.m_bgFire = Find(worldRoot, "BG Fire");
		particles.m_bgSmoke = Find(worldRoot, "BG Smoke");
		particles.m_bgAngry = Find(worldRoot, "BG Angry");
		particles.m_starEffectPrefeb = starEffect;
		particles.m_angryPointEffectPrefeb = apEffect;

		Obj("TutorialManager", managers).AddComponent<TutorialManager>();
		Obj("QuestManager", managers).AddComponent<QuestManager>();
		Obj("AcheiveManager", managers).AddComponent<AcheiveManager>();
		WWWRankManager rank = Obj("WWWRankManager", managers).AddComponent<WWWRankManager>();
		// RANK_SERVER_URL, when set, replaces the component's own default. Either way the URL is
		// made to end in a slash, so a value ending in /rank becomes /rank/.
		rank.m_serverUrl = Environment.GetEnvironmentVariable("RANK_SERVER_URL") ?? rank.m_serverUrl;
		if (!rank.m_serverUrl.EndsWith("/"))
			rank.m_serverUrl += "/";

		Obj("AndroidManager", managers).AddComponent<AndroidManager>();
		Obj("SocialManager", managers).AddComponent<SocialManager>();
		Obj("ToastAnalysticsManager", managers).AddComponent<ToastAnalysticsManager>();
		Obj("FiveRocksManager", managers).AddComponent<FiveRocksManager>();
		Obj("AdmobManager", managers).AddComponent<AdmobManager>();
		Obj("HeyzapManager", managers).AddComponent<HeyzapManager>();
		Obj("UnityAdsManager", managers).AddComponent<UnityAdsManager>();
		Obj("FpsPrint", managers).AddComponent<FpsPrint>();

		// The controller gets the 13 screen slots built in Ui and the hidden Facebook rank panel.
		UIController controller = Obj("UIController", managers).AddComponent<UIController>();
		controller.m_uiControllers = uiControllers;
		controller.m_facebookLankPanel = facebookLankPanel;
	}

	static GameObject ItemPrefab(string name, string tag)
	{
		return Prefab(name, go => {
			go.tag = tag;
			Body(go, false);
			Box(go, new Vector3(2f, 2f, 2f), true);
			Visual("item", go);
			go.AddComponent<Item>();
		});
	}

	/// <summary>
	/// Parked at (-100, -100) relative to its parent, with a non-kinematic body under gravity and a
	/// trigger box. child names the visual: ap or Candy.
	/// </summary>
	static GameObject ReleasedPoint(string name, string child, GameObject parent)
	{
		GameObject go = Obj(name, parent, -100f, -100f, 0f);
		go.tag = "AngryPointRelese";
		Body(go, false);
		Box(go, new Vector3(2f, 2f, 2f), true);
		Visual(child, go);
		go.AddComponent<AngryPoint>();
		return go;
	}

	/// <summary>
	/// A depth-first search that checks root before its children and returns the first exact,
	/// case-sensitive name match, or null when nothing under root matches. With duplicate names,
	/// the earliest one in child order wins.
	/// </summary>
	public static GameObject Find(GameObject root, string name)
	{
		if (root.name == name)
			return root;
		foreach (Transform child in root.transform) {
			GameObject found = Find(child.gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	#endregion

	#region user interface

	/// <summary>
	/// Filled by Ui and read by Managers.
	/// </summary>
	static GameObject[] uiControllers;
	static GameObject facebookLankPanel;

	static GameObject Ui()
	{
		GameObject ui = new GameObject("UI Root");
		Obj("Popup Pos", ui);
		facebookLankPanel = Hidden(Obj("Facebook Lank Panel", ui));

		// Both popups are stored as resources under NGUI UI/Prefeb/ plus their name, for
		// Resources.Load, and neither is placed in the scene.
		PopupPrefab("UI Popup Ok", false);
		PopupPrefab("UI Popup Ok Cancel", true);

		// Slot (int)value holds the screen for each EUIScene value, named UI plus the value (e.g.
		// UI MainMenu), and all start hidden. Every value must lie in 0 to 12, and a slot with no
		// value stays null.
		uiControllers = new GameObject[13];
		foreach (UIController.EUIScene scene in Enum.GetValues(typeof(UIController.EUIScene)))
			uiControllers[(int)scene] = Hidden(Obj("UI " + scene, ui));

		// Only these six screens get scripts here; the others stay empty objects.
		uiControllers[(int)UIController.EUIScene.Opening1].AddComponent<UIOpening>();
		MainMenu(uiControllers[(int)UIController.EUIScene.MainMenu]);
		Game(uiControllers[(int)UIController.EUIScene.Game]);
		GameOver(uiControllers[(int)UIController.EUIScene.GameOver]);
		Store(uiControllers[(int)UIController.EUIScene.Store]);
		Rank(uiControllers[(int)UIController.EUIScene.Rank]);
		return ui;
	}

	static void PopupPrefab(string name, bool withCancel)
	{
		GameObject prefab = Prefab(name, go => {
			UIPopup popup = go.AddComponent<UIPopup>();
			popup.titleLabelKey = Localized("Title", go, "");
			popup.titleLabel = popup.titleLabelKey.GetComponent<UILabel>();
			popup.explanationLabelKey = Localized("Explanation", go, "");
			popup.explanationLabel = popup.explanationLabelKey.GetComponent<UILabel>();
			GameObject submit = Obj("Submit Button", go);
			submit.AddComponent<UISprite>();
			popup.submitButton = submit.AddComponent<UIEventListener>();
			popup.submitLabelKey = Localized("Label", submit, "Ok");
			popup.submitLabel = popup.submitLabelKey.GetComponent<UILabel>();
			// The cancel button and its labels are made only when withCancel is true; otherwise
			// those popup fields stay unset.
			popup.enableCancel = withCancel;
			if (withCancel) {
				GameObject cancel = Obj("Cancel Button", go);
				cancel.AddComponent<UISprite>();
				popup.cancelButton = cancel.AddComponent<UIEventListener>();
				popup.cancelLabelKey = Localized("Label", cancel, "Cancel");
				popup.cancelLabel = popup.cancelLabelKey.GetComponent<UILabel>();
			}
		});
		Host.RegisterResource("NGUI UI/Prefeb/" + name, prefab);
	}

	static void MainMenu(GameObject go)
	{
		UIMainMenu menu = go.AddComponent<UIMainMenu>();
		menu.m_panelFadeInOut = Hidden(Visual("Panel FadeInOut", go));
		// The title, menu and company panels each move by a 1-second TweenPosition.
		menu.m_spriteAngryBaba = TweenPanel("Sprite Angry BABA", go, 1f);
		menu.m_spriteAngryBaba.AddComponent<UISprite>();
		menu.m_menu = TweenPanel("Menu", go, 1f);
		menu.m_pigmentCompany = TweenPanel("Pigment Company", go, 1f);
		Button("Start Button", menu.m_menu, go, "StartButtonClick", "Start");
		// A group-0 toggle, so it flips on its own.
		menu.m_soundButton = Toggle("Sound Button", menu.m_menu, 0, go, "SoundClick");
		menu.gameCenter = Obj("Game Center Button", menu.m_menu);
		menu.m_facebookLankButton = Obj("Facebook Lank Button", menu.m_menu);
		menu.m_freeRuby = Obj("Free Ruby Button", menu.m_menu);
		menu.m_freeRuby.AddComponent<FreeRubyClick>();
		menu.m_moreGames = Obj("More Games Button", menu.m_menu);
		// The name input and its Ok button start hidden.
		menu._uiNameInput = Hidden(Obj("Name Input", go)).AddComponent<UIInput>();
		menu._okButton = Hidden(Obj("Ok Button", go));
	}

	static void Game(GameObject go)
	{
		UIGame game = go.AddComponent<UIGame>();
		// The gauge panel holds the angry bar, three life sprites and both score labels, so one
		// tween moves them together.
		game.m_gageTween = TweenPanel("Gage", go);
		game.m_angryBar = Obj("Angry Bar", game.m_gageTween).AddComponent<UISlider>();
		game.m_lifeBarSprites = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			game.m_lifeBarSprites[i] = Obj("Life " + (i + 1), game.m_gageTween);
			game.m_lifeBarSprites[i].AddComponent<UISprite>();
		}
		game.m_totalScore = Label("Total Score", game.m_gageTween);
		game.m_angryPoint = Label("Angry Point", game.m_gageTween);
		game.m_distanceScore = Label("Distance", go);
		game.m_powerLabelTween = TweenPanel("Power Labels", go);
		game.m_timingCount = Label("Timing", game.m_powerLabelTween);
		game.m_angleCount = Label("Angle", game.m_powerLabelTween);
		game.m_nearQuest = TweenPanel("Quest", go);
		game.m_nearQuest.AddComponent<UILabel>();
		game.m_near = Obj("Near", go);

		game.m_gameStateButtonTween = TweenPanel("Game Buttons", go);
		Button("Pause Button", game.m_gameStateButtonTween, go, "PauseClick");
		// Fast forward and sound are group-0 toggles, each switching independently.
		game.m_fastFoward = Toggle("Fast Forward Button", game.m_gameStateButtonTween, 0, go, "FastFowardClick");
		game.m_sound = Toggle("Sound Button", game.m_gameStateButtonTween, 0, go, "SoundClick");
		game.m_pauseStateButtonTween = TweenPanel("Pause Buttons", go);
		Button("Resume Button", game.m_pauseStateButtonTween, go, "ResumeClick");
		Button("Restart Button", game.m_pauseStateButtonTween, go, "ReStartClick");
		Button("Main Button", game.m_pauseStateButtonTween, go, "MainMenuClick");
		game.m_pauseSprite = Obj("Pause Sprite", go);
		game.m_pauseSprite.AddComponent<UISprite>();
		// Managers later adds the three item buttons under this object.
		itemButtons = Obj("Item Buttons", go);

		game.m_angryFrontground = Obj("Angry Frontground", go);
		game.m_angryFrontground.AddComponent<UISprite>();
		Tweened<TweenAlpha>(game.m_angryFrontground, 0.5f);
		game.m_angryRound = Obj("Angry Round", go);
		game.m_angryRound.AddComponent<UISprite>();
		// Scale and alpha tweens sit on one object, both disabled until played.
		Tweened<TweenScale>(game.m_angryRound, 0.5f);
		Tweened<TweenAlpha>(game.m_angryRound, 0.5f);
		game.m_focusEffect = Obj("Focus Effect", go);
		game.m_angryPointEffect = Obj("AngryPoint Effect", go);
		game.m_angryPointEffect.AddComponent<UISprite>();
		Tweened<TweenScale>(game.m_angryPointEffect, 0.3f);
		Tweened<TweenAlpha>(game.m_angryPointEffect, 0.3f);
		game.questCompletePanel = Obj("Quest Complete Panel", go);
		Tweened<TweenScale>(game.questCompletePanel, 0.3f);
		game.questCompleteLabel = Label("Quest Complete Label", game.questCompletePanel);

		game.m_tutorialLabel = Obj("Tutorial Label", go);
		game.m_tutorialLabel.AddComponent<UILabel>();
		game.tutorialTouchStay = Obj("Tutorial Touch Stay", go);
		Tweened<TweenScale>(game.tutorialTouchStay, 1f);
		Tweened<TweenAlpha>(game.tutorialTouchStay, 1f);
		game.tutorialTouchMove = Obj("Tutorial Touch Move", go);
		Tweened<TweenPosition>(game.tutorialTouchMove, 1f);
		game.tutorialNotTouch = Obj("Tutorial Not Touch", go);
		game.tutorialAPTouch = Obj("Tutorial AP Touch", go);
		Tweened<TweenPosition>(game.tutorialAPTouch, 1f);
	}

	// the game's item buttons call the GameManager
	static GameObject itemButtons;

	static void GameOver(GameObject go)
	{
		UIGameOver over = go.AddComponent<UIGameOver>();
		over.m_totalScore = Label("Total Score", go);
		over.m_bestDistance = Label("Best Distance", go);
		over.m_angryPoint = Label("Angry Point", go);
		Button("Game Over Button", go, go, "OkButtonClick", "Ok");
	}

	#endregion
}
