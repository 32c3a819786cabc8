using UnityEngine;

/// <summary>
/// Runs the cat along the joystick's heading while the joystick is held.
/// </summary>
public class PlayerController : CatController
{
    Vector2 direction;

    public void onMoveStart()
    {
    }

    public void onMove(Vector2 move)
    {
        direction = move;
    }

    public void onMoveEnd()
    {
        direction = Vector2.zero;
    }

    void Update()
    {
        if (direction != Vector2.zero) OwnerCat.Run(direction);
    }
}
