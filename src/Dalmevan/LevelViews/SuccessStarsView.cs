/*
 * Plays a row of star animators one after another and resets them to hidden. Show(int) shows the
 * view, starts the ShowXStars coroutine and enables the continue button. Hide stops that coroutine
 * before hiding the stars, and both star routines need exactly three animators in m_Stars,
 * otherwise they only log a warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmevan.LevelViews
{
  public class SuccessStarsView : View<SuccessStarsView>
  {
    public GameObject m_ContinueButton;
    public List<Animator> m_Stars;
    private const float c_StarIntervalDisplay = 0.25f;
    private const float c_StarDelayDisplay = 0.1f;

    public void OnContinueButton()
    {
    }

    public void Show(int _NbStars)
    {
      this.Show();
      this.StartCoroutine(this.ShowXStars(_NbStars));
      this.m_ContinueButton.SetActive(true);
    }

    public override void Hide()
    {
      base.Hide();
      // Stopping the coroutine before HideStars keeps a reveal that is still waiting from playing
      // Show on a star that was just hidden.
      this.StopAllCoroutines();
      this.HideStars();
      this.m_ContinueButton.SetActive(false);
    }

    private IEnumerator ShowXStars(int _X)
    {
      if (this.m_Stars.Count != 3)
      {
        Debug.LogWarning("Please reference 3 star animators in the inspector");
      }
      else
      {
        // The realtime waits keep the reveal running while Time.timeScale is zero. With these
        // constants the first star plays 0.35 s after the start, the second at 0.6 s and the third
        // at 0.85 s.
        yield return new WaitForSecondsRealtime(c_StarDelayDisplay);
        for (int i = 0; i < this.m_Stars.Count; ++i)
        {
          yield return new WaitForSecondsRealtime(c_StarIntervalDisplay);
          if (this.m_Stars[i] == null)
            Debug.LogWarning("Star animator " + i + " hasn't been referenced in the inspector");
          else
            this.m_Stars[i].Play("Show");
        }
        yield return true;
      }
    }

    private void HideStars()
    {
      if (this.m_Stars.Count != 3)
      {
        Debug.LogWarning("Please reference 3 star animators in the inspector");
      }
      else
      {
        for (int index = 0; index < this.m_Stars.Count; ++index)
        {
          if (this.m_Stars[index] == null)
            Debug.LogWarning("Star animator " + index + " hasn't been referenced in the inspector");
          else
            this.m_Stars[index].Play("Hidden");
        }
      }
    }
  }
}
