/*
 * Pooled experience effect that moves to the fixed point (-3.3, 6.05) in one second. It then
 * refreshes the top bar level, swaps its start visual for the end visual, and despawns itself one
 * second later.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class MergExpFx : CachedMonoBehaviour
{
    [SerializeField] private GameObject startFx;
    [SerializeField] private GameObject endFx;


    private SpawnPool effectPool;

    public void StartFX(Vector3 pos)
    {
        startFx.SetActive(true);
        endFx.SetActive(false);
        transform_.position = pos;

        transform_.DOMove(new Vector3(-3.3f, 6.05f, 0), 1f).OnComplete(() =>
        {
            IngameManager.I.TOPBAR.UpdateLevel();

            startFx.SetActive(false);
            endFx.SetActive(true);
            effectPool.Despawn(transform_, 1f);
        });
     
    }

    private void OnSpawned(SpawnPool pool)
    {
        effectPool = pool;
    }
}
