/*
 * Plays clips through one shared AudioSource, moved to the given position first. Each call
 * overwrites clip, volume, pitch and loop, so it replaces any sound already playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public enum SoundList { EnterVehicle, ExitVehicle }

	// Indexed by SoundList.
	public List<AudioClip> Clips = new List<AudioClip>();
	public AudioSource Source;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void PlaySound(SoundList Sound, Vector3 Position, float Volume, float Pitch, bool Loop)
	{
		Source.transform.position = Position;
		Source.clip = Clips[(int)Sound];
		Source.volume = Volume;
		Source.pitch = Pitch;
		Source.loop = Loop;
		Source.Play();
	}
}
