// Stand-in for Unity's player loop, Time, Debug, Application and coroutines. PlayerLoop is the stand-in's
// public entry: the launcher and the tests run frames through it (60 a second) and send OnApplicationPause.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Transform> Roots = new List<Transform>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_ToDestroy = new List<Object>();

        /// <summary>
        /// The folder that holds the PlayerPrefs file: the phone's storage for this launch.
        /// </summary>
        public static string SaveFolder = "save";

        /// <summary>
        /// Set by Application.Quit; the launcher ends when it sees it.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// One frame: time, physics, Start and Update, coroutines, LateUpdate, end of frame, then the
        /// objects destroyed during the frame go.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance(FrameTime);
            // Physics steps once per frame with that frame's deltaTime. Unity steps at
            // Time.fixedDeltaTime, zero or more times a frame. WaitForFixedUpdate resumes right
            // after this step.
            Physics2D.Step(Time.deltaTime);
            Resume(c => c.Waiting is WaitForFixedUpdate, false);

            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    behaviour.Send("Start");
                }
            }
            SendToActive("Update");
            Resume(c => c.IsReady(), false);
            SendToActive("LateUpdate");
            Resume(c => c.Waiting is WaitForEndOfFrame, true);

            foreach (Object obj in s_ToDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            s_ToDestroy.Clear();
        }

        static void SendToActive(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Send(message);
                }
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.Send("OnApplicationPause", paused);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_ToDestroy.Contains(obj))
            {
                s_ToDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            Behaviours.RemoveAll(b => b.m_Destroyed);
            Object.DestroyImmediate(obj);
            Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.Owner == owner)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>
        /// What yielded this frame waits for the next one, except for the end of the frame.
        /// </summary>
        static void Resume(Predicate<Coroutine> ready, bool sameFrame)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.Done && (sameFrame || coroutine.StartFrame < Time.frameCount) && ready(coroutine))
                {
                    coroutine.Step();
                }
            }
            s_Coroutines.RemoveAll(c => c.Done);
        }
    }

    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_WakeTime;

        public WaitForSecondsRealtime(float time)
        {
            m_WakeTime = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < m_WakeTime;
    }

    /// <summary>
    /// A running coroutine: what it waits for, and whether it is done. A nested routine runs as a coroutine
    /// of its own that this one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        readonly IEnumerator m_Routine;
        internal object Waiting;
        float m_WakeTime;
        internal int StartFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            m_Routine = routine;
        }

        internal void Stop()
        {
            Done = true;
        }

        internal bool IsReady()
        {
            switch (Waiting)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= m_WakeTime;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine inner:
                    return inner.Done;
                default:
                    // Unity resumes a coroutine that yields any other object on the next frame.
                    // Here such a coroutine never resumes. The exceptions are WaitForEndOfFrame
                    // and WaitForFixedUpdate, which Resume checks separately.
                    return false;
            }
        }

        internal void Step()
        {
            if (Done || Owner.m_Destroyed)
            {
                Done = true;
                return;
            }
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Done = true;
                return;
            }
            StartFrame = Time.frameCount;
            Waiting = m_Routine.Current;
            if (Waiting is WaitForSeconds wait)
            {
                m_WakeTime = Time.time + wait.Seconds;
            }
            else if (Waiting is IEnumerator nested && !(Waiting is CustomYieldInstruction))
            {
                Waiting = PlayerLoop.StartCoroutine(Owner, nested);
            }
        }
    }

    /// <summary>
    /// Time as the player loop counts it, not the wall clock: every frame lasts 1/60 s unscaled.
    /// </summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unity reads the real clock here. This stub returns the sum of the frame times, so
        /// WaitForSecondsRealtime counts frames as well.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            unscaledTime += frameTime;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.WriteLine(exception.StackTrace);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Unity reports the platform it runs on, but this stub always reports Android.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// The loop here always runs frames of 1/60 s, whatever this is set to.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Unity ends the player, but this stub only logs and sets QuitRequested. The caller keeps
        /// running until it checks that flag.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.QuitRequested = true;
        }
    }
}
