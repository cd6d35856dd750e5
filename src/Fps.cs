using UnityEngine;

public class Fps : MonoBehaviour {
	public float updateInterval = 0.5f; //Время обновления 2 раза / сек.
	private double lastInterval; //Время последнего обновления
	private int frames = 0; //Фреймы или кадры после последнего обновления
	private float fps; //Кол-во кадров / сек.
	
	public void Start () {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	public void Update () {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		// Averages over at least half a second of real time, so the value is unaffected by
		// timeScale and pausing.
		if (timeNow > lastInterval + updateInterval) {
			fps = (float)(frames / (timeNow - lastInterval));
			
			frames = 0;
			lastInterval = timeNow;
		}
	}
	public void OnGUI () {
		GetComponent<GUIText>().text = "Fps: " + fps.ToString("f2");
	}
}
