/*
 * Scales a raw damage value by a fixed multiplier, chosen from the target's armor type and the
 * hit's BultType, then truncates the result to int. Negative input returns 0. An armor type
 * outside the four handled ones returns the damage unchanged, while an unlisted hit type under a
 * handled armor returns 0.
 */
using UnityEngine;

public class DamageFormula : MonoBehaviour {

	public static int Damage(int type,int damage,int armorType){
		int reduceDmg = damage;
		if (reduceDmg < 0)
			reduceDmg = 0;
		else {
			if(armorType == (int)ArmorType.Lightly_Armor){
				switch(type){
				case (int)BultType.Solider:
					reduceDmg = (int)((float)reduceDmg);
					break;
				case (int)BultType.Light:
					reduceDmg = (int)((float)reduceDmg * 1.2f);
					break;
				case (int)BultType.Huge:
					reduceDmg = reduceDmg;
					break;
				default:
					reduceDmg = 0;
					break;
				}
			}
			else if(armorType == (int)ArmorType.Medium_Armor){
				switch(type){
				case (int)BultType.Solider:
					reduceDmg = (int)((float)reduceDmg * 0.7f);
					break;
				case (int)BultType.Light:
					reduceDmg = reduceDmg;
					break;
				case (int)BultType.Huge:
					reduceDmg = (int)((float)reduceDmg * 0.7f);
					break;
				default: 
					reduceDmg = 0;
					break;
				}
			}
			else if(armorType == (int)ArmorType.Heavy_Armor){
				switch(type){
				case (int)BultType.Solider:
					reduceDmg = (int)((float)reduceDmg * 0.5f);
					break;
				case (int)BultType.Light:
					// 15 light damage on heavy armor gives 11.25, which the int cast truncates to
					// 11.
					reduceDmg = (int)((float)reduceDmg * 0.75f);
					break;
				case (int)BultType.Huge:
					reduceDmg = (int)((float)reduceDmg * 2f);
					break;
				default:
					reduceDmg = 0;
					break;
				}
			}
			else if(armorType == (int)ArmorType.Building_Armor){
				switch(type){
				case (int)BultType.Solider:
					reduceDmg = (int)((float)reduceDmg * 1f);
					break;
				case (int)BultType.Light:
					reduceDmg = (int)((float)reduceDmg * 0.5f);
					break;
				case (int)BultType.Huge:
					reduceDmg = (int)((float)reduceDmg * 1.25f);
					break;
				// Explosive is matched only under building armor; under the other three armors it
				// reaches default and deals 0.
				case (int)BultType.Explosive:
					reduceDmg = (int)((float)reduceDmg * 1f);
					break;
				default:
					reduceDmg = 0;
					break;
				}
			}
		}
		return reduceDmg;
	}
}
