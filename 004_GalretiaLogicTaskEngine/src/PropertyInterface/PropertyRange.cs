/*
 * Holds the minimum, maximum and step of one engine property. GetPropertyRange fills them only
 * when the property is supported; otherwise the earlier values, initially default(T), remain.
 */
using Galretia.Logic.Primitives;

namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    public class PropertyRange<T>
    {
        public T Min { get; internal set; }
        public T Max { get; internal set; }
        public T Inc { get; internal set; }

        public void GetPropertyRange(BasePropertyInterface propertyInterface, string property)
        {
            if (propertyInterface.IsSupported(property))
            {
                propertyInterface.GetRange<T>(property, out T min, out T max, out T inc);
                this.Min = min;
                this.Max = max;
                this.Inc = inc;
            }
        }
    }
}
