/*
 * Animates a crane that carries containers, one per cycle, to the refinery's target point and
 * keeps that refinery producing while containers remain. setRefinery links the refinery and starts
 * the first container at once. Each cycle runs stepTime.Length steps (branches exist for steps 1
 * to 9). startStep sets a step's duration and sound, and FixedUpdate lerps the hand, crane or
 * grasp between positions from translateContainer. After the last step it waits waitTime, then
 * pops the next container. An empty list stops the refinery. A missing or dead refinery calls
 * refineryOff, which resets the crane and drops the link.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContainerSystem : MonoBehaviour {
    public bool hasContainer = true;
    /// <summary>
    /// Containers still to move. They are taken from the end, so the last entry goes first, and the
    /// count at Start sets the pacing.
    /// </summary>
    public List<Transform> containerList = new List<Transform>();
    public Material[] containerMaterials;
    public Transform crane;
    public Transform craneHand;
    public Transform craneGrasp;
    public Vector3 containerOffset;
    public Transform currentTargetContainer;
    public Transform targetPoint;
    /// <summary>
    /// Seconds per step, indexed step - 1; its length is the number of steps run per container.
    /// </summary>
    public float[] stepTime;
    public Vector3 craneStartPos;
    public Vector3 craneEndPos;

    public Vector3 craneHandStartPos;
    public Vector3 craneHandEndPos;
    public Vector3 craneHandEndPos2;


    public Vector3 craneGraspStartPos;
    public Vector3 craneGraspEndPos;
    public Vector3 craneGraspEndPos2;

    public AudioSource craneAudio;
    public AudioSource craneHandAudio;
    public AudioSource craneGraspAudio;

    public AudioClip craneSound;
    public AudioClip craneHandSound;
    public AudioClip craneGraspSound;

    /// <summary>
    /// 0 means waiting between containers or idle; 1 and up is the step being animated.
    /// </summary>
    public int step;
    public float currentStepTime;
    public float currentStepTimer;
    public float waitTime = 10;
    public float waitTimer;
    public Refinery refinery;
    public UnitStatusControl refineryUnitStatus;
    public bool hasRefinery;
    private float factor;
    private Vector3 tempPos;
    private MeshRenderer meshRenderer;
    private Transform placedContainer;

    void Start () {
        craneStartPos = crane.localPosition;
        craneHandStartPos = craneHand.localPosition;
        craneGraspStartPos = craneGrasp.localPosition;
        addContainerMaterial();
        // Shares Config.RESOURCE_POINT_TIME among the containers after the first, because
        // setRefinery starts the first with no wait. It then subtracts the animation time, so
        // steps plus wait fill each share. Example: a time of 100 with 6 containers gives 20 each;
        // steps totalling 12 s leave a wait of 8 s.
        waitTime = Config.RESOURCE_POINT_TIME / (containerList.Count - 1);
        for (int i = 0; i < stepTime.Length; i++)
        {
            waitTime = waitTime - stepTime[i];
        }
    }
	
	void FixedUpdate () {
		// Runs only after setRefinery has linked a refinery and while containers remain; once
		// hasContainer turns false the system stays idle.
		if(hasContainer && hasRefinery)
        {
            if (refinery && refineryUnitStatus && !refineryUnitStatus.isDead)
            {
                if(step>0)
                {
                    if(currentStepTimer>0)
                    {
                        currentStepTimer = currentStepTimer - Time.fixedDeltaTime;
                        // Example: a 1 s step at a 0.02 s fixed step gives factor 0.02 on its
                        // first tick. The last tick can push factor past 1, which Vector3.Lerp
                        // clamps.
                        factor= (currentStepTime- currentStepTimer)/currentStepTime;
                        if(step == 1)
                        {
                            // Steps 1-3 bring the hand, crane and grasp over the container. Steps
                            // 4-5 pull it back, parented to the grasp. Steps 6-7 move it over the
                            // target point, and 8-9 release it and return the hand.
                            craneHand.localPosition = Vector3.Lerp(craneHandStartPos, craneHandEndPos, factor);
                        }
                        else if(step == 2)
                        {
                            crane.localPosition = Vector3.Lerp(craneStartPos, craneEndPos, factor);
                        }
                        else if (step == 3)
                        {
                            craneGrasp.localPosition = Vector3.Lerp(craneGraspStartPos, craneGraspEndPos, factor);
                        }
                        else if (step == 4)
                        {
                            craneGrasp.localPosition = Vector3.Lerp(craneGraspEndPos, craneGraspStartPos, factor);
                        }
                        else if (step == 5)
                        {
                            crane.localPosition = Vector3.Lerp(craneEndPos, craneStartPos, factor);
                        }
                        else if (step == 6)
                        {
                            craneHand.localPosition = Vector3.Lerp(craneHandEndPos, craneHandEndPos2, factor);
                        }
                        else if (step == 7)
                        {
                            craneGrasp.localPosition = Vector3.Lerp(craneGraspStartPos, craneGraspEndPos2, factor);
                        }
                        else if (step == 8)
                        {
                            craneGrasp.localPosition = Vector3.Lerp(craneGraspEndPos2, craneGraspStartPos, factor);
                        }
                        else if (step == 9)
                        {
                            craneHand.localPosition = Vector3.Lerp(craneHandEndPos2, craneHandStartPos, factor);
                        }

                    }
                    else
                    {
                        // A finished step advances. Past the last stepTime entry the cycle ends
                        // and the wait before the next container starts.
                        step = step + 1;
                        if (step<=stepTime.Length)
                        {
                            startStep(step);
                        }
                        else
                        {
                            step = 0;
                            waitTimer = waitTime;
                        }
                    }
                }
                else if(waitTimer>0)
                {
                    waitTimer = waitTimer - Time.fixedDeltaTime;
                }
                else if(containerList.Count>0)
                {
                    // Taking the last entry means the removal does not shift the rest of the list.
                    currentTargetContainer = containerList[containerList.Count - 1];
                    containerList.RemoveAt(containerList.Count - 1);
                    translateContainer(currentTargetContainer);
                }
                else
                {
                    // With no containers left, the system stops for good and tells the refinery to
                    // stop producing.
                    hasContainer = false;
                    stopWork();
                }
            }
            else
            {
                refineryOff();
            }
        }

	}

    /// <summary>
    /// Also switches the refinery to working. The container and target point are converted into
    /// each moving part's parent space. Only one axis is copied into otherwise unchanged start
    /// positions: x for the hand, z for the crane and grasp, and the grasp adds containerOffset.
    /// Example: a container at local x 4 with the hand starting at (0, 5, 0) gives craneHandEndPos
    /// (4, 5, 0).
    /// </summary>
    private void translateContainer(Transform input)
    {
        startWork();
        currentTargetContainer = input;
        tempPos = craneHand.parent.InverseTransformPoint(currentTargetContainer.position);
        craneHandEndPos = craneHandStartPos;
        craneHandEndPos.x = tempPos.x;
        tempPos = craneHand.parent.InverseTransformPoint(targetPoint.position);
        craneHandEndPos2 = craneHandStartPos;
        craneHandEndPos2.x = tempPos.x;
        tempPos = crane.parent.InverseTransformPoint(currentTargetContainer.position);
        craneEndPos = craneStartPos;
        craneEndPos.z = tempPos.z;
        tempPos = craneGrasp.parent.InverseTransformPoint(currentTargetContainer.position);
        craneGraspEndPos = craneGraspStartPos;
        craneGraspEndPos.z = tempPos.z;
        craneGraspEndPos = craneGraspEndPos + containerOffset;
        tempPos = craneGrasp.parent.InverseTransformPoint(targetPoint.position);
        craneGraspEndPos2 = craneGraspStartPos;
        craneGraspEndPos2.z = tempPos.z;
        craneGraspEndPos2 = craneGraspEndPos2 + containerOffset;
        startStep(1);
    }

    private void playCraneSound()
    {
        if(craneAudio && craneSound)
        {
            craneAudio.clip = craneSound;
            craneAudio.Play();
        }
    }

    private void playCraneHandSound()
    {
        if (craneHandAudio && craneHandSound)
        {
            craneHandAudio.clip = craneHandSound;
            craneHandAudio.Play();
        }
    }

    private void playCraneGraspSound()
    {
        if (craneGraspAudio && craneGraspSound)
        {
            craneGraspAudio.clip = craneGraspSound;
            craneGraspAudio.Play();
        }
    }

    private void destroyPlacedContainer()
    {
        if(placedContainer)
        {
            // The dropped container stays for 5 seconds before it is destroyed.
            Destroy(placedContainer.gameObject,5f);
        }
    }

    /// <summary>
    /// Destroys only a container still held in the cycle, because after step 8 it sits in
    /// placedContainer on its timed destroy. All three parts snap back to their start positions.
    /// </summary>
    private void resetCrane()
    {
        if(currentTargetContainer!=null)
        {
            Destroy(currentTargetContainer.gameObject);
        }
        step = 0;
        currentStepTimer =0;
        crane.localPosition = craneStartPos;
        craneHand.localPosition = craneHandStartPos;
        craneGrasp.localPosition = craneGraspStartPos;
    }

    private void startStep(int input)
    {
        step = input;
        // step is 1-based, so stepTime[0] times step 1, and translateContainer needs at least one
        // entry.
        currentStepTime = stepTime[step-1];
        currentStepTimer = currentStepTime;
        if (step == 1)
        {
            playCraneHandSound();
        }
        else if (step == 2)
        {
            playCraneSound();
        }
        else if (step == 3)
        {
            playCraneGraspSound();
        }
        else if (step == 4)
        {
            // From step 4 on, the container moves with the grasp.
            currentTargetContainer.parent = craneGrasp;
            playCraneGraspSound();
        }
        else if (step == 5)
        {
            playCraneSound();
        }
        else if (step == 6)
        {
            // The refinery door opens as the hand carries the container over and closes at step 9.
            openDoor();
            playCraneHandSound();
        }
        else if (step == 7)
        {
            playCraneGraspSound();
        }
        else if (step == 8)
        {
            // Handed back to this system and kept in placedContainer, so a later resetCrane no
            // longer destroys it.
            currentTargetContainer.parent = transform;
            placedContainer = currentTargetContainer;
            currentTargetContainer = null;
            playCraneGraspSound();
        }
        else if (step == 9)
        {
            closeDoor();
            playCraneHandSound();
            destroyPlacedContainer();
        }
    }

    private void addContainerMaterial()
    {
        for(int i=0;i< containerList.Count;i++)
        {
            addRandomMaterial(containerList[i]);
        }
    }

    private void addRandomMaterial(Transform input)
    {
        if(input)
        {
            meshRenderer = input.GetComponent<MeshRenderer>();
            if(meshRenderer)
            {
                // Random.Range with int bounds excludes the upper bound, so any index of the array
                // can be picked.
                meshRenderer.material= containerMaterials[Random.Range(0, containerMaterials.Length)];
            }
        }
    }

    private void openDoor()
    {
        if(refinery)
        {
            refinery.openDoor();
        }
    }

    private void closeDoor()
    {
        if (refinery)
        {
            refinery.closeDoor();
        }
    }
    /// <summary>
    /// Moves targetPoint onto the refinery's own target point and starts the first container
    /// immediately. containerList must hold at least one entry.
    /// </summary>
    public void setRefinery(Refinery input)
    {
        refinery = input;
        refineryUnitStatus = refinery.GetComponent<UnitStatusControl>();
        targetPoint.position = refinery.targetPoint.position;
        hasRefinery = true;
        currentTargetContainer = containerList[containerList.Count-1];
        containerList.RemoveAt(containerList.Count - 1);
        translateContainer(currentTargetContainer);
    }

    public void startWork()
    {
        if(refinery)
        {
            refinery.startWork();
        }
    }

    public void stopWork()
    {
        if (refinery)
        {
            refinery.stopWork();
        }
    }

    /// <summary>
    /// Leaves hasContainer set, so a later setRefinery resumes with the containers still in the
    /// list.
    /// </summary>
    public void refineryOff()
    {
        hasRefinery = false;
        refinery = null;
        refineryUnitStatus = null;
        resetCrane();
    }
}
