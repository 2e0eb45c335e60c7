/*
 * Moves the game, power, background and background-tile panels vertically to scroll the board's
 * visible window, and keeps each clipped panel's clip centre fixed on screen while doing so. It
 * also reports whether the view window is sliding. SetViewWindowByY records the game panel's
 * resulting position in _orignalPosition.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	void SetViewWindowByY(float yPos)
	{
		// A board with no more rows than the window never scrolls. The panels stay in place, and
		// each clip centre is pinned at half the window height; for example, a window 400 units
		// tall gives a clip y of 200.
		if(row<=WINDOW_HEIGHT)
		{
			_gamePanel.clipRange = new Vector4(_gamePanel.clipRange.x,WINDOW_HEIGHT*tileHeight/2,_gamePanel.clipRange.z,_gamePanel.clipRange.w);
			_backgroundPanel.clipRange = new Vector4(_backgroundPanel.clipRange.x,WINDOW_HEIGHT*tileHeight/2,_backgroundPanel.clipRange.z,_backgroundPanel.clipRange.w);
			_backgroundTilePanel.clipRange = new Vector4(_backgroundTilePanel.clipRange.x,WINDOW_HEIGHT*tileHeight/2,_backgroundTilePanel.clipRange.z,_backgroundTilePanel.clipRange.w);
			_orignalPosition = _gamePanel.transform.localPosition;
		}
		else
		{
			_gamePanel.transform.localPosition = new Vector3(_gamePanel.transform.localPosition.x,yPos,_gamePanel.transform.localPosition.z);
			_powerPanel.transform.localPosition = new Vector3( _powerPanel.transform.localPosition.x,yPos,	_powerPanel.transform.localPosition.z);
			// The clip y is offset by -yPos so that the clip region stays in the same place on
			// screen as the panel moves. For example, yPos 100 with a half height of 200 gives a
			// clip y of 100. The power panel is moved but its clip range is not touched.
			_gamePanel.clipRange = new Vector4(_gamePanel.clipRange.x,-yPos+WINDOW_HEIGHT*tileHeight/2,_gamePanel.clipRange.z,_gamePanel.clipRange.w);

			_backgroundPanel.transform.localPosition = new Vector3(_backgroundPanel.transform.localPosition.x,yPos,_backgroundPanel.transform.localPosition.z);
			_backgroundPanel.clipRange = new Vector4(_backgroundPanel.clipRange.x,-yPos+WINDOW_HEIGHT*tileHeight/2,_backgroundPanel.clipRange.z,_backgroundPanel.clipRange.w);

			_backgroundTilePanel.transform.localPosition = new Vector3(_backgroundTilePanel.transform.localPosition.x,yPos,_backgroundTilePanel.transform.localPosition.z);
			_backgroundTilePanel.clipRange = new Vector4(_backgroundTilePanel.clipRange.x,-yPos+WINDOW_HEIGHT*tileHeight/2,_backgroundTilePanel.clipRange.z,_backgroundTilePanel.clipRange.w);

			_orignalPosition = _gamePanel.transform.localPosition;
		}

	}

	public bool IsViewWindowMoving()
	{
		// Reports _viewWindowSlipping as it currently stands; this method never changes it.
		return _viewWindowSlipping;
	}
}
