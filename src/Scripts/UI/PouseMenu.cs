/*
 * Refreshes the waypoint list each time the pause menu opens.
 */
using UnityEngine;

public class PouseMenu : MonoBehaviour , IMenuActive
{
    public Objectives objectives;

    public void MenuActive()
    {
        objectives.SetObjectives();
    }
}
