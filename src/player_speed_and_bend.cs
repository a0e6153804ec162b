using UnityEngine;

/// <summary>
/// Holds the player's state; Awake exposes it through the static instance so the other scripts
/// can read and set it.
/// </summary>
public class player_speed_and_bend : MonoBehaviour
{
    public static player_speed_and_bend instance;
    public enum state { riding, lap_complete, death, out_of_fuel }
    public state current_state;
    void Awake()
    {
        instance = this;
    }
}
