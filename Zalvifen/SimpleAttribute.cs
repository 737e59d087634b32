namespace Zalvifen {
    using System;

    /// <summary>
    /// Form cell for a single attribute: it adds nothing to a query plan and lets the form or
    /// design control build its editor.
    /// </summary>
    public sealed class SimpleAttribute : FormCell {
        #region Essential Methods
        internal SimpleAttribute(System.Guid id, MetadataStore cache)
            : base(id,cache) {
        }
        #endregion
        #region Overrides
        public override void Accept(QueryPlan plan) {
        }
        public override IExtendedPanelHost CreateEditor(FormControl control) {
            // Both editor methods pass this cell to the control's CreateEditor and return its
            // result unchanged.
            IExtendedPanelHost _using = control.CreateEditor(this);
            return _using;
        }
        public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl designControl) {
            IExtendedPanelHost _by = designControl.CreateEditor(this);
            return _by;
        }
        #endregion
    }
}
