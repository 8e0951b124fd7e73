/*
 * Keeps one process-wide registry of dispatcher receivers and fans notifications and status
 * callbacks out to them. Every access to the receiver list goes through oRecvierListLock; methods
 * that call into receivers take a snapshot copy under the lock. Actions passed to
 * SubscribeStatusChangedAction are recorded by owner object and attached to receivers registered
 * afterwards, until ShutdownReceivers detaches and forgets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JTL.Data.Contracts.TransferObjects.Workflow;

namespace cyteVo
{
    public class CustomNotificationData
    {
        /// <summary>
        /// Single shared instance passed on by the NotifyReceiver overload that takes no custom
        /// data.
        /// </summary>
        public static readonly CustomNotificationData Empty = new CustomNotificationData();

        public CustomNotificationData(object data)
        {
            this.Data = data;
        }

        private CustomNotificationData()
        {
        }

        public object Data { get; private set; }
        public object Logger { get; set; }
    }

    public class DispatcherStatusEventArgs : EventArgs
    {
        public CustomNotificationData Data { get; private set; }

        public DispatcherStatusEventArgs(CustomNotificationData data)
        {
            this.Data = data;
        }
    }

    public static class cyteVo
    {
        private static object oRecvierListLock = new object();
        private static List<IDispatcherReceiver> oRecievierList = new List<IDispatcherReceiver>();

        // For unsubscribtion
        private static Dictionary<object, System.Action<DispatcherStatusEventArgs>> oRecievierPendingSubscribtions = new Dictionary<object, System.Action<DispatcherStatusEventArgs>>();

        public static bool HasRunningReceivers
        {
            get
            {
                // Returns false when no receiver is registered.
                lock (oRecvierListLock)
                    return oRecievierList.Any(_r => _r.IsWorking);
            }
        }

        public static void NotifyReceiver(IDispatchableObjekt obj, int eventId, NotifyArguments arguments = NotifyArguments.ExecuteParallel)
        {
            NotifyReceiver(obj, eventId, arguments, CustomNotificationData.Empty);
        }

        public static void NotifyReceiver(IDispatchableObjekt obj, int eventId, NotifyArguments arguments, CustomNotificationData customData)
        {
            List<IDispatcherReceiver> _liRec;

            // The copy lets receivers be registered or cleared while Notify runs without
            // disturbing this loop, and the lock is released before any receiver code runs.
            lock (oRecvierListLock)
                _liRec = oRecievierList.ToList();
            foreach (IDispatcherReceiver item in _liRec)
            {
                item.Notify(obj, eventId, arguments, customData);
            }
        }

        public static List<IDispatcherReceiver> GetRegisterReceiver()
        {
            lock (oRecvierListLock)
                return oRecievierList.ToList();
        }

        /// <summary>
        /// Registriert einen Receiver
        /// </summary>
        public static void registerReceiver(IDispatcherReceiver receiver, Applikation eApplikation)
        {
            lock (oRecvierListLock)
            {
                // A receiver counts as a duplicate when one of the same runtime type is already
                // registered for the same application; the later one is then ignored and its
                // eApplikation is left untouched.
                if (oRecievierList.Any(x => x.eApplikation == eApplikation && x.GetType() == receiver.GetType()))
                {
                    // Receiver vorhanden
                    return;
                }
                receiver.eApplikation = eApplikation;
                oRecievierList.Add(receiver);
                // A receiver registered later gets the actions already subscribed.
                foreach (Action<DispatcherStatusEventArgs> action in oRecievierPendingSubscribtions.Values)
                    receiver.StatusChangedAction += action;
            }
        }

        public static void ShutdownReceivers()
        {
            lock (oRecvierListLock)
            {
                // Detaching and clearing the recorded actions first means receivers registered
                // after shutdown no longer get them; the list itself stays filled until
                // ClearRecevierList is called.
                doUnsubscribeFromStatusChangedActions();

                foreach (IDispatcherReceiver rec in oRecievierList)
                {
                    rec.Shutdown();
                }
            }
        }

        public static void ClearRecevierList()
        {
            lock (oRecvierListLock)
                oRecievierList.Clear();
        }

        /// <summary>
        /// Subscribes an action for every registered receiver (<see cref="IDispatcherReceiver.StatusChangedAction"/>).
        /// </summary>
        public static void SubscribeStatusChangedAction(object receivingObject, System.Action<DispatcherStatusEventArgs> action)
        {
            List<IDispatcherReceiver> _liRec;

            lock (oRecvierListLock)
            {
                _liRec = oRecievierList.ToList();
                // Only the first action per receivingObject is kept; later calls with the same key
                // return without attaching anything. A null key makes ContainsKey throw
                // ArgumentNullException.
                if (oRecievierPendingSubscribtions.ContainsKey(receivingObject))
                    return;
                foreach (IDispatcherReceiver rec in _liRec)
                {
                    // Removing before adding keeps the action attached once per receiver even if
                    // it was attached before.
                    rec.StatusChangedAction -= action;
                    rec.StatusChangedAction += action;
                }
                // The action is recorded only when at least one receiver was registered at this
                // moment, so with an empty list nothing is attached now or to later receivers.
                if (_liRec.Count > 0)
                    oRecievierPendingSubscribtions.Add(receivingObject, action);
            }
        }

        public static bool somethingToDo(WorkflowObjectId objectID, int eventID)
        {
            List<IDispatcherReceiver> _liRecc;
            lock (oRecvierListLock)
                _liRecc = oRecievierList.ToList();
            // Any stops at the first receiver that reports work; with no receivers the result is
            // false.
            return _liRecc.Any(rec => rec.somethingToDo(objectID, eventID));
        }

        #region Private methods

        private static void unsubscribeReceiver(IDispatcherReceiver o)
        {
            unsubscribeFromStatusChangedActions(o);
        }

        private static void unsubscribeFromStatusChangedActions(IDispatcherReceiver o)
        {
            // Removes every recorded action from this one receiver; other receivers are untouched.
            foreach (KeyValuePair<object, Action<DispatcherStatusEventArgs>> p in oRecievierPendingSubscribtions)
            {
                o.StatusChangedAction -= p.Value;
            }
        }

        private static void doUnsubscribeFromStatusChangedActions()
        {
            // Takes no lock itself, so callers must hold oRecvierListLock, as ShutdownReceivers
            // does.
            foreach (IDispatcherReceiver o in oRecievierList)
            {
                unsubscribeReceiver(o);
            }
            oRecievierPendingSubscribtions.Clear();
        }

        #endregion
    }
}
