/*
 * Holds a pickup's kind and point value; Score sums the points of Coin items to get the stage
 * maximum.
 */
using UnityEngine;

public class ItemControl : MonoBehaviour
{
	public	enum Type
	{
		Coin	= 1,
		Sushi	= 2,
		LuckyCoin	= 3,
	}
	public	Type	type = Type.Coin;
	public	int		point = 1;

	private void OnAnimationFinish ()
	{
		Destroy (gameObject);
	}
}
