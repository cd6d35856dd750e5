/*
 * Slows the game to a stop over two real seconds after a gong, then flags game over, freezes time
 * and removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameOver : MonoBehaviour
{
    private float timer;
    private float startTimeScale;
    private float fadeTime;

    private Effects effects;

    public void Start()
    {
        Globals.gameMenuEnabled = false;
        Globals.collisionsEnabled = false;

        // Real time is used because the scaled clock slows as timeScale drops.
        timer = Time.realtimeSinceStartup;
        startTimeScale = 0.4f;
        fadeTime = 2;
        
        effects = GameObject.Find("GameController").GetComponent<Effects>();
        Effects.PlaySound(effects.gong[0], Vector2.zero, 0, 1f, 1f);
    }

    public void Update()
    {
        // At 1 s elapsed, fraction 0.5 gives timeScale 0.2.
        Time.timeScale = Mathf.Lerp(startTimeScale, 0, (Time.realtimeSinceStartup-timer)/fadeTime);
        if ((Time.realtimeSinceStartup-timer)/fadeTime > 1.0f){
            Globals.gameOver = true;
            Time.timeScale = 0;

            AdsController.UpdateIterstitial();

            Destroy(GetComponent<GameOver>());
        }
    }
}
