/*
 * Moves the renderer's material texture offset each frame along one or two sine/cosine waves, and
 * can pulse the material's alpha. Awake caches the material and its start color, and Update does
 * nothing if no material was found.
 */
using UnityEngine;


public class MovingWater : MonoBehaviour
{
    private Material SelfMaterial;
    private Color SelfColor;
    public Vector2 SineAmplitudeXY = new Vector2(0.0f, 0.06f);
    public Vector2 SinePeriodXY = new Vector2(0.2f, 0.28f);
    public Vector2 SineOffsetXY = Vector2.zero;
    public bool UseSecondSineWave = true;
    public Vector2 SineAmplitudeXY2 = new Vector2(-0.1f, -0.07f);
    public Vector2 SinePeriodXY2 = new Vector2(0.22f, 0.24f);
    public Vector2 SineOffsetXY2 = Vector2.zero;

    public bool ChangeTransparency = true;
    public float TransparencyAmplitude = 0.074f;
    public float TransparencyPeriod = 1.0f;
    public float TransparencyOffset = 0.6f;

    private void Awake()
    {
        // Update writes only to this reference, which is read once here.
        SelfMaterial = renderer.material;

        if (SelfMaterial)
        {
            // The color is captured only if ChangeTransparency is already on; if it is turned on
            // later, Update writes alpha onto the default all-zero color.
            if (ChangeTransparency)
                SelfColor = SelfMaterial.color;
        }
        else
        {
            Debug.LogWarning("Failed to find a water material for MovingWater!", gameObject);
        }
    }

    private void Update()
    {
        if (!SelfMaterial)
            return;

        // The waves use absolute time, so nothing builds up between frames.
        float time = Time.time;

        // Primary wave
        Vector2 offset = new Vector2(
            Mathf.Sin(time * SinePeriodXY.x) * SineAmplitudeXY.x + SineOffsetXY.x,
            Mathf.Cos(time * SinePeriodXY.y) * SineAmplitudeXY.y + SineOffsetXY.y);

        // Secondary wave added on top
        if (UseSecondSineWave)
        {
            // The second wave is added on top of the first.
            offset = new Vector2(
                offset.x + Mathf.Sin(time * SinePeriodXY2.x) * SineAmplitudeXY2.x + SineOffsetXY2.x,
                offset.y + Mathf.Cos(time * SinePeriodXY2.y) * SineAmplitudeXY2.y + SineOffsetXY2.y);
        }

        // The offset is set outright each frame, not added to the last one.
        SelfMaterial.mainTextureOffset = offset;

        if (ChangeTransparency)
        {
            // With the defaults, alpha swings between 0.526 and 0.674 over about 6.3 seconds.
            SelfColor.a = Mathf.Sin(time * TransparencyPeriod) * TransparencyAmplitude + TransparencyOffset;
            SelfMaterial.color = SelfColor;
        }
    }
}
