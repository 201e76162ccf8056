/*
 * An Enemy subtype that adds only one public bool, shieldOn.
 */
using UnityEngine;

public class MeleeEnemy : Enemy
{
    public bool shieldOn;
}
