/*
 * A currency tile that can be locked, which shows the lock overlay and dims the texture to half
 * brightness, or unlocked, which restores full colour.
 */
using UnityEngine;

public class CashListItem : MonoBehaviour {
    public UITexture Cash;
    public int Index = 0;
    public GameObject Lock;

    public void onLock()
    {
        Lock.SetActive(true);
        Cash.color = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
    }

    public void onUnlock()
    {
        Lock.SetActive(false);
        Cash.color = Vector4.one;
    }

    public void onClick()
    {
    }
}
