/*
 * Restarts an alpha fade and a scale tween from their start whenever the object is enabled. When
 * the fade completes, the object goes back to the "Waves" pool.
 */
using UnityEngine;
using PathologicalGames;

public class WaveAnimation : MonoBehaviour
{
    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;

    /// <summary>
    /// Changes only the scale tween's start value; the alpha tween is untouched.
    /// </summary>
    public Vector3 From
    {
        set
        {
            tweenScale.from = value;
        }
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    void OnEnable()
    {
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenScale.PlayForward();
    }

    public void onAlphaFadeComplete()
    {
        PoolManager.Pools["Waves"].Despawn(transform);
    }
}
