/*
 * A static Agent exposes this scene's crash, close-call, win and lose audio sources.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public static AudioManager Agent;

	public AudioSource CrashSound;
	public AudioSource CloseCallSound;
	public AudioSource WinSound;
	public AudioSource LoseSound;

	void Awake () {
		Agent = this;	
	}
}
