/*
 * Singleton front for the shared "EffectPool". Each method spawns a named prefab and passes its
 * arguments to that prefab's component. The blender fruit and the fruit icon are handed back to
 * callers, which later return them through DespawmFX.
 */
using PathologicalGames;
using UnityEngine;

public class EffectManager : SingletonMono<EffectManager>
{

    private SpawnPool effectPool;

    void Start()
    {
        // The pool is looked up in Start, so the spawn methods depend on Start having run first.
        effectPool = PoolManager.Pools["EffectPool"];
    }

    public void SpawmCup(int money, Sprite fruitIcon)
    {
        Transform tmpFx = effectPool.Spawn("FRUIT_CUP");
        tmpFx.GetComponent<FruitCupFx>().StartFX(money, fruitIcon);
    }

    public void SpawmEarningMoney(int money, Vector3 position)
    {
        Transform effect_ = effectPool.Spawn("ADD_MONEY_FX");
        effect_.GetComponent<EarningMoneyFx>().StartFX(money, position);
    }

    public void SpawmExp(Vector3 pos)
    {
        Transform tmpFx = effectPool.Spawn("EXP_FX");
        tmpFx.GetComponent<MergExpFx>().StartFX(pos);
    }

    /// <summary>
    /// Returns the transform so the caller can keep it and despawn it when work stops.
    /// </summary>
    public Transform SpawmFruitInBlender(Sprite fruitIcon)
    {
        Transform tmpFx = effectPool.Spawn("FRUIT_IN_BENDER");
        tmpFx.GetComponent<FruitBlender>().StartFX(fruitIcon);
        return tmpFx;
    }

    public FruitIcon SpawmFruitIcon()
    {
        Transform tmpFx = effectPool.Spawn("FRUIT");
        return tmpFx.GetComponent<FruitIcon>();
    }

    public void SpawmX2FX()
    {
        Transform tmpFx = effectPool.Spawn("SpeedX2FX");
        tmpFx.position = Vector3.zero;
    }

    public void DespawmFX(Transform FX_)
    {
        effectPool.Despawn(FX_);
    }

}
