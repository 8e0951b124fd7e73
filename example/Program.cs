/*
 * Runs the dispatcher end to end from the console. It registers one ConsoleReceiver for WAWI that
 * cares about the Angelegt and Geaendert events, and subscribes a status action that prints each
 * change. It then fills an Auftrag, prints the event list that Auftrag builds from AuftragEvents
 * plus one manual event, and sends the Auftrag two notifications. Finally it asks whether
 * Geaendert and Geloescht need work and shuts the receivers down. ConsoleReceiver.Notify prints
 * the call and then raises StatusChangedAction, which reaches the subscribed action, so each
 * notification prints two lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using cyteVo.Core;
using jtlTools.Attributes;
using JTL.Data.Contracts.TransferObjects.Workflow;

namespace cyteVo.Example
{
    /// <summary>
    /// Each member becomes one entry of the event list. Description supplies the display name and
    /// SortProperty the sort string; where either is missing, the event list tests show the member
    /// name used for display and the display name used for sorting.
    /// </summary>
    enum AuftragEvents
    {
        [Description("Auftrag angelegt")]
        [SortProperty("1")]
        Angelegt = 1,
        [Description("Auftrag geändert")]
        Geaendert = 2,
        Geloescht = 3
    }

    class Auftrag : IDispatchableObjekt
    {
        public int BrowsePK { get; private set; }
        public void fillByBrowsePK(int browsePK) { this.BrowsePK = browsePK; }
        public string DisplayValue { get { return "Auftrag " + this.BrowsePK; } }
        public IEnumerable<IBrowsableObject> FilterList { get { return new IBrowsableObject[0]; } }
        public bool DoNotRefreshDispatchableObject { get; set; }

        public zalvoRio GetEvents()
        {
            // The list holds the three enum events first and then this manual event 100, which
            // sorts by its own name "Manuell ausgelöst", so the loop in Main prints four lines
            // ending with event 100.
            return new zalvoRio(typeof(AuftragEvents), new List<DispatcherEventInfo> { new DispatcherEventInfo(100, "Manuell ausgelöst", null, true) });
        }
    }

    class ConsoleReceiver : IDispatcherReceiver
    {
        /// <summary>
        /// Event ids this receiver answers yes to in somethingToDo; duplicate ids passed to the
        /// constructor collapse into one entry of the set.
        /// </summary>
        private readonly HashSet<int> eventsToDo;

        public ConsoleReceiver(params int[] eventsToDo) { this.eventsToDo = new HashSet<int>(eventsToDo); }

        /// <summary>
        /// Set by cyteVo.registerReceiver to the application the receiver was registered for, so
        /// the printed lines show WAWI here.
        /// </summary>
        public Applikation eApplikation { get; set; }
        public event Action<DispatcherStatusEventArgs> StatusChangedAction;
        /// <summary>
        /// Always false, so cyteVo.HasRunningReceivers prints False near the end of Main.
        /// </summary>
        public bool IsWorking { get { return false; } }

        public void Notify(IDispatchableObjekt objekt, int eventId) { Notify(objekt, eventId, NotifyArguments.None, CustomNotificationData.Empty); }
        public void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments) { Notify(objekt, eventId, arguments, CustomNotificationData.Empty); }

        public void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments, CustomNotificationData data)
        {
            Console.WriteLine($"{eApplikation} receiver: {objekt.DisplayValue}, event {eventId}, {arguments}, data: {data.Data ?? "(none)"}");
            // Raising the event hands the same data on to the actions cyteVo attached through
            // SubscribeStatusChangedAction, so the second notification also prints Menge 3 in the
            // status line.
            StatusChangedAction?.Invoke(new DispatcherStatusEventArgs(data));
        }

        public bool somethingToDo(WorkflowObjectId objectId, int eventId) { return eventsToDo.Contains(eventId); }

        public void Shutdown() { Console.WriteLine($"{eApplikation} receiver shut down"); }
    }

    static class Program
    {
        static void Main()
        {
            cyteVo.registerReceiver(new ConsoleReceiver((int)AuftragEvents.Angelegt, (int)AuftragEvents.Geaendert), Applikation.WAWI);
            cyteVo.SubscribeStatusChangedAction(typeof(Program), e => Console.WriteLine($"status changed, data: {e.Data.Data ?? "(none)"}"));

            var auftrag = new Auftrag();
            auftrag.fillByBrowsePK(42);
            foreach (DispatcherEventInfo info in auftrag.GetEvents())
                Console.WriteLine($"event {info.ID}: {info.DisplayName}, sorted by {info.Sortierung}");

            cyteVo.NotifyReceiver(auftrag, (int)AuftragEvents.Angelegt);
            cyteVo.NotifyReceiver(auftrag, (int)AuftragEvents.Geaendert, NotifyArguments.None, new CustomNotificationData("Menge 3"));

            // WorkflowObjectId has no named members, so any int can be cast to it; ConsoleReceiver
            // ignores the id anyway.
            var objectId = (WorkflowObjectId)1;
            Console.WriteLine($"something to do on Geaendert: {cyteVo.somethingToDo(objectId, (int)AuftragEvents.Geaendert)}");
            // Geloescht (3) is not among the ids given to ConsoleReceiver, so this prints False
            // while the Geaendert line prints True.
            Console.WriteLine($"something to do on Geloescht: {cyteVo.somethingToDo(objectId, (int)AuftragEvents.Geloescht)}");
            Console.WriteLine($"running receivers: {cyteVo.HasRunningReceivers}");
            cyteVo.ShutdownReceivers();
        }
    }
}
