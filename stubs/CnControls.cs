// Stand-in for the on-screen joystick of CnControls (SimpleJoystick): OnPointerUp lets go of the
// stick, its direction back to zero.
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public Vector3 direction;

        public void OnPointerUp() => direction = Vector3.zero;
    }
}
