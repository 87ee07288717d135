/*
 * Drives one race's bases, making a move at random intervals while the game is running. Its list
 * of owned bases follows the static onBaseRaceChanged event, which each Base raises when its race
 * changes. At each decision the bases are sorted into those that can upgrade, reach an empty base
 * or reach an enemy. A weighted draw then picks one available action, or doing nothing, and a
 * random qualifying base carries it out through its Base methods. Upgrade and growth moves raise
 * the attack weight toward _AttackMax.
 */
using UnityEngine;
using System.Collections.Generic;



public class AI : MonoBehaviour
{
    public eRace _Race;
    [Header ("Config")]
    public float _MoveDecisionInterval = 4.0f;
    public int _MaxUpgradeLevel = 2;
    

    [Header("Weights")]
    public float _UpgradeWeight = 1.0f;
    public float _GrowWeight = 1.0f;
    public float _AttackWeight = 1.0f;
    public float _EmptyWeight = 1.0f;

    [Header("Attack Modifiers")]
    public float _AttackMax = 2.0f;
    public float _AttackIncrease = .1f;

    /// <summary>
    /// Troop count a base needs before sending troops. Each check adds an offset from -5 to 4, so
    /// the default 20 asks for anywhere from 15 to 24.
    /// </summary>
    public int _TroopsNoTreshold = 20;


    public enum eStrategy
    {
        none,
        growth,
        attack,
        reinforce,
        upgrade
    } 

    private float move_decision_timer;
    private float half_move_decision_interval;
    private bool play;

    /// <summary>
    /// AICost of every base currently of _Race; the three lists below are rebuilt from it on each
    /// decision.
    /// </summary>
    List<AICost> bases = new List<AICost>();
    List<AICost> bases_ready_to_upgrade = new List<AICost>();
    List<AICost> bases_ready_to_grow = new List<AICost>();
    List<AICost> bases_ready_to_attack = new List<AICost>();

    /// <summary>
    /// Static, so every AI instance hears every base's race change and filters by its own _Race.
    /// </summary>
    public static System.Action<Base> onBaseRaceChanged;
    WeightedRandom WagiStrategii;

    // Use this for initialization
    void Start ()
    {
        WagiStrategii = new WeightedRandom();
        half_move_decision_interval = _MoveDecisionInterval * 0.5f;
        // The first decision waits the full interval; later ones come after a random 0.5 to
        // _MoveDecisionInterval seconds.
        move_decision_timer = _MoveDecisionInterval;
    }

    void OnEnable()
    {
        Game.onGameStart  += evEnableAI;
        Game.onGameResume += evEnableAI;
        Game.onGamePause  += evDisableAI;
        Game.onGameWon    += evDisableAI;
        Game.onGameOver   += evDisableAI;

        onBaseRaceChanged += EvOnBaseRaceChanged;
    }

    void OnDisable()
    {
        Game.onGameStart -= evEnableAI;
        Game.onGameResume -= evEnableAI;
        Game.onGamePause -= evDisableAI;
        Game.onGameWon -= evDisableAI;
        Game.onGameOver -= evDisableAI;

        onBaseRaceChanged -= EvOnBaseRaceChanged;
    }

    void evEnableAI()
    {
        play = true;
    }

    void evDisableAI()
    {
        play = false;
    }

    // Update is called once per frame
    void Update ()
    {
        // Set by the game start, resume, pause, won and over events, so nothing happens before
        // start fires.
        if ( !play )
            return;

        move_decision_timer -= Time.deltaTime;
        if( move_decision_timer < 0 )
        {
            move_decision_timer = Random.Range(0.5f, _MoveDecisionInterval);
            DecisionTick();
        }
        
	}

    void DecisionTick()
    {
        if (bases.Count == 0)
            return;

        bases_ready_to_upgrade.Clear();
        for (int i = 0; i != bases.Count; i++)
        {
            // check if enough troops to upgrade
            if( bases[i].host.isUpgradeReady( _MaxUpgradeLevel ) )
                bases_ready_to_upgrade.Add( bases[i] );
        }

        // Refreshes each base's ally, empty and enemy lists, which the growth and attack checks
        // below read.
        for (int i = 0; i != bases.Count; i++)
            bases[i].UpdateCostLists();

        bases_ready_to_grow.Clear();
        for (int i = 0; i != bases.Count; i++)
        {
            if ( bases[i].isEmptyTargetAvailable() )
                bases_ready_to_grow.Add( bases[i] );
        }

        bases_ready_to_attack.Clear();
        for (int i = 0; i != bases.Count; i++)
        {
            if (bases[i].isAttackTargetAvailable())
                bases_ready_to_attack.Add(bases[i]);
        }

        // weights
        WagiStrategii.Clear();
        // Doing nothing is always a candidate, so a tick may pass even when actions exist; other
        // options join only when some base qualifies.
        WagiStrategii.AddValue(eStrategy.none.ToString(), _EmptyWeight);
        if (bases_ready_to_upgrade.Count > 0)
            WagiStrategii.AddValue(eStrategy.upgrade.ToString(), _UpgradeWeight);
        if (bases_ready_to_grow.Count > 0)
            WagiStrategii.AddValue(eStrategy.growth.ToString(), _GrowWeight);
        if (bases_ready_to_attack.Count > 0)
            WagiStrategii.AddValue(eStrategy.attack.ToString(), Mathf.Max(_AttackWeight, 0.0f));

        string ret = WagiStrategii.GetRandom();

        print("----------> " + ret);

        // The draw returns the chosen option's name, so each branch compares against the enum name
        // it was added with. Upgrading skips the troop threshold because isUpgradeReady already
        // checked the price.
        if (ret == eStrategy.upgrade.ToString())
        {
            int tar = Random.Range(0, bases_ready_to_upgrade.Count);
            bases_ready_to_upgrade[tar].host.Upgrade();
            IncreaseAttack();
        }
        if (ret == eStrategy.growth.ToString())
        {
            int tar = Random.Range(0, bases_ready_to_grow.Count);
            // A base short of the randomized threshold ends the tick without acting, and the
            // attack weight is not raised.
            if (bases_ready_to_grow[tar].host._Troops < _TroopsNoTreshold + Random.Range(-5, 5) )
                return;
            // Spread 2 picks the nearest or second nearest empty base by distance.
            Base b = bases_ready_to_grow[tar].getRandomEmpty(2);
            if (b != null)
                bases_ready_to_grow[tar].host.SendTroops(b);
            IncreaseAttack();
        }
        if (ret == eStrategy.attack.ToString())
        {
            int tar = Random.Range(0, bases_ready_to_attack.Count);
            if (bases_ready_to_attack[tar].host._Troops < _TroopsNoTreshold + Random.Range(-5, 5))
                return;
            Base b = bases_ready_to_attack[tar].getRandomEnemy(2);
            if (b != null)
                bases_ready_to_attack[tar].host.SendTroops(b);
        }
    }

    void IncreaseAttack()
    {
        // With the defaults 1.0, 0.1 and 2.0, ten upgrade or growth moves reach the cap.
        _AttackWeight = Mathf.Min(_AttackWeight + _AttackIncrease, _AttackMax);
    }

    /// <summary>
    /// Adds a base that turns to this AI's race and drops one it owned that turned elsewhere.
    /// Base.Start also calls ChangeRace, which is how starting bases reach this list.
    /// </summary>
    void EvOnBaseRaceChanged(Base _base)
    {
        AICost c = _base.GetComponent<AICost>();
        if (_base._Race == _Race)
            // now my
            bases.Add(c);
        else if (bases.Contains(c) )
            // no more mine
            bases.Remove(c);
        
    }    

    void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.EndVertical();
    }
    
	
}
