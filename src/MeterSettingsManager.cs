/*
 * Drives a panel for choosing a meter that slides between two positions. Start fills the labels by
 * index from MetronomeManager's MeterNames. Showing the panel turns BPM settings off and hiding it
 * turns them back on. Picking a meter sends the label's text to MetronomeManager and then hides
 * the panel. Awake stores the static instance, so getInstance returns null until Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeterSettingsManager : MonoBehaviour {

	public GameObject Root;
	public GameObject MeterTag;
	public GameObject CloseButton;
	public Transform Panel;

	/// <summary>
	/// The panel rests at y -520 and rises to y -372 when shown.
	/// </summary>
	Vector3 OriginalPos = new Vector3(0f, -520f, 0f);
	Vector3 TargetPos = new Vector3(0f, -372f, 0f);
	static float MOVE_TIME = 0.3f;

	public List<UILabel> LabelMeters;
	public List<GameObject> MetersSelectedMark;

	private static MeterSettingsManager s_singleton;

	/// <summary>
	/// Both lists are indexed together, so LabelMeters needs at least as many entries as
	/// MetersSelectedMark.
	/// </summary>
	private void unselectAllMeters()
	{
	    for (int i = 0; i < MetersSelectedMark.Count; i++)
        {
			MetersSelectedMark [i].SetActive (false);
			LabelMeters [i].color = Color.black;
        }
	}

	/// <summary>
	/// The index must be valid for both lists.
	/// </summary>
	public void selectMeter(int index)
	{
		unselectAllMeters ();
		MetersSelectedMark [index].SetActive (true);
		LabelMeters [index].color = Color.white;

	}

	public void onClickMeter(UILabel label)
	{
		MetronomeManager.getInstance ().onMeterButtonClick (label.text);
		onHidePanel ();
	}

	public void onClickCloseButton()
	{
		onHidePanel ();
	}

	public void onShowPanel()
	{
		Root.SetActive (true);
		MeterTag.SetActive (false);
		CloseButton.SetActive (true);
		TweenPosition.Begin (Panel.gameObject, MOVE_TIME, TargetPos).method = UITweener.Method.EaseInOut;

		MetronomeManager.getInstance ().enableBPMSettings (false);
	}

	public void onHidePanel()
	{
		MeterTag.SetActive (true);
		CloseButton.SetActive (false);
		TweenPosition.Begin (Panel.gameObject, MOVE_TIME, OriginalPos).method = UITweener.Method.Linear;
		MetronomeManager.getInstance ().enableBPMSettings (true);
	}

	void Start () {
        // MeterNames must have at least as many entries as LabelMeters.
        for (int i = 0; i < LabelMeters.Count; i++)
        {
			LabelMeters[i].text = MetronomeManager.getInstance().MeterNames[i];
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		s_singleton = this;
	}

	public static MeterSettingsManager getInstance()
	{
		return s_singleton;
	}

}
