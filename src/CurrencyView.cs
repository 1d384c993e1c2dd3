/*
 * Shows the player's currency in a text field, either set at once or counted one unit at a time
 * towards a new value, and plays an Earn or Idle clip on the view's Animator. The view is shown in
 * the main menu, shop, success, failure and subscription phases and is hidden in any other phase.
 * Its buttons open the IAP and subscription views, which are fetched once in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

public class CurrencyView : View<CurrencyView> {
    public Text m_CurrencyText;

    public GameObject m_SubscriptionButton;

    private Animator m_CurrencyAnimator;

    private IEnumerator m_SetCurrencyProgress;
    IAPView m_IAPView;
	SubscriptionView m_SubscriptionView;

    protected override void Awake() {
        base.Awake();

		m_IAPView = SingletonMB<IAPView>.Instance;
		m_SubscriptionView = SingletonMB<SubscriptionView>.Instance;

		m_CurrencyAnimator = GetComponent<Animator>();
        LogChildNames(this.transform);

    }
	private void Start()
	{

		if(CyveBex.GetPlayerCohort()!= "Without_Subscribe")
		{
            m_SubscriptionButton.SetActive(true);
		}
        m_SubscriptionButton.SetActive(false);


    }

	public void DisplayEarnCurrency(bool _IsDisplayed) {
        if (_IsDisplayed)
            m_CurrencyAnimator.Play("Earn");
        else
            m_CurrencyAnimator.Play("Idle");
    }

	public void ShowSubscriptionPopup()
	{
        m_SubscriptionView.Show();
	}


    protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
        switch (_Gamephase) {
            case GamePhase.MAIN_MENU:
				Show();
                break;
            case GamePhase.SHOP:
				Show();
                break;
            case GamePhase.SUCCESS:
				Show();
                break;
            case GamePhase.FAILURE:
				Show();
                break;
			case GamePhase.SUBSCRIPTION:
				Show();
				break;
			default:
                // Other phases hide the view only when it is currently showing.
                if (m_Visible)
                    Hide();
                break;
        }
    }

    /// <summary>
    /// The coroutine object is built on every call, but only started when animation is requested;
    /// a count still running is stopped first, so it cannot overwrite the new value.
    /// </summary>
    public void SetCurrency(int _StartValue, int _NewValue, bool _ProgressAnim = false) {
        StopAllCoroutines();
        m_SetCurrencyProgress = SetCurrencyProgress(_StartValue, _NewValue);
        if(_ProgressAnim)
            StartCoroutine(m_SetCurrencyProgress);
        else
            m_CurrencyText.text = _NewValue.ToString();
    }

    private IEnumerator SetCurrencyProgress(int _StartValue, int _ValueToReach){
        float durationPerValue = 1; // seconds

        int value = _StartValue;
        int diff = _ValueToReach - _StartValue;
        // The wait per step is one second divided by the distance, so a count lasts about one
        // second whatever its length; 10 to 14 waits 0.25 s per step and shows 10, 11, 12 and 13,
        // then 14.
        float timeBetweenValue = Mathf.Abs(durationPerValue/diff);

        bool isPositiv = diff > 0;

        // When both values are equal the loop never runs, so the infinite wait that comes from
        // dividing by a zero distance is never used and only the final value is written.
        while(value != _ValueToReach){
            m_CurrencyText.text = value.ToString();

            value += isPositiv ? 1 : -1;

            // A real-time wait keeps counting even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(timeBetweenValue);
        }

        m_CurrencyText.text = _ValueToReach.ToString();
    }

    public void OnIAPButton() {
        m_IAPView.Show();
    }
        /// <summary>
        /// Recurses depth first and writes one log line per parent-child pair, so every descendant
        /// at any depth gets listed.
        /// </summary>
        private void LogChildNames(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            LogChildNames(parent.GetChild(i));
        }


    }
}
