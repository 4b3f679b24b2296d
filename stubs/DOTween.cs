// Stand-in for DOTween and DOTween Pro's TMP text tweens (not DOTween's code): only what the game's scripts call.
// Tweens run over game time: the engine calls DOTween.Tick(deltaTime) once a frame. A tween or Sequence made now
// starts at the next Tick, captures its start value when it first plays, reaches its end value exactly at its end
// and then runs OnComplete. A tween appended or joined to a Sequence is played by that Sequence only.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only ten of DOTween's eases exist in this stub, and their numeric values differ from
    /// DOTween, whose Ease enum starts with Unset before Linear.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, OutQuint, InExpo, OutExpo, InOutExpo }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal Sequence parent;
        internal float delay;
        internal int loops = 1;                    // -1 = forever
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;         // DOTween's default ease
        internal TweenCallback onComplete;
        internal bool killed, paused, started, complete;
        internal double elapsed;                   // root tweens: game time since it began (delay included)
        int curLoop;                               // where it was last rendered: loop and time in that loop
        float curTime;

        const float Eps = 1e-5f;

        /// The length of one loop.
        internal abstract float Duration { get; }
        internal int Loops => loops == 0 || (loops < 0 && Duration <= 0f) ? 1 : loops;
        internal double FullDuration => delay + (double)Duration * Loops;   // for finite loops
        internal Tween Root => parent == null ? this : parent.Root;

        /// Captures the start values (first play).
        internal abstract void Startup();
        /// Renders the state at time 'to' of the given loop, coming from time 'from' of that loop.
        internal abstract void RenderSpan(int loop, float from, float to);
        /// Puts the targets back to their start values.
        internal abstract void RewindContent();
        /// Called when a new loop begins (before it is rendered).
        internal virtual void NewLoop() { }

        internal void Rewind()
        {
            if (started) RewindContent();
            curLoop = 0; curTime = 0f; complete = false;
        }

        /// Moves the tween to 'time' since it began (delay included), running what it passes on the way.
        internal void Goto(double time)
        {
            if (killed) return;
            double t = time - delay;
            if (t < 0) { if (!started) return; t = 0; }
            if (!started) { started = true; Startup(); if (killed) return; }
            float d = Duration;
            int n = Loops;
            bool done = n > 0 && t >= (double)d * n - Eps;
            if (done && complete) return;
            int loop = done ? n - 1 : (int)((t + Eps) / d);
            float lt = done ? d : Math.Max(0f, (float)(t - (double)loop * d));
            if (loop > curLoop)
            {
                RenderSpan(curLoop, curTime, d);
                for (int l = curLoop + 1; l < loop && !killed; l++) { NewLoop(); RenderSpan(l, 0f, d); }
                if (!killed) NewLoop();
                curTime = 0f;
            }
            else if (loop < curLoop) curTime = d;   // only when a yo-yoing parent plays it backwards
            curLoop = loop;
            if (killed) return;
            RenderSpan(loop, curTime, lt);
            curTime = lt;
            if (killed) return;
            if (done) { complete = true; DOTween.Fire(onComplete); }
            else complete = false;
        }
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal Action startup;
        internal Action<float> apply;   // gets the eased position: 0 = start, 1 = end (past 1 on Incremental loops)
        internal bool rawPosition;      // apply gets the uneased position and eases it itself (punch)

        internal override float Duration => duration;
        internal override void Startup() => startup?.Invoke();

        internal override void RenderSpan(int loop, float from, float to)
        {
            float x = duration <= 0f ? 1f : Math.Min(1f, to / duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) x = 1f - x;
            Render(x, loop);
        }

        internal override void RewindContent() => Render(0f, 0);

        void Render(float x, int loop)
        {
            if (target is UnityEngine.Object o && o == null) { DOTween.Remove(Root); return; }   // safe mode
            float e = rawPosition ? x : DOTween.Evaluate(ease, x);
            if (loopType == LoopType.Incremental) e += loop;
            apply(e);
        }
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item { public Tween tween; public float start, end; }
        internal readonly List<Item> items = new List<Item>();
        internal float duration, lastStart;

        internal override float Duration => duration;
        internal override void Startup() { }

        internal void Insert(float at, Tween t)
        {
            if (t == null || t == this || t.killed || t.parent != null) return;
            DOTween.active.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;   // no infinite loops inside a Sequence
            float end = at + (float)t.FullDuration;
            items.Add(new Item { tween = t, start = at, end = end });
            lastStart = at;
            duration = Math.Max(duration, end);
        }

        internal override void RenderSpan(int loop, float from, float to)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) { from = duration - from; to = duration - to; }
            Item[] all = items.ToArray();
            if (to >= from)
            {
                foreach (Item it in all)
                {
                    if (killed) return;
                    if (it.tween.killed || it.start > to || it.end < from) continue;
                    it.tween.Goto(to - it.start);
                }
            }
            else
            {
                for (int i = all.Length - 1; i >= 0 && !killed; i--)
                {
                    Item it = all[i];
                    if (it.tween.killed || it.start > from || it.end < to) continue;
                    it.tween.Goto(Math.Max(0f, to - it.start));
                }
            }
        }

        internal override void RewindContent()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween.Rewind();
        }

        internal override void NewLoop()
        {
            if (loopType != LoopType.Yoyo) RewindContent();   // Restart: nested tweens replay from their start values
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        /// <summary>
        /// This returns nothing in this stub, while DOTween's KillAll returns the number of tweens
        /// it killed.
        /// </summary>
        public static void KillAll(bool complete = false)
        {
            foreach (Tween t in active.ToArray()) t.Kill(complete);
        }

        /// Called by the engine once a frame.
        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { Remove(t); continue; }   // safe mode
                if (t.paused) continue;
                t.elapsed += deltaTime;
                try { t.Goto(t.elapsed); }
                catch (Exception ex) { Debug.Log("DOTween safe mode: tween dropped (" + ex.Message + ")"); Remove(t); continue; }   // e.g. a missing target
                if (t.complete && !t.killed) Remove(t);
            }
        }

        internal static Tweener Create(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = Math.Max(0f, duration), startup = startup, apply = apply };
            active.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            t.killed = true;
            active.Remove(t);
            if (t is Sequence s)
                foreach (Sequence.Item it in s.items)
                    if (!it.tween.killed) Remove(it.tween);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback != null) Engine.Guard(() => callback());
        }

        internal static float Evaluate(Ease ease, float x)
        {
            if (x <= 0f) return 0f;
            if (x >= 1f) return 1f;
            float y = 1f - x;
            switch (ease)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1f - y * y;
                case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - 2f * y * y;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1f - y * y * y;
                case Ease.OutQuint: return 1f - y * y * y * y * y;
                case Ease.InExpo: return (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * x);
                case Ease.InOutExpo: return x < 0.5f ? (float)Math.Pow(2, 20 * x - 10) / 2f : (2f - (float)Math.Pow(2, 10 - 20 * x)) / 2f;
                default: return x;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && !t.killed) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.killed && !t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && !t.killed && !t.started)
            {
                t.loops = loops < 0 && t.parent == null ? -1 : Math.Max(1, loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && !t.killed) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && !s.killed) s.Insert(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && !s.killed) s.Insert(s.lastStart, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && !s.killed) { s.lastStart = s.duration; s.duration += Math.Max(0f, interval); }
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && t.Loops > 0) t.Goto(t.FullDuration);   // infinite loops can't be completed
            DOTween.Remove(t);
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null && !t.killed) t.paused = !t.paused;
        }
    }

    public static class ShortcutExtensions
    {
        // ---- helpers: linear blends exact at 0 and 1 ----
        internal static float L(float a, float b, float e) => a * (1f - e) + b * e;
        static Vector2 L(Vector2 a, Vector2 b, float e) => new Vector2(L(a.x, b.x, e), L(a.y, b.y, e));
        static Vector3 L(Vector3 a, Vector3 b, float e) => new Vector3(L(a.x, b.x, e), L(a.y, b.y, e), L(a.z, b.z, e));
        static Color L(Color a, Color b, float e) => new Color(L(a.r, b.r, e), L(a.g, b.g, e), L(a.b, b.b, e), L(a.a, b.a, e));
        static float Snap(float v, bool snap) => snap ? (float)Math.Round(v) : v;
        static Vector2 Snap(Vector2 v, bool snap) => snap ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v;
        static Vector3 Snap(Vector3 v, bool snap) => snap ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        static float Magnitude(Vector3 v) => (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        static Vector3 ClampMagnitude(Vector3 v, float max) { float m = Magnitude(v); return m > max && m > 0f ? v * (max / m) : v; }

        static Tweener To(object target, float duration, Func<float> get, Action<float> set, float end, bool snapping = false)
        {
            float from = 0f;
            return DOTween.Create(target, duration, () => from = get(), e => set(Snap(L(from, end, e), snapping)));
        }

        static Tweener To(object target, float duration, Func<Vector2> get, Action<Vector2> set, Vector2 end, bool snapping)
        {
            Vector2 from = default;
            return DOTween.Create(target, duration, () => from = get(), e => set(Snap(L(from, end, e), snapping)));
        }

        static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            Vector3 from = default;
            return DOTween.Create(target, duration, () => from = get(), e => set(Snap(L(from, end, e), snapping)));
        }

        // ---- UI colours ----
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Create(target, duration, () => from = target.color, e => target.color = L(from, endValue, e));
        }

        /// Adds its share of the colour change to whatever the colour is, so several can blend.
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color now = target.color, clear = new Color(0, 0, 0, 0);
            Color by = new Color(endValue.r - now.r, endValue.g - now.g, endValue.b - now.b, endValue.a - now.a);
            Color applied = clear;
            return DOTween.Create(target, duration, () => applied = clear, e =>
            {
                Color step = L(clear, by, e), c = target.color;
                target.color = new Color(c.r + step.r - applied.r, c.g + step.g - applied.g, c.b + step.b - applied.b, c.a + step.a - applied.a);
                applied = step;
            });
        }

        // ---- transforms ----
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.position, v => target.position = v, endValue, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = default, to = endValue;
            return DOTween.Create(target, duration, () =>
            {
                from = local ? target.localEulerAngles : target.eulerAngles;
                if (mode == RotateMode.Fast)   // the shortest way round, each axis
                    to = from + new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                else if (mode != RotateMode.FastBeyond360)
                    to = from + endValue;      // the *AxisAdd modes rotate by endValue
            }, e =>
            {
                Vector3 v = e == 1f && mode == RotateMode.Fast ? endValue : L(from, to, e);
                if (local) target.localEulerAngles = v; else target.eulerAngles = v;
            });
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }

        /// Rotates by byValue on top of whatever else turns the target (additive).
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Create(target, duration, () => applied = Vector3.zero, e =>
            {
                Vector3 step = L(Vector3.zero, byValue, e);
                target.eulerAngles = target.eulerAngles + (step - applied);
                applied = step;
            });
        }

        /// Shakes localPosition around its start, decaying, and ends exactly at the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            elasticity = Math.Clamp(elasticity, 0f, 1f);
            float strength = Magnitude(punch);
            int n = Math.Max(2, (int)(vibrato * duration));
            float decay = strength / n, total = n * (n + 1) / 2f;
            Vector3[] offsets = new Vector3[n + 1];   // segment i goes from offsets[i] to offsets[i + 1]; both ends are zero
            float[] ends = new float[n + 1];          // where segment i ends, as a fraction of the duration (segments lengthen)
            for (int i = 0; i < n; i++)
            {
                ends[i + 1] = ends[i] + (i + 1) / total;
                if (i == n - 1) break;
                offsets[i + 1] = i == 0 ? punch : i % 2 == 1 ? ClampMagnitude(punch, strength * elasticity) * -1f : ClampMagnitude(punch, strength);
                strength -= decay;
            }
            Vector3 from = default;
            Tweener t = null;
            t = DOTween.Create(target, duration, () => from = target.localPosition, x =>
            {
                if (x >= 1f || x <= 0f) { target.localPosition = Snap(from, snapping); return; }
                int i = 0;
                while (i < n - 1 && x > ends[i + 1]) i++;
                float e = DOTween.Evaluate(t.ease, (x - ends[i]) / (ends[i + 1] - ends[i]));
                target.localPosition = Snap(from + L(offsets[i], offsets[i + 1], e), snapping);
            });
            t.rawPosition = true;
            return t;
        }

        // ---- RectTransform anchors ----
        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.anchorMin, v => target.anchorMin = v, endValue, snapping);

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.anchorMax, v => target.anchorMax = v, endValue, snapping);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, snapping);

        // ---- camera, light, slider ----
        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) =>
            To(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue);

        public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
            To(target, duration, () => target.intensity, v => target.intensity = v, endValue);

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.value, v => target.value = v, endValue, snapping);

        /// Kills the playing (not nested) tweens of this target; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); count++; }
            return count;
        }
    }

    /// DOTween Pro's TMP text shortcuts.
    public static class ShortcutExtensionsTMPText
    {
        /// Writes endValue over the text progressively: its first characters, in proportion to the time passed,
        /// followed by what is left of the old text; duration 0 writes it all at once.
        public static Tweener DOText(this TMP_Text target, string endValue, float duration)
        {
            string from = string.Empty, to = endValue ?? string.Empty;
            return DOTween.Create(target, duration, () => from = target.text ?? string.Empty, e =>
            {
                int len = (int)Math.Round(to.Length * Math.Clamp(e, 0f, 1f));
                string s = to.Substring(0, len);
                if (len < to.Length && len < from.Length)
                {
                    int keep = from.Length > to.Length ? from.Length - (int)(from.Length * ((float)len / to.Length)) : from.Length - len;
                    s += from.Substring(len, Math.Min(keep, from.Length - len));
                }
                target.text = s;
            });
        }
    }
}
