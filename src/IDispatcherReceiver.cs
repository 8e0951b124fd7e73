/*
 * Contract for receivers that take notifications about dispatchable objects with an event id,
 * report status changes through an event, and can be shut down.
 */
using global::cyteVo.Core;
using JTL.Data.Contracts.TransferObjects.Workflow;
using System;

namespace cyteVo
{
    public interface IDispatcherReceiver
    {
        Applikation eApplikation { get; set; }

        event Action<DispatcherStatusEventArgs> StatusChangedAction;

        bool IsWorking { get; }

        /// <summary>
        /// The overloads add NotifyArguments flags and then custom notification data to the same
        /// object and event id.
        /// </summary>
        void Notify(IDispatchableObjekt objekt, int eventId);

        void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments);

        void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments, CustomNotificationData data);

        bool somethingToDo(WorkflowObjectId objectId, int eventId);

        void Shutdown();
    }
}
