/*
 * Drives a LaserBeam from the parent Turret's targeting on each physics step. The root
 * UnitStatusControl gates everything, and a missing or dead unit stops the beam. A live, aimed
 * target within attackRange is handed to the beam. If canInterupt is set, the target is also
 * interrupted on every step it stays in range.
 */
using UnityEngine;

public class LaserLauncher : MonoBehaviour {
    public LaserBeam laserBeam;
    public bool canInterupt;
    
    private Turret turret;
    private UnitStatusControl unit;
    public float attackRange = 66f;

	// Use this for initialization
	void Start () {
        turret = transform.parent.GetComponent<Turret>();
        unit = transform.root.GetComponent<UnitStatusControl>();
	}
	
	void FixedUpdate () {
        if (unit == null || unit.isDead) {
            if (laserBeam.isFiring() || laserBeam.CurrentTarget != null) {
                laserBeam.StopLaserFire();
            }
        }
        else {
            if (turret) {
                if (turret.getAttackTargetUnitStatus() == null || turret.getAttackTargetUnitStatus().isDead || !turret.isTargetAimed()) {
                    if (laserBeam.isFiring() || laserBeam.CurrentTarget != null || (laserBeam.CurrentTarget && Vector3.Distance(transform.position, laserBeam.CurrentTarget.position) > attackRange)) {
                        laserBeam.StopLaserFire();
                    }
                }
                else {
                    if (turret.getAttackTarget() != laserBeam.CurrentTarget && Vector3.Distance(transform.position, turret.getAttackTarget().position) <= attackRange) {
                        // When the beam already has a different target, AssignNewTarget stops it
                        // and clears that target, so the beam only fires at the new one on the
                        // following step.
                        laserBeam.AssignNewTarget(turret.getAttackTarget());
                    }

                    if (canInterupt && turret.getAttackTargetUnitStatus().canBeInterupted() && Vector3.Distance(transform.position, turret.getAttackTarget().position) <= attackRange) {
                        turret.getAttackTargetUnitStatus().interupt();
                    }
                }
            }
            
        }
	}
}
