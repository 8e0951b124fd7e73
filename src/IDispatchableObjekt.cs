/*
 * Browsable objects that also hand out their events and carry a refresh-suppression flag.
 */
using global::cyteVo.Core;

namespace cyteVo
{
    using JTL.Data.Contracts.TransferObjects.Workflow;

    public interface IDispatchableObjekt : IBrowsableObject
    {
        zalvoRio GetEvents();

        bool DoNotRefreshDispatchableObject { get; set; }
    }
}
