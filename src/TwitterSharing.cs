/*
 * Posts a photo and text to Twitter through the Android plugin when SharePhotoToTwitter is
 * broadcast, then logs a share event to two analytics services. When not logged in it only opens
 * the login dialog, so the photo is not posted until the share is requested again.
 */
using UnityEngine;
using Prime31;
using com.adjust.sdk;

public class TwitterSharing : MonoBehaviour
{
    public Texture2D txtOut = null;
	public string postMessage;
    public string key;
    public string secret;
	// Use this for initialization
	void Start ()
	{
        NUBroadcastMessenger<Texture2D, string>.AddListener("SharePhotoToTwitter", new Callback<Texture2D, string>(SharePhoto));
        TwitterAndroid.init(key, secret, "twitterplugin");
	}

    void OnDestroy()
    {
        NUBroadcastMessenger<Texture2D, string>.RemoveListener("SharePhotoToTwitter", new Callback<Texture2D, string>(SharePhoto));
    }

    private void Login()
    {
        TwitterAndroid.showLoginDialog(false);
    }
    private void PostImage()
    {
    }

    public void SharePhoto(Texture2D photo, string desc)
	{
		Debug.Log (desc + "Twitter Post");
        if (!TwitterAndroid.isLoggedIn())
        {
            Login();
        }
        else
        {
            TwitterAndroid.postStatusUpdate(desc, photo.EncodeToPNG());
            Debug.Log(desc + "Tweet Posted");
            AdjustEvent tweetSharing = new AdjustEvent("TwitterSharedPhoto");
            NUSingleton<Flurry>.Instance.LogEvent("TwitterSharedPhoto");
            Adjust.trackEvent(tweetSharing);
        }
        // The last photo and text are kept even when nothing was posted.
        txtOut = photo;
		postMessage = desc;

	}
}
