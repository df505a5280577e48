/*
 * Shows a name on the scrolling name list and highlights it while it sits near the list's centre.
 * Each frame Update compares the item's y with the grid's scroll offset and toggles the focus
 * overlay and the label colour.
 */
using UnityEngine;
using System;

public class BPMNameListItem : MonoBehaviour
{
    public GameObject Focus;
    public UILabel Name;
    public UILabel FocusName;

    public void setName(string name)
    {
        Name.text = name;
        FocusName.text = name;
    }

    public void setFocus(bool focused)
    {
        Focus.SetActive(focused);
        if (focused)
        {
            Name.color = new Color(0.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            Name.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    public void Update()
    {
        float offset = MetronomeManager.getInstance().BPMNameSVGrid.transform.localPosition.y;
        float diff = Math.Abs(transform.localPosition.y + offset);
        // The focus band is 20 units wide on each side. For example, a grid y of 150 and an item y
        // of -140 give a diff of 10, so the item is focused.
        setFocus(diff < 20);
    }
}
