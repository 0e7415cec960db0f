using System;

namespace CompilerGenerated
{
    /// <summary>
    /// Wraps an Action as the Boo.Lang.ICallable that the scripts' delay coroutines call when their time is up.
    /// </summary>
    public sealed class ActionCallable : Boo.Lang.ICallable
    {
        private readonly Action action;

        public ActionCallable(Action action)
        {
            this.action = action;
        }

        public object Call(object[] args)
        {
            action();
            return null;
        }
    }

    /// <summary>
    /// Wraps a callback that returns a bool as a Boo.Lang.ICallable; Call runs it and returns its result.
    /// </summary>
    public sealed class DelayedBoolCallback : Boo.Lang.ICallable
    {
        private readonly Func<bool> callback;

        public DelayedBoolCallback(Func<bool> callback)
        {
            this.callback = callback;
        }

        public object Call(object[] args)
        {
            return callback();
        }
    }
}
