/*
 * Exercises the colouring engine directly, without the start sequence. It covers packing a mesh
 * and its regions to a file and back, the run encoding of region indices, region lookup and
 * filling through the controller, the random-palette experiment, the camera zoom round trip, touch
 * clicks, and fill animation with undo. Scenes are built by hand and advanced one EngineLoop.Frame
 * at a time. Objects are destroyed before the asserts, so a failing assert leaves nothing in the
 * scene.
 */
using System.IO;
using System.Linq;
using Torrotro.Coloring.Assets;
using Torrotro.Coloring.Playing;
using UnityEngine;
using Xunit;

public class ColoringTests {
	[Fact]
	public void PackedMeshWrittenAndReadBackKeepsMeshAndRegions() {
		var mesh = Pictures.Grid(3);
		var regions = MeshAsset.PackRegions(mesh);
		var packed = ScriptableObject.CreateInstance<PackedMesh>();
		packed.Pack(mesh, regions);
		var file = Path.GetTempFileName();
		PackedMesh.Write(packed, file, true);

		var asset = PackedMesh.Read(file).Unpack();
		File.Delete(file);

		// Grid(3) yields nine regions.
		Assert.Equal(9, regions.Length);
		Assert.Equal(mesh.triangles, asset.Mesh.triangles);
		var expected = mesh.vertices;
		var actual = asset.Mesh.vertices;
		Assert.Equal(expected.Length, actual.Length);
		for (int i = 0; i < expected.Length; i++) {
			// The file round trip may move each vertex coordinate by up to 1/64 on either axis,
			// while triangles must come back exactly.
			Assert.InRange(actual[i].x - expected[i].x, -1 / 64f, 1 / 64f);
			Assert.InRange(actual[i].y - expected[i].y, -1 / 64f, 1 / 64f);
		}
		// Unpacked regions come back in ascending order, so each packed region is compared after
		// sorting.
		Assert.Equal(regions.Select(r => r.data.OrderBy(v => v)), asset.Regions.Select(r => r.data.AsEnumerable()));
		// After unpacking, every vertex colour is opaque white.
		Assert.All(asset.Mesh.colors32, c => Assert.Equal(new Color32(255, 255, 255, 255), c));
	}

	[Fact]
	public void PackRegionCollapsesRunsAndUnpackRestoresThem() {
		var packed = ScriptableObject.CreateInstance<PackedMesh>();
		// 9, 3, 5, 4 sort to 3, 4, 5, 9 and collapse into inclusive runs [3,5] and [9,9]; a lone
		// index becomes a run whose ends are equal.
		var runs = packed.PackRegion(new[] { 9, 3, 5, 4 });
		Assert.Equal(new[] { new short[] { 3, 5 }, new short[] { 9, 9 } }, runs);
		// In the flat form, a leading 2 is followed by two start/end pairs, and unpacking from
		// offset 0 expands them back to 3, 4, 5, 9.
		var flat = new short[] { 2, 3, 5, 9, 9 };
		Assert.Equal(new[] { 3, 4, 5, 9 }, packed.UnpackRegion(flat, 0));
	}

	[Fact]
	public void MaskFindsTheRegionUnderAPointAndFillColoursOnlyIt() {
		using (var scene = new Pictures.OnScreen(2)) {
			var controller = scene.Controller;

			// Indices run row by row, with x choosing the column and y the row, so (900, 900) is
			// region 3.
			Assert.Equal(0, controller.GetIndex(new Vector2(100, 100)));
			Assert.Equal(1, controller.GetIndex(new Vector2(900, 100)));
			Assert.Equal(3, controller.GetIndex(new Vector2(900, 900)));
			Assert.Equal(0, controller.GetIndex(new Vector2(100, 511.5f)));
			// A point off the picture, at x -5, gives -1.
			Assert.Equal(-1, controller.GetIndex(new Vector2(-5, 100)));
			Assert.Equal(0f, controller.Progress);

			Assert.True(controller.SetColor(new Vector2(900, 100), Color.red));

			var colors = controller.GetColors();
			Assert.Equal(new Color32(255, 0, 0, 255), colors[1]);
			Assert.All(new[] { 0, 2, 3 }, i => Assert.Equal(new Color32(255, 255, 255, 255), colors[i]));
			// Filling one of four regions raises Progress to 0.25.
			Assert.Equal(0.25f, controller.Progress);
			Assert.Equal(new Color32(255, 0, 0, 255), controller.GetColor(new Vector2(900, 100)));
		}
	}

	[Fact]
	public void TheMeshExperimentColoursRegionsFromARandomPalette() {
		var picture = new GameObject("experiment", typeof(MeshFilter));
		var experiment = picture.AddComponent<MeshExperiment>();
		Prefabs.Set(experiment, "asset", Pictures.Packed(2));
		Prefabs.Set(experiment, "randomColor", true);
		EngineLoop.Frame();
		var colors = picture.GetComponent<MeshFilter>().sharedMesh.colors32;
		Object.DestroyImmediate(picture);

		// Colours are random, so the test only requires at least one vertex that is not white.
		Assert.Contains(colors, c => c.r != 255 || c.g != 255 || c.b != 255);
	}

	[Fact]
	public void ZoomingBackStartsFromTheZoomTheCameraShows() {
		var camera = new GameObject("camera").AddComponent<Camera>();
		var picture = new GameObject("picture");
		var controls = picture.AddComponent<EngineControls>();
		Prefabs.Set(controls, "_camera", camera);
		camera.orthographicSize = 256;

		// Setting the zoom to the value Get reads must leave orthographicSize at 256, so Get and
		// Set agree on the scale.
		controls.Set(controls.Get());
		Object.DestroyImmediate(picture);
		Object.DestroyImmediate(camera.gameObject);

		Assert.Equal(256f, camera.orthographicSize);
	}

	[Fact]
	public void ATouchAreaWithoutDeltasTurnsAPressAndReleaseIntoAClick() {
		var eye = new GameObject("Main Camera") { tag = "MainCamera" };
		eye.transform.position = new Vector3(0, 0, -10);
		eye.AddComponent<Camera>().orthographicSize = 960;
		var area = new GameObject("area", typeof(BoxCollider)).AddComponent<Ui.TouchArea>();
		area.GetComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		area.sendDelta = false;
		var clicks = 0;
		area.onClick = at => clicks++;

		// A press and a release at the same point, with no movement between them, must give
		// exactly one onClick, since sendDelta is off.
		Input.SetPointer(new Vector2(540, 960), TouchPhase.Began);
		EngineLoop.Frame();
		Input.SetPointer(new Vector2(540, 960), TouchPhase.Ended);
		EngineLoop.Frame();
		Object.DestroyImmediate(area.gameObject);
		Object.DestroyImmediate(eye);

		Assert.Equal(1, clicks);
	}
}

/// <summary>
/// Drives History and FloodFill as the use lambda does: History records the tap, and the fill runs
/// only when History accepts it.
/// </summary>
public class FillRulesTests {
	[Fact]
	public void FillAnimationEndsOnTheExactColourAndUndoGoesLastFirst() {
		using (var scene = new Pictures.OnScreen(2)) {
			var controller = scene.Controller;
			var history = new Torrotro.Coloring.Playing.Tools.History(controller);
			var fill = new Torrotro.Coloring.Playing.Tools.FloodFill(controller);
			var left = new Vector2(100, 100);
			var right = new Vector2(900, 100);
			var odd = new Color(0.3f, 0.55f, 0.7f);
			System.Action<Vector2, Color> use = (at, colour) => { if (history.Use(at, colour)) fill.Use(at, colour); };
			// Fifteen frames let the fill animation finish before any colour is read.
			System.Action settle = () => { for (int i = 0; i < 15; i++) EngineLoop.Frame(); };

			use(left, odd); settle();
			use(left, Color.red); settle();
			use(right, Color.blue); settle();
			Assert.Equal((Color32)Color.red, controller.GetColor(new Vector2(150, 150)));
			// Repeating the same colour on the same region is refused, so no undo step is added.
			Assert.False(history.Use(right, Color.blue));

			// Undo returns steps newest first: the right region goes back to white, then the left
			// to the odd colour, then the left to white. The odd colour must come back exactly as
			// Color32.
			foreach (var expected in new[] { (Color32)Color.white, (Color32)odd, (Color32)Color.white }) {
				var item = history.Undo();
				fill.Use(item.Position, item.Previous);
				settle();
				Assert.Equal(expected, controller.GetColor(item.Position));
			}
			// Once the three steps are used up, Undo returns null and Progress is back to 0.
			Assert.Null(history.Undo());
			Assert.Equal(0f, controller.Progress);
		}
	}
}
