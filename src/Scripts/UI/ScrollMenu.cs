/*
 * Base for menus that fill a ScrollRect with rows copied from a prefab, stacked down the content
 * one prefab height apart. The content height is set to fit the rows so scrolling reaches all of
 * them. The caller keeps the rows in a list and reuses them by index. New rows are created only
 * when an index is past the end, and all rows can be shown or hidden together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollMenu : MonoBehaviour
{
    /// <summary>
    /// Create 'totalRows' rows in the scrolllist
    /// </summary>
    public List<T> CreateRows<T>(T rowObject, int totalRows, ScrollRect scrollRect, Color[] rowBackGroundColors, bool setActive = true) where T : RowMenuItem
    {
        List<T> list = new List<T>();

        // The prefab's height is the spacing for every row.
        float offset = rowObject.GetComponent<RectTransform>().rect.height;

        scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, offset * totalRows);

        for (int i = 0; i < totalRows; i++)
        {
            T t = CreateRow<T>(rowObject, offset,i,scrollRect,rowBackGroundColors);

            t.gameObject.SetActive(setActive);

            list.Add(t);
        }

        return list;
    }
    /// <summary>
    /// Job is to set Content scrollrect size
    /// And create new row if 'index' exceeds rowlist.Count
    /// </summary>
    public T CreateRowsIfNotExist<T>(T rowObject,List<T> rowlist,int index, ScrollRect scrollRect,Color[] rowBackGroundColors) where T : RowMenuItem
    {
        if (rowlist == null)
        {
            rowlist = new List<T>();
        }

        if (index < rowlist.Count)
        {
            return rowlist[index];
        }
        else {

            float offset = rowObject.GetComponent<RectTransform>().rect.height;

            // Content grows to fit index + 1 rows: with 3 rows and index 5, rows 3 to 5 are
            // created and the height becomes 6 rows.
            scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, offset * (index+1));

            for(int i = rowlist.Count; i < index + 1; i++)
            {
                T t = CreateRow<T>(rowObject, offset,i, scrollRect, rowBackGroundColors);

                rowlist.Add(t);
            }
            return rowlist[index];
        }
    }

    public T CreateRow<T>(T rowObject,float offset,int index,ScrollRect scrollRect,Color[] rowBackGroundColors) where T : RowMenuItem
    {
        T t = Object.Instantiate(rowObject);

        t.transform.SetParent(scrollRect.content);

        // With 100-high rows, index 2 goes to y = -250, half a row below the top of its slot.
        t.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -offset * index - offset / 2);

        // SetParent keeps the world transform by default, which can change the scale, so the scale
        // is reset.
        t.transform.localScale = Vector3.one;

        if (t.backGround != null && rowBackGroundColors != null && rowBackGroundColors.Length > 0)
        {
            // Colours cycle by index: with two colours, even rows get the first and odd rows the
            // second.
            t.backGround.color = rowBackGroundColors[index % rowBackGroundColors.Length];
        }

        return t;
    }

    public void SetRowsActive<T>(ref List<T> rowlist, bool value) where T : RowMenuItem
    {
        if (rowlist == null)
        {
            return;
        }

        foreach (T row in rowlist)
        {
            // Null entries are skipped.
            if (row != null)
            {
                row.gameObject.SetActive(value);
            }
        }
    }
}
