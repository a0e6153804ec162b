using UnityEngine;

/// <summary>
/// The player's crash side: turns the other camera off on death and brings the player back on a
/// revive.
/// </summary>
public class colission : MonoBehaviour
{
    public GameObject otherCam;
    public void disable_otherCam()
    {
        otherCam.SetActive(false);
    }
    public void retrive()
    {
        player_speed_and_bend.instance.current_state = player_speed_and_bend.state.riding;
        handle_canvas_while_playing.instance.activate_play_mode();
    }
}
