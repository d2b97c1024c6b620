/*
 * Keeps the same cooldown bookkeeping as the button version for a player with no UI: four fixed
 * slots, no sliders or highlighters. setPlayer binds the AirSupport on the player's own
 * GameObject, and FixedUpdate counts down only once it is set. registerNewButton fills slots in
 * order from talent data. clickButton casts at a target and starts the slot's cooldown only if the
 * slot is ready. getAirSupportButtonNum lets a caller find a ready slot for a given support type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class ShortCastAI : MonoBehaviour
{
    public PlayerManager playerManager;
    public string playerId = string.Empty;
    public string teamId = string.Empty;
    public AirSupport airSupport;

    public List<bool> created = new List<bool>();
    public List<bool> actived = new List<bool>();
    public List<float> cooldowns = new List<float>();
    public List<float> cooldownTimers = new List<float>();

    public int[] airSupportTypes = new int[4]; // just number 4 regardless of talent size

    public int activeButtonNum;

    private void Awake()
    {
        for (int i = 0; i < 4; i++)
        {
            // Cooldown is 0 until registerNewButton sets the talent's value; slots start active.
            this.cooldowns.Add(0f);
            this.cooldownTimers.Add(0);
            this.created.Add(false);
            this.actived.Add(true);
        }
    }

    void FixedUpdate()
    {
        if (this.airSupport)
        {
            for (int i = 0; i < 4; i++)
            {
                if (this.created[i] && this.cooldownTimers[i] > 0f)
                {
                    this.actived[i] = false;
                    this.cooldownTimers[i] -= Time.fixedDeltaTime;

                    if (this.cooldownTimers[i] <= 0f)
                    {
                        this.actived[i] = true;
                        // Clamped to zero, so a finished timer never stays negative.
                        this.cooldownTimers[i] = 0f;
                    }
                }
            }
        }
    }

    public void setPlayer(PlayerManager pm)
    {
        this.playerManager = pm;

        this.playerId = pm.playerId;
        this.teamId = pm.teamId;

        // Looks on the player object itself, not its children.
        this.airSupport = this.playerManager.transform.GetComponent<AirSupport>();
        this.airSupport.playerId = this.playerId;
        this.airSupport.teamId = this.teamId;
        this.airSupport.setInfo(this.playerManager);
    }

    private void registerButton(int num)
    {
        this.created[num] = true;

        this.activeButtonNum++;
    }

    public void registerNewButton(int talentId)
    {
        TalentDataSet td = UnitData.ud.getTalentData(talentId);

        // registerButton increments activeButtonNum, so the new slot is activeButtonNum - 1: the
        // first talent goes into index 0.
        this.registerButton(this.activeButtonNum);

        this.airSupportTypes[this.activeButtonNum - 1] = td.airSupportType;

        this.cooldowns[this.activeButtonNum - 1] = td.airSupportCoolDownTime;
    }

    private void freezeButton(int num)
    {
        this.cooldownTimers[num] = this.cooldowns[num];
    }

    private void abilityTriggered(int num)
    {
        this.freezeButton(num);
        this.actived[num] = false;
    }

    public bool clickButton(int num, Vector3 targetPos)
    {
        // Returns false and casts nothing while the slot is cooling down.
        if (this.actived[num])
        {
            this.callAirSupport(this.airSupportTypes[num], targetPos);
            this.activeCoolDown(num);
            return true;
        }

        return false;
    }

    // call airsupport without using button
    public void callAirSupport(int input, Vector3 targetPos)
    {
        this.airSupport.airSupportType = input;
        this.airSupport.castToGround(targetPos);
    }

    public void activeCoolDown(int num)
    {
        this.abilityTriggered(num);
    }

    public int getAirSupportButtonNum(int input)
    {
        // Returns the lowest ready slot holding the type, or -1. Unfilled slots keep type 0 and
        // start active, so a search for 0 can return one of them.
        for (int i = 0; i < this.airSupportTypes.Length; i++)
        {
            if (this.airSupportTypes[i] == input && this.actived[i] == true)
            {
                return i;
            }
        }

        return -1;
    }
}
