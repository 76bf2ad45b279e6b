using System;

namespace Alrenix.Framework.Stats
{
    /// <summary>
    /// A stat's number; the default one (type NULL) stands for a stat that does not exist.
    /// </summary>
    public class StatValue
    {
        public StatType type;
        int value;

        public StatValue()
        {
        }

        public StatValue(StatType type, int value)
        {
            this.type = type;
            this.value = value;
        }

        public T GetValue<T>()
        {
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetValue(int value)
        {
            this.value = value;
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }
    }
}
