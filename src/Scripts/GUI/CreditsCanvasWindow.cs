/*
 * Closes the credits window by deactivating its own game object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsCanvasWindow : CanvasWindow
{
    public void OnCloseCredits()
    {
        this.gameObject.SetActive(false);
    }
}
