// Stand-in for Unity's Animator (UnityEngine: Animator, AnimatorStateInfo, StateMachineBehaviour,
// RuntimeAnimatorController). The host defines a controller's states (tag, length, next state,
// animation events, behaviours) and transitions; the animator runs them in scaled time after
// Update. An animator with no states only records what it is told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimatorState
    {
        public string Name, Tag = "";
        // Seconds; 0 holds the state until something else moves on.
        public float Length;
        // The state that follows when Length has run; with none the state loops.
        public string Next;
        public readonly List<(float Time, string Function, object Argument)> Events = new List<(float, string, object)>();
        public readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();

        public AnimatorState Event(float time, string function, object argument = null)
        {
            Events.Add((time, function, argument));
            return this;
        }
        public AnimatorState With(params StateMachineBehaviour[] behaviours)
        {
            Behaviours.AddRange(behaviours);
            return this;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorState> States = new List<AnimatorState>();
        // From (null: any state), the condition, and the state it leads to.
        internal readonly List<(string From, string Trigger, Func<Animator, bool> When, Func<Animator, string> To)> Transitions
            = new List<(string, string, Func<Animator, bool>, Func<Animator, string>)>();
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorState m_State;
        public bool IsTag(string tag) => (m_State?.Tag ?? "") == tag;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] AnimatorState m_Current;
        [NonSerialized] float m_Time;
        [NonSerialized] readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();

        RuntimeAnimatorController Controller => runtimeAnimatorController ?? (runtimeAnimatorController = new RuntimeAnimatorController());
        IEnumerable<AnimatorState> States => runtimeAnimatorController?.States ?? Enumerable.Empty<AnimatorState>();

        // Host side: the first state added is where the animator starts.
        public AnimatorState AddState(string name, string tag = "", float length = 0, string next = null)
        {
            var s = new AnimatorState { Name = name, Tag = tag, Length = length, Next = next };
            Controller.States.Add(s);
            return s;
        }
        public void AddTransition(string from, string trigger, string to) => AddTransition(from, trigger, a => to);
        public void AddTransition(string from, string trigger, Func<Animator, string> to) => Controller.Transitions.Add((from, trigger, null, to));
        public void AddTransition(string from, Func<Animator, bool> when, string to) => Controller.Transitions.Add((from, null, when, a => to));

        // The name of the state it is in, for the host.
        public string CurrentState => m_Current?.Name;

        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            // A name that matches no state still changes state here: an empty state of that name
            // is entered, with no tag, length or events, and the old state's behaviours get their
            // exit call; Unity instead warns that the state could not be found and stays where it
            // is.
            var s = States.FirstOrDefault(x => x.Name == stateName) ?? new AnimatorState { Name = stateName };
            Enter(s, s.Length * normalizedTime);
        }

        public void SetTrigger(string name) => m_Triggers.Add(name);
        /// <summary>
        /// Parameters need no declaring here, and bools, integers and floats share one store by
        /// name, so GetInteger after SetFloat(name, 2.7f) gives 2; Unity only accepts parameters
        /// the controller defines, each with its own type, and warns about any other name.
        /// </summary>
        public void SetBool(string name, bool value) => m_Values[name] = value ? 1 : 0;
        public bool GetBool(string name) => m_Values.TryGetValue(name, out var v) && v != 0;
        public void SetInteger(string name, int value) => m_Values[name] = value;
        public int GetInteger(string name) => m_Values.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out var v) ? v : 0;

        /// <summary>
        /// The layer index is ignored, as there is only one layer, so every index gives the current
        /// state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_State = m_Current };

        void Enter(AnimatorState s, float time)
        {
            var old = m_Current;
            if (old != null) Notify(old, false);
            m_Current = s;
            m_Time = time;
            Notify(s, true);
        }

        void Notify(AnimatorState s, bool enter)
        {
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in s.Behaviours)
            {
                try
                {
                    if (enter) b.OnStateEnter(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception ex) { Host.Fail(ex); }
            }
        }

        // Unity puts an animator back at its first state whenever it is enabled again.
        internal override void EngineEnable()
        {
            m_Triggers.Clear();
            var first = States.FirstOrDefault();
            if (first != null) Enter(first, 0);
        }

        internal override void EngineFrame()
        {
            if (runtimeAnimatorController == null) return;
            foreach (var t in runtimeAnimatorController.Transitions)
            {
                if (t.From != null && t.From != m_Current?.Name) continue;
                if (t.Trigger != null ? !m_Triggers.Contains(t.Trigger) : !t.When(this)) continue;
                var to = States.FirstOrDefault(x => x.Name == t.To(this));
                if (to == null || t.Trigger == null && to == m_Current) continue;
                if (t.Trigger != null) m_Triggers.Remove(t.Trigger);
                Enter(to, 0);
                break;
            }
            var s = m_Current;
            if (s == null || s.Length <= 0 && s.Events.Count == 0) return;
            float from = m_Time, to2 = m_Time + Time.deltaTime * speed;
            m_Time = to2;
            foreach (var e in s.Events.Where(e => e.Time >= from && e.Time < to2 || from == 0 && e.Time == 0).ToList())
            {
                if (m_Current != s || !gameObject.activeInHierarchy) return;
                gameObject.SendMessage(e.Function, e.Argument);
            }
            if (m_Current != s || s.Length <= 0 || m_Time < s.Length) return;
            if (s.Next != null) Enter(States.First(x => x.Name == s.Next), 0);
            else m_Time -= s.Length;
        }
    }
}
