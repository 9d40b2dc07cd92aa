/*
 * Turns a UI arrow every frame so it points toward a world object, relative to where the main
 * camera faces on the horizontal plane.
 */
using UnityEngine;

public class SpotFinder : MonoBehaviour
{
   public Transform worldObject;

   public RectTransform UI_Element;

   public RectTransform canvasRect;

   private Transform cam;


   /// <summary>
   /// Start this instance.
   /// </summary>
   void Start()
   {
       cam = Camera.main.transform;
   }


   /// <summary>
   /// Update this instance.
   /// </summary>
   void Update()
   {
       if (!worldObject) return;

       // Atan2(dx, dz) gives the bearing from +Z toward +X. Negating it suits UI z rotation, and
       // adding the camera yaw makes it camera-relative, so a target dead ahead leaves the element
       // unrotated.
       float AngleRad = Mathf.Atan2(worldObject.position.x - cam.position.x, worldObject.position.z - cam.position.z);
       float angle = -AngleRad * Mathf.Rad2Deg;

       angle += cam.eulerAngles.y;

       UI_Element.eulerAngles = new Vector3(0, 0, angle);
   }

}
