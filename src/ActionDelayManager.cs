using UnityEngine;

/// <summary>
/// Runs an action after a delay through a copy of the ActionDelay prefab, whose child button skips
/// the wait when the delay is skippable.
/// </summary>
public class ActionDelayManager : SingletonMB<ActionDelayManager>
{
    [SerializeField] private ActionDelay m_ActionDelayPrefab = null;

    public ActionDelay DelayAction(float _Delay, System.Action _Action, bool _IsSkippable = true)
    {
        ActionDelay actionDelay = Instantiate(m_ActionDelayPrefab, transform);
        actionDelay.DelayAction(_Delay, _Action, _IsSkippable);
        return actionDelay;
    }
}
