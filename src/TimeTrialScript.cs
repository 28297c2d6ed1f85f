/*
 * Empty behaviour that the host puts on the time-trial text.
 */
using UnityEngine;

public class TimeTrialScript : MonoBehaviour {

}
