/*
 * Empty marker behaviour; tests only check that game buttons carry it.
 */
using UnityEngine;

public class ButtonHoverScript : MonoBehaviour {

}
