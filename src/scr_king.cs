/*
 * Moves this object back and forth along x between startPos and endPos at speed units per second,
 * turning it to face the way it goes.
 */
using System;
using UnityEngine;

[Serializable]
public class scr_king : MonoBehaviour
{
    public float startPos;
    public float endPos;
    public float speed;
    public bool flip;
    public virtual void Update()
    {
        if (transform.position.x >= endPos)
        {
            flip = true;
            var l = transform.eulerAngles;
            l.x = 0;
            transform.eulerAngles = l;
            var n = transform.position;
            // Pushing 0.01 back inside the bound keeps the edge test from firing again on the next
            // frame.
            n.x = endPos - 0.01f;
            transform.position = n;
        }
        if (transform.position.x <= startPos)
        {
            flip = false;
            var o = transform.position;
            o.x = startPos + 0.01f;
            transform.position = o;
        }
        if (flip)
        {
            var r = transform.localPosition;
            r.x = transform.localPosition.x - speed * Time.deltaTime;
            transform.localPosition = r;
            // Rotation is reset every frame; only the x angle, 0 or 180, differs between the two
            // directions.
            transform.eulerAngles = new Vector3(0, 90, 90);
        }
        else
        {
            var u = transform.localPosition;
            u.x = transform.localPosition.x + speed * Time.deltaTime;
            transform.localPosition = u;
            transform.eulerAngles = new Vector3(180, 90, 90);
        }
    }
}
