/// <summary>
/// Creates one shared T the first time Instance is read, using T's parameterless constructor.
/// </summary>
public abstract class Singleton<T> where T : class, new()
{
    #region 单例
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = new T();
            return _instance;
        }
    }
    protected Singleton() { }
    #endregion
}
