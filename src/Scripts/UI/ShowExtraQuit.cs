/*
 * Escape opens menuToShow if it is hidden; QuitGame saves game data before quitting.
 */
using UnityEngine;

public class ShowExtraQuit : MonoBehaviour
{
    public GameObject menuToShow;

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!menuToShow.gameObject.activeSelf)
            {
                menuToShow.SetActive(true);
            }
        }
    }

    public void QuitGame()
    {
        GameData.instance.Save();

        Application.Quit();
    }
}
