/*
 * Sets up the heavy bike when the scene loads. It picks a bike and rider texture pair from the
 * saved "Player" value and, outside the intro, sets a fuel consumption rate on this object's
 * fueling component. It then forwards left and right button presses to the swipe component on the
 * heavy object. Awake activates heavy and sets the flag that swap_left and swap_right check.
 */
using UnityEngine;

public class Handle_child_Behavior : MonoBehaviour
{

    public GameObject heavy;

    public Texture[] bike_texture;
    public Texture[] biker_texture;
    /// <summary>
    /// Set true in Awake; swap_left and swap_right act only while it is true.
    /// </summary>
    bool player_is_heavy;
    /// <summary>
    /// Set in the Inspector; when true, Awake still changes the textures but leaves the fueling
    /// component's rate untouched.
    /// </summary>
    public bool at_intro;
    void Awake()
    {
        player_is_heavy = true;
        heavy.SetActive(true);
        // Player values 2 to 5 index both arrays at the value minus one, so each texture array
        // needs at least five entries; 3 gets a rate of 0.015, while 2, 4 and 5 get 0.0135.
        if(PlayerPrefs.GetInt("Player", 0) == 5)
        {
            heavy.transform.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture = bike_texture[4];
            heavy.transform.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture = biker_texture[4];
            if(!at_intro)
                gameObject.GetComponent<fueling>().fuel_consuption = 0.0135f;
        }
        else if(PlayerPrefs.GetInt("Player", 0) == 4)
        {
            heavy.transform.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture = bike_texture[3];
            heavy.transform.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture = biker_texture[3];
            if(!at_intro)
                gameObject.GetComponent<fueling>().fuel_consuption = 0.0135f;
        }
        else if(PlayerPrefs.GetInt("Player", 0) == 3)
        {
            heavy.transform.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture = bike_texture[2];
            heavy.transform.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture = biker_texture[2];
            if(!at_intro)
                gameObject.GetComponent<fueling>().fuel_consuption = 0.015f;
        }
        else if(PlayerPrefs.GetInt("Player", 0) == 2)
        {
            heavy.transform.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture = bike_texture[1];
            heavy.transform.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture = biker_texture[1];
            if(!at_intro)
                gameObject.GetComponent<fueling>().fuel_consuption = 0.0135f;
        }
        else
        {
            // Any other Player value, including the default 0, takes the first texture pair and
            // keeps the fueling component's own rate.
            heavy.transform.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture = bike_texture[0];
            heavy.transform.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture = biker_texture[0];
        }
    }
    void Start()
    {
    }

    public void swap_left()
    {

        if (player_is_heavy)
        {
            heavy.GetComponent<swipe>().move_left_btn();
        }


    }
    public void swap_right()
    {

        if (player_is_heavy)
        {
            heavy.GetComponent<swipe>().move_right_btn();
        }


    }
}
