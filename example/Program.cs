// The host's part that the Unity player does in the game: loads a race scene, runs its frames and
// presses its buttons, from commands read one a line on standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Holds the canvas from the last load; until a load sets it, click and show fail their checks and
// fall through to unknown command.
handle_canvas_while_playing canvas = null;
string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so repeated spaces do no harm and a blank line yields no words
    // and is skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // pref with a key and a value stores an int; pref with only a key prints the key and its
    // stored value, which is 0 for a key never set.
    if (words[0] == "pref" && words.Length == 3)
        PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
    else if (words[0] == "pref" && words.Length == 2)
        Console.WriteLine(words[1] + " " + PlayerPrefs.GetInt(words[1]));
    else if (words[0] == "load" && words.Length > 1)
        canvas = race_scene.load(words[1], words.Contains("time"));
    else if (words[0] == "frames" && words.Length > 1)
        for (int i = 0; i < int.Parse(words[1]); i++)
            Host.Frame(words.Length > 2 ? float.Parse(words[2]) : 0.02f);
    else if (words[0] == "key" && words.Length == 2)
        Host.Press(Enum.Parse<KeyCode>(words[1]));
    else if (words[0] == "click" && words.Length > 1 && canvas)
    {
        // The method is looked up on the canvas first and, if it is not there, on the player's
        // Handle_child_Behavior. DeclaredOnly keeps inherited members such as Invoke or
        // GetComponent from matching.
        MonoBehaviour target = canvas;
        BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        MethodInfo method = typeof(handle_canvas_while_playing).GetMethod(words[1], own);
        if (method == null)
        {
            target = canvas.player_obj_to_retrive.GetComponent<Handle_child_Behavior>();
            method = typeof(Handle_child_Behavior).GetMethod(words[1], own);
        }
        if (method == null)
            Console.WriteLine("unknown method: " + words[1]);
        else
            method.Invoke(target, words.Skip(2).ToArray());
    }
    else if (words[0] == "show" && canvas)
        race_scene.show(canvas);
    else
        Console.WriteLine("unknown command: " + line);
}

/// <summary>
/// Builds the race scene that the scripts need, each object named after the field that holds it.
/// </summary>
public static class race_scene
{
    public static handle_canvas_while_playing load(string level, bool time_based)
    {
        // Starting from an empty host removes objects, pending Invokes, coroutines and the clock
        // left by an earlier load. PlayerPrefs and the static fields of the game's scripts are
        // kept.
        Host.Clear();
        // The name is set directly rather than through Application.LoadLevel, so no load level
        // line is printed.
        Application.loadedLevelName = level;
        GameObject player = new GameObject("player");
        Handle_child_Behavior child = player.AddComponent<Handle_child_Behavior>();
        player.AddComponent<fueling>();
        player.AddComponent<colission>().otherCam = new GameObject("otherCam");
        player.AddComponent<player_speed_and_bend>();
        // The bike sits below child.heavy along heavy_parnt/heavy, which is the path show follows
        // to reach bike_crb and biker-v3.
        child.heavy = add("heavy", player);
        child.heavy.AddComponent<swipe>();
        GameObject heavy = add("heavy", add("heavy_parnt", child.heavy));
        add("bike_crb", heavy).AddComponent<Renderer>();
        add("biker-v3", heavy).AddComponent<Renderer>();
        // Five textures of each kind, named bike_0 to bike_4 and biker_0 to biker_4, so each index
        // from 0 to 4 names a texture.
        child.bike_texture = Enumerable.Range(0, 5).Select(i => new Texture { name = "bike_" + i }).ToArray();
        child.biker_texture = Enumerable.Range(0, 5).Select(i => new Texture { name = "biker_" + i }).ToArray();

        GameObject canvas_obj = new GameObject("canvas");
        handle_canvas_while_playing canvas = canvas_obj.AddComponent<handle_canvas_while_playing>();
        canvas.isTime_Based = time_based;
        canvas.player_obj_to_retrive = player;
        // Each public GameObject field that is still null gets a child of the canvas named after
        // the field, so player_obj_to_retrive, set just above, is kept. Text and Image fields
        // always get a new child that carries that component.
        foreach (FieldInfo field in typeof(handle_canvas_while_playing).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject) && field.GetValue(canvas) == null)
                field.SetValue(canvas, add(field.Name, canvas_obj));
            else if (field.FieldType == typeof(Text))
                field.SetValue(canvas, add(field.Name, canvas_obj).AddComponent<Text>());
            else if (field.FieldType == typeof(Image))
                field.SetValue(canvas, add(field.Name, canvas_obj).AddComponent<Image>());
        }
        // Saved hidden in the scene: the panels and marks that Start does not hide.
        foreach (GameObject hidden in new[] { canvas.Revive_pallet, canvas.Revive_inap_pallet, canvas.Star_obj_complete, canvas.Star_obj_failed, canvas.chkpoint_obj_complete, canvas.chkpoint_obj_failed })
            hidden.SetActive(false);
        return canvas;
    }

    /// <summary>
    /// Parents through Transform.SetParent, so that activeInHierarchy and FindChild see the new
    /// object under its parent.
    /// </summary>
    static GameObject add(string name, GameObject parent)
    {
        GameObject added = new GameObject(name);
        added.transform.SetParent(parent.transform);
        return added;
    }

    public static void show(handle_canvas_while_playing canvas)
    {
        // Lists each object that is active along with all its parents. It adds =text for a Text
        // and =fillAmount for an Image, as in Revive_bar=0.8.
        Console.WriteLine("active: " + string.Join(" ", Host.objects.Where(o => o.activeInHierarchy).Select(o => o.name
            + (o.GetComponent<Text>() ? "=" + o.GetComponent<Text>().text : "") + (o.GetComponent<Image>() ? "=" + o.GetComponent<Image>().fillAmount : ""))));
        GameObject player = canvas.player_obj_to_retrive;
        Transform heavy = player.GetComponent<Handle_child_Behavior>().heavy.transform;
        // A renderer with no texture set prints an empty name through ?. instead of throwing.
        Console.WriteLine("bike " + heavy.FindChild("heavy_parnt/heavy/bike_crb").GetComponent<Renderer>().material.mainTexture?.name
            + ", rider " + heavy.FindChild("heavy_parnt/heavy/biker-v3").GetComponent<Renderer>().material.mainTexture?.name
            + ", fuel " + player.GetComponent<fueling>().fuel_consuption + ", x " + heavy.position.x
            + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume + ", level " + Application.loadedLevelName);
    }
}
