/*
 * Gives plain C# classes one lazy instance. The first read of Instance builds T with its
 * parameterless constructor and calls Init once, and later reads return that same object.
 */
using UnityEngine;

public class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    protected Singleton()
    {

    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.Init();
            }

            return _instance;
        }
    }

    public void Call()
    {

    }

    protected virtual void Init()
    {

    }

}
