/*
 * Plain data holder for one wheel's rotation, steering limit, graphic, drive and handbrake flags.
 */
using UnityEngine;

public class wheelData
{
    public float rotation;
    public float maxSteerAngle;
    public Transform graphic;
    public bool powered;
    public bool handbraked;
    public Vector3 originalRotation;
}
