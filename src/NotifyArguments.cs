using System;

namespace cyteVo
{
    [Flags]
    public enum NotifyArguments
    {
        /// <summary>
        /// None is bit 0 with value 1, not zero, so a zero value matches no named member.
        /// </summary>
        None = 1 << 0
        , ExecuteParallel = 1 << 1 // wenn Objekt im Wawi ist, kann Notify von mehreren Threads kommen
        , IsNotificationFromWorkerForQueue = 1 << 2
        , IsNotificationFromSimulator = 1 << 3
    }
}
