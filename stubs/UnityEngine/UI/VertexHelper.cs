// Stand-in for UnityEngine.UI's VertexHelper and UIVertex, the UI mesh that effects modify (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// The stub holds only position, colour and uv0; Unity's UIVertex also has normal, tangent and
    /// further UV channels.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0;

        public static UIVertex simpleVert => new UIVertex
        {
            position = Vector3.zero,
            color = new Color32(255, 255, 255, 255),
            uv0 = Vector4.zero
        };
    }

    /// Vertices (position, colour, uv) and triangles of a UI mesh under construction.
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount => vertices.Count;

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            UIVertex vertex = UIVertex.simpleVert;
            vertex.position = position;
            vertex.color = color;
            vertex.uv0 = uv0;
            vertices.Add(vertex);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
