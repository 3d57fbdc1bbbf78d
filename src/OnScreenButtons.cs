/*
 * Draws two GUI buttons each pass: the left one loads scene 0 and the right one reloads the
 * current scene.
 */
using UnityEngine;

public class OnScreenButtons : MonoBehaviour
{
    public GUIStyle HomeButtonTexture;
    public GUIStyle RestartButtonTexture;

    void OnGUI()
    {
        // Fixed pixel rectangles, 160 pixels above the bottom, so they ignore resolution.
        if (GUI.Button(new Rect(150, Screen.height - 160, 200, 200), string.Empty, HomeButtonTexture))
        {
            Application.LoadLevel(0);
        }

        if (GUI.Button(new Rect(Screen.width - 265, Screen.height - 160, 200, 200), string.Empty, RestartButtonTexture))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
