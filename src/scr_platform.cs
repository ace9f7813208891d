/*
 * At level start each tile deactivates itself with chance 2 in 15, since Range yields 0 to 14.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_platform : MonoBehaviour
{
    public virtual void Start()
    {
        Invoke("Disable", 0);
    }
    public virtual void Disable()
    {
        if (UnityEngine.Random.Range(0, 15) <= 1)
            gameObject.SetActive(false);
    }
}
