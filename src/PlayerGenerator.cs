/*
 * Collects per-stat bounds from four inspector sets of movement and behaviour data into defensive
 * and offensive Carac lists, then hands them to a CaracManager, which only keeps them. Each Carac
 * maps a difficulty onto its min–max range. For reaction times the mapping is reversed, so a
 * higher difficulty moves the value toward m_Min.
 */
using UnityEngine;

public class PlayerGenerator : MonoBehaviour
{


	/// <summary>
	/// Each header group holds one value per stat; the Carac constructors below read the matching
	/// field from all four groups.
	/// </summary>
	[Header("Step")]
	[SerializeField] MovementCaracData m_StepMove;
	[SerializeField] BehaviourCaracsData m_StepBehaviour;
	[Header("Min")]
	[SerializeField] MovementCaracData m_MinMove;
	[SerializeField] BehaviourCaracsData m_MinBehaviour;
	[Header("Average")]
	[SerializeField] MovementCaracData m_AverageMove;
	[SerializeField] BehaviourCaracsData m_AverageBehaviour;
	[Header("Max")]
	[SerializeField] MovementCaracData m_MaxMove;
	[SerializeField] BehaviourCaracsData m_MaxBehaviour;

	private CaracManager m_CaracManager;

	//-----------------------

	private void Awake()
	{
		// Defensive abilities; for these, higher values count as stronger, but for the reaction time,
		// where shorter is stronger.
		Carac[] l_DefCaracs = new Carac[] 
		{
			//Movement
			new Carac(m_MinMove.m_MaxSpeed, 		m_MaxMove.m_MaxSpeed, 			m_AverageMove.m_MaxSpeed,			m_StepMove.m_MaxSpeed,			true),
			new Carac(m_MinMove.m_AngularSpeedMin,	m_MaxMove.m_AngularSpeedMin,	m_AverageMove.m_AngularSpeedMin,	m_StepMove.m_AngularSpeedMin,	true),
			new Carac(m_MinMove.m_AngularSpeedMax, 	m_MaxMove.m_AngularSpeedMax, 	m_AverageMove.m_AngularSpeedMax, 	m_StepMove.m_AngularSpeedMax, 	true),
			new Carac(m_MinMove.m_Acceleration, 	m_MaxMove.m_Acceleration, 		m_AverageMove.m_Acceleration, 		m_StepMove.m_Acceleration, 		true),

			new Carac(m_MinBehaviour.m_DefendTouchDown.m_ReactionTime, 	m_MaxBehaviour.m_DefendTouchDown.m_ReactionTime, 	m_AverageBehaviour.m_DefendTouchDown.m_ReactionTime, 	m_StepBehaviour.m_DefendTouchDown.m_ReactionTime, 		false)

		};

		// Offensive set: three with-ball movement stats and four behaviour reaction times.
		// DefendTouchDown also appears in the defensive set.
		Carac[] l_AtkCaracs = new Carac[]
		{
			//Movement
			new Carac(m_MinMove.m_MaxSpeedWithBall, 		m_MaxMove.m_MaxSpeedWithBall, 			m_AverageMove.m_MaxSpeedWithBall,		m_StepMove.m_MaxSpeedWithBall,			true),
			new Carac(m_MinMove.m_AngularSpeedWithBall, 	m_MaxMove.m_AngularSpeedWithBall, 		m_AverageMove.m_AngularSpeedWithBall, 	m_StepMove.m_AngularSpeedWithBall, 		true),
			new Carac(m_MinMove.m_AccelerationWithBall, 	m_MaxMove.m_AccelerationWithBall, 		m_AverageMove.m_AccelerationWithBall,	m_StepMove.m_AccelerationWithBall,		true),

			//Behaviours
			new Carac(m_MinBehaviour.m_DodgeNearestToSelf.m_ReactionTime, 	m_MaxBehaviour.m_DodgeNearestToSelf.m_ReactionTime, 	m_AverageBehaviour.m_DodgeNearestToSelf.m_ReactionTime, 	m_StepBehaviour.m_DodgeNearestToSelf.m_ReactionTime, 	false),
			new Carac(m_MinBehaviour.m_BumpNearestToBall.m_ReactionTime, 	m_MaxBehaviour.m_BumpNearestToBall.m_ReactionTime, 	m_AverageBehaviour.m_BumpNearestToBall.m_ReactionTime, 	m_StepBehaviour.m_BumpNearestToBall.m_ReactionTime, 		false),
			new Carac(m_MinBehaviour.m_DefendTouchDown.m_ReactionTime, 		m_MaxBehaviour.m_DefendTouchDown.m_ReactionTime, 		m_AverageBehaviour.m_DefendTouchDown.m_ReactionTime, 		m_StepBehaviour.m_DefendTouchDown.m_ReactionTime, 		false),
			new Carac(m_MinBehaviour.m_StraightToBall.m_ReactionTime, 		m_MaxBehaviour.m_StraightToBall.m_ReactionTime, 		m_AverageBehaviour.m_StraightToBall.m_ReactionTime, 		m_StepBehaviour.m_StraightToBall.m_ReactionTime, 		false)
		};

		// The manager keeps the array references as given, so later changes to these arrays would
		// be seen through it.
		m_CaracManager = new CaracManager(l_DefCaracs, l_AtkCaracs);
	}
}

public class CaracManager
{
	private Carac[] m_DefCaracs;
	private Carac[] m_AtkCaracs;

	public CaracManager(Carac[] _DefCaracs, Carac[] _AtkCaracs)
	{
		m_DefCaracs = _DefCaracs; 
		m_AtkCaracs = _AtkCaracs; 
	}
}

/// <summary>
/// Stores one stat's bounds plus an average and a step; Value reads only the bounds and the
/// direction flag.
/// </summary>
public class Carac
{
	float m_Min;
	float m_Max;
	float m_Average;
	float m_Step;
	/// <summary>
	/// True when a larger number is the stronger stat, false for reaction times, where smaller is
	/// stronger.
	/// </summary>
	bool m_IsHighValueStrong;

	public Carac(float _Min, float _Max, float _Average, float _Step, bool _IsHighValueStrong)
	{
		m_Min = _Min;
		m_Max = _Max;
		m_Average = _Average;
		m_Step = _Step;
		m_IsHighValueStrong = _IsHighValueStrong;
	}

	/// <summary>
	/// Return the power of Difficulty of a carac
	/// </summary>
	/// <param name="_Difficulty"> Step of AI behaviour as Perfect, Human, Stupid ... </param>
	public float Value(float _Difficulty = 0.5f)
	{
		// Linear blend between the bounds: with min 10, max 20 and difficulty 0.25, a high-strong
		// stat gives 12.5 and a low-strong one gives 10*0.75+10 = 17.5; at the default 0.5 both
		// give 15. Difficulty is not clamped, so values outside 0..1 land outside the range.
		if(m_IsHighValueStrong)
		{
			return (m_Max - m_Min) * _Difficulty + m_Min;
		}

		return (m_Max - m_Min) * (1- _Difficulty) + m_Min;
	}
}
