/*
 * Two distinct indexes drawn by JALG.GetSwitchs as one swap.
 */
using UnityEngine;

public class JSwitchItem
{


	public int from;
	public int to;
}
