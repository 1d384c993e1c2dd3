using Dalmevan.LevelViews;

/// <summary>
/// Subscription popup, open during the SUBSCRIPTION phase over the menu. A completed subscription
/// purchase goes back to MAIN_MENU through IAPManager.
/// </summary>
public class SubscriptionView : View<SubscriptionView>
{
    private const string c_WeeklyId = "com.samplestudio.ballmayhem.membershipweekly";
    private const string c_MonthlyId = "com.samplestudio.ballmayhem.membershipmonthly";

    public override void Show()
    {
        m_FsmManager.ChangePhase(GamePhase.SUBSCRIPTION);
    }

    protected override void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        if (_Gamephase == GamePhase.SUBSCRIPTION)
            base.Show();
        else
            Hide();
    }

    public void OnWeeklyButton()
    {
        SingletonMB<IAPManager>.Instance.Purchase(c_WeeklyId);
    }

    public void OnMonthlyButton()
    {
        SingletonMB<IAPManager>.Instance.Purchase(c_MonthlyId);
    }

    public void OnCloseButton()
    {
        m_FsmManager.ChangePhase(GamePhase.MAIN_MENU);
    }
}
