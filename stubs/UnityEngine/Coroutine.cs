// Stand-in for Unity's coroutines: StartCoroutine runs the enumerator through before it returns.
using System;
using System.Collections;
using System.Threading;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static void Run(IEnumerator routine)
        {
            try
            {
                while (routine.MoveNext())
                {
                    object current = routine.Current;
                    if (current is IEnumerator nested) Run(nested);
                    else if (current is WaitForSeconds wait) Thread.Sleep(TimeSpan.FromSeconds(wait.seconds));
                    else if (current is WWW www) www.Wait();
                }
            }
            catch (Exception e)
            {
                // Unity logs an exception of a coroutine and ends that coroutine alone.
                Debug.LogException(e);
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
