// Stand-in for Unity (not Unity's code): cameras, meshes, renderers, audio, particles, video, timelines and UI
// components. They keep what the scripts set on them; nothing is drawn or heard.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        // The world bounds of the mesh of this object's MeshFilter.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.mesh != null ? filter.mesh.bounds : new Bounds();
                // This stub scales the mesh size by localScale only and ignores rotation, so a
                // rotated or parent-scaled object gets a box of the mesh's own proportions. Unity
                // instead returns the world-space axis-aligned box that encloses the transformed
                // mesh.
                Vector3 s = transform.localScale;
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, s));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / (local.z * tan * aspect) / 2, 0.5f + local.y / (local.z * tan) / 2, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays in real time, whatever the time scale, as Unity's audio does.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float playstart;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - playstart < clip.length);

        public void Play()
        {
            playing = true;
            playstart = Time.unscaledTime;
        }

        public void Stop() => playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject oneshot = new GameObject("One shot audio");
            oneshot.transform.position = position;
            AudioSource source = oneshot.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(oneshot, clip.length);
        }
    }

    public class ParticleSystem : Component
    {
        ParticleSystem.MinMaxCurve lifetime = new ParticleSystem.MinMaxCurve(5);
        ParticleSystem.MinMaxCurve size = new ParticleSystem.MinMaxCurve(1);

        public MainModule main => new MainModule(this);

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve startLifetime
            {
                get { return system.lifetime; }
                set { system.lifetime = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.size; }
                set { system.size = value; }
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; private set; }

        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public long frame;
        public bool isLooping;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play and Stop only switch isPlaying here, and frame never moves. Unity's player instead
        /// advances frame while it plays and rewinds the clip on Stop.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Playables
{
    // Plays for its duration in game time, from its start when playOnAwake is set, then raises stopped.
    public class PlayableDirector : Behaviour
    {
        public double duration;
        public double time;
        public bool playOnAwake = true;
        bool playing;

        public event Action<PlayableDirector> stopped;

        public void Play() => playing = true;

        public void Stop()
        {
            playing = false;
            stopped?.Invoke(this);
        }

        void Start()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void Update()
        {
            if (playing)
            {
                time += Time.deltaTime;
                if (time >= duration)
                {
                    Stop();
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
    }
}

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : UnityEngine.UI.Graphic
    {
        public Vector2[] Points = new Vector2[0];
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Unity loads the scene at the end of the frame.
        public static void LoadScene(string sceneName) => EngineHost.pendingscene = sceneName;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;

            public CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }
            public bool canceled => phase == InputActionPhase.Canceled;

            /// <summary>
            /// A value of another type quietly gives default(T) in this stub, unlike Unity's Input
            /// System, which throws an InvalidOperationException when the requested type does not
            /// match the control's value type.
            /// </summary>
            public T ReadValue<T>() where T : struct => value is T t ? t : default(T);

            public override string ToString() => "{ phase=" + phase + ", value=" + value + " }";
        }
    }

    public class PlayerInput : Behaviour
    {
    }
}

namespace UnityEngine.InputSystem.UI
{
    // The scripts import this namespace and use none of its types.
    internal static class NamespacePlaceholder
    {
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    // The scripts import this namespace and use none of its types.
    internal static class NamespacePlaceholder
    {
    }
}
