using UnityEngine;

/// <summary>
/// The play-mode counters that live in statics and outlast a scene load.
/// </summary>
public class global_variable_during_play_mode : MonoBehaviour
{
    public static void reset()
    {
        set_forward_if_crossed_by_player.vehicle_crossed = 0;
    }
}
