/*
 * Queues modal prompt dialogs and shows them one at a time, and also drives a self-hiding
 * immediate message and an activity indicator. Each open method builds an Item, enqueues it and
 * calls tryOpenNext. tryOpenNext only shows the next item while PromptDialogObject is inactive,
 * and closePromptDialog hides the dialog and then pulls the next item. The button handlers invoke
 * callbacks on the Item stored in m_curItem. Update counts the immediate message down in unscaled
 * time, and getInstance returns the instance whose Awake ran last.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromptDialogManager : MonoBehaviour {
    public enum Mode {
        Alert,
        Confirm,
        Triple
    }
    private class Item {
        public Mode m_mode;
        public string m_text;
        public string m_leftButtonText;
        public string m_middleButtonText;
        public string m_rightButtonText;
        public System.Action m_leftButtonCallback;
        public System.Action m_middleButtonCallback;
        public System.Action m_rightButtonCallback;
    }

    /// <summary>
    /// Pending dialogs in FIFO order; items wait here while another dialog is visible.
    /// </summary>
    private Queue<Item> m_queue = new Queue<Item>();
    /// <summary>
    /// Seconds an immediate message stays visible; copied into m_immediateMessageCD on every open.
    /// </summary>
    private float m_immediateMessageTime = 2f;

    public GameObject ActivityIndicator;

    public GameObject HoldonRoot;

    public GameObject PromptDialogObject;
    public GameObject LeftButtonObject;
    public GameObject MiddleButtonObject;
    public GameObject RightButtonObject;

    public UILabel PromptText;
    public UILabel LeftButtonText;
    public UILabel MiddleButtonText;
    public UILabel RightButtonText;

    public GameObject ImmediateMessageRoot;
    public UILabel ImmediateMessageText;
    public UISprite ImmediateMessageMark;
    public enum ImmediateMessageMode {
        SUCCESSFUL,
        WARNING,
        ERROR
    }

    /// <summary>
    /// Item whose callbacks the button handlers invoke; tryOpenNext assigns it only for Confirm and
    /// Triple.
    /// </summary>
    private Item m_curItem;
    /// <summary>
    /// Remaining display time in seconds; zero or below means no countdown is running.
    /// </summary>
    private float m_immediateMessageCD = 0;

    private static PromptDialogManager s_singleton;

    /// <summary>
    /// Opening again while a message is visible overwrites the text and restarts the full
    /// countdown. Any mode other than SUCCESSFUL or WARNING gets the failed mark.
    /// </summary>
    public void openImmediateMessageDialog(string text, ImmediateMessageMode mode = ImmediateMessageMode.SUCCESSFUL) {
        this.ImmediateMessageText.text = text;
        this.ImmediateMessageRoot.SetActive(true);
        this.m_immediateMessageCD = this.m_immediateMessageTime;
        if (mode == ImmediateMessageMode.SUCCESSFUL) {
            this.ImmediateMessageMark.spriteName = "immediate_msg_succeeded";
        } else if (mode == ImmediateMessageMode.WARNING) {
            this.ImmediateMessageMark.spriteName = "immediate_msg_alert";
        } else {
            this.ImmediateMessageMark.spriteName = "immediate_msg_failed";
        }
    }

    public void openActivityIndicator() {
        this.ActivityIndicator.SetActive(true);
        this.HoldonRoot.SetActive(true);
    }

    public void closeActivityIndicator() {
        this.ActivityIndicator.SetActive(false);
        this.HoldonRoot.SetActive(false);
    }

    /// <summary>
    /// The dialog must be hidden before tryOpenNext, because tryOpenNext returns early while it is
    /// active.
    /// </summary>
    public void closePromptDialog() {
        this.PromptDialogObject.SetActive(false);
        this.tryOpenNext();
    }

    /// <summary>
    /// This handler does not hide the dialog, so the next queued item appears only after
    /// closePromptDialog is called.
    /// </summary>
    public void onClickLeftButton() {
        if (this.m_curItem != null) {
            this.m_curItem.m_leftButtonCallback();
        }
    }

    public void onClickMiddleButton() {
        if (this.m_curItem != null) {
            this.m_curItem.m_middleButtonCallback();
        }
    }

    public void onClickRightButton() {
        if (this.m_curItem != null) {
            this.m_curItem.m_rightButtonCallback();
        }
    }

    public void openAlert(string text) {
        Item item = new Item();
        item.m_mode = Mode.Alert;
        item.m_text = text;
        this.m_queue.Enqueue(item);
        this.tryOpenNext();
    }

    /// <summary>
    /// Confirm uses only the middle button.
    /// </summary>
    public void openConfirm(string text, string middleText, System.Action middleCallback) {
        Item item = new Item();
        item.m_mode = Mode.Confirm;
        item.m_text = text;
        item.m_middleButtonText = middleText;
        item.m_middleButtonCallback = middleCallback;
        this.m_queue.Enqueue(item);
        this.tryOpenNext();
    }

    /// <summary>
    /// Triple uses the left and right buttons, and the middle button stays hidden.
    /// </summary>
    public void openTriple(string text, string leftText, string rightText, System.Action leftCallback, System.Action rightCallback) {
        Item item = new Item();
        item.m_mode = Mode.Triple;
        item.m_text = text;
        item.m_leftButtonText = leftText;
        item.m_leftButtonCallback = leftCallback;
        item.m_rightButtonText = rightText;
        item.m_rightButtonCallback = rightCallback;
        this.m_queue.Enqueue(item);
        this.tryOpenNext();
    }

    /// <summary>
    /// The early return enforces that queued items show strictly in order, one per close.
    /// </summary>
    private void tryOpenNext() {
        if (this.PromptDialogObject.activeSelf) {
            return;
        }

        if (this.m_queue.Count > 0) {
            // clearWidgets hides all three buttons first, so only the buttons for the new mode are
            // reactivated. Alert reactivates none of them.
            var item = this.m_queue.Dequeue();

            // Clear out widgets
            this.clearWidgets();

            this.PromptDialogObject.SetActive(true);
            this.PromptText.text = item.m_text;

            if (item.m_mode == Mode.Confirm) {
                this.MiddleButtonObject.SetActive(true);
                this.MiddleButtonText.text = item.m_middleButtonText;
                this.m_curItem = item;
            } else if (item.m_mode == Mode.Triple) {
                this.LeftButtonObject.SetActive(true);
                this.LeftButtonText.text = item.m_leftButtonText;
                this.RightButtonObject.SetActive(true);
                this.RightButtonText.text = item.m_rightButtonText;
                this.m_curItem = item;
            }
        }
    }

    private void clearWidgets() {
        this.LeftButtonObject.SetActive(false);
        this.MiddleButtonObject.SetActive(false);
        this.RightButtonObject.SetActive(false);
    }

    void Update() {
        // Unscaled time keeps counting even when Time.timeScale is 0. For example, at 0.5 s per
        // frame the countdown goes 2 → 1.5 → 1 → 0.5 → 0, and the message hides on the fourth
        // frame.
        if (this.m_immediateMessageCD > 0) {
            this.m_immediateMessageCD -= Time.unscaledDeltaTime;
            if (this.m_immediateMessageCD <= 0) {
                this.ImmediateMessageRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns null until some instance's Awake has run.
    /// </summary>
    public static PromptDialogManager getInstance() {
        return s_singleton;
    }

    /// <summary>
    /// Each Awake overwrites the reference, so the most recently awakened instance wins.
    /// </summary>
    private void Awake() {
        s_singleton = this;
    }
}
