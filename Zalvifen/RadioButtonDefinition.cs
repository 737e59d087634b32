/*
 * A cached form-element definition that creates its editing control, either for a live form or for
 * the layout designer. Each control takes its name and tab order from the host control's counter.
 */
using System.Windows.Forms;
using System;

namespace Zalvifen
{
    public sealed class RadioButtonDefinition : CachedObjectBase
    {
        internal RadioButtonDefinition(System.Guid id, MetadataStore cache) : base(id, cache)
        {
        }

        public ClassifiedAttribute Host
        {
            get
            {
                // The last row is taken as the host; if that row is not a ClassifiedAttribute, the
                // result is null.
                return Rows.Last as ClassifiedAttribute;
            }
        }

        public override IExtendedPanelHost CreateEditor(FormControl formControl)
        {
            BooleanCellBinding binding = new BooleanCellBinding(formControl, this);
            binding.Name = "rbn" + formControl.NextId;
            binding.TabIndex = formControl.NextId;
            binding.Validated += formControl.HandleEditorChanged;
            // The editor is enabled only while the form has no pending changes.
            binding.Enabled = !formControl.IsModified;
            return binding;
        }

        public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl designControl)
        {
            Zalvifen.BooleanConditionRule rule = new Zalvifen.BooleanConditionRule(designControl, this);
            rule.Name = "rbn" + designControl.NextSequence;
            rule.TabIndex = designControl.NextSequence;
            // In the designer, the control is disabled while the design surface is selected.
            rule.Enabled = !designControl.IsSelected;
            return rule;
        }
    }
}
