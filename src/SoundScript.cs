/*
 * Plays the player's sound effects and particle systems through one shared AudioSource, setting
 * its volume before each PlayOneShot, and hands the end of a time-travel sequence to whichever
 * intro or ending script is in the scene.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour
{
    public AudioClip footstep;
    public AudioClip footstep1;
    public AudioClip footstep2;

    public AudioClip landing;
    public AudioClip timeTravel;
    public AudioSource audioS;

    public ParticleSystem time_ps;
    public ParticleSystem death_ps;

    void Start()
    {

    }

    void Update()
    {
    }

    public void Landing() //Sounds when player has landed
    {
        // Volume is set each time because TimeTravel and Death lower the shared source to 0.4.
        audioS.volume = 1f;
        audioS.PlayOneShot(landing);
    }

    void Footstep1()
    {
        audioS.volume = 1f;
        audioS.PlayOneShot(footstep1);
    }
    void Footstep2()
    {
        audioS.volume = 1f;
        audioS.PlayOneShot(footstep2);
    }

    void Idle()
    {

    }

    void TimeTravel()
    {
        audioS.volume = 0.4f;
        audioS.PlayOneShot(timeTravel);
        time_ps.Play();
    }

    void Death()
    {
        audioS.volume = 0.4f;
        death_ps.Play();
        // PlayerMovement copies isDead into the IsDead animator flag every frame, so both are
        // cleared here.
        GetComponentInParent<PlayerMovement>().isDead = false;
        GetComponent<Animator>().SetBool("IsDead", false);
    }
    
    public void EndofTimeTravel() //After death animation is done and jut before player respawns, time travel particle will be played and the following function will be invoked.
    {
        Player_intro_script player_intro_script = Object.FindObjectOfType<Player_intro_script>();
        Player_ending_Script player_ending_Script = Object.FindObjectOfType<Player_ending_Script>();
        // The intro script wins when both exist; the ending script is called only when no intro
        // script is found.
        if (player_intro_script != null)
        {
            player_intro_script.EndofTimeTravel();
        }
        else if (player_ending_Script != null)
        {
            player_ending_Script.EndofTimeTravel();
        }
    }

}
