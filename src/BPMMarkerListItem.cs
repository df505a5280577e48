/*
 * Turns one numbered tick on the scrolling BPM ruler into the active tempo when it lines up with
 * the central indicator. A caller sets the tick up with setNumber and setMarkerType, which chooses
 * the marker whose texture colour Update later changes. Each frame Update measures how far the
 * tick is from the indicator. When it is close enough, it tints the tick cyan and pushes its
 * number into MetronomeManager.BPMValue and PlayerPrefs. The static LastSelected is shared by all
 * ticks, so the tick that newly takes the selection can reset the previous tick to white.
 */
using UnityEngine;
using System;

public class BPMMarkerListItem : MonoBehaviour
{
    /// <summary>
    /// Half-width, in local units, of the window around the indicator inside which a marker counts
    /// as selected.
    /// </summary>
    const float MARKER_SELECT_EPSILON = 5.2f;

    public enum MarkerType
    {
        SHORT,
        MEDIUM,
        LONG,
    }

    public GameObject MarkerShort;
    public GameObject MarkerMedium;
    public GameObject MarkerLong;
    public UILabel Number;
    
    /// <summary>
    /// Shared by every instance. Unity's bool conversion makes it false when it is null or its
    /// object is destroyed.
    /// </summary>
    public static BPMMarkerListItem LastSelected = null;

    public int NumberValue
    {
        get;
        set;
    }

    private UITexture m_texMarker;

    public void hideAll()
    {
        MarkerShort.SetActive(false);
        MarkerMedium.SetActive(false);
        MarkerLong.SetActive(false);
        Number.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only 1 to 230 is accepted. Anything else hides the markers and the label but leaves
    /// NumberValue as it was, and showNumber only controls whether the label is visible.
    /// </summary>
    public void setNumber(int n, bool showNumber)
    {
        if (n < 1 || n > 230)
        {
            hideAll();
        }
        else
        {
            NumberValue = n;
            Number.text = n.ToString();
            Number.gameObject.SetActive(showNumber);
        }
    }

    /// <summary>
    /// Activates the chosen marker without deactivating the other two. Any value other than SHORT
    /// or MEDIUM falls through to LONG. This must run before Update reaches a positive NumberValue,
    /// because Update colours m_texMarker.
    /// </summary>
    public void setMarkerType(MarkerType type)
    {
        if (type == MarkerType.SHORT)
        {
            MarkerShort.SetActive(true);
            m_texMarker = MarkerShort.GetComponent<UITexture>();
        }
        else if (type == MarkerType.MEDIUM)
        {
            MarkerMedium.SetActive(true);
            m_texMarker = MarkerMedium.GetComponent<UITexture>();
        }
        else
        {
            MarkerLong.SetActive(true);
            m_texMarker = MarkerLong.GetComponent<UITexture>();
        }
    }

    public void Update()
    {
        // An item that setNumber never gave a value from 1 to 230 keeps NumberValue at 0 and never
        // takes part in selection.
        if (NumberValue <= 0)
        {
            return;
        }

        // Brings the marker's local y into the indicator's frame. For example, grid 100, middle
        // layer 0 and indicator 20 give an offset of 80. A marker at -78 then sits 2 from the
        // indicator and is selected, while one at -70 sits 10 away and is not.
        float offset = MetronomeManager.getInstance().BPMSVGrid.transform.localPosition.y + MetronomeManager.getInstance().BPMMiddleLayer.localPosition.y - MetronomeManager.getInstance().BPMIndicator.localPosition.y;
        // 如果当前 Marker 进入了中部的刻度指示器
        if (Math.Abs(transform.localPosition.y + offset) <= MARKER_SELECT_EPSILON)
        {
            if (LastSelected)
            {
                LastSelected.m_texMarker.color = Color.white;
            }
            m_texMarker.color = new Color(0.0f, 1.0f, 1.0f);

            // This repeats every frame while the marker stays inside the window, so the stored BPM
            // follows whatever tick is centred.
            MetronomeManager.getInstance().BPMValue = NumberValue;
            PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_BPM, NumberValue);

            LastSelected = this;
        }
        else
        {
            m_texMarker.color = Color.white;
        }
    }
}
