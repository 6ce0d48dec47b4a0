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
		if(Source == null)
		{
			Source = GetComponent<AudioSource>();
		}
	}

	public void PlaySound(SoundList Sound, Vector3 Position, float Volume, float Pitch, bool Loop)
	{
		if(Source == null)
		{
			return;
		}
		Source.transform.position = Position;
		int Index = (int)Sound;
		if(Index < Clips.Count && Clips[Index] != null)
		{
			Source.clip = Clips[Index];
		}
		Source.volume = Volume;
		Source.pitch = Pitch;
		Source.loop = Loop;
		Source.Play();
	}
}
