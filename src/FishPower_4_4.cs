using UnityEngine;

/// <summary>
/// A ring of the fish power: grows from the start size to the end size over the first phase, then
/// fades out over the second while its scale is multiplied by the phase-2 factor each frame.
/// </summary>
public class FishPower_4_4 : MonoBehaviour {

    private UISprite _sprite = null;

    private float _startSize = 0;
    private float _endSize = 0;
    private int _phase1Frames = 1;
    private int _phase2Frames = 1;
    private float _phase2ScaleFactor = 1.0f;

    private int _frameIndex = 0;

    void Awake()
    {
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
    }

    public void SetSize(float startSize, float endSize)
    {
        _startSize = startSize;
        _endSize = endSize;
        transform.localScale = new Vector3(startSize, startSize, 1.0f);
    }

    public void SetRotate(float degree)
    {
        transform.Rotate(new Vector3(0, 0, 1), degree);
    }

    public void SetSpriteName(string spriteName)
    {
        _sprite.spriteName = spriteName;
    }

    public void SetFrameCount(int phase1Frames, int phase2Frames)
    {
        _phase1Frames = phase1Frames;
        _phase2Frames = phase2Frames;
    }

    public void SetPhase2ScaleFactor(float factor)
    {
        _phase2ScaleFactor = factor;
    }

    void Update()
    {
        _frameIndex++;

        if (_frameIndex <= _phase1Frames)
        {
            float size = _startSize + (_endSize - _startSize) * _frameIndex / _phase1Frames;
            transform.localScale = new Vector3(size, size, 1.0f);
            return;
        }

        if (_frameIndex <= _phase1Frames + _phase2Frames)
        {
            transform.localScale *= _phase2ScaleFactor;
            _sprite.alpha = 1.0f - (float)(_frameIndex - _phase1Frames) / _phase2Frames;
            return;
        }

        GameObject.Destroy(gameObject);
    }
}
