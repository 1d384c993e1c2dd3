/*
 * Spawns pitch prefabs as children of this object, at most one instance per pitch ID, and tints
 * the shared pitch base for each team. Awake picks the first pitch either at random from a
 * serialized list or from the pitch the player equipped. In the player-selected mode, later shop
 * changes spawn further pitches through the inventory's pitch event. In the main menu, a
 * randomised pitch category picks a new owned pitch and reports it through OnRandomPitchSelected.
 */
using System;
using System.Collections.Generic;
using Managers;
using Presage;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class PitchManager : SingletonMB<PitchManager> {

	public System.Action<PitchData> OnRandomPitchSelected { get; set; }
	
	public                ESelectionType       m_SelectionType;
	public                PitchBase            m_PitchBase;
	private               int                  m_CurrentID;
	[SerializeField] private           PitchData[]          m_RandomPitches;
	[SerializeField] private           List<Pitch>          m_Pitches;
	private           List<int>            m_SpawnedIDs;
	
	

	/* Persistent values */
	private const                                string c_PitchIndexPrefKey     = "pitchIndex";
	private const                                int    c_DefaultPitchIndex         = 0;
	public static PersistentVariable<int>         s_PersistentPitchIndex;
	/// <summary>
	/// Backed by one static persisted value created on the first get or set, so every instance
	/// reads and writes the same stored index.
	/// </summary>
	public        int                             PitchIndex
	{
		get
		{
			if (s_PersistentPitchIndex == null)
			{
				s_PersistentPitchIndex = new PersistentVariable<int>(c_PitchIndexPrefKey, c_DefaultPitchIndex);
			}
			return s_PersistentPitchIndex.Value;
		}
		set
		{
			if (s_PersistentPitchIndex == null)
			{
				s_PersistentPitchIndex = new PersistentVariable<int>(c_PitchIndexPrefKey, c_DefaultPitchIndex);
			}
			s_PersistentPitchIndex.Value = value;
		}
	}

	/* Dependencies */
	private FSMManager            m_FsmManager;
	private PlayerManager         m_PlayerManager;
	private InventoryManager      m_InventoryManager;
	private GameManager           m_GameManager;
	
	[ContextMenu ("Reset Pitch")]
	public void ResetPitch ()
	{
		PitchIndex = c_DefaultPitchIndex;
	}
    #region Initialize
	private void Awake()
	{
		m_FsmManager = SingletonMB<FSMManager>.Instance;
		m_FsmManager.onGamePhaseChanged += this.OnGamePhaseChanged;

		m_PlayerManager = SingletonMB<PlayerManager>.Instance;

		m_InventoryManager = SingletonMB<InventoryManager>.Instance;
		
		m_GameManager = SingletonMB<GameManager>.Instance;
		// Replaces any serialized list, so only pitches spawned by SetID are held.
		m_Pitches     = new List<Pitch>();
		
		m_GameManager.OnGameOver             += OnGameOver;
		m_InventoryManager.OnTeamColorChanged += OnTeamColorChange;

		switch (m_SelectionType)
		{
			case ESelectionType.RANDOM:
				// SetID later uses the random pitch's PitchID as an index into the inventory's
				// pitch array.
				m_CurrentID = RandomPitch().PitchID;
				Debug.Log("Current ID " + m_CurrentID);
				break;
			
			case ESelectionType.PLAYER_SELECTED:
				m_InventoryManager.OnPitchChanged += this.OnPitchChanged;
				// An equipped value of -1 (random) resolves to no pitch here, so nothing spawns
				// until the main menu phase picks one.
				m_CurrentID = m_InventoryManager.GetEquippedID(ShopView.EShopCategory.PITCH);
				break;
			
			default: break;
		}

		m_SpawnedIDs = new List<int>();
		SetID(m_CurrentID);
	}

	private void OnPitchChanged(PitchData _Data)
	{
		SetID(_Data);
	}

	private void OnGameOver(GamePhase _GamePhase)
	{
		if (_GamePhase == GamePhase.SUCCESS)
		{
		}
	}
	#endregion

	#region Debug, Setup
	// Choose Random Pitch
	private PitchData RandomPitch()
	{
		return m_RandomPitches[Random.Range(0, m_RandomPitches.Length)];
	}

	/// <summary>
	/// Wraps to 0 after the last entry: with three random pitches, index 2 gives 0.
	/// </summary>
	private int NextUnlockedPitch(int _CurrentIndex)
	{
		var length = m_RandomPitches.Length;
		
		_CurrentIndex++;

		if ( _CurrentIndex > length - 1)
		{
			_CurrentIndex = 0;
		}

		return _CurrentIndex;
	}
    
	private void OnTeamColorChange(TeamColorData _Newcolor)
	{
		// Only team A follows the equipped color live; both teams are recoloured at kickoff.
		SetPitchColor(Team.A, _Newcolor.m_TeamDarkColor);
	}
	
	private void OnGamePhaseChanged(GamePhase _Gamephase)
	{
		switch (_Gamephase)
		{
			case GamePhase.KICKOFF:
				
				SetPitchColor(Team.A, m_PlayerManager.m_TeamAInfos.ColorData.m_TeamDarkColor);
				SetPitchColor(Team.B, m_PlayerManager.m_TeamBInfos.ColorData.m_TeamDarkColor);
				break;
			
			case GamePhase.MAIN_MENU:
				int equippedID = m_InventoryManager.GetEquippedID(ShopView.EShopCategory.PITCH);
				// -1 means the pitch category is randomised, so a new owned pitch is picked each
				// time the main menu phase is entered.
				if (equippedID  == -1)
				{
					SetRandomPossessedPitch();
				}
				break;
		}
	}

	private void SetRandomPossessedPitch ()
	{
		PitchData data = m_InventoryManager.GetRandomPossessedPitch();
		SetID(data.ID);
		OnRandomPitchSelected?.Invoke(data);
	}

	public void SetPitchColor(Team _Team, Color _ColorTeam)
	{
		m_PitchBase.SetColor(_Team, _ColorTeam);
	}

	private void SetID(int _ID)
	{
		SetID(m_InventoryManager.GetPitch(_ID));
	}
	
	private void SetID(PitchData _Data)
	{
		// A null pitch sets -1 and spawns nothing, and a pitch already spawned is not instantiated
		// again.
		m_CurrentID = null == _Data ? -1 : _Data.PitchID;
		if (m_CurrentID >= 0 && !m_SpawnedIDs.Contains(m_CurrentID))
		{
			Pitch newPitch = Instantiate(_Data.m_PitchPrefab, transform, false);
			newPitch.Init(_Data.ID);
			newPitch.DisplayPitch(true);
			m_Pitches.Add(newPitch);
			m_SpawnedIDs.Add(_Data.ID);
		}
	}

	private Pitch GetPitchFromId(int _Id)
	{
		// List.Find returns null when no spawned pitch has the ID.
		return m_Pitches.Find(x => x.PitchID == _Id);
	}
	#endregion
}
