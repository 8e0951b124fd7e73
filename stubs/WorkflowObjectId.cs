// Stand-in for the WorkflowObjectId of an outside contracts library that can't be had here: the
// caller passes its own values, as the event id is the caller's int.
namespace JTL.Data.Contracts.TransferObjects.Workflow
{
    public enum WorkflowObjectId
    {
    }
}
