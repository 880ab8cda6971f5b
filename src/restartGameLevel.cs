/*
 * Reloads the currently loaded scene when restart is called, resetting all scene state.
 */
using UnityEngine;

public class restartGameLevel : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {

    }
    public void restart()
    {
        Debug.Log("Button Pressed for restart GameLevel");
        Application.LoadLevel(Application.loadedLevel);
    }
}
