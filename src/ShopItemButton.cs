/*
 * Drives one shop grid cell that shows either an unlockable item or a random pick. Load or
 * LoadRandom sets the mode, the lock overlay and visibility, and Unload hides the cell. Click then
 * reports m_ID through OnClick, or 0 through OnClickToRandom in random mode, and Refresh re-reads
 * the novelty flag from the loaded data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
	public OnButtonClicked OnClick;
	public OnButtonClicked OnClickToRandom;
	public GameObject m_SelectedItem;
	public GameObject m_LockedItem;
	public GameObject m_NoveltyIcon;
	public GameObject m_Random;

	public int m_ID;
	public bool m_Locked;

	public Button Button { get; private set; }
	public Image Image { get; private set; }
	private GameObject m_GameObject;
	private UnlockableData m_Data;

	private bool IsRandom { get; set; }

	void Awake()
	{
		// Needs a Button on the same object; its graphic becomes Image, which Load and LoadRandom
		// draw into.
		Button = GetComponent<Button>();
		Image = Button.image;
		m_GameObject = gameObject;

		m_Locked = false;
	}

	public void Click()
	{
		if (!IsRandom)
		{
			if (OnClick != null)
			{
				OnClick(m_ID);
			}
		}
		else
		{
			if (OnClickToRandom != null)
			{
				// Random mode reports 0 rather than m_ID.
				OnClickToRandom(0);
			}
		}
	}

	public void SetSelected(bool _Active)
	{
		m_SelectedItem.SetActive(_Active);
	}

	public void Load(UnlockableData _Data)
	{
		m_Data = _Data;

		// A locked entry shows the lock overlay, and the item is still drawn into Image.
		m_Locked = !_Data.Unlocked;
		m_LockedItem.SetActive(m_Locked);

		_Data.Show(Image);

		m_GameObject.SetActive(true);

		Refresh();
		m_Random.SetActive(false);
		IsRandom = false;
	}

	public void Refresh()
	{
		if (m_Data != null)
			m_NoveltyIcon.SetActive(m_Data.Novelty);
	}

	public void Unload()
	{
		m_GameObject.SetActive(false);
	}

	public void LoadRandom()
	{
		m_Random.SetActive(true);
		IsRandom = true;
		// With the data cleared, Refresh does nothing until the next Load.
		m_Data = null;

		m_Locked = false;
		m_LockedItem.SetActive(m_Locked);

		// Clears the sprite and tint left by any previously loaded item.
		Image.sprite = null;
		Image.color = Color.white;

		m_GameObject.SetActive(true);
		m_NoveltyIcon.SetActive(false);
	}
}
