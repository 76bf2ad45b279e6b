/*
 * Holds a named integer stat. Writes go through SetStatValue, which stores the value and notifies
 * GameEventManager under "On<name>Changed" with the new value.
 */
using Alrenix.Framework.Events;

namespace Alrenix.Framework.Stats
{
    /// <summary>
    /// A named stat; every change of its value raises GetStatEvent() with the new value.
    /// </summary>
    public class Stat
    {
        public readonly string name;
        public readonly StatValue value;

        public Stat(string name, StatValue value)
        {
            this.name = name;
            this.value = value;
        }

        public string GetStatEvent()
        {
            return "On" + name + "Changed";
        }

        public void SetStatValue(int v)
        {
            // Setting the value it already has does nothing and raises no event.
            if (value.GetValue<int>() == v)
                return;
            value.SetValue(v);
            GameEventManager.Instance.Notify(GetStatEvent(), new GameEventArgs(v));
        }

        public bool CanSpendCurrency(int amount)
        {
            return value.GetValue<int>() >= amount;
        }

        public bool TrySpendCurrency(int amount)
        {
            if (!CanSpendCurrency(amount))
                return false;
            // Example: a balance of 50 and an amount of 50 pass the check; the value becomes 0,
            // and a change event carries 0.
            SetStatValue(value.GetValue<int>() - amount);
            return true;
        }
    }
}
