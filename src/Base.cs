/*
 * Runs one building on the map: its race, type, level and troop count. While the game plays,
 * factories add troops over time and towers fire arrows at the nearest unit of another race. A
 * base can send half its troops out as a unit, and an arriving unit either reinforces it or fights
 * it, possibly capturing it. Troop writes update the label, notify Game and toggle the shield
 * blink; level changes raise onLevelChanged; race changes raise onRaceChanged and the static AI
 * event. Select and UnSelect link a player's base to the marker, move path and upgrade button.
 */
using UnityEngine;
using System;


/// <summary>
/// Base type.
/// can grow troops
/// can shoot troops
/// can defend troops
/// </summary>
public class Base : MonoBehaviour
{
    int m_level = 0;
    public int _StartLevel = 0;
    public int _StartTroops;

    public eBaseType _Type;
    public eRace _Race;

    public GameObject _Shield;
    public Transform _ShieldPivot;
    public TextMesh _TroopsNoText;
    public Transform _Spawn;
    public Transform _Gate;
    public RankBanner _RankBanner;
    public GameObject _BuildingModel;
    public float _ShootRange = 10.0f;


    private int _troops = 1;
    private RaycastHit hitInfo = new RaycastHit();
    private bool m_selected;
    private UnitLevel[] m_unit_levels;
    private UnitLevel m_current_unit_level;
    private float m_life_clock = 0.0f;
    private float m_shoot_clock = 0.0f;
    private bool m_play = false;
    private GameObject selector;
    private TroopsShield troops_shield;

    public Action<int> onLevelChanged;
    public Action<eRace> onRaceChanged;

    /// <summary>
    /// Every write, including += and -=, runs this setter, so the label, Game.singleton and
    /// troops_shield must exist before the first write.
    /// </summary>
    public int _Troops
    {
        get
        {
            return _troops;
        }
        set
        {
            _troops = value;
            _TroopsNoText.text = _troops.ToString();
            
            Game.singleton.TroopsChanged();
            onTroopsChange();
        }
    }

    public int _Level
    {
        get
        {
            return m_level;
        }

        set
        {
            m_level = value;            

            if (onLevelChanged != null)
                onLevelChanged(m_level);

        }
    }

    #region delegates
    void Start()
    {
        // Fetched before any troop or level write in Start, since ChangeType can already spend
        // troops and the troop setter uses troops_shield.
        troops_shield = _ShieldPivot.GetComponent<TroopsShield>();
        
        // The level is set first so ChangeType picks the unit level entry for _StartLevel;
        // ChangeRace then tells listeners, AI included, the starting owner.
        _Level = _StartLevel;
        ChangeType(_Type);
        ChangeRace(_Race);
        
        _Troops = _StartTroops;

        // random life start
        m_life_clock = UnityEngine.Random.Range(-2.0f, 0.0f);
    }

    void OnEnable()
    {
        Game.onGameStart += onGameStart;
        

        Game.onGameWon += onGameEnd;
        Game.onGameOver += onGameEnd;



        // RankBanner and TroopsShield follow level and race through these delegates; OnDisable
        // removes the same handlers.
        onLevelChanged += _RankBanner.onLevelChanged;
        onRaceChanged += _RankBanner.onRaceChanged;
        onRaceChanged += EventRaceChanged;

        TroopsShield ts = _ShieldPivot.GetComponent<TroopsShield>();
        onRaceChanged += ts.onRaceChanged;
        onLevelChanged += ts.onLevelChanged;
    }

    void OnDisable()
    {
        Game.onGameStart -= onGameStart;
        
        Game.onGameWon -= onGameEnd;
        Game.onGameOver -= onGameEnd;

        
        onLevelChanged -= _RankBanner.onLevelChanged;
        onRaceChanged -= _RankBanner.onRaceChanged;
        onRaceChanged -= EventRaceChanged;

        TroopsShield ts = _ShieldPivot.GetComponent<TroopsShield>();
        onRaceChanged -= ts.onRaceChanged;
        onLevelChanged -= ts.onLevelChanged;
    }

    

    void onGameStart()
    {
        m_play = true;
    }

    

    void onGameEnd()
    {
        m_play = false;
    }
    #endregion

    private void Update()
    {
        if ( !m_play )
            return;
        HandleGrow();
        HandleShoot();
    }

    #region Events
    void onTroopsChange()
    {
        // The shield blinks while an upgrade is affordable with a troop to spare, under the
        // default level cap of 10.
        if (isUpgradeReady())
        {
            troops_shield.EnableBlink();
        }
        else
        {
            troops_shield.DisableBlink();
        }
    }
        
    
    #endregion

    #region Selecting
    /// <summary>
    /// Check if base can be selected
    /// </summary>
    /// <returns></returns>
    public bool canUserSelect()
    {
        // Only a base of the player's race that is not already selected qualifies.
        if (!Game.singleton.isPlayerRace(_Race))
            return false;

        if (m_selected)
            return false;

        return true;
    }

    public void Select()
    {
        selector = Commons._Singleton.GetSelectorMarker();
        selector.SetActive(true);
        selector.transform.position = transform.position;

        m_selected = true;

        MovePath.singleton.SetSource(_Gate.transform.position, transform.position, _Gate.transform.forward);

        // UnSelect removes this handler, and the click handler also checks m_selected, so upgrade
        // clicks reach only the selected base.
        GameMenuSystem.singleton.onClickButton += OnGUIButton;

        if (Game.onBaseSelected != null)
            Game.onBaseSelected(this);
    }

    public void UnSelect()
    {
        m_selected = false;

        GameMenuSystem.singleton.onClickButton -= OnGUIButton;

        selector.SendMessage("HideMe", SendMessageOptions.DontRequireReceiver);

        if (Game.onBaseUnselected != null)
            Game.onBaseUnselected(this);
    }
    #endregion

    void OnGUIButton(eButtonID id, GameObject sender)
    {
        if (id == eButtonID.UpgradeButton)
            if (m_selected)
                Upgrade();
    }

    public void Upgrade()
    {
        // At max level, or short of the price, nothing happens: no effect and no cost.
        if (_Level >= Commons._Singleton.MaxLevel || _Troops < m_current_unit_level.UpgradePrice)
            return;

        GameObject nfx = (GameObject)Instantiate(Commons._Singleton._BaseUpgradeFx, transform.position, Quaternion.AngleAxis(-90, Vector3.right) );
        GameObject.Destroy(nfx, 3.0f);

        // ChangeLevel checks the price again and deducts the price of the level being left.
        ChangeLevel(_Level + 1);
        Sfx.singleton.PlayUpgradeFight();
    }

    public void Target()
    {
        if (!Game.singleton.isPlayerRace(_Race))
        {
        }
    }

    void HandleGrow()
    {
        if (_Race == eRace.None)
            return;

        if (_Type == eBaseType.Factory)
        {
            // m_life_clock starts between -2 and 0 seconds in Start, staggering factories; a troop
            // comes every half GrowTime, so GrowTime 2 gives one a second.
            m_life_clock += Time.deltaTime;
            if (m_current_unit_level != null)
            {
                if (m_life_clock >= (m_current_unit_level.GrowTime * 0.5f))
                {
                    m_life_clock = 0;
                    // Below MaxTroops a troop is added; above it, as after reinforcements, one
                    // drains per tick until the cap is reached.
                    if (_Troops < m_current_unit_level.MaxTroops)
                        _Troops += 1;
                    if (_Troops > m_current_unit_level.MaxTroops)
                        _Troops -= 1;
                }
            }
        }
    }

    /// <summary>
    /// A tower of a race fires _TowerShootSpeed[_Level] arrows a second at the nearest unit of
    /// another race within _ShootRange.
    /// </summary>
    void HandleShoot()
    {
        if (_Type != eBaseType.Tower || _Race == eRace.None)
            return;

        // _TowerShootSpeed 2 at the current level means one arrow every 0.5 s. The clock resets
        // only when a target is found, so an idle tower fires as soon as a unit enters range.
        m_shoot_clock += Time.deltaTime;
        if (m_shoot_clock < 1.0f / Commons._Singleton._TowerShootSpeed[_Level])
            return;

        Unit target = null;
        // Starting from the range admits only units within _ShootRange; at equal distance the
        // later unit in the list wins.
        float nearest = _ShootRange;
        foreach (Unit u in Game.singleton.units)
        {
            float d = Vector3.Distance(transform.position, u.transform.position);
            if (u._Race != _Race && d <= nearest)
            {
                nearest = d;
                target = u;
            }
        }
        if (target == null)
            return;

        m_shoot_clock = 0.0f;
        // Arrow and unit prefabs are indexed by the race's enum value.
        GameObject arrow = (GameObject)Instantiate(Commons._Singleton._ArrowPrefabs[(int)_Race], transform.position, Quaternion.identity);
        arrow.GetComponent<Arrow>().SetTarget(target.gameObject);
    }

    public void SendTroops(Base destination_base)
    {
        if (_Troops < 2)
            return;


        // A random horizontal offset of up to one unit keeps spawned units from overlapping at the
        // gate.
        Vector3 r = UnityEngine.Random.onUnitSphere;
        r.y = 0.0f;
        // Mathf.RoundToInt sends .5 to the even neighbour: 3 troops send 2, 5 send 2, 7 send 4;
        // with the check above at least one troop stays.
        int n = Mathf.RoundToInt(_Troops * 0.5f );
        GameObject u = (GameObject)Instantiate(Commons._Singleton.UnitPrefabs[(int)_Race], _Gate.position + r, _Gate.rotation);
        var agent = u.GetComponent<NavMeshAgent>();
        var unit = u.GetComponent<Unit>();
        
        if (agent)
        {
            agent.velocity = _Gate.forward * 10.0f;
            if( destination_base )
                agent.destination = destination_base._Gate.position;
            unit.TroopsNo = n;
            unit.Target = destination_base;
            unit.SetRace(_Race);
            Sfx.singleton.PlayAttack();
        }

        _Troops -= n;
    }

    public void DeployTroops(Unit unit)
    {

        if (unit._Race == _Race)
        {
            // friendly troops
            _Troops += unit.TroopsNo;

        }
        else
        {
            // enemy
            GameObject nfx = (GameObject)Instantiate(Commons._Singleton._FightFx);
            nfx.transform.position = transform.position;
            GameObject.Destroy(nfx, 3.0f);

            
            // 10 attacking troops against a defense ratio of 2 deal 5; a fractional result is
            // floored.
            int defense_damage = Mathf.FloorToInt( unit.TroopsNo / Commons._Singleton.GetDefenseRatio(_Type, _Level) );

            // Exactly zero leaves the base neutral. Past zero the attacker takes it with the
            // surplus, e.g. 3 defenders hit for 5 leaves 2 for the attacker. The race changes before
            // the troops are written and they are never negative, so Game does not count the old
            // owner out while it still has troops, nor twice.
            if (defense_damage > _Troops)
            {
                // captured
                ChangeRace(unit._Race);
                _Troops = defense_damage - _Troops;
            }
            else
                _Troops -= defense_damage;

            if (_Troops == 0)
            {
                ChangeRace(eRace.None);
            }
            Sfx.singleton.PlayMeleeCombat();
        }
    }

    /// <summary>
    /// Raises the instance event (banner, shield, material) before the static AI event that every
    /// AI receives.
    /// </summary>
    void ChangeRace(eRace new_race)
    {
        this._Race = new_race;

        if (onRaceChanged != null)
            onRaceChanged(_Race);

        if (AI.onBaseRaceChanged != null)
            AI.onBaseRaceChanged(this);
    }

    public void EventRaceChanged(eRace race)
    {
        _BuildingModel.renderer.material = Commons._Singleton.GetBuildingMaterial(_Type, _Race);

    }

    void ChangeType(eBaseType new_type)
    {
        m_unit_levels = null;
        m_current_unit_level = null;
        if (new_type == eBaseType.Factory)
        {
            m_unit_levels = Commons._Singleton.FactoryLevels;
        }
        if (new_type == eBaseType.Tower)
        {
            m_unit_levels = Commons._Singleton.TowerLevels;
        }
        if (new_type == eBaseType.Lab)
        {
            m_unit_levels = Commons._Singleton.LabLevels;
        }

        // Clamped so a level past the table reuses its last entry.
        m_current_unit_level = m_unit_levels[Mathf.Clamp(_Level, 0, m_unit_levels.Length - 1)];
        ChangeLevel(_Level);
    }



    void ChangeLevel(int new_level)
    {
        if (m_current_unit_level == null)
            return;

        // Checked here as well because ChangeType calls this directly, not only Upgrade.
        if (_Troops < m_current_unit_level.UpgradePrice)
            return;


        // The price is read before m_current_unit_level moves, so the level being left is paid
        // for: price 10 at level 0 with 25 troops leaves 15 at level 1.
        int upgrade_price = m_current_unit_level.UpgradePrice;
        _Level = new_level;
        if( m_unit_levels != null )
            m_current_unit_level = m_unit_levels[Mathf.Clamp(_Level, 0, m_unit_levels.Length - 1)];
        _Troops -= upgrade_price;
    }

    public bool isUpgradeReady(int max_level=10)
    {
        // Needs one troop beyond the price, e.g. price 10 needs 11, and a level under both
        // MaxLevel and max_level.
        if (_Troops >= m_current_unit_level.UpgradePrice + 1)
        {
            if (_Level < Commons._Singleton.MaxLevel)
            {
                if (_Level < max_level)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        return false;
    }

    public UnitLevel GetUpgradeLevel()
    {
        return m_current_unit_level;
    }


    /// <summary>
    /// Inspector context menu action that applies the current _Race to the shield and building
    /// material without running the game.
    /// </summary>
    [ContextMenu("Update Race")]
    void EditorUpdateRace()
    {
        TroopsShield shield = gameObject.GetComponentInChildren<TroopsShield>();
        shield.onRaceChanged(_Race);
        _BuildingModel.renderer.material = Commons._Singleton.GetBuildingMaterial(_Type, _Race);
    }
}
