/*
 * Runs the settings menu. Start syncs the UI with the current fullscreen state, quality level and
 * resolution, listing each supported mode as "WxH Rhz" and selecting the one that matches the
 * current mode. The public setters apply changes, and the back button destroys non-music objects
 * before loading Main_Menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsScene : MonoBehaviour
{
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Dropdown resolutionDropdown;
    [SerializeField] private Dropdown qualityDropdown;
    private Resolution[] resolutions;
    private bool canChangeRes = true;

    void Start()
    {
        fullscreenToggle.isOn = Screen.fullScreen;
        qualityDropdown.value = QualitySettings.GetQualityLevel();

        // Kept false while the dropdown is refilled and its value set. If that change event calls
        // SetResolution, no mode switch happens until Start finishes.
        canChangeRes = false;

        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        // Stays 0, the first entry, if no listed mode matches the current one; a later match
        // overwrites an earlier one.
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // For example, 1920, 1080 and 60 give "1920x1080 60hz".
            string option = resolutions[i].width + "x" + resolutions[i].height + " " + resolutions[i].refreshRate + "hz";
            options.Add(option);
            if (resolutions[i].width == Screen.currentResolution.width
            && resolutions[i].height == Screen.currentResolution.height
            && resolutions[i].refreshRate == Screen.currentResolution.refreshRate)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();

        canChangeRes = true;
    }

    public void OptionsMenuBackButtonPressed()
    {
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }
        SceneManager.LoadScene("Main_Menu", LoadSceneMode.Single);
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }

    public void SetResolution(int resolutionIndex)
    {
        if (canChangeRes) 
        {
            // The index matches the dropdown order, because Start added options in the same order
            // as resolutions.
            Resolution resolution = resolutions[resolutionIndex];
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen, resolution.refreshRate);
        }   
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }
}
