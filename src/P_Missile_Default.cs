/*
 * Uses the table-driven missile behaviour unchanged.
 */
using UnityEngine;

public class P_Missile_Default : P_Missile_Base 
{

}
