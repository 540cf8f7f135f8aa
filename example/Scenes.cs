// The scenes' files, which Unity's editor would hold, built in code: the game's objects, their components
// and [SerializeField] fields set by reflection, as Unity's loader does; art and sound are names only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code when Host.Load calls the builder that Register stored under
/// its build index. Each builder creates game objects, adds components, fills their private
/// serialized fields through Set, and replaces Buttons with the actions that scene's interface
/// offers. Buttons therefore always belongs to the last loaded scene. Level(false) and Level(true)
/// lay out the same course and differ only in whether the arrow's four abilities are usable.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each scene builder replaces this table rather than adding to it, so a name from an earlier
    /// scene throws KeyNotFoundException when looked up.
    /// </summary>
    public static Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    public static void Register()
    {
        // These keys are the build indices passed to SceneManager.LoadScene and
        // Scene_Manager.LoadScene; an index with no entry throws KeyNotFoundException in
        // Host.Load.
        Host.Scenes[0] = Menu;
        Host.Scenes[1] = () => Level(false);
        Host.Scenes[2] = () => Level(true);
    }

    public static void Menu()
    {
        Audio_Handler audio = AudioHandler();
        // Both panels start hidden; mainPanel goes to the Scene_Manager as its _startPanel, and
        // the levels and back buttons swap between the two.
        GameObject mainPanel = Child("MainPanel", null, false);
        GameObject levelsPanel = Child("LevelsPanel", null, false);
        Scene_Manager manager = SceneManagerObject(audio, mainPanel);
        new GameObject("Stars_System").AddComponent<Stars_System>();
        Buttons = new Dictionary<string, Action>
        {
            ["levels"] = () => manager.ChangeWindow(levelsPanel),
            ["back"] = () => manager.ChangeWindow(mainPanel),
            ["level1"] = () => manager.LoadScene(1),
            ["level2"] = () => manager.LoadScene(2),
            ["quit"] = manager.EndGame,
        };
    }

    public static void Level(bool abilities)
    {
        Audio_Handler audio = AudioHandler();
        Scene_Manager manager = SceneManagerObject(audio, null);
        // retry binds Scene_Manager's parameterless LoadScene overload, which the tests show
        // reloading the current scene; menu passes build index 0.
        Buttons = new Dictionary<string, Action> { ["retry"] = manager.LoadScene, ["menu"] = () => manager.LoadScene(0) };

        // The arrow sits at the origin with a 0.5 by 0.5 trigger. Its components get references to
        // each other by field name. A name that matches no non-public instance field makes
        // GetField return null, and Set then throws NullReferenceException.
        GameObject arrow = Trigger("Arrow", null, 0, 0, 0.5f, 0.5f, "Player");
        Rigidbody2D body = arrow.AddComponent<Rigidbody2D>();
        PlayerComponentManager components = arrow.AddComponent<PlayerComponentManager>();
        PlayerInput input = arrow.AddComponent<PlayerInput>();
        PlayerMovement movement = arrow.AddComponent<PlayerMovement>();
        ArrowAbilityManager abilityManager = arrow.AddComponent<ArrowAbilityManager>();
        Set(components, "_rb", body, "_inputScr", input, "_arrowAbilities", abilityManager, "_playerMovement", movement);
        Set(input, "_componentManger", components);
        Set(movement, "_componentManager", components, "_moveSpeed", 5f, "_rotationSpeed", 90f);
        // As a child, the dash trigger moves with the arrow. While it is hidden it is not live, so
        // it only collides during a dash.
        GameObject dashSprite = Trigger("DashSprite", arrow, 0, 0, 1.5f, 1.5f, "Breakable");
        dashSprite.SetActive(false);
        // The abilities flag sets all four _is…Useable fields together. Durations are in seconds:
        // the 0.5 s dash lasts 25 frames at the host's 0.02 s per frame, and each 1 s recharge
        // takes 50 frames.
        Set(abilityManager, "_copmonentManager", components, "_audioHandler", audio,
            "_isDashUseable", abilities, "_dashSprite", dashSprite, "_dashPower", 2f, "_dashDuration", 0.5f, "_dashRechargeTime", 1f,
            "_isBubbleUseable", abilities, "_bubbleSprite", Child("BubbleSprite", arrow, false), "_bubbleDuration", 1f, "_bubbleRechargeTime", 1f,
            "_isPauseRotateUseable", abilities, "_pauseRotateSprite", Child("PauseRotateSprite", arrow, false), "_pauseRotateRechargeTime", 1f,
            "_isTeleportUseable", abilities, "_teleportParticles", Child("TeleportParticles", arrow, true).AddComponent<ParticleSystem>(),
            "_teleportDistance", 3f, "_teleportRechargingTime", 1f);

        // The window is shown but all five hints start hidden. The tests expect only Hint0 to
        // appear on level 1 and all five on level 2.
        GameObject hintsWindow = Child("HintsWindow", null, true);
        Game_UI_Handler ui = new GameObject("Game_UI_Handler").AddComponent<Game_UI_Handler>();
        Set(ui, "_componentManager", components, "_audioHandler", audio, "_hintsWindow", hintsWindow,
            "_hints", Enumerable.Range(0, 5).Select(i => Child("Hint" + i, hintsWindow, false)).ToArray(),
            "_winWindow", Child("WinWindow", null, false), "_defeatWindow", Child("DefeatWindow", null, false));

        // The course runs along the x axis: stones at 7, breakable hazard at 12, a hazard above at
        // (8, 3) and the apple at 16. The 24 by 12 map centred at (8, 0) spans x from −4 to 20 and
        // y from −6 to 6.
        Trigger("MagickStones", null, 7, 0, 1, 1, null).AddComponent<Magick_Stones>();
        GameObject breakable = Trigger("BreakableHazard", null, 12, 0, 1, 1, null);
        Set(breakable.AddComponent<Breakable_Hazard>(), "_stones", Child("Stones", breakable, true),
            "_dust", Child("Dust", breakable, true).AddComponent<ParticleSystem>());
        Trigger("Hazard", null, 8, 3, 1, 1, null).AddComponent<Hazard_Behaviour>();
        Set(Trigger("Apple", null, 16, 0, 1, 1, null).AddComponent<WinApple_Behaviour>(), "_uiHandler", ui, "_audioHandler", audio);
        Set(Trigger("Map", null, 8, 0, 24, 12, null).AddComponent<MapBehaviour>(), "_uiHandler", ui, "_audioHandler", audio);
    }

    private static Audio_Handler AudioHandler()
    {
        GameObject audioObject = new GameObject("Audio_Handler");
        Audio_Handler audio = audioObject.AddComponent<Audio_Handler>();
        Set(audio, "_musicSource", Child("Music", audioObject, true).AddComponent<AudioSource>(),
            "_sfxSource", Child("SFX", audioObject, true).AddComponent<AudioSource>());
        // Every non-public AudioClip field gets a clip named after the field without its leading
        // underscores, so a field _arrowDeath is printed as "SFX plays arrowDeath".
        foreach (FieldInfo field in typeof(Audio_Handler).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(audio, new AudioClip { name = field.Name.TrimStart('_') });
        }
        return audio;
    }

    private static Scene_Manager SceneManagerObject(Audio_Handler audio, GameObject startPanel)
    {
        Scene_Manager manager = new GameObject("Scene_Manager").AddComponent<Scene_Manager>();
        Set(manager, "_audioHandler", audio, "_startPanel", startPanel);
        return manager;
    }

    private static GameObject Child(string name, GameObject parent, bool active)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the root; setting a parent keeps the world position
        // through the Transform setter.
        child.transform.parent = parent?.transform;
        // Host.Building is set while a builder runs, so these initial SetActive calls print
        // nothing.
        child.SetActive(active);
        return child;
    }

    private static GameObject Trigger(string name, GameObject parent, float x, float y, float width, float height, string tag)
    {
        GameObject trigger = Child(name, parent, true);
        trigger.transform.position = new Vector2(x, y);
        trigger.tag = tag;
        // The collider is a width by height box centred on the object's position. With a null tag,
        // CompareTag matches only null.
        trigger.AddComponent<Collider2D>().size = new Vector2(width, height);
        return trigger;
    }

    private static void Set(object target, params object[] fields)
    {
        // Arguments alternate between field name and value; an odd count makes fields[i + 1] throw
        // IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
