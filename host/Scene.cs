// The scene that a Unity scene file would hold, built in code: every object with its components and inspector values.
// Each part of it is in a Scene.*.cs file beside this one.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>Top-level objects, built inactive and activated in this order once the scene is whole.</summary>
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>An inactive holder for prefabs: they are copied, never run.</summary>
        static Transform prefabs;

        public static void Build()
        {
            roots.Clear();
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            BuildGameplay();
            BuildGame();
            BuildViews();
            foreach (GameObject root in roots)
                root.SetActive(true);
        }

        /// <summary>A top-level object; active once the scene is whole unless told otherwise.</summary>
        static GameObject Root(string name, bool active = true)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.SetActive(false);
            if (active)
                roots.Add(gameObject);
            return gameObject;
        }

        static GameObject Child(string name, Transform parent, bool active = true)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent, false);
            gameObject.SetActive(active);
            return gameObject;
        }

        static GameObject Child(string name, Transform parent, Vector3 localPosition)
        {
            GameObject gameObject = Child(name, parent);
            gameObject.transform.localPosition = localPosition;
            return gameObject;
        }

        static Text AddText(string name, Transform parent, string text = "")
        {
            Text label = Child(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Button AddButton(string name, Transform parent, UnityAction onClick)
        {
            Button button = Child(name, parent).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
