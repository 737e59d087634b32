/*
 * Stamps audit fields on a workspace's objects before handing the workspace to the base executor.
 * Newly created item or folder objects get the active user as owner, and each of createdon,
 * modifiedon and visitedon that has no entry gets the workspace timestamp. Other modified objects
 * whose schema has both modifiedon and visitedon get one of those two fields refreshed.
 */
using System.Collections.Generic;

namespace Zalvifen {
public class AuditStamper: QueryExecutor {
    public AuditStamper(EntityModel model): base (model) {}

    public override void Handle (ModelWorkspace workspace) {
        // Loops over a snapshot, so objects the workspace gains during stamping are not visited.
        List<DomainObject> objects = new List<DomainObject>();
        foreach(DomainObject item in workspace) objects.Add(item);
        foreach(DomainObject obj in objects) {
            if (obj.IsCreated && (obj.Schema.LogicalName == "item" || obj.Schema.LogicalName == "folder")) {
                obj["owner"] = (GlobalState.ActiveContext == null)?(object)null:GlobalState.ActiveContext.UserId;
                IRecordBinding entry = obj.GetEntry("createdon");
                if (entry == null) obj["createdon"] = workspace.Timestamp;
                entry = obj.GetEntry("modifiedon");
                if (entry == null) obj["modifiedon"] = workspace.Timestamp;
                entry = obj.GetEntry("visitedon");
                if (entry == null) obj["visitedon"] = workspace.Timestamp;
            } else {
                if (obj.IsModified && obj.Schema.Attributes.Contains("modifiedon") && obj.Schema.Attributes.Contains("visitedon")) {
                    IRecordBinding entry = obj.GetEntry("visitedon");
                    // A cached visitedon entry gets the new timestamp; otherwise modifiedon does.
                    if (entry != null && entry.IsCached) {
                        obj["visitedon"] = workspace.Timestamp;
                    }
                    else
                    {
                        obj["modifiedon"] = workspace.Timestamp;
                    }
                }
            }
        }
        
        base.Handle(workspace);
    }
}
}
