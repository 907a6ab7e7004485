using UnityEngine;

/// <summary>
/// One physics step of the player: velocity, jump and pickup pressed in that step, and the box held
/// then.
/// </summary>
public class TimePoint //No need to use MonoBehaviour
{
    private bool jump;
    private bool pickedup;
    private Vector2 velocity; //Past velocities are stored to replicate movement.
    /// <summary>
    /// A reference to the live collider, so a box destroyed later compares equal to null.
    /// </summary>
    private Collider2D box; //Past box collider / objects are stored to replicate box location / status.
    
    public TimePoint(Collider2D box, bool jump, Vector2 velocity, bool pickedup) //Constructor assigns own values to current values
    {
        this.box = box;
        this.jump = jump;
        this.velocity = velocity;
        this.pickedup = pickedup;
    }
    public Vector2 GetVelocity()
    {
        return velocity;
    }

    public bool GetJump()
    {
        return jump;
    }

    public Collider2D GetBox()
    {
        return box;
    }
    
    public bool GetPickedup()
    {
        return pickedup;
    }
}
