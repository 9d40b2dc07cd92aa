/*
 * Replaces tagged marker objects in the scene with prefab copies. Generate clears any earlier
 * container of the chosen kind, makes a fresh empty one, and hands it to GeneratePrefabs.
 * GeneratePrefabs takes each rule in tagPrefabs whose primary flag matches. For every object
 * carrying that rule's tag, it places a random prefab from the rule at the marker's position and
 * rotation, hides the marker's mesh, and parents the copy under the container.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectGenerator : MonoBehaviour
{
    [SerializeField]
    public TagPrefab[] TagPrefabs;
    public GameObject[] allGameObjectsInScene;
    public GameObject generatedPrefabs;

    public List<TagPrefab> tagPrefabs = new List<TagPrefab>();

    /// <summary>
    /// The component destroys its own GameObject as soon as Awake runs, so in a running scene
    /// nothing can call Generate afterwards.
    /// </summary>
    private void Awake()
    {
        Destroy(gameObject);
    }

    [System.Serializable]
    public class TagPrefab
    {
        public string tag;
        public int tagIndex;
        public bool isPrimaryObject;
        public List<GameObject> prefabs = new List<GameObject>();
    }

    /// <summary>
    /// Call generating primaries and secondaries prefabs methods
    /// </summary>
    /// <param name="isPrimary">if its a default prefab</param>
    public void Generate(bool isPrimary)
    {
        if(isPrimary)
        {
            // Deleting the old container first means repeated calls replace the previous output
            // instead of stacking duplicates.
            if (GameObject.Find("GeneratedPrimaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedPrimaryPrefabs"));
            }
            GameObject GeneratedPrimaryPrefab = new GameObject();
            GeneratedPrimaryPrefab.transform.name = "GeneratedPrimaryPrefabs";
            GeneratePrefabs(GeneratedPrimaryPrefab, isPrimary);
        }
        else
        {
            if (GameObject.Find("GeneratedSecondaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedSecondaryPrefabs"));
            }
            GameObject GeneratedSecondaryPrefab = new GameObject();
            GeneratedSecondaryPrefab.transform.name = "GeneratedSecondaryPrefabs";
            GeneratePrefabs(GeneratedSecondaryPrefab, isPrimary);
        }
        
    }
    /// <summary>
    /// generating prefabs
    /// </summary>
    /// <param name="generatedPrefab">parent prefab</param>
    /// <param name="isPrimary">if its a default or secondary prefab</param>
    public void GeneratePrefabs(GameObject generatedPrefab, bool isPrimary)
    {
        GameObject currentObject;

        // The scene is snapshotted before any instantiation, so copies created in the loop are
        // never scanned or replaced again.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (var tagPrefab in tagPrefabs)
        {
            if (tagPrefab.isPrimaryObject != isPrimary)  //if its not the right setup, dont generate secondaries prefabs and viceversa
                continue;

            for (int i = 0; i < gameObjects.Length; i++)
            {
                currentObject = gameObjects[i].gameObject;

                if (currentObject.tag == tagPrefab.tag)
                {
                    // The int overload of Random.Range excludes its max, so a list of three
                    // prefabs yields index 0, 1 or 2; an empty list gives index 0 and throws.
                    GameObject g = Instantiate(tagPrefab.prefabs[UnityEngine.Random.Range(0, tagPrefab.prefabs.Count)]);
                    g.transform.position = currentObject.transform.position;
                    g.transform.rotation = currentObject.transform.rotation;
                    currentObject.GetComponent<MeshRenderer>().enabled = false;
                    g.transform.parent = generatedPrefab.transform;
                }
            }
        }
    }
}
