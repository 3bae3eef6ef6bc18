// Stand-in for Unity's Debug and Application: log lines go to standard output and to
// Application.logMessageReceived; settings UNITY_DEBUG_BUILD and UNITY_APP_IDENTIFIER.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Only this setting decides it here, while Unity reports true in the Editor and in
            // development builds.
            get { return Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD") == "1"; }
        }

        public static void Log(object message) { Write(message, LogType.Log); }

        public static void LogWarning(object message) { Write(message, LogType.Warning); }

        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, type);
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Report(string text, LogType type)
        {
            LogCallback handler = logMessageReceived;
            // Handlers always get an empty stack trace here, while Unity can pass the trace of the
            // logging call.
            if (handler != null) handler(text, string.Empty, type);
        }

        public static string identifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.example.spacefarm"; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh":
                        return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                            ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    // Every other language gives Unknown here, while Unity names the device's
                    // language.
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }
}
