using System;

namespace GalraLio.Shared.Utils.TypeProperty
{
    /// <summary>
    /// A string field holding the full name of a type derived from BaseType; TypeHelper makes
    /// the instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TypeSelectAttribute : Attribute
    {
        public readonly Type BaseType;

        public TypeSelectAttribute(Type baseType)
        {
            BaseType = baseType;
        }
    }
}
