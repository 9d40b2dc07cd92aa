/*
 * Holds a serializable list that pairs each name with a truck GameObject, editable in the
 * inspector.
 */
using UnityEngine;

public class TruckController : MonoBehaviour
{
    [System.Serializable]
    public class Trucks
    {
        public string name;
        public GameObject vehicle;
    }
    public Trucks[] trucks;
    
    void Start()
    {
    }

    void ShopState()
    {

    }
    void GameState()
    {

    }

}
