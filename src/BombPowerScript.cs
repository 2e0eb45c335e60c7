/*
 * Plays a short bomb effect and then removes itself. Start finds two flash sprites and a ring,
 * doubles the flash sprites' size and tweens the ring's local scale from 20 to 240 over 0.3
 * seconds. Update steps the two flash sprites through six image pairs, one step every third
 * Update, then destroys the whole GameObject.
 */
using UnityEngine;

public class BombPowerScript : MonoBehaviour {

    private UISprite _sprite1 = null;
    private UISprite _sprite2 = null;
    private UISprite _ringSPrite = null;

    private int frameIndex = 0;
    private int rateControl = 0;
    public const int RATE_CONTROL_GAP = 3;

    private int targetMatrix = 3;

    public int TargetMatrix {
        get { return targetMatrix; }
        set { targetMatrix = value; }
    }

    // Use this for initialization
    void Start()
    {
        _sprite1 = transform.Find("Sprite (powerLight1)").GetComponent(typeof(UISprite)) as UISprite;
        _sprite2 = transform.Find("Sprite (powerLight3)").GetComponent(typeof(UISprite)) as UISprite;

        _sprite1.MakePixelPerfect();
        _sprite2.MakePixelPerfect();

        _sprite1.transform.localScale *= 2.0f;
        _sprite2.transform.localScale *= 2.0f;

        _ringSPrite = transform.Find("ring").GetComponent(typeof(UISprite)) as UISprite;
        _ringSPrite.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);

        // The linear ring expansion runs on its own timer, independent of the frame stepping in
        // Update.
        iTween.ScaleTo(_ringSPrite.gameObject, iTween.Hash("scale", new Vector3(240.0f, 240.0f, 1.0f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));

        // Depth 200 draws all three sprites above widgets with lower depth.
        _sprite1.depth = 200;
        _sprite2.depth = 200;
        _ringSPrite.depth = 200;
    }


	// Update is called once per frame
	void Update () {
        rateControl++;

        // Steps run when rateControl is 1, 4, 7 and so on. Image pairs 0 to 5 appear on Updates 1,
        // 4, 7, 10, 13 and 16, and the object is destroyed on Update 19.
        if (rateControl % RATE_CONTROL_GAP != 1) {
            return;
        }

        if (frameIndex >= 6)
        {
            GameObject.Destroy(this.gameObject);
            //  the effect is end.
            return;
        }


        switch(frameIndex)
        {
            case 0:
                _sprite1.spriteName = "dark_clean1_00005";
                _sprite2.spriteName = "dark_clean2_00000";
                break;
            case 1:
                _sprite1.spriteName = "dark_clean1_00006";
                _sprite2.spriteName = "dark_clean2_00000";
                break;
            case 2:
                _sprite1.spriteName = "dark_clean1_00007";
                _sprite2.spriteName = "dark_clean2_00001";
                break;
            case 3:
                _sprite1.spriteName = "dark_clean1_00008";
                _sprite2.spriteName = "dark_clean2_00001";
                break;
            case 4:
                _sprite1.spriteName = "dark_clean1_00009";
                _sprite2.spriteName = "dark_clean2_00002";
                break;
            case 5:
                _sprite1.spriteName = "dark_clean1_00010";
                _sprite2.spriteName = "dark_clean2_00003";
                break;
        }

        // MakePixelPerfect resets each sprite's scale to the new image's size, so the doubling
        // must be reapplied after every name change.
        _sprite1.MakePixelPerfect();
        _sprite2.MakePixelPerfect();

        _sprite1.transform.localScale *= 2.0f;
        _sprite2.transform.localScale *= 2.0f;

        frameIndex++;
	}
}
