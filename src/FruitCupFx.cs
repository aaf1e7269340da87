/*
 * Pooled cup effect for one blender payout. StartFX stores the amount and the fruit sprite.
 * EndAnimation refreshes the money label, spawns a "+money" popup half a unit above the cup, and
 * despawns the cup 0.2 s later.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class FruitCupFx : CachedMonoBehaviour
{
    [SerializeField] private Animator animCtr;
    [SerializeField] private SpriteRenderer fruitSpr;

    private int cupMoney;
    private SpawnPool effectPool;


    public void StartFX(int money, Sprite fruitIcon)
    {
        cupMoney = money;
        fruitSpr.sprite = fruitIcon;

    }

    private void OnSpawned(SpawnPool pool)
    {
        effectPool = pool;
    }

    public void EndAnimation()
    {
        IngameManager.I.UpdateMoney();

        Vector3 pos = transform_.position;
        pos.y += 0.5f;

        EffectManager.I.SpawmEarningMoney(cupMoney, pos);
        effectPool.Despawn(transform_, 0.2f);
    }


}
