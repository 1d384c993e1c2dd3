/*
 * Raises OnDodge when the owning Player holds the ball and the number of opponents ahead of it
 * within the detection radius drops between two checks. A cooldown measured in unscaled time
 * spaces dodges apart. The comparison lists are cleared after each dodge and whenever the player's
 * state changes to anything other than BallHolder.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Player))]
public class DodgeDetector : MonoBehaviour
{
    #region Delegate

    public UnityEngine.Events.UnityAction<Player> OnDodge = (Player _Dodger) => { };

    #endregion

    #region Private Serialized Variables

    [SerializeField]
    private float m_DetectionDistance = 0;

    [SerializeField]
    private float m_DodgeCoolDown = 0.2f;

    #endregion

    #region Private Member Variables

    /// <summary>
    /// Awake overwrites this with the square of m_DetectionDistance, for example 5 becomes 25.
    /// Changing the distance after Awake has no effect.
    /// </summary>
    private float m_SqDetectionDistance = 20;
    private Player m_Player;
    private List<Player> m_ClosePlayers;
    private List<Player> m_LastFrameClosePlayers;
    private float m_LastDodgeTime;

    #endregion

    #region Private Properties

    private bool IsDodgeReady
    {
        get
        {
            // With a 0.2 cooldown, a dodge is possible only once more than 0.2 unscaled seconds
            // have passed since the last one. m_LastDodgeTime starts at 0.
            return m_DodgeCoolDown < Time.unscaledTime - m_LastDodgeTime;
        }
    }

    #endregion

    #region Unity Methods

    private void Awake()
    {
        ResetDetector();
        m_SqDetectionDistance = Mathf.Pow(m_DetectionDistance, 2);
        m_Player = GetComponent<Player>();
        m_Player.OnStateChange += OnStateChanged;
    }

    #endregion

    #region Private Methods

    private void OnStateChanged(MoveState _NewState)
    {
        if (_NewState != MoveState.BallHolder)
        {
            ResetDetector();
        }
    }

    private void ResetDetector()
    {
        m_ClosePlayers = new List<Player>();
        m_LastFrameClosePlayers = new List<Player>();
    }

    private void Update()
    {
        if (!IsDodgeReady) return;
        if (m_Player.State != MoveState.BallHolder) return;

        m_ClosePlayers = BehaviourMethods.GetOpponentsWithinDistanceFromTarget(m_Player, m_SqDetectionDistance);
        m_ClosePlayers = BehaviourMethods.FilterFrontOpponents(m_ClosePlayers, m_Player);

        // For example, 2 opponents ahead last frame and 1 now counts as a dodge. After the reset
        // the previous list is empty, so the next frame cannot trigger again.
        if (m_LastFrameClosePlayers.Count > m_ClosePlayers.Count)
        {
            m_LastDodgeTime = Time.unscaledTime;
            OnDodge(m_Player);
            ResetDetector();
        }

        m_LastFrameClosePlayers = m_ClosePlayers;
    }

    #endregion
}
