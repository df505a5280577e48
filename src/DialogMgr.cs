/*
 * A lazily created singleton that loads the alert-dialog prefab from Resources and instantiates it
 * at the origin. Each pushMenu call adds a new copy.
 */
using UnityEngine;

public class DialogMgr
{
    private static DialogMgr s_singleton;

    public static DialogMgr getInstance()
    {
        if (s_singleton == null) { s_singleton = new DialogMgr(); }
        return s_singleton;
    }

    public void pushMenu()
    {
        var prefab = Resources.Load("Prefab/HUD/Common/AlertDialog", typeof(GameObject));
        GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }
}
