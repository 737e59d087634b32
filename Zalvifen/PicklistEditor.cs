/*
 * Binds a picklist control to one field path of a domain object. Detach reads the value into the
 * selection and clears the dirty flag. Attach writes the selection back only if it has changed
 * since then.
 */
namespace Zalvifen
{
    using System.Windows.Forms;

    public class PicklistEditor :
        PicklistControl, IPanelHost, IExtendedPanelHost
    {

        public FormControl CustomForm;
        public FieldControlFactory Cell;

        public PicklistEditor(FormControl cform, FieldControlFactory picklistCell)
        {
            CustomForm = cform;
            Cell = picklistCell;
            Source = picklistCell.Field;
        }

        public void Detach(DomainObject item)
        {
            EnumValue wItem = new EnumValue(Source,
                item.ReadPath(Cell.FieldPath));

            Selected = wItem;

            IsDirty = false;
        }

        public void Attach(DomainObject item)
        {
            if (IsDirty)
            {
                IDataHolder wItem = Selected;
                // Writes the selection's Data rather than the selection object itself, then clears
                // the flag so a second Attach writes nothing.
                item.WritePath(Cell.FieldPath, wItem.Data);
                IsDirty = false;
            }
        }
    }
}
