using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Host
{
    // Marks a host mode's start method: `[Mode("name")] public static void Start()` in a file under Scenes/.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ModeAttribute : Attribute
    {
        public string Name { get; }
        // The mode run when the command line names none.
        public bool IsDefault { get; set; }
        public ModeAttribute(string name) { Name = name; }
    }

    // The modes the host can start, found from their [Mode] methods.
    public static class Modes
    {
        public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>();
        public static string Default { get; private set; }

        static Modes()
        {
            foreach (var m in typeof(Modes).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                var a = m.GetCustomAttribute<ModeAttribute>();
                if (a == null) continue;
                All[a.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
                if (a.IsDefault) Default = a.Name;
            }
        }
    }
}
