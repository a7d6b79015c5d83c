/*
 * Gathers the active children in sibling order and spreads them evenly along local x, centred on
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in a row, centred, spacing apart.</summary>
public class HorizontalContainer : MonoBehaviour
{
    public float spacing = 1f;

    public void Refresh()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                children.Add(transform.GetChild(i));
            }
        }
        for (int i = 0; i < children.Count; i++)
        {
            // Each child goes at (i - (n - 1)/2)·spacing. With three children and spacing 1 that
            // is -1, 0, 1; with two it is -0.5, 0.5.
            children[i].localPosition = new Vector3((i - (children.Count - 1) / 2f) * spacing, 0f, 0f);
        }
    }
}
