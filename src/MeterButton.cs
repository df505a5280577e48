/*
 * Holds a meter button's number label and its selected-state object, with no behaviour of its own.
 */
using UnityEngine;

public class MeterButton : MonoBehaviour {
    public UILabel Number;
    public GameObject Selected;
}
