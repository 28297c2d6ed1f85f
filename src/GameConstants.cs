/*
 * Static flags and numbers kept across scene loads.
 */
using UnityEngine;


public static class GameConstants 
{
	public static bool animalPicked;
	public static bool soomlaInit;
	public static int enviormentNo = 1;
}
