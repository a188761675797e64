/*
 * Broadcasts OnClickEvent when OnClick runs, adding OnClickMessage as a string argument unless it
 * equals string.Empty.
 */
using UnityEngine;

[System.Serializable]
public class BroadcastNUMessageButtonEvents : MonoBehaviour {

    public string OnClickEvent;

    public string OnClickMessage;

	public void OnClick()
    {
        if (OnClickMessage == string.Empty)
        {
            NUBroadcastMessenger.Broadcast(OnClickEvent);
        }
        else
        {
            NUBroadcastMessenger<string>.Broadcast(OnClickEvent, OnClickMessage);
        }
    }
}
