using System;

namespace GalraLio.InspectorHelpers
{
    /// <summary>
    /// Shows a list field in the inspector with reorderable entries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableListAttribute : Attribute
    {
    }
}
