// The host's part of the Unity player: frames (Start before the first Update, then Update and
// OnGUI of every enabled MonoBehaviour on an active GameObject), clicks, and clearing the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerHost
    {
        // Runs one frame; the buttons that OnGUI laid out in it are returned.
        public static List<string> Frame(string clickLabel = null)
        {
            GUILayout.click = clickLabel;
            GUILayout.frameButtons.Clear();
            // A behaviour made during Start is started too; one made later waits for the next frame.
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Lifecycle.Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Lifecycle.Send(b, "Update");
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Lifecycle.Send(b, "OnGUI");
            GUILayout.click = null;
            return GUILayout.frameButtons.ToList();
        }

        public static void ClearScene()
        {
            foreach (GameObject go in GameObject.AllObjects) Object.Destroy(go);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return GameObject.AllObjects.Where(g => g.activeSelf)
                .SelectMany(g => g.Components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && !b.destroyed).ToList();
        }
    }
}
