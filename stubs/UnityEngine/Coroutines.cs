// Stand-in for UnityEngine (not Unity's code): coroutines (yield null, WaitForSeconds on scaled time,
// WaitForSecondsRealtime, nested coroutines) and MonoBehaviour.Invoke and CancelInvoke on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Scaled, Realtime, Routine, Operation }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal double until;
        internal int yieldFrame;
        internal object waitingOn;
        internal Coroutine() { }
    }

    internal static class Scheduler
    {
        sealed class Call { public MonoBehaviour target; public string method; public double due; public bool done; }
        static readonly List<Coroutine> coroutines = new();
        static readonly List<Call> invokes = new();

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!World.Live(owner.go))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); co.done = true; return; }
            if (co.done) return;              // stopped while it ran
            if (!more) { co.done = true; return; }
            co.yieldFrame = Time.frame;
            co.wait = Coroutine.Wait.Frame;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.wait = Coroutine.Wait.Scaled; co.until = Time.now + w.seconds; break;
                case WaitForSecondsRealtime w: co.wait = Coroutine.Wait.Realtime; co.until = Time.unscaledNow + w.seconds; break;
                case Coroutine other: co.wait = Coroutine.Wait.Routine; co.waitingOn = other; break;
                case IEnumerator nested:
                    var child = Start(co.owner, nested);
                    if (child != null) { co.wait = Coroutine.Wait.Routine; co.waitingOn = child; }
                    break;
                case AsyncOperation op: co.wait = Coroutine.Wait.Operation; co.waitingOn = op; break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Time.frame) return false;
            switch (co.wait)
            {
                case Coroutine.Wait.Scaled: return Time.now + 1e-6 >= co.until;
                case Coroutine.Wait.Realtime: return Time.unscaledNow + 1e-6 >= co.until;
                case Coroutine.Wait.Routine: return ((Coroutine)co.waitingOn).done;
                case Coroutine.Wait.Operation: return ((AsyncOperation)co.waitingOn).isDone;
                default: return true;
            }
        }

        internal static void RunCoroutines()
        {
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // Invoke keeps running while the object is inactive, as in Unity; only destroying cancels it.
        internal static void Invoke(MonoBehaviour target, string method, float time) =>
            invokes.Add(new Call { target = target, method = method, due = Time.now + time });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (var call in invokes) if (ReferenceEquals(call.target, target) && call.method == method) call.done = true;
        }

        internal static void RunInvokes()
        {
            int count = invokes.Count;
            for (int i = 0; i < count; i++)
            {
                var call = invokes[i];
                if (call.done) continue;
                if (call.target.destroyed) { call.done = true; continue; }
                if (Time.now + 1e-6 < call.due) continue;
                call.done = true;
                if (!Messages.HasPlainMethod(call.target, call.method))
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                else
                    Messages.Call(call.target, call.method, false, null, out _);
            }
            invokes.RemoveAll(c => c.done);
        }

        internal static void Reset()
        {
            coroutines.Clear();
            invokes.Clear();
        }
    }
}
