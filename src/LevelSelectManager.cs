/*
 * Stores the chosen mermaid, enables the rate button when it differs from LastPlayedMermaid, then
 * loads build scene 2.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour
{
    public void SelectMermaid(int MermaidIndex)
    {
        if (PlayerManager.LastPlayedMermaid == -1)
            PlayerManager.LastPlayedMermaid = MermaidIndex;
        else
        if (PlayerManager.LastPlayedMermaid != MermaidIndex)
            PlayerManager.canShowRateBtn = true;

        AudioManager.instance.PlayClip("categorii");
        // Must be set before LoadScene, since LevelManager reads SelectedMermaid when the new
        // scene initializes.
        PlayerManager.SelectedMermaid = MermaidIndex;
        PlayerManager._instance.LoadScene(2, true);
        
    }
}
