/*
 * Survives scene loads, initializes GameAnalytics at start, then loads the Game scene only when it
 * is the sole scene open, leaving several already-open scenes alone.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace EmptyGame.Misc
{
    [DefaultExecutionOrder(50)]
    public class Preload : SingletonMB<Preload>
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            LaunchGame();
        }
        
        private void LaunchGame()
        {
            GameAnalytics.Initialize();

            if(SceneManager.sceneCount == 1) {
                SceneManager.LoadScene("Game");
            } else {
                Debug.Log("Don't load Game");
            }
        }
    }
}
