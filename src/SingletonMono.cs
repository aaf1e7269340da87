using UnityEngine;

/// <summary>
/// Gives each manager one live instance, reached as X.I. When the loaded scenes hold none, a new
/// object carrying T is made and kept across scene loads. A destroyed instance compares equal to
/// null, so after a scene reload I finds the new scene's object.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }
}
