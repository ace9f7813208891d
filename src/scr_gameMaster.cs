/*
 * Turns each tap on a board tile into fire and hands the turn back to the soul. A tap is accepted
 * only while ableToTap is set. The flag is cleared here and set again by TapAgain, which
 * scr_deadSoul.Move schedules, so the player and the soul alternate one fire per move. After a
 * fire is placed, all six sensors are cleared and the soul's ChooseMove is scheduled 0.2 s later.
 */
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
        if (!PlayerPrefs.HasKey("soulsTrapped"))
            PlayerPrefs.SetInt("soulsTrapped", 0);
        if (!PlayerPrefs.HasKey("soulsExcaped"))
            PlayerPrefs.SetInt("soulsExcaped", 0);
    }
    public virtual void Update()
    {
        if (ableToTap)
            if (Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Rays longer than 100 units miss, and only tiles, inside or outside the board,
                // take fire.
                if (Physics.Raycast(ray, out var hit, 100))
                    if (hit.collider.name == "obj_platform" || hit.collider.name == "obj_platformOutSide")
                    {
                        // The copy is named as scr_checkPlace looks for it, and the tile goes, so
                        // the sensors read a fire there and no tile.
                        var fire = Instantiate(obj_fire, hit.collider.transform.position, Quaternion.identity);
                        fire.name = "obj_fire";
                        hit.collider.gameObject.SetActive(false);
                        ableToTap = false;
                        if (PlayerPrefs.GetInt("sound") == 1)
                            audioSor.PlayOneShot(snd_flameOn);
                        // A sensor over a gap gets no trigger, so its flags are cleared here.
                        c1.GetComponent<scr_checkPlace>().ClearCheck();
                        c2.GetComponent<scr_checkPlace>().ClearCheck();
                        c3.GetComponent<scr_checkPlace>().ClearCheck();
                        c4.GetComponent<scr_checkPlace>().ClearCheck();
                        c5.GetComponent<scr_checkPlace>().ClearCheck();
                        c6.GetComponent<scr_checkPlace>().ClearCheck();
                        ChangeDemi();
                        // The 0.2 s delay gives the sensors time to report the new fire and the
                        // missing tile before the soul picks.
                        obj_deadSoulInPlay.GetComponent<scr_deadSoul>().Invoke("ChooseMove", 0.2f);
                    }
            }
    }
    public virtual void TapAgain()
    {
        ableToTap = true;
    }
    /// <summary>
    /// Returns demi to idle only while the soul is still in play.
    /// </summary>
    public virtual void ChangeDemi()
    {
        if (!obj_deadSoulInPlay.GetComponent<scr_deadSoul>().cantMove && !obj_deadSoulInPlay.GetComponent<scr_deadSoul>().feasting)
            demi.GetComponent<Animation>().CrossFade("idle");
    }
}
