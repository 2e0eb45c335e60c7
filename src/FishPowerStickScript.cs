using UnityEngine;

/// <summary>
/// A star stick of the fish powers (FishPower_4_5, FishPower_5_3): from its start size it
/// stretches to the first end length over the first phase, then on to the second end length over
/// the second phase while it fades by the alpha step each frame.
/// </summary>
public class FishPowerStickScript : MonoBehaviour {

    private UISprite _sprite = null;

    private float _startLength = 0;
    private float _width = 0;
    private float _endLength1 = 0;
    private float _endLength2 = 0;
    private float _alphaStep = 0;
    private int _phase1Frames = 1;
    private int _phase2Frames = 1;

    private int _frameIndex = 0;

    protected void Awake()
    {
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
    }

    public void SetStartSize(float length, float width)
    {
        _startLength = length;
        _width = width;
        transform.localScale = new Vector3(length, width, 1.0f);
    }

    public void SetAlphaStep(float step)
    {
        _alphaStep = step;
    }

    public void SetPhaseFrame(int phase1Frames, int phase2Frames)
    {
        _phase1Frames = phase1Frames;
        _phase2Frames = phase2Frames;
    }

    public void SetEndSize(float length1, float length2)
    {
        _endLength1 = length1;
        _endLength2 = length2;
    }

    public void SetStartRotation(float degree)
    {
        transform.Rotate(new Vector3(0, 0, 1), degree);
    }

    protected void Update()
    {
        _frameIndex++;

        if (_frameIndex <= _phase1Frames)
        {
            float length = _startLength + (_endLength1 - _startLength) * _frameIndex / _phase1Frames;
            transform.localScale = new Vector3(length, _width, 1.0f);
            return;
        }

        if (_frameIndex <= _phase1Frames + _phase2Frames)
        {
            float length = _endLength1 + (_endLength2 - _endLength1) * (_frameIndex - _phase1Frames) / _phase2Frames;
            transform.localScale = new Vector3(length, _width, 1.0f);
            _sprite.alpha -= _alphaStep;
            return;
        }

        GameObject.Destroy(gameObject);
    }
}
