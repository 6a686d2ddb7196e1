/*
 * Destroys its effect object once a fixed time has passed or, by default, once its particles and
 * audio have finished. Start records the start time that Update and the audio check both measure
 * from. For the first tenth of a second nothing is checked, so particles that have not yet been
 * emitted do not count as finished.
 */
using UnityEngine;

public class EffectDestroyer : MonoBehaviour 
{
	public AudioSource audioSource;
	public ParticleSystem[] particleSystems;

	public bool useEffectTime;
	public float effectTime;
	private float startTime;
	
	private void Start()
	{
		startTime = Time.timeSinceLevelLoad;	
	}

	private void Update()
	{
		if(Time.timeSinceLevelLoad - startTime < .1f)
			return;

		if(useEffectTime)
		{
			if(Time.timeSinceLevelLoad - startTime >= effectTime)
			{
				Destroy(gameObject);
			}
			return;
		}

		bool isDone = true;

		if(isDone && !particlesComplete)
			isDone = false;

		if(isDone && !audioFinished)
			isDone = false;

		if(isDone)
			Destroy(gameObject);
	}

	private bool audioFinished
	{
		get
		{
			// A missing audio source counts as finished; otherwise the audio is done once the
			// clip's full length has elapsed since Start.
			if(audioSource == null)
				return true;
			return Time.timeSinceLevelLoad - startTime > audioSource.clip.length;
		}
	}

	private bool particlesComplete
	{
		get
		{
			// Sums the live particles across every system, so an empty array counts as complete.
			int count = 0;
			foreach(ParticleSystem system in particleSystems)
				count += system.particleCount;
			
			return count == 0;
		}
	}
}
