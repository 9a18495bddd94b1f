/*
 * Groups delegate signatures for player notifications; the energy and health ones pass both the
 * new value and its change.
 */
using UnityEngine;

public class PlayerDelegates
{
	public delegate void OnPlayerEnergyUpdate(float newEnergyValue, float delta);
	public delegate void OnPlayerHealthUpdate(float newHealthValue, float delta);
	public delegate void OnPlayerTakeDamage(float damageValue, Obstacle source);
	public delegate void OnPlayerDeath();
	public delegate void OnPlayerRevive();
}
