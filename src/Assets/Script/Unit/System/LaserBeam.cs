using UnityEngine;

public class LaserBeam : MonoBehaviour {

	public Transform LaserFireEmitPointTrans;		// Transform of the Laser Point To use as emitter
	public ParticleSystem LaserFireCenterEmitter;	// Particle Emitter for the Center of the Laser (Attached to Laser Point)
	public Transform TargetHitTransform;			// Transform of Target Hit Particle Emitter To Follow Laser Target "The Impact Point"
	public ParticleSystem TargetHitEmitter;			// Particle Emitter For Target Hit "The Impact Point"
	public LineRenderer InnerLaserLineRender;		// Line Renderer For Inner Laser Beam
	public LineRenderer OuterLaserLineRender;		// Line Renderer For Outer Laser Beam
	public Color LaserBeamColor;	// Inspector Value To Change Laser Beam Primary Color
	public float InnerLaserStartWidth = 1f;			// Inner Laser Beam Starting Thickness Modifier
	public float InnerLaserEndWidth = 1f;			// Inner Laser Beam End Thickness Modifier
	public float OuterLaserStartWidth = 1f;			// Outer Laser Beam Starting Thickness Modifier
	public float OuterLaserEndWidth = 1f;			// Outer Laser Beam End Thickness Modifier
	public float LaserGrowSpeed = 1f;				// How Fast Laser Grows In Width
	public float innerLaserTileAmount = 1f;			// MainTexture Tiling Amount of Inner Laser
	private float innerLaserStartWidth = 1f;		// Starting Thickness of Laser Beam
	private float innerLaserEndWidth = 1f;			// Ending Thickness of Laser Beam
	public float outerLaserTileAmount = 1f;			// MainTexture Tiling Amount of Outer Laser
	private float outerLaserStartWidth = 1f;		// Starting Thickness of Laser Beam
	private float outerLaserEndWidth = 1f;			// Ending Thickness of Laser Beam
	private bool LaserCanFire;		// Used To Enforce One Firing Function
	private bool LaserFiring;		// Used To Enforce Continuous Firing
	public Transform CurrentTarget; // Current Target
	private AudioSource LaserFireSoundFX;	// Laser Firing Sound FX
	private bool LaserSoundPlayed;	// Used to Control SoundFX Playback
	public float FireSpeed = 20f;	// How fast The Ray is Fired
	private Vector3 targetHitPosition;	// Used To Hold Target Position
	private Vector3 laserStartPoint = Vector3.zero;			// Used To Hold Laser Beam Start
	private Vector3 laserEndPoint = Vector3.zero;			// Used To Hold Laser Beam End
	private float distanceToTarget;		// Used To Hold Distance To Target

	public bool OffsetMaterialTexture = true;		// Inspector Value to Turn On/Off Material Texture Offset (Animates The Texture)
	public float ScrollSpeed = 2.5f;	// How Fast To Scroll Material Texture On Laser

    private Turret turret;

    public void AssignNewTarget(Transform target) {
        if (CurrentTarget == null) {
            CurrentTarget = target;
            FireLaser();
        }
        else {
            CurrentTarget = target;
            StopLaserFire();
        }
    }

    public void FireLaser() {
        if (LaserCanFire) {
            // Setup Laser Colors
            InnerLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);
            OuterLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);

            LaserFireCenterEmitter.startColor = LaserBeamColor;
            TargetHitEmitter.startColor = LaserBeamColor;

            // Turn On Laser Start
            innerLaserStartWidth = 0f;
            innerLaserEndWidth = 0f;
            outerLaserStartWidth = 0f;
            outerLaserEndWidth = 0f;

            // Play FireSound FX
            if (LaserSoundPlayed == false) {
                LaserFireSoundFX.Play();
                LaserSoundPlayed = true;
            }

            // Anble Firing Flags
            LaserFiring = true;
            LaserCanFire = false;
        }
    }

    public void StopLaserFire() {
        LaserFireCenterEmitter.emissionRate = 0;
        LaserFiring = false;
        LaserSoundPlayed = false;
        CurrentTarget = null;
        LaserCanFire = true;
    }

    // Use this for initialization
    void Start () {
        turret = transform.parent.GetComponent<Turret>();

        LaserFireSoundFX = gameObject.GetComponent<AudioSource>();

        // Deactivation Everything
        if (LaserFireCenterEmitter != null) {
            LaserFireCenterEmitter.emissionRate = 0;
        }
        if (TargetHitEmitter != null) {
            TargetHitEmitter.emissionRate = 0;
        }
        if (InnerLaserLineRender != null) {
            InnerLaserLineRender.enabled = false;
        }
        if (OuterLaserLineRender != null) {
            OuterLaserLineRender.enabled = false;
        }

        LaserCanFire = true;
    }

	void FixedUpdate () {
		UpdateLaserBeam();
	}

    public void UpdateLaserBeamTiling() {
        InnerLaserLineRender.material.mainTextureScale = new Vector2(innerLaserTileAmount, 1f);
        OuterLaserLineRender.material.mainTextureScale = new Vector2(outerLaserTileAmount, 1f);
    }

	void UpdateLaserBeam () {

		// Set Starting Poin of Laser Beams To FireEmit Point
		laserStartPoint = LaserFireEmitPointTrans.position;
		
		// Check To See If Target Exists
		if(CurrentTarget != null && LaserFiring == true) {

			// Enable Center Emitter Burn
			LaserFireCenterEmitter.emissionRate = 10;

			// Smoothly Grow Start Width (Until Desired Set Variables)
			if(innerLaserStartWidth < InnerLaserStartWidth) {
				innerLaserStartWidth += (LaserGrowSpeed * Time.deltaTime);
			}
			
			// Smoothly Grow End Width (Until Desired Set Variables)
			if(innerLaserEndWidth < InnerLaserEndWidth) {
				innerLaserEndWidth += (LaserGrowSpeed * Time.deltaTime);
			}
			
			// Smoothly Grow Start Width (Until Desired Set Variables)
			if(outerLaserStartWidth < OuterLaserStartWidth) {
				outerLaserStartWidth += (LaserGrowSpeed * Time.deltaTime);
			}
			
			// Smoothly Grow End Width (Until Desired Set Variables)
			if(outerLaserEndWidth < OuterLaserEndWidth) {
				outerLaserEndWidth += (LaserGrowSpeed * Time.deltaTime);
			}
			
			// Set Line Renderer Widths
			InnerLaserLineRender.SetWidth(innerLaserStartWidth, innerLaserEndWidth);
			OuterLaserLineRender.SetWidth(outerLaserStartWidth, outerLaserEndWidth);
			
			// Turn On Laser Renderer
			if(InnerLaserLineRender.enabled == false) {
				InnerLaserLineRender.enabled = true;
			}
			
			// Turn On Laser Renderer
			if(OuterLaserLineRender.enabled == false) {
				OuterLaserLineRender.enabled = true;
			}
			
			// Setup Position Of Target (Cache Transform position for speed)
			targetHitPosition = CurrentTarget.position;
			
			// Check Distance To Object
			distanceToTarget = Vector3.Distance(laserEndPoint, targetHitPosition);
			
			// Check To See If Laser Has Arrived At Target
			if(distanceToTarget > 1f) {
				// Move The Ray into position Toward Target	
				laserEndPoint = Vector3.Lerp(laserEndPoint, targetHitPosition, FireSpeed * Time.deltaTime);
				TargetHitEmitter.emissionRate = 0;
			}
			else {
				// Point Is Equal
				laserEndPoint = targetHitPosition;
				
				// Set Position To Target
				TargetHitTransform.position = targetHitPosition;

				// Turn On TargetHitEmitter
				TargetHitEmitter.emissionRate = 10;
			}

			// Check To See If Material Is Set
			if(OffsetMaterialTexture == true) {
				// Animate Material Texture Offset (Make it look like its really flowing through the Laser)
				InnerLaserLineRender.material.SetTextureOffset("_MainTex", new Vector2((-Time.time * ScrollSpeed), 0f));
			}
		}
		else {
			// Turn Off The Renderer
			if(InnerLaserLineRender.enabled == true) { 
				InnerLaserLineRender.enabled = false;
			}
			if(OuterLaserLineRender.enabled == true) { 
				OuterLaserLineRender.enabled = false;
			}
			
			// Turn Off The FireCenter Emitter Burn
			LaserFireCenterEmitter.emissionRate = 0;

			// Turn Off Target Emitter Burn
			TargetHitEmitter.emissionRate = 0;

			// Reset Laser LERP
			laserEndPoint = laserStartPoint;
		}

		// Apply Laser Beam Render If There Is One
		if(InnerLaserLineRender != null) {
			// Set Position Of Line Renderer Points
			InnerLaserLineRender.SetPosition(0, laserStartPoint);
			InnerLaserLineRender.SetPosition(1, laserEndPoint);
		}

		// Apply Laser Beam Render If There Is One
		if(OuterLaserLineRender != null) {
			// Set Position Of Line Renderer Points
			OuterLaserLineRender.SetPosition(0, laserStartPoint);
			OuterLaserLineRender.SetPosition(1, laserEndPoint);
		}
	}

    public bool isFiring() {
        return LaserFiring;
    }
}
