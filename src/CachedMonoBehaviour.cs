/*
 * Looks up the Transform once with GetComponent on first access, then returns the stored
 * reference.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
  Transform _cachedTransform;
  public Transform transform_
  {
    get
    {
      if (_cachedTransform == null)
      {
        _cachedTransform = GetComponent<Transform>();
      }
      return _cachedTransform;
    }
  }
}
