/*
 * Shows queued messages one at a time in a single pop-up. Add enqueues, and ShowAll starts a run.
 * Each ShowNext fires the previous message's close callback, dequeues the next message, fills the
 * pop-up and scales it up after that message's delay. OnMessageClosed advances the run, which ends
 * when the queue is empty.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

public class MessageQueue : MonoBehaviour {
    public static MessageQueue Instance;
    private Queue<MessageContent> queue = new Queue<MessageContent>(10);

    private bool isShowing;
    public Message MessagePopUp;
    private MessageContent currentIM;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Closing a message only moves on while a ShowAll run is active.
    /// </summary>
    void OnMessageClosed() {
        if(isShowing) {
            ShowNext();
        }
    }

    public MessageQueue Add(MessageContent mi) {
        queue.Enqueue(mi);
        return this;
    }

    public void ShowAll() {
        isShowing = true;
        ShowNext();
    }

    public void ShowNext() {
        if (MessagePopUp == null) {
            MessagePopUp = GameObject.FindGameObjectWithTag("Message").GetComponent<Message>();
        }

        // The close callback of the message being replaced fires before the next one is taken.
        if(currentIM != null && currentIM.OnCloseCallBack != null) {
            currentIM.OnCloseCallBack();
        }

        currentIM = queue.Count > 0 ? queue.Dequeue() : null;
        if(currentIM == null) {
            isShowing = false;
            return;
        }

        // Any pop animation still running is completed and removed, and the scale is reset to zero
        // so the new one grows from nothing.
        DOTween.Kill("MessagePOP", true);
        MessagePopUp.transform.localScale = Vector3.zero;

        MessagePopUp.AnnColor = currentIM.annColor;
        MessagePopUp.SubTextColor = currentIM.subColor;
        MessagePopUp.Announcement.text = currentIM.Announcement;
        MessagePopUp.SubText.text = currentIM.SubText;

        // The show callback fires after the delay plus a 0.2 s scale-up, for the message it popped.
        MessageContent im = currentIM;
        MessagePopUp.transform.DOScale(1f, .2f).SetEase(Ease.Linear).SetDelay(currentIM.Delay).OnComplete(
            () => {
                if (im.OnShowCallBack != null) {
                    im.OnShowCallBack();
                }
            }).SetId("MessagePOP");
        MessagePopUp.gameObject.SetActive(true);
    }   
}

/// <summary>
/// Holds the colours, texts, optional callbacks and pre-show delay in seconds for one queued
/// message.
/// </summary>
public class MessageContent {
    public Color annColor;
    public Color subColor;
    public string Announcement;
    public string SubText;
    public System.Action OnCloseCallBack;
    public System.Action OnShowCallBack;
    public float Delay;
}
