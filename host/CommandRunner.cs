// Runs the host's typed commands against the scene: the engine's part of what a player does on the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class CommandRunner
    {
        /// <summary>
        /// Duration used when a swipe ends on a coordinate, so no seconds are given; see Swipe.
        /// </summary>
        const float DefaultSwipeSeconds = 0.3f;

        /// <summary>Builds the scene and runs its first frame.</summary>
        public void Start()
        {
            Scene.Build();
            EngineHost.Step();
        }

        /// <summary>Runs one command line; returns what it prints besides the game's own log.</summary>
        public List<string> Run(string line)
        {
            List<string> output = new List<string>();
            // Runs of spaces or tabs count as one separator, so a blank or whitespace-only line
            // gives no words and returns an empty list without stepping a frame.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return output;
            // A missing argument throws IndexOutOfRangeException, a bad number FormatException,
            // and an unknown object or key name ArgumentException; Program prints each message and
            // reads the next line. wait, swipe, screen and unknown words return early, while the
            // other commands fall through to one Step so their effect shows.
            switch (words[0])
            {
                case "wait":
                    EngineHost.Run(Number(words[1]));
                    return output;
                case "click":
                    Click(Find(words[1]));
                    break;
                case "set":
                    Set(Find(words[1]), Number(words[2]));
                    break;
                case "swipe":
                    Swipe(words);
                    return output;
                case "key":
                    // Enum.Parse is case-sensitive here, so "key Escape" works and "key escape"
                    // throws ArgumentException.
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "match":
                    EngineHost.BeginSkillzMatch(Scene.gameController, Rules(words));
                    break;
                case "exit":
                    EngineHost.CloseSkillz();
                    break;
                case "screen":
                    Screen(output);
                    return output;
                default:
                    output.Add("unknown command: " + words[0]);
                    return output;
            }
            EngineHost.Step();
            return output;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static GameObject Find(string name)
        {
            // GameObject.Find sees only active objects, so an inactive mode or tutorial step can't
            // be clicked or set until the game enables it.
            GameObject gameObject = GameObject.Find(name);
            if (gameObject == null)
                throw new ArgumentException("no active object named " + name);
            return gameObject;
        }

        static void Click(GameObject gameObject)
        {
            // A Button wins outright: a non-interactable one swallows the click, and neither the
            // pointer handlers nor OnMouseDown are tried. Without a Button, each
            // IPointerClickHandler gets a fresh PointerEventData, and OnMouseDown is sent only
            // when there are none.
            Button button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable)
                    button.onClick.Invoke();
                return;
            }
            IPointerClickHandler[] handlers = gameObject.GetComponents<IPointerClickHandler>();
            foreach (IPointerClickHandler handler in handlers)
                handler.OnPointerClick(new PointerEventData());
            if (handlers.Length == 0)
                gameObject.SendMessage("OnMouseDown");
        }

        static void Set(GameObject gameObject, float value)
        {
            Slider slider = gameObject.GetComponent<Slider>();
            // A Slider takes the value as given. A toggle is on for any nonzero value, so 0.5 and
            // 1 both set isOn and only 0 clears it.
            if (slider != null)
                slider.value = value;
            else
                gameObject.GetComponent<Toggle>().isOn = value != 0f;
        }

        /// <summary>Presses at the first point, drags through the others and releases at the last, over the given seconds.</summary>
        static void Swipe(string[] words)
        {
            List<Vector2> points = new List<Vector2>();
            // For "swipe 100 200 300 400 0.5" the loop reads (100,200) and (300,400) and stops at
            // i = 5, and the even length 6 makes 0.5 the duration. Without the 0.5 the length is
            // 5, both pairs are still read, and 0.3 s applies.
            for (int i = 1; i + 1 < words.Length; i += 2)
                points.Add(new Vector2(Number(words[i]), Number(words[i + 1])));
            float seconds = words.Length % 2 == 0 ? Number(words[words.Length - 1]) : DefaultSwipeSeconds;
            // At a fixed step of 0.02 s, 0.3 s gives 15 frames; durations that round below 2 are
            // raised to 2. The swipe then takes frames + 1 Steps: one press, frames − 1 moves and
            // one release.
            int frames = Math.Max(2, (int)Math.Round(seconds / Time.fixedDeltaTime));
            EngineHost.PointerDown(points[0]);
            EngineHost.Step();
            for (int frame = 1; frame < frames; frame++)
            {
                // frame / frames never reaches 1; the last point is reached only by the release
                // below.
                EngineHost.PointerMove(PointAlong(points, (float)frame / frames));
                EngineHost.Step();
            }
            EngineHost.PointerUp(points[points.Count - 1]);
            EngineHost.Step();
        }

        /// <summary>The point a fraction of the way along the path, each leg taking an equal share.</summary>
        static Vector2 PointAlong(List<Vector2> points, float fraction)
        {
            if (points.Count == 1)
                return points[0];
            // The integer part of legs picks the leg and the remainder is the way along it. Three
            // points at fraction 0.75 give legs 1.5, so the point is halfway from points[1] to
            // points[2]. At fraction 1, Min keeps leg at 1 and the remainder 1 lands on the last
            // point.
            float legs = fraction * (points.Count - 1);
            int leg = Math.Min((int)legs, points.Count - 2);
            return Vector3.Lerp(points[leg], points[leg + 1], legs - leg);
        }

        static Hashtable Rules(string[] words)
        {
            if (words.Length == 1)
                return null;
            Hashtable rules = new Hashtable();
            for (int i = 1; i < words.Length; i++)
            {
                // The limit of 2 cuts only at the first '=', so "a=b=c" stores "b=c" under "a". A
                // word with no '=' stores an empty string, and a repeated key keeps its last
                // value.
                string[] pair = words[i].Split(new[] { '=' }, 2);
                rules[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }
            return rules;
        }

        /// <summary>Each visible text as "Name: text", then the screen point of each visible renderer.</summary>
        static void Screen(List<string> output)
        {
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                    output.Add(text.name + ": " + text.text);
            foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
                if (toggle.gameObject.activeInHierarchy)
                    output.Add(toggle.name + ": " + (toggle.isOn ? "on" : "off"));
            // Camera.main finds the MainCamera-tagged camera from Scene.BuildBallPosition; without
            // one, only the text and toggle lines are printed.
            Camera camera = Camera.main;
            if (camera == null)
                return;
            foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>())
            {
                if (!renderer.enabled || !renderer.gameObject.activeInHierarchy)
                    continue;
                Vector3 point = camera.WorldToScreenPoint(renderer.transform.position);
                // z > 0 keeps only points in front of the camera; points on the screen edges still
                // count as on screen.
                if (point.z > 0f && point.x >= 0f && point.x <= UnityEngine.Screen.width && point.y >= 0f && point.y <= UnityEngine.Screen.height)
                    output.Add(Path(renderer.transform) + " (" + Math.Round(point.x) + ", " + Math.Round(point.y) + ")");
            }
        }

        static string Path(Transform transform)
        {
            return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
        }
    }
}
