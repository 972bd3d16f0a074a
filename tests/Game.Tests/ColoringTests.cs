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

		Assert.Equal(9, regions.Length);
		Assert.Equal(mesh.triangles, asset.Mesh.triangles);
		var expected = mesh.vertices;
		var actual = asset.Mesh.vertices;
		Assert.Equal(expected.Length, actual.Length);
		for (int i = 0; i < expected.Length; i++) {
			Assert.InRange(actual[i].x - expected[i].x, -1 / 64f, 1 / 64f);
			Assert.InRange(actual[i].y - expected[i].y, -1 / 64f, 1 / 64f);
		}
		Assert.Equal(regions.Select(r => r.data.OrderBy(v => v)), asset.Regions.Select(r => r.data.AsEnumerable()));
		Assert.All(asset.Mesh.colors32, c => Assert.Equal(new Color32(255, 255, 255, 255), c));
	}

	[Fact]
	public void PackRegionCollapsesRunsAndUnpackRestoresThem() {
		var packed = ScriptableObject.CreateInstance<PackedMesh>();
		var runs = packed.PackRegion(new[] { 9, 3, 5, 4 });
		Assert.Equal(new[] { new short[] { 3, 5 }, new short[] { 9, 9 } }, runs);
		var flat = new short[] { 2, 3, 5, 9, 9 };
		Assert.Equal(new[] { 3, 4, 5, 9 }, packed.UnpackRegion(flat, 0));
	}

	[Fact]
	public void MaskFindsTheRegionUnderAPointAndFillColoursOnlyIt() {
		var picture = new GameObject("picture", typeof(MeshFilter));
		var eye = new GameObject("camera");
		eye.transform.position = new Vector3(0, 0, -10);
		var camera = eye.AddComponent<Camera>();
		camera.orthographicSize = 512;
		camera.backgroundColor = Color.blue;
		try {
			var canvas = new Canvas(picture.GetComponent<MeshFilter>(), Pictures.Packed(2));
			var controller = new CanvasController(canvas, new CanvasRenderer(camera, new RenderTexture(1024, 1024, 24)));

			Assert.Equal(0, controller.GetIndex(new Vector2(100, 100)));
			Assert.Equal(1, controller.GetIndex(new Vector2(900, 100)));
			Assert.Equal(3, controller.GetIndex(new Vector2(900, 900)));
			Assert.Equal(-1, controller.GetIndex(new Vector2(-5, 100)));
			Assert.Equal(0f, controller.Progress);

			Assert.True(controller.SetColor(new Vector2(900, 100), Color.red));

			var colors = controller.GetColors();
			Assert.Equal(new Color32(255, 0, 0, 255), colors[1]);
			Assert.All(new[] { 0, 2, 3 }, i => Assert.Equal(new Color32(255, 255, 255, 255), colors[i]));
			Assert.Equal(0.25f, controller.Progress);
			Assert.Equal(new Color32(255, 0, 0, 255), controller.GetColor(new Vector2(900, 100)));
		}
		finally {
			Object.DestroyImmediate(picture);
			Object.DestroyImmediate(eye);
		}
	}
}
