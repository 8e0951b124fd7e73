/*
 * Checks the static cyteVo dispatcher through two receiver types that record what reaches them.
 * TestReceiver logs each Notify call, can run a callback during Notify, answers somethingToDo for
 * a single event id, and raises a status change on demand and while shutting down. OtherReceiver
 * is the same code under a second type. The tests register receivers, drive notifications,
 * subscriptions and shutdown, and assert on the recorded state. Because the dispatcher's receiver
 * list outlives each test, Dispose shuts down and clears it after every test.
 */
using System;
using System.Collections.Generic;
using cyteVo.Core;
using JTL.Data.Contracts.TransferObjects.Workflow;
using Xunit;

namespace cyteVo.Tests
{
    class TestObjekt : IDispatchableObjekt
    {
        public int BrowsePK { get { return 1; } }
        public void fillByBrowsePK(int browsePK) { }
        public string DisplayValue { get { return "Test"; } }
        public IEnumerable<IBrowsableObject> FilterList { get { return new IBrowsableObject[0]; } }
        public zalvoRio GetEvents() { return new zalvoRio(); }
        public bool DoNotRefreshDispatchableObject { get; set; }
    }

    class TestReceiver : IDispatcherReceiver
    {
        /// <summary>
        /// Both shorter Notify overloads end in the four-argument one, so this list holds every
        /// call with the arguments the receiver actually got.
        /// </summary>
        public List<(IDispatchableObjekt, int, NotifyArguments, CustomNotificationData)> Calls = new List<(IDispatchableObjekt, int, NotifyArguments, CustomNotificationData)>();
        /// <summary>
        /// Runs inside Notify, which lets a test act on the dispatcher while it is notifying.
        /// </summary>
        public Action OnNotify;
        /// <summary>
        /// -1 matches none of the event ids the tests use, so somethingToDo stays false unless a
        /// test sets it.
        /// </summary>
        public int EventToDo = -1;
        public bool IsShutdown;

        public Applikation eApplikation { get; set; }
        public event Action<DispatcherStatusEventArgs> StatusChangedAction;
        /// <summary>
        /// Settable so a test can switch a receiver to working and watch HasRunningReceivers
        /// follow.
        /// </summary>
        public bool IsWorking { get; set; }

        public void Notify(IDispatchableObjekt objekt, int eventId) { Notify(objekt, eventId, NotifyArguments.None, CustomNotificationData.Empty); }
        public void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments) { Notify(objekt, eventId, arguments, CustomNotificationData.Empty); }

        public void Notify(IDispatchableObjekt objekt, int eventId, NotifyArguments arguments, CustomNotificationData data)
        {
            Calls.Add((objekt, eventId, arguments, data));
            OnNotify?.Invoke();
        }

        public bool somethingToDo(WorkflowObjectId objectId, int eventId) { return eventId == EventToDo; }

        /// <summary>
        /// Goes through the same event the dispatcher attaches subscribed actions to, so a test can
        /// count which actions are still attached.
        /// </summary>
        public void Raise() { StatusChangedAction?.Invoke(new DispatcherStatusEventArgs(CustomNotificationData.Empty)); }

        // Raises a status change while shutting down, as a receiver may.
        public void Shutdown()
        {
            IsShutdown = true;
            Raise();
        }
    }

    /// <summary>
    /// A second type, so the one-per-type rule of registerReceiver lets it sit next to a
    /// TestReceiver for the same application.
    /// </summary>
    class OtherReceiver : TestReceiver
    {
    }

    // cyteVo is static: its tests stay in this one class so that they don't run in parallel.
    public class DispatcherTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class instance after each test. Receivers are shut down before the
        /// list is cleared, since a cleared list would leave nothing to shut down.
        /// </summary>
        public void Dispose()
        {
            cyteVo.ShutdownReceivers();
            cyteVo.ClearRecevierList();
        }

        [Fact]
        public void RegisterReceiverKeepsOnePerTypeAndApplication()
        {
            var first = new TestReceiver();
            var same = new TestReceiver { eApplikation = Applikation.WMS };
            var otherApp = new TestReceiver();
            var otherType = new OtherReceiver();

            cyteVo.registerReceiver(first, Applikation.WAWI);
            // Same type and application as first, so it is ignored: the list keeps first, and same
            // keeps the WMS it was built with instead of being set to WAWI.
            cyteVo.registerReceiver(same, Applikation.WAWI);
            // Same type as first but another application, so it counts as a new entry.
            cyteVo.registerReceiver(otherApp, Applikation.WMS);
            cyteVo.registerReceiver(otherType, Applikation.WAWI);

            var registered = cyteVo.GetRegisterReceiver();
            Assert.Equal(new IDispatcherReceiver[] { first, otherApp, otherType }, registered);
            Assert.Equal(Applikation.WAWI, first.eApplikation);
            Assert.Equal(Applikation.WMS, same.eApplikation);
            // The list fetched before clearing is expected to keep its three entries, so clearing
            // the dispatcher must not change what GetRegisterReceiver handed out.
            cyteVo.ClearRecevierList();
            Assert.Empty(cyteVo.GetRegisterReceiver());
            Assert.Equal(3, registered.Count);
        }

        [Fact]
        public void NotifyReceiverReachesEveryReceiver()
        {
            IDispatchableObjekt obj = new TestObjekt();
            var registering = new TestReceiver();
            var other = new OtherReceiver();
            // Registers during each notification. Both calls register a TestReceiver for Extern,
            // but the second is dropped as a duplicate, which is why three receivers remain;
            // notifying must also not fail while the list grows.
            registering.OnNotify = () => cyteVo.registerReceiver(new TestReceiver(), Applikation.Extern);
            cyteVo.registerReceiver(registering, Applikation.WAWI);
            cyteVo.registerReceiver(other, Applikation.WAWI);
            var data = new CustomNotificationData("data");

            cyteVo.NotifyReceiver(obj, 5);
            cyteVo.NotifyReceiver(obj, 6, NotifyArguments.IsNotificationFromSimulator, data);

            // The two-argument NotifyReceiver is expected to pass ExecuteParallel and the empty
            // data, while the four-argument call passes its arguments through unchanged.
            var expected = new[] { (obj, 5, NotifyArguments.ExecuteParallel, CustomNotificationData.Empty), (obj, 6, NotifyArguments.IsNotificationFromSimulator, data) };
            Assert.Equal(expected, registering.Calls);
            Assert.Equal(expected, other.Calls);
            Assert.Equal(3, cyteVo.GetRegisterReceiver().Count);
        }

        [Fact]
        public void SomethingToDoAsksEveryReceiver()
        {
            // With no receivers registered the answer is false.
            Assert.False(cyteVo.somethingToDo(default(WorkflowObjectId), 4));
            cyteVo.registerReceiver(new TestReceiver { EventToDo = 3 }, Applikation.WAWI);
            cyteVo.registerReceiver(new OtherReceiver { EventToDo = 4 }, Applikation.WAWI);

            // True as soon as one receiver answers yes: event 4 matches only OtherReceiver, and
            // event 5 matches neither.
            Assert.True(cyteVo.somethingToDo(default(WorkflowObjectId), 4));
            Assert.False(cyteVo.somethingToDo(default(WorkflowObjectId), 5));
        }

        [Fact]
        public void SubscribeStatusChangedActionReachesEachReceiverOnce()
        {
            var owner = new object();
            int calls = 0;
            Action<DispatcherStatusEventArgs> action = e => calls++;
            // Subscribed before any receiver exists, so the dispatcher has to attach the action to
            // receivers registered later as well.
            cyteVo.SubscribeStatusChangedAction(owner, action);
            var first = new TestReceiver();
            var second = new OtherReceiver();
            cyteVo.registerReceiver(first, Applikation.WAWI);
            cyteVo.registerReceiver(second, Applikation.WAWI);

            // Repeating the subscription with the same owner and action must not attach it again:
            // three receivers each raising once give exactly 3 calls.
            cyteVo.SubscribeStatusChangedAction(owner, action);
            cyteVo.SubscribeStatusChangedAction(owner, action);
            var late = new TestReceiver();
            cyteVo.registerReceiver(late, Applikation.WMS);
            first.Raise();
            second.Raise();
            late.Raise();

            Assert.Equal(3, calls);
        }

        [Fact]
        public void ShutdownReceiversDetachesActionsFirst()
        {
            var receiver = new TestReceiver();
            int calls = 0;
            cyteVo.registerReceiver(receiver, Applikation.WAWI);
            cyteVo.SubscribeStatusChangedAction(this, e => calls++);

            // TestReceiver.Shutdown raises a status change, so calls staying at 0 shows the
            // actions are detached before Shutdown runs. The raise after shutdown reaches nothing
            // either.
            cyteVo.ShutdownReceivers();
            receiver.Raise();

            Assert.True(receiver.IsShutdown);
            Assert.Equal(0, calls);
        }

        [Fact]
        public void HasRunningReceiversWhileAnyIsWorking()
        {
            var working = new OtherReceiver();
            cyteVo.registerReceiver(new TestReceiver(), Applikation.WAWI);
            cyteVo.registerReceiver(working, Applikation.WAWI);
            // Neither receiver is working yet; switching one of them to working is enough to make
            // this true.
            Assert.False(cyteVo.HasRunningReceivers);

            working.IsWorking = true;
            Assert.True(cyteVo.HasRunningReceivers);
        }
    }
}
