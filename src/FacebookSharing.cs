using UnityEngine;
using Prime31;

/// <summary>
/// This class handles sharing functionality: a photo and a message received with the share event
/// are posted to Facebook, logging in first if no valid session exists.
/// </summary>
public class FacebookSharing : MonoBehaviour 
{
	public Texture2D	 txtOut;
	public string		 postMessage;
	
	void completionHandler( string error, object result )
	{
		if( error != null ){
			Debug.LogError( error );}
		else{
			// Asks for publish permissions again after each post outcome that has no error.
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "publish_stream" }, FacebookSessionDefaultAudience.OnlyMe );
			Utils.logObject( result );}
	}
	
	void Start()
	{	
		NUBroadcastMessenger<Texture2D, string>.AddListener("SharePhotoToFaceBook", SharePhoto);
		// SSO is suppressed so login always uses the dialog instead of an installed app.
		FacebookAndroid.init( true );
		FacebookAndroid.setSessionLoginBehavior( FacebookSessionLoginBehavior.SUPPRESS_SSO );
	
	}
	
	void OnDestroy()
	{
		NUBroadcastMessenger<Texture2D, string>.RemoveListener("SharePhotoToFaceBook", SharePhoto);
	}
	

	void Login()
	{
		FacebookAndroid.loginWithReadPermissions( new string[] { "email" } );
	}

	
	void PostImage()
	{
		Facebook.instance.postImage( txtOut.EncodeToPNG(), postMessage , completionHandler );
	}
	public void SharePhoto(Texture2D photo,string desc)
	{
		txtOut = photo;
		postMessage = desc;
		// Without a valid session this only starts a login; the photo is not posted and needs a
		// new share event.
		if(FacebookAndroid.isSessionValid())
		{
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "publish_stream" }, FacebookSessionDefaultAudience.OnlyMe );
			
			// send it off to Facebook
			Facebook.instance.postImage( photo.EncodeToPNG(), desc, completionHandler );
		}
		else
		{
			this.Login();

		}
	}

}
