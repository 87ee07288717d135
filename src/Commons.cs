/*
 * Holds shared tuning tables, prefabs, materials and colours that other code reads through the
 * static _Singleton. Upgrade data and defence ratios are looked up by base type and level, and
 * building materials by base type and race index. Awake sets the instance, creates the one shared
 * target marker, sets the main camera's sort mode and fills the per-race unit layer table.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitLevel {
	
	public int   UpgradePrice;
	
	public int   MaxTroops;
	public int   MaxTroopsNext;
	
	public float GrowTime;
	
	
}

public class Commons: MonoBehaviour {

	static Commons singleton;

	public int MaxLevel;
	
	public UnitLevel[] FactoryLevels;
	public UnitLevel[] TowerLevels;
	public UnitLevel[] LabLevels;	
	
	public GameObject SelectionPrefab;
	public GameObject TargetPrefab;
	public GameObject[] UnitPrefabs;
	public GameObject[] _ArrowPrefabs;
	
	public Color[]    _BannerColors;
	
	public float[]  _FactoryDefenseRatio;
	public float[]  _TowerDefenseRatio;
	public float[]  _LabDefenseRatio;
	public float[]  _TowerShootSpeed;
		
	public Material[] _FactoryMaterials;
	public Material[] _TowerMaterials;
	public Material[] _LabMaterials;	
	
	public ParticleSystem _SoliderFootParticles;
	public GameObject _BaseUpgradeFx;
	public GameObject _FightFx;
	public GameObject _ArrowHit;
	
	GameObject target;

	//------------------------------------------------------------------------------------
	[HideInInspector]
	public int[]    _UnitLayers;
	//------------------------------------------------------------------------------------

	//------------------------------------------------------------------------------------
	public Color NormalButtonTextColor;
	public Color PushedButtonTextColor;
	public Color AlertButtonTextColor;

	
	//------------------------------------------------------------------------------------
	public static Commons _Singleton {
		// During play this returns the instance assigned in Awake. Outside play mode it looks up
		// the object named #Commons on every access, which throws if that object is absent.
		get {
			if (Application.isPlaying)
				return singleton;
			
			return GameObject.Find ("#Commons").GetComponent<Commons> ();
		}
	}


	//------------------------------------------------------------------------------------
	[ContextMenu ("Delete Save")]
	void DeleteSave () {
		
		// Clears every PlayerPrefs key.
		PlayerPrefs.DeleteAll ();		
	}
	
    void Awake() {
		singleton = this;		
			
		// The single target marker instance is created here and handed out by GetTargetMarker, so
		// every caller shares it.
		target = (GameObject)Instantiate (TargetPrefab);
		target.SetActive (false);
		
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
		// _UnitLayers is hidden from the Inspector, so it is sized here with one entry per race: 0
		// for no race, then red and blue; the other races stay on layer 0.
		_UnitLayers = new int[System.Enum.GetValues (typeof(eRace)).Length];
		_UnitLayers[(int)eRace.None] = 0;
		_UnitLayers[(int)eRace.Red] = LayerMask.NameToLayer ("UnitRed");
		_UnitLayers[(int)eRace.Blue] = LayerMask.NameToLayer ("UnitBlue");
		
	}

	//------------------------------------------------------------------------------------
	public float GetDefenseRatio (eBaseType _type, int level) {
		
		// level indexes the array directly, so it must lie within the table's length. Any other
		// base type gets 1.0.
		if (_type == eBaseType.Factory)
			return _FactoryDefenseRatio[level];

		if (_type == eBaseType.Tower)
			return _TowerDefenseRatio[level];

		if (_type == eBaseType.Lab)
			return _LabDefenseRatio[level];
			
		return 1.0f;
	}
	
	public Material GetBuildingMaterial (eBaseType _type, eRace _race)	{
		
		// The arrays are indexed by the race enum value, so each needs an entry for every race up
		// to the one passed.
		if (_type == eBaseType.Factory)
			return _Singleton._FactoryMaterials[(int)_race];

		if (_type == eBaseType.Tower)
			return _Singleton._TowerMaterials[(int)_race];

		if (_type == eBaseType.Lab)
			return _Singleton._LabMaterials[(int)_race];

		return null;
	}

	public UnitLevel [] GetUnitLevels (eBaseType _type) {
		
		if (_type == eBaseType.Factory)
			return _Singleton.FactoryLevels;
	
		if (_type == eBaseType.Tower)
			return _Singleton.TowerLevels;
	
		if (_type == eBaseType.Lab)
			return _Singleton.LabLevels;

		return null;		
	}


	public GameObject GetSelectorMarker () {
		// Unlike the target marker, each call creates a new selection marker, which the caller
		// owns.
		return (GameObject)Instantiate (SelectionPrefab);
	}

	public GameObject GetTargetMarker () {
		return target;
	}
		
}
