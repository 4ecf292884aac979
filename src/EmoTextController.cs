/*
 * Shows queued short text messages by handing them to a fixed pool of EmoTextItem objects and
 * staggering their start times. ShowMessage only appends to the queue. Update moves at most one
 * message per frame into the first idle item, counts each busy item down before activating its
 * animation, and frees an item when its first text field's alpha reaches zero. Reset, also run on
 * Awake, stops all items and clears the queue and the show position.
 */
using System;
using System.Collections.Generic;
using Common.Extensions;
using Modules.App.Controller.Emotional;
using TMPro;
using UnityEngine;

/// <summary>
/// ShowCallback runs when the message is handed to an item, not when its animation starts.
/// </summary>
[Serializable]
public class EmoMessage
{
    public string MessageText;
    public bool IsExtra;
    public Action ShowCallback;
}

public class EmoTextController : MonoBehaviour
{
    [SerializeField] private EmoTextItem[] _emoTextItems;
    [SerializeField] private float _delay;
    [SerializeField] private float _totalDelay;

    private List<EmoMessage> _messagesQueue = new List<EmoMessage>();
    private Vector2 _showPosition;

    private void Awake()
    {
        Reset();
    }

    public void Setup(Vector2 showPosition)
    {
        _showPosition = showPosition;
    }

    /// <summary>
    /// The running total starts at minus _delay, so the first message assigned from rest gets a
    /// countdown of 0 and plays at once.
    /// </summary>
    public void Reset()
    {
        _totalDelay = _delay * -1;
        
        foreach (var emoTextItem in _emoTextItems)
        {
            emoTextItem.Anim.SetActive(false);
            emoTextItem.AnimEx.SetActive(false);
            emoTextItem.IsPlay = false;
            emoTextItem.IsExtraEffect = false;
        }

        _showPosition = Vector2.zero;
        _messagesQueue.Clear();
    }

    public void ShowMessage(string text, bool isExtra = false, Action showCallback = null)
    {
        EmoMessage message = new EmoMessage();
        message.MessageText = text;
        message.IsExtra = isExtra;
        message.ShowCallback = showCallback;
        _messagesQueue.Add(message);
    }

    private void Update()
    {
        if (_messagesQueue.Count != 0)
        {
            for (int i = 0; i < _emoTextItems.Length; i++)
            {
                var emoTextItem = _emoTextItems[i];
                
                if (emoTextItem.IsPlay == false)
                {
                    // Each assignment adds _delay to a total that decays with frame time below, so
                    // messages that arrive close together are spaced out. With _delay 0.5 from
                    // rest, the first item gets countdown 0 and an item filled on the next frame
                    // gets 0.5.
                    _totalDelay += _delay;

                    foreach (var text in emoTextItem.TextFields)
                    {
                        text.text = _messagesQueue[0].MessageText;
                    }

                    emoTextItem.IsExtraEffect = _messagesQueue[0].IsExtra;
                    emoTextItem.Countdown = _totalDelay;
                    emoTextItem.transform.SetXY(_showPosition.x, _showPosition.y);
                    emoTextItem.IsPlay = true;

                    _messagesQueue[0].ShowCallback?.Invoke();
                    _messagesQueue.RemoveAt(0);
                    // Returning here skips the countdowns and the decay for this frame, so at most
                    // one message is assigned per frame; when every item is busy, messages stay
                    // queued.
                    return;
                }
            }
        }

        foreach (var emoTextItem in _emoTextItems)
        {
            if (emoTextItem.IsPlay)
            {
                if (emoTextItem.Countdown <= 0)
                {
                    emoTextItem.Anim.SetActive(true);

                    if (emoTextItem.IsExtraEffect)
                    {
                        emoTextItem.AnimEx.SetActive(true);
                    }
                }
                else
                {
                    emoTextItem.Countdown -= Time.deltaTime;
                }
                
                // An item is freed only when its first text field's alpha equals exactly 0.
                // Raising it to 0.01 afterwards keeps the same item from matching this check again
                // once it is reused.
                if (emoTextItem.TextFields[0].alpha == 0f)
                {
                    emoTextItem.Anim.SetActive(false);
                    emoTextItem.AnimEx.SetActive(false);

                    emoTextItem.TextFields[0].alpha = 0.01f;
                    emoTextItem.transform.SetXY(_showPosition.x, _showPosition.y);
                    emoTextItem.IsPlay = false;
                }
            }
        }

        // The total decays only while it is above minus _delay, the floor that Reset sets, so
        // after an idle pause the next message again starts with a countdown of about 0.
        if (_totalDelay > _delay * -1)
        {
            _totalDelay -= Time.deltaTime;
        }
    }
}
