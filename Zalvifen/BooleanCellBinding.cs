/*
 * Links a boolean check-box control to one field of a DomainObject, found by
 * BooleanCell.FieldPath. Detach loads the field into the control and clears IsChanged, while
 * Attach writes the control's data back only when IsChanged is set.
 */
using System.Windows.Forms;

namespace Zalvifen
{
   /// <summary>
    /// Ver.Mod. fieldCheckBool (former mfFLDCHK)
    /// </summary>
    public class BooleanCellBinding : BooleanCheckBoxControl, IPanelHost, IExtendedPanelHost
    {

        /// <summary>
        /// Cached FormControl, containing this field.
        /// </summary>
        public FormControl HostForm;

        /// <summary>
        /// CheckBox representing this field.
        /// </summary>
        public RadioButtonDefinition BooleanCell;

        public BooleanCellBinding(FormControl cform, RadioButtonDefinition booleanCell) {
            HostForm = cform;
            BooleanCell = booleanCell;
        }

        public void Detach(DomainObject record) {
            BooleanValue s = new BooleanValue(record.ReadPath(BooleanCell.FieldPath));
            this.Value = s;
            // Clearing IsChanged after loading means a following Attach writes nothing until the
            // value is edited.
            IsChanged = false;
        }

        public void Attach(DomainObject record) {
            if (IsChanged) {
                IDataHolder c = this.Value;
                record.WritePath(BooleanCell.FieldPath, c.Data);
                IsChanged = false;
            }
        }
    }
}
