/*
 * Dispatches events by string name, synchronously. There are two kinds of subscriber: plain ones
 * in a list per event, and priority ones in sorted tiers per event. NotifyWithPriority first runs
 * the plain subscribers. It then starts a chain that walks the tiers in ascending priority. A
 * waiting chain pauses after each tier until NotifyCallback arrives with the same args object. A
 * new chain for an event replaces the previous one.
 */
using System.Collections.Generic;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Events
{
    public delegate void GameEventHandler(object sender, GameEventArgs args);

    /// <summary>
    /// String-named events, dispatched synchronously. NotifyWithPriority runs the priority
    /// subscribers tier by tier, lowest first; when waiting, a tier runs only after a handler of the
    /// tier before called NotifyCallback with the chain's args.
    /// </summary>
    public class GameEventManager : SingletonClass<GameEventManager>
    {
        /// <summary>
        /// The progress of one priority dispatch: the last tier run (priority), whether the next
        /// tier may run (proceed), and a guard against running the loop twice at once.
        /// </summary>
        class Chain
        {
            public GameEventArgs args;
            public bool wait;
            public bool proceed = true;
            public bool running;
            public int priority = int.MinValue;
        }

        readonly Dictionary<string, List<GameEventHandler>> handlers = new Dictionary<string, List<GameEventHandler>>();
        readonly Dictionary<string, SortedList<int, List<GameEventHandler>>> tiers = new Dictionary<string, SortedList<int, List<GameEventHandler>>>();
        readonly Dictionary<string, Chain> chains = new Dictionary<string, Chain>();

        public void Subscribe(string evt, GameEventHandler handler)
        {
            List<GameEventHandler> list;
            if (!handlers.TryGetValue(evt, out list))
                handlers[evt] = list = new List<GameEventHandler>();
            list.Add(handler);
        }

        public void SubscribeWithPriority(string evt, GameEventHandler handler, int priority)
        {
            SortedList<int, List<GameEventHandler>> byPriority;
            if (!tiers.TryGetValue(evt, out byPriority))
                tiers[evt] = byPriority = new SortedList<int, List<GameEventHandler>>();
            if (!byPriority.ContainsKey(priority))
                byPriority[priority] = new List<GameEventHandler>();
            byPriority[priority].Add(handler);
        }

        public void Unsubscribe(string evt, GameEventHandler handler)
        {
            List<GameEventHandler> list;
            if (handlers.TryGetValue(evt, out list))
                list.Remove(handler);
            SortedList<int, List<GameEventHandler>> byPriority;
            if (tiers.TryGetValue(evt, out byPriority))
                foreach (List<GameEventHandler> tier in byPriority.Values)
                    tier.Remove(handler);
        }

        public void Notify(string evt, GameEventArgs args)
        {
            List<GameEventHandler> list;
            if (handlers.TryGetValue(evt, out list))
                foreach (GameEventHandler handler in list.ToArray())
                    handler(this, args);
        }

        public void NotifyWithPriority(string evt, GameEventArgs args, bool waitForCallback)
        {
            Notify(evt, args);
            Chain chain = new Chain { args = args, wait = waitForCallback };
            chains[evt] = chain;
            RunChain(evt, chain);
        }

        public void NotifyCallback(string evt, GameEventArgs args)
        {
            Chain chain;
            // The args must be the same object the chain was started with, so a callback for an
            // older or other notification is ignored.
            if (!chains.TryGetValue(evt, out chain) || chain.args != args)
                return;
            chain.proceed = true;
            RunChain(evt, chain);
        }

        void RunChain(string evt, Chain chain)
        {
            // A callback during dispatch only sets proceed: the loop below goes on.
            if (chain.running)
                return;
            chain.running = true;
            List<GameEventHandler> tier;
            // Example with tiers 0 and 10 and wait on: tier 0 runs and proceed becomes false.
            // Unless a tier-0 handler calls back, the loop stops there. A later NotifyCallback
            // resumes at tier 10.
            while (chain.proceed && (tier = NextTier(evt, chain.priority, out chain.priority)) != null)
            {
                // Without wait, proceed stays true and every tier runs in one call.
                chain.proceed = !chain.wait;
                foreach (GameEventHandler handler in tier.ToArray())
                    handler(this, chain.args);
            }
            chain.running = false;
        }

        /// <summary>
        /// Finds the first non-empty tier whose priority is above after, and returns its priority
        /// through the out parameter. When none is left, it returns null.
        /// </summary>
        List<GameEventHandler> NextTier(string evt, int after, out int priority)
        {
            priority = after;
            SortedList<int, List<GameEventHandler>> byPriority;
            if (tiers.TryGetValue(evt, out byPriority))
                foreach (KeyValuePair<int, List<GameEventHandler>> tier in byPriority)
                    if (tier.Key > after && tier.Value.Count > 0)
                    {
                        priority = tier.Key;
                        return tier.Value;
                    }
            return null;
        }
    }
}
