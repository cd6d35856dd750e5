/*
 * Holds references for a story level and a progress counter. On Awake it stores itself in
 * Globals.storyController.
 */
using UnityEngine;

public class StoryController : MonoBehaviour {
	public Stickman bossBot;
	public GameObject bossCollider2;
	public GameObject frame_Rt_Bottom;
	public HealthRegenerator bossHealthRegen;
	public AudioSource[] ambientSound;
	public int progress;
	
	public void Awake () {
		Globals.storyController = this;
	}
}
