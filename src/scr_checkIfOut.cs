/*
 * Starts the escape sequence once, when this trigger touches the tile named obj_platformOutSide;
 * lost blocks any repeat.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_checkIfOut : MonoBehaviour
{
    public GameObject obj_deadSoulInPlay;
    public bool lost;
    public virtual void OnTriggerStay(Collider other)
    {
        if (other.name == "obj_platformOutSide" && !lost)
        {
            obj_deadSoulInPlay.GetComponent<scr_deadSoul>().Invoke("SadDemi", 0);
            lost = true;
        }
    }
}
