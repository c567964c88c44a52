// Stand-in for the Unity engine's UI (not the engine itself): plain data with what the scripts read.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }
    public class Image : Graphic { public Sprite sprite { get; set; } }
    public class RawImage : Graphic { public Texture texture { get; set; } }
    public class Text : Graphic { string _text = ""; public string text { get => _text; set => _text = value; } }
    public class Selectable : Behaviour { public bool interactable { get; set; } = true; }
    public class Button : Selectable { }
    public class Toggle : Selectable { public bool isOn { get; set; } }
    /// <summary>
    /// Any float is stored here, whereas Unity clamps value to minValue..maxValue (0 to 1 by
    /// default).
    /// </summary>
    public class Slider : Selectable { public float value { get; set; } }
    /// <summary>Shows its text in its textComponent, as the engine's does.</summary>
    public class InputField : Selectable
    {
        string _text = "";
        public Text textComponent { get; set; }
        public string text
        {
            get => _text;
            set { _text = value ?? ""; if (textComponent) textComponent.text = _text; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        /// <summary>Raised as a scene loads; the host builds the scene's objects here.</summary>
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene { name = name }, mode);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.loads.Add((sceneName, mode, null));
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.loads.Add((sceneName, mode, op));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.unloads.Add(sceneName);
            // Finished at once in this stub; Unity's unload completes over later frames.
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }
}
