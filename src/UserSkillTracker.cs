/*
 * Tracks the user's skill as stored points and a step divisor, both clamped; the level is points
 * divided by step, capped at 4. While a promotion match is active, the first touchdown adjusts
 * them: a team A touchdown adds a point, a team B touchdown raises the step and removes two
 * points, and tracking then switches off.
 */
using UnityEngine;

public class UserSkillTracker : SingletonMB<UserSkillTracker>
{
	[SerializeField]	private int m_NbSkillMax;
	/// <summary>
	/// Upper bound for SkillPoint, set in Awake; before that it is 0, so any points assigned
	/// earlier clamp to 0.
	/// </summary>
	private int skillPointMax;

	private const int c_MaxLevelSteps = 2;
	private const int c_StableLevelSteps = 2;
	private bool m_IsPromotionMatch;

	// Number of skills -----------------------------

	private const int			c_DefaultSkillLevelStep	= 1;
	private const string		c_SkillLevelStepPrefKey	= "userLevelStep";
	public static PersistentVariable<int> s_PersistentSkillLevelStep;

	private const int			c_DefaultCurrentSkillLevelStep	= 0;
	private const string		c_CurrentSkillLevelStepPrefKey	= "userCurrentLevelStep";
	public static PersistentVariable<int> s_PersistentCurrentSkillLevelStep;

	public int SkillLevel
	{
		get { return DefineSkill(SkillPoint);}
	}

	public int SkillLevelStep
	{
		get
		{
			if(s_PersistentSkillLevelStep == null)
			{
				s_PersistentSkillLevelStep = new PersistentVariable<int>(c_SkillLevelStepPrefKey, c_DefaultSkillLevelStep);
			}

			return s_PersistentSkillLevelStep.Value;
		}
		set
		{
			// Same lazy rule as the getter.
			if(s_PersistentSkillLevelStep == null)
			{
				s_PersistentSkillLevelStep = new PersistentVariable<int>(c_SkillLevelStepPrefKey, c_DefaultSkillLevelStep);
			}
			s_PersistentSkillLevelStep.Value = Mathf.Clamp(value, 1, c_MaxLevelSteps);
		}
	}

	public int SkillPoint 		
	{
		get
		{
			if(s_PersistentCurrentSkillLevelStep == null)
			{
				s_PersistentCurrentSkillLevelStep = new PersistentVariable<int>(c_CurrentSkillLevelStepPrefKey, c_DefaultCurrentSkillLevelStep);
			}

			return s_PersistentCurrentSkillLevelStep.Value;
		}
		set
		{
			if(s_PersistentCurrentSkillLevelStep == null)
			{
				s_PersistentCurrentSkillLevelStep = new PersistentVariable<int>(c_CurrentSkillLevelStepPrefKey, c_DefaultCurrentSkillLevelStep);
			}
			s_PersistentCurrentSkillLevelStep.Value = Mathf.Clamp(value, 0, skillPointMax);
		}
	}

	private void Awake()
	{
		// With m_NbSkillMax at 5 this gives (5-1)*2 = 8.
		skillPointMax = (m_NbSkillMax - 1) * c_StableLevelSteps;
		ActiveTracking(false);

		Ball ball = SingletonMB<Ball>.Instance;
		ball.OnTouchDown += OnTouchDown;
	}

	private int DefineSkill(int _SkillPoint)
	{
		//4 Level
		int skill = 0;
		// Integer division runs before rounding, so 7 points at step 2 give 3; at step 1 they give
		// 7, clamped to 4.
		skill = Mathf.RoundToInt(_SkillPoint/SkillLevelStep);
		skill = Mathf.Clamp(skill, 0, 4);
		return skill;
	}

	private void OnTouchDown(Team _Team, Player _Scorer)
	{
		if(!m_IsPromotionMatch)
		{
			return;
		}

		if(_Team == Team.B)
		{
			// The step is clamped to 2 and the points to 0, so a step already at 2 stays there and
			// 1 point drops to 0.
			SkillLevelStep += 1;
			SkillPoint -= 2;
		}
		
		if(_Team == Team.A)
		{
			SkillPoint += 1;
		}

		ActiveTracking(false);
	}

	public void ActiveTracking(bool _IsActive)
	{
		m_IsPromotionMatch = _IsActive;
	}

	[ContextMenu("Reset UserSkill")]
	private void Reset()
	{
		// Points are set before the step.
		SkillPoint = 0;
		SkillLevelStep = 1;
	}
}
