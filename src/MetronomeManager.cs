/*
 * Runs a metronome: a tempo in beats per minute and a meter picked from a list drive beat waves
 * and weak or strong click sounds each frame while play is on. setBPM turns the tempo into a
 * seconds-per-beat threshold that Update hands to WaveHeartbeatManager, and a countdown of beats
 * left in the bar, refilled from the meter, decides which beat is strong. The tempo and the meter
 * index are read from PlayerPrefs. Start restores the tempo, but the marker and name grids show it
 * only after onInitBPMMarkers has built the markers and waited 0.3 s. Other scripts reach the
 * instance through getInstance, which Awake sets.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;

public class MetronomeManager : MonoBehaviour {

    /// <summary>
    /// Setting goes through setBPM, which ignores zero or an unchanged value, but the label and
    /// name indicator are redrawn from m_bpm either way, so assigning the current tempo just
    /// refreshes them.
    /// </summary>
    public int BPMValue {
        get{
			return m_bpm;
		}

        set{
            setBPM(value);
            // Set label.
            BPMLabel.text = m_bpm.ToString();
            // Set bpm indicator.
            int nameIndex = getBPMNameIndex();
            // Each tempo category is one 45-unit cell of the name grid: 120 falls in the pair
            // 110–132, index 13, so the grid moves to y = 585. A tempo outside every range gives
            // index -1 and y = -45.
            float yInd = BPM_NAME_CELL_HEIGHT * nameIndex;
            BPMNameSVGrid.transform.localPosition = new Vector3(-150, yInd, 0);
        }
	}
    public GameObject MetronomeRoot;
	public GameObject BPMSVRoot;
	public UIGrid BPMSVGrid;
	public Transform BPMMarkerListItemPrefab;
    public GameObject BPMNameSVRoot;
    public UIGrid BPMNameSVGrid;
	public Transform BPMNameListItemPrefab;
	public Transform BPMIndicator;	
	public Transform BPMMiddleLayer;

	public UIButton  WaveButton;
    public UIButton WaveButtonGreen;
    public UILabel BPMLabel, MeterLabel;

    public Transform SfxWeakPrefab;
    public Transform SfxStrongPrefab;

    public UIPopupList MeterList;

    public Transform MainControlPanel;
    public GameObject SVMask;
    public Camera BPMCamera;
    public GameObject BPMMask;

    /// <summary>
    /// Inclusive low and high bounds in pairs, 19 pairs in all, one per name item built by
    /// onInitBPMNames; getBPMNameIndex returns the pair number.
    /// </summary>
    public int[] BPMCategoryRange = {
        1,   19,
        20,  40,
        41,  45,
        46,  50,
        51,  55,
        56,  65,
        66,  69,
        70,  72,
        73,  77,
        78,  82,
        83,  85,
        86,  97,
        98,  109,
        110,  132,
        133,  140,
        141, 150,
        151, 167,
        168, 177,
        178, 230
	};

    public string[] MeterNames = {
        "OFF",
        "2/2",
        "2/4",
        "3/4",
        "4/4",
        "5/4",
        "6/4",
        "7/4",
        "6/8",
        "7/8",
        "9/8",
        "12/8"
    };

    /// <summary>
    /// Beats per bar for the MeterNames entry at the same index. The -1 for OFF keeps the countdown
    /// below one, so Update never reaches a strong beat and every beat is weak.
    /// </summary>
    private int[] Meters = {
        -1, 2, 2, 3, 4, 5, 6, 7, 6, 7, 9, 12
    };

	private List<GameObject> m_markers = new List<GameObject>();
	private List<GameObject> m_names = new List<GameObject>();

	/// <summary>
	/// Channels are given on a 0–255 scale and divided by 255 into Unity's 0–1 range.
	/// </summary>
	public static Color WAVE_COLOR_WEAK = new Color(0,255,255,255) / 255;
    public static Color WAVE_COLOR_STRONG = new Color(255,51,91,255) / 255;
    public static Color WAVE_COLOR_STRONG_SHALLOW = new Color(255,51,91,255) / 255;

	private int m_meter = DEFAULT_METER;
    /// <summary>
    /// Beats left until the next strong beat; Update decrements it and onBeatTimeOut refills it
    /// from m_meter on a strong beat.
    /// </summary>
    private int m_strongBeatCD = DEFAULT_METER;
    private int m_bpm;
    private int m_meterIndex;

	private static float ONE_MINUTE = 60.0f;

	/// <summary>
	/// Markers run from -43 to 272, 316 in all: 230 for the tempo range plus 43 extra before and 43
	/// after.
	/// </summary>
	private static int MAX_BPM_MARKERS = 230;
	private static int MAX_BPM_NAMES = 19;

	// How many bpm markers to generate before 0
	private static int BPM_MARKER_BUFFER_FRONT = 20 + 3 + 20;
	// How many bpm markers to generate after 230
	private static int BPM_MARKER_BUFFER_BACK = 20 + 3 + 20;

	private static float BPM_NAME_CELL_HEIGHT = 45;

	private bool m_canPlay = false;
    private bool m_canClickWaveButton = true;

	private float m_sumTime;
	private float m_timeThreshold;
    private float m_lastTimeSetBPM;
    /// <summary>
    /// Set by the first onMeterListValueChange call, which loads the saved meter instead of taking
    /// the list value.
    /// </summary>
    private bool firstValueChangeIgnored = false;
    private float m_startPlayTime;
    private float m_lastSavePlayTime;

    private static int DEFAULT_BPM = 30;
    private static int DEFAULT_METER = 2;
    private static float SET_BPM_VALID_TIME_RANGE = 3.0f; // in seconds

	/* Singleton */
	private static MetronomeManager s_singleton = null;

    void OnApplicationQuit() {
    }

	void onLoadBPM() {
		// Scrolls the marker grid from its reset position by a fixed offset plus one cell per
		// tempo step; with a tempo of 30 the step part is 30 + 43 - 34 = 39 cells. Reassigning
		// BPMValue then only redraws the label and name grid, since setBPM ignores the unchanged
		// tempo.
		BPMSVGrid.gameObject.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, 270 - BPMMiddleLayer.localPosition.y + (m_bpm + BPM_MARKER_BUFFER_FRONT - 34) * BPMSVGrid.cellHeight, 0));
		getInstance().BPMValue = m_bpm;
	}

    void onLoadMeter() {
        // The saved value is an index into MeterNames and Meters; the default 2 selects 2/4 with 2
        // beats, the same count m_meter starts with.
        m_meterIndex = PlayerPrefs.GetInt(GameDataCenter.PLAYERPREFS_METER, DEFAULT_METER);
        MeterLabel.text = MeterNames[m_meterIndex];
        m_strongBeatCD = m_meter = Meters[m_meterIndex];
		MeterSettingsManager.getInstance ().selectMeter (m_meterIndex);
	}

    public void onMeterListValueChange() {
        string new_meter = MeterList.value;
        MeterLabel.text = new_meter;

        // The first change event loads the saved meter instead of applying the list value. Nothing
        // in this method writes PlayerPrefs, unlike onMeterButtonClick.
        if (!firstValueChangeIgnored) {
            firstValueChangeIgnored = true;
            onLoadMeter();
            return;
        }

        // A name not found in MeterNames only changes the label; the meter stays as it was.
        for (int i = 0; i < MeterNames.Length; ++i) {
            if (new_meter == MeterNames[i]) {
                m_meter = Meters[i];
                m_strongBeatCD = m_meter;
                m_meterIndex = i;

                // Analytics are sent on Android always and on iPhone only when ENABLE_UMENG_IOS is
                // set; togglePlay and setBPM use the same check.
                if (Application.platform == RuntimePlatform.Android) {
                    Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_SET_METER);
                }
                else if (GameDataCenter.ENABLE_UMENG_IOS && Application.platform == RuntimePlatform.IPhonePlayer) {
                    Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_SET_METER);
                }
                break;
            }
        }
    }

    public void onMeterButtonClick(string labelMeter) {
        MeterLabel.text = labelMeter;

        for (int i = 0; i < MeterNames.Length; ++i) {
            if (labelMeter == MeterNames[i]) {
                m_meter = Meters[i];
                m_strongBeatCD = m_meter;
                m_meterIndex = i;
                MeterSettingsManager.getInstance().selectMeter(i);
                // Persists the index so onLoadMeter restores it next time.
                PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_METER, m_meterIndex);

                if (Application.platform == RuntimePlatform.Android) {
                    Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_SET_METER);
                }
                else if (GameDataCenter.ENABLE_UMENG_IOS && Application.platform == RuntimePlatform.IPhonePlayer) {
                    Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_SET_METER);
                }
                break;
            }
        }
    }

    void Awake() {
		// getInstance returns null until this runs.
		s_singleton = this;

        SVMask.SetActive(true);
	}

	void Start() {
        // Only the tempo is set here; the label and grids follow once onLoadBPM runs. A saved
        // tempo of 0 is ignored by setBPM, leaving m_bpm and the threshold at 0.
        int bpm = PlayerPrefs.GetInt(GameDataCenter.PLAYERPREFS_BPM, DEFAULT_BPM);
        setBPM(bpm);
	}

	private void onBeatTimeOut(bool isStrongNote) {
		// Each beat spawns a wave from the Waves pool, sized from 1.2 times the heartbeat's
		// current scale, and a sound from the PlaySFX pool.
		Transform t = PoolManager.Pools["Waves"].Spawn (ResidentPrefabs.getInstance().PrefabWave);
        t.gameObject.GetComponent<WaveAnimation>().From = WaveHeartbeatManager.getInstance().Scale * 1.2f;
        t.localPosition = Vector3.zero;
        if (isStrongNote) {
            PoolManager.Pools["PlaySFX"].Spawn(SfxStrongPrefab);
            m_strongBeatCD = m_meter;
            t.gameObject.GetComponent<UISprite>().color = WAVE_COLOR_STRONG;
        }
        else {
            PoolManager.Pools["PlaySFX"].Spawn(SfxWeakPrefab);
            t.gameObject.GetComponent<UISprite>().color = WAVE_COLOR_WEAK;
        }
	}

	void Update() {
		if(m_canPlay) {
			float deltaTime = Time.deltaTime;
			// A beat is due when onUpdate returns true. With 4/4 the countdown goes 4→3, 3→2 and
			// 2→1 on weak beats, then 1→0 on the fourth, strong beat, which refills it to 4.
			if (WaveHeartbeatManager.getInstance().onUpdate(m_timeThreshold, m_strongBeatCD, deltaTime)) {
				m_sumTime = 0;
                if (m_strongBeatCD > 0) {
                    m_strongBeatCD--;

                    if (m_strongBeatCD == 0) {
                        onBeatTimeOut(true);
                    }
                    else {
                        onBeatTimeOut(false);
                    }
                }
                else {
                    onBeatTimeOut(false);
				}
			}
		}
        else {
            // While stopped, the heartbeat is reset and the countdown refilled, so the next play
            // starts a fresh bar.
            WaveHeartbeatManager.getInstance().reset();
            m_strongBeatCD = m_meter;
        }

        // Check BPM buttons for clicks.
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            // A press whose ray hits a marker within 1000 units, found by the clone name its
            // instance gets, hides BPMMask; any left-button release shows it again.
            if (Physics.Raycast(BPMCamera.ScreenPointToRay(Input.mousePosition), out hit, 1000)) {
                if (hit.collider.name == "BPMMarkerListItem(Clone)") {
                    BPMMask.SetActive(false);
                }
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            BPMMask.SetActive(true);
        }
	}

	public void onInitBPMMarkers() {
		BPMSVRoot.SetActive (true);

		// Markers from an earlier call are destroyed first, so repeated calls do not stack grids.
		foreach(GameObject go in m_markers) {
            NGUITools.Destroy(go);
		}
		m_markers.Clear();
		for (int j = -BPM_MARKER_BUFFER_FRONT; j < MAX_BPM_MARKERS + BPM_MARKER_BUFFER_BACK; j++) {
			GameObject go = NGUITools.AddChild(BPMSVGrid.gameObject, BPMMarkerListItemPrefab.gameObject);
            m_markers.Add(go);
			BPMMarkerListItem markerComp = go.GetComponent<BPMMarkerListItem>();
			markerComp.hideAll();
			// Control types
			if (j >= 0 && j % 10 == 0) { // non-negative and multiple of 10
				markerComp.setMarkerType(BPMMarkerListItem.MarkerType.LONG);
				markerComp.setNumber(j, true);
			}
			else if (j >= 0 && j % 5 == 0) {
				markerComp.setMarkerType(BPMMarkerListItem.MarkerType.MEDIUM);
				markerComp.setNumber(j, false);
			}
			else {
				markerComp.setMarkerType(BPMMarkerListItem.MarkerType.SHORT);
				markerComp.setNumber(j, j == 1);
			}
		}
		BPMSVGrid.Reposition ();
		BPMSVGrid.gameObject.GetComponent<UIScrollView>().ResetPosition();

		// onLoadBPM scrolls relative to the position just reset, so it has to run after Reposition
		// and ResetPosition; the coroutine waits 0.3 s before calling it.
		StartCoroutine (WaitForSometime ());
	}

	protected IEnumerator WaitForSometime() {
		yield return new WaitForSeconds (0.3f);
		onLoadBPM();
		onLoadMeter ();
	} 
	
	public void onInitBPMNames() {
		BPMNameSVRoot.SetActive (true);

		foreach(GameObject go in m_names) {
             NGUITools.Destroy(go);
		}
		m_names.Clear();
		for (int j = 0; j < MAX_BPM_NAMES; j++) {
			GameObject go = NGUITools.AddChild (BPMNameSVGrid.gameObject, BPMNameListItemPrefab.gameObject);
			BPMNameListItem item = go.GetComponent<BPMNameListItem>();
            item.setFocus(false);
			
			// Item j shows the string for key BPM_NAME_(j+1), so category index 0 shows
			// BPM_NAME_1.
			string n = Locale.getString("BPM_NAME_" + (j + 1));
			item.setName(n);
            m_names.Add(go);
		}
		BPMNameSVGrid.Reposition ();
		BPMNameSVGrid.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	public void enableBPMSettings(bool enabled) {
		// Toggles the marker root's grandparent and the name root's parent, not the roots
		// themselves.
		BPMSVRoot.transform.parent.parent.gameObject.SetActive (enabled);
		BPMNameSVRoot.transform.parent.gameObject.SetActive (enabled);
	}

    /// <summary>
    /// While playing, adds the seconds since play started or since the last save to the statistics,
    /// restarts that count and stores the statistics.
    /// </summary>
    public void trySaveTimeOnPlay() {
        if (m_canPlay) {
            DataStatisticsManager.getInstance().savePlayTime(Time.unscaledTime - m_lastSavePlayTime);
            m_lastSavePlayTime = Time.unscaledTime;
            DataStatisticsManager.getInstance().serialize();
        }
    }

    public void togglePlay() {
        // The time played is saved before play stops, and counted from when play starts.
        trySaveTimeOnPlay();
        m_canPlay = !m_canPlay;
        // Resetting the save clock on both start and stop makes trySaveTimeOnPlay count only
        // playing time.
        m_lastSavePlayTime = Time.unscaledTime;

        if (Application.platform == RuntimePlatform.Android || (GameDataCenter.ENABLE_UMENG_IOS && Application.platform == RuntimePlatform.IPhonePlayer)) {
            if (m_canPlay) {
                m_startPlayTime = Time.unscaledTime;
            }
            else {
                // Whole seconds since play started, truncated, sent with the playing-time event.
                string playTime = Utils.getTimeFormatMS((int)(Time.unscaledTime - m_startPlayTime));
                Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_PLAYING_TIME, playTime);
            }
        }
    }

	public void setBPM(int bpm) {
        if (bpm == 0)
            return;

        if (m_bpm == bpm)
            return;

		// Save.
        m_bpm = bpm;
		// Compute.
		m_timeThreshold = ONE_MINUTE / bpm;
        
        if (Application.platform == RuntimePlatform.Android || (GameDataCenter.ENABLE_UMENG_IOS && Application.platform == RuntimePlatform.IPhonePlayer)) {
            float currTime = Time.unscaledTime;
            
            // A set-BPM event is logged only when more than 3 s of unscaled time have passed since
            // the last logged one, so a quick run of changes logs once.
            if (currTime - m_lastTimeSetBPM > SET_BPM_VALID_TIME_RANGE) {
                Umeng.Analytics.Event(GameDataCenter.ANALYTICS_EVENT_SET_BPM);
                m_lastTimeSetBPM = currTime;
            }
        }
	}

    private int getBPMNameIndex() {
        // Pairs are checked in order and the first match wins; the length check stops an odd
        // trailing value from being read as a pair.
        for (int i = 0; i < BPMCategoryRange.Length; i+=2) {
            if (i + 1 >= BPMCategoryRange.Length) break;
            if (m_bpm >= BPMCategoryRange[i] && m_bpm <= BPMCategoryRange[i + 1]) {
                return i / 2;
            }
        }
        return -1;
    }

	public static MetronomeManager getInstance() {
		return s_singleton;
	}
}
