using System;

namespace GalraLio
{
    /// <summary>
    /// Marks a serialized field that is filled in the inspector, not by code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EditorAssignedAttribute : Attribute
    {
    }
}
