using System;

namespace RalnoVan.Utils
{
    /// <summary>
    /// Base for a class with one shared instance: Instance creates it on first use through its
    /// parameterless constructor (public or not) and returns that same object afterwards.
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static readonly Lazy<T> TheInstance =
            new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance { get { return TheInstance.Value; } }
    }
}
