using UnityEngine;

/// <summary>
/// Pulses the alpha of the sprite on this object between minAlpha and maxAlpha, alphaStep per
/// second, starting downward.
/// </summary>
public class AlphaSplashScript : MonoBehaviour {

    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;
    public float alphaStep = 1.0f;

    private UISprite _sprite = null;
    private bool _fading = true;

    void Start()
    {
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
    }

    void Update()
    {
        float alpha = _sprite.alpha + (_fading ? -alphaStep : alphaStep) * Time.deltaTime;
        if (alpha <= minAlpha)
        {
            alpha = minAlpha;
            _fading = false;
        }
        else if (alpha >= maxAlpha)
        {
            alpha = maxAlpha;
            _fading = true;
        }
        _sprite.alpha = alpha;
    }
}
