/*
 * Gives a MonoBehaviour subclass T a static Instance. The getter searches the scene when none is
 * cached and creates a GameObject only if AutoCreateObject is set, and each Awake replaces the
 * cached reference with the object just awakened.
 */
using UnityEngine;

#pragma warning disable 414

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;   
    protected static bool AutoCreateObject = false;
    public static T Instance
    {
        get
        {
            if (!mInstance)
            {
                mInstance = FindObjectOfType<T>();

                if (!mInstance && AutoCreateObject)
                {
                    GameObject NewObj = new GameObject(typeof(T).ToString());
                    mInstance = NewObj.AddComponent<T>();
                }
            }

            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this as T;
    }
}
