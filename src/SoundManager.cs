using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	public static bool muted
	{
		get
		{
			// The mute setting is stored in PlayerPrefs as 1 or 0, with unmuted as the default.
			return PlayerPrefs.GetInt("muted", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("muted", value? 1: 0);
			//mute the audio source
			persistantMusicMaker.mute = muted;
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Types of music used for the game
	/// when you change the music, it uses the array indeces stored in the music array,
	/// so you need to ensure they are matching
	/// </summary>
	public enum MusicTypes
	{
		mainMenu,
		inGame,
		overTime
	}

	public enum SoundTypes
	{
		/// <summary>
		/// Each value indexes the clips list, so the inspector entries must stay in this order.
		/// </summary>
		playerHit, //0
		ballHit, //1
		dismember, //2
		goal, //3
		ropeAttach, //4
		ropeMiss, //5,
		explode, //6
		button1, //7
		countDown, //8
		fail, //9
		killzone, //10
		ballzone, //11
		forcefield, //12
		windzone, //13
	}
	
	//use static so we don't get duplicates
	static AudioSource persistantMusicMaker;

	//configure the level's default music type in the inspector!
	public MusicTypes defaultLevelMusic = MusicTypes.mainMenu;

	//must have the audio clips in a certain order...
	public List<SoundManagerAudioClipList> clips = new List<SoundManagerAudioClipList>();
	public List<AudioClip> music = new List<AudioClip>();
	

	
	//dictionary of the last time each sound was played...
	private Dictionary<SoundTypes, float> lastSoundTime = new Dictionary<SoundTypes, float>();
	
	
	void Start () 
	{
	
		configureMusicMaker();
		gameObject.AddComponent<AudioListener>();
	}


	/// <summary>
	/// Changes the music to a music type stored inside the music list
	/// </summary>
	/// <param name="musicType">Music type.</param>
	public void changeMusic(MusicTypes musicType)
	{
		defaultLevelMusic = musicType;
		configureMusicMaker();
	}

	void configureMusicMaker()
	{
		//if we don't yet have a persistant music maker, go ahead and create one
		if(persistantMusicMaker == null)
		{
			GameObject persistantMusicGO = new GameObject("persistant music maker");
			DontDestroyOnLoad(persistantMusicGO);
			persistantMusicMaker = persistantMusicGO.AddComponent<AudioSource>();
			persistantMusicMaker.Play();
			persistantMusicMaker.loop = true;
		}


		//anytime we recall the setup... update the music maker with the level's music
		persistantMusicMaker.transform.position = transform.position;
		//set the music maker to play once it's position is set...
		if(persistantMusicMaker.clip != currentMusic)
		{
			persistantMusicMaker.clip = currentMusic;
			persistantMusicMaker.Play();
		}
		//configure its mute!
		persistantMusicMaker.mute = muted;
	}


	#region instance
	public static SoundManager instance
	{
		get;
		private set;
	}
	#endregion


	void OnEnable()
	{
		instance = this;
	}

	void OnDisable()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	private AudioClip currentMusic
	{
		get
		{
			// The enum value indexes the music list directly.
			return music[(int)defaultLevelMusic];
		}
	}


	public void playAudio(SoundTypes soundType)
	{
		playAudio(soundType, 1.0f, 0f);
	}

	/// <summary>
	/// Plays the specified audio type at a certain volume (0 - 2 better, though i don't think there's a max).
	/// </summary>
	/// <param name="soundType">Sound type.</param>
	/// <param name="volume">Volume.</param>
	public void playAudio(SoundTypes soundType, float volume)
	{
		playAudio(soundType, volume, 0.0f);
	}
	
	/// <summary>
	/// Plays the specified audio type at a certain volume (0 - 2 better, though i don't think there's a max) but
	/// waits to play until the time span of sound buffer has passed since the last time the sound has been played.
	/// </summary>
	/// <param name="soundType">Sound type.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="soundBuffer">Sound buffer.</param>
	public void playAudio(SoundTypes soundType, float volume, float soundBuffer)
	{
		//if it is muted yet... don't do anything
		if(muted) return;
		
		if(!lastSoundTime.ContainsKey(soundType))
		{
			// Starting at -10 lets the first play of each sound pass any buffer under ten seconds
			// plus the time since load.
			lastSoundTime.Add(soundType, -10);
		}
		
		//if time is right... play!
		if(Time.timeSinceLevelLoad - lastSoundTime[soundType] > soundBuffer)
		{
			//update the last time this one was played
			lastSoundTime[soundType] = Time.timeSinceLevelLoad;
			AudioSource.PlayClipAtPoint(clips[(int)soundType].randomClip, transform.position, volume);
		}
	}
}

/// <summary>
/// Since Unity can't serilize a list that contains another list, we should use this class
/// to make lists of arrays of sound clips for sound types
/// </summary>
[System.Serializable]
public class SoundManagerAudioClipList
{
	public List<AudioClip> clips = new List<AudioClip>();
	/// <summary>
	/// Gets a random clip from the list.
	/// </summary>
	/// <value>a random clip from the list.</value>
	public AudioClip randomClip{
		get
		{
			// The list must not be empty.
			return clips[Random.Range(0, clips.Count)];
		}
	}
}
