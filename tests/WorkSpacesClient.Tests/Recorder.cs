/*
 * Records each call made through an interface T and answers it, so a test can hand Proxy to the
 * code under test and check Calls afterwards. An entry in Answers for the method's name decides
 * the result. Without one, Invoke returns a completed task for Task, a zeroed value for any other
 * value type, and null otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace WorkSpacesClient.Tests
{
    /// <summary>
    /// Records the calls made through an interface; answers defaults, a completed task, or Answers.
    /// </summary>
    public class Recorder<T> : DispatchProxy where T : class
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        /// <summary>
        /// Keyed by method name alone, so overloads share one answer, and an answer takes
        /// precedence over the defaults.
        /// </summary>
        public Dictionary<string, Func<object[], object>> Answers { get; } = new Dictionary<string, Func<object[], object>>();

        public T Proxy { get; private set; }

        public static Recorder<T> New()
        {
            var proxy = Create<T, Recorder<T>>();
            var recorder = (Recorder<T>)(object)proxy;
            recorder.Proxy = proxy;
            return recorder;
        }

        public List<string> Names => Calls.Select(c => c.Name).ToList();

        public int Count(string name) => Calls.Count(c => c.Name == name);

        public object[] Last(string name) => Calls.Last(c => c.Name == name).Args;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            if (Answers.TryGetValue(method.Name, out var answer))
            {
                return answer(args);
            }

            var type = method.ReturnType;
            // void is kept out of the value-type branch because Activator cannot create an
            // instance of it, so void methods get null.
            return type == typeof(Task) ? Task.CompletedTask : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
