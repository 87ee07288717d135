/*
 * A marching troop group shows its count in a text mesh and reports enabling and disabling through
 * Game's static callbacks. Once it is within 2.5 units of its target's gate, it hands its troops
 * to that base and destroys itself.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    #region Public Variables

    [HideInInspector]
    public eRace _Race;

    public Transform _ShieldPivot;

    public Transform _Shield;

    public TextMesh _TroopsNoText;

    #endregion

    private int _troops_no;

    private Base _target;

    public int TroopsNo
    {
        get
        {
            return _troops_no;
        }
        set
        {
            _troops_no = value;

            // Every assignment refreshes the label, including the decrement in TakeDamage.
            _TroopsNoText.text = _troops_no.ToString();
        }
    }

    public Base Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    void Start() { }

    void OnEnable()
    {
        if (Game.onUnitCreated != null) Game.onUnitCreated(this);
    }

    void OnDisable()
    {
        if (Game.onUnitDestroyed != null) Game.onUnitDestroyed(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (Target == null)
            return;

        if ( Vector3.Distance( transform.position, Target._Gate.position ) < 2.5f )
        {
            _target.DeployTroops(this);

            Destroy( gameObject );

        }
    }

    public void TakeDamage()
    {
        // Each hit removes two troops. For example, 3 becomes 1, and the next hit gives -1, which
        // destroys the unit.
        TroopsNo -= 2;

        Sfx.singleton.PlayArrowCombat();
        
        if ( TroopsNo <= 0 )
            Destroy(gameObject);
    }

    public void SetRace( eRace race ) {
        _Race = race;
        TroopsShield myShield = _ShieldPivot.GetComponent<TroopsShield>();
        myShield.onRaceChanged( _Race );

        print( _Race );

        // The race value indexes the layer table, just as the shield uses it to index banner
        // colours.
        gameObject.layer = Commons._Singleton._UnitLayers[ (int)_Race ];
    }

}
