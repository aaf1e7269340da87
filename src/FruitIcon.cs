/*
 * Keeps a fruit sprite and its stamp together: the stamp draws one sorting order above the fruit
 * and shares its color.
 */
using UnityEngine;

public class FruitIcon : CachedMonoBehaviour
{
	public SpriteRenderer fruitSpr;
	public SpriteRenderer stampSpr;

	public void SetSortingOrder(int order)
	{
		fruitSpr.sortingOrder = order;
		stampSpr.sortingOrder = order + 1;
	}

	public void SetColor(Color color)
	{
		fruitSpr.color = color;
		stampSpr.color = color;
	}
}
