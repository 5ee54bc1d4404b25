/*
 * Drives the game from text commands instead of a screen and pointer. Boot resets the player loop,
 * adds the AppLoader object and runs the loop once. Command reads the first word and passes input
 * to the pointer, key, physics or loop helpers, then runs extra loop time so the game reacts.
 * Screen lists the open panels from UIMgr with their texts and buttons, then the loop's output.
 * Buttons and scene objects are found by matching the end of their path, which PathOf builds from
 * transform names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Player
{
    /// <summary>
    /// The player as a user runs it here: loads the first scene (one object with AppLoader),
    /// runs frames, takes the typed commands and prints the screen.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Loop time run after click, press, release, key and contact, so their effects show before
        /// the next Screen; wait, screen, quit and unknown commands skip it.
        /// </summary>
        private const float COMMAND_FRAMES_TIME = 0.5f;

        /// <summary>
        /// A fresh start of the program, as the Unity player does it on launch.
        /// </summary>
        public void Boot()
        {
            // Reset also fires PlayerLoop.onReset, which clears each DataClassHandler's loaded
            // save, so a second Boot does not keep the previous run's state.
            PlayerLoop.Reset();
            new GameObject("AppLoader").AddComponent<AppLoader>();
            PlayerLoop.Run(1);
        }

        /// <summary>
        /// Runs one command line and the frames after it; returns false once the game has quit.
        /// </summary>
        public bool Command(string line)
        {
            // Empty entries are dropped, so "  click   Ok " gives the words "click" and "Ok"; a
            // blank line returns true without running frames.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // Rest keeps its inner spaces: for "contact Level/Ball Wall", rest is "Level/Ball
            // Wall".
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "click":
                    Button button = FindButton(rest);
                    if (button == null)
                    {
                        Debug.Log("host: no button " + rest);
                        return true;
                    }
                    PointerInput.Click(button.gameObject);
                    break;
                case "press":
                case "release":
                    // Press and release go to the top panel's object, not to a named button; with
                    // no top panel nothing is sent, but frames still run.
                    AbstractPanel top = TMonoSingleton<UIMgr>.S.topPanel;
                    if (top != null)
                    {
                        if (words[0] == "press")
                        {
                            PointerInput.Down(top.gameObject);
                        }
                        else
                        {
                            PointerInput.Up(top.gameObject);
                        }
                    }
                    break;
                case "key":
                    // Enum.Parse ignores case here, so "key space" works; an unknown key name
                    // throws out of Command.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "contact":
                    // The last space splits the object path from the contact argument: "Level/Ball
                    // Wall" gives the path "Level/Ball" and "Wall". Rest with no space finds no
                    // target and is logged.
                    int split = rest.LastIndexOf(' ');
                    GameObject target = split < 0 ? null : FindSceneObject(rest.Substring(0, split));
                    if (target == null)
                    {
                        Debug.Log("host: no object " + rest);
                        return true;
                    }
                    Physics.Contact(target, rest.Substring(split + 1));
                    break;
                case "wait":
                    // Invariant culture, so "0.25" reads the same under any locale; wait runs only
                    // the given time, without the extra command frames.
                    PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "screen":
                    return true;
                case "quit":
                    PlayerLoop.Quit();
                    return false;
                default:
                    Debug.Log("host: unknown command " + words[0]);
                    return true;
            }
            PlayerLoop.Run(COMMAND_FRAMES_TIME);
            return true;
        }

        /// <summary>
        /// Each open panel, bottom to top, with its active texts and buttons, then what the
        /// program printed since the last screen.
        /// </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.openPanels)
            {
                screen.AppendLine("== " + panel.gameObject.name);
                // Without includeInactive, only components on active objects are listed; paths are
                // relative to the panel, so its own name is left out.
                foreach (Component item in panel.GetComponentsInChildren<Component>())
                {
                    Text text = item as Text;
                    Button button = item as Button;
                    if (text != null)
                    {
                        screen.AppendLine("  " + PathOf(item.transform, panel.transform) + ": " + text.text);
                    }
                    else if (button != null && button.enabled)
                    {
                        // Disabled buttons are not listed; buttons that are not interactable are
                        // marked " (off)".
                        screen.AppendLine("  [" + PathOf(item.transform, panel.transform) + "]" + (button.interactable ? "" : " (off)"));
                    }
                }
            }
            foreach (string output in PlayerLoop.TakeOutput())
            {
                screen.AppendLine("> " + output);
            }
            return screen.ToString();
        }

        private Button FindButton(string path)
        {
            IReadOnlyList<AbstractPanel> panels = TMonoSingleton<UIMgr>.S.openPanels;
            // Panels are searched from the last opened down, so a match on a higher panel wins;
            // paths start at the scene root.
            for (int i = panels.Count - 1; i >= 0; i--)
            {
                foreach (Button button in panels[i].GetComponentsInChildren<Button>())
                {
                    if (button.enabled && button.interactable && EndsWith(PathOf(button.transform, null), path))
                    {
                        return button;
                    }
                }
            }
            return null;
        }

        private GameObject FindSceneObject(string path)
        {
            foreach (GameObject root in PlayerLoop.roots)
            {
                // Inactive roots and the UIMgr's own object are skipped, so contact only reaches
                // scene objects, not UI.
                if (!root.activeInHierarchy || root == TMonoSingleton<UIMgr>.S.gameObject)
                {
                    continue;
                }
                foreach (Transform item in root.GetComponentsInChildren<Transform>())
                {
                    if (EndsWith(PathOf(item, null), path))
                    {
                        return item.gameObject;
                    }
                }
            }
            return null;
        }

        private static bool EndsWith(string fullPath, string path)
        {
            // A match must be the whole path or end at a '/' boundary: with the full path
            // "Panel/OkButton", "OkButton" matches but "Button" does not.
            return fullPath == path || fullPath.EndsWith("/" + path, StringComparison.Ordinal);
        }

        private static string PathOf(Transform item, Transform root)
        {
            string path = item.name;
            // The walk stops before root, so root's name is left out; with a null root it runs to
            // the top, e.g. "Canvas/Panel/Ok".
            for (Transform parent = item.parent; parent != null && parent != root; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }
    }
}
