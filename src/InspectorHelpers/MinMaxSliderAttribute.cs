using System;

namespace InspectorHelpers
{
    /// <summary>
    /// Edits a Vector2 range (x = min, y = max) with one slider between the limits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxSliderAttribute : Attribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
