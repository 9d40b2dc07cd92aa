/*
 * Fills the waypoint list from the current mission's park-spot info, with one UI slot per spot
 * labelled from 1. Each slot shows its time and star once that spot is activated. Slots beyond the
 * spot count are hidden, and nothing changes when there is no game or mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class Objectives : MonoBehaviour
{
    [System.Serializable]
    public class Objective
    {
        /// <summary>
        /// Optional; a slot without a parent cannot be hidden.
        /// </summary>
        public GameObject parent;

        public Image star;
        public Text text;
    }

    public Objective[]  objectives;

    public void SetObjectives()
    {
        if (GameManager.instance == null)
        {
            return;
        }

        if (GameManager.instance.currentMissions == null)
        {
            return;
        }

        Mission.ParkSpotInfo[] objList = GameManager.instance.currentMissions.parkSpotsInfo;

        for (int i = 0; i < objectives.Length; i++)
        {
            Objective objective = objectives[i];

            // With 3 spots and 5 slots, slots 0 to 2 show as Waypoint 1 to 3 and slots 3 and 4 are
            // hidden.
            if (i < objList.Length)
            {
                int index = i + 1;

                if (objective.parent != null)
                {
                    objective.parent.SetActive(true);
                }

                Mission.ParkSpotInfo objInfo = objList[i];

                // Spots not yet activated show a blank time.
                if (objInfo.activated)
                {
                    objective.text.text = "Waypoint: " + index + ": " + TimerUI.FormatedTimeString(objInfo.time);
                }
                else
                {
                    objective.text.text = "Waypoint: " + index + ": --:--:--";
                }

                objective.star.gameObject.SetActive(objInfo.activated);
            }
            else if(objective.parent != null)
            {
                objective.parent.SetActive(false);
            }
        }
    }
}
