/*
 * Drives the dead soul: it picks a random open neighbour, jumps there, and ends the round either
 * trapped or escaped. The six sensors write the tile and fire flags, and ChooseMove picks a
 * direction. Move then teleports the soul to that sensor's landing point and re-enables taps on
 * scr_gameMaster through TapAgain. When no direction is open, ChooseMove starts the trapped path
 * (burnt sprite, DemiFeast, CreateBlood) if all six neighbours burn, or else the escape path
 * through SadDemi. Both paths raise a PlayerPrefs counter and reload scn_game after a delay, while
 * Update moves the soul toward the mouth or the spawned light.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class scr_deadSoul : MonoBehaviour
{
    public GameObject GM;
    public bool left;
    public bool right;
    public bool topLeft;
    public bool topRight;
    public bool bottomRight;
    public bool bottomLeft;
    /// <summary>
    /// Direction last chosen: 0 left, 1 right, 2 topRight, 3 topLeft, 4 bottomRight, 5 bottomLeft;
    /// Move reads it.
    /// </summary>
    public int whichWayAlice;
    public GameObject l;
    public GameObject r;
    public GameObject tr;
    public GameObject tl;
    public GameObject br;
    public GameObject bl;
    public bool feasting;
    public Sprite spr_burnt;
    public Vector3 mouth;
    public GameObject blood;
    public bool fireLeft;
    public bool fireRight;
    public bool fireTopRight;
    public bool fireTopLeft;
    public bool fireBottomLeft;
    public bool fireBottomRight;
    /// <summary>
    /// Set when the escape path starts from ChooseMove; it makes later calls skip the no-move check
    /// and makes Move ignore any direction.
    /// </summary>
    public bool cantMove;
    public GameObject textT;
    public GameObject textE;
    public GameObject screenBlocker;
    public GameObject obj_checkOutsider;
    public GameObject obj_light;
    public GameObject lightCreated;
    /// <summary>
    /// creLight starts the drift toward lightCreated in Update, blah makes the destroy there happen
    /// once, and rot is the light's spin angle in degrees.
    /// </summary>
    public bool creLight;
    public int rot;
    public bool blah;
    public AudioSource audioSor;
    public AudioClip snd_feasting;
    public AudioClip snd_ahh;
    public AudioClip snd_getInBelly;
    public AudioClip snd_ohBoy;
    public AudioClip snd_youFools;
    public GameObject musicBoxx;
    public virtual void Start()
    {
        // Requires an active object named obj_musicBox; Find returns null otherwise and the next
        // line throws.
        musicBoxx = GameObject.Find("obj_musicBox");
        if (!musicBoxx.GetComponent<scr_musicBox>().alreadyLoaded)
            musicBoxx.GetComponent<scr_musicBox>().alreadyLoaded = true;
        // The delay gives the sensors' trigger callbacks time to set the flags before the first
        // choice.
        Invoke("ChooseMove", 0.2f);
        textT.GetComponent<Text>().text = PlayerPrefs.GetInt("soulsTrapped").ToString();
        textE.GetComponent<Text>().text = PlayerPrefs.GetInt("soulsExcaped").ToString();
    }
    public virtual void Update()
    {
        // Steps are per frame and not scaled by time: x closes in by 0.05 and z only rises by 0.1
        // until it reaches mouth.z. A soul at x 1.0 needs about 20 frames to line up with a mouth
        // at x 0.
        if (feasting)
        {
            if (transform.position.x < mouth.x)
            {
                var p = transform.position;
                p.x = transform.position.x + 0.05f;
                transform.position = p;
            }
            if (transform.position.x > mouth.x)
            {
                var u = transform.position;
                u.x = transform.position.x - 0.05f;
                transform.position = u;
            }
            if (transform.position.z < mouth.z)
            {
                var z = transform.position;
                z.z = transform.position.z + 0.1f;
                transform.position = z;
            }
        }
        if (creLight)
        {
            // One degree per frame, so the light turns once every 360 frames.
            rot++;
            lightCreated.transform.eulerAngles = new Vector3(-90, rot, 0);
            if (!blah)
            {
                Destroy(obj_checkOutsider, 0);
                blah = true;
            }
            if (transform.position.x < lightCreated.transform.position.x)
            {
                var ad = transform.position;
                ad.x = transform.position.x + 0.05f;
                transform.position = ad;
            }
            if (transform.position.x > lightCreated.transform.position.x)
            {
                var ai = transform.position;
                ai.x = transform.position.x - 0.05f;
                transform.position = ai;
            }
            // Stops 0.2 short of the light in z, while x follows the light as in the feast drift.
            if (transform.position.z < lightCreated.transform.position.z - 0.2f)
            {
                var an = transform.position;
                an.z = transform.position.z + 0.1f;
                transform.position = an;
            }
        }
    }
    /// <summary>
    /// Range(0, 6) yields 0 to 5, one per direction. If the chosen neighbour has no tile or holds
    /// fire, the method reschedules itself, so it keeps retrying until an open direction comes up.
    /// </summary>
    public virtual void ChooseMove()
    {
        switch (UnityEngine.Random.Range(0, 6))
        {
            case 0:
                if (left && !fireLeft)
                {
                    whichWayAlice = 0;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
            case 1:
                if (right && !fireRight)
                {
                    whichWayAlice = 1;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
            case 2:
                if (topRight && !fireTopRight)
                {
                    whichWayAlice = 2;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
            case 3:
                if (topLeft && !fireTopLeft)
                {
                    whichWayAlice = 3;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
            case 4:
                if (bottomRight && !fireBottomRight)
                {
                    whichWayAlice = 4;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
            case 5:
                if (bottomLeft && !fireBottomLeft)
                {
                    whichWayAlice = 5;
                    Invoke("Move", 0);
                }
                else
                {
                    Invoke("ChooseMove", 0);
                }
                break;
        }
        // Runs after every pick, whichever case was taken. Each nested test passes only when that
        // direction is blocked, by fire or by a missing tile, so the body runs only when the soul
        // cannot move at all.
        if (!cantMove)
            if (fireLeft || !left)
                if (fireTopLeft || !topLeft)
                    if (fireRight || !right)
                        if (fireTopRight || !topRight)
                            if (fireBottomRight || !bottomRight)
                                if (fireBottomLeft || !bottomLeft)
                                    if (!feasting && fireLeft && fireTopLeft && fireBottomLeft && fireRight && fireTopRight && fireBottomRight)
                                    {
                                        // Trapped timeline: DemiFeast after 0.725 s, CreateBlood
                                        // after 1.25 s and its reload 3 s later, about 4.25 s from
                                        // here.
                                        GetComponent<SpriteRenderer>().sprite = spr_burnt;
                                        GM.GetComponent<scr_gameMaster>().demi.GetComponent<Animation>().CrossFade("won");
                                        Invoke("DemiFeast", 0.725f);
                                        // feasting starts the drift toward mouth in Update and
                                        // keeps this block from running twice, since the retries
                                        // scheduled in the switch keep calling ChooseMove.
                                        feasting = true;
                                        Invoke("CreateBlood", 1.25f);
                                        Destroy(obj_checkOutsider, 0);
                                        screenBlocker.SetActive(true);
                                    }
                                    else
                                        if (!feasting)
                                        {
                                            cantMove = true;
                                            Invoke("SadDemi", 0);
                                            Destroy(obj_checkOutsider, 0);
                                            screenBlocker.SetActive(true);
                                        }
    }
    public virtual void Move()
    {
        // Jumps straight to the stored landing point; when cantMove is set the position stays, but
        // taps are still re-enabled below.
        if (whichWayAlice == 0 && !cantMove)
            transform.position = l.GetComponent<scr_checkPlace>().lHitPoint;
        if (whichWayAlice == 1 && !cantMove)
            transform.position = r.GetComponent<scr_checkPlace>().rHitPoint;
        if (whichWayAlice == 2 && !cantMove)
            transform.position = tr.GetComponent<scr_checkPlace>().trHitPoint;
        if (whichWayAlice == 3 && !cantMove)
            transform.position = tl.GetComponent<scr_checkPlace>().tlHitPoint;
        if (whichWayAlice == 4 && !cantMove)
            transform.position = br.GetComponent<scr_checkPlace>().brHitPoint;
        if (whichWayAlice == 5 && !cantMove)
            transform.position = bl.GetComponent<scr_checkPlace>().blHitPoint;
        // Within these files taps come back only from here, so while the soul has no open
        // direction the player cannot place fire.
        GM.GetComponent<scr_gameMaster>().Invoke("TapAgain", 0.2f);
        // Tile flags are dropped so the next choice waits for fresh trigger contacts; fire flags
        // stay until ClearCheck.
        left = false;
        right = false;
        topLeft = false;
        topRight = false;
        bottomLeft = false;
        bottomRight = false;
    }
    public virtual void DemiFeast()
    {
        screenBlocker.SetActive(true);
        GM.GetComponent<scr_gameMaster>().demi.GetComponent<Animation>().CrossFade("feast");
        // A missing key reads as 0, so the first trap stores 1.
        PlayerPrefs.SetInt("soulsTrapped", PlayerPrefs.GetInt("soulsTrapped") + 1);
        textT.GetComponent<Text>().text = PlayerPrefs.GetInt("soulsTrapped").ToString();
        // Range(0, 4) yields 0 to 3 and cases 2 and 3 play nothing, so a voice line plays half the
        // time, and only when the sound setting is 1.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                if (PlayerPrefs.GetInt("sound") == 1)
                    audioSor.PlayOneShot(snd_getInBelly);
                break;
            case 1:
                if (PlayerPrefs.GetInt("sound") == 1)
                    audioSor.PlayOneShot(snd_youFools);
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }
    public virtual void CreateBlood()
    {
        // Blood always spawns at the fixed point (0, 0, 4.5), not at the soul.
        Instantiate(blood, new Vector3(0, 0, 4.5f), Quaternion.identity);
        Invoke("RestartLevel", 3);
        if (PlayerPrefs.GetInt("sound") == 1)
            audioSor.PlayOneShot(snd_feasting);
    }
    public virtual void SadDemi()
    {
        screenBlocker.SetActive(true);
        GM.GetComponent<scr_gameMaster>().demi.GetComponent<Animation>().CrossFade("lost");
        Invoke("RestartLevel", 3);
        // ShakeHead runs halfway through the 3 s wait before the reload.
        Invoke("ShakeHead", 1.5f);
        PlayerPrefs.SetInt("soulsExcaped", PlayerPrefs.GetInt("soulsExcaped") + 1);
        textE.GetComponent<Text>().text = PlayerPrefs.GetInt("soulsExcaped").ToString();
        // The light spawns at a fixed point, and Update then moves the soul toward it while
        // spinning it.
        lightCreated = Instantiate(obj_light, new Vector3(-2.38f, 0, 6.76f), Quaternion.identity);
        creLight = true;
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                if (PlayerPrefs.GetInt("sound") == 1)
                    audioSor.PlayOneShot(snd_ahh);
                break;
            case 1:
                if (PlayerPrefs.GetInt("sound") == 1)
                    audioSor.PlayOneShot(snd_ohBoy);
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }
    public virtual void ShakeHead()
    {
        GM.GetComponent<scr_gameMaster>().demi.GetComponent<Animation>().CrossFade("shakeHead");
    }
    /// <summary>
    /// Reloads the game scene; obj_musicBox survives through DontDestroyOnLoad, while this object
    /// and its pending Invokes are gone.
    /// </summary>
    public virtual void RestartLevel()
    {
        Application.LoadLevel("scn_game");
    }
}
