/*
 * Singleton whose static TweetImage takes a message, pointer and length, doing nothing.
 */
using System;
using UnityEngine;

public class ShareTwitter : NUSingletonMonoBehaviour<ShareTwitter>
{
	public static void TweetImage(string message ,IntPtr byteArrayPtr, int lenght) {
	}
}
