/*
 * Carries an event's arguments as a positional object array, read back by index.
 */
using System;

namespace Alrenix.Framework.Events
{
    public class GameEventArgs : EventArgs
    {
        readonly object[] args;

        public GameEventArgs(params object[] args)
        {
            this.args = args;
        }

        public object GetArg(int index)
        {
            return args[index];
        }
    }
}
