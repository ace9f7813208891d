/*
 * One of six direction sensors around the dead soul, each told apart only by its own object name,
 * which must be exactly left, right, topLeft, topRight, bottomLeft or bottomRight. While a trigger
 * contact lasts, it writes two flags on scr_deadSoul for its direction: whether a tile lies there
 * and whether fire does. It also stores where the soul would stand on that tile.
 * scr_deadSoul.ChooseMove reads the flags and Move reads the stored point. scr_gameMaster calls
 * ClearCheck on all six after each tap, and scr_deadSoul.Move clears the tile flags itself, so the
 * flags are rebuilt from fresh contacts before the next choice.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_checkPlace : MonoBehaviour
{
    /// <summary>
    /// The soul whose flags this sensor writes; every method dereferences it without a check.
    /// </summary>
    public GameObject obj_deadSoulInPlay;
    /// <summary>
    /// Landing points, one per direction; a sensor writes only the field that matches its own name,
    /// so scr_deadSoul must read each field from the sensor with that name.
    /// </summary>
    public Vector3 lHitPoint;
    public Vector3 rHitPoint;
    public Vector3 tlHitPoint;
    public Vector3 trHitPoint;
    public Vector3 blHitPoint;
    public Vector3 brHitPoint;
    /// <summary>
    /// Called for each collider touching the trigger. Each flag is first reset and then set again
    /// only when this collider qualifies, so a contact with any other object leaves the flag false
    /// for that call.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
    {
        if (gameObject.name == "left")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().left = false;
        if (gameObject.name == "right")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().right = false;
        if (gameObject.name == "topLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topLeft = false;
        if (gameObject.name == "topRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topRight = false;
        if (gameObject.name == "bottomLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomLeft = false;
        if (gameObject.name == "bottomRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomRight = false;
        // Tiles outside the board count as open tiles too, so the soul can step onto them.
        if (other.name == "obj_platform" || other.name == "obj_platformOutSide")
        {
            if (gameObject.name == "left")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().left = true;
                // The stand point is 0.75 above the tile centre; for a tile at (1, 0, 3) it is (1,
                // 0.75, 3).
                lHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
            if (gameObject.name == "right")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().right = true;
                rHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
            if (gameObject.name == "topLeft")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topLeft = true;
                tlHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
            if (gameObject.name == "topRight")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topRight = true;
                trHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
            if (gameObject.name == "bottomLeft")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomLeft = true;
                blHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
            if (gameObject.name == "bottomRight")
            {
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomRight = true;
                brHitPoint = other.transform.position + new Vector3(0, 0.75f, 0);
            }
        }
        // Fire is handled like tiles: reset, then set only if the collider is the copy that
        // scr_gameMaster names obj_fire.
        if (gameObject.name == "left")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireLeft = false;
        if (gameObject.name == "right")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireRight = false;
        if (gameObject.name == "topLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopLeft = false;
        if (gameObject.name == "topRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopRight = false;
        if (gameObject.name == "bottomLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomLeft = false;
        if (gameObject.name == "bottomRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomRight = false;
        if (other.name == "obj_fire")
        {
            if (gameObject.name == "left")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireLeft = true;
            if (gameObject.name == "right")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireRight = true;
            if (gameObject.name == "topLeft")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopLeft = true;
            if (gameObject.name == "topRight")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopRight = true;
            if (gameObject.name == "bottomLeft")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomLeft = true;
            if (gameObject.name == "bottomRight")
                obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomRight = true;
        }
    }
    /// <summary>
    /// Resets both flags for this sensor's direction but leaves its stored landing point as it was.
    /// </summary>
    public virtual void ClearCheck()
    {
        if (gameObject.name == "left")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().left = false;
        if (gameObject.name == "right")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().right = false;
        if (gameObject.name == "topLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topLeft = false;
        if (gameObject.name == "topRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().topRight = false;
        if (gameObject.name == "bottomLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomLeft = false;
        if (gameObject.name == "bottomRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().bottomRight = false;
        if (gameObject.name == "left")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireLeft = false;
        if (gameObject.name == "right")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireRight = false;
        if (gameObject.name == "topLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopLeft = false;
        if (gameObject.name == "topRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireTopRight = false;
        if (gameObject.name == "bottomLeft")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomLeft = false;
        if (gameObject.name == "bottomRight")
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().fireBottomRight = false;
    }
}
