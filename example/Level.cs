using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One small level built in code, the way a scene would hold it: the game's own scripts with their
/// fields set as the scene would set them. Art is an empty Sprite and sounds are empty AudioClips.
/// Left to right: spikes, a dialogue area, the player, a box, a button for a door, a moving
/// platform, the exit door and a load volume to the next level.
/// </summary>
public class Level
{
    public GameObject Player;
    public GameObject Box;
    public GameObject Door;
    public GameObject Platform;
    public GameObject Popup;
    public GameObject DialogueBox;
    public Text DialogueText;
    public GameObject ExitDoor;
    public GameObject Camera;
    public GameObject Indicator;

    public static Level Build()
    {
        // The scene is loaded before any object is made. Program reads the active scene name right
        // after Build and stops once the load volume switches to Level_2.
        SceneManager.LoadScene("Level_1");
        var level = new Level();
        // Ground spans x -20..40 with its top at y 0, so a 1 x 1 body at y 0.5 stands on it.
        Collider(Make("Ground", 10f, -0.5f, "Ground"), 60f, 1f, false);

        // The player is 1 x 1 in the world: its scale of 5 scales its colliders and children.
        GameObject player = level.Player = Make("Player", 0f, 0.5f, "Player");
        player.transform.localScale = new Vector3(5f, 5f, 1f);
        player.AddComponent<Rigidbody2D>();
        Collider(player, 0.2f, 0.2f, false);
        GameObject body = Make("Body", 0f, 0f, parent: player.transform);
        body.AddComponent<SpriteRenderer>();
        Animator animator = body.AddComponent<Animator>();
        SoundScript sound = body.AddComponent<SoundScript>();
        sound.audioS = body.AddComponent<AudioSource>();
        sound.footstep1 = new AudioClip { name = "footstep1" };
        sound.footstep2 = new AudioClip { name = "footstep2" };
        sound.landing = new AudioClip { name = "landing" };
        sound.timeTravel = new AudioClip { name = "timeTravel" };
        sound.time_ps = Make("TimeParticles", 0f, 0f, parent: body.transform).AddComponent<ParticleSystem>();
        sound.death_ps = Make("DeathParticles", 0f, 0f, parent: body.transform).AddComponent<ParticleSystem>();
        // In world terms the sensor is 0.8 x 0.2 and centred at the player's feet: local -0.1
        // times the scale of 5 is -0.5 from the player's centre.
        GameObject sensor = Make("GroundSensor", 0f, -0.1f, parent: player.transform);
        Collider(sensor, 0.16f, 0.04f, true);
        sensor.AddComponent<Can_Jump>().soundscript = sound;
        GameObject flash = Make("Flash", 0f, 0f, parent: player.transform);
        GameObject red = Make("RedSilhouette", 0f, 0f, parent: flash.transform);
        // Alpha starts at 0, so the silhouette is unseen at first; the tests see it above 0 after
        // a time travel.
        red.AddComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0f);
        Engine.Set(flash.AddComponent<Flash>(), "image", red);
        ParticleSystem recordParticles = Make("RecordParticles", 0f, 0f, parent: player.transform).AddComponent<ParticleSystem>();
        player.AddComponent<PlayerMovement>();
        TimeRecorder recorder = player.AddComponent<TimeRecorder>();
        recorder.anim = animator;
        recorder.record_ps = recordParticles;
        // Off so the player never replays a recording. Program and the tests leave the player out
        // when listing TimePlayback objects.
        player.AddComponent<TimePlayback>().enabled = false;

        GameObject box = level.Box = Make("Box", 3f, 0.5f, "Box");
        box.AddComponent<Rigidbody2D>();
        Collider(box, 1f, 1f, true);
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<BoxScript>();

        GameObject door = level.Door = Make("Door", 10f, 1.5f, "door");
        Collider(door, 1f, 3f, false);
        door.AddComponent<Animator>();
        GameObject button = Make("Button", 6f, 0.1f, "Button");
        Collider(button, 1f, 0.2f, true);
        // The same sprite is shown and handed over as spr1, so a released button shows the sprite
        // named "button" again.
        var up = new Sprite { name = "button" };
        button.AddComponent<SpriteRenderer>().sprite = up;
        Button_Script buttonScript = button.AddComponent<Button_Script>();
        Engine.Set(buttonScript, "door", door);
        Engine.Set(buttonScript, "spr1", up);
        Engine.Set(buttonScript, "spr2", new Sprite { name = "button_pressed" });

        GameObject platform = level.Platform = Make("Platform", 14f, 2f, "Moving Platform");
        platform.AddComponent<Rigidbody2D>();
        Collider(platform, 3f, 0.5f, false);
        MovingPlatform moving = platform.AddComponent<MovingPlatform>();
        Engine.Set(moving, "PlatformSpeed", 2f);
        Engine.Set(moving, "waitTime", 3f);
        // startpos and otherpos get the same transform. endpos lies 6 units to the right, which is
        // 3 s at a speed of 2.
        Transform start = Make("PlatformStart", 14f, 2f).transform;
        Engine.Set(moving, "startpos", start);
        Engine.Set(moving, "otherpos", start);
        Engine.Set(moving, "endpos", Make("PlatformEnd", 20f, 2f).transform);

        GameObject spikes = Make("Spikes", -10f, 0.5f);
        Collider(spikes, 1f, 1f, true);
        spikes.AddComponent<Kill_Volume>();
        // Inactive until a death; DeathPopup gets it as holder.
        level.Popup = Make("DeathPopupPanel", 0f, 0f);
        level.Popup.SetActive(false);
        Engine.Set(Make("DeathPopup", 0f, 0f).AddComponent<DeathPopup>(), "holder", level.Popup);
        Make("PauseMenu", 0f, 0f).AddComponent<PauseMenu>();

        GameObject dialogueBox = level.DialogueBox = Make("DialogueBox", 0f, 0f);
        dialogueBox.SetActive(false);
        DialogueManager manager = Make("DialogueManager", 0f, 0f).AddComponent<DialogueManager>();
        Engine.Set(manager, "dialogueBox", dialogueBox);
        Engine.Set(manager, "nameText", Make("Name", 0f, 0f, parent: dialogueBox.transform).AddComponent<Text>());
        Engine.Set(manager, "dialogueText", level.DialogueText = Make("Sentence", 0f, 0f, parent: dialogueBox.transform).AddComponent<Text>());
        Engine.Set(manager, "dialogueImage", Make("Portrait", 0f, 0f, parent: dialogueBox.transform).AddComponent<Image>());
        Engine.Set(manager, "player", player.GetComponent<PlayerMovement>());
        // The area covers x -6..-4 and y 0..2, so a player at x -4.5 is inside.
        GameObject area = Make("DialogueArea", -5f, 1f, "DialogueTrigger");
        Collider(area, 2f, 2f, true);
        area.AddComponent<AudioSource>();
        DialogueTrigger trigger = area.AddComponent<DialogueTrigger>();
        // This is also the PlayerPrefs key: once it reads 1, the dialogue is not started again.
        trigger.dialogueName = "dial1";
        trigger.dialogue = new Dialogue
        {
            name = "Stranger",
            image = new Sprite { name = "stranger" },
            sentences = new[] { "Press R to record.", "Press R again to meet your past." },
        };

        GameObject exit = level.ExitDoor = Make("ExitDoor", 24f, 1.5f);
        Collider(exit, 1f, 3f, true);
        exit.AddComponent<Animator>();
        exit.AddComponent<AudioSource>();
        exit.AddComponent<ExitDoorScript>();
        GameObject load = Make("LoadVolume", 27f, 1.5f);
        Collider(load, 1f, 3f, true);
        Engine.Set(load.AddComponent<LoadVolume>(), "scene", "Level_2");

        CameraFollow follow = (level.Camera = Make("Camera", 0f, 1f)).AddComponent<CameraFollow>();
        Engine.Set(follow, "target", player.transform);
        Engine.Set(follow, "smoothing", 0.1f);
        Engine.Set(follow, "offset", new Vector3(0f, 1f, -10f));
        // The tests put the player past maxX and see the camera's x stay put.
        Engine.Set(follow, "minX", -5f);
        Engine.Set(follow, "maxX", 25f);
        level.Indicator = Make("RecordIndicator", 0f, 0f);
        level.Indicator.AddComponent<Animator>();
        level.Indicator.AddComponent<guiRecord>();
        return level;
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", Transform parent = null)
    {
        var gameObject = new GameObject(name) { tag = tag };
        // Parent first, then localPosition, so x and y are local. The other order would keep the
        // world point instead: (0, -0.1) under a player at (0, 0.5) with scale 5 would become
        // local (0, -0.12).
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    static void Collider(GameObject gameObject, float width, float height, bool trigger)
    {
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
    }
}
