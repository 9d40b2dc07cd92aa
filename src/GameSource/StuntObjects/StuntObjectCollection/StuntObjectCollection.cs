using UnityEngine;

namespace WelbeVel.StuntObjects
{
    public class StuntObjectCollection : MonoBehaviour
    {
        [Header("All Boosters:")]
        [SerializeField]
        private Booster[] Boosters;

        [Header("All Turbines:")]
        [SerializeField]
        private Turbine[] Turbines;

        [Header("All Jumpers:")]
        [SerializeField]
        private Jumper[] Jumpers;

        [Header("All Rotating Objects:")]
        [SerializeField]
        private Hammer[] Hammers;

        /// <summary>
        /// All flags start true, so the first toggle of each group switches it off.
        /// </summary>
        private bool boostersenabled = true;
        private bool turbinesenabled = true;
        private bool jumpersenabled = true;
        private bool hammersenabled = true;




        void Start()
        {
            // Scene search overwrites whatever was assigned in the inspector.
            Boosters = FindObjectsOfType<Booster>();
            Turbines = FindObjectsOfType<Turbine>();
            Jumpers = FindObjectsOfType<Jumper>();
            Hammers = FindObjectsOfType<Hammer>();
        }
        
        public void ToggleBoosters()
        {
            boostersenabled = !boostersenabled;
            for (int i = 0; i < Boosters.Length; i++)  //This code uses a for-loop to toggle all the boosters every time the Toggle Booster button has been pushed.
            {
                Boosters[i].SetEnabled(boostersenabled);   
            }
        }

        public void ToggleTurbines()
        {
            turbinesenabled = !turbinesenabled;
            for (int i = 0; i < Turbines.Length; i++)  //This code uses a for-loop to toggle all the turbines every time the Toggle Turbines button has been pushed.
            {
                Turbines[i].SetEnabled(turbinesenabled);
                if(turbinesenabled == true)
                {
                    // Each turbine needs an ObjectRotator; on it gets speed 2, off gets 0.
                    Turbines[i].gameObject.GetComponent<ObjectRotator>().SetSpeed(2);
                }
                if(turbinesenabled == false)
                {
                    Turbines[i].gameObject.GetComponent<ObjectRotator>().SetSpeed(0);
                }
            }
        }


        public void ToggleJumpers()
        {
            jumpersenabled = !jumpersenabled;
            for (int i = 0; i < Jumpers.Length; i++)  //This code uses a for-loop to toggle all the jumpers every time the Toggle Jumpers button has been pushed.
            {
                Jumpers[i].SetEnabled(jumpersenabled);
            }
        }

        public void ToggleHammers()
        {
            hammersenabled = !hammersenabled;
            for (int i = 0; i < Hammers.Length; i++)
            {
                if (hammersenabled == true)
                {
                    // StartSpeed restores each hammer's starting rotation, including its starting
                    // z.
                    Hammers[i].StartSpeed();
                }
                if (hammersenabled == false)
                {
                    Hammers[i].SetSpeed(0);
                }

            }
        }

        public void ReverseHammers()
        {
            // This also flips the flag: from enabled it becomes false, so the next ToggleHammers
            // sets true and restores the starting speed.
            hammersenabled = !hammersenabled;
            for (int i = 0; i < Hammers.Length; i++)
            {
                // Sets z to -1 on every hammer whatever the current state.
                Hammers[i].SetSpeed(-1);
            }
        }
    }
}
