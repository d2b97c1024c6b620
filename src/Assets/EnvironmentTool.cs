/*
 * Switches the scene's lighting, sky and sea surface between a day look and a night look. Awake
 * captures the scene's current lighting as the day values, picks the sea objects from the VR and
 * quality options, may destroy some scene objects, and then applies day lighting through
 * initialMapLight. Other scripts call setDayNightCircle to reapply a mode, start to let Update
 * run, and isNight to read the state; FlashLight polls isNight every frame. Awake reads light,
 * nightLight, dayLightMain, nightLightMain and lightMain without null checks, so all of them must
 * be assigned.
 */
using UnityEngine;

public class EnvironmentTool : MonoBehaviour
{
    // 光源 (平行光的容器物件).
    public GameObject light ;
    // 實際光源物件.
    public Light lightMain;
    public GameObject nightLight ;
    public GameObject dayLightMain ;
    public GameObject nightLightMain ;
    // 低階海平面.
    public GameObject seaWaterDayPlatform ;
    public GameObject seaWaterNightPlatform ;
    // 高階海平面.
    public GameObject seaWaterDayPlatformPro ;
    public GameObject seaWaterNightPlatformPro ;
    // RadarMap海平面.   
    public GameObject seaWaterMiniMap;
        
    // 天空材質.
    public Material daySkyMaterial;
    public Material nightSkyMaterial;

	// 夜間環境色.
	Color nightLightMainColor = new Color(0.49019608f, 0.6862745f, 0.88235295f, 1f);
	float nightLightMainIntensity = 2f;
	Color nightAmbientColor = new Color (0.039215688f, 0.078431375f, 0.09803922f, 1f);
	float nightAmbientIntensity = 0.4f;
	Color nightFogColor = new Color(0.011764706f, 0.019607844f, 0.019607844f, 1f);


    // 當前海平面.
	GameObject seaWaterDayObject;
	GameObject seaWaterNightObject;

    // 白天環境色.
	Color dayLightMainColor ;
	float dayLightMainIntensity ;
	Color dayAmbientColor ;
	float dayAmbientIntensity ;
	Color dayFogColor ;
 

	// 目前白天與否.
	bool isDayTime = false;
	bool isLooping = false;
	bool isTransfering = false;
	float dayTimer = 0f;
    float dayTime;
	float nightTimer = 0f;
    float nightTime;
	float transferTime = Config.TRANSLATE_TIME;
	float transferTimer = 0f;
    // 光源角度.
    Quaternion rotation;
    /// <summary>
    /// Captured in Awake. setLight writes the first angle of each pair to light and the second to
    /// dayLightMain, so the night angles are taken from nightLight and nightLightMain.
    /// </summary>
    Quaternion dayLightAngle ;
    Quaternion nightLightAngle ;
    Quaternion dayLightAngle2 ;
    Quaternion nightLightAngle2 ;

    //opdate light prosess.
	Color tempAmbientColor = new Color(0f, 0f, 0f, 1f);
	float tempAmbientIntensity = 0f;
	Color tempFogColor = new Color (0f, 0f, 0f, 1f);
	Color tempLightMainColor = new Color(0f, 0f, 0f, 1f); 
	float tempLightMainIntensity = 0f;
	float factor = 0f;

    // 高階模式下, 是否改變白天/黑夜.
	bool isAdvancedDayNightTransfering = true;
	Quaternion rotation2;

    // 天空顏色.
    Color daySkyColor;
    Color nightSkyColor;
    Color tempSkyColor;


	bool started = false;

	public Material tempSkyMaterial;

    public Material waterDay; //海平面  //藍色
    public Material waterNight; //湖面  //黃色
    public Material waterTemp;

    // Use this for initialization
    void Awake () {
        // These captures must come before initialMapLight, which overwrites RenderSettings and
        // lightMain; in the other order the day values would be lost.
        daySkyMaterial = RenderSettings.skybox;
        dayAmbientColor = RenderSettings.ambientLight;
        dayAmbientIntensity = RenderSettings.reflectionIntensity;
        dayFogColor = RenderSettings.fogColor;
        dayLightMainColor = lightMain.color;
        dayLightMainIntensity = lightMain.intensity;
        
        dayLightAngle = light.transform.localRotation;
        nightLightAngle = nightLight.transform.localRotation;
        dayLightAngle2 = dayLightMain.transform.localRotation;
        nightLightAngle2 = nightLightMain.transform.localRotation;

		// VR or normal quality uses the plain sea platforms and hides the Pro one. In VR the day
		// light is dimmed to 80%, so an intensity of 1.5 becomes 1.2.
		if (Option.runVR || GameTool.isUnderNormalSetting())  {
            seaWaterDayObject = seaWaterDayPlatform;
            seaWaterNightObject = seaWaterNightPlatform;
            seaWaterDayPlatformPro.gameObject.SetActive(false);
			if (Option.runVR) {
				isLooping = false;
				dayLightMainIntensity = lightMain.intensity * 0.8f;
			}
        } else {
            seaWaterDayObject = seaWaterDayPlatformPro;
            seaWaterNightObject = seaWaterNightPlatformPro;
            if(seaWaterDayPlatform) seaWaterDayPlatform.gameObject.SetActive(false);
			if(isAdvancedDayNightTransfering && seaWaterDayObject) seaWaterDayObject.SetActive(true);
        }

		//若設置為遊戲中執行了Environment Objects, 則會調整(或移除教別的物件)
		if (Option.runVR || GameTool.isUnderHighSetting()) {
			removeObjects ();
		}

        // This runs after the platform choice, so the radar-map sea replaces whichever day sea was
        // picked. That earlier object must be non-null because SetActive is called on it without a
        // check.
        if (Option.radarMapTest)
        {
            seaWaterDayObject.SetActive(false);
            seaWaterDayObject = seaWaterMiniMap;
            seaWaterDayObject.SetActive(true);
        }


        dayTime = Config.STANDARD_DAY_TIME;
        nightTime = Config.STANDARD_NIGHT_TIME;

        // Both paths start in daylight; only the non-VR path sets isLooping.
        if (Option.runVR) {
            initialMapLight(true, false);
        } else {
            initialMapLight(true, true);
        }

    }
	
	// Update is called once per frame
	void Update () {
		if (!started) {
			return;
		}
        if (Option.isTesting || Option.isMakingMovie) {
            TestFrame.tf.changeLight(light);
        }
	}

    /// <summary>
    /// Applies a whole lighting state at once, with no blending. The skybox is set by the caller,
    /// not here.
    /// </summary>
    private void setLight (Quaternion lightAngle, Quaternion lightAngle2, Color skyColorInput, Color dayAmbientColorInput, float dayAmbientIntensityInput, Color dayFogColorInput, Color dayLightMainColorInput, float dayLightMainIntensityInput) {
		light.transform.localRotation = lightAngle;
		dayLightMain.transform.localRotation = lightAngle2;
		RenderSettings.ambientLight = dayAmbientColorInput;
		RenderSettings.reflectionIntensity = dayAmbientIntensityInput;
		RenderSettings.fogColor = dayFogColorInput;
		lightMain.color = dayLightMainColorInput;
		lightMain.intensity = dayLightMainIntensityInput;
	}

	/// <summary>
	/// Resets both timers to their full durations and sets isDayTime, the sea and the skybox
	/// together.
	/// </summary>
	private void initialMapLight (bool isDayTimeInput, bool isLoopingInput) {
		isLooping = isLoopingInput;
		dayTimer = dayTime;
		nightTimer = nightTime;
		if(isDayTimeInput) {
			isDayTime = true;
            activeSeaWaterPlatfom(true);
            RenderSettings.skybox = daySkyMaterial;
			setLight(dayLightAngle, dayLightAngle2, daySkyColor, dayAmbientColor, dayAmbientIntensity, dayFogColor, dayLightMainColor, dayLightMainIntensity);
		}else{
			isDayTime = false;
            activeSeaWaterPlatfom(false);
            RenderSettings.skybox = nightSkyMaterial;
			setLight (nightLightAngle, nightLightAngle2, nightSkyColor, nightAmbientColor, nightAmbientIntensity, nightFogColor, nightLightMainColor, nightLightMainIntensity);
		}
	}

	/// <summary>
	/// Types 0 and 1 return to day, with and without looping; type 2 goes to night; any other value
	/// changes nothing. Under VR only isLooping is cleared and the lighting is left as it is.
	/// </summary>
	public void setDayNightCircle (int type) {
        if (Option.runVR) {
            // 虛擬實境不能用同步
            isLooping = false;
		} else {
            switch (type)
            {
                case 0: //updata syncgame
                    isLooping = true;
                    initialMapLight(true, true);
                    break;

                case 1: //update localgame
                    initialMapLight(true, false);
                    break;

                case 2: //training mode
                    initialMapLight(false, false);
                    break;
            }
        }
	}

	public void start () {
		started = true;
	}

	/// <summary>
	/// True only in the night state and only while isTransfering is not set.
	/// </summary>
	public bool isNight () {
		if (!isDayTime && !isTransfering) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// The parameter hides the isDayTime field, so this method reads only its argument and never
    /// updates the field.
    /// </summary>
    public void activeSeaWaterPlatfom(bool isDayTime)
    {
        if(isAdvancedDayNightTransfering)
        {
			if(seaWaterDayObject) seaWaterDayObject.SetActive(true);
            // The material is swapped on seaWaterDayPlatformPro even when seaWaterDayObject is the
            // plain or radar-map platform.
            if(seaWaterDayPlatformPro)
            {
                MeshRenderer meshRenderer = seaWaterDayPlatformPro.GetComponent<MeshRenderer>();
                if(meshRenderer)
                {
                    if (isDayTime)
                    {
                        meshRenderer.material = waterDay;
                    }
                    else
                    {
                        meshRenderer.material = waterNight;
                    }
                }
            }
		}
		else
        {
            if (isDayTime)
            {
				if(seaWaterDayObject) seaWaterDayObject.SetActive(true);
				if(seaWaterNightObject) seaWaterNightObject.SetActive(false);
            }
            else
            {
				if(seaWaterDayObject) seaWaterDayObject.SetActive(false);
				if(seaWaterNightObject) seaWaterNightObject.SetActive(true);
            }
        }
    }

	//Remove the objects.
	private void removeObjects () {
		// Walks the active GameObjects from the end of the array and destroys each one whose name
		// contains "stellframe" as a case-sensitive substring. Destroy takes effect after the
		// current frame.
		GameObject[] gos = FindObjectsOfType<GameObject> ();
		for (int i = gos.Length - 1; i >= 0; i--) {
			GameObject go = gos [i];
			if(go != null) {
				if( go.name.Contains("stellframe")) {
					Destroy( go );
				}
			}
		}
	}

}
