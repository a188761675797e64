/*
 * Singleton with one private static image method whose body does nothing.
 */
using System;
using UnityEngine;

public class SaveMediaToAlbum : NUSingletonMonoBehaviour<SaveMediaToAlbum>
{
	private static void _SaveImagetoAlbum(IntPtr byteArrayPtr, int lenght) {
	}
}
