using UnityEngine;
using System.Collections;

/// <summary>
/// A banner sprite (victory, fail, combo text) that rises InYOffsetPos into its place over InTime,
/// stays until LastTime after it started, then drops back out the same way and is destroyed. It is
/// made at zero scale, so it shows only once this script starts it.
/// </summary>
public class SpriteUpInDownOut1 : MonoBehaviour {

    public string SpriteName = "";
    public int Depth = 0;
    public float InYOffsetPos = 0.0f;
    public float InTime = 0.3f;
    public float LastTime = 1.0f;

    IEnumerator Start()
    {
        UISprite sprite = GetComponent(typeof(UISprite)) as UISprite;
        sprite.spriteName = SpriteName;
        sprite.depth = Depth;
        transform.localScale = new Vector3(1, 1, 1);
        sprite.MakePixelPerfect();

        Vector3 placePos = transform.localPosition;
        Vector3 outPos = new Vector3(placePos.x, placePos.y - InYOffsetPos, placePos.z);
        transform.localPosition = outPos;
        iTween.MoveTo(gameObject, iTween.Hash("position", placePos, "time", InTime, "islocal", true, "easetype", iTween.EaseType.linear));

        yield return new WaitForSeconds(LastTime);

        iTween.MoveTo(gameObject, iTween.Hash("position", outPos, "time", InTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenCompleteHandle"));
    }

    private void MoveTweenCompleteHandle()
    {
        GameObject.Destroy(gameObject);
    }
}
