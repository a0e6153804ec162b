using UnityEngine;

/// <summary>
/// Counts the vehicles the player has passed during play.
/// </summary>
public class set_forward_if_crossed_by_player : MonoBehaviour
{
    public static int vehicle_crossed;
}
