// Stand-in for the in-game debug console (IngameDebugConsole): the [ConsoleMethod] attribute and the
// command runner that finds the method of a typed command, converts its arguments and calls it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace IngameDebugConsole
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ConsoleMethodAttribute : Attribute
    {
        public string Command { get; }
        public string Description { get; }
        public ConsoleMethodAttribute(string command, string description) { Command = command; Description = description; }
    }

    public static class DebugLogConsole
    {
        public static void ExecuteCommand(string command)
        {
            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string library = typeof(ConsoleMethodAttribute).Assembly.GetName().Name;
            MethodInfo method = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == library)).SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.GetCustomAttribute<ConsoleMethodAttribute>()?.Command == words[0]);
            if (method == null)
            {
                Debug.LogError("Can't find command: " + words[0]);
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != words.Length - 1)
            {
                Debug.LogError(words[0] + " takes " + parameters.Length + " argument(s)");
                return;
            }
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                try { args[i] = Convert.ChangeType(words[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture); }
                catch (Exception)
                {
                    Debug.LogError("Can't convert \"" + words[i + 1] + "\" to " + parameters[i].ParameterType.Name);
                    return;
                }
            }
            Engine.Guard(() => method.Invoke(null, args));
        }
    }
}
