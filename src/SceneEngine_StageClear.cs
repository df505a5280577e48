/*
 * Records the stage-clear scene engine as a static instance when it starts.
 */
using UnityEngine;

public class SceneEngine_StageClear : SceneEngine {

    static SceneEngine_StageClear s_singleton;

    public void onClick() {
        
    }

    public override void cleanUp()
    {
        base.cleanUp();

    }

    protected override void onStart() {
        base.onStart();

        s_singleton = this;
    }

    /// <summary>
    /// Returns null until onStart has run at least once.
    /// </summary>
    public static SceneEngine_StageClear getInstance() {
        return s_singleton;
    }
}
