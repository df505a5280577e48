/*
 * Exercises helpers one at a time: Utils conversions, the LookAt and Floating motions, a cash
 * item's lock look, the dialog and deactivation managers, pooled click despawning and the privacy
 * link's hit test. Tests that need the scene's singletons, pools or links call Driver.start first;
 * the others build bare GameObjects.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The helpers that nothing in this build calls yet offer.
public class HelperTests : Harness
{
    [Fact]
    public void UtilsConvertColoursTimesAndText()
    {
        Driver.start();
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), Utils.convertToColor("FF8000"));
        // 90061 s is 25 h 1 min 1 s; the hours wrap to 01, so the day is dropped.
        Assert.Equal("01:01:01", Utils.getTimeFormatHMS(90061));
        Assert.Equal("02:05", Utils.getTimeFormatMS(125));
        // With two units at most, 1d1h leaves out the minute and the second; zero still gives 0s.
        Assert.Equal("1d1h", Utils.getTimeFormat(90061, 2));
        Assert.Equal("0s", Utils.getTimeFormat(0, 2));
        // Digits pass in the first string, so the slash is what fails the second.
        Assert.True(Utils.hasOnlyLDU("Tempo_120"));
        Assert.False(Utils.hasOnlyLDU("4/4"));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.getMD5("abc"));
        List<int> items = Enumerable.Range(1, 20).ToList();
        Utils.shuffle(ref items);
        // Only the set of elements is checked, since the order is random.
        Assert.Equal(Enumerable.Range(1, 20), items.OrderBy(i => i));
    }

    [Fact]
    public void LookAtFacesItsTargetAtOnceOrByTween()
    {
        Transform observer = new GameObject("Observer").transform;
        Transform target = new GameObject("Target").transform;
        target.localPosition = new Vector3(10, 0, 0);
        LookAt look = new LookAt();
        // With true the turn is immediate: one update faces the target at +x, which reads as z =
        // 90.
        look.init(observer, target, 5, true);
        look.update();
        Assert.Equal(90, observer.rotation.eulerAngles.z, 3);

        observer.localRotation = Quaternion.identity;
        look.init(observer, target, 5, false);
        // Speed 5 over a 0.02 s step gives 0.1, the tenth checked below.
        Engine.step(0.02f);
        look.update();
        // A tenth of the way from facing down towards the target: atan(0.1 / 0.9).
        Assert.Equal(6.34f, observer.rotation.eulerAngles.z, 1);
        for (int i = 0; i < 100; i++) look.update();
        Assert.Equal(90, observer.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void FloatingTurnsBackPastItsRanges()
    {
        Floating floating = new Floating();
        floating.init();
        Engine.step(0.1f);
        // Eleven updates of -0.5 reach -5.5; the twelfth turns back by 0.5 to -5.
        for (int i = 0; i < 11; i++) floating.onUpdate();
        Assert.Equal(-5.5f, floating.getFloatingX(), 3);
        floating.onUpdate();
        Assert.Equal(-5f, floating.getFloatingX(), 3);
        Assert.Equal(-1.05f + 5 * 0.15f, floating.getFloatingY(), 3);
    }

    [Fact]
    public void CashListItemLocksAndUnlocks()
    {
        GameObject go = new GameObject("Cash");
        CashListItem item = go.AddComponent<CashListItem>();
        item.Cash = go.AddComponent<UITexture>();
        item.Lock = new GameObject("Lock");
        item.onLock();
        Assert.True(item.Lock.activeSelf);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), item.Cash.color);
        item.onUnlock();
        Assert.False(item.Lock.activeSelf);
        Assert.Equal(Color.white, item.Cash.color);
    }

    [Fact]
    public void DialogMgrMakesAnAlertDialogEachPush()
    {
        DialogMgr.getInstance().pushMenu();
        DialogMgr.getInstance().pushMenu();
        Assert.Equal(2, Engine.liveComponents().Count(c => c.name == "AlertDialog(Clone)"));
    }

    [Fact]
    public void DeactivateManagerHidesItsObjectsOnWakeSkippingEmptySlots()
    {
        GameObject shown = new GameObject("Shown");
        GameObject gone = new GameObject("Gone");
        Object.Destroy(gone);
        GameObject holder = new GameObject("Holder");
        // The holder stays inactive until the list is set, so its wake handler sees a live object,
        // a null and a destroyed one.
        holder.SetActive(false);
        holder.AddComponent<DeactivateManager>().Objects2Deactivate = new List<GameObject> { shown, null, gone };
        holder.SetActive(true);
        Assert.False(shown.activeSelf);
        // getInstance then returns this holder's manager.
        Assert.Same(holder.GetComponent<DeactivateManager>(), DeactivateManager.getInstance());
    }

    [Fact]
    public void AutoDespawnReturnsAClickToItsPoolAfterItsTimeEachSpawn()
    {
        Driver.start();
        SpawnPool pool = PoolManager.Pools["PlaySFX"];
        Transform click = pool.Spawn(MetronomeManager.getInstance().SfxWeakPrefab);
        Driver.wait(0.9f);
        pool.Despawn(click);
        // The pool hands back the same transform, and its despawn timer restarts: still active 0.9
        // s after the respawn, gone by 1.1 s.
        Assert.Same(click, pool.Spawn(MetronomeManager.getInstance().SfxWeakPrefab));
        Driver.wait(0.9f);
        Assert.True(click.gameObject.activeSelf);
        Driver.wait(0.2f);
        Assert.False(click.gameObject.activeSelf);
    }

    [Fact]
    public void LinkLabelOpensTheLinkUnderTheTapOnly()
    {
        Driver.start();
        Driver.wait(0.1f);
        Driver.click("PrivacyLink");
        Assert.Equal(1, printed("OpenURL https://example.com/privacy"));
        GameObject link = Driver.find("PrivacyLink");
        // A tap 120 units right of the link opens nothing more.
        UICamera.lastHit.point = link.transform.position + new Vector3(12 * 10, 0, 0);
        link.SendMessage("OnClick");
        Assert.Equal(1, Engine.printed.Count(l => l.Contains("OpenURL")));
    }
}
