// Stand-in for Unity: the UI button, text and scene loading. A scene is built by code that the host
// registers for its build index.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        /// <summary>The selected button, which Return clicks.</summary>
        public static Button selected;

        /// <summary>Set by the host, as the scene would wire it.</summary>
        public Action onClick;

        public void Select() => selected = this;

        void Update()
        {
            if (selected == this && Input.GetKeyDown(KeyCode.Return))
                onClick();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int? pending;

        /// <summary>For the host: the code that builds the scene of that build index.</summary>
        public static void Register(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;

        /// <summary>The scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending is not int index)
                return;
            pending = null;
            foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null).ToList())
                root.DestroyNow();
            builders[index]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
