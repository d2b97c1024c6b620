/*
 * Tracks a building's health, armor and mana and works out its attack abilities from its child
 * turrets. Start copies the initial values into the current ones and scans the turrets; takeDamage
 * lowers health through the tool manager's damage formula and destroys the object at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingStatusControl : MonoBehaviour {
	public int 		currentHealth;
	public int 		initialHealth;
	public int 		maxHealth;

	public int 		currentArmor;
	public int	 	initialArmor;

	public int		currentMana;
	public int		initialMana;
	public int		maxMana;

	public bool		isDead;
	public float	guardrange;

    public int      armorType;

	public bool		attackGround;
	public bool		attackAir;

    public string   playerId;

    private float attackRange;
    private float attackDamage;
    private float attackSpeed;

    private Turret[] turrets;
    private Turret mainWeapon;

    ToolManager tm;


    void Awake()
    {
        tm = GameTool.getToolManager();
        turrets = GetComponentsInChildren<Turret>();
    }

	void Start () 
	{
		currentHealth 	= initialHealth;
		currentArmor 	= initialArmor;
		currentMana 	= initialMana;

        for(int i = 0; i < turrets.Length; i++)
        {
            Turret tur = turrets[i];
            if (tur.mainWeapon)
            {
                mainWeapon = tur;
            }
            // Target type 1 means ground, 2 air and 3 both. The main weapon is the last turret
            // flagged mainWeapon, and it supplies range, damage and shoot delay.
            if(tur.attackTargetType == 1 || tur.attackTargetType == 3)
            {
                attackGround = true;
            }
            if (tur.attackTargetType == 2 || tur.attackTargetType == 3)
            {
                attackAir = true;
            }
        }

        if (mainWeapon)
        {
            attackRange = mainWeapon.range;
            attackDamage = mainWeapon.getDamage();
            attackSpeed = mainWeapon.shootDelay;
        }
    }
	
	void Update ()
	{
	
	}

	public void takeDamage(int attackType, int d)
	{
		// Armor type adjusts the damage. At zero or below, the building is taken out of the
		// selection if it is selected and then destroyed, which needs an NFSelectedBuilding
		// component.
		currentHealth -= tm.CountDamage(attackType, d, armorType);
		if (currentHealth <= 0)
		{
            isDead = true;
            if (GetComponent<NFSelectedBuilding>().isSelected)
            {
                NFSelectManager.temp.objects.Remove(gameObject);
            }
            Destroy (gameObject);
		}
	}

    public float getAttackRange()
    {
        return attackRange;
    }
    public float getAttackDamage()
    {
        return attackDamage;
    }
    public float getAttackSpeed()
    {
        return attackSpeed;
    }

    public string getPlayerId()
    {
        return playerId;
    }
}
