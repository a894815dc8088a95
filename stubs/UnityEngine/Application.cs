// Stand-in for the Unity engine's Debug, Application and GUILayout (engine stand-in, not the
// engine): nothing leaves the process; quits, opened pages and drawn GUI are recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Application
    {
        public static bool quitRequested;
        public static string openedURL;

        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    public static class GUILayout
    {
        public static List<string> drawn = new List<string>();
        internal static string clicked;
        internal static string pendingClick;

        // Host side: the button with this text reports a click in the next frame's OnGUI.
        public static void Click(string text) { pendingClick = text; }

        public static void Label(string text) { drawn.Add(text); }

        public static bool Button(string text)
        {
            drawn.Add(text);
            return clicked == text;
        }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }
}
