/*
 * Defines five achievement values, implicitly numbered zero to four in order.
 */
using UnityEngine;

public enum AchievementItem
{
	Fast,
	SuperFast,
	LightningFast,
	Thriving,
	Blessed,
}
