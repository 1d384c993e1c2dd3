/*
 * Singleton holding the user's name, vibration setting and currency in static PersistentVariable
 * fields, each created by its getter on first read with a fixed key and default. SetCurrencyTo is
 * the only way to change currency: it stores the value, raises OnCurrencyChange, then optionally
 * passes the old and new amounts to the CurrencyView.
 */
using UnityEngine;

public class UserInfo : SingletonMB<UserInfo>
{
	/// <summary>
	/// Raised by SetCurrencyTo with the new amount.
	/// </summary>
	public OnCurrencyChangeEvent OnCurrencyChange;

	// Name -----------------------------------------

	private const string	c_DefaultName	= "You";
	private const string	c_NamePrefKey	= "userName";
	/// <summary>
	/// Static, so every UserInfo instance shares it; the setter below does not create it, so Name
	/// must be read before it is first assigned.
	/// </summary>
	public static PersistentVariable<string> s_PersistentNickname;

	public string Name
	{
		get
		{
			if(s_PersistentNickname == null)
			{
				s_PersistentNickname = new PersistentVariable<string>(c_NamePrefKey, c_DefaultName);
			}

			return s_PersistentNickname.Value;
		}
		set { s_PersistentNickname.Value = value; }
	}

	// Vibration ------------------------------------

	private const bool	c_DefaultVibration	= true;
	private const string		c_VibrationPrefKey	= "vibration";
	public static PersistentVariable<bool> s_PersistentVibration;

	public bool IsVibration
	{
		get
		{
			if(s_PersistentVibration == null)
			{
				s_PersistentVibration = new PersistentVariable<bool>(c_VibrationPrefKey, c_DefaultVibration);
			}

			return s_PersistentVibration.Value;
		}
		set { s_PersistentVibration.Value = value; }
	}

	private CurrencyView m_CurrencyView;

	// Currency -------------------------------------

	private const int			c_DefaultCurrency	= 0;
	private const string		c_CurrencyPrefKey	= "currency";
	private CurrencyView CurrencyView
	{
		get
		{
			if(m_CurrencyView == null)
			{
				m_CurrencyView = SingletonMB<CurrencyView>.Instance;
			}

			return m_CurrencyView;
		}
	}
	public static PersistentVariable<int> s_PersistentCurrency;

	public int Currency
	{
		get
		{ 	
			if(s_PersistentCurrency == null)
			{
				s_PersistentCurrency = new PersistentVariable<int>(c_CurrencyPrefKey, c_DefaultCurrency);
			}

			return s_PersistentCurrency.Value;
		}
		private set { s_PersistentCurrency.Value = value; }
	}

	public void SetCurrencyTo(int _Value, bool _IsDisplayed = true)
	{
		// Reading Currency first also creates the stored variable, which the private setter below
		// relies on.
		int oldCurrency = Currency;

		Currency = _Value;

		// Listeners get the new value before the view is updated.
		if(OnCurrencyChange != null)
			OnCurrencyChange(_Value);

		if(_IsDisplayed) {
			CurrencyView.SetCurrency(oldCurrency, _Value, false);
		}
	}

	// =====================

	public delegate void OnCurrencyChangeEvent(int _Value);
}
