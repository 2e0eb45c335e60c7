// Stand-in for the DisplayMetricsAndroid plugin, which reads Android's DisplayMetrics. The
// pixel size is the Screen size; the density values are those of a common 320 dpi phone.
using UnityEngine;

public class DisplayMetricsAndroid
{
    public static float Density { get { return 2f; } }
    public static int DensityDPI { get { return 320; } }
    public static int HeightPixels { get { return Screen.height; } }
    public static int WidthPixels { get { return Screen.width; } }
    public static float ScaledDensity { get { return 2f; } }
    public static float XDPI { get { return 320f; } }
    public static float YDPI { get { return 320f; } }
}
