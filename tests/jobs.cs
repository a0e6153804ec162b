/*
 * Drives the game's canvas and player scripts on the scene that race_scene.load builds, calling
 * the methods their buttons call and advancing time with Host.Frame. Each test then checks active
 * objects, texts, PlayerPrefs, Time.timeScale and the lines written to the console. Each test gets
 * a fresh instance whose constructor empties PlayerPrefs and captures standard output, so ad lines
 * and load level lines can be asserted. Host.Clear inside each load resets objects, pending calls
 * and the clock. Static fields of the game's scripts and AudioListener.volume survive it, so tests
 * that rely on them set them first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, on the race scene that the start builds, calling the scripts as its buttons do.
/// </summary>
public class jobs
{
    readonly StringWriter output = new StringWriter();
    handle_canvas_while_playing canvas;

    public jobs()
    {
        // PlayerPrefs is a static dictionary that outlasts each test, so it is emptied first.
        PlayerPrefs.DeleteAll();
        // Output is redirected so that Assert.Contains can search it for the ad lines and load
        // level lines.
        Console.SetOut(output);
    }

    /// <summary>Loads the scene and runs its first frame, which calls Awake and Start.</summary>
    handle_canvas_while_playing load(string level = "Level_2", bool time_based = false)
    {
        canvas = race_scene.load(level, time_based);
        Host.Frame(0.02f);
        return canvas;
    }

    static void frames(int count, float seconds)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(seconds);
    }

    /// <summary>
    /// Player 3 outside the intro picks texture index 2 and a rate of 0.015. Player 7 gives index 0
    /// and the default rate. Player 3 at the intro keeps index 2 but gets the default rate. A null
    /// rate means fueling's default.
    /// </summary>
    [Theory]
    [InlineData(3, false, 2, 0.015f)]
    [InlineData(7, false, 0, null)]
    [InlineData(3, true, 2, null)]
    public void saved_skin_sets_the_textures_and_fuel_rate(int player, bool at_intro, int texture, float? rate)
    {
        PlayerPrefs.SetInt("Player", player);
        Handle_child_Behavior child = race_scene.load("Level_2", false).player_obj_to_retrive.GetComponent<Handle_child_Behavior>();
        // at_intro is set before the first frame, so Awake and Start already see it.
        child.at_intro = at_intro;
        Host.Frame(0.02f);
        Transform bike = child.heavy.transform.FindChild("heavy_parnt/heavy");
        Assert.Equal("bike_" + texture, bike.FindChild("bike_crb").GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal("biker_" + texture, bike.FindChild("biker-v3").GetComponent<Renderer>().material.mainTexture.name);
        // A fueling made with new, on no object, yields the field's default rate.
        Assert.Equal(rate ?? new fueling().fuel_consuption, child.GetComponent<fueling>().fuel_consuption);
    }

    [Fact]
    public void swipes_move_one_lane_and_not_past_the_outer_lane()
    {
        Handle_child_Behavior child = load().player_obj_to_retrive.GetComponent<Handle_child_Behavior>();
        // Lanes run from -1 to 1, starting in the middle. One left gives -width and a second left
        // stays there; three rights then go to 0, 1 and 1, ending at +width.
        float width = child.heavy.GetComponent<swipe>().lane_width;
        child.swap_left();
        Assert.Equal(-width, child.heavy.transform.position.x);
        child.swap_left();
        Assert.Equal(-width, child.heavy.transform.position.x);
        child.swap_right();
        child.swap_right();
        child.swap_right();
        Assert.Equal(width, child.heavy.transform.position.x);
    }

    [Fact]
    public void start_hides_the_panels_and_sets_the_volume_then_play_is_shown()
    {
        // Start reads Sound 1 and turns the volume to 0. The volume is set to 1 first because
        // AudioListener.volume is static and survives other tests.
        PlayerPrefs.SetInt("Sound", 1);
        AudioListener.volume = 1;
        load();
        Assert.False(canvas.play_mode.activeSelf || canvas.pause_mode.activeSelf || canvas.death_mode.activeSelf || canvas.level_complete_mode.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        canvas.activate_play_mode();
        Assert.True(canvas.play_mode.activeSelf);
    }

    [Fact]
    public void pause_shows_the_score_and_freezes_time_and_escape_resumes()
    {
        // Score 40 and 7 crossed vehicles must appear as the pause texts.
        PlayerPrefs.SetInt("Score", 40);
        set_forward_if_crossed_by_player.vehicle_crossed = 7;
        load().activate_play_mode();
        canvas.Pause_resume();
        Assert.True(canvas.pause_mode.activeSelf && !canvas.play_mode.activeSelf);
        Assert.Equal("40", canvas.score_pause.text);
        Assert.Equal("7", canvas.veh_crossed_pause.text);
        // The time scale is still 1 after one 0.1 s frame and 0 after the second, so the freeze
        // lands between 0.1 and 0.2 s after the pause.
        Host.Frame(0.1f);
        Assert.Equal(1, Time.timeScale);
        Host.Frame(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("show pause interstitial", output.ToString());

        // Escape during the pause resumes within a single frame.
        Host.Press(KeyCode.Escape);
        Host.Frame(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(canvas.play_mode.activeSelf && !canvas.pause_mode.activeSelf);

        // With adfree 1 and the output cleared, a second Escape from play mode pauses again. After
        // three frames time is frozen, yet no ad line of any kind has been written.
        PlayerPrefs.SetInt("adfree", 1);
        output.GetStringBuilder().Clear();
        Host.Press(KeyCode.Escape);
        frames(3, 0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("show", output.ToString());
    }

    [Fact]
    public void time_based_level_counts_down_stops_on_death_and_ends_in_time_over()
    {
        load("Level_2", true);
        // After the 0.02 s load frame and this 1 s frame, about 1.02 s in, the counter reads 119.
        Host.Frame(1);
        Assert.Equal("119", canvas.time_counter.text);
        // In the death state, two more seconds take the counter only to 118, and the timer does
        // not show death mode itself.
        player_speed_and_bend.instance.current_state = player_speed_and_bend.state.death;
        frames(2, 1);
        Assert.Equal("118", canvas.time_counter.text);
        Assert.False(canvas.death_mode.activeSelf);
        player_speed_and_bend.instance.current_state = player_speed_and_bend.state.riding;
        // 118 more seconds plus 100 frames of 0.02 s run the clock out. The Single check proves
        // the failed interstitial is requested once, not on every later frame.
        frames(118, 1);
        frames(100, 0.02f);
        Assert.True(canvas.death_mode.activeSelf);
        Assert.Equal("Time Over", canvas.death_message.text);
        Assert.Single(output.ToString().Split('\n'), line => line.Contains("show failed interstitial"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void escape_on_the_in_app_panel_shows_death_and_freezes_time()
    {
        PlayerPrefs.SetInt("Score", 40);
        set_forward_if_crossed_by_player.vehicle_crossed = 7;
        // revive_inap opens the in-app panel straight after load. Escape there leads to death mode
        // showing the saved score and crossed count, with the other camera turned off.
        load().revive_inap();
        Host.Press(KeyCode.Escape);
        Host.Frame(0.02f);
        Assert.True(canvas.death_mode.activeSelf && !canvas.Revive_inap_pallet.activeSelf);
        Assert.Equal("40", canvas.score_death.text);
        Assert.Equal("7", canvas.veh_crossed_death.text);
        Assert.False(canvas.player_obj_to_retrive.GetComponent<colission>().otherCam.activeSelf);
        // Time is still 1 after 0.5 s and 0 after a further 0.2 s, so the freeze follows death by
        // 0.5 to 0.7 s.
        frames(1, 0.5f);
        Assert.Equal(1, Time.timeScale);
        frames(1, 0.2f);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void revive_panel_drains_over_five_real_seconds_then_death_follows()
    {
        PlayerPrefs.SetInt("Revive_chance", 2);
        load().show_retrive_pallet("Crashed");
        Assert.Equal("Crashed", canvas.death_message.text);
        Assert.Equal("2", canvas.revive_chances.text);
        // The bar drains over five seconds, so one 1 s frame leaves 1 - 1/5 = 0.8, checked to
        // three decimals. At 4.5 s death is not yet shown; at 5.1 s it is, and the panel is gone.
        Host.Frame(1);
        Assert.Equal(0.8f, canvas.Revive_bar.fillAmount, 3);
        Host.Frame(3.5f);
        Assert.False(canvas.death_mode.activeSelf);
        Host.Frame(0.6f);
        Assert.True(canvas.death_mode.activeSelf && !canvas.Revive_pallet.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void in_app_revive_brings_the_player_back_only_with_a_saved_chance(int chances, bool revived)
    {
        // With 1 saved chance the in-app revive returns the player to riding and play mode; with 0
        // it ends in death mode. Either way nothing is shown at 2.9 s, and the outcome is in place
        // by 3.1 s.
        PlayerPrefs.SetInt("Revive_chance", chances);
        load().show_retrive_pallet("Crashed");
        // The state is set to death by hand, so that a revive shows up as the change back to
        // riding.
        player_speed_and_bend.instance.current_state = player_speed_and_bend.state.death;
        canvas.revive_inap();
        canvas.revive_inap_purchase_yes();
        Host.Frame(2.9f);
        Assert.False(canvas.play_mode.activeSelf || canvas.death_mode.activeSelf);
        Host.Frame(0.2f);
        Assert.False(canvas.Revive_pallet.activeSelf || canvas.Revive_inap_pallet.activeSelf);
        Assert.Equal(revived, canvas.play_mode.activeSelf);
        Assert.Equal(revived, player_speed_and_bend.instance.current_state == player_speed_and_bend.state.riding);
        Assert.Equal(!revived, canvas.death_mode.activeSelf);
    }

    [Fact]
    public void level_complete_unlocks_the_next_level_and_counts_up_to_the_exact_total()
    {
        // Completing Level_2 unlocks level_3, raises boost_motion from 2 to 3 and sets slow_motion
        // to 1.
        PlayerPrefs.SetInt("Obtained_points_comp", 250);
        PlayerPrefs.SetInt("boost_motion", 2);
        load("Level_2").level_complete();
        Assert.Equal(1, PlayerPrefs.GetInt("level_3"));
        Assert.Equal(3, PlayerPrefs.GetInt("boost_motion"));
        Assert.Equal(1, PlayerPrefs.GetInt("slow_motion"));
        Assert.True(canvas.level_complete_mode.activeSelf && canvas.Star_obj_complete.activeSelf);
        // After 50 frames of 0.1 s, the score text has counted up to exactly 250, the
        // Obtained_points_comp value, and Score is saved as 250.
        frames(50, 0.1f);
        Assert.Equal("250", canvas.score_lev_complete.text);
        Assert.Equal(250, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, Time.timeScale);

        // The second load keeps PlayerPrefs. Completing Level_5 unlocks level_6, and time is
        // frozen within 0.4 s.
        load("Level_5").level_complete();
        Assert.Equal(1, PlayerPrefs.GetInt("level_6"));
        frames(2, 0.2f);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Each variant is called by name through reflection. It must show the fail texture and exactly
    /// the listed marks, in the order complete star, failed star, complete checkpoint, failed
    /// checkpoint.
    /// </summary>
    [Theory]
    [InlineData("level_complete_without_stars_obj", "Star_obj_failed")]
    [InlineData("level_complete_without_checkpoint_obj", "Star_obj_complete chkpoint_obj_failed")]
    [InlineData("level_complete_without_both_obj", "Star_obj_failed chkpoint_obj_failed")]
    public void level_complete_without_objectives_shows_the_fail_and_its_marks(string variant, string marks)
    {
        load().activate_play_mode();
        typeof(handle_canvas_while_playing).GetMethod(variant).Invoke(canvas, null);
        Assert.True(canvas.level_complete_mode.activeSelf && canvas.level_fail_texture.activeSelf);
        Assert.False(canvas.level_complete_texture.activeSelf || canvas.next_level_btn.activeSelf || canvas.play_mode.activeSelf);
        GameObject[] all = { canvas.Star_obj_complete, canvas.Star_obj_failed, canvas.chkpoint_obj_complete, canvas.chkpoint_obj_failed };
        Assert.Equal(marks, string.Join(" ", all.Where(mark => mark.activeSelf).Select(mark => mark.name)));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void navigation_reloads_the_level_or_goes_to_the_menu()
    {
        set_forward_if_crossed_by_player.vehicle_crossed = 7;
        load("Level_4").Pause_resume();
        frames(1, 0.2f);
        // After the pause has frozen time, reset reloads the same level through
        // Application.LoadLevel, sets time back to 1 and clears the crossed count.
        canvas.reset();
        Assert.Contains("load level Level_4", output.ToString());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, set_forward_if_crossed_by_player.vehicle_crossed);

        // ist_time is set to false so that the move to the menu can be seen setting it back to
        // true.
        handle_intro_and_play.ist_time = false;
        canvas.move_to_menu();
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.True(handle_intro_and_play.ist_time);

        // load_next_level from Level_4 unlocks level_5 and lands on menu.
        load("Level_4").load_next_level();
        Assert.Equal(1, PlayerPrefs.GetInt("level_5"));
        Assert.Equal("menu", Application.loadedLevelName);
    }
}
