/*
 * Holds one trail sample: a position, an up direction and a timestamp.
 */
using UnityEngine;

class MeekTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;

    public MeekTrailSection()
    {

    }

    public MeekTrailSection(Vector3 p, float t)
    {
        this.point = p;
        this.time = t;
    }
}
