// Small replacement for the Standard Assets' CrossPlatformInputManager, written for this
// project: named virtual axes that a touch control writes and the game reads.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            public float GetValue { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { GetValue = value; }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }
        public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }
        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out VirtualAxis axis) ? axis.GetValue : 0;
        }
    }
}
