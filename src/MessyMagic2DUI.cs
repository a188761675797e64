/*
 * Shows a score as star prefabs in denominations of 1000, 100, 10, 5 and 1, and plays the
 * countdown voice lines. DrawStars clears the old stars and splits the value greedily into those
 * denominations. It lays them out up to four columns wide, centred on DrawLocation, and adds
 * PopStar to the last star drawn. The countdown callbacks forward completion to the parent
 * HazelMemoryGameController and step startNumber down from 3.
 */
using NinjaUtilityExtensions;
using UnityEngine;

public class MessyMagic2DUI : MonoBehaviour
{
    public GameObject Star1;
    public GameObject Star5;
    public GameObject Star10;
    public GameObject Star100;
    public GameObject Star1000;

    public GameObject DrawLocation;

    private float mLeftOffset;
    private float mStarSize = 128.0f;

    private int startNumber = 3;
    public void OnCountdownComplete()
    {
        GetComponentInParent<HazelMemoryGameController>().OnCountdownComplete();
    }


	// Use this for initialization
	void Start () 
    {
	}

    public void DrawStars(int value)
    {
        //Clear old stars
        for (int i = DrawLocation.transform.childCount - 1; i >= 0; i--) 
        {
            // DestroyImmediate removes old stars at once rather than at frame end, so for a value
            // of 0 HighlightLastStar finds no leftover star to pop.
            DestroyImmediate(DrawLocation.transform.GetChild(i).gameObject);
        }

        //Setup numbers

        int stars_1000 = value / 1000;
        // Example: 1237 gives 1 thousand, 2 hundreds, 3 tens, 1 five and 2 ones, nine stars in
        // all.
        value %= 1000;
        int stars_100 = value / 100;
        value %= 100;
        int stars_10 = value / 10;
        value %= 10;
        int stars_5 = value / 5;
        value %= 5;
        int stars_1 = value;

        Vector3 offset = Vector3.zero;


        // Nine stars give 4 columns, so mLeftOffset is -3*128/2 = -192 and the columns sit at
        // -192, -64, 64 and 192.
        int columns = Mathf.Min(( stars_1000 + stars_100 + stars_10 + 
            stars_5 + stars_1),4);

        mLeftOffset = -(columns-1) * mStarSize / 2.0f;

        offset.x = mLeftOffset;

        offset = InstantiateStars(Star1000, stars_1000, offset,DrawLocation.transform);
        offset = InstantiateStars(Star100, stars_100, offset, DrawLocation.transform);
        offset = InstantiateStars(Star10, stars_10, offset, DrawLocation.transform);
        offset = InstantiateStars(Star5, stars_5, offset, DrawLocation.transform);
        offset = InstantiateStars(Star1, stars_1, offset, DrawLocation.transform);
        
        //Highlight the last one
        HighlightLastStar();
    }

    /// <summary>
    /// Places the given number of copies left to right from offset and returns the advanced offset,
    /// so the next denomination continues on the same row.
    /// </summary>
    private Vector3 InstantiateStars(GameObject prefab,int number, Vector3 offset, Transform parent)
    {

        for (int i = 0; i < number; i++)
        {
            var go = Instantiate(prefab) as GameObject;
            go.transform.SetParent(parent);
            go.transform.localPosition = offset;
            go.transform.localScale = Vector3.one;

            offset.x += mStarSize;
            // The right edge is -mLeftOffset; with 4 columns, the fourth star moves x to 320, past
            // 192, so the next star starts a new row 128 lower.
            if (offset.x > -mLeftOffset)
            {   //Reset x
                offset.x = mLeftOffset;
                //Move down
                offset.y -= mStarSize;
            }
        }

        return offset;
    }

    public void OnCountDownNumber()
    {
        // The first three calls play 3, 2 and 1; later calls play nothing but still decrement.
        if (startNumber == 3)
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 02 - Final - 3");

        else if (startNumber == 2)
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 02 - Final - 2");

        else if (startNumber == 1)
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/VO/MM - 02 - Final - 1");

        startNumber--;

    }

    void HighlightLastStar()
    {
        // A value of 0 draws no stars, so there is nothing to highlight.
        if (DrawLocation.transform.childCount == 0)
            return;
        var child = DrawLocation.transform.GetChild(DrawLocation.transform.childCount - 1);
        child.gameObject.AddComponent<PopStar>(); 
    }

}
