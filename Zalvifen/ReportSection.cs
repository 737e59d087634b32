using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// Form section definition: placement on its tab, an optional title label with a rule under
	/// it, and the section's own panel. Subclasses fill the panel below that header at run time
	/// (CreatePanels) and in the designer (UpdatePanels).
	/// </summary>
	public abstract class ReportSection
	{
		/// <summary>
		/// Keys of the section's panel, label and rule in the root's child table; subclasses use
		/// 202 and 203 for their own controls.
		/// </summary>
		public const int PanelKey = 200;
		public const int LabelKey = 201;
		public const int LineKey = 204;

		public Guid IdValue = Guid.Empty;
		public MetadataStore CacheValue = null;
		public string LabelValue = null;
		public bool ShowLabelValue = false;
		public string SectionTypeValue = null;
		public string SpanTypeValue = null;
		public int RowValue = 0;
		public int ColumnValue = 0;
		public int RowSpanValue = 0;
		public string SectionExprValue = null;
		public Guid GridIdValue = Guid.Empty;
		public Guid TabId = Guid.Empty;
		public ChildItem CellList = null;

		[Marker]
		protected ReportSection(Guid id, MetadataStore cache)
		{
			IdValue = id;
			CacheValue = cache;
		}

		/// <summary>
		/// Unknown kinds throw instead of returning a default section.
		/// </summary>
		public static ReportSection CreateSection(Guid id, string kind, MetadataStore cache)
		{
			switch (kind)
			{
				case SectionKinds.LineSection: return new GridLayoutPanel(id, cache);
				case SectionKinds.ListSection: return new ClassSection(id, cache);
				case SectionKinds.HtmlSection: return new WebBrowserField(id, cache);
				case SectionKinds.TextSection: return new MemoField(id, cache);
				case SectionKinds.NullSection: return new SizedEntity(id, cache);
				default: throw new InvalidSectionException(kind);
			}
		}

		#region Properties

		public Guid Id { get { return IdValue; } }

		public MetadataStore SectionCache { get { return CacheValue; } }

		public string Label { get { return LabelValue; } }

		public bool ShowLabel { get { return ShowLabelValue; } }

		public string SectionType { get { return SectionTypeValue; } }

		/// <summary>
		/// "leftcolumn", "rightcolumn" or "twocolumn".
		/// </summary>
		public string SpanType { get { return SpanTypeValue; } }

		public int Row { get { return RowValue; } set { RowValue = value; } }

		public int Column { get { return ColumnValue; } set { ColumnValue = value; } }

		public int RowSpan { get { return RowSpanValue; } }

		public string SectionExpression { get { return SectionExprValue; } }

		public Guid GridId { get { return GridIdValue; } }

		public Section Tab { get { return CacheValue.FetchTab(TabId); } }

		/// <summary>
		/// The section's cells; empty when the XML listed none.
		/// </summary>
		public System.Collections.IEnumerable Cells
		{
			get { return CellList != null ? (System.Collections.IEnumerable)CellList : new FormCell[0]; }
		}

		public bool IsLineSection { get { return this is GridLayoutPanel; } }

		public bool IsTextSection { get { return this is MemoField; } }

		public bool IsHtmlSection { get { return this is WebBrowserField; } }

		#endregion

		/// <summary>
		/// Same reading rules as the other metadata: unknown elements are skipped, and reading
		/// stops when the depth drops below the start.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				string text;
				switch (reader.LocalName)
				{
					case "label":
						text = reader.ReadElementString();
						LabelValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
						break;
					case "showlabel":
						text = reader.ReadElementString();
						ShowLabelValue = string.IsNullOrEmpty(text) ? false : (bool)DataTypeUtil.ParseValue("boolean", text);
						break;
					case "sectiontype":
						text = reader.ReadElementString();
						SectionTypeValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("enum", text);
						break;
					case "spantype":
						text = reader.ReadElementString();
						SpanTypeValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("enum", text);
						break;
					case "row":
						text = reader.ReadElementString();
						RowValue = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text);
						break;
					case "col":
						text = reader.ReadElementString();
						ColumnValue = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text);
						break;
					case "rowspan":
						text = reader.ReadElementString();
						RowSpanValue = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text);
						break;
					case "sectionexpr":
						text = reader.ReadElementString();
						SectionExprValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("memo", text);
						break;
					case "grid":
						GridIdValue = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						if (XmlHelper.AdvanceToChild(reader) && GridIdValue != Guid.Empty)
							CacheValue.GetOrCreateGrid(GridIdValue).ReadXml(reader);
						reader.Read();
						break;
					case "tab":
						TabId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						if (XmlHelper.AdvanceToChild(reader) && TabId != Guid.Empty)
							CacheValue.GetOrCreateTab(TabId).ReadXml(reader);
						reader.Read();
						break;
					case "cells":
						if (CellList == null) CellList = new ChildItem(Id, CacheValue);
						if (XmlHelper.AdvanceToChild(reader))
							CellList.ReadXml(reader);
						reader.Read();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		/// <summary>
		/// Adds to the query what the section shows.
		/// </summary>
		public abstract void ConfigureQuery(QueryPlan plan);

		#region Controls

		public Panel GetPanel(IRootProvider provider)
		{
			return (Panel)provider.Root[this, PanelKey];
		}

		public System.Windows.Forms.Label GetLabel(IRootProvider provider)
		{
			return (System.Windows.Forms.Label)provider.Root[this, LabelKey];
		}

		public System.Windows.Forms.Label GetLine(IRootProvider provider)
		{
			return (System.Windows.Forms.Label)provider.Root[this, LineKey];
		}

		/// <summary>
		/// Creates the section's panel with its title label and rule on the tab's panel.
		/// </summary>
		public virtual void CreatePanels(FormControl control)
		{
			Panel panel = new Panel();
			panel.Name = "sct" + control.NextId;
			panel.TabIndex = control.NextId;
			control.Children[this, PanelKey] = panel;
			control.Children[this, LabelKey] = new System.Windows.Forms.Label();
			control.Children[this, LineKey] = new System.Windows.Forms.Label();
			AddHeader(control, panel);
			Tab.GetPanel(control).Controls.Add(panel);
		}

		/// <summary>
		/// As CreatePanels, for the designer: the panel paints this section's outline, and labels
		/// pass clicks on to it. Controls made by an earlier call are kept.
		/// </summary>
		public virtual void UpdatePanels(FormDesignControl control)
		{
			if (GetPanel(control) != null)
			{
				GetLabel(control).Text = Label;
				return;
			}
			PaintablePanel2 panel = new PaintablePanel2();
			panel.Painter = this;
			panel.Name = "sct" + control.NextSequence;
			panel.TabIndex = control.NextSequence;
			control.Children[this, PanelKey] = panel;
			control.Children[this, LabelKey] = new ClickFilterLabel();
			control.Children[this, LineKey] = new ClickFilterLabel();
			AddHeader(control, panel);
			Tab.GetPanel(control).Controls.Add(panel);
		}

		public void AddHeader(IRootProvider provider, Panel panel)
		{
			System.Windows.Forms.Label label = GetLabel(provider);
			label.Text = Label;
			label.TextAlign = ContentAlignment.MiddleLeft;
			System.Windows.Forms.Label line = GetLine(provider);
			line.BorderStyle = BorderStyle.Fixed3D;
			panel.Controls.Add(label);
			panel.Controls.Add(line);
		}

		/// <summary>
		/// The height of the header: a label row and the rule under it, or nothing when the label
		/// is hidden. Subclasses add the height of what they show below it.
		/// </summary>
		public virtual int ComputeHeight(int width)
		{
			return ShowLabel ? Theme.RowHeight + Theme.BorderWidth : 0;
		}

		/// <summary>
		/// Places the panel and its header; height comes back as the header's height, the top at
		/// which a subclass places its own controls.
		/// </summary>
		public virtual void LayoutPanel(IRootProvider provider, int left, int top, int width, int available, ref int height)
		{
			Panel panel = GetPanel(provider);
			panel.SetBounds(left, top, width, ComputeHeight(available));
			System.Windows.Forms.Label label = GetLabel(provider);
			System.Windows.Forms.Label line = GetLine(provider);
			label.SetBounds(Theme.Padding, 0, width - 2 * Theme.Padding, Theme.RowHeight);
			line.SetBounds(Theme.Padding, Theme.RowHeight, width - 2 * Theme.Padding, Theme.BorderWidth);
			label.Visible = ShowLabel;
			line.Visible = ShowLabel;
			height = ShowLabel ? Theme.RowHeight + Theme.BorderWidth : 0;
		}

		/// <summary>
		/// Designer outline of the section: yellow when it is the selected one, sky blue otherwise.
		/// </summary>
		public void DrawHighlight(Graphics graphics, PaintablePanel2 panel, ReportSection selected)
		{
			bool isSelected = selected != null && selected.Id == Id;
			Pen pen = new Pen(isSelected ? Color.Yellow : Color.SkyBlue, Theme.Unit);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
			Rectangle bounds = panel.ClientRectangle;
			bounds.Width -= 1;
			bounds.Height -= 1;
			graphics.DrawRectangle(pen, bounds);
			pen.Dispose();
		}

		public virtual void OnBind(FormControl control, DomainObject item)
		{
		}

		public virtual void OnUnbind(FormControl control, DomainObject item)
		{
		}

		/// <summary>
		/// Whether a control of the section is shown on the form; none here.
		/// </summary>
		public virtual bool ShouldShow(FormControl control)
		{
			return false;
		}

		#endregion

		public override bool Equals(object obj)
		{
			return obj is ReportSection && ((ReportSection)obj).Id == Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
