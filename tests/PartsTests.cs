/*
 * Checks the game's components that need no full scene, one at a time. Each test builds a level 0
 * from a lambda through Scene, which loads it and runs one frame so Awake and Start have run. Then
 * it asserts on objects it kept from the builder. All tests share the stubs' static state, such as
 * Engine.objects, Screen and LiveObject.isCreated. That is why the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The parts that need no scene, each built as the host would and run by Engine.Frame.
public class PartsTests
{
	static void Scene (Action build)
	{
		Engine.levels = new Action[] { build };
		// Load drops every object not kept, so objects from earlier tests are gone unless they
		// were marked DontDestroyOnLoad.
		Engine.Load(0);
		Engine.Frame(1 / 60f);
	}

	[Fact]
	public void PoolingManagerHandsOutPooledCopiesOrFreshOnesAndTakesThemBack ()
	{
		Scene(() => { });
		// Counted before the pool fills, so Skip(kept) yields just the pool's copies. Prefab
		// itself adds nothing to the scene.
		int kept = Engine.objects.Count;
		Transform prefab = Engine.Prefab("Ball").transform;
		PoolingManager pool = new PoolingManager();
		pool.AddObjects(new Transform[] { prefab }, new int[] { 2 });
		List<GameObject> copies = Engine.objects.Skip(kept).ToList();
		Assert.Equal(2, copies.Count);
		Assert.All(copies, g => Assert.False(g.activeSelf));

		Transform a = pool.Instantiate(prefab);
		Transform b = pool.Instantiate(prefab);
		// Both pooled copies are out now. The test expects a new active object from outside the
		// pool.
		Transform fresh = pool.Instantiate(prefab);
		Assert.Equal(copies.Select(g => g.transform).OrderBy(t => t.name), new[] { a, b }.OrderBy(t => t.name));
		Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf && fresh.gameObject.activeSelf);
		Assert.DoesNotContain(fresh.gameObject, copies);
		// The test expects that object's name to be its instance ID as text.
		Assert.Equal(string.Empty + fresh.GetInstanceID(), fresh.name);

		pool.Destroy(a);
		Assert.False(a.gameObject.activeSelf);
		// A returned copy is expected to go inactive and be the next one handed out.
		Assert.Same(a, pool.Instantiate(prefab));
	}

	[Theory]
	[InlineData(960, 640, 2, "large")]
	[InlineData(480, 320, 1, "small")]
	public void AdjustGUIScalesInsetsAndOffsetsAndPicksTheFonts (int width, int height, float mult, string fonts)
	{
		Screen.width = width;
		Screen.height = height;
		GUITexture texture = null;
		GUIText number = null, text = null;
		Scene(() =>
		{
			texture = new GameObject("Back").AddComponent<GUITexture>();
			texture.pixelInset = new Rect(10, 20, 30, 40);
			number = new GameObject("ScoreText").AddComponent<GUIText>();
			number.pixelOffset = new Vector2(10, -10);
			text = new GameObject("GameOverText").AddComponent<GUIText>();
			text.pixelOffset = new Vector2(-5, 15);
			AdjustGUI adjust = new GameObject("GUI").AddComponent<AdjustGUI>();
			adjust.TextureArray = new GUITexture[] { texture };
			adjust.NumberTextArray1 = new GUIText[] { number };
			adjust.StringTextArray2 = new GUIText[] { text };
			adjust.numberFont1 = new Font { name = "number small" };
			adjust.numberFont2 = new Font { name = "number large" };
			adjust.stringFont1 = new Font { name = "string small" };
			adjust.stringFont2 = new Font { name = "string large" };
		});

		Assert.Equal(new Rect(10 * mult, 20 * mult, 30 * mult, 40 * mult), texture.pixelInset);
		Assert.Equal(new Vector2(10 * mult, -10 * mult), number.pixelOffset);
		Assert.Equal(new Vector2(-5 * mult, 15 * mult), text.pixelOffset);
		Assert.Equal("number " + fonts, number.font.name);
		Assert.Equal("string " + fonts, text.font.name);
	}

	[Fact]
	public void AkCanvasScalerRescalesAndShiftsOutwardInEachMode ()
	{
		// Against the 480x320 reference, this screen's ratios are 2 for width and 1.5 for height.
		Screen.width = 960;
		Screen.height = 480;
		var expected = new Dictionary<UiScaleMode, (float x, float y, float sx, float sy)>
		{
			{ UiScaleMode.MatchWidth, (400, 140, 2, 2) },
			{ UiScaleMode.MatchHeight, (410, 150, 1.5f, 1.5f) },
			{ UiScaleMode.Stretch, (400, 150, 2, 1.5f) },
		};
		foreach (var mode in expected)
		{
			RectTransform[] children = null;
			// Every mode gets a freshly loaded scene, so the previous mode's children are gone.
			Scene(() =>
			{
				AkCanvasScaler scaler = new GameObject("Canvas").AddComponent<AkCanvasScaler>();
				scaler.UI_SCALE_MODE = mode.Key;
				scaler.referenceResolution = new Vector2(480, 320);
				children = new Vector2[] { new Vector2(-200, 0), new Vector2(200, 0), new Vector2(0, 100), new Vector2(0, -100) }.Select(p =>
				{
					RectTransform child = new GameObject("Child").AddComponent<RectTransform>();
					child.anchoredPosition = p;
					child.sizeDelta = new Vector2(40, 40);
					child.parent = scaler.transform;
					return child;
				}).ToArray();
			});

			var (x, y, sx, sy) = mode.Value;
			Assert.Equal(new[] { new Vector2(-x, 0), new Vector2(x, 0), new Vector2(0, y), new Vector2(0, -y) }, children.Select(c => c.anchoredPosition));
			Assert.All(children, c => Assert.Equal(new Vector3(sx, sy, 1), c.localScale));
		}
	}

	[Fact]
	public void LiveObjectKeepsTheFirstAcrossLevelLoadsAndLaterCopiesGo ()
	{
		// Reset because an earlier test may have left it set.
		LiveObject.isCreated = false;
		Scene(() => new GameObject("Live").AddComponent<LiveObject>());
		GameObject first = GameObject.Find("Live");

		Application.LoadLevel(0);
		// The first frame ends by loading level 0 again, which adds a second "Live". The next
		// frame runs that copy's Awake and Start.
		Engine.Frame(1 / 60f);
		Engine.Frame(1 / 60f);

		Assert.Equal(new[] { first }, Engine.objects.Where(g => g.name == "Live"));
	}

	[Fact]
	public void RotateTurnsBySpeedEachFrameAboutItsAxis ()
	{
		Rotate rotate = null;
		Scene(() =>
		{
			rotate = new GameObject("Play").AddComponent<Rotate>();
			rotate.rotationAxis = new Vector3(0, 1, 1);
			rotate.speed = 3;
		});
		Engine.Frame(1 / 60f);
		Engine.Frame(1 / 60f);

		// There are three Updates, one in Scene and two here, at speed 3 about (0, 1, 1). That
		// gives 9 on y and z, so the test expects a fixed turn per frame with no deltaTime.
		Assert.Equal(new Vector3(0, 9, 9), rotate.transform.eulerAngles);
	}
}
