/*
 * In the editor, lays out the children along a line every frame, placing child i at (x*i, y*i,
 * z*i). With z=5, the third child sits at z=10. The component removes itself in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Arranger : MonoBehaviour
{
    public float x;
    public float y;
    public float z = 5;

    public void Arrange()
    {
        Transform child;
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i);
            child.transform.localPosition = new Vector3(x * i,y * i, z * i);
        }
    }

    void Start()
    {
        if (Application.isPlaying)
            Destroy(this);
    }

    void Update()
    {
        Arrange();
    }
}
