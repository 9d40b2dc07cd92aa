/*
 * Base for scroll-list rows; when backGround is set, ScrollMenu tints it with alternating colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowMenuItem : MonoBehaviour
{
    public Image backGround;
}
