/*
 * Singleton whose static PostImage takes a message, pointer and length, doing nothing.
 */
using System;
using UnityEngine;

public class ShareFacebook : NUSingletonMonoBehaviour<ShareFacebook>
{
	public static void PostImage(string message ,IntPtr byteArrayPtr, int lenght) {
	}
}
