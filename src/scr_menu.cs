/*
 * Runs the title screen: after one second taps are accepted. A tap on spr_menu5 loads scn_game,
 * and a tap on obj_sound toggles the sound setting that scr_musicBox applies.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_menu : MonoBehaviour
{
    public bool able;
    public bool ableToChangeSound;
    public GameObject musicBox;
    public AudioSource audioSor;
    public AudioClip snd_intro;
    public virtual void Start()
    {
        Invoke("YouShallPass", 1);
        if (!PlayerPrefs.HasKey("sound"))
            PlayerPrefs.SetInt("sound", 1);
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSor.PlayOneShot(snd_intro);
    }
    public virtual void Update()
    {
        if (able)
            if (Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out var hit, 100))
                {
                    if (hit.collider.name == "spr_menu5")
                        Application.LoadLevel("scn_game");
                    if (ableToChangeSound)
                    {
                        // The braceless if covers only the toggle. The lines below run for any hit
                        // while ableToChangeSound is set, and Changeroini changes nothing when the
                        // state already matches.
                        if (hit.collider.name == "obj_sound")
                            if (PlayerPrefs.GetInt("sound") == 0)
                                PlayerPrefs.SetInt("sound", 1);
                            else
                                PlayerPrefs.SetInt("sound", 0);
                        musicBox.GetComponent<scr_musicBox>().Invoke("Changeroini", 0);
                        ableToChangeSound = false;
                        // The 0.5 s cooldown means a held press flips the setting every half
                        // second instead of every frame.
                        Invoke("ChangeSound", 0.5f);
                    }
                }
            }
    }
    public virtual void YouShallPass()
    {
        able = true;
    }
    public virtual void ChangeSound()
    {
        ableToChangeSound = true;
    }
}
