/*
 * Pooled effect that returns itself to its pool two seconds after each spawn.
 */
using PathologicalGames;
using UnityEngine;

public class SpeedX2FX : CachedMonoBehaviour
{
    void OnSpawned(SpawnPool pool)
    {
        pool.Despawn(transform_, 2f);
    }
}
