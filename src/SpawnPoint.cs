/*
 * Draws an editor gizmo for a spawn location: a red forward arrow and a 2 by 1 by 4 box that
 * rotates with the point.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {


    protected virtual void OnDrawGizmos() {
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.forward, Color.red);
        // Raising the center by half the box height puts the base of the box at the pivot.
        Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position + new Vector3(0, 0.5f, 0), transform.rotation, Vector3.one);

        DebugExtension.DebugLocalCube(cubeTransform, new Vector3(2, 1, 4), Color.red);
    }
}
