/*
 * Plays a random clip from the list that matches the requested sound type, through NUSoundManager.
 * A PLACED sound also starts the optional loop clip, even when the placed list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundList : MonoBehaviour
{
    public enum eSoundType
    {
        PLACED,
        TOUCHED
    }

    public List<AudioClip> PlacedSound;
    public List<AudioClip> TouchedSound;

    public AudioClip LoopSound;

    public void PlaySound(eSoundType type)
    {
        switch (type)
        {
            case eSoundType.PLACED:
                if(PlacedSound.Count > 0)
                {
                    // The integer max of Random.Range is exclusive, so any index from 0 to Count -
                    // 1 can be picked. An empty list plays nothing.
                    NUSoundManager.Instance.Play(PlacedSound[Random.Range(0, PlacedSound.Count)]);
                }

                if(LoopSound != null)
                {
                    NUSoundManager.Instance.StartLoop(LoopSound);
                }
                break;
            case eSoundType.TOUCHED:
                if(TouchedSound.Count > 0)
                {
                    NUSoundManager.Instance.Play(TouchedSound[Random.Range(0, TouchedSound.Count)]);
                }
                break;
        }
    }
}
