/*
 * Turns a button press into a virtual axis value on InputManager. Forward and right set +1 and
 * backward and left set -1 on their axis while held; releasing sets the axis back to 0.
 */
using UnityEngine;

public class PlayerMovementButtonHandler : MonoBehaviour
{
    public enum Type
    {
        MoveForward,
        MoveBackward,
        MoveLeft,
        MoveRight
    }

    public Type ButtonType;

    private void OnPress(bool IsDown)
    {
        switch (ButtonType)
        {
            case Type.MoveForward:
            case Type.MoveBackward:
                InputManager.Instance.SetAxis("Vertical_TouchInput", !IsDown ? 0f : ButtonType == Type.MoveForward ? 1f : -1f);
                break;

            case Type.MoveLeft:
            case Type.MoveRight:
                InputManager.Instance.SetAxis("Horizontal_TouchInput", !IsDown ? 0f : ButtonType == Type.MoveRight ? 1f : -1f);
                break;
        }
    }
}
