/*
 * Holds the player's cash and bet amounts on an object kept alive across scene loads, opens the
 * main menu scene, and plays one of six sound clips picked by name.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {

    public int playerCash;
    public int anteWager;
    public int bonusFlush;
    public int bonusStraight;

    public AudioClip sndButton;
    public AudioClip sndCard;
    public AudioClip sndFlip;
    public AudioClip sndWin;
    public AudioClip sndLuckywin;
    public AudioClip sndFail;

    AudioSource soundplayer;

	// reference object doesn't destroy on load next level (only when exit)
	void Start () 
	{
        DontDestroyOnLoad(gameObject);

        // The scene change takes effect after this frame, so the AudioSource lookup below still
        // runs.
        Application.LoadLevel("mainmenu");
        soundplayer = gameObject.GetComponent<AudioSource>();
    }

    public void playSound(string sound)
    {
        switch (sound)
        {
            case "button": soundplayer.clip = sndButton; break;
            case "card": soundplayer.clip = sndCard; break;
            case "flip": soundplayer.clip = sndFlip; break;
            case "win": soundplayer.clip = sndWin; break;
            case "luckywin": soundplayer.clip = sndLuckywin; break;
            case "fail": soundplayer.clip = sndFail; break;
            // An unknown name returns without changing the clip or playing anything.
            default: return;
        }

        soundplayer.Play();
    }
}
