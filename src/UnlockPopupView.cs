/*
 * Shows this view from Awake and fires the Unlock trigger on the popup animator each time
 * UnlockableData raises OnDataUnlocked. The static event handler is removed in OnDestroy so a
 * destroyed view stays unsubscribed.
 */
using UnityEngine;
using Dalmevan.LevelViews;

public class UnlockPopupView : Dalmevan.LevelViews.View<UnlockPopupView>
{
  [Header("Unlock Item Popup")]
  public Animator m_UnlockItemPopup;

  protected override void Awake()
  {
    this.Show();
    UnlockableData.OnDataUnlocked += this.OnDataUnlocked;
  }

  private void OnDestroy() => UnlockableData.OnDataUnlocked -= this.OnDataUnlocked;

  private void OnDataUnlocked(UnlockableData _Data) => this.m_UnlockItemPopup.SetTrigger("Unlock");
}
