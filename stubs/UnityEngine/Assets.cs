// Stand-in for the Unity engine: assets (materials, textures, clips, fonts, meshes) as blank objects holding what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader { get; set; }
        public string[] shaderKeywords { get; set; } = new string[0];
        public Color color { get; set; } = Color.white;

        public void SetColor(string name, Color value) { }
        public void SetFloat(string name, float value) { }
        public void SetTextureOffset(string name, Vector2 offset) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, while Unity gives null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public class Font : Object { }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<float> _times = new List<float>();

        // Keys are kept in time order; the index of the new one is returned.
        public int AddKey(float time, float value)
        {
            // The value is dropped, and a time that already has a key gets another one, where
            // Unity returns -1 for such a key.
            int i = _times.FindIndex(t => t > time);
            if (i < 0)
                i = _times.Count;
            _times.Insert(i, time);
            return i;
        }
    }
}
