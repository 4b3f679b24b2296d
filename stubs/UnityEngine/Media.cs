// Stand-in for UnityEngine's assets and scene components (not Unity's code): sprites, sounds,
// lights, cameras, canvases, materials and renderers. Art and sound are blank placeholders.
namespace UnityEngine
{
    public class Sprite : Object { }
    public class TextAsset : Object { public string text = string.Empty; }

    /// <summary>
    /// Every clip lasts 0.2 s here; in Unity the length is the real duration of the audio.
    /// </summary>
    public class AudioClip : Object { public float length = 0.2f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        float playingUntil = -1f;

        public bool isPlaying => Time.time < playingUntil;

        /// <summary>
        /// After Play, isPlaying stays true until Stop is called, however long the clip; in Unity a
        /// clip that does not loop stops at its end.
        /// </summary>
        public void Play() { Sound(clip); playingUntil = clip == null ? playingUntil : float.MaxValue; }
        public void Stop() => playingUntil = -1f;
        public void PlayOneShot(AudioClip shot) { Sound(shot); playingUntil = Time.time + (shot == null ? 0f : shot.length); }

        void Sound(AudioClip c)
        {
            if (c != null && !mute) Engine.Report("[sound] " + c.name);
        }
    }

    public class Light : Behaviour { public float intensity = 1f; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;
        public bool orthographic = true;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float planeDistance = 100f;
    }

    /// <summary>
    /// Always returns a new shader with the requested name; Unity returns null when no shader has
    /// that name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { name = "snapshot " + width + "x" + height; }
        /// <summary>
        /// ReadPixels and Apply do nothing here, so the texture holds no pixels; Unity copies the
        /// screen area into it and uploads it.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(Shader shader) { name = shader == null ? "material" : shader.name; }
        public void SetTexture(string propertyName, Texture value) { if (propertyName == "_MainTex") mainTexture = value; }
    }

    public class MeshRenderer : Component { public Material material; }
    public class SpriteRenderer : Component { public Sprite sprite; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => name != null;
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        public static Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Engine.sceneNames.IndexOf(sceneName), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Queue(Engine.sceneNames.IndexOf(sceneName), mode);
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (Scene s in Engine.loadedScenes) if (s.name == name) return s;
            foreach (var p in Engine.pendingLoads) if (p.Key.name == name) return p.Key;
            return new Scene();
        }

        static void Queue(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= Engine.sceneNames.Count) { Engine.Report("Scene " + index + " couldn't be loaded"); return; }
            Engine.pendingLoads.Add(new System.Collections.Generic.KeyValuePair<Scene, LoadSceneMode>(new Scene { name = Engine.sceneNames[index], buildIndex = index }, mode));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem eventSystem) { } }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic { public Sprite sprite; }

    public class Button : Behaviour { public bool interactable = true; }

    public class Slider : Behaviour { public float value; }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
