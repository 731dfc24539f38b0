using System;
using System.Collections.Generic;

namespace quadaNix.GFigure
{
    /// <summary>What the designer edits on a page: the run-time panel only clears its history.</summary>
    public class Drawing
    {
        public event Action<Behavior> BehaviorChanged;

        public event EventHandler<UnhandledExceptionNotificationEventArgs> UnhandledException;

        /// <summary>The undo history: each entry undoes one edit.</summary>
        public Stack<Action> ActionManager { get; } = new Stack<Action>();
    }

    /// <summary>The way a drawing is being edited.</summary>
    public class Behavior
    {
    }

    public class UnhandledExceptionNotificationEventArgs : EventArgs
    {
    }

    /// <summary>A selection changed on a drawing.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public enum Enum_ComponentType
    {
        DEVICE
    }
}
