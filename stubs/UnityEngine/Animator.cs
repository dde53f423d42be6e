// Stand-in for Unity's Animator: parameters, a current state (CrossFade, triggers and the controller's transitions,
// with StateMachineBehaviour callbacks), and the controller's clip, whose AnimationEvents are sent by name to the
// object's scripts once the clip time passes them. No bones move. Controller format: see Resources.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        internal float time, length;

        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + name); } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } }
        public bool IsName(string name) { return name == this.name || name == "Base Layer." + this.name; }
    }

    public class Animator : Behaviour, IEngineUpdate
    {
        RuntimeAnimatorController controller;
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        AnimatorStateInfo current, next;
        bool inTransition, entered;
        float transitionLeft, clipTime = -1f;
        List<KeyValuePair<string, StateMachineBehaviour>> behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();
                if (value == null)
                    return;
                foreach (AnimatorControllerState s in value.states)
                    foreach (string type in s.behaviours)
                        behaviours.Add(new KeyValuePair<string, StateMachineBehaviour>(s.name, (StateMachineBehaviour)Activator.CreateInstance(Loader.FindType(type))));
                Restart();
            }
        }

        // The default state and the clip from their start, as when Unity enables an Animator.
        internal void Restart()
        {
            if (controller == null)
                return;
            current = State(controller.states.Count > 0 ? controller.states[0].name : controller.animationClips[0].name);
            inTransition = entered = false;
            clipTime = -1f;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }

        /// <summary>
        /// Names not defined in the controller are stored silently, whereas Unity logs a warning
        /// that the parameter does not exist.
        /// </summary>
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { bool b; return bools.TryGetValue(StringToHash(name), out b) && b; }
        public void SetTrigger(string name) { SetBool(name, true); }

        /// <summary>
        /// The layerIndex is ignored and every index returns the single layer's state, whereas
        /// Unity keeps one state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return current; }
        public bool IsInTransition(int layerIndex) { return inTransition; }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> l = new List<T>();
            foreach (KeyValuePair<string, StateMachineBehaviour> b in behaviours)
                if (b.Value is T)
                    l.Add((T)b.Value);
            return l.ToArray();
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            if (controller != null)
                StartTransition(stateName, normalizedTransitionDuration * current.length);
        }

        AnimatorStateInfo State(string name)
        {
            AnimatorControllerState s = controller.states.Find(x => x.name == name);
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.name = name;
            info.length = s != null && s.length > 0f ? s.length : controller.animationClips[0].length;
            return info;
        }

        void Call(string state, Action<StateMachineBehaviour> call)
        {
            foreach (KeyValuePair<string, StateMachineBehaviour> b in behaviours.ToArray())
                if (b.Key == state)
                {
                    try { call(b.Value); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        void StartTransition(string to, float duration)
        {
            next = State(to);
            inTransition = true;
            transitionLeft = duration;
            AnimatorStateInfo n = next;
            Call(to, b => b.OnStateEnter(this, n, 0));
        }

        void IEngineUpdate.EngineUpdate()
        {
            if (controller == null)
                return;
            float dt = Time.deltaTime;
            if (!entered)
            {
                entered = true;
                AnimatorStateInfo c0 = current;
                Call(current.name, b => b.OnStateEnter(this, c0, 0));
            }
            RunClip(dt);
            current.time += dt;
            if (inTransition)
            {
                next.time += dt;
                transitionLeft -= dt;
                if (transitionLeft <= 0f)
                {
                    AnimatorStateInfo old = current;
                    current = next;
                    inTransition = false;
                    Call(old.name, b => b.OnStateExit(this, old, 0));
                }
            }
            else
            {
                foreach (AnimatorControllerTransition t in controller.transitions)
                {
                    if (t.from != current.name && t.from != "*")
                        continue;
                    bool go = t.trigger != null ? GetBool(t.trigger) : t.@bool != null ? GetBool(t.@bool) : current.normalizedTime >= 1f;
                    if (!go)
                        continue;
                    if (t.trigger != null)
                        SetBool(t.trigger, false);
                    StartTransition(t.to, t.duration);
                    break;
                }
            }
            AnimatorStateInfo c = current;
            Call(c.name, b => b.OnStateUpdate(this, c, 0));
            if (inTransition)
            {
                AnimatorStateInfo n = next;
                Call(n.name, b => b.OnStateUpdate(this, n, 0));
            }
        }

        // Fires the clip's events whose time lies in (last time, new time], looping when the clip loops.
        void RunClip(float dt)
        {
            // Only the controller's first clip runs, whatever the current state is, whereas Unity
            // plays the clip of each state's own motion.
            AnimationClip clip = controller.animationClips[0];
            float from = clipTime, to = clipTime + dt;
            if (clipTime < 0f)
            {
                from = -1f;
                to = 0f;
            }
            clipTime = to;
            if (clip.loop && clip.length > 0f && clipTime >= clip.length)
                clipTime -= clip.length;
            foreach (AnimationEvent e in clip.events)
            {
                bool due = e.time > from && e.time <= to;
                if (!due && clip.loop && clip.length > 0f && to >= clip.length)
                    due = e.time <= to - clip.length;
                if (due)
                    Engine.Send(gameObject, e.functionName);
            }
        }
    }

    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        List<AnimationEvent> m_events = new List<AnimationEvent>();
        /// <summary>
        /// Here length is a writable field that defaults to 1 second, whereas Unity's
        /// AnimationClip.length is read-only and comes from the clip's keys.
        /// </summary>
        public float length = 1f;
        public bool loop;

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
            set { m_events = value == null ? new List<AnimationEvent>() : new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
    }

    /// <summary>
    /// Unity's AnimationEvent also carries float, int, string and object parameters, but this one
    /// has none, so receivers are called with no argument.
    /// </summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorControllerState> states = new List<AnimatorControllerState>();
        internal readonly List<AnimatorControllerTransition> transitions = new List<AnimatorControllerTransition>();
        public AnimationClip[] animationClips { get; internal set; }
    }

    [Serializable]
    internal class AnimatorControllerState
    {
        public string name;
        public float length;
        public List<string> behaviours = new List<string>();
    }

    [Serializable]
    internal class AnimatorControllerTransition
    {
        public string from = "*", to, trigger, @bool;
        public float duration;
    }

    public class ScriptableObject : Object { }

    /// <summary>
    /// Only OnStateEnter, OnStateUpdate and OnStateExit are ever called here, whereas Unity's
    /// StateMachineBehaviour also has OnStateMove, OnStateIK and state machine enter and exit
    /// callbacks.
    /// </summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
