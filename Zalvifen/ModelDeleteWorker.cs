/*
 * Runs a background pass that queries every object of the "model" entity together with its
 * entities collection, then logs each model name followed by the tab-indented names of its
 * entities. Start launches the pass on a new thread at most once until Stop is called. Stop waits
 * for the pass to finish and clears the thread so that Start can run again.
 */
namespace Zalvifen {
    public class ModelDeleteWorker : System.MarshalByRefObject {
        public System.Threading.Thread worker = null;
        public ModelDeleteWorker() {
        }

        public void Start() {
            if (worker == null) {
                // Because of the null check, calling Start again while a thread is recorded does
                // nothing.
                worker = new System.Threading.Thread(new System.Threading.ThreadStart(DeleteModelEntities));
                worker.Start();
            }
        }

        public void Stop() {
            if (worker != null) {
                // Join blocks the caller until the pass has completed.
                worker.Join();
                worker = null;
            }
        }

        public void DeleteModelEntities() {
            try {
                EntityModel model = MetadataStore.ModelIndex["model"];
                Entity modelEntity = model.Entities["model"];
                QueryPlan plan = new QueryPlan(modelEntity, new string[] { "database", "modelname", "entities" });
                // Extends the plan into the entities collection so each model arrives with its
                // entity names and database names loaded.
                QueryNode node = plan.Context.EnsureChild(model.Entities["model"].Attributes["entities"]);
                node.AddAttributes(new string[] { "entityname", "dbname" });
                ModelWorkspace ws = new ModelWorkspace(plan.Definition.Model);
                foreach (DomainObject wbm in ws.Compile(plan)) {
                    Log.Info("Delete Model" + wbm["modelname"].ToString());
                    foreach (DomainObject wbo in wbm.Collections["entities"]) {
                        Log.Info("\tDelete " + wbo["entityname"].ToString());
                    }
                }
            } catch (System.Exception er) {
                // Any exception ends the pass, and only its message is logged.
                Log.Error(er.Message);
            }
        }
    }
}
