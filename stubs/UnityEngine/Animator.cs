// A plain stand-in for the engine, not the engine itself: the animator, its states, events and transitions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<AnimatorState> states = new List<AnimatorState>();
        List<(string parameter, bool value, string state)> transitions = new List<(string, bool, string)>();
        AnimatorState current;
        float time;

        /// <summary>Gives it a state, as the engine's assets would; the first is the default one.</summary>
        public AnimatorState AddState(string name, float length, bool loop)
        {
            var state = new AnimatorState { name = name, length = length, loop = loop };
            states.Add(state);
            current = current ?? state;
            return state;
        }

        /// <summary>Setting the bool parameter to this value plays the state.</summary>
        public void AddTransition(string parameter, bool value, string state) => transitions.Add((parameter, value, state));

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

        public void SetBool(string name, bool value)
        {
            bool changed = GetBool(name) != value;
            parameters[name] = value;
            foreach (var t in transitions.Where(t => changed && t.parameter == name && t.value == value).ToList())
            {
                Play(t.state);
            }
        }

        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>Restarts the state's clip and calls OnStateEnter on its behaviours.</summary>
        public void Play(string stateName)
        {
            current = states.Find(s => s.name == stateName);
            time = 0;
            foreach (StateMachineBehaviour behaviour in current.behaviours)
            {
                behaviour.OnStateEnter(this, default, 0);
            }
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour => states.SelectMany(s => s.behaviours).OfType<T>().FirstOrDefault();

        /// <summary>The clip runs on; its events due go by name to the scripts on this object.</summary>
        internal void Step()
        {
            if (!enabled || current == null)
            {
                return;
            }
            float from = time;
            time += Time.deltaTime;
            foreach (var e in current.events.Where(e => from + 0.001f < e.time && e.time <= time + 0.001f).ToList())
            {
                Engine.SendAll(gameObject, e.function);
            }
            if (current.loop && time >= current.length)
            {
                time -= current.length;
            }
        }
    }

    public class AnimatorState
    {
        internal string name;
        internal float length;
        internal bool loop;
        internal List<(float time, string function)> events = new List<(float, string)>();
        internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public AnimatorState Event(float time, string function)
        {
            events.Add((time, function));
            return this;
        }

        public AnimatorState Behaviour(StateMachineBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
