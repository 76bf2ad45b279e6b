using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Stats
{
    /// <summary>
    /// The stat definitions: each stat has a name (and an optional second name for the same value)
    /// and the events that feed it; an event's first argument is the amount.
    /// </summary>
    [CreateAssetMenu(fileName = "StatsData", menuName = "Alrenix Template/Stats Data")]
    public class StatsData : ScriptableObject
    {
        public enum StatOperation
        {
            Set,
            Add,
            Subtract,
            Max
        }

        [Serializable]
        public class StatInput
        {
            public string Event;
            public StatOperation Operation;
        }

        [Serializable]
        public class StatDefinition
        {
            public string Name;
            public string Alias;
            public List<StatInput> Inputs = new List<StatInput>();
        }

        public List<StatDefinition> Stats;

        /// <summary>
        /// The game's stats. The wallet is one value: the menus show "Currency", the shop spends "TotalCurrency".
        /// </summary>
        public static StatsData CreateDefault()
        {
            StatsData data = CreateInstance<StatsData>();
            StatDefinition currency = Define("Currency", "UpdateCurrency", StatOperation.Add);
            currency.Alias = "TotalCurrency";
            currency.Inputs.Add(new StatInput { Event = "OnPayEvent", Operation = StatOperation.Subtract });
            data.Stats = new List<StatDefinition>
            {
                currency,
                Define("Score", "UpdateScore", StatOperation.Set),
                Define("TopScore", "UpdateScore", StatOperation.Max),
                Define("TotalRuns", "UpdateRuns", StatOperation.Add),
                Define("TotalJumps", "UpdateJumps", StatOperation.Add),
                Define("TotalPerfectJumps", "UpdatePerfectJumps", StatOperation.Add),
                Define("CharactersUnlocked", "OnCharacterUnlock", StatOperation.Add),
                new StatDefinition { Name = "DaysPlayedInARow" }
            };
            return data;
        }

        static StatDefinition Define(string name, string evt, StatOperation operation)
        {
            StatDefinition stat = new StatDefinition { Name = name };
            stat.Inputs.Add(new StatInput { Event = evt, Operation = operation });
            return stat;
        }
    }
}
