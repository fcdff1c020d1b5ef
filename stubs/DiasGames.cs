// Stand-in for the character-controller plug-in (DiasGames.ThirdPersonSystem): the behaviours that
// GameManager switches off and on, with no movement of their own.
using UnityEngine;

namespace DiasGames.ThirdPersonSystem
{
    public class ThirdPersonSystem : MonoBehaviour
    {
    }

    public class Locomotion : MonoBehaviour
    {
    }

    public class JumpAbility : MonoBehaviour
    {
    }

    public class FallAbility : MonoBehaviour
    {
    }

    public class UnityInputManager : MonoBehaviour
    {
        public Vector2 Move;
        public InputButton jumpButton;
    }

    public struct InputButton
    {
        public bool isPressed, isDown, isUp;

        public void SetButtonState(bool pressed, bool down, bool up)
        {
            isPressed = pressed;
            isDown = down;
            isUp = up;
        }
    }
}

namespace DiasGames.ThirdPersonSystem.ClimbingSystem
{
    public class ClimbLadderAbility : MonoBehaviour
    {
        // Lets go of a hold; the stand-in never holds.
        public void SetLeaveObject()
        {
        }
    }

    public class ClimbingAbility : MonoBehaviour
    {
        public void SetLeaveObject()
        {
        }
    }
}
