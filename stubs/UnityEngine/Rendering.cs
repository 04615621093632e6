// Stand-in for what Unity draws and plays: Camera and Screen (an orthographic camera on a 1920 x 1080
// landscape screen), renderers whose bounds come from a placeholder sprite's size, particle systems and
// trails that only keep their state, an Animator and an AudioSource that play for a placeholder length,
// and editor gizmos that draw nothing.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (Component component in PlayerLoop.Components)
                {
                    if (component is Camera camera && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A screen pixel to the world point under it, at the camera's depth.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(
                center.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                center.y + (position.y / Screen.height * 2 - 1) * halfHeight,
                center.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>
        /// A placeholder sprite is one unit square, scaled with the object.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), 0));
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;

        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>
    /// Every state is a placeholder clip of one second.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        const float ClipLength = 1f;
        float m_PlayedAt = float.NegativeInfinity;

        public bool isPlaying => Time.time - m_PlayedAt < ClipLength;

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            m_PlayedAt = Time.time - normalizedTime * ClipLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = ClipLength };
        }
    }

    /// <summary>
    /// Logs each clip it starts, since there is no speaker; a clip plays for its length unless it loops.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float m_StartedAt = float.NegativeInfinity;
        bool m_Stopped = true;

        public bool isPlaying => !m_Stopped && clip != null && (loop || Time.unscaledTime - m_StartedAt < clip.length);

        public void Play()
        {
            m_Stopped = false;
            m_StartedAt = Time.unscaledTime;
            Debug.Log("AudioSource: play " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : string.Empty) + " volume " + volume.ToString("0.##"));
        }

        public void Stop()
        {
            m_Stopped = true;
        }
    }

    public static class Gizmos
    {
        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
