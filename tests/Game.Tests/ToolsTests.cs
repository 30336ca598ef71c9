// Issue F: the level, settings and track tools and the scene components no menu or level drives,
// through the host's tools scene.
using System.Globalization;
using System.Linq;
using Splinecreator;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ToolsTests : Harness {

	static T Find<T> () where T : Object {
		return Object.FindObjectOfType<T>();
	}

	// The highest world y of a piece's vertices on its far (x > 0) side.
	static float FarEdge (MeshFilter piece) {
		return piece.mesh.vertices.Where(v => v.x > 0).Max(v => piece.transform.TransformPoint(v).y);
	}

	static void AssertNear (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void LevelLayoutLoadsSavesAndClears () {
		Load("tools");
		LevelData level = LevelData.Instance;
		TextAsset layout = Resources.Load<TextAsset>("tools/level");

		level.LoadLevel(layout);
		Transform block = GameObject.Find("Block(Clone)").transform;
		AssertNear(new Vector3(1.5f, 2, 3), block.position);
		AssertNear(new Vector3(0, 90, 0), block.eulerAngles);
		AssertNear(new Vector3(2, 2, 2), block.localScale);
		GenerateTerrain terrain = Find<GenerateTerrain>();
		AssertNear(new Vector3(0, 0, 5), terrain.transform.position);
		MeshFilter[] pieces = terrain.GetComponentsInChildren<MeshFilter>();
		Assert.Equal(new float[] { 0, 1.5f, 3, 2 }, pieces.Select(FarEdge).ToArray());
		Assert.Equal(8, terrain.GetTrackLength());

		string saved = level.SaveLevel();
		Assert.Equal(layout.text.Replace(",90,", ",90.00001,"), saved);
		level.ClearLevel();
		Assert.Empty(Object.FindObjectsOfType<LevelObject>());
		level.LoadLevel(saved);
		Assert.Equal(saved, level.SaveLevel());
	}

	// Numbers keep their '.' whatever the device's culture.
	[Fact]
	public void LevelLayoutRoundTripsUnderACommaDecimalCulture () {
		Load("tools");
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			LevelData level = LevelData.Instance;
			level.LoadLevel(Resources.Load<TextAsset>("tools/level"));
			string saved = level.SaveLevel();
			level.LoadLevel(saved);
			Assert.Equal(saved, level.SaveLevel());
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
		Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), RenderSettings.fogColor);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
		Assert.Equal(new Color(1, 0.5f, 0, 1), ground.GetColor("LightColor"));
		Assert.Equal(2, ground.GetFloat("Intensity"));

		LightsettingsManager lights = Find<LightsettingsManager>();
		lights.specificLightSettingsLoad = 1;
		lights.Loading();
		Engine.Step(1f / 60f);
		Assert.Equal("EnvironmentB(Clone)", Find<SerializePrefab>().name);
		Assert.Single(Object.FindObjectsOfType<SerializePrefab>());
		Assert.Equal(new Color(0.5f, 0.25f, 0, 1), RenderSettings.fogColor);
		Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
		Assert.Equal(100, RenderSettings.fogEndDistance);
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
		string[] written = (ReadWriteSettings.WriteFogSettings() + "@" + ReadWriteSettings.WriteMaterialSettings(new Material[] { ground }, new string[] { "LightColor", "_Color" })).Split('@');

		Load("tools");
		ground = Resources.Load<Material>("tools/Ground");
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
}
