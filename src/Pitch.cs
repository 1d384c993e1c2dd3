/*
 * Shows a pitch object only while the pitch passed by InventoryManager's or PitchManager's change
 * events has the same PitchID, and hides it otherwise or when that pitch is null.
 */
using UnityEngine;

[DefaultExecutionOrder(10)]
public class Pitch : MonoBehaviour
{
    public int PitchID { get; set; }

	public void Init(int _ID = -1)
	{
		// -1, the default, leaves PitchID as it was.
		if(_ID >= 0)
		{
			PitchID = _ID;
		}

		SingletonMB<InventoryManager>.Instance.OnPitchChanged += OnPitchChanged;

		PitchManager pitchManager = SingletonMB<PitchManager>.Instance;
		pitchManager.OnRandomPitchSelected += OnPitchChanged;
	}

	private void OnPitchChanged(PitchData _Newpitch)
	{
		DisplayPitch(_Newpitch != null && _Newpitch.PitchID == PitchID);
	}

	public void DisplayPitch(bool _IsDisplayed)
	{
		this.gameObject.SetActive(_IsDisplayed);
	}
}
