/*
 * Plays a built level through Engine steps, with keys pressed for one step and the horizontal axis
 * held, and checks what the level's scripts do: running and jumping, recording with R and
 * replaying a clone, carrying boxes, moving platforms, buttons and doors, death and restart,
 * dialogue, the camera, the record indicator and sound events. Each test gets a cleared engine
 * from the base constructor, then a freshly built level and one step. A step is 0.02 s, so the 30
 * steps after a second R are the 0.6 s before a clone exists. The last tests pin the edge cases
 * the jobs rely on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The jobs played in the example's level, as a player would play them.</summary>
public class LevelJobTests : EngineTest
{
    /// <summary>
    /// Built anew for every test, since xUnit makes one instance per test; the tests reach the
    /// player, box, platform, doors and UI through it.
    /// </summary>
    readonly Level level;
    Transform Player => level.Player.transform;
    PlayerMovement Movement => level.Player.GetComponent<PlayerMovement>();
    /// <summary>
    /// Searched in children: the animator sits on a child object, the one PlayerSoundEvents sends
    /// animation events to.
    /// </summary>
    Animator PlayerAnimator => level.Player.GetComponentInChildren<Animator>();

    public LevelJobTests()
    {
        level = Level.Build();
        // One step after building, so each test's first input lands in a later frame than the
        // level's first.
        Engine.Step();
    }

    [Fact]
    public void RunAndJump()
    {
        // At the speed of 10 asserted below, five steps could cover 1 unit; the test only asks for
        // more than half of that. Facing is read from the sign of the x scale.
        Walk(-1f, 5);
        Assert.True(Player.position.x < -0.5f);
        Assert.Equal(-5f, Player.localScale.x);
        Walk(1f, 2);
        Assert.Equal(5f, Player.localScale.x);
        Assert.Equal(10f, Movement.velocity.x);

        // The jump sets a vertical speed of 10, and this physics has no gravity, so five steps
        // later the player is 1 unit up and the ground sensor reads false.
        Press(KeyCode.Space);
        Assert.Equal(10f, level.Player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(PlayerAnimator.GetBool("IsJumping"));
        Engine.Step(5);
        Assert.False(level.Player.GetComponentInChildren<Can_Jump>().jump);

        List<AudioClip> played = level.Player.GetComponentInChildren<SoundScript>().audioS.played;
        int sounds = played.Count;
        // Landing is staged by hand: speed cleared and the player set back to y 0.5, the standing
        // height these tests use.
        level.Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Player.position = new Vector3(Player.position.x, 0.5f, 0f);
        Engine.Step();
        Assert.True(level.Player.GetComponentInChildren<Can_Jump>().jump);
        Assert.False(PlayerAnimator.GetBool("IsJumping"));
        // Skip drops the clips played before the landing, so Single proves exactly one new clip.
        Assert.Equal("landing", played.Skip(sounds).Single().name);
    }

    [Fact]
    public void RecordAndReplayAClone()
    {
        Vector3 start = Player.position;
        Press(KeyCode.R);
        Assert.True(level.Player.GetComponent<TimeRecorder>().record_ps.isPlaying);
        var path = new List<Vector3>();
        // Ten recorded steps with right held and Space pressed on the sixth; each position is kept
        // so the replay can be compared step by step.
        Input.SetAxis("Horizontal", 1f);
        for (int i = 0; i < 10; i++)
        {
            if (i == 5) Input.Press(KeyCode.Space);
            Engine.Step();
            path.Add(Player.position);
        }
        Input.SetAxis("Horizontal", 0f);
        // The second R has no step of its own; the first of the next 30 steps carries it.
        // Positions go on being collected through the wait.
        Input.Press(KeyCode.R);
        for (int i = 0; i < 30; i++)
        {
            Engine.Step();
            path.Add(Player.position);
            Assert.False(Movement.CanMove);
            Assert.Empty(Clones());
        }
        Assert.True(level.Player.GetComponentInChildren<Flash>().GetComponentInChildren<SpriteRenderer>().color.a > 0f);

        // The 31st step after the second R is the one where the clone appears and control returns.
        Engine.Step();
        path.Add(Player.position);
        Assert.True(Movement.CanMove);
        GameObject clone = Clones().Single();
        Near(start, clone.transform.position);
        Assert.Equal("Player_clone", clone.tag);
        // The clone carries the player's scripts with movement and recording switched off; Clones
        // counts only objects with an enabled TimePlayback.
        Assert.False(clone.GetComponent<PlayerMovement>().enabled);
        Assert.False(clone.GetComponent<TimeRecorder>().enabled);

        // One recorded step a physics step, jump included, and the time travel in the last 32.
        Animator cloneAnimator = clone.GetComponentInChildren<Animator>();
        // path holds 10 + 30 + 1 = 41 positions, so IsTimeTraveling is expected for k from 9 to
        // 40, the last 32.
        for (int k = 0; k < path.Count; k++)
        {
            Engine.Step();
            Near(path[k], clone.transform.position);
            Assert.Equal(k + 32 > path.Count, cloneAnimator.GetBool("IsTimeTraveling"));
        }
        Near(0.75f, clone.GetComponentInChildren<SpriteRenderer>().color.a);
        Engine.Step();
        Assert.True(clone == null);
    }

    [Fact]
    public void AnRPairSendsTheCloneBack()
    {
        // With a clone already replaying, a new R pair should send it back to where it stood at
        // that pair's first R, only on the 30th step after the second R and not the 29th.
        GameObject clone = RecordClone();
        Engine.Step(3);
        Press(KeyCode.R);
        Vector3 spot = clone.transform.position;
        Engine.Step(10);
        Press(KeyCode.R);
        Engine.Step(29);
        Assert.NotEqual(spot.x, clone.transform.position.x, 3);
        Engine.Step();
        Near(spot, clone.transform.position);
        Assert.True(clone.GetComponentInChildren<SpriteRenderer>().enabled);
    }

    [Fact]
    public void CarryBoxes()
    {
        BoxScript box = level.Box.GetComponent<BoxScript>();
        Vector3 boxStart = box.transform.position;
        // Twelve steps right reach the box; E comes three steps into the recording, so the clone
        // repeats the pick-up during its replay.
        Walk(1f, 12);
        Press(KeyCode.R);
        Engine.Step(2);
        Press(KeyCode.E);
        Assert.True(box.owner == Player);
        Assert.True(PlayerAnimator.GetBool("HoldingBox"));
        Walk(1f, 10);
        Near(Player.position + new Vector3(0f, 0.8f, 0f), box.transform.position);

        Press(KeyCode.R);
        Engine.Step(30);
        GameObject clone = Clones().Single();
        // When the clone appears the box is back where it started, and five steps into the replay
        // the clone holds it again.
        Near(boxStart, box.transform.position);
        Engine.Step(5);
        Assert.True(box.owner == clone.transform);
        Near(clone.transform.position + new Vector3(0f, 0.8f, 0f), box.transform.position);

        Walk(-1f, 5);
        // After two E presses the player holds nothing, and the box stays where it was as the
        // player walks off.
        Press(KeyCode.E);
        Press(KeyCode.E);
        Vector3 dropped = box.transform.position;
        Walk(-1f, 5);
        Assert.False(PlayerAnimator.GetBool("HoldingBox"));
        Near(dropped, box.transform.position);
    }

    [Fact]
    public void MovingPlatforms()
    {
        Rigidbody2D body = level.Platform.GetComponent<Rigidbody2D>();
        // By the first R the platform is 100 steps, 2 s, into its leg; by the 3 s in the comment
        // below about 49 steps remain once it is restored, so 40 steps later it still moves right
        // and 15 after that it has turned.
        Engine.Step(100);
        Assert.Equal(2f, body.velocity.x);
        Press(KeyCode.R);
        Vector3 spot = body.transform.position;
        Engine.Step(10);
        Press(KeyCode.R);
        Engine.Step(30);
        Near(spot, body.transform.position);

        // The timer was restored too: the ends swap after the rest of the 3 s from the first R.
        Engine.Step(40);
        Assert.Equal(2f, body.velocity.x);
        Engine.Step(15);
        Assert.Equal(-2f, body.velocity.x);

        level.Platform.GetComponent<MovingPlatform>().move = false;
        // One step after clearing move lets the change take hold before the still position is
        // taken.
        Engine.Step();
        Vector3 still = body.transform.position;
        Engine.Step(10);
        Near(still, body.transform.position);
    }

    [Fact]
    public void PressureButtonsOpenTheDoor()
    {
        Animator door = level.Door.GetComponent<Animator>();
        level.Box.transform.position = new Vector3(6f, 0.5f, 0f);
        Engine.Step();
        Assert.True(door.GetBool("IsOpen"));
        Assert.False(level.Door.GetComponent<BoxCollider2D>().enabled);
        // The player takes the box's place on the button at x 6, so moving the box to x 3 leaves
        // the door open; once the player leaves too, it closes.
        Player.position = new Vector3(6f, 0.5f, 0f);
        Engine.Step();
        level.Box.transform.position = new Vector3(3f, 0.5f, 0f);
        Engine.Step();
        Assert.True(door.GetBool("IsOpen"));

        Player.position = new Vector3(0f, 0.5f, 0f);
        Engine.Step();
        Assert.False(door.GetBool("IsOpen"));
        Assert.True(level.Door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("button", Object.FindObjectOfType<Button_Script>().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void DeathFreezesEveryoneAndRestartReloads()
    {
        GameObject clone = RecordClone();
        // x -10 kills the player; the clone's position after that step must hold through the next
        // five.
        Player.position = new Vector3(-10f, 0.5f, 0f);
        Engine.Step();
        Vector3 frozen = clone.transform.position;
        Engine.Step(5);
        Assert.True(level.Popup.activeSelf);
        Assert.False(Movement.CanMove);
        Assert.True(PlayerAnimator.GetBool("IsDead"));
        Assert.False(PlayerAnimator.GetBool("IsTimeTraveling"));
        Assert.False(level.Player.GetComponent<TimeRecorder>().enabled);
        Near(frozen, clone.transform.position);

        // Restarting destroys the level's objects; only the active scene's name changes.
        Object.FindObjectOfType<DeathPopup>().RestartLevel();
        Engine.Step();
        Assert.True(level.Player == null);
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ACloneDyingKillsTheClones()
    {
        GameObject clone = RecordClone();
        // A clone dying shows the popup and stops all control, yet the player itself is not marked
        // dead and stands idle.
        clone.transform.position = new Vector3(-10f, 0.5f, 0f);
        Engine.Step();
        Assert.True(level.Popup.activeSelf);
        Assert.True(clone.GetComponentInChildren<Animator>().GetBool("IsDead"));
        Assert.False(clone.GetComponent<TimePlayback>().enabled);
        Assert.False(Movement.CanMove);
        Assert.False(Movement.isDead);
        Assert.True(Movement.idle);
    }

    [Fact]
    public void Dialogue()
    {
        Player.position = new Vector3(-4.5f, 0.5f, 0f);
        Engine.Step();
        Assert.True(level.DialogueBox.activeSelf);
        Assert.Equal("Stranger", level.DialogueBox.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("stranger", level.DialogueBox.GetComponentInChildren<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("dial1"));
        AudioSource sound = Object.FindObjectOfType<DialogueTrigger>().GetComponent<AudioSource>();
        Assert.Single(sound.played);
        Assert.Equal(0.1f, sound.volume);
        Assert.False(Movement.CanMove);
        Assert.True(Movement.idle);
        // The sentence is typed one character a step: "P" after the entering step, "Pres" three
        // steps later.
        Assert.Equal("P", level.DialogueText.text);
        Engine.Step(3);
        Assert.Equal("Pres", level.DialogueText.text);

        // The first F moves to the last sentence, 32 characters, fully typed within the 40 steps;
        // the second F closes the box.
        Press(KeyCode.F);
        Engine.Step(40);
        Assert.Equal("Press R again to meet your past.", level.DialogueText.text);
        Press(KeyCode.F);
        Assert.False(level.DialogueBox.activeSelf);
        Assert.True(Movement.CanMove);
    }

    [Fact]
    public void LeavingTheAreaEndsTheDialogue()
    {
        Player.position = new Vector3(-4.5f, 0.5f, 0f);
        Engine.Step();
        Player.position = new Vector3(0f, 0.5f, 0f);
        Engine.Step();
        Assert.False(level.DialogueBox.activeSelf);
        Assert.True(Movement.CanMove);
    }

    [Fact]
    public void ExitDoorOpensOnce()
    {
        Player.position = new Vector3(24f, 0.5f, 0f);
        Engine.Step();
        Assert.True(level.ExitDoor.GetComponent<Animator>().GetBool("IsOpen"));
        // Leaving and coming back must not open the door again, so only one sound is played.
        Player.position = new Vector3(20f, 0.5f, 0f);
        Engine.Step();
        Player.position = new Vector3(24f, 0.5f, 0f);
        Engine.Step();
        Assert.Single(level.ExitDoor.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void CameraFollows()
    {
        Transform camera = level.Camera.transform;
        Vector3 before = camera.position;
        Engine.Step();
        // Each step the camera closes 10% of its gap to the player plus (0, 1, -10).
        Near(Vector3.Lerp(before, Player.position + new Vector3(0f, 1f, -10f), 0.1f), camera.position);

        Engine.Set(camera.GetComponent<CameraFollow>(), "offset", new Vector3(2f, 1f, -10f));
        // With the player at x 30 and the new offset, x stays put while y and z still close 10% of
        // their gaps.
        Player.position = new Vector3(30f, 3f, 0f);
        before = camera.position;
        Engine.Step();
        Near(before.x, camera.position.x);
        Near(before.y + (Player.position.y + 1f - before.y) * 0.1f, camera.position.y);
        Near(before.z + (-10f - before.z) * 0.1f, camera.position.z);
    }

    [Fact]
    public void RecordIndicator()
    {
        Animator indicator = level.Indicator.GetComponent<Animator>();
        Press(KeyCode.R);
        Assert.True(indicator.GetBool("IsRecord"));
        Press(KeyCode.R);
        // The indicator stays on until the clone appears, 30 steps after the second R.
        Engine.Step(29);
        Assert.True(indicator.GetBool("IsRecord"));
        Engine.Step();
        Assert.False(indicator.GetBool("IsRecord"));
    }

    [Fact]
    public void PlayerSoundEvents()
    {
        GameObject body = PlayerAnimator.gameObject;
        SoundScript sound = body.GetComponent<SoundScript>();
        body.SendMessage("TimeTravel");
        Assert.Equal(0.4f, sound.audioS.volume);
        Assert.True(sound.time_ps.isPlaying);
        body.SendMessage("Footstep1");
        Assert.Equal(1f, sound.audioS.volume);
        body.SendMessage("Footstep2");
        // Skip(1) leaves out the clip already in the list before these events were sent.
        Assert.Equal(new[] { "timeTravel", "footstep1", "footstep2" }, sound.audioS.played.Skip(1).Select(c => c.name));

        Movement.isDead = true;
        body.SendMessage("Death");
        Assert.True(sound.death_ps.isPlaying);
        Assert.False(Movement.isDead);
        Assert.False(PlayerAnimator.GetBool("IsDead"));
    }

    // The rules and branches the jobs rest on.

    [Fact]
    public void OnlyGroundRefillsTheJump()
    {
        Press(KeyCode.Space);
        Engine.Step(5);
        level.Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // In the air, Space does nothing: the vertical speed stays 0.
        Press(KeyCode.Space);
        Assert.Equal(0f, level.Player.GetComponent<Rigidbody2D>().velocity.y);

        Vector3 feet = Player.position - new Vector3(0f, 0.5f, 0f);
        // A box and a button under the feet must not refill the jump.
        level.Box.transform.position = feet;
        Object.FindObjectOfType<Button_Script>().transform.position = feet;
        Engine.Step();
        Assert.False(level.Player.GetComponentInChildren<Can_Jump>().jump);
    }

    [Fact]
    public void ABoxHeldAtTheFirstRGoesToTheClone()
    {
        Walk(1f, 12);
        Press(KeyCode.E);
        // A box held when recording starts is handed to the clone by the end of its 10-step
        // recording.
        GameObject clone = RecordClone(10);
        Assert.True(level.Box.GetComponent<BoxScript>().owner == clone.transform);
    }

    [Fact]
    public void StandingOnAMovingPlatformAddsItsVelocity()
    {
        // Standing on the platform adds its speed of 2; stepping off drops it back to 0.
        Player.position = new Vector3(14f, 2.75f, 0f);
        Engine.Step(2);
        Assert.Equal(2f, level.Player.GetComponent<Rigidbody2D>().velocity.x);
        Player.position = new Vector3(0f, 0.5f, 0f);
        Engine.Step(2);
        Assert.Equal(0f, level.Player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void EWithNoBoxTouchedPicksNothingUp()
    {
        Press(KeyCode.E);
        Assert.False(PlayerAnimator.GetBool("HoldingBox"));
        Assert.True(level.Box.GetComponent<BoxScript>().owner == null);

        // The copy at x 4.6 is touched at 3.8 and left again at 3, so the test expects E to take
        // level.Box, not the copy.
        Object.Instantiate(level.Box, new Vector3(4.6f, 0.5f, 0f), Quaternion.identity);
        foreach (float x in new[] { 3f, 3.8f, 3f })
        {
            Player.position = new Vector3(x, 0.5f, 0f);
            Engine.Step();
        }
        Press(KeyCode.E);
        Assert.True(level.Box.GetComponent<BoxScript>().owner == Player);
    }

    [Fact]
    public void PlayedAndEmptyDialogues()
    {
        // A dialogue already marked played in prefs does not start.
        PlayerPrefs.SetInt("dial1", 1);
        Player.position = new Vector3(-4.5f, 0.5f, 0f);
        Engine.Step();
        Assert.False(level.DialogueBox.activeSelf);
        Assert.True(Movement.CanMove);

        // An empty sentence list ends at once: no box, and movement stays allowed.
        Object.FindObjectOfType<DialogueManager>().StartDialogue(new Dialogue { name = "Nobody", sentences = new string[0] });
        Assert.False(level.DialogueBox.activeSelf);
        Assert.True(Movement.CanMove);
    }

    [Fact]
    public void ACloneSkipsAJumpWhileItsSensorIsOff()
    {
        Press(KeyCode.R);
        Engine.Step(2);
        Press(KeyCode.Space);
        Press(KeyCode.R);
        Engine.Step(30);
        GameObject clone = Clones().Single();
        // Lifted 5 units with its ground sensor off, the clone must skip the recorded jump; with
        // no gravity its vertical speed stays 0 for all ten steps.
        clone.transform.position += new Vector3(0f, 5f, 0f);
        clone.GetComponentInChildren<Can_Jump>().jump = false;
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            Assert.Equal(0f, clone.GetComponent<Rigidbody2D>().velocity.y);
        }
    }
}
