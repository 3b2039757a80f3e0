/*
 * Only holds left and right hand transforms; no behavior here.
 */
using UnityEngine;

public class WeaponSnap : MonoBehaviour
{
	public Transform leftHand, rightHand;
}
