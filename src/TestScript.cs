/*
 * Holds one inspector-editable integer that defaults to zero.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    public int m_a = 0;
}
