/*
 * Any collider entering this trigger loads the main menu through
 * CreditsScript.MainMenuButtonPressed.
 */
using UnityEngine;

public class CreditCollision : MonoBehaviour
{
    [SerializeField] private GameObject creditManager;
    private void OnTriggerEnter2D(Collider2D collider)
    {
        creditManager.GetComponent<CreditsScript>().MainMenuButtonPressed();
    }
}
