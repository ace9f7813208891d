/*
 * Keeps background music across scene loads and mirrors the sound setting onto its AudioSource and
 * the sound sprite. soundOnOff is true while muted, and Changeroini checks it so that a repeated
 * call makes no change.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_musicBox : MonoBehaviour
{
    public bool soundOnOff;
    public Sprite spr_on;
    public Sprite spr_off;
    public GameObject sound_spr;
    public bool alreadyLoaded;
    public virtual void Awake()
    {
        // Survives reloads of scn_game, so alreadyLoaded and the music carry over between rounds.
        DontDestroyOnLoad(gameObject);
    }
    public virtual void Start()
    {
        // The default of 1 means a missing key counts as sound on.
        if (PlayerPrefs.GetInt("sound", 1) == 0)
        {
            GetComponent<AudioSource>().enabled = false;
            soundOnOff = true;
            sound_spr.GetComponent<SpriteRenderer>().sprite = spr_off;
        }
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            GetComponent<AudioSource>().enabled = true;
            soundOnOff = false;
            sound_spr.GetComponent<SpriteRenderer>().sprite = spr_on;
        }
        // Music starts 0.51 s after Start.
        Invoke("PlayMusic", 0.51f);
    }
    public virtual void Changeroini()
    {
        if (PlayerPrefs.GetInt("sound") == 0 && !soundOnOff)
        {
            GetComponent<AudioSource>().enabled = false;
            soundOnOff = true;
            sound_spr.GetComponent<SpriteRenderer>().sprite = spr_off;
        }
        if (PlayerPrefs.GetInt("sound") == 1 && soundOnOff)
        {
            GetComponent<AudioSource>().enabled = true;
            soundOnOff = false;
            sound_spr.GetComponent<SpriteRenderer>().sprite = spr_on;
        }
    }
    public virtual void PlayMusic()
    {
        GetComponent<AudioSource>().Play();
    }
}
