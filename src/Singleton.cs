/// <summary>
/// The plug-ins' name for a MonoSingleton: Instance finds the one object of T, or creates it.
/// </summary>
public class Singleton<T> : MonoSingleton<T> where T : UnityEngine.MonoBehaviour
{
}
