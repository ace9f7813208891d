using System;
using UnityEngine;

[Serializable]
public class scr_gameMaster : MonoBehaviour
{
    public GameObject obj_fire;
    public bool ableToTap;
    public GameObject obj_deadSoulInPlay;
    public GameObject c1;
    public GameObject c2;
    public GameObject c3;
    public GameObject c4;
    public GameObject c5;
    public GameObject c6;
    public GameObject demi;
    public GameObject obj_menu;
    public AudioSource audioSor;
    public AudioClip snd_flameOn;
    public virtual void Start()
    {
        // Seeds both tallies once so later reads and increments start from an explicit 0.
        if (!PlayerPrefs.HasKey("soulsTrapped"))
            PlayerPrefs.SetInt("soulsTrapped", 0);
        if (!PlayerPrefs.HasKey("soulsExcaped"))
            PlayerPrefs.SetInt("soulsExcaped", 0);
    }
    public virtual void TapAgain()
    {
        ableToTap = true;
    }
    public virtual void ChangeDemi()
    {
        // The idle animation is skipped once an outcome has started, so it never overrides the
        // won, lost or feast animation.
        if (!obj_deadSoulInPlay.GetComponent<scr_deadSoul>().cantMove && !obj_deadSoulInPlay.GetComponent<scr_deadSoul>().feasting)
            demi.GetComponent<Animation>().CrossFade("idle");
    }
}
