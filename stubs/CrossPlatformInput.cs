// Stand-in for Unity Standard Assets' CrossPlatformInput: virtual buttons that the mobile panel presses and releases.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, int> pressed_in_frame = new Dictionary<string, int>();
        public static bool GetButton(string name) => pressed_in_frame.ContainsKey(name);
        public static bool GetButtonDown(string name) => pressed_in_frame.TryGetValue(name, out int frame) && frame == Time.frameCount;
        public static void SetButtonDown(string name) => pressed_in_frame[name] = Time.frameCount;
        public static void SetButtonUp(string name) => pressed_in_frame.Remove(name);
    }
}
