/*
 * Takes in-game photos. TakeAPicture fires the "Snapshot" trigger and a click sound, copies the
 * main camera's field of view and transform onto PictureCamera, and starts TakeSnapshot after 0.5
 * s. The coroutine waits for end of frame, renders PictureCamera, and reads screen-sized pixels
 * into a new texture. It wraps that texture in a sprite and shows it in PreviewImage. The share
 * methods broadcast that sprite's texture with a caption, and the back button broadcasts a switch
 * to "GameUI".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraViewfinder : MonoBehaviour
{
	public Image PreviewImage;
	public GameObject PhotoAlbum;
	
	public Camera PictureCamera;
	
	private Animator mAnim;
	
	// The last snapshot's sprite, released when the next picture replaces it.
	private Sprite mSnapshot;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		PictureCamera.gameObject.SetActive(false);
		
		mAnim = GetComponent<Animator>();
	}

	public void TakeAPicture() {
        mAnim.SetTrigger("Snapshot");
        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxCameraClick");
        MatchCameras();
		
		MagicMe[] magicMeObjs = GameObject.FindObjectsOfType<MagicMe>();
		
		// Invoke needs a method name, so StartTAPCo wraps the coroutine start.
		Invoke("StartTAPCo", 0.5f);
	}
	
	public void StartTAPCo() {
		StartCoroutine("TakeSnapshot");
	}
	
	public void OnPictureTaken(){
        PhotoAlbum.SetActive(true);
	}
	
	public void ShareToFacebook() {
		NUBroadcastMessenger<Texture2D, string>.Broadcast("SharePhotoToFaceBook", PreviewImage.sprite.texture, "My magic room");
	}
	
	public void ShareToTwitter() {
		NUBroadcastMessenger<Texture2D, string>.Broadcast("SharePhotoToTwitter", PreviewImage.sprite.texture, "My magic room");
	}
	
	public void OnViewfinderFadedOut() {
		Debug.Log("Hiding viewfinder");
		gameObject.SetActive(false);
	}

    public void OnBackPressed() {
        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxButtonClick");
        NUBroadcastMessenger<string>.Broadcast("UIMode", "GameUI");
    }
	
	void MatchCameras() {
		PictureCamera.fieldOfView = Camera.main.fieldOfView;
		PictureCamera.transform.position = Camera.main.transform.position;
		PictureCamera.transform.rotation = Camera.main.transform.rotation;
		PictureCamera.transform.localScale = Camera.main.transform.localScale;
	}
	
	IEnumerator TakeSnapshot() {
		yield return new WaitForEndOfFrame();
		
      RenderTexture screenshot = new RenderTexture(Screen.width, Screen.height, 24);
      // The previously active RenderTexture is saved so it can be restored after ReadPixels.
      RenderTexture backupRT = RenderTexture.active;
      RenderTexture.active = PictureCamera.targetTexture;
      PictureCamera.Render();

      Texture2D screenshotTexture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
      // ReadPixels copies from RenderTexture.active, which here is PictureCamera.targetTexture, or
      // from the screen if that is null.
      screenshotTexture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
      screenshotTexture2D.Apply(); 
		
		RenderTexture.active = backupRT;
		Destroy(screenshot);
		
		Sprite screenshotSprite = Sprite.Create (screenshotTexture2D, new Rect (0, 0, Screen.width, Screen.height), Vector2.zero);
			
		// Destroying the old texture and sprite before replacing them keeps only one snapshot
		// alive at a time.
		if(mSnapshot != null)
		{
			Destroy(mSnapshot.texture);
			Destroy(mSnapshot);
		}
		mSnapshot = screenshotSprite;
		PreviewImage.sprite = screenshotSprite;
		
	}
}
