/*
 * Tests for scene scripts built on an EngineTest base. Each fact creates GameObjects, sets private
 * fields by name through Engine.Set, advances frames with Engine.Step, and then checks animator
 * flags, velocities, active states, PlayerPrefs and the active scene name. Frame counts come in
 * pairs placed just before and just after a timed change, so the two asserts around a step pin the
 * frame where the change happens. The Scene property and the Click helper are shared by several
 * facts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the other scenes, each built from the scripts it needs.</summary>
public class SceneJobTests : EngineTest
{
    /// <summary>
    /// This is read again on every access, so each assert sees the scene left by the latest
    /// Engine.Step rather than the scene the test began in.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ReverseButtonsCloseTheDoor()
    {
        var door = new GameObject("Door") { tag = "door" };
        door.transform.position = new Vector3(50f, 0f, 0f);
        door.AddComponent<BoxCollider2D>();
        Animator animator = door.AddComponent<Animator>();
        ReverseButton_Script button = Button<ReverseButton_Script>(door);
        // With nothing on the reverse button, the first step leaves the door open: IsOpen is true
        // and its collider is disabled.
        Engine.Step();
        Assert.True(animator.GetBool("IsOpen"));
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);

        // A body placed at the origin presses the button, so the door closes, its collider comes
        // back and the button shows the sprite named down.
        GameObject box = Body("Box", 0f, 0f);
        Engine.Step();
        Assert.False(animator.GetBool("IsOpen"));
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("down", button.GetComponent<SpriteRenderer>().sprite.name);
        // Moving the box five units along x takes it off the button, which opens the door again
        // and restores the up sprite.
        box.transform.position = new Vector3(5f, 0f, 0f);
        Engine.Step();
        Assert.True(animator.GetBool("IsOpen"));
        Assert.Equal("up", button.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LaserCamerasSweepAndKill()
    {
        GameObject popup = Popup();
        BoxCollider2D ground = new GameObject("Ground").AddComponent<BoxCollider2D>();
        ground.size = new Vector2(100f, 1f);
        GameObject player = Body("Player", 0f, 1f);
        LaserCam laser = Laser();
        // One step is enough for the beam to reach the player standing on the ground at y=1: the
        // death popup appears and the player's tag becomes Untagged.
        Engine.Step();
        Assert.True(popup.activeSelf);
        Assert.Equal("Untagged", player.tag);
        LineRenderer line = laser.GetComponent<LineRenderer>();
        // The beam runs from the camera at y=4 down to a point at y=1.5. The exact z check pins
        // the endpoint's depth at -1 apart from the approximate position check.
        Near(new Vector3(0f, 4f, 0f), line.GetPosition(0));
        Near(new Vector3(0f, 1.5f, -1f), line.GetPosition(1));
        Assert.Equal(-1f, line.GetPosition(1).z);

        // After 19 more frames the camera has turned. Twenty frames later the sideways part of its
        // up vector is smaller but has the same sign, so it is swinging back toward centre and has
        // not passed through it.
        Engine.Step(19);
        float turned = laser.transform.up.x;
        Engine.Step(20);
        Assert.True(System.Math.Abs(laser.transform.up.x) < System.Math.Abs(turned));
        Assert.True(laser.transform.up.x * turned > 0f);

        // R is pressed twice, ten frames apart, and after thirty more frames the camera must be
        // back at the rotation it had at the first press. Comparing only the z and w quaternion
        // parts covers a turn about the z axis.
        Press(KeyCode.R);
        Quaternion pose = laser.transform.rotation;
        Engine.Step(10);
        Press(KeyCode.R);
        Engine.Step(30);
        Near(pose.z, laser.transform.rotation.z);
        Near(pose.w, laser.transform.rotation.w);

        // With the ground and the player gone, the sweep must keep going, so two consecutive
        // frames give different up vectors.
        Object.Destroy(ground.gameObject);
        Object.Destroy(player);
        Engine.Step();
        turned = laser.transform.up.x;
        Engine.Step();
        Assert.NotEqual(turned, laser.transform.up.x);
    }

    [Fact]
    public void LoadVolumesChangeLevelAndMusic()
    {
        music_script music = Music();
        // A volume aimed at Final_Boss and a Player overlapping it at the origin cause the load in
        // a single step. The level is saved to PlayerPrefs and the music object plays music2
        // exactly once.
        Engine.Set(Volume<LoadVolume>(), "scene", "Final_Boss");
        GameObject player = Body("Player", 0f, 0f);
        Engine.Step();
        Assert.Equal("Final_Boss", Scene);
        Assert.Equal("Final_Boss", PlayerPrefs.GetString("level"));
        // Unity's overloaded == reports a destroyed object as null, so this asserts that the
        // player was destroyed with the old scene.
        Assert.True(player == null);
        Assert.Equal("music2", music.GetComponent<AudioSource>().played.Single().name);

        // The second volume is given the existing music transform. After Level_1 loads, two
        // music_script objects exist, and the original is still usable.
        LoadVolume volume = Volume<LoadVolume>();
        Engine.Set(volume, "scene", "Level_1");
        Engine.Set(volume, "music", music.transform);
        Body("Player", 0f, 0f);
        Engine.Step();
        Assert.Equal(2, Object.FindObjectsOfType<music_script>().Length);
        // Clearing the clip and stepping again shows the music object putting music1 back on its
        // own for Level_1.
        music.GetComponent<AudioSource>().clip = null;
        Engine.Step();
        Assert.Equal("music1", music.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void MainMenu()
    {
        music_script music = Music();
        // Continue at this point leaves the menu alive and adds no music object, unlike the later
        // Continue once a level has been saved.
        var fresh = new GameObject("Menu").AddComponent<Main_Menu_Script>();
        Engine.Set(fresh, "music", music.transform);
        fresh.Continue();
        Engine.Step();
        Assert.True(fresh != null);
        Assert.Single(Object.FindObjectsOfType<music_script>());

        // Play must reset the past, ending and dial4.2 flags. Summing the three checks that they
        // are all zero in a single assert.
        PlayerPrefs.SetInt("past", 1);
        PlayerPrefs.SetInt("ending", 1);
        PlayerPrefs.SetInt("dial4.2", 1);
        Click(music, menu => menu.Play(), "Intro_Cut_Scene");
        Assert.Equal(0, PlayerPrefs.GetInt("past") + PlayerPrefs.GetInt("ending") + PlayerPrefs.GetInt("dial4.2"));

        // Continue now loads the saved Level_3 and raises the music_script count from one to two.
        // Over the next three clicks the count rises by only one more, to three.
        PlayerPrefs.SetString("level", "Level_3");
        Click(music, menu => menu.Continue(), "Level_3");
        Assert.Equal(2, Object.FindObjectsOfType<music_script>().Length);
        Click(music, menu => menu.SettingsMenu(), "SettingsMenu");
        Click(music, menu => menu.Level_Select(), "Level_select");
        Click(music, menu => menu.Levelload("Level_5"), "Level_5");
        Assert.Equal(3, Object.FindObjectsOfType<music_script>().Length);
        // Quit changes no scene, so it is checked through Application.quitRequested instead of
        // through Click.
        new GameObject("Menu").AddComponent<Main_Menu_Script>().Quit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Settings()
    {
        var settings = new GameObject("Settings").AddComponent<SettingsScene>();
        Toggle fullscreen = settings.gameObject.AddComponent<Toggle>();
        Dropdown resolution = settings.gameObject.AddComponent<Dropdown>();
        Dropdown quality = settings.gameObject.AddComponent<Dropdown>();
        Engine.Set(settings, "fullscreenToggle", fullscreen);
        Engine.Set(settings, "resolutionDropdown", resolution);
        Engine.Set(settings, "qualityDropdown", quality);
        // On its first step the script fills its controls: fullscreen is on, quality matches the
        // current level, and the dropdown has three resolution options with index 1 selected.
        Engine.Step();
        Assert.True(fullscreen.isOn);
        Assert.Equal(QualitySettings.GetQualityLevel(), quality.value);
        Assert.Equal(new[] { "1280x720 60hz", "1920x1080 60hz", "1920x1080 144hz" }, resolution.options.Select(o => o.text));
        Assert.Equal(1, resolution.value);

        // Index 2 picks the 1920x1080 144hz entry. The tuple compares width, height, refresh rate
        // and fullscreen in a single assert.
        settings.SetFullscreen(false);
        settings.SetResolution(2);
        settings.SetQuality(5);
        Assert.Equal((1920, 1080, 144, false), (Screen.currentResolution.width, Screen.currentResolution.height, Screen.currentResolution.refreshRate, Screen.fullScreen));
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        settings.OptionsMenuBackButtonPressed();
        Assert.Equal("Main_Menu", Scene);
    }

    [Fact]
    public void IntroCutscene()
    {
        GameObject box = Dialogues();
        GameObject player = Body("Player", 0f, 0f);
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<SoundScript>();
        Animator fade = new GameObject("Fade").AddComponent<Animator>();
        var exclamation = new GameObject("Exclamation");
        exclamation.AddComponent<AudioSource>();
        exclamation.SetActive(false);
        Player_intro_script intro = player.AddComponent<Player_intro_script>();
        Engine.Set(intro, "anim", animator);
        Engine.Set(intro, "anim2", fade);
        Engine.Set(intro, "speed", 2f);
        Engine.Set(intro, "exclam", exclamation.transform);
        Engine.Set(intro, "dialogue", Line("Where am I?"));
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        // The player stands still for 140 frames and runs at speed 2 by frame 160. The later pairs
        // pin each timed beat the same way: stopped by 310, exclamation shown with one sound by
        // 330, hidden by 440, and the dialogue box opening between 490 and 510.
        Engine.Step(140);
        Assert.Equal(0f, body.velocity.x);
        Engine.Step(20);
        Assert.Equal(2f, body.velocity.x);
        Assert.True(animator.GetBool("IsRunning"));
        Engine.Step(150);
        Assert.Equal(0f, body.velocity.x);
        Assert.False(exclamation.activeSelf);
        Engine.Step(20);
        Assert.True(exclamation.activeSelf);
        Assert.Single(exclamation.GetComponent<AudioSource>().played);
        Engine.Step(110);
        Assert.False(exclamation.activeSelf);
        Engine.Step(50);
        Assert.False(box.activeSelf);
        Engine.Step(20);
        Assert.True(box.activeSelf);

        // F, pressed on the single dialogue line, sets IsTimeTraveling. The EndofTimeTravel
        // message then sets FadeOut on the separate fade animator.
        Press(KeyCode.F);
        Assert.True(animator.GetBool("IsTimeTraveling"));
        player.SendMessage("EndofTimeTravel");
        Assert.True(fade.GetBool("FadeOut"));
    }

    [Fact]
    public void EndingCutscene()
    {
        GameObject box = Dialogues();
        GameObject player = Body("Player", 0f, 0f);
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<SoundScript>();
        Animator fade = new GameObject("Fade").AddComponent<Animator>();
        Animator villain = new GameObject("Villain").AddComponent<Animator>();
        Animator final = new GameObject("Final").AddComponent<Animator>();
        Player_ending_Script ending = player.AddComponent<Player_ending_Script>();
        Engine.Set(ending, "anim", animator);
        Engine.Set(ending, "anim2", fade);
        Engine.Set(ending, "speed", 2f);
        Engine.Set(ending, "Villain", villain);
        Engine.Set(ending, "Final", final);
        Engine.Set(ending, "dialogue", Line("It was you."));
        GameObject figure = Body("DarkFigure", 5f, 0f);
        Animator walking = figure.AddComponent<Animator>();
        // The figure starts five units to the player's right at speed 1, so walking toward the
        // player shows as a velocity of -1.
        Engine.Set(figure.AddComponent<Dark_Figure_Script>(), "speed", 1f);

        // Beats as cumulative frames: the player is still at 40, moving at 60 and stopped by 160;
        // the villain's FadeIn turns on between 290 and 310; the figure walks by 360 and stops by
        // 410; the dialogue box is open by 510.
        Engine.Step(40);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Step(20);
        Assert.Equal(2f, player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Step(100);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Step(130);
        Assert.False(villain.GetBool("FadeIn"));
        Engine.Step(20);
        Assert.True(villain.GetBool("FadeIn"));
        Engine.Step(50);
        Assert.Equal(-1f, figure.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(walking.GetBool("IsWalking"));
        Engine.Step(50);
        Assert.Equal(0f, figure.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Step(100);
        Assert.True(box.activeSelf);

        // The first F closes the opening dialogue, so the villain fades back and Finish is set,
        // but time travel has not started. It starts only after a second dialogue is opened and
        // closed with F.
        Press(KeyCode.F);
        Assert.False(villain.GetBool("FadeIn"));
        Assert.True(final.GetBool("Finish"));
        Assert.False(animator.GetBool("IsTimeTraveling"));
        Object.FindObjectOfType<DialogueManager>().StartDialogue(Line("Again."));
        Press(KeyCode.F);
        Assert.True(animator.GetBool("IsTimeTraveling"));
        player.SendMessage("EndofTimeTravel");
        Assert.True(fade.GetBool("FadeOut"));
    }

    [Fact]
    public void BossCutsceneAndMovingTrigger()
    {
        GameObject box = Dialogues();
        Final_boss_cutscene boss = new GameObject("Boss").AddComponent<Final_boss_cutscene>();
        Engine.Set(boss, "dialogue", Line("Finally."));
        moving_trigger trigger = new GameObject("Trigger").AddComponent<moving_trigger>();
        // After 50 frames the moving trigger has travelled to about x=-1.
        Engine.Step(50);
        Near(-1f, trigger.transform.position.x);
        // Frames 199 and 201 bracket the moment the boss flips its x scale from 1 to -1. A hundred
        // frames later it has still not flipped back.
        Engine.Step(149);
        Assert.Equal(1f, boss.transform.localScale.x);
        Engine.Step(2);
        Assert.Equal(-1f, boss.transform.localScale.x);
        Engine.Step(100);
        Assert.Equal(-1f, boss.transform.localScale.x);
        boss.gameObject.SendMessage("Playdialogue");
        Assert.True(box.activeSelf);
    }

    [Fact]
    public void FadeScenes()
    {
        music_script music = Music();
        var player = new GameObject("Player");
        player.SetActive(false);
        FadeScript fade = new GameObject("Fade").AddComponent<FadeScript>();
        Animator animator = fade.gameObject.AddComponent<Animator>();
        AudioSource audio = fade.gameObject.AddComponent<AudioSource>();
        audio.volume = 0.2f;
        Engine.Set(fade, "nextLevel", "Final_Boss");
        Engine.Set(fade, "player", player.transform);
        Engine.Set(fade, "audioS", audio);
        Engine.Set(fade, "audio", new AudioClip { name = "thunder" });
        Engine.Set(fade, "anim", animator);
        // Flash is still off at frame 140 and on by frame 160.
        Engine.Step(140);
        Assert.False(animator.GetBool("Flash"));
        Engine.Step(20);
        Assert.True(animator.GetBool("Flash"));

        // Thunder plays the assigned clip once and raises the volume from 0.2 to 1.
        fade.gameObject.SendMessage("Thunder");
        Assert.Equal("thunder", audio.played.Single().name);
        Assert.Equal(1f, audio.volume);
        fade.gameObject.SendMessage("RevealPlayer");
        Assert.True(player.activeSelf);
        // nextscene loads Final_Boss on the following step, saves it as the level and plays
        // music2. The fade object is destroyed with the old scene.
        fade.gameObject.SendMessage("nextscene");
        Engine.Step();
        Assert.Equal("Final_Boss", Scene);
        Assert.Equal("Final_Boss", PlayerPrefs.GetString("level"));
        Assert.Equal("music2", music.GetComponent<AudioSource>().played.Single().name);
        Assert.True(fade == null);
    }

    [Fact]
    public void TempCutscenesSkipWithSpace()
    {
        GameObject box = Dialogues();
        var scene = new GameObject("Cutscene");
        scene.AddComponent<AudioSource>();
        DialogueTrigger trigger = scene.AddComponent<DialogueTrigger>();
        trigger.dialogueName = "dial9";
        trigger.dialogue = Line("Later.");
        Engine.Set(scene.AddComponent<TempCutSceneScript>(), "nextLevel", "Level_4");
        // Making Cutscene the active scene lets the later check tell a skip apart from no change
        // at all.
        SceneManager.LoadScene("Cutscene");
        // Within five frames the dialogue opens and the scene is unchanged. Space then loads
        // Level_4 and saves it with no further Engine.Step call.
        Engine.Step(5);
        Assert.True(box.activeSelf);
        Assert.Equal("Cutscene", Scene);
        Press(KeyCode.Space);
        Assert.Equal("Level_4", Scene);
        Assert.Equal("Level_4", PlayerPrefs.GetString("level"));
    }

    [Fact]
    public void Credits()
    {
        GameObject credits = Body("Credits", 0f, 0f);
        CreditsScript scroll = new GameObject("CreditManager").AddComponent<CreditsScript>();
        Engine.Set(scroll, "credits", credits.transform);
        Engine.Set(scroll, "speed", 0.1f);
        CreditCollision end = Volume<CreditCollision>();
        end.transform.position = new Vector3(0f, 5f, 0f);
        Engine.Set(end, "creditManager", scroll.gameObject);
        // At 0.1 per frame, ten frames lift the credits to about y=1. The next 35 frames carry
        // them up to the end volume at y=5, and that overlap loads Main_Menu.
        Engine.Step(10);
        Near(1f, credits.transform.position.y);
        Assert.NotEqual("Main_Menu", Scene);
        Engine.Step(35);
        Assert.Equal("Main_Menu", Scene);
    }

    /// <summary>
    /// Each call builds its own menu, because the click loads a scene that destroys it. The asserts
    /// check the target scene, that destruction, and that the shared music object survives.
    /// </summary>
    static void Click(music_script music, System.Action<Main_Menu_Script> click, string scene)
    {
        var menu = new GameObject("Menu").AddComponent<Main_Menu_Script>();
        Engine.Set(menu, "music", music.transform);
        click(menu);
        Engine.Step();
        Assert.Equal(scene, Scene);
        Assert.True(menu == null);
        Assert.True(music != null);
    }

    // The rules and branches the jobs rest on.

    [Fact]
    public void ButtonsRunPlatforms()
    {
        // The platform starts with move off and its end point ten units below.
        var platform = new GameObject("Platform") { tag = "Moving Platform" };
        platform.AddComponent<Rigidbody2D>();
        platform.AddComponent<BoxCollider2D>();
        platform.AddComponent<Animator>();
        MovingPlatform moving = platform.AddComponent<MovingPlatform>();
        Transform end = new GameObject("End").transform;
        end.position = new Vector3(0f, -10f, 0f);
        Engine.Set(moving, "endpos", end);
        moving.move = false;
        // A normal button at x=10 and a reverse button at x=20 both drive the same platform.
        Button<Button_Script>(platform, 10f);
        Button<ReverseButton_Script>(platform, 20f);
        Engine.Step();

        // For each button, a box resting on it sets move, and lifting the box to y=50 clears it
        // again, so both kinds start and stop the platform the same way.
        foreach (float x in new[] { 10f, 20f })
        {
            GameObject box = Body("Box", x, 0f);
            Engine.Step();
            Assert.True(moving.move);
            box.transform.position = new Vector3(0f, 50f, 0f);
            Engine.Step();
            Assert.False(moving.move);
        }
    }

    [Fact]
    public void ALaserHitOnACloneKillsTheClones()
    {
        Popup();
        GameObject clone = Body("Player_clone", 0f, 1f);
        clone.AddComponent<TimePlayback>();
        clone.AddComponent<Animator>();
        Laser();
        // A beam hitting a Player_clone marks the popup as a clone death, sets the clone's
        // TimePlayback to dead and sets the clone's tag to Untagged.
        Engine.Step();
        Assert.True(Object.FindObjectOfType<DeathPopup>().IsClone);
        Assert.True(clone.GetComponent<TimePlayback>().isDead);
        Assert.Equal("Untagged", clone.tag);
    }

    [Fact]
    public void LoadVolumesSwitchMusic()
    {
        music_script music = Music();
        // Each pair loads one scene. Last is used because the played list grows across loads:
        // Level_7 must end on music3 and Before_Boss_fight on music4.
        foreach (var (scene, clip) in new[] { ("Level_7", "music3"), ("Before_Boss_fight", "music4") })
        {
            Engine.Set(Volume<LoadVolume>(), "scene", scene);
            Body("Player", 0f, 0f);
            Engine.Step();
            Assert.Equal(clip, music.GetComponent<AudioSource>().played.Last().name);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void ATempCutsceneToMainMenuLoadsAtOnce()
    {
        Dialogues();
        var scene = new GameObject("Cutscene");
        scene.AddComponent<AudioSource>();
        scene.AddComponent<DialogueTrigger>().dialogue = Line("Bye.");
        // With Main_Menu as the target, a single step loads the menu and saves it as the level,
        // without the dialogue and Space skip the other cutscene test needs.
        Engine.Set(scene.AddComponent<TempCutSceneScript>(), "nextLevel", "Main_Menu");
        Engine.Step();
        Assert.Equal("Main_Menu", Scene);
        Assert.Equal("Main_Menu", PlayerPrefs.GetString("level"));
    }
}
