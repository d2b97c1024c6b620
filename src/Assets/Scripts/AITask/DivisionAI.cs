using System.Collections.Generic;
using UnityEngine;

// The armour division of a computer player: new units gather in a forming company, which sets off
// for the division's target once it is full; the infantry companies follow the same target
public class DivisionAI : MonoBehaviour
{
    public int companySize = 5;            //units a company waits for before it attacks
    public CorpsAI corpsAI;            //the corps commander
    public Transform divisionTarget;            //where the division attacks
    public List<CompanyAI> companies = new List<CompanyAI>();            //the division's companies

    private CompanyAI formingCompany;            //the company still gathering its units

    public void addUnit(GameObject input)            //a new unit joins the forming company
    {
        if (formingCompany == null)
        {
            formingCompany = corpsAI.createCompany(CompanyType.Armor, this);
            companies.Add(formingCompany);
        }
        formingCompany.addUnit(input);

        if (formingCompany.getReserveTeamNum() + formingCompany.activeTeam.Count >= companySize)            //full: the company attacks
        {
            formingCompany.regroup();
            formingCompany.companyOrder(divisionTarget);
            formingCompany = null;
        }
    }

    public void divisionOrder(Transform target)            //the attacking companies go for a new target; the lost ones are dissolved
    {
        divisionTarget = target;
        for (int i = companies.Count - 1; i >= 0; i--)
        {
            if (companies[i] == formingCompany) continue;

            companies[i].checkActiveTeam();
            if (companies[i].activeNum == 0)
            {
                Destroy(companies[i]);
                companies.RemoveAt(i);
                continue;
            }
            companies[i].companyOrder(target);
        }
    }

    public List<GameObject> releaseTeam()            //hand over all the division's units (to the hero company)
    {
        List<GameObject> team = new List<GameObject>();
        for (int i = 0; i < companies.Count; i++)
        {
            companies[i].regroup();
            team.AddRange(companies[i].activeTeam);
            Destroy(companies[i]);
        }
        companies.Clear();
        formingCompany = null;
        return team;
    }
}
