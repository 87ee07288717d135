/*
 * Keeps, for one base, a cost entry for every other Base present when it initializes, and sorts
 * those entries into allies, empty bases and enemies by race on request. Move cost is
 * straight-line distance and fight cost the troop difference, both refreshed on each sort. AI
 * calls UpdateCostLists first, then asks whether empty or enemy targets exist and draws one near
 * the base.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class AICost : MonoBehaviour
{
       

    [Serializable]
    public class cCost
    {
        public float move_cost;
        public float fight_cost;
        public Base target;
    }

    bool initialized;

    [HideInInspector]
    public Base host;

    /// <summary>
    /// One entry per other base, filled in Init; the three lists below hold the same entry objects,
    /// so cost updates show through them.
    /// </summary>
    public List<cCost> costs = new List<cCost>();
    public List<cCost> enemies_costs = new List<cCost>();
    public List<cCost> allies_costs = new List<cCost>();
    public List<cCost> empty_costs = new List<cCost>();

    // Use this for initialization
    void Start () {
        Init();
    }	

    /// <summary>
    /// Runs once; UpdateCostLists also calls it, so an AI asking before Start still gets a filled
    /// table. Bases created after this call never enter the table.
    /// </summary>
    void Init()
    {
        if (initialized)
            return;

        host = gameObject.GetComponent<Base>();
        Base[] bases = GameObject.FindObjectsOfType<Base>();

        // make costs
        for (int i = 0; i != bases.Length; i++)
        {
            if (bases[i] == host)
                continue;
            cCost c = new cCost();
            c.target = bases[i];
            costs.Add( c );
        }
        UpdateMoveCosts();
        initialized = true;
    }

    public void UpdateCostLists()
    {
        Init();
        enemies_costs.Clear();
        allies_costs.Clear();
        empty_costs.Clear();
        // Same race is tested first, so only bases of another race reach the empty or enemy lists;
        // neutral goes to empty, all others to enemies.
        for (int i = 0; i != costs.Count; i++)
        {
            if (costs[i].target._Race == host._Race)
                allies_costs.Add(costs[i]);
            else if (costs[i].target._Race == eRace.None)
                empty_costs.Add(costs[i]);
            else
                enemies_costs.Add(costs[i]);
        }
        UpdateMoveCosts();
        UpdateFightCosts();
        PrepareEmptyAttack();
        PrepareAttack();
    }

    void UpdateMoveCosts()
    {
        for (int i = 0; i != costs.Count; i++)
        {
            costs[i].move_cost = Vector3.Distance(transform.position, costs[i].target.transform.position);
        }
    }

    void UpdateFightCosts()
    {
        for (int i = 0; i != costs.Count; i++)
        {
            // Positive when the host has more troops, e.g. 12 against 8 gives 4.
            costs[i].fight_cost = host._Troops - costs[i].target._Troops;
        }
    }

    public bool isEmptyTargetAvailable()
    {
        if (empty_costs.Count > 0)
            return true;
        return false;
    }

    public bool isAttackTargetAvailable()
    {
        if (enemies_costs.Count > 0)
            return true;
        return false;
    }

    void PrepareAttack()
    {
        if (enemies_costs.Count == 0)
            return;
    }

    void PrepareEmptyAttack()
    {
        if (empty_costs.Count == 0)
            return;
    }

    public Base getRandomEmpty(int spread)
    {
        if (empty_costs.Count == 0)
            return null;
        return getRandom(empty_costs, spread);
    }

    public Base getRandomEnemy(int spread)
    {
        if (enemies_costs.Count == 0)
            return null;
        return getRandom(enemies_costs, spread);
    }

    public Base getRandomAlly(int spread, bool nearest)
    {
        if (allies_costs.Count == 0)
        {

        }
        return null;
    }


    /// <summary>
    /// Sorts the given list in place by ascending distance, then picks at random among the first
    /// spread entries. With spread 2 and five targets, the result is the nearest or second nearest.
    /// With one target, it is always that one.
    /// </summary>
    Base getRandom(List<cCost> bases, int spread)
    {
        if (bases.Count == 0)
            return null;
        // sort by move cost
        bases.Sort(delegate (cCost A, cCost B)
        {
            // Returns the sign rather than casting the difference, so distances less than one unit
            // apart still order correctly.
            float f = A.move_cost - B.move_cost;
            if (f < 0)
                return -1;
            if (f > 0)
                return 1;
            return 0;
        });


        int j = UnityEngine.Random.Range(0, Mathf.Min( spread, bases.Count) );

        return bases[j].target;
    }


}
