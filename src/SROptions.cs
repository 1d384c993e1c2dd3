/*
 * Tweakable in-game options, all reached through the one shared instance Current and grouped by
 * Category attributes. Camera, GoaldenGoal and CharacterSize push each new value straight into
 * scene objects fetched through SingletonMB, while their getters return only the locally cached
 * field. The action methods reset ranking, reload a scene or set a test cohort. PropertyChanged
 * uses a lock-free subscription, and its handlers run only when OnPropertyChanged is called, which
 * no setter here does.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;
using Types;

public class SROptions
{
    [Category("Collision Options")]
    public bool AllyPass { get; set; }
    public bool ShockWave { get; set; }
    
    [Category("Display Options")]
    [NumberRange(0, 1)]
    public int Pitch { get { return m_PitchIndex; } set { m_PitchIndex = value; } }
    
    [Category("Display Options")]
    [NumberRange(0, 3)]
    public int Camera
    {
      get { return m_CameraIndex; }
      
      set
      {
        m_CameraIndex = value;
        
        // The cached index and the camera stay in step only through this setter, and the 0 to 3
        // range is metadata that nothing here clamps to.
        SingletonMB<MainCamera>.Instance.CameraIndex = value;
      }
    }
    
    [Category("Game Options")]
    public bool GoaldenGoal
    {
      get { return m_GoldenGoalActive; }
      
      set
      {
        // Pushes the value to GameManager and then caches it; the getter returns the cache, which
        // starts true.
        SingletonMB<Managers.GameManager>.Instance.OverTimeActive = value;
        
        m_GoldenGoalActive = value;
      }
    }
    
    [Category("Game Options")]
    public void ResetXp()
    {
      SingletonMB<RankingManager>.Instance.ResetXP();
    }
    
    [Category("Game Options")]
    public void BecomeChampion()
    {
      SingletonMB<RankingManager>.Instance.BecomeChampion();
    }
    
    [Category("Game Options")]
    public void Restart()
    {
      // Loads build index 1, whereas LevelReset reloads the first loaded scene by name.
      SceneManager.LoadScene(1);
    }
    
    [Category("Game Options")]
    [NumberRange(1, 6)]
    public float CharacterSize
    {
      get { return m_CharacterSize; }
      
      set
      {
        m_CharacterSize = value;
        
        // Maps the 1 to 6 range to a scale between 1.1 and 1.6; for example, 4 gives 1 + 4/10 =
        // 1.4.
        SingletonMB<PlayerManager>.Instance.ScaleCharacters(1f + (value / 10f));
      }
    }
    
    [Category("Control Mode")]
    public void SetControl()
    {
      // Each cohort method passes one fixed cohort name to CyveBex.SetPlayerCohort.
      CyveBex.SetPlayerCohort("Control_0");
    }

    [Category("BestOf3")]
    public void SetBestOfThree()
    {
      CyveBex.SetPlayerCohort("With_AB12_BestOfThree60s");
    }

    [Category("WinStreak")]
    public void SetWinStreak()
    {
      CyveBex.SetPlayerCohort("With_AB13_WinStreak5");
    }

    [Category("TwoHalves")]
    public void SetTwoHalves()
    {
      CyveBex.SetPlayerCohort("With_AB10_TwoQuarters60s");
    }

    [Category("FourQuarters")]
    public void SetFourQuarters()
    {
      CyveBex.SetPlayerCohort("With_AB11_FourQuarters40s");
    }

    [Category("Move Options")]
    public bool AutoRun { get; set; }

    /// <summary>
    /// Created once when the type is initialized and never replaced, so every caller of Current
    /// shares the same fields.
    /// </summary>
    public static SROptions Current { get { return _current; } }


    /// <summary>
    /// singleton impl
    /// </summary>
    private static readonly SROptions _current = new SROptions();


    private int m_CameraIndex;
    private int m_PitchIndex = 1;
    private int m_NbPlayerA = 6;
    private int m_NbPlayerB = 6;

    //HardCoded settings
    private bool m_GoldenGoalActive = true;
    private float m_CharacterSize = 1f;


    public event SROptionsPropertyChanged PropertyChanged
    {
      add
      {
        // Combines the new handler with a snapshot and retries if another thread swapped the
        // delegate in the meantime, so no subscription is lost.
        SROptionsPropertyChanged current = _propertyChanged;
        SROptionsPropertyChanged previous;
        do
        {
          previous = current;
          var combined = (SROptionsPropertyChanged)Delegate.Combine(previous, value);
          current = Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
        } while (current != previous);
      }
      remove
      {
        // Same retry loop using Delegate.Remove, so removing a handler that was never added leaves
        // the list unchanged.
        SROptionsPropertyChanged current = _propertyChanged;
        SROptionsPropertyChanged previous;
        do
        {
          previous = current;
          var reduced = (SROptionsPropertyChanged)Delegate.Remove(previous, value);
          current = Interlocked.CompareExchange(ref _propertyChanged, reduced, previous);
        } while (current != previous);
      }
    }

    public void OnPropertyChanged(string propertyName)
    {
      // Copies the delegate first, so an unsubscribe between the null check and the call cannot
      // leave it null.
      var handler = _propertyChanged;

      if (handler != null)
        handler(this, propertyName);
    }
    
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
      /// <summary>
      /// Holds the bounds given to the constructor, such as Camera's 0 and 3; nothing in this class
      /// clamps values to them.
      /// </summary>
      public readonly double Max;
      public readonly double Min;

      public NumberRangeAttribute(double min, double max)
      {
        Min = min;
        Max = max;
      }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
      public readonly double Increment;

      public IncrementAttribute(double increment)
      {
        Increment = increment;
      }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
      public readonly int SortPriority;

      public SortAttribute(int priority)
      {
        SortPriority = priority;
      }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
      public readonly string Name;

      public DisplayNameAttribute(string name)
      {
        Name = name;
      }
    }

    /// <summary>
    /// Backing delegate for PropertyChanged, hidden from debugger views and touched only by the
    /// Interlocked loops and OnPropertyChanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    // ReSharper disable once InconsistentNaming
    private SROptionsPropertyChanged _propertyChanged;
}
