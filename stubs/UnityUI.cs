// Stand-in for Unity's UI, events and scene manager. Scenes are not files: the host registers a
// builder for each build index, and the player loop runs it when the scene loads.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        /// <summary>Filled by the host: the builder of each build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static Scene GetActiveScene() => new Scene { buildIndex = PlayerLoop.activeScene };

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex };

        /// <summary>Progress reaches 0.9 one frame later, and the scene loads the frame after.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
            => PlayerLoop.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex, async = true };
    }
}
