using UnityEngine;

/// <summary>
/// ist_time is true while the intro is still to play.
/// </summary>
public class handle_intro_and_play : MonoBehaviour
{
    public static bool ist_time = true;
}
