/*
 * Gives the angle in degrees from a transform to a point; a point straight above gives 90.
 */
using UnityEngine;

public static class TranformExtention
{

	public static float CallAngle(this Transform transform, Vector2 vec)
	{
		return Mathf.Atan2(vec.y - transform.position.y, vec.x - transform.position.x) * Mathf.Rad2Deg;
	}
}
