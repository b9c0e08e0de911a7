using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;

public class WeatherManager : MonoBehaviour
{
    public static WeatherManager Instance;

    public ParticleSystem RainWorld;                // Emits rain particles from the sky
    public ParticleSystem RainSplashController;     // Emits particles from rain hitting the ground
    public ParticleSystem Lightning;                // Emits lightning

    public LensFlare SunFlare;                      // Lens flare that is visible through the front window when looking outside

    public Renderer SkyBox;                         // Renders the background of the outside world

    public Material MorningMaterial;                // Sky for late night
    public Material DayMaterial;                    // Sky for day
    public Material AlmostNightMaterial;            // Sky for early night
    public Material NightMaterial;                  // Sky for full night
    
    private float LightningStage;                   // Used to flash Lightning.  0f = no lightning, 1f = max
    private int NumCompleted;

    private float CurRainStrength;                  // Current strength of the rain used for effects

    // Thunder
    private float LightLevelStartOfThunder;         // Used to properly flash the screen during lightning for bright daylight
    private float ThunderCooldown;                  // Time left before another thunder clip may play

    private BetterList<float> SLI = new BetterList<float>();
    private BetterList<float> SLICUR = new BetterList<float>();

    private bool LightningUpwards = true;

    private void Awake()
    {
        Instance = this;
    }

    private IEnumerator DoLightningStrike(float UpSpeed, float DownSpeed)
    {
        LightLevelStartOfThunder = UnlitManager.Instance.CurLightLevel;

        // Flash up and down twice
        while (LightningStage > 0f || LightningUpwards || NumCompleted < 2)
        {
            LightningStage += (LightningUpwards ? UpSpeed : -DownSpeed) * Time.deltaTime;
            LightningStage = Mathf.Clamp(LightningStage, 0f, 1f);

            UnlitManager.Instance.SetLightLevels(Mathf.Lerp(LightLevelStartOfThunder, 1f, LightningStage));

            if (LightningStage >= 1f)
            {
                LightningUpwards = false;
                NumCompleted++;
            }

            if (LightningStage <= 0f && NumCompleted < 2)
                LightningUpwards = true;

            yield return null;
        }

        Lightning.enableEmission = false;
    }

    private void Update()
    {
        if (CurRainStrength < 0.6f)
            return;

        ThunderCooldown = Mathf.Max(0f, ThunderCooldown - Time.deltaTime);

        // The heavier the rain, the more likely a strike; one strike flashes at a time
        if (Mathf.RoundToInt(Random.Range(0f, (1f + (1f - CurRainStrength)) * 200f)) != 0 || Lightning.enableEmission)
            return;

        if (ThunderCooldown <= 0f)
        {
            if (Random.Range(0, 5) != 0)
            {
                SoundHandler.playClip(SoundHandler.self.clip_thunder, true, false, 1f);
                ThunderCooldown = 8f;
            }
            else
            {
                SoundHandler.playClip(SoundHandler.self.clip_thunder2, true, false, 1f);
                ThunderCooldown = 6f;
            }
        }

        LightningStage = 0f;
        LightningUpwards = true;
        NumCompleted = 0;

        Lightning.enableEmission = true;
        Lightning.Play();

        StartCoroutine(DoLightningStrike(Random.Range(15f, 25f), Random.Range(0.5f, 7f)));
    }

    public void SetWeather(float PercentDay, bool isRaining = false, float rainStrength = 0f)
    {
        CurRainStrength = rainStrength;

        RainWorld.enableEmission = isRaining;
        RainSplashController.enableEmission = isRaining;

        if (isRaining)
        {
            RainWorld.emissionRate = rainStrength * 2000f;
            RainSplashController.emissionRate = rainStrength * 50f;
        }

        UnlitManager.Instance.SetLightLevels(0.8f * PercentDay + 0.2f);

        if (PercentDay >= 1f)
        {
            SkyBox.material = DayMaterial;
            SunFlare.brightness = 1f;
        }
        else if (PercentDay >= 0.6f)
        {
            SkyBox.material = MorningMaterial;
            SunFlare.brightness = 0f;
        }
        else if (PercentDay >= 0.3f)
        {
            SkyBox.material = AlmostNightMaterial;
            SunFlare.brightness = 0f;
        }
        else
        {
            SkyBox.material = NightMaterial;
            SunFlare.brightness = 0f;
        }
    }
}
