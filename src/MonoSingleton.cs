using UnityEngine;

/// <summary>
/// Instance finds the live component when it holds none or the one it held was destroyed, so
/// subclasses keep their own Awake.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
  private static T instance;

  public static T Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<T>();
      }
      return instance;
    }
  }
}
