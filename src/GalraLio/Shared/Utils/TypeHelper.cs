using System;

namespace GalraLio.Shared.Utils
{
    public static class TypeHelper
    {
        /// <summary>
        /// A new instance of the type with that full (or assembly-qualified) name, through its
        /// parameterless constructor.
        /// </summary>
        public static T CreateInstanceOf<T>(string typeName)
        {
            var type = Type.GetType(typeName);
            if (type == null)
                throw new ArgumentException(string.Format("Unknown type '{0}'", typeName));
            return (T)Activator.CreateInstance(type);
        }
    }
}
