/*
 * Resizes the fill sprite so its width is the HP fraction of the bar's width, with curHP clamped
 * to the range 0 to maxHP. For example, a bar 200 wide with 30 of 120 HP gives a fill of 50. maxHP
 * is expected to be positive.
 */
using UnityEngine;

public class EnemyHP : MonoBehaviour {

	public tk2dSlicedSprite BAR = null;
	public tk2dSlicedSprite FILL = null;
	public Transform ANCHOR = null;

	public void setHP(int curHP, int maxHP)
	{
		if (curHP < 0)
			curHP = 0;
		else if (curHP > maxHP)
			curHP = maxHP;
		Vector2 fillDimension = FILL.dimensions;
		Vector2 barDimension = BAR.dimensions;
		fillDimension.x = curHP * barDimension.x / maxHP;
		FILL.dimensions = fillDimension;
	}
}
