// Stand-in for the Unity engine: the built-in components the game touches, holding what it sets; nothing is drawn or played.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = { new Material() };

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity copies the material for this renderer on first read; here material and
        /// sharedMaterial return one object.
        /// </summary>
        public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material sharedMaterial { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material[] materials { get { return _materials; } set { _materials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;
        // Unity makes the filter's own mesh when it has none.
        public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } set { _mesh = value; } }
        public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public class Camera : Behaviour
    {
        // The camera tagged MainCamera, else any camera; with none (the scene art is missing) a placeholder one.
        public static Camera main
        {
            // Unity returns null when no camera is tagged MainCamera.
            get
            {
                Camera any = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (cam.gameObject.tag == "MainCamera")
                        return cam;
                    any = any ?? cam;
                }
                if (any != null)
                    return any;
                GameObject go = Placeholders.NewObject("Main Camera", false);
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Matrix4x4 projectionMatrix { get; set; }

        public void ResetProjectionMatrix() { }

        // A view the size of the screen centred on the camera, orthographic.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Unity uses the camera's projection; here only screen height and orthographicSize set
            // the scale, e.g. height 600 and size 5 give 60 pixels a unit.
            Vector3 local = transform.InverseTransformPoint(position);
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + local.x * unit, Screen.height / 2f + local.y * unit, local.z);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unity's isPlaying turns false when a non-looping clip ends; here it stays true until
        /// Stop.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Unity returns the controller's layer count; this is fixed at 1.
        /// </summary>
        public int layerCount { get { return 1; } }
        public Avatar avatar { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) { }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public class ParticleSystem : Component
    {
        private bool _playing;

        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { _playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { _playing = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }
}
