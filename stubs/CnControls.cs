// Stand-in for the CnControls on-screen joystick asset: axes come from UnityEngine.Input.
namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
    }
}
