/*
 * Drives the in-game UI panels for a level: play, pause, death, revive and level complete. Start
 * registers the static instance and hides every panel. Update then handles Escape, runs the
 * five-second revive countdown while that panel is shown, and ticks the lap timer on time-based
 * levels. Ending states show their panel, fill in score and vehicle counts from PlayerPrefs and a
 * static counter, queue ads through AdsManager, and freeze play by setting Time.timeScale to 0,
 * often through a delayed Invoke. The retry, menu and next-level buttons reset shared play state
 * and timescale before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class handle_canvas_while_playing : MonoBehaviour
{
    public GameObject play_mode;
    /// <summary>
    /// Set in Start, so other scripts can reach this canvas only after this object has started.
    /// </summary>
    public static handle_canvas_while_playing instance;
    public GameObject pause_mode;
    public GameObject death_mode;
    public GameObject level_complete_mode;
    public GameObject next_level_btn;
    public GameObject Star_obj_complete;
    public GameObject Star_obj_failed;
    public GameObject chkpoint_obj_complete;
    public GameObject chkpoint_obj_failed;
    public GameObject level_complete_texture;
    public GameObject level_fail_texture;

    public Text score_pause;
    public Text score_death;
    public Text score_lev_complete;

    public Text veh_crossed_pause;
    public Text veh_crossed_death;
    public Text veh_crossed_lev_complete;

    public Text death_message;
    /// <summary>
    /// Real time at which the revive panel opened; the countdown compares it against
    /// Time.realtimeSinceStartup, so it keeps running while timeScale is 0.
    /// </summary>
    float death_hapned_at;
    public GameObject player_obj_to_retrive;
    public GameObject Revive_pallet;

    public Text revive_chances;

    public GameObject Revive_inap_pallet;

    public Image Revive_bar;

    public bool offer_inap;
    /// <summary>
    /// Whole seconds left, truncated from lapTime, so 119.7 shows as 119.
    /// </summary>
    int temp_lapTime;

    public bool isTime_Based;

    [SerializeField]
    float lapTime = 120;

    /// <summary>
    /// Static, so it outlives this object; cleared in Start and set by level_complete.
    /// </summary>
    public static bool show_menuAd=false;
    public static bool isTime_Based_level;
    public Text time_counter;
    /// <summary>
    /// Last value written to time_counter, so the text is rebuilt only when the whole second
    /// changes.
    /// </summary>
    int previous_time;

    void Start()
    {
        isTime_Based_level = isTime_Based;
        instance = this; 
        show_menuAd = false;
        play_mode.SetActive(false); 
        pause_mode.SetActive(false);
        death_mode.SetActive(false);
        level_complete_mode.SetActive(false);
        // Sound pref 0 means on; any other value mutes all audio through the listener.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
		AdsManager.Instance.HideBanner();
    }
    void start_Timer()
    {
        // Both values start at 0, so nothing is written on the first frame; after decrease_time
        // sets 119, the next frame shows it.
        if (time_counter && previous_time != temp_lapTime)
        {
            previous_time = temp_lapTime;
            time_counter.text = temp_lapTime.ToString();
        }
        // Once time runs out, lapTime stays at or below zero, so death_of_player runs only while
        // the death panel is not yet shown.
        if (lapTime <= 0)
        {
            print("time over");
            if (!death_mode.activeSelf)
                death_of_player();
            death_message.text = "Time Over";
        }
        else
        {
            decrease_time();
        }
    }
    void decrease_time()
    {
        // The timer holds while the player has finished, died or run out of fuel; it also stops
        // during pause, because Time.deltaTime is 0 when timeScale is 0.
        if (player_speed_and_bend.instance.current_state == player_speed_and_bend.state.lap_complete || player_speed_and_bend.instance.current_state == player_speed_and_bend.state.death || player_speed_and_bend.instance.current_state == player_speed_and_bend.state.out_of_fuel)
            return;
        lapTime -= Time.deltaTime;
        temp_lapTime = (int)lapTime;
    }
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // From play or pause, Escape toggles pause; on the purchase panel it counts as
            // declining, which ends the run.
            if (play_mode.activeInHierarchy || pause_mode.activeInHierarchy)
                Pause_resume();
            else if (Revive_inap_pallet.activeInHierarchy)
                revive_inap_purchase_no();
        }
        // Polled every frame, so the revive bar drains and times out without a coroutine.
        if (Revive_pallet.activeInHierarchy)
        {
            reterive();
        }
        if (isTime_Based)
            start_Timer();

    }
    public void Pause_resume()
    {

        // Any timeScale other than 1 counts as paused, and this branch resumes.
        if (Time.timeScale == 1)
        {
            if (PlayerPrefs.GetInt("adfree", 0) == 0)
            {
                // Invoke runs on scaled time, so the ad call at 0.1 s fires before timescale0
                // stops time at 0.15 s; freezing first would hold the ad call until resume.
                Invoke("show_pause_ads", 0.1f);
            }
            Invoke("timescale0", 0.15f);
            // Audio is muted while paused whatever the Sound pref says; resume restores it only
            // when the pref is on.
            AudioListener.volume = 0;
            play_mode.SetActive(false);
            pause_mode.SetActive(true);
            score_pause.text = "" + PlayerPrefs.GetInt("Score", 0);
            veh_crossed_pause.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        }
        else
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) //pref of sound def->0; 0 means on nd other one is off
            {
                AudioListener.volume = 1;
            }
            Time.timeScale = 1;
            // A timescale0 still pending from a pause less than 0.15 s earlier fires before this
            // call, which then sets the scale back to 1.
            Invoke("timescale1", 0.15f);
            play_mode.SetActive(true);
            pause_mode.SetActive(false);
			AdsManager.Instance.HideBanner();
        }
    }
    void timescale0()
    {
        Time.timeScale = 0;
    }
    void timescale1()
    {
        Time.timeScale = 1;
    }
    void show_pause_ads()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
		      AdsManager.Instance.ShowBannerAtTop();
		     AdsManager.Instance.ShowUnityHeyzappApplovin();
        }
    }
    void show_failed_ads()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
		      AdsManager.Instance.ShowBannerAtTop();
		     AdsManager.Instance.showHeyzapAndApplovin();
        }
    }
    void death_of_player()
    {
        // Ads are queued at 0.1 s and time freezes at 0.6 s, both in scaled time, so the death
        // panel appears while play is still running.
        Invoke("show_failed_ads", 0.1f);
        death_mode.SetActive(true);
        score_death.text = "" + PlayerPrefs.GetInt("Score", 0);
        veh_crossed_death.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        player_obj_to_retrive.GetComponent<colission>().disable_otherCam();
        Invoke("timescale0", 0.6f);
    }
    void show_complete_ads()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
		    AdsManager.Instance.ShowBannerAtTop();
		    AdsManager.Instance.ShowUnityAddAndApplovin();
        }
    }
    public void level_complete()
    {
        Invoke("show_complete_ads", 0.1f);
        show_menuAd = true;
        level_complete_texture.SetActive(true);
        level_fail_texture.SetActive(false);
        // Only the last character of the scene name is read as the level digit: on Level_2, '2' -
        // '0' gives 2, so level_3 is unlocked.
        int level = Application.loadedLevelName[Application.loadedLevelName.Length - 1] - '0';
        level = level + 1;
        PlayerPrefs.SetInt("level_" + level, 1);
        // Each completed level adds one to both power-up counts.
        PlayerPrefs.SetInt("boost_motion", PlayerPrefs.GetInt("boost_motion", 0) + 1);
        PlayerPrefs.SetInt("slow_motion", PlayerPrefs.GetInt("slow_motion", 0) + 1);
        play_mode.SetActive(false);
        level_complete_mode.SetActive(true);
        next_level_btn.SetActive(true);
        if (!isTime_Based)
            Star_obj_complete.SetActive(true);
        score_lev_complete.text = "" + PlayerPrefs.GetInt("Score", 0);
        veh_crossed_lev_complete.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        // Level_2 plays the score count-up in slow motion at 0.22; the 0.9 s delay is in scaled
        // time, so it starts about 4 real seconds later, and end_scoring freezes time when it is
        // done.
        if (Application.loadedLevelName == "Level_2")
        {
            Invoke("corotine_", 0.9f);
            Time.timeScale = 0.22f;
        }
        else
            Invoke("timescale0", 0.25f);

    }
    void corotine_()
    {
        StartCoroutine("end_scoring");
    }
    IEnumerator end_scoring()
    {
        int temp_score = PlayerPrefs.GetInt("Score", 0);
        // Points earned in this level, added on top of the stored Score; a missing key reads as 0.
        int temp_Current_score = PlayerPrefs.GetInt("Obtained_points_comp");
        int temp_Current_total = temp_score + temp_Current_score;
        // Counts up in steps of 100, one step per frame; the last step stops at the total, so 250
        // points end at 250, and that value is saved.
        while (temp_score < temp_Current_total)
        {
            temp_score = Mathf.Min(temp_score + 100, temp_Current_total);
            score_lev_complete.text = temp_score.ToString();
            yield return new WaitForSeconds(0f);
        }
        score_lev_complete.text = temp_score.ToString();
        PlayerPrefs.SetInt("Score", temp_score);
        Time.timeScale = 0;
    }
    public void level_complete_without_stars_obj()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
        }
        level_complete_texture.SetActive(false);
        level_fail_texture.SetActive(true);
        play_mode.SetActive(false);
        level_complete_mode.SetActive(true);
        next_level_btn.SetActive(false);
        // Star and checkpoint markers are shown only on levels that are not time-based; these
        // three variants differ only in which markers they show as failed.
        if (!isTime_Based)
            Star_obj_failed.SetActive(true);
        score_lev_complete.text = "" + PlayerPrefs.GetInt("Score", 0);
        veh_crossed_lev_complete.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        Time.timeScale = 0;
    }
    public void level_complete_without_checkpoint_obj()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
        }
        level_complete_texture.SetActive(false);
        level_fail_texture.SetActive(true);
        play_mode.SetActive(false);
        level_complete_mode.SetActive(true);
        next_level_btn.SetActive(false);
        if (!isTime_Based)
        {
            chkpoint_obj_failed.SetActive(true);
            Star_obj_complete.SetActive(true);
        }
        score_lev_complete.text = "" + PlayerPrefs.GetInt("Score", 0);
        veh_crossed_lev_complete.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        Time.timeScale = 0;
    }
    public void level_complete_without_both_obj()
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
        }
        level_complete_texture.SetActive(false);
        level_fail_texture.SetActive(true);
        play_mode.SetActive(false);
        level_complete_mode.SetActive(true);
        next_level_btn.SetActive(false);
        if (!isTime_Based)
        {
            chkpoint_obj_failed.SetActive(true);
            Star_obj_failed.SetActive(true);
        }

        score_lev_complete.text = "" + PlayerPrefs.GetInt("Score", 0);
        veh_crossed_lev_complete.text = "" + set_forward_if_crossed_by_player.vehicle_crossed;
        Time.timeScale = 0;
    }
    public void reset()
    {
        Time.timeScale = 1;
        // Shared play state is cleared and timeScale set to 1 before the reload, since timeScale
        // carries across scene loads and the new scene would otherwise start frozen.
        global_variable_during_play_mode.reset();
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            AudioListener.volume = 1;
        }
        Application.LoadLevel(Application.loadedLevelName);
		AdsManager.Instance.HideBanner();
    }
    public void move_to_menu()
    {
		AdsManager.Instance.HideBanner();
        handle_intro_and_play.ist_time = true;
        global_variable_during_play_mode.reset();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }
    public void load_next_level()
    {
		AdsManager.Instance.HideBanner();
        handle_intro_and_play.ist_time = true;
        global_variable_during_play_mode.reset();
        Time.timeScale = 1;
        // Unlocks the next level the same way level_complete does, then returns to the menu rather
        // than loading that level directly.
        int level = Application.loadedLevelName[Application.loadedLevelName.Length - 1] - '0';
        level = level + 1;
        PlayerPrefs.SetInt("level_" + level, 1);
        Application.LoadLevel("menu");
    }
    public void alive_Again()
    {
        Revive_pallet.SetActive(false);
        Revive_inap_pallet.SetActive(false);
        player_obj_to_retrive.GetComponent<colission>().retrive();
    }
    public void activate_play_mode()
    {
        play_mode.SetActive(true);
    }

    float MapInterval(float val, float srcMin, float srcMax, float dstMin, float dstMax)
    {
        // Clamped linear map: with death at 10 s and now at 12.5 s, mapping 10..15 onto 1..0 gives
        // 1 + (2.5 / 5) × (0 − 1) = 0.5.
        if (val >= srcMax) return dstMax;
        if (val <= srcMin) return dstMin;
        return dstMin + (val - srcMin) / (srcMax - srcMin) * (dstMax - dstMin);
    }
    public void show_retrive_pallet(string s)
    {
        play_mode.SetActive(false);
        death_message.text = "" + s;
        Revive_pallet.SetActive(true);
        revive_chances.text = "" + PlayerPrefs.GetInt("Revive_chance", 0);
        // Real time, not game time, so the five-second window counts down even while timeScale is
        // 0.
        death_hapned_at = Time.realtimeSinceStartup;
    }
    void reterive()
    {

        // The bar drains from 1 to 0 over five real seconds; after that the panel closes and the
        // death panel takes over.
        if (death_hapned_at + 5 > Time.realtimeSinceStartup)
        {
            Revive_bar.fillAmount = MapInterval(Time.realtimeSinceStartup, death_hapned_at, death_hapned_at + 5, 1, 0);
        }
        else
        {
            Revive_pallet.SetActive(false);
            death_of_player();
            print("reterive failed");
        }

    }
    public void revive_inap()
    {
        Revive_pallet.SetActive(false);
        Revive_inap_pallet.SetActive(true);
    }
    public void revive_inap_purchase_yes()
    {
        Revive_inap_pallet.SetActive(false);
        // check_func reads Revive_chance 3 s later in scaled time; a positive count revives the
        // player, and any other value ends the run.
        Invoke("check_func", 3);
    }
    public void watch_videoAd()
    {
		AdsManager.Instance.ShowRewardedUnityAndApplovin();
    }
    public void revive_inap_purchase_no()
    {
        Revive_inap_pallet.SetActive(false);
        Revive_pallet.SetActive(false);
        death_of_player();
        print("inap no");
    }
    void check_func()
    {
        if (PlayerPrefs.GetInt("Revive_chance", 0) > 0)
        {
            alive_Again();
        }
        else
        {
            revive_inap_purchase_no();
        }
    }
}
