// Stand-in for the Unity engine's Resources, Mesh, renderers and assets (engine stand-in, not the
// engine): Resources.Load reads the folder Resources/ beside the running program; no rendering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            switch (Path.GetExtension(file))
            {
                case ".txt": return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                case ".mat": return new Material { name = Path.GetFileName(path) };
                // Any .prefab gives the same bare object with an empty MeshFilter and a
                // MeshRenderer, whatever the file holds, while Unity loads the saved prefab.
                case ".prefab":
                    var model = new GameObject(Path.GetFileName(path), false);
                    model.AddComponent<MeshFilter>();
                    model.AddComponent<MeshRenderer>();
                    return model;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            triangles = new int[0];
            colors = new Color[0];
            uv = new Vector2[0];
        }

        // Each vertex gets the normalised sum of the normals of the triangles that use it.
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                var a = vertices[triangles[i + 1]] - vertices[triangles[i]];
                var b = vertices[triangles[i + 2]] - vertices[triangles[i]];
                var n = new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
                for (int j = 0; j < 3; j++) normals[triangles[i + j]] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                var length = Mathf.Sqrt(normals[i].x * normals[i].x + normals[i].y * normals[i].y + normals[i].z * normals[i].z);
                if (length > 0) normals[i] /= length;
            }
        }

        /// <summary>
        /// Empty here; Unity recomputes the mesh's bounding volume from its vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }

        internal Mesh Copy()
        {
            return new Mesh { name = name, vertices = vertices.ToArray(), normals = normals.ToArray(), triangles = triangles.ToArray(), colors = colors.ToArray(), uv = uv.ToArray() };
        }
    }

    public class MeshFilter : Component
    {
        Mesh ownMesh;

        public Mesh mesh { get { return ownMesh ?? (ownMesh = new Mesh()); } set { ownMesh = value; } }
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// A plain field here; Unity's material getter gives the renderer its own copy of the
        /// material.
        /// </summary>
        public Material material;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
