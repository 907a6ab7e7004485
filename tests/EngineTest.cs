using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared engine.</summary>
public abstract class EngineTest
{
    protected EngineTest() => Engine.Clear();

    /// <summary>Presses the key for one frame.</summary>
    protected static void Press(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
    }

    protected static void Walk(float direction, int frames)
    {
        Input.SetAxis("Horizontal", direction);
        Engine.Step(frames);
        Input.SetAxis("Horizontal", 0f);
    }

    /// <summary>First R, a few steps, second R, then the 0.6 s until the clone exists.</summary>
    protected static GameObject RecordClone(int frames = 5)
    {
        Press(KeyCode.R);
        Walk(1f, frames);
        Press(KeyCode.R);
        Engine.Step(30);
        return Clones().Single();
    }

    protected static GameObject[] Clones() =>
        Object.FindObjectsOfType<TimePlayback>().Where(p => p.enabled).Select(p => p.gameObject).ToArray();

    /// <summary>An object with a body and a 1 x 1 box, as a player or anything else that enters a volume.</summary>
    protected static GameObject Body(string tag, float x, float y)
    {
        var body = new GameObject(tag) { tag = tag };
        body.transform.position = new Vector3(x, y, 0f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        return body;
    }

    /// <summary>A trigger volume at the origin.</summary>
    protected static T Volume<T>(float x = 0f) where T : Component
    {
        var volume = new GameObject(typeof(T).Name);
        volume.transform.position = new Vector3(x, 0f, 0f);
        volume.AddComponent<BoxCollider2D>().isTrigger = true;
        return volume.AddComponent<T>();
    }

    protected static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Near(expected.x, actual.x);
        Near(expected.y, actual.y);
    }

    /// <summary>A music object with its four clips, tagged music as the scenes hold it.</summary>
    protected static music_script Music()
    {
        var music = new GameObject("Music") { tag = "music" };
        music.AddComponent<AudioSource>();
        music_script script = music.AddComponent<music_script>();
        for (int i = 1; i <= 4; i++)
        {
            Engine.Set(script, "music" + i, new AudioClip { name = "music" + i });
        }
        return script;
    }

    /// <summary>A dialogue manager with its box, texts and image, for a player that the cutscene does not move.</summary>
    protected static GameObject Dialogues()
    {
        var box = new GameObject("DialogueBox");
        box.SetActive(false);
        DialogueManager manager = new GameObject("DialogueManager").AddComponent<DialogueManager>();
        Engine.Set(manager, "dialogueBox", box);
        Engine.Set(manager, "nameText", box.AddComponent<UnityEngine.UI.Text>());
        Engine.Set(manager, "dialogueText", box.AddComponent<UnityEngine.UI.Text>());
        Engine.Set(manager, "dialogueImage", box.AddComponent<UnityEngine.UI.Image>());
        PlayerMovement player = new GameObject("Player").AddComponent<PlayerMovement>();
        player.enabled = false;
        Engine.Set(manager, "player", player);
        return box;
    }

    protected static Dialogue Line(string sentence) => new Dialogue { name = "Figure", sentences = new[] { sentence } };

    /// <summary>A button at x wired to door, with its sprites up and down.</summary>
    protected static T Button<T>(GameObject door, float x = 0f) where T : Component
    {
        T button = Volume<T>(x);
        button.gameObject.AddComponent<SpriteRenderer>();
        Engine.Set(button, "door", door);
        Engine.Set(button, "spr1", new Sprite { name = "up" });
        Engine.Set(button, "spr2", new Sprite { name = "down" });
        return button;
    }

    /// <summary>The death popup's holder, hidden, with the DeathPopup that shows it.</summary>
    protected static GameObject Popup()
    {
        var holder = new GameObject("Popup");
        holder.SetActive(false);
        Engine.Set(new GameObject("DeathPopup").AddComponent<DeathPopup>(), "holder", holder);
        return holder;
    }

    /// <summary>A laser camera at (0, 4) looking down, turning every half second.</summary>
    protected static LaserCam Laser()
    {
        var cam = new GameObject("LaserCam");
        cam.transform.position = new Vector3(0f, 4f, 0f);
        cam.transform.rotation = Quaternion.AngleAxis(180f, new Vector3(0f, 0f, 1f));
        cam.AddComponent<LineRenderer>();
        LaserCam laser = cam.AddComponent<LaserCam>();
        Engine.Set(laser, "endpos", cam.transform);
        Engine.Set(laser, "waitTime", 0.5f);
        return laser;
    }
}
