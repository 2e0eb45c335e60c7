/*
 * Shows a single marker sprite that walks a path of board cells given as flat x,y pairs, moving
 * linearly from one cell to the next with iTween. After the last cell it jumps back to the first
 * and repeats. Show starts the loop and Hide makes it invisible. The display flag, checked in each
 * tween step, stops further moves.
 */
using UnityEngine;

public class GameHint : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so GetInstance returns null until Start has run.
	/// </summary>
	private static GameHint _instance;
	private UISprite _sprite;
	private float tweenTime = 0.88f;
	private int displayIndex = 1;
	private Quaternion _origRotation;
	private bool display = false;
	/// <summary>
	/// Flat pairs: entry 2k is x and entry 2k+1 is y of cell k.
	/// </summary>
	private int[] points;

    void Start()
    {
		_instance = this;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_origRotation = transform.localRotation;
		_sprite.alpha = 0;
		_sprite.depth = 180;
		display = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
	
	public static GameHint GetInstance()
	{
		return _instance;
	}
	
	public void Show(int[] pointsArray)
	{
		display = true;
		displayIndex = 1;
		_sprite.alpha = 1;
		// The array is copied, so later changes to the caller's array do not affect the path.
		points = new int[pointsArray.Length];
		for(int i=0; i < points.Length; i++)
		{
			points[i] = pointsArray[i];
		}
		if(pointsArray.GetLength(0)<=0)
		{
			return;
		}
		transform.localPosition = GameEngine.GetInstance().GetCubePosition(points[0],points[1]);
		TweenToNext();
	}
	
	public void Hide()
	{
		display = false;
		_sprite.alpha = 0;
	}
	
	private void TweenToNext()
	{
		// A single point leaves the marker where Show placed it.
		if(!display || points.Length < 4)
		{
			return;
		}
		// displayIndex counts pairs, so index 1 reads points[2] and points[3].
		iTween.MoveTo(gameObject, iTween.Hash("position", GameEngine.GetInstance().GetCubePosition(points[displayIndex*2],points[displayIndex*2+1]), "time", tweenTime, "easetype", iTween.EaseType.linear, "islocal",true,"onComplete", "tweenCompleteHandle", "onCompleteTarget", this.gameObject));
	}
	
	
	/// <summary>
	/// iTween calls this method by the name given in "onComplete". A tween already running when
	/// Hide is called still finishes, but then stops here.
	/// </summary>
	private void tweenCompleteHandle()
	{
		if(!display)
		{
			return;
		}
		displayIndex++;
		// With 6 entries (3 cells), the index becomes 3 and 8 > 6, so the marker restarts at cell
		// 0 and tweens again toward cell 1.
		if(displayIndex*2+2 > points.Length)
		{
			displayIndex = 1;
			transform.localPosition = GameEngine.GetInstance().GetCubePosition(points[0],points[1]);
		}
		TweenToNext();
	}


}
