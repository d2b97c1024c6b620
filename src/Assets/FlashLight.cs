/*
 * Drives a spotlight from the environment's day or night state. Awake resolves the light, switches
 * it off, sets its values by type, and disables the whole component in VR, when no
 * "EnvironmentTool" object exists, or when the type and quality test fails. Each frame Update
 * turns the light on at night and off by day. At night it either sweeps lightObject back and
 * forth, or, in searching mode, aims the light's parent at a unit supplied by ToolManager and
 * falls back to the sweep when none is found.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{
	//用於轉向物件.
	public Transform lightObject ;
	//實際光源物件.
	public Light light ;

	//探照燈類別 3號為搜索燈.
	public int type ;

	//採身(殺手用).
	public bool isWaving = false ;
	public float wavingAngle = 55;
	public float wavingTime = 3f ;
	float wavingTimer = 0f ;
	float halfWavingTime = 0f ;
	Quaternion wavingStartRotation ;
	Quaternion wavingEndRotation ;

    //[敵方]搜索姿態.
    public bool isSearching = false;
    public bool isSearchingAirUnits = false;
    public float searchingRange = 60f;
    public float searchingTime = 1f;
    public float searchingTimer = 0f;
    public UnitStatusControl targetUnit;

    //隊伍.
    public string teamId = "3";


    //environment
	EnvironmentTool environmentTool ;
	bool isOpen = false ;

	float factor = 0f;
	Quaternion temp;

    //搜索燈用.
    Transform mesh;
    Quaternion meshStartRotation;

    ToolManager tm;




	// Use this for initialization
	void Awake () {
        tm = GameTool.getToolManager();

		// Missing references fall back to a child named "Light" and to the first Light in the
		// children.
		if (lightObject == null) {
			lightObject = this.transform.Find ("Light");
		}
		if (light == null) {
			light = this.transform.GetComponentInChildren<Light> ();
		}

		if (light) {
			light.enabled = false;
        }

        if (Option.runVR)
        {
            this.enabled = false;
            return;
        }

        // If this object is not found the component disables itself, so Update never runs while
        // environmentTool is unset.
        GameObject parent = GameObject.Find("EnvironmentTool");
		if (parent) {
			
			//environment
			environmentTool = parent.GetComponent<EnvironmentTool>();
			isOpen = false;

			switch (type) {
		case 1:
			light.intensity = 3.5f;
			light.spotAngle = 125f;
			light.range = 25f;
			break;
		case 2:
			light.intensity = 3f;
			break;
		case 3:
			light.intensity = 3.5f;
            
            isWaving = true;
            isSearching = true;
            wavingAngle = 80;
            wavingTime = 32f ;
			break;

			}

            //不開啟低效能版本的強度2的探照燈. 省略空轉的電腦更新.
            if (type == 3 && QualitySettings.GetQualityLevel() >= 1 && (!isSearching || (!GameTool.isUnderUltraSetting() && Option.openSearchLight))) {
				
				//採身Init.
				if (isWaving) {
					// The sweep limits are the start yaw minus and plus wavingAngle; at 80 the
					// beam covers 160 degrees.
					Vector3 startRotation = lightObject.localRotation.eulerAngles;
					startRotation.y -= wavingAngle;
					wavingStartRotation = Quaternion.Euler(startRotation);
					startRotation.y += 2* wavingAngle;
					wavingEndRotation = Quaternion.Euler(startRotation);
					wavingTimer = wavingTime;
					halfWavingTime = wavingTime / 2f;
				}


                //[搜索燈]Init.
                if (isSearching)
                {
                    // Searching turns the light's parent, while the sweep turns lightObject.
                    mesh = light.transform.parent;
                    meshStartRotation = mesh.localRotation;
                }



            } else {
				// Types 1 and 2 reach this branch and stay off. Type 3 sets isSearching, so it
				// passes only with quality level 1 or higher, a setting below ultra, and
				// Option.openSearchLight.
				this.enabled = false;
				return;
			}

		} else {
			this.enabled = false;
			return;
		}

	}

	


	// Update is called once per frame
	void Update () {
		if (environmentTool.isNight()) {
			openLight ();
            //一般.
			if (!isSearching) {
                //採身.
				if (isWaving) {
					// wavingTimer counts down from wavingTime. Above half the beam moves from
					// start to end, and below half from end back to start, with each factor rising
					// from 0 to 1. With 32 seconds, a timer of 24 gives (32-24)/16 = 0.5, and a
					// timer of 8 gives (16-8)/16 = 0.5. At zero or below the timer resets and the
					// beam does not move that frame.
					if (wavingTimer > halfWavingTime) {
						factor = (wavingTime - wavingTimer) / halfWavingTime;
						temp = Quaternion.Lerp(wavingStartRotation, wavingEndRotation, factor);
						lightObject.localRotation = temp;
						wavingTimer -= Time.deltaTime ;
					} else if (wavingTimer > 0f) {
						factor = (halfWavingTime - wavingTimer) / halfWavingTime;
						temp = Quaternion.Lerp(wavingEndRotation, wavingStartRotation, factor);
						lightObject.localRotation = temp;
						wavingTimer -= Time.deltaTime ;
					} else {
						wavingTimer = wavingTime;
					}
                }
            }
            // 特別搜索中..
            else if(targetUnit && targetUnit.isReadyUnit(teamId) && tm.getDistanceHr(this.transform.position, targetUnit.transform.position) < searchingRange)
            {
                // The held target is kept while it is ready for this team and nearer than
                // searchingRange by tm.getDistanceHr.
                mesh.LookAt(targetUnit.transform);
            }
            // 無搜尋到目標, 則做待機旋轉.
            else 
            {
                targetUnit = tm.pickNearestSearchingUnit(this.transform, searchingRange, teamId, isSearchingAirUnits);
                if (targetUnit)
                {
                    mesh.LookAt(targetUnit.transform);
                }
                else
                {
                    // With no target the mesh returns to its start rotation, and the beam sweeps
                    // as it does in the non-searching case.
                    mesh.localRotation = meshStartRotation;


                    //採身.
                     if (isWaving) {
                        if (wavingTimer > halfWavingTime) {
                            factor = (wavingTime - wavingTimer) / halfWavingTime;
                            temp = Quaternion.Lerp(wavingStartRotation, wavingEndRotation, factor);
                            lightObject.localRotation = temp;
                            wavingTimer -= Time.deltaTime ;
                        } else if (wavingTimer > 0f) {
                            factor = (halfWavingTime - wavingTimer) / halfWavingTime;
                            temp = Quaternion.Lerp(wavingEndRotation, wavingStartRotation, factor);
                            lightObject.localRotation = temp;
                            wavingTimer -= Time.deltaTime ;
                        } else {
                            wavingTimer = wavingTime;
                        }
                    }

                }

            }

		} else {
			closeLight ();
		}
	}

	//Open the light.
	public void openLight () {
		// light.enabled is written only when the state changes, so repeated calls each frame do
		// nothing.
		if (!isOpen) {
			light.enabled = true;
			isOpen = true;
		}
	}

	//Close the light.
	public void closeLight () {
		if (isOpen) {
			light.enabled = false;
			isOpen = false;
		}
	}
}
