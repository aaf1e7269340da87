/*
 * Plays merge effects by setting up to four icon sprites and jumping the Animator straight to a
 * named state. The source sprite goes on three icons and the merged result on the fourth. HideFX
 * returns to the initial state. The Animator is fetched in Start, so these methods need Start to
 * have run first.
 */
using UnityEngine;

public class FruitEffectHandle : CachedMonoBehaviour
{
	Animator animCtr;

	[SerializeField] SpriteRenderer FRUIT_BASE;
	[SerializeField] SpriteRenderer FRUIT_ICON_1;
	[SerializeField] SpriteRenderer FRUIT_ICON_2;
	[SerializeField] SpriteRenderer FRUIT_ICON_3;
	[SerializeField] SpriteRenderer FRUIT_ICON_4;

	// Use this for initialization
	void Start () {
		animCtr = GetComponent<Animator>();
	}

	public void HideFX()
	{
		int animHash = Animator.StringToHash("Fruit_Init");
		animCtr.Play(animHash);
	}

	public void OpenGiftFruit()
	{
		
	}

	public void ShowMerged(Sprite spr)
	{
		FRUIT_ICON_4.sprite = spr;
		int animHash = Animator.StringToHash("Fruit_Merged");
		animCtr.Play(animHash);
	}

	public void DoShortMergFruitFX(Sprite spr, Sprite sprMerged)
	{
		FRUIT_ICON_1.sprite = spr;
		FRUIT_ICON_2.sprite = spr;
		FRUIT_ICON_3.sprite = spr;
		FRUIT_ICON_4.sprite = sprMerged;

		// Differs from DoMergFruitFX only in the state it plays; the sprite setup is the same.
		int animHash = Animator.StringToHash("Fruit_Merge");
		animCtr.Play(animHash);
	}

	public void DoMergFruitFX(Sprite spr, Sprite sprMerged)
	{
		FRUIT_ICON_1.sprite = spr;
		FRUIT_ICON_2.sprite = spr;
		FRUIT_ICON_3.sprite = spr;
		FRUIT_ICON_4.sprite = sprMerged;

		int animHash = Animator.StringToHash("Fruit_Merge_Upgrade");
		animCtr.Play(animHash);
	}

	public void OnEndAnimation()
	{

	}
}
