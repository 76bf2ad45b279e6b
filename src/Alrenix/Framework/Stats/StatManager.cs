/*
 * Builds one Stat per definition in Awake, seeding each from the save stored under "Stat-<name>".
 * Each stat's event inputs are subscribed on GameEventManager, so those events change the stat's
 * value. An alias points to the same Stat object, so both names read and change one value.
 * SaveAllStats writes each stat back under its main name only.
 */
using System;
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Stats
{
    /// <summary>
    /// Builds the stats of statsData (set it before Awake), loads their saved values and feeds
    /// them from the game's events.
    /// </summary>
    public class StatManager : Singleton<StatManager>
    {
        public StatsData statsData;

        readonly Dictionary<string, Stat> stats = new Dictionary<string, Stat>();

        protected override void AwakeSingleton()
        {
            foreach (StatsData.StatDefinition definition in statsData.Stats)
            {
                Stat stat = new Stat(definition.Name, new StatValue(StatType.Int, SaveManager.Load<int>(SaveKey(definition.Name))));
                stats[definition.Name] = stat;
                if (!string.IsNullOrEmpty(definition.Alias))
                    stats[definition.Alias] = stat;

                foreach (StatsData.StatInput input in definition.Inputs)
                {
                    // Copied to a local, and stat is declared inside the loop, so each
                    // subscription captures its own stat and operation.
                    StatsData.StatOperation operation = input.Operation;
                    // The event's first argument is unboxed to int, so it must be an int.
                    GameEventManager.Instance.Subscribe(input.Event, (sender, args) => Apply(stat, operation, (int)args.GetArg(0)));
                }
            }
        }

        static void Apply(Stat stat, StatsData.StatOperation operation, int amount)
        {
            int current = stat.value.GetValue<int>();
            switch (operation)
            {
                case StatsData.StatOperation.Add: stat.SetStatValue(current + amount); break;
                case StatsData.StatOperation.Subtract: stat.SetStatValue(current - amount); break;
                // Max keeps the higher value: with 120 stored and 90 arriving, 120 stays and no
                // change event is raised.
                case StatsData.StatOperation.Max: stat.SetStatValue(Math.Max(current, amount)); break;
                // Set and any other operation replace the value.
                default: stat.SetStatValue(amount); break;
            }
        }

        static string SaveKey(string name)
        {
            return "Stat-" + name;
        }

        public Stat GetStatFromName(string name)
        {
            Stat stat;
            stats.TryGetValue(name, out stat);
            return stat;
        }

        public StatValue GetStatValue(string name)
        {
            Stat stat = GetStatFromName(name);
            // An unknown name gives an empty StatValue of type NULL, which reads as 0.
            return stat != null ? stat.value : new StatValue();
        }

        public void SaveAllStatsAsyncDelay(float delay = 0f)
        {
            // Invoke looks the method up by name, so renaming SaveAllStats breaks delayed saving.
            Invoke("SaveAllStats", delay);
        }

        void SaveAllStats()
        {
            foreach (StatsData.StatDefinition definition in statsData.Stats)
                SaveManager.Save(stats[definition.Name].value.GetValue<int>(), SaveKey(definition.Name));
        }
    }
}
