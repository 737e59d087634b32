using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Zalvifen
{
    /// <summary>
    /// Creates sets of default grid style settings.
    /// </summary>
    public static class FormLayoutBuilder
    {
        /// <summary>
        /// Creates a grid configured to display the task summary fields of a task entity.
        /// </summary>
        public static GridWrapper CreateQuickView(ModelWorkspace ws, Entity entity)
        {
            //Create the template
            GridWrapper grid = new GridWrapper(ws, entity);
            
            //Add the title field
            if (entity.NameAttribute != null)
                grid.AddColumn(entity.NameAttribute.Caption, 150, 40, entity.NameAttribute);
            
            //Add the status field
            if (entity.TypeAttribute != null)
                grid.AddColumn(entity.TypeAttribute.Caption, 150, 40, entity.TypeAttribute);
            
            //Add the creation time
            if (entity.Attributes.Contains("createdon"))
                grid.AddColumn("Created On", 100, 40, entity.Attributes["createdon"]);
            
            return grid;
        }

        /// <summary>
        /// Creates a form instance configured to display task entity and attributes.
        /// </summary>
        public static FormModel CreateTaskForm(ModelWorkspace ws, Entity entity) {
            //Create the form
            FormModel form = new FormModel(ws, "Task", entity);
            
            //Create and customize a group
            FormTab gp1 = form.AddTab("General");
            FormSection rekn = gp1.AddLineSection("General");
            rekn.ShowLabel = false;

            //These subfields display part of the title and the complete status field
            //in one row at the top of the form.
            if (entity.NameAttribute != null && entity.TypeAttribute != null) {
                // Each cell carries its own attribute's caption.
                rekn.AddCell(0, 0, 1, 1, entity.NameAttribute.Caption, "text", entity.NameAttribute);
                rekn.AddCell(0, 1, 1, 1, entity.TypeAttribute.Caption, "picklist", entity.TypeAttribute);
            } else {
                // With a name attribute but no status attribute, the name cell spans both columns;
                // with no name attribute, the row stays empty.
                if (entity.NameAttribute != null && entity.TypeAttribute == null)
                    rekn.AddCell(0, 0, 1, 2, entity.NameAttribute.Caption, "text", entity.NameAttribute);
            }
            
            //Add a prominent field for the entity description attribute
            if (entity.Attributes.Contains("description")) {
                rekn = gp1.AddTextSection("Description", entity.Attributes["description"]);
                rekn.Row = 1;
                rekn.Column = 0;
                // The description section starts on row 1 under the title row, spans six rows and
                // fills 95 percent.
                rekn.RowSpan = 6;
                rekn.FillRatio = 95;
            }
            return form;
        }


    }
}
