/*
 * Converts a 2D mesh to compact arrays and back. Vertex x and y become 16-bit fixed-point values,
 * triangles stay as ints, and each region's vertex indices are stored as runs of consecutive
 * indices. Pack fills the arrays from a Mesh, Archive and Write turn them into bytes, Read and
 * Unarchive rebuild them from a file, and Unpack produces a new MeshAsset. The four private arrays
 * are the shared state, and Pack or Unarchive must fill them before Size, Archive or Unpack is
 * used.
 */
using System;
using UnityEngine;

namespace Torrotro.Coloring.Assets {

    public class PackedMesh : ScriptableObject {
        [HideInInspector] private short[] _x;
        [HideInInspector] private short[] _y;
        [HideInInspector] private int[] _triangles;
        /// <summary>
        /// Layout: the region count, then for each region its run count followed by first,last
        /// pairs. For example, one region {4,5,6,9} is stored as 1, 2, 4, 6, 9, 9.
        /// </summary>
        [HideInInspector] private short[] _regions;

        public void Pack(MeshAsset asset) {
            Pack(asset.Mesh, asset.Regions);
        }

        public void Pack(Mesh mesh, Region[] regions = null) {
            var t = Time.realtimeSinceStartup;

            _x = new short[mesh.vertexCount];
            _y = new short[mesh.vertexCount];
            _triangles = mesh.triangles;

            var vertices = mesh.vertices;

            var max = -1f;
            for (int i = 0, len = vertices.Length; i < len; i++)
                max = Mathf.Max(vertices[i].x, max);

            float scale = 1f;
            // The largest x picks the scale. Near 512 it stays 1; near 341 it becomes 1.50001,
            // since 341 × 1.50001 ≈ 511.5; anything else, including an empty mesh where max stays
            // -1, keeps 1.
            if (Math.Abs(max - 512f) < 1f) {
                scale = 1f;
            }else if (Mathf.Abs(max-341f) < 1f) {
                scale = 1.50001f;
            }

            for (int i = 0, len = vertices.Length; i < len; i++) {
                var vertex = vertices[i];
                _x[i] = PackFloat(vertex.x, scale);
                _y[i] = PackFloat(vertex.y, scale);
            }

            if (regions != null) {
                var data = new System.Collections.Generic.List<short>();
                // Counts and run bounds are stored as short, so this format holds only values up
                // to 32767.
                data.Add((short)regions.Length);
                for (int i = 0, len = regions.Length; i < len; i++) {
                    var region = PackRegion(regions[i].data);
                    data.Add((short)region.Length);

                    for (int j = 0, jLen = region.Length; j < jLen; j++) {
                        data.Add(region[j][0]);
                        data.Add(region[j][1]);
                    }
                }
                _regions = data.ToArray();
            }
            else {
                // Without regions, an empty array is stored and the archive carries zero region
                // shorts.
                _regions = new short[0];
            }

            D.Log("Packing: " + (Time.realtimeSinceStartup - t) + "s");

            var before = (float)(mesh.vertexCount * 59);
            var after = this.Size();
            D.Log("Vertices:" + _x.Length + " Regions:"+_regions.Length);
            D.Log("Before: ~" + before + " After:" + after + " = " + Mathf.Round((after / before) * 100) + "%");
        }

        /// <summary>
        /// Size in bytes: 2 per coordinate short, 4 per triangle index and 2 per region short.
        /// </summary>
        private int Size() {
            return _x.Length * 2 + _y.Length * 2 + _triangles.Length * 4 + _regions.Length * 2;
        }

        /// <summary>
        /// Sorts a copy of the indices and collapses consecutive runs into [first,last] pairs; for
        /// example, {9,4,5,6} becomes [4,6],[9,9]. A duplicate breaks a run because the difference
        /// is 0, so {3,3} gives [3,3],[3,3]. An empty region throws at list[0].
        /// </summary>
        public short[][] PackRegion(int[] region) {
            var list = new System.Collections.Generic.List<int>(region);
            list.Sort();

            var result = new System.Collections.Generic.List<short[]>();

            var current = new short[2];
            var index = (short)list[0];
            current[0] = index;

            for (int i = 1, len = list.Count; i < len; i++) {
                var next = (short)list[i];
                if (next - index != 1) {
                    current[1] = index;
                    result.Add(current);
                    current = new short[2];
                    current[0] = next;
                }
                index = next;
            }
            current[1] = index;
            result.Add(current);

            return result.ToArray();
        }

        /// <summary>
        /// cursor points at a region's run count, and each following pair expands to first through
        /// last inclusive. For example, at cursor 1 in {1,2,4,6,9,9} the method returns 4,5,6,9.
        /// </summary>
        public int[] UnpackRegion(short[] region, int cursor) {
            var result = new System.Collections.Generic.List<int>();
            var count = region[cursor];

            for (int i = 0; i < count; i++) {
                int first = region[cursor + i * 2 + 1];
                var last = region[cursor + i * 2 + 2] + 1;

                for (; first < last; first++) {
                    result.Add(first);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Byte layout: a leading byte 1, the vertex count as an int, all x shorts then all y
        /// shorts, the triangle count and its ints, then the region count and its shorts.
        /// Buffer.BlockCopy copies raw memory, so the byte order is the machine's, matching
        /// BitConverter in Unarchive. For example, 4 vertices, 9 triangle indices and 4 region
        /// shorts take 1+20+40+12 = 73 bytes.
        /// </summary>
        public byte[] Archive() {
            var length = sizeof(byte) + (sizeof(int) + _x.Length * 2 + _y.Length * 2) + (sizeof(int) + _triangles.Length * 4) + (sizeof(int) + _regions.Length * 2);

            var bytes = new byte[length];
            bytes[0] = 1;
            Buffer.BlockCopy(new[] { _x.Length }, 0, bytes, sizeof(byte), sizeof(int));
            var c = sizeof(byte) + sizeof(int);
            Buffer.BlockCopy(_x, 0, bytes, c, _x.Length * 2);
            c += _x.Length * 2;
            Buffer.BlockCopy(_y, 0, bytes, c, _y.Length * 2);
            c += _y.Length * 2;
            Buffer.BlockCopy(new int[] { _triangles.Length }, 0, bytes, c, sizeof(int));
            c += sizeof(int);
            Buffer.BlockCopy(_triangles, 0, bytes, c, _triangles.Length * 4);
            c += _triangles.Length * 4;
            Buffer.BlockCopy(new int[] { _regions.Length }, 0, bytes, c, sizeof(int));
            c += sizeof(int);
            Buffer.BlockCopy(_regions, 0, bytes, c, _regions.Length * 2);
            return bytes;
        }

        /// <summary>
        /// Reads the Archive layout into this instance, ignoring the leading byte. The y values
        /// start right after the x block, at offset 5 + length*2.
        /// </summary>
        public PackedMesh Unarchive(byte[] bytes) {
            var length = BitConverter.ToInt32(bytes, 1);
            _x = new short[length];
            _y = new short[length];

            for (int i = 0; i < length; i++) {
                _x[i] = BitConverter.ToInt16(bytes, sizeof(byte) + sizeof(int) + i * 2);
                _y[i] = BitConverter.ToInt16(bytes, sizeof(byte) + sizeof(int) + (length + i) * 2);
            }

            // Skips the leading byte, the count and both coordinate blocks.
            var c = (sizeof(byte) + sizeof(int)) + (length * 2 * 2);
            length = BitConverter.ToInt32(bytes, c);
            _triangles = new int[length];
            c += sizeof(int);
            for (int i = 0; i < length; i++) {
                _triangles[i] = BitConverter.ToInt32(bytes, c + i * 4);
            }
            c += length * 4;

            length = BitConverter.ToInt32(bytes, c);
            _regions = new short[length];
            c += sizeof(int);
            for (int i = 0; i < length; i++) {
                _regions[i] = BitConverter.ToInt16(bytes, c + i * 2);
            }

            return this;
        }

        /// <summary>
        /// Unless isFile is set, path is treated as a folder and the file is named after the asset
        /// with a _vector.bytes suffix.
        /// </summary>
        public static void Write(PackedMesh packed, string path, bool isFile = false) {
            if (!isFile) {
                // A missing trailing slash is added first; for example, folder out with an asset
                // named mesh gives out/mesh_vector.bytes. An empty path throws here.
                if (path[path.Length - 1] != '/') path += '/';
                path += packed.name + "_vector.bytes";
            }

            // File.Create replaces any existing file at this path.
            var filestream = System.IO.File.Create(path);
            var bytes = packed.Archive();
            filestream.Write(bytes, 0, bytes.Length);
            filestream.Close();
        }

        public static void TestWrite(string path) {
            // Writes a fixed four-vertex sample named test into the folder as test_vector.bytes,
            // which is 73 bytes by the Archive layout.
            var packed = new PackedMesh() {
                _x = new short[] { 1, 2, 3, 4 },
                _y = new short[] { 5, 6, 7, 8 },
                _triangles = new int[] { 0, 1, 2, 1, 2, 3, 3, 4, 1 },
                _regions = new short[] { 1, 2, 3, 4 },
                name = "test"
            };
            PackedMesh.Write(packed, path);
        }

        /// <summary>
        /// Joins the values, each followed by a space, for logging; an empty array gives an empty
        /// string.
        /// </summary>
        private static string ParseInt(int[] array) {
            var result = string.Empty;
            for (int i = 0, len = array.Length; i < len; i++)
                result += array[i] + " ";
            return result;
        }

        private static string ParseShort(short[] array) {
            var result = string.Empty;
            for (int i = 0, len = array.Length; i < len; i++)
                result += array[i] + " ";
            return result;
        }

        /// <summary>
        /// Logs the arrays from a file in the folder next to source's arrays, so the two can be
        /// compared line by line.
        /// </summary>
        public static void TestRead(PackedMesh source, string path) {
            var packed = PackedMesh.Read(path + "/abstraction_06.vector");

            Debug.Log("X [" + packed._x.Length + "]\t" + ParseShort(packed._x));
            Debug.Log("Y [" + packed._y.Length + "]\t" + ParseShort(packed._y));
            Debug.Log("T [" + packed._triangles.Length + "]\t" + ParseInt(packed._triangles));
            Debug.Log("R [" + packed._regions.Length + "]\t" + ParseShort(packed._regions));

            Debug.Log("X [" + source._x.Length + "]\t" + ParseShort(source._x));
            Debug.Log("Y [" + source._y.Length + "]\t" + ParseShort(source._y));
            Debug.Log("T [" + source._triangles.Length + "]\t" + ParseInt(source._triangles));
            Debug.Log("R [" + source._regions.Length + "]\t" + ParseShort(source._regions));
        }

        /// <summary>
        /// Loads the whole file into one byte array and unarchives it into a new instance.
        /// </summary>
        public static PackedMesh Read(string fullName) {
            var filestream = System.IO.File.Open(fullName, System.IO.FileMode.Open);
            var length = filestream.Length;
            var bytes = new byte[length];
            filestream.Read(bytes, 0, bytes.Length);
            filestream.Close();
            return PackedMesh.CreateInstance<PackedMesh>().Unarchive(bytes);
        }

        /// <summary>
        /// Rebuilds a mesh with positions from the fixed-point values times scale, z 0 and
        /// all-white colors. The UVs are the unscaled x and y divided by 1024.
        /// </summary>
        public MeshAsset Unpack(float scale = 1) {
            var mesh = new Mesh();

            var vertices = new System.Collections.Generic.List<Vector3>();
            var uv = new System.Collections.Generic.List<Vector2>();
            var colors = new System.Collections.Generic.List<Color32>();
            var color = (Color32)Color.white;

            for (int i = 0, len = _x.Length; i < len; i++) {
                var x = UnpackFloat(_x[i]);
                var y = UnpackFloat(_y[i]);
                vertices.Add(new Vector3(x, y) * scale);
                uv.Add(new Vector2(x * 0.0009765625f, y * 0.0009765625f));
                colors.Add(color);
            }

            var triangles = new System.Collections.Generic.List<int>();
            for (int i = 0, len = _triangles.Length; i < len; i++) {
                triangles.Add(_triangles[i]);
            }

            mesh.MarkDynamic();
            mesh.SetVertices(vertices);
            mesh.SetTriangles(triangles, 0);
            mesh.SetColors(colors);

            // _regions[0] is the region count, and idx then steps from one region's run count to
            // the next.
            var regions = new Region[_regions[0]];
            var idx = 1;
            for (int i = 0, len = _regions[0]; i < len; i++) {
                var region = new Region() {
                    data = UnpackRegion(_regions, idx)
                };

                // Each region uses its run count plus two shorts per run, so a count of 2 advances
                // idx by 5.
                idx += _regions[idx] * 2 + 1;

                regions[i] = region;

            }
            return new MeshAsset(mesh, regions);
        }

        /// <summary>
        /// Fixed point in 1/64 steps: (f*scale + 512)*64 − 32768, clamped to short. For example, 0
        /// gives 0 and 100 gives 6400; the range −512 to about 511.98 fits, and values outside it
        /// clamp to the ends.
        /// </summary>
        private static short PackFloat(float f, float scale = 1f) {
            return (short)Mathf.Clamp((float)(((f * scale) + 512d) * 64d - 32768d), -32768, 32767);
        }

        /// <summary>
        /// Inverse of PackFloat without the scale; for example, 6400 gives (6400+32768)/64 − 512 =
        /// 100.
        /// </summary>
        private static float UnpackFloat(short s) {
            return (((float)(s + 32768)) / 64) - 512;
        }

    }
}
