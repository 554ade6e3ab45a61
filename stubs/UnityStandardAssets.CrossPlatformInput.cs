// Stand-in for Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput):
// the named buttons come from the same input the host holds.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButton(string name) => UnityEngine.Input.GetButton(name);
        public static bool GetButtonDown(string name) => UnityEngine.Input.GetButtonDown(name);
        public static bool GetButtonUp(string name) => UnityEngine.Input.GetButtonUp(name);
    }
}
