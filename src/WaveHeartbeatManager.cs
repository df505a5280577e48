/*
 * Animates the wave button as a heartbeat, one cycle per beat. onUpdate is called each frame with
 * the cycle length and moves through READY, FIRST_SHRINK, FIRST_EXPAND and back to READY. It
 * shrinks the button to 0.8 over 98% of the cycle, grows it to 1.1 over the rest, and returns true
 * when the cycle ends. reset must run first, because it assigns the animated object m_go. A single
 * TweenScale is reused for every cycle.
 */
using UnityEngine;
using Holoville.HOTween;

public class WaveHeartbeatManager : MonoBehaviour {

    private enum State
    {
        READY,
        FIRST_SHRINK,
        FIRST_EXPAND
    }

    //引用外部Prefab
    public GameObject ButtonWave;
    public GameObject ButtonWaveGreen;

    //单例
    private static WaveHeartbeatManager s_singleton;

    //缩放时间影响因子
    private static float ShrinkTimeProportion = 0.98f;

    private Vector3 EXPAND_SCALE_TO = new Vector3(1.1f, 1.1f, 1.1f);
    //缩放到这个大小
    private Vector3 SHRINK_SCALE_TO = new Vector3(0.8f, 0.8f, 0.8f);

    /// <summary>
    /// Time elapsed in the current cycle. It is cleared when the cycle ends.
    /// </summary>
    private float m_sumTime = 0f;
    private State m_state;
    private float m_scale;

    private GameObject m_go;

    /// <summary>
    /// Created on the first transition and then reused, with from, to and duration set again each
    /// time.
    /// </summary>
    TweenScale m_curTweenScale;

    //获取scale
    public Vector3 Scale
    {
        get
        {
            // This reads m_go, which stays null until reset has been called.
            return m_go.transform.localScale;
        }
    }

    /// <summary>
    /// At most one branch runs per call, so each state change needs its own frame. deltaTime builds
    /// up in m_sumTime until it passes triggerTimestamp.
    /// </summary>
    public bool onUpdate(float triggerTimestamp, int strongCD, float deltaTime)
    {
        float startTime = 0f;
        float halfTime = triggerTimestamp * ShrinkTimeProportion;
        float endTime = triggerTimestamp;

        float shrinkTime = halfTime - startTime;
        float expandTime = endTime - halfTime;

        m_sumTime += deltaTime;

        // startTime is 0, so the first call made in READY starts a new cycle straight away.
        if (m_sumTime >= startTime && State.READY == m_state)
        {
            // A strongCD of 1 marks a strong beat and uses the strong shallow colour. Every other
            // value uses the weak colour.
            if (0 == (strongCD - 1))
            {
                m_go.GetComponent<UISprite>().color = MetronomeManager.WAVE_COLOR_STRONG_SHALLOW;
                m_go.GetComponent<UIButton>().defaultColor = MetronomeManager.WAVE_COLOR_STRONG_SHALLOW;
                m_go.GetComponent<UIButton>().hover = MetronomeManager.WAVE_COLOR_STRONG_SHALLOW;
                m_go.GetComponent<UIButton>().pressed = MetronomeManager.WAVE_COLOR_STRONG_SHALLOW;
            }
            else
            {
                m_go.GetComponent<UISprite>().color = MetronomeManager.WAVE_COLOR_WEAK;
                m_go.GetComponent<UIButton>().defaultColor = MetronomeManager.WAVE_COLOR_WEAK;
                m_go.GetComponent<UIButton>().hover = MetronomeManager.WAVE_COLOR_WEAK;
                m_go.GetComponent<UIButton>().pressed = MetronomeManager.WAVE_COLOR_WEAK;
            }

            m_state = State.FIRST_SHRINK;

            // TweenScale.Begin starts the first tween from the button's current scale. Later
            // cycles restart the same tween explicitly.
            if (!m_curTweenScale)
            {
                m_curTweenScale = TweenScale.Begin(m_go, shrinkTime, SHRINK_SCALE_TO);
                m_curTweenScale.method = UITweener.Method.Linear;
            }
            else
            {
                m_curTweenScale.duration = shrinkTime;
                // The shrink starts from the expanded size, since the previous cycle ended there.
                m_curTweenScale.from = EXPAND_SCALE_TO;
                m_curTweenScale.to = SHRINK_SCALE_TO;
                m_curTweenScale.ResetToBeginning();
                m_curTweenScale.PlayForward();
            }
        }
        else if (m_sumTime >= halfTime && State.FIRST_SHRINK == m_state)
        {
            m_state = State.FIRST_EXPAND;

            if (!m_curTweenScale)
            {
                m_curTweenScale = TweenScale.Begin(m_go, expandTime, EXPAND_SCALE_TO);
                m_curTweenScale.method = UITweener.Method.Linear;
            }
            else
            {
                m_curTweenScale.duration = expandTime;
                m_curTweenScale.from = SHRINK_SCALE_TO;
                m_curTweenScale.to = EXPAND_SCALE_TO;
                m_curTweenScale.ResetToBeginning();
                m_curTweenScale.PlayForward();
            }
        }
        else if (m_sumTime >= endTime && State.FIRST_EXPAND == m_state)
        {
            m_state = State.READY;
            // Any time past endTime is dropped. For a 0.5 s cycle reached at 0.52 s, the next
            // cycle starts from 0 rather than 0.02.
            m_sumTime = 0;

            // True is returned once per completed cycle, on the frame it ends.
            return true;
        }

        return false;
    }

    //特波变动
    public void reset()
    {
        // Sets both buttons back to scale 1, shows the normal wave button, hides the green one,
        // and restarts the state machine from READY.
        ButtonWave.transform.localScale = Vector3.one;
        ButtonWaveGreen.transform.localScale = Vector3.one;
        ButtonWave.SetActive(true);
        ButtonWaveGreen.SetActive(false);

        m_sumTime = 0.0f;
        m_state = State.READY;

        m_go = ButtonWave;
        m_go.GetComponent<UISprite>().color = MetronomeManager.WAVE_COLOR_WEAK;
        m_go.GetComponent<UIButton>().defaultColor = MetronomeManager.WAVE_COLOR_WEAK;
        m_go.GetComponent<UIButton>().hover = MetronomeManager.WAVE_COLOR_WEAK;
    }

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    //初始化
    void Awake()
    {
        // The instance created last is the one returned by getInstance.
        s_singleton = this;
    }

    //获取单例
    public static WaveHeartbeatManager getInstance()
    {
        return s_singleton;
    }

}
