// Stand-in for MonsterLove's StateMachine: calls {State}_Exit and {State}_Enter on the component by name.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    public class StateMachine<T> where T : struct
    {
        private readonly MonoBehaviour component;
        private bool hasState;
        private Coroutine enterRoutine;

        private StateMachine(MonoBehaviour component)
        {
            this.component = component;
        }

        public T State { get; private set; }

        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            return new StateMachine<T>(component);
        }

        /// <summary>Calls the old state's Exit, then the new state's Enter (an IEnumerator Enter runs as a coroutine).</summary>
        public void ChangeState(T newState)
        {
            if (hasState)
            {
                if (enterRoutine != null)
                {
                    component.StopCoroutine(enterRoutine);
                    enterRoutine = null;
                }
                Call(State + "_Exit");
            }
            State = newState;
            hasState = true;
            IEnumerator routine = Call(newState + "_Enter") as IEnumerator;
            if (routine != null)
            {
                enterRoutine = component.StartCoroutine(routine);
            }
        }

        private object Call(string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }
    }
}
