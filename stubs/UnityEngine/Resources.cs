// Stand-in for Unity's Resources: files under Resources/ beside the game's assembly. A TextAsset is
// any file at the path (extension left off); a ScriptableObject is a JSON file of its fields; an
// AudioClip is any file at the path.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            string name = Path.GetFileName(full);
            if (typeof(T) == typeof(TextAsset))
            {
                byte[] data = File.ReadAllBytes(file);
                return (T)(Object)new TextAsset { name = name, bytes = data, text = System.Text.Encoding.UTF8.GetString(data) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                T asset = (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), new JsonSerializerOptions { IncludeFields = true });
                asset.name = name;
                return asset;
            }
            // An AudioClip here holds only its name and no sound data, unlike a clip that Unity
            // loads.
            if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = name };
            return null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip shot) { clip = shot; Play(); }

        public void Stop() { isPlaying = false; }
    }
}
