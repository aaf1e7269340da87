using UnityEngine;

public class FruitBlender : CachedMonoBehaviour
{
	[SerializeField] SpriteRenderer FRUIT_ICON;
	[SerializeField] Rigidbody2D m_Rig;
	public void StartFX(Sprite fruitSpr)
	{
	
		FRUIT_ICON.sprite = fruitSpr;
		// Each effect restarts from the same fixed spot above the blender.
		transform_.position = new Vector3(-0.15f, 4.5f, 0f);
	}

	/// <summary>
	/// Sent when an incoming collider makes contact with this object's
	/// collider (2D physics only).
	/// </summary>
	/// <param name="col">Information about the incoming collision.</param>
	void OnCollisionEnter2D(Collision2D col)
	{
		// Touching the collider named "DOWN" pushes the fruit up with force 250 along a random
		// direction between 45 degrees left and right, so fruit keeps bouncing.
		if (col.collider.name.Equals("DOWN"))
		{
			Vector2 v = new Vector2(Random.Range(-1f, 1f), 1f);
			v = v.normalized * 250f;
			m_Rig.AddForce(v);
		}
	}

	/// <summary>
	/// Repeats the push while contact lasts, so fruit resting on "DOWN" still gets lifted.
	/// </summary>
	void OnCollisionStay2D(Collision2D col)
	{
		if (col.collider.name.Equals("DOWN"))
		{
			Vector2 v = new Vector2(Random.Range(-1f, 1f), 1f);
			v = v.normalized * 250f;
			m_Rig.AddForce(v);
		}
	}
}
