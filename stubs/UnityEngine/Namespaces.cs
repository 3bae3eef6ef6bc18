// Stand-ins for the Unity namespaces that the game's scripts only name in `using`.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEditor
{
    public static class EditorApplication { }
}

namespace UnityEditor.Callbacks
{
    public sealed class PostProcessBuildAttribute : System.Attribute { }
}
