/*
 * Pooled floating "+money" label. StartFX places it at scale 0.8, and RunFX grows it to 1.2 and
 * lifts it one unit over one second before returning it to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class EarningMoneyFx : CachedMonoBehaviour
{
    [SerializeField] private Text LBL_MONEY;
    private SpawnPool effectPool;
 
    public void StartFX(int money, Vector3 position)
    {
        transform_.position = position;
        transform_.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        LBL_MONEY.text = string.Format("+{0}", money);
        StartCoroutine(RunFX());
    }
    /// <summary>
    /// PoolManager passes the owning pool here on spawn. RunFX needs that pool to despawn the
    /// label.
    /// </summary>
    private void OnSpawned(SpawnPool pool)
    {
        effectPool = pool;
    }


    IEnumerator RunFX()
    {
        transform_.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1f);
        transform_.DOMoveY(transform_.position.y + 1f, 1f);
        yield return new WaitForSeconds(1f);

        effectPool.Despawn(transform_);
    }
}
