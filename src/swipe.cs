using UnityEngine;

/// <summary>
/// Moves the bike between three lanes, -1, 0 and 1, starting in the middle one.
/// </summary>
public class swipe : MonoBehaviour
{
    public float lane_width = 2;
    int lane;
    public void move_left_btn()
    {
        if (lane > -1)
            lane--;
        set_lane();
    }
    public void move_right_btn()
    {
        if (lane < 1)
            lane++;
        set_lane();
    }
    void set_lane()
    {
        Vector3 position = transform.position;
        position.x = lane * lane_width;
        transform.position = position;
    }
}
