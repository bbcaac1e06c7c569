// Stand-in for the host framework's EventArgs<T>: event data that carries one value.
using System;

namespace JaldeMex.CustomerSoftware.Pace.ShellToolkit.Extensions
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
