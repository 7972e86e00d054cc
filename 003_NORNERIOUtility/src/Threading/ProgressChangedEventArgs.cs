/*
 * Typed progress report that carries a percentage and a user state of type T. Both values are set
 * once, in the constructor.
 */
using System;
using System.ComponentModel;

namespace NORNERIO.Utility.Threading
{
    public sealed class ProgressChangedEventArgs<T> : EventArgs
    {
        public ProgressChangedEventArgs(int progressPercentage, T userState)
        {
            ProgressPercentage = progressPercentage;
            UserState = userState;
        }

        public int ProgressPercentage { get; private set; }

        public T UserState { get; private set; }
    }
}
