// The game level scene, built in code as its scene file would hold it: one level controller prefab per level (handed to
// GameController.LevelContainers in level order), the motel and room prefabs they spawn, the NPC prefab, and the ravens.
// Geometry: the motel's outer spline runs along x from 0 to 36 with a bezier point every 6 units; room i (1..4) sits 4 units
// behind the outer spline's point i (distance ~6i) with a 9-unit spline along x, bridged from that point to its start.
using System.Collections.Generic;
using AI;
using UnityEngine;
using static Example.Build;
using Outcome = EncounterOutcome.OutcomeType;
using Kind = Personality.PersonalityType;

namespace Example
{
	public static class GameLevelScene
	{
		/// <summary>
		/// Outer spline length is Segment * OuterCurves = 36. A room spline is 9 long over 3
		/// curves.
		/// </summary>
		public const float Segment = 6f, RoomLength = 9f, RoomDepth = 4f;
		const int OuterCurves = 6, RoomCurves = 3, Ravens = 10;
		/// <summary>
		/// The array index is the level index and is also cast to LevelControllerType. Level 0 is
		/// Fenrir's, 1 Gunther's, 2 Helen's.
		/// </summary>
		static readonly KeyCharacterType[] LevelKeyCharacters = { KeyCharacterType.Fenrir, KeyCharacterType.Gunther, KeyCharacterType.Helen };

		public static void Build()
		{
			var prefabs = Go("Prefabs").transform;
			prefabs.gameObject.SetActive(false);
			var npc = NpcPrefab(prefabs);
			var containers = new List<LevelContainer>();
			for (int level = 0; level < LevelKeyCharacters.Length; level++)
			{
				var container = ScriptableObject.CreateInstance<LevelContainer>();
				container.name = "Level " + (level + 1);
				container.Type = (LevelControllerType)level;
				container.levelControllerPrefabs = new List<GameObject> { LevelControllerPrefab(level, prefabs, npc) };
				containers.Add(container);
			}
			// Containers are handed over only when a GameController exists. Otherwise they are
			// built and left unused.
			if (!GameController.IsNull())
				GameController.Instance.LevelContainers = containers;

			for (int i = 0; i < Ravens; i++)
				Go("Raven " + (i + 1), null, typeof(Crow)).transform.position = new Vector3(3.5f * i, 4f, -2f);
		}

		static GameObject LevelControllerPrefab(int level, Transform prefabs, GameObject npc)
		{
			bool last = level == LevelKeyCharacters.Length - 1;
			var key = LevelKeyCharacters[level];
			var controller = Add<LevelController>("LevelController " + (level + 1), prefabs);
			controller.MotelPrefabs = new[] { Motel(level, last, prefabs) };
			string suffix = " (level " + (level + 1) + ")";
			controller.AreaPrefabs = new[]
			{
				Room(prefabs, "Room 1" + suffix, AreaType.Room, Npc(NPCType.Procedural, Kind.Alpha, 100, "Guest", 0.9f, true),
					(1.5f, Clue.ClueTypes.Name), (3f, Clue.ClueTypes.Pictorial), (4.5f, Clue.ClueTypes.Strength), (-6f, Clue.ClueTypes.Weakness)),
				Room(prefabs, "Room 2" + suffix, AreaType.Room, Npc(NPCType.Procedural, Kind.Beta, 50, "Lift", 0.9f, false, Outcome.Lift),
					(1.5f, Clue.ClueTypes.Key), (3f, Clue.ClueTypes.Name)),
				Room(prefabs, "Room 3" + suffix, AreaType.Room, Npc(NPCType.Key, Kind.Delta, 100, "KeyCharacter", 0.5f, false, Outcome.KeyCharacterWin, key)),
				Room(prefabs, "Lounge" + suffix, AreaType.Windows, Npc(NPCType.Procedural, Kind.Omega, 30, "Guest", 0.5f, true, null, KeyCharacterType.None, "NPCBrain", 3, false)),
			};
			controller.ProceduralNpcPrefab = npc;
			// Instantiate copies the spawn settings asset, so setting NPC_Prefab leaves the shared
			// asset unchanged.
			controller.EinherjarSpawns = new[] { Spawn("EinherjarSpawn", npc), Spawn("EinherjarSpawn2", npc) };
			controller.CurrentKeyCharacter = key;
			controller.Set("ravenAppearenceCurve", Curve());
			controller.isIntroLevel = level == 0;
			// Only level index 1 skips the level-up screen.
			controller.LevelUpScreenAtLevelEnd = level != 1;
			if (level == 1) // winning Jormungandr sends Loke on to the next motel at once
				controller.AreaPrefabs[2].GetComponent<AreaController>().SuccesfulOutcomes = new[] { Outcome.KeyCharacterWin, Outcome.InstantNewLevel };
			controller.EnableNotebook = true;
			return controller.gameObject;
		}

		static NPC_SpawnSettings Spawn(string name, GameObject npc)
		{
			var spawn = Object.Instantiate(Asset<NPC_SpawnSettings>(name));
			spawn.NPC_Prefab = npc;
			return spawn;
		}

		// The motel: its outer area along x, the room spawn points, the car, Loke's comment; on the last level the end of the game.
		static GameObject Motel(int level, bool last, Transform prefabs)
		{
			var motel = Add<Motel>("Motel " + (level + 1), prefabs);
			motel.transform.position = new Vector3(0f, 0f, -20f * level); // apart, so Loke's last place in a level is in no trigger of the next
			// The outer spline is 36 long; every later trigger distance (27 to 34.5) falls within
			// it.
			var outer = Area(motel.transform, "Outside", AreaType.Boards, Segment * OuterCurves, OuterCurves, "CameraOutside");
			motel.OuterArea = outer;
			motel.AreaSpawnPoints = new Transform[4];
			// Bridge indices 1..4 pair with the four spawn points at x 6, 12, 18 and 24, each 4
			// units in z.
			motel.AreaBridgePoints = new[] { 1, 2, 3, 4 };
			for (int i = 0; i < motel.AreaSpawnPoints.Length; i++)
			{
				motel.AreaSpawnPoints[i] = Go("Room spawn " + (i + 1), motel.transform).transform;
				motel.AreaSpawnPoints[i].localPosition = new Vector3(Segment * (i + 1), 0f, RoomDepth);
			}
			motel.AreaHighlightObjects = new MeshRenderer[0];
			motel.AdditionalAreas = new AreaController[0];

			Trigger<TriggerDialogue>(motel.transform, "Loke's comment", 27f)
				.Set("PlayerDialogue", Asset<GeneralLocalizedText>(last ? "LokeCommentLastMotel" : "LokeCommentMotel"));
			// Every motel but the last gets a car at x 34 and returns here. The last one gets the
			// end-of-game triggers and music instead.
			if (!last)
			{
				var car = Add<CarController>("Car", motel.transform);
				car.transform.localPosition = new Vector3(34f, 0f, 0f);
				car.Set("spline", outer.Spline).Set("InteractionRange", 4f);
				return motel.gameObject;
			}
			// The 2-wide box spans x 33.5 to 35.5, just before the spline ends at 36.
			Trigger<EndGameTrigger>(motel.transform, "End of the road", 34.5f).FadeOutColor = Color.black;
			Add<EndLevelRTPC>("Last level music", motel.transform).endDistance = 30f;
			var fire = Add<SendAudioTrigger>("Fire", motel.transform);
			fire.soundEvent = SoundBank.Event.SoftWind;
			fire.FadeOutAtDist = 28f;
			var onStart = Add<SetMusicState>("Music state on start", motel.transform);
			onStart.MusicState = SoundBank.Music.LastLevel;
			onStart.SetOnStart = true;
			Trigger<SetMusicState>(motel.transform, "Music state trigger", 31f).MusicState = SoundBank.Music.LastLevel;
			return motel.gameObject;
		}

		// A trigger box 2 wide (so a sprint does not step over it) across the outer spline at distance x.
		static T Trigger<T>(Transform parent, string name, float x) where T : Component
		{
			var go = Go(name, parent);
			go.transform.localPosition = new Vector3(x, 0f, 0f);
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 4f, 4f);
			return go.AddComponent<T>();
		}

		// What a room's NPC is, as set on its AreaController: texts are the <text>Intro/OutroWin/OutroLoss assets.
		class NpcSettings
		{
			public NPCType Type;
			public Kind Personality;
			public int Experience;
			public string Text, Brain;
			public float Place;
			public bool SpawnsAgent, ClosesOnLoss;
			public int Level;
			public Outcome[] Outcomes;
			public KeyCharacterType Key;
		}

		/// <summary>
		/// An absent outcome gives an empty array. closesOnLoss defaults to spawnsAgent.
		/// </summary>
		static NpcSettings Npc(NPCType type, Kind personality, int experience, string text, float place, bool spawnsAgent,
			Outcome? outcome = null, KeyCharacterType key = KeyCharacterType.None, string brain = null,
			int level = 1, bool? closesOnLoss = null)
		{
			return new NpcSettings
			{
				Type = type, Personality = personality, Experience = experience, Text = text, Place = place, SpawnsAgent = spawnsAgent,
				Outcomes = outcome == null ? new Outcome[0] : new[] { outcome.Value }, Key = key, Brain = brain,
				Level = level, ClosesOnLoss = closesOnLoss ?? spawnsAgent,
			};
		}

		static readonly string[] HotspotNames = { "the desk", "the wardrobe", "the suitcase", "the wall" };

		// A room prefab: its spline, hotspots at distances along it (negative: an eavesdrop spot, listening through the wall), its NPC.
		static GameObject Room(Transform prefabs, string name, AreaType type, NpcSettings npc, params (float at, Clue.ClueTypes clue)[] hotspots)
		{
			// The area name drops the " (level n)" suffix, e.g. "Room 1 (level 2)" becomes "Room
			// 1". A name without " (" makes Substring throw.
			var area = Area(Go(name, prefabs).transform, name.Substring(0, name.IndexOf(" (")), type, RoomLength, RoomCurves, "CameraRoom");
			var controllers = new HotspotController[hotspots.Length];
			for (int i = 0; i < hotspots.Length; i++)
			{
				bool eavesdrop = hotspots[i].at < 0;
				var spot = Go((eavesdrop ? "Eavesdrop " : "Hotspot ") + (i + 1), area.transform);
				spot.transform.localPosition = new Vector3(Mathf.Abs(hotspots[i].at), 0f, 0f);
				if (eavesdrop)
				{
					Go("From", spot.transform);
					// The listening line runs from From to To, one unit deeper in z.
					Go("To", spot.transform).transform.localPosition = new Vector3(0f, 0f, 1f);
				}
				var hotspot = eavesdrop ? spot.AddComponent<EavesdropController>() : spot.AddComponent<HotspotController>();
				// HotspotNames sets the limit: a room with more than four hotspots throws here.
				hotspot.Set("HotspotName", HotspotNames[i]).Set("possibleClueSpawns", new[] { hotspots[i].clue }).Set("canAlwaysBeInteractedWith", true);
				hotspot.InteractionRange = 0.7f;
				controllers[i] = hotspot;
			}
			area.HotspotControllers = controllers;
			area.NPC_Type = npc.Type;
			area.NPC_Personality = npc.Personality;
			// Key NPCs are always level 2, whatever level their settings give.
			area.NPC_Level = npc.Type == NPCType.Key ? 2 : npc.Level;
			area.NPC_ExperienceGain = npc.Experience;
			area.DefaultMood = StatusEffect.StatusType.Neutral;
			area.startSplinePercentage = npc.Place;
			area.SuccesfulOutcomes = npc.Outcomes;
			area.EinherjerSpawnOnEncounterLoss = npc.SpawnsAgent;
			area.DisableNPCAfterEncounterLoss = npc.ClosesOnLoss;
			area.Escapable_Encounters = true;
			area.KeyCharacter = npc.Key;
			area.HasStartDialogue = area.HasEndDialogue = npc.Type == NPCType.Key;
			// Asset names come from the text stem, e.g. GuestIntro or LiftOutroWin. Asset throws
			// when one is missing.
			area.EncounterIntroText = Asset<GeneralLocalizedText>(npc.Text + "Intro");
			area.EncounterOutroWinText = Asset<GeneralLocalizedText>(npc.Text + "OutroWin");
			area.EncounterOutroLossText = Asset<GeneralLocalizedText>(npc.Text + "OutroLoss");
			area.NPC_Brain = npc.Brain == null ? null : Asset<Brain>(npc.Brain);
			return area.gameObject;
		}

		// An AreaController on root with its spline on a child of its own (SplineBridge and GoToSpline clone the spline's object).
		static AreaController Area(Transform root, string name, AreaType type, float length, int curves, string camera)
		{
			var area = root.gameObject.AddComponent<AreaController>();
			area.Set("AreaName", name);
			area.Type = type;
			area.HotspotControllers = new HotspotController[0];
			area.NPC_Type = NPCType.None;
			area.SuccesfulOutcomes = new EncounterOutcome.OutcomeType[0];
			var spline = Add<BezierSpline>("Spline", root);
			// There are curves * 3 + 1 points, evenly spaced along x. The outer spline has 19
			// points 2 apart, and a room has 10 points 1 apart, so every curve is straight.
			spline.points = new Vector3[curves * 3 + 1];
			for (int i = 0; i < spline.points.Length; i++)
				spline.points[i] = new Vector3(length * i / (spline.points.Length - 1), 0f, 0f);
			// There is one mode per curve end, so curves + 1 of them.
			spline.Set("modes", new BezierControlPointMode[curves + 1]);
			spline.CameraSettings = new List<CameraSettings> { Asset<CameraSettings>(camera) };
			spline.CameraStartRange = new List<float> { 0f };
			spline.CameraEndRange = new List<float> { length };
			spline.bridgePointIndices = new List<int>();
			spline.bridges = new List<SplineBridge>();
			spline.AOIs = new List<AOI>(); // places of the AOI_Types kinds: a door at the start, a bed, a window at the end
			// AOI distances are 0.5, 6 and 8.5 for a room, and 0.5, 24 and 35.5 outside. TypeIndex
			// follows the order, 0 to 2.
			foreach (var at in new[] { 0.5f, length * 2f / 3f, length - 0.5f })
				spline.AOIs.Add(new AOI { TypeIndex = spline.AOIs.Count, Distance = at });
			area.Spline = spline;
			return area;
		}

		// The NPC prefab every NPC and agent is instantiated from; its model comes from the NpcGenerationController.
		static GameObject NpcPrefab(Transform prefabs)
		{
			var npc = Go("Procedural NPC", prefabs);
			npc.AddComponent<AnimationEventHandler>().Type = AnimationEventHandler.CharacterType.NPC;
			Add<SpeechBubbleController>("Speech bubble", npc.transform).transform.localPosition = new Vector3(0f, 2.2f, 0f);
			var controller = npc.AddComponent<NPCController>();
			controller.Set("photoCaptureCamera", Add<Camera>("Photo camera", prefabs)).Set("camDat", Asset<SnapShotCameraData>("SnapShotCameraData"));
			return npc;
		}

		// The NPC models (four bodies: 0, 1 male, 2, 3 female, two skins each), the key characters' models
		// (Gunther, Helen, Fenrir, the car's Angrboda, the Einherjar) and the agent's model with its spawn effect.
		public static void NpcModels(NpcGenerationController generation, Transform prefabs)
		{
			var models = new GameObject[4];
			var materials = new Material[8];
			for (int i = 0; i < models.Length; i++)
			{
				models[i] = Model("NPC model " + i, prefabs);
				materials[2 * i] = new Material(Shader.Find("Standard")) { name = "NPC skin " + i + "a" };
				// Model i owns materials 2i and 2i + 1: model 0 gets 0 and 1, model 3 gets 6 and
				// 7.
				materials[2 * i + 1] = new Material(Shader.Find("Standard")) { name = "NPC skin " + i + "b" };
			}
			var keys = new[] { "Jormungandr", "Hel", "Fenris", "Angrboda", "Einherjar" };
			var keyModels = new GameObject[keys.Length];
			for (int i = 0; i < keys.Length; i++)
				keyModels[i] = Model(keys[i] + " model", prefabs);

			var agent = Model("Agent model", prefabs);
			var effect = agent.AddComponent<AgentEffect>();
			effect.Set("spawnEffect", Add<ParticleSystem>("Agent spawn effect", prefabs).gameObject)
				.Set("despawnEffect", Go("Agent despawn effect", prefabs, typeof(ParticleSystem), typeof(ParticleEnd)));
			for (int i = 1; i <= 2; i++)
			{
				var mesh = Go("Mesh " + i, agent.transform);
				mesh.SetActive(false);
				// Fills myMesh1 and myMesh2, both starting hidden.
				effect.Set("myMesh" + i, mesh);
			}
			generation.Set("npcModels", models).Set("npcMaterials", materials).Set("keyCharacterModels", keyModels).Set("agentModel", agent);
		}

		// A character model: animator, the footstep redirect, a skinned body and a limb that knows its root.
		static GameObject Model(string name, Transform prefabs)
		{
			var model = Go(name, prefabs, typeof(Animator), typeof(AnimationEventRedirect), typeof(WalkClip));
			Go("Body", model.transform, typeof(SkinnedMeshRenderer));
			Add<NpcLimb>("Head", model.transform).Root = model.transform;
			return model;
		}
	}
}
