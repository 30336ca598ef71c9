// The level, settings and track tools and the scene components no menu or level drives,
// through the host's tools scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Splinecreator;
using UnityEngine;
using wellevio.sound;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// ToolsTests runs against scenes opened through the inherited Load and StartGame. It drives the
/// engine with Engine.Step and Engine.Run and reads results from scene objects, PlayerPrefs and
/// Log. Tests that change the current culture or the zenrara globals put them back in finally
/// blocks, so a failing assertion cannot leak that state into later tests.
/// </summary>
public class ToolsTests : Harness {

	/// <summary>
	/// FindObjectOfType returns the first match or null, and the Assert.Null checks below rely on
	/// that null when nothing of the type is left.
	/// </summary>
	static T Find<T> () where T : Object {
		return Object.FindObjectOfType<T>();
	}

	// The highest world y of a piece's vertices on its far (x > 0) side.
	static float FarEdge (MeshFilter piece) {
		// Keeps the local vertices with x > 0, moves each into world space and takes the largest
		// y. Max throws on an empty sequence, so a piece with no vertex on that side fails the
		// test rather than giving a height.
		return piece.mesh.vertices.Where(v => v.x > 0).Max(v => piece.transform.TransformPoint(v).y);
	}

	static void AssertNear (Vector3 expected, Vector3 actual) {
		// Compares the length of the difference against 1e-3, so a rotation read back as 89.99999
		// still matches 90.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void LevelLayoutLoadsSavesAndClears () {
		Load("tools");
		LevelData level = LevelData.Instance;
		TextAsset layout = Resources.Load<TextAsset>("tools/level");

		level.LoadLevel(layout);
		// GameObject.Find returns the first object with that name, so the layout is expected to
		// place a single Block.
		Transform block = GameObject.Find("Block(Clone)").transform;
		AssertNear(new Vector3(1.5f, 2, 3), block.position);
		AssertNear(new Vector3(0, 90, 0), block.eulerAngles);
		AssertNear(new Vector3(2, 2, 2), block.localScale);
		GenerateTerrain terrain = Find<GenerateTerrain>();
		AssertNear(new Vector3(0, 0, 5), terrain.transform.position);
		MeshFilter[] pieces = terrain.GetComponentsInChildren<MeshFilter>();
		// Far-edge heights of the four terrain pieces, in child order: the ground rises from 0 to
		// 3 and then drops back to 2.
		Assert.Equal(new float[] { 0, 1.5f, 3, 2 }, pieces.Select(FarEdge).ToArray());
		Assert.Equal(8, terrain.GetTrackLength());
		// Each piece's box reaches the next piece.
		for (int i = 0; i < 3; i++) {
			Transform piece = pieces[i].transform, next = pieces[i + 1].transform;
			// Each collision box must be as deep as the distance to the next piece's centre plus a
			// 0.01 overlap, checked to 4 decimals. Pieces 2 apart need a box 2.01 deep. The loop
			// stops before the last piece because it has no next piece.
			Assert.Equal(Vector3.Distance(piece.position, next.position) + 0.01f, piece.FindChild("Collision").GetComponent<BoxCollider>().size.z, 4);
		}

		string saved = level.SaveLevel();
		// The saved text matches the layout file except for the y rotation. That value is written
		// as read back from the transform, so every ",90," in the file is expected as
		// ",90.00001,".
		Assert.Equal(layout.text.Replace(",90,", ",90.00001,"), saved);
		level.ClearLevel();
		Assert.Equal(string.Empty, level.SaveLevel());
		// Loading empty text must add no LevelObject, so a cleared level saves and reloads as
		// nothing.
		level.LoadLevel(string.Empty);
		Assert.Empty(Object.FindObjectsOfType<LevelObject>());
		// A second save of the reloaded text must match the first, so the 90.00001 drift happens
		// once and does not grow.
		level.LoadLevel(saved);
		Assert.Equal(saved, level.SaveLevel());
	}

	// Numbers keep their '.' whatever the device's culture.
	[Fact]
	public void LevelLayoutRoundTripsUnderACommaDecimalCulture () {
		Load("tools");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE uses ',' as its decimal separator. The original culture is kept and restored in
		// finally so later tests are unaffected even when an assertion throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			LevelData level = LevelData.Instance;
			level.LoadLevel(Resources.Load<TextAsset>("tools/level"));
			string saved = level.SaveLevel();
			level.LoadLevel(saved);
			Assert.Equal(saved, level.SaveLevel());
			// The block's x and the second piece's edge must both come back as 1.5, which needs
			// '.' to be both written and read as the decimal point.
			AssertNear(new Vector3(1.5f, 2, 3), GameObject.Find("Block(Clone)").transform.position);
			Assert.Equal(1.5f, FarEdge(Find<GenerateTerrain>().GetComponentsInChildren<MeshFilter>()[1]));
		}
		finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void EnvironmentSettingsApplyOnAwakeAndLightsettingsSwapTheEnvironment () {
		Load("tools");
		Material ground = Resources.Load<Material>("tools/Ground");
		// These fog and Ground values are already in place straight after Load, so they were
		// applied while the scene woke, before the test touched anything.
		Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), RenderSettings.fogColor);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
		Assert.Equal(new Color(1, 0.5f, 0, 1), ground.GetColor("LightColor"));
		Assert.Equal(2, ground.GetFloat("Intensity"));

		LightsettingsManager lights = Find<LightsettingsManager>();
		lights.specificLightSettingsLoad = 1;
		// Index 1 selects EnvironmentB. The one-frame step lets the old environment's destruction,
		// which Unity defers to the end of the frame, take effect before Assert.Single counts the
		// SerializePrefab objects.
		lights.Loading();
		Engine.Step(1f / 60f);
		Assert.Equal("EnvironmentB(Clone)", Find<SerializePrefab>().name);
		Assert.Single(Object.FindObjectsOfType<SerializePrefab>());
		Assert.Equal(new Color(0.5f, 0.25f, 0, 1), RenderSettings.fogColor);
		Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
		Assert.Equal(100, RenderSettings.fogEndDistance);
		// EnvironmentB sets the material's "_Color", while the first environment's checks read
		// "LightColor".
		Assert.Equal(new Color(1, 1, 0, 1), ground.GetColor("_Color"));
		Assert.Equal(0.5f, ground.GetFloat("Intensity"));
	}

	[Fact]
	public void SettingsRoundTripFogAndTwoMaterialProperties () {
		Load("tools");
		Material ground = Resources.Load<Material>("tools/Ground");
		RenderSettings.fog = false;
		RenderSettings.fogColor = new Color(0.125f, 0.25f, 0.5f, 1);
		RenderSettings.fogMode = FogMode.Exponential;
		RenderSettings.fogDensity = 0.75f;
		RenderSettings.fogStartDistance = 5;
		RenderSettings.fogEndDistance = 50;
		RenderSettings.ambientLight = new Color(0.75f, 0.75f, 0.75f, 1);
		ground.SetColor("LightColor", new Color(0, 1, 0, 1));
		ground.SetFloat("Intensity", 3);
		ground.SetColor("_Color", new Color(0.5f, 0, 1, 1));
		// Each writer returns "header@body". Joined with '@', they give header, fog body, header,
		// material body, so the fog body is at index 1 and the material body at index 3.
		string[] written = (ReadWriteSettings.WriteFogSettings() + "@" + ReadWriteSettings.WriteMaterialSettings(new Material[] { ground }, new string[] { "LightColor", "_Color" })).Split('@');

		// Reloading the scene reapplies its own settings as it wakes. The checks below therefore
		// pass only if the two Load calls put the written values back.
		Load("tools");
		ground = Resources.Load<Material>("tools/Ground");
		// The loaders are given only the body part, without its header.
		ReadWriteSettings.LoadFogSettings(written[1]);
		ReadWriteSettings.LoadMaterialSettings(written[3]);
		Assert.False(RenderSettings.fog);
		Assert.Equal(new Color(0.125f, 0.25f, 0.5f, 1), RenderSettings.fogColor);
		Assert.Equal(FogMode.Exponential, RenderSettings.fogMode);
		Assert.Equal(new float[] { 0.75f, 5, 50 }, new float[] { RenderSettings.fogDensity, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance });
		Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), RenderSettings.ambientLight);
		Assert.Equal(new Color(0, 1, 0, 1), ground.GetColor("LightColor"));
		Assert.Equal(3, ground.GetFloat("Intensity"));
		Assert.Equal(new Color(0.5f, 0, 1, 1), ground.GetColor("_Color"));
	}

	// Numbers keep their '.' whatever the device's culture.
	[Fact]
	public void SettingsReadAndWriteUnderACommaDecimalCulture () {
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is switched before Load so that the settings read while the scene wakes are
		// also parsed under de-DE.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Load("tools");
			Material ground = Resources.Load<Material>("tools/Ground");
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), RenderSettings.fogColor);
			Assert.Equal(0.25f, RenderSettings.fogDensity);
			Assert.Equal(2, ground.GetFloat("Intensity"));
			// The shipped settings file splits the same way. The writers must reproduce its fog
			// and material bodies character for character, numbers included.
			string[] file = Resources.Load<TextAsset>("tools/EnvironmentA_settings").text.Split('@');
			Assert.Equal(file[1], ReadWriteSettings.WriteFogSettings().Split('@')[1]);
			Assert.Equal(file[3], ReadWriteSettings.WriteMaterialSettings(new Material[] { ground }, new string[] { "LightColor", "_Color" }).Split('@')[1]);
		}
		finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	// A vertex on the curve, or one unit below it (the pieces' bottom).
	static void AssertOnCurve (float curveHeight, Vector3 v) {
		float d = v.y - curveHeight;
		// A vertex passes when its y is within 1e-4 of the curve height or of one unit below it.
		// With a curve height of 2, y values of 2 and 1 pass and 1.5 fails.
		Assert.True(Mathf.Abs(d) < 1e-4f || Mathf.Abs(d + 1) < 1e-4f, v + " is off the curve at " + curveHeight);
	}

	static Vector3[] WorldVertices (MeshFilter filter) {
		// Reads sharedMesh, so taking the vertices does not create a per-object mesh copy the way
		// MeshFilter.mesh does.
		return filter.sharedMesh.vertices.Select(v => filter.transform.TransformPoint(v)).ToArray();
	}

	[Fact]
	public void TrackIsLaidMouldedCollidedAndBatchedAndTerrainGroups () {
		Load("tools");
		GenerateTrack track = Find<GenerateTrack>();
		Assert.Equal(10, track.trackpieces.Length);
		Assert.Null(Find<TrackPiece>());
		MeshFilter batch = GameObject.Find("Batch").GetComponent<MeshFilter>();
		// The 10 pieces are gone as TrackPiece components and are merged into one batch of 80
		// vertices, which is 10 pieces × 8 vertices each.
		Assert.Equal(80, batch.sharedMesh.vertexCount);
		// Every batched vertex, in world space, must sit on the curve, or one unit below it, at
		// that vertex's own z.
		Assert.All(WorldVertices(batch), v => AssertOnCurve(track.getHeightAtCurveZ(v.z), v));
		GameObject strip = GameObject.Find("Track Collider");
		Assert.Equal(28, strip.layer);
		// The collider strip ends at z 20, the same place as the end point checked below.
		Assert.Equal(20, strip.GetComponent<MeshCollider>().sharedMesh.bounds.max.z);
		TrackInformation info = track.GetComponent<TrackInformation>();
		AssertNear(Vector3.zero, info.startPoint.transform.position);
		AssertNear(new Vector3(0, 0, 20), info.endPoint.transform.position);
		Assert.Equal(2, track.getHeightAtCurveZ(10));

		// The editor's batches hold every piece of its 60, each moulded to its curve.
		MeshFilter[] batches = Object.FindObjectsOfType<MeshFilter>().Where(f => f.name == "TrackBatch").ToArray();
		Assert.Equal(60 * 8, batches.Sum(b => b.sharedMesh.vertexCount));
		// The editor's curve is 0 before z 0 and rises 1 for every 10 in z after it. A vertex at z
		// 25 must sit at y 2.5 or 1.5.
		Assert.All(batches.SelectMany(WorldVertices), v => AssertOnCurve(Mathf.Max(v.z, 0) / 10, v));

		LevelData.Instance.LoadLevel(Resources.Load<TextAsset>("tools/level"));
		Find<GenerateTerrain>().CombineSectionsIntoGroups();
		// Combining the terrain sections removes the GenerateTerrain object itself.
		Assert.Null(Find<GenerateTerrain>());
		MeshCollider[] groups = Object.FindObjectsOfType<MeshCollider>().Where(c => c.transform.parent == null).ToArray();
		// The root-level colliders come out as two groups of 24 and 8 vertices, in the order
		// FindObjectsOfType returns them, and each group is on layer 28.
		Assert.Equal(new int[] { 24, 8 }, groups.Select(c => c.sharedMesh.vertexCount).ToArray());
		Assert.All(groups, c => Assert.Equal(28, c.gameObject.layer));
	}

	// The collider strip keeps to the curve between its points, the peak included.
	[Fact]
	public void TrackColliderFollowsTheCurveHeight () {
		Load("tools");
		GenerateTrack track = Find<GenerateTrack>();
		// Takes the strip's left-edge vertices in mesh order. FindLastIndex below assumes that
		// order runs from low z to high z.
		Vector3[] left = GameObject.Find("Track Collider").GetComponent<MeshCollider>().sharedMesh.vertices.Where(v => v.x < 0).ToArray();
		for (float z = 0; z <= 20; z += 0.25f) {
			// There must be a left vertex at or before z 0. Otherwise the index is -1 and indexing
			// with it throws.
			int i = System.Array.FindLastIndex(left, v => v.z <= z);
			Vector3 a = left[i], b = left[System.Math.Min(i + 1, left.Length - 1)];
			// Interpolates linearly between the two left vertices around z. For a at (z 8, y 1.6)
			// and b at (z 12, y 2.4), z 10 gives t = 0.5 and a height of 2.0. Past the last
			// vertex, a's height is used as is.
			float height = b.z > a.z ? Mathf.Lerp(a.y, b.y, (z - a.z) / (b.z - a.z)) : a.y;
			Assert.True(Mathf.Abs(height - track.getHeightAtCurveZ(z)) < 0.05f, "at " + z + ": " + height);
		}
	}

	[Fact]
	public void CombineChildrenMergesMeshesByMaterial () {
		Load("tools");
		Transform props = GameObject.Find("Props").transform;
		Assert.Equal(2, props.childCount);
		// Both children are merged meshes named "Combined mesh", one for each material.
		MeshFilter[] merged = props.GetComponentsInChildren<MeshFilter>();
		Assert.Equal(new string[] { "Combined mesh", "Combined mesh" }, merged.Select(f => f.name).ToArray());
		MeshFilter shared = merged.Single(f => f.renderer.sharedMaterial.name == "Shared");
		Assert.Equal(16, shared.sharedMesh.vertexCount);
		// The Shared group holds 16 vertices, and its bounds reach (3, 1, 1).
		Assert.Equal(new Vector3(3, 1, 1), shared.sharedMesh.bounds.max);
		Assert.Equal(8, merged.Single(f => f.renderer.sharedMaterial.name == "Own").sharedMesh.vertexCount);
		// One with a mesh of its own keeps its object, its child's mesh merged into its own.
		MeshFilter rock = GameObject.Find("Rock").GetComponent<MeshFilter>();
		Assert.Equal(16, rock.sharedMesh.vertexCount);
		Assert.True(rock.renderer.enabled);
		Assert.Equal(0, rock.transform.childCount);
	}

	[Fact]
	public void AudioFollowsTheMasterVolumeAndMuteAndSpeechPlaysUnlessMuted () {
		Load("tools");
		AudioSource music = GameObject.Find("Music").audio;
		AudioSource[] ambience = GameObject.Find("Ambience").GetComponents<AudioSource>();
		// These are the starting volumes, before the ratios change.
		Assert.Equal(0.5f, music.volume);
		Assert.All(ambience, a => Assert.Equal(0.25f, a.volume));
		music.GetComponent<CompliantAudioSource>().selfVolumeRatio = 0.5f;
		Find<CompliantMultiAudioSources>().selfVolumeRatio = 1;
		Engine.Step(1f / 60f);
		// Both new volumes are the ratio times 0.5: 0.5 × 0.5 = 0.25 for the music and 1 × 0.5 =
		// 0.5 for the ambience. The one-frame step is needed before they appear.
		Assert.Equal(0.25f, music.volume);
		Assert.All(ambience, a => Assert.Equal(0.5f, a.volume));
		AudioManager manager = AudioManager.Instance;
		manager.SetMute(true);
		Assert.True(manager.mute);
		Assert.Equal(0, manager.audio.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("AudioManager.on"));
		manager.SetMute(false);
		Assert.Equal(1, manager.audio.volume);

		// The sound buttons play their clip on SoundManager's SFX channel, and stop it; a stop before
		// any sound played does no harm.
		SoundManager sound = SoundManager.Instance;
		// A stop before any play must log no exception.
		Click("StopSound");
		Assert.DoesNotContain("Exception", Log.ToString());
		// UIClick.Send reports whether the click was taken. Disabled buttons elsewhere in these
		// tests return false.
		Assert.True(UIClick.Send(GameObject.Find("PlaySound")));
		AudioSource sfx = GameObject.Find("SFX Channel 1").audio;
		Assert.True(sfx.isPlaying && sfx.clip.name == "click");
		Click("StopSound");
		// A stop both halts the channel and clears its clip.
		Assert.False(sfx.isPlaying || sfx.clip != null);
		// The music mute leaves the effects as they are; the effects mute silences them.
		sound.ToggleMuteMusic();
		Click("PlaySound");
		// With only the music muted, the effect still plays at full volume.
		Assert.Equal(1f, sfx.volume);
		sound.ToggleMuteSFX();
		Assert.True(UIClick.Send(GameObject.Find("PlaySound")));
		// After the effects mute, every source under SoundManager reads volume 0.
		Assert.All(sound.GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0f, a.volume));
		sound.ToggleMuteAll();
		// A second track without a fade replaces the first; one stopped without a fade plays again
		// when asked; a delayed effect starts after its delay.
		AudioClip first = new AudioClip { name = "first" }, second = new AudioClip { name = "second" };
		sound.PlaySound(first, SoundManager.SoundType.Music);
		sound.PlaySound(second, SoundManager.SoundType.Music);
		AudioSource track = GameObject.Find("Music Channel 1").audio;
		Assert.True(track.isPlaying && track.clip == second);
		sound.StopSound(second);
		sound.PlaySound(second, SoundManager.SoundType.Music);
		Assert.True(track.isPlaying && track.clip == second);
		Engine.Run(1f);
		// The fifth argument is the 2 s delay. Running 2.5 s passes it, and the clip is then
		// playing on SFX Channel 1.
		sound.PlaySound(first, SoundManager.SoundType.SFX, 1f, 0f, 2f);
		Engine.Run(2.5f);
		Assert.True(sfx.isPlaying && sfx.clip == first);

		// A cutscene's speech, with the persistent UI's sound manager.
		StartGame();
		Load("cutscene1a");
		Engine.Run(0.6f);
		AudioSource speech = GameObject.Find("SpeechAudioSource").audio;
		Assert.True(speech.isPlaying);
		Assert.Equal("cutscene1a_0", speech.clip.name);
		// After StartGame, SoundManager.Instance is the persistent UI's manager. Muting it leaves
		// the reloaded cutscene's speech source with no clip at all.
		SoundManager.Instance.ToggleMuteAll();
		Load("cutscene1a");
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("SpeechAudioSource").audio.clip);
	}

	[Fact]
	public void SceneEffectsChangeTheToolsScene () {
		Load("tools");
		LanesManager lanes = GameManager.Instance.lanesmanager;
		// A tap at the screen centre followed by 1.5 s of running moves the scene on before its
		// effects are read.
		Input.QueueTap(new Vector2(Screen.width / 2, Screen.height / 2));
		Engine.Run(1.5f);

		Vector3 ahead = lanes.GetWayPointAheadOfCurrentWaypoint(0, 4);
		// The mist hangs 3 units above the waypoint 4 ahead of lane 0's current one.
		AssertNear(ahead + new Vector3(0, 3, 0), GameObject.Find("Mist").transform.position);
		AssertNear(new Vector3(0, 5, 4), GameObject.Find("Shadow").transform.position);
		// The spinner turns 90 degrees per second of Time.time. eulerAngles wraps at 360, so this
		// check holds only while Time.time is under 4 s.
		Assert.Equal(90 * Time.time, GameObject.Find("Spinner").transform.eulerAngles.y, 2);
		Assert.Equal(2 * Time.time, GameObject.Find("Mover").transform.position.z, 3);
		// UVScrolling follows Time.fixedTime, while the Signal below follows Time.time. Checking
		// one against the other's clock would fail at 4 decimals.
		Assert.Equal(0.5f * Time.fixedTime, Find<UVScrolling>().scrollingMaterial.mainTextureOffset.x, 4);
		Assert.Equal(0.5f * Time.time, GameObject.Find("Signal").renderer.material.mainTextureOffset.x, 4);
		Assert.Equal(15, GameObject.Find("Blur").renderer.material.GetFloat("_blurSizeXY"));
		// The light's origin, doubled, lands on the right edge of its 80 wide box.
		Matrix4x4 light = ((Dictionary<string, Matrix4x4>)typeof(Shader).GetField("globalMatrices", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))["_LightMatrixe0"];
		Assert.Equal(1, light.MultiplyPoint(Vector3.zero).x, 4);
		Assert.DoesNotContain(Vector3.one, GameObject.Find("Wobble").GetComponent<MeshFilter>().sharedMesh.vertices);
		Renderer sparks = GameObject.Find("Sparks").renderer;
		// The sorting layer name and sorting order are joined into one string: "Foreground" and 3.
		Assert.Equal("Foreground3", sparks.sortingLayerName + sparks.sortingOrder);
		GameObject triggerbox = GameObject.Find("Triggerbox");
		Assert.Null(triggerbox.renderer);
		Assert.Null(triggerbox.GetComponent<MeshFilter>());
		// The trigger box keeps only its collider; its renderer and mesh filter are removed.
		Assert.NotNull(triggerbox.collider);
		Assert.False(GameObject.Find("Button").GetComponent<UIButton>().isEnabled);
		UILabel fps = GameObject.Find("FPS").GetComponent<UILabel>();
		// At 1/60 s steps, the label shows 60 with two decimals and is coloured green.
		Assert.Equal("60.00 FPS", fps.text);
		Assert.Equal(Color.green, fps.color);
		Camera viewport = GameObject.Find("Viewport").camera;
		// Each value is rounded to 4 decimals to absorb float error. The viewport covers the
		// centre quarter of the screen with an orthographic size of 5.
		Assert.Equal(new float[] { 0.25f, 0.25f, 0.5f, 0.5f, 5 }, new float[] { viewport.rect.x, viewport.rect.y, viewport.rect.width, viewport.rect.height, viewport.orthographicSize }.Select(f => (float)Math.Round(f, 4)));
		Assert.Equal(7, GameObject.Find("UICamera").camera.orthographicSize);

		// Lightning flashes the cookie light, then fades it back.
		Light cookie = Find<Light>();
		Assert.True(RunUntil(() => cookie.intensity == 6, 3000));
		// After the flash reaches 6, the intensity must drop below 6 while staying above 1.
		Assert.True(RunUntil(() => cookie.intensity < 6 && cookie.intensity > 1));
		Assert.Contains("Quality level: 0", Log.ToString());
		foreach (string report in new[] { "start App Name, counter appname.appstart.page", "view name", "event start game {game_start=main}", "event select_message_back game {device_hardware=PC, device_software=" }) {
			Assert.Contains("analytics: " + report, Log.ToString());
		}
		// The button ran the tools, the last loading environment 1.
		Assert.Contains("Environment 1 (EnvironmentB): Fogsettings@True#0.5,0.25,0,1#3#0.5#20#100", Log.ToString());
		Assert.DoesNotContain("Exception", Log.ToString());
	}

	[Fact]
	public void MenuBackgroundHowlsAnimatesAndSlidesWithTheMenusAndInstructionsShowTheMobileImages () {
		// Set before StartGame so the game starts with Android as its platform, which is why the
		// instructions below show the mobile images.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		StartGame();
		ParticleSystem breath = GameObject.Find("BreathParticles").particleSystem;
		Assert.True(RunUntil(() => breath.isPlaying));
		Assert.True(GameObject.Find("Wolf").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HowlTrigger"));
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "howl");
		Engine.Run(1.5f);
		// The bird's random Delay lies between 0.001 and 2.
		Assert.InRange(GameObject.Find("Bird 0").GetComponent<Animator>().GetFloat("Delay"), 0.001f, 2);

		Transform camera = GameObject.Find("Background Camera").transform;
		UIClick.Send(GameObject.Find("Story"));
		// 1.2 s lets the background camera finish its slide to x 5. Back slides it home to 0 in
		// the same time.
		Engine.Run(1.2f);
		Assert.Equal(5, camera.position.x, 3);
		UIClick.Send(GameObject.Find("Back"));
		Engine.Run(1.2f);
		Assert.Equal(0, camera.position.x, 3);

		UIClick.Send(GameObject.Find("InstructionsMobile"));
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("Mobile"));
		Assert.Null(GameObject.Find("Desktop"));
		Assert.True(GameObject.Find("Prev").GetComponent<UIButton>().isEnabled && GameObject.Find("Next").GetComponent<UIButton>().isEnabled);
	}

	// The camera's turn over each of the next frames, in degrees.
	static float[] Turns (Transform camera, int frames) {
		// Each entry is the angle between the rotations before and after one 1/60 s step.
		float[] turns = new float[frames];
		for (int i = 0; i < frames; i++) {
			Quaternion before = camera.rotation;
			Engine.Step(1f / 60f);
			turns[i] = Quaternion.Angle(before, camera.rotation);
		}
		return turns;
	}

	// In the endless run: the camera behind and right of the wolf by its lane, shaken for a moment,
	// lowered onto the wolf at the end, grey in story level 7; the wolf's particles and a power-up
	// trail on the wolf.
	[Fact]
	public void GameCameraFollowsShakesEndsAndGreysLevelSevenAndWolfEffectsFollowTheWolf () {
		// A fixed seed makes the run's random draws repeat from one test run to the next.
		UnityEngine.Random.seed = 1;
		Load("game_endless");
		Engine.Run(1.5f);
		Transform camera = CameraControl.Instance.transform;
		Player wolf = GameManager.Instance.player;
		// The camera sits between 6 and 6.5 in x, 4.5 to 5.5 above the wolf and 5 to 6 behind it.
		Assert.InRange(camera.position.x, 6, 6.5f);
		Assert.InRange(camera.position.y - wolf.transform.position.y, 4.5f, 5.5f);
		Assert.InRange(wolf.transform.position.z - camera.position.z, 5, 6);
		Wolfparticles particles = GameManager.Instance.wolfparticles;
		Assert.True(particles.runParticles.activeSelf);
		Assert.Equal(wolf.transform.position, particles.transform.position);
		PowerupTrails trails = GameManagerEndless.Instance.collectionmanager.poweruptrails;
		trails.StartTrail(3);
		Engine.Step(1f / 60f);
		// StartTrail(3) switches on only the supersense trail, which is at index 2 in this list,
		// so the argument is not a position in it.
		Assert.Equal(new bool[] { false, false, true, false }, new GameObject[] { trails.shieldTrail, trails.moonpathTrail, trails.supersenseTrail, trails.multiplierTrail }.Select(t => t.activeSelf));
		Assert.Equal(wolf.transform.position, trails.transform.position);
		trails.StopTrail();

		// Calm frames turn less than 0.05 degrees. The shake turns more than 0.5 within 18 frames
		// and is over by then, since the next 10 frames are calm again.
		Assert.True(Turns(camera, 10).Max() < 0.05f);
		CameraControl.Instance.Shake();
		Assert.True(Turns(camera, 18).Max() > 0.5f);
		Assert.True(Turns(camera, 10).Max() < 0.05f);

		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		Input.QueueSwipe(centre, centre - new Vector2(300, 0), 5);
		Engine.Run(2);
		Assert.Equal(0, wolf.currentLane);
		// Moving to lane 0 shifts the camera about one unit, to x 5 to 5.5.
		Assert.InRange(camera.position.x, 5, 5.5f);

		CameraControl.Instance.EndGameMode(0);
		Engine.Run(2);
		Assert.InRange(camera.position.y - wolf.transform.position.y, 2, 3);
		// At the end, the camera is 2 to 3 above the wolf and points within 5 degrees of it.
		Assert.True(Vector3.Angle(camera.forward, wolf.transform.position - camera.position) < 5);

		// Story level 7 is grey, with its particles on.
		zenrara.Globals.gameMode = zenrara.Globals.GameMode.story;
		zenrara.Globals.levelID = 7;
		try {
			Load("storymode_level7");
			Assert.True(CameraControl.Instance.effect.enabled);
			Assert.True(CameraControl.Instance.particle.gameObject.activeSelf);

			// The Follow level's camera stands further out, at the offset setWolfPos gives it.
			zenrara.Globals.levelID = 4;
			Load("storymode_level4");
			Engine.Run(3f);
			// The offset is (8, 4.5, -4), and after 3 s the camera's x is within 0.5 of 8.
			Assert.Equal(new Vector3(8f, 4.5f, -4f), CameraControl.Instance.offset);
			Assert.InRange(CameraControl.Instance.transform.position.x, 7.5f, 8.5f);
		}
		finally {
			// The globals go back to the wolfout mode and level -1 so that later tests load the
			// default mode.
			zenrara.Globals.gameMode = zenrara.Globals.GameMode.wolfout;
			zenrara.Globals.levelID = -1;
		}
	}
}
