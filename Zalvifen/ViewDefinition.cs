/*
 * Holds one view's settings: display name, icon, order, create and hidden flags, and the Guids of
 * its grids, forms, model view, data group and data-view entity, all filled by ReadFromXml. Most
 * referenced objects are not kept here. While reading, nested definitions go to the shared
 * MetadataStore, which creates or reuses them by id, and the typed properties later fetch them
 * from that store by the stored Guid. Filters differ because a direct reference, taken from the
 * store under this view's own Id, is kept. Equality, both operators and hashing compare only the
 * Id.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;

namespace Zalvifen
{
    public class ViewDefinition
    {
        public string name = null;                                  // 显示名称

        public byte[] icon = null;             // 图标

        public int order = 0;                              // 排序次序

        public bool canCreate  = false;                    // 允许用户创建

        public bool isHidden = false;                                // 隐藏实体

        /// <summary>
        /// Each id stays Guid.Empty when its element is absent, and ToGuidOrDefault falls back to
        /// Guid.Empty when the id attribute cannot be read as a Guid.
        /// </summary>
        public System.Guid mainGridId = System.Guid.Empty;                             // 数据列表的主视图编号

        public System.Guid lookupGridId = System.Guid.Empty;                                 // 查找视图的编号

        public System.Guid mainFormId = System.Guid.Empty;                               // 主窗体的编号

        public System.Guid previewFormId = System.Guid.Empty;                                // 预览窗体的编号

        public System.Guid dataViewEntityId = System.Guid.Empty;                                // 数据视图实体的编号

        public System.Guid modelViewId = System.Guid.Empty;                                // 模型视图的编号

        public System.Guid dataGroupId = System.Guid.Empty;                                // 数据分组面板的编号

        /// <summary>
        /// Kept as a direct reference, unlike the other children, which are fetched by id when
        /// needed; it stays null until a filters element is read.
        /// </summary>
        public ChildNode filters = null;

        public System.Guid id = System.Guid.Empty;                                   // 编号

        public MetadataStore cache = null;                                 // 缓存管理器

        [Marker]
        internal ViewDefinition(System.Guid id, MetadataStore  cache)
        {
            this.id = id;
            this.cache = cache;
        }

        public System.Guid Id
        {
            get { return id; }
        }

        public MetadataStore Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// Reads the elements at the reader's current depth and fills in fields. Scalar elements
        /// are parsed in place, and child definitions are read into the cache under their id
        /// attribute.
        /// </summary>
        public void ReadFromXml(XmlReader reader)
        {
            int depth = reader.Depth;
            // Stops at end of input or once the reader climbs above the starting depth, for
            // example at the parent's end tag, so one call consumes all sibling elements at that
            // level.
            while (!reader.EOF && reader.Depth >= depth)
            {
                // Text, whitespace and end tags at this depth are skipped so that only elements
                // reach the switch.
                if (reader.NodeType != XmlNodeType.Element) { reader.Skip(); continue; }
                // These locals are reset on each pass and only hold the child object that the
                // current element loads.
                string text = null;
                Grid grid = null;
                FormItem form = null;
                ModelView modelView = null;
                DataViewDefinition dataGroup = null;
                switch (reader.LocalName)
                {
                    case "name":
                        // ReadElementString needs a text-only element and leaves the reader past
                        // its end tag, so this case needs no further Read.
                        text = reader.ReadElementString();
                        // Empty text leaves name null instead of parsing it as an empty string.
                        name = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "icon":
                        text = reader.ReadElementString();
                        icon = string.IsNullOrEmpty(text) ? null : (byte[])DataTypeUtil.ParseValue("image", text);
                        break;
                    case "order":
                        text = reader.ReadElementString();
                        // Both <order/> and <order></order> give 0; any other text goes through
                        // DataTypeUtil.ParseValue and is cast to int.
                        order = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text);
                        break;
                    case "cancreate":
                        text = reader.ReadElementString();
                        // The two flags fall back to false when their element is empty.
                        canCreate = string.IsNullOrEmpty(text) ? false : (bool)DataTypeUtil.ParseValue("boolean", text);
                        break;
                    case "ishidden":
                        text = reader.ReadElementString();
                        isHidden = string.IsNullOrEmpty(text) ? false : (bool)DataTypeUtil.ParseValue("boolean", text);
                        break;
                    case "maingrid":
                        mainGridId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        // AdvanceToChild is always evaluated first, so the reader moves into the
                        // element even when the id is empty. The child is read into the cache only
                        // when both conditions hold.
                        if (XmlHelper.AdvanceToChild(reader) && mainGridId != System.Guid.Empty)
                        {
                            // GetOrCreateGrid reuses an existing grid for this id when there is
                            // one, so several views that name the same grid share one object.
                            grid = cache.GetOrCreateGrid(mainGridId);
                            grid.ReadXml(reader);
                        }
                        // Moves on from where the child reader stopped, or from the element if it
                        // had no child, before the loop looks at the next node.
                        reader.Read();
                        break;
                    case "lookupgrid":
                        lookupGridId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader) && lookupGridId != System.Guid.Empty)
                        {
                            grid = cache.GetOrCreateGrid(lookupGridId);
                            grid.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "mainform":
                        mainFormId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader) && mainFormId != System.Guid.Empty)
                        {
                            form = cache.GetOrCreateForm(mainFormId);
                            form.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "previewform":
                        previewFormId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader) && previewFormId != System.Guid.Empty)
                        {
                            form = cache.GetOrCreateForm(previewFormId);
                            form.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "modelview":
                        modelViewId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader) && modelViewId != System.Guid.Empty)
                        {
                            modelView = cache.GetOrCreateModelView(modelViewId);
                            modelView.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "datagroup":
                        dataGroupId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader) && dataGroupId != System.Guid.Empty)
                        {
                            dataGroup = cache.GetOrCreateDataGroup(dataGroupId);
                            dataGroup.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "dataviewentity":
                        dataViewEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        // Only the id is kept; the whole element, including any content, is passed
                        // over without loading an entity.
                        reader.Skip();
                        break;
                    case "filters":
                        // The filters are stored under this view's own Id, not under an id
                        // attribute from the XML.
                        filters = cache.GetOrCreateFilters(Id);
                        // Clearing the ids first means that reading the view again replaces the
                        // filter list instead of adding to it.
                        filters.ids.Clear();
                        if (XmlHelper.AdvanceToChild(reader)) filters.ReadXml(reader);
                        reader.Read();
                        break;
                    default:
                        // Unknown elements are skipped together with their subtrees, so new
                        // element names do not break loading.
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// The reference check comes first, so two nulls are equal and a null beside a non-null is
        /// not. After that only the Id counts, so two separate objects with the same Id are equal.
        /// </summary>
        public static bool operator ==(ViewDefinition left, ViewDefinition right)
        {
            if (object.ReferenceEquals(left, right)) return true;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return false;
            return left.Id == right.Id;
        }

        public static bool operator !=(ViewDefinition left, ViewDefinition right)
        {
            // Mirrors == step by step, so the two operators always give opposite answers.
            if (object.ReferenceEquals(left, right)) return false;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return true;
            return left.Id != right.Id;
        }

        /// <summary>
        /// Returns null when no name was read or its text was empty.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Agrees with ==; a null obj or an object of another type fails the type test and gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ViewDefinition && ((ViewDefinition)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public string Title
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Returns null, not an exception, when there are no icon bytes or when the bytes cannot be
        /// turned into an Icon.
        /// </summary>
        public Icon IconImage
        {
            get
            {
                // The catch swallows every error from building the Icon, so bad icon data looks
                // the same as a missing icon.
                try
                {
                    if (icon == null || icon.Length == 0) return null;
                    using (MemoryStream stream = new MemoryStream(icon))
                    {
                        return new Icon(stream);
                    }
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// IsHidden is the only setting with a public setter; the others change only through
        /// ReadFromXml or the public fields.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                isHidden = value;
            }
        }

        public int Order
        {
            get
            {
                return order;
            }
        }

        /// <summary>
        /// Looked up in the store on each access by the stored id. If no maingrid element was read,
        /// the id is Guid.Empty and the result is whatever FetchGrid returns for it.
        /// </summary>
        public Grid MainGrid
        {
            get
            {
                return Cache.FetchGrid(mainGridId);
            }
        }

        public Grid LookupGrid
        {
            get
            {
                return Cache.FetchGrid(lookupGridId);
            }
        }

        public FormItem MainForm
        {
            get
            {
                return Cache.FetchForm(mainFormId);
            }
        }

        public bool CanCreate
        {
            get
            {
                return canCreate;
            }
        }

        public FormItem PreviewForm
        {
            get
            {
                return Cache.FetchForm(previewFormId);
            }
        }

        public ModelView ModelView
        {
            get
            {
                return Cache.FetchModelView(modelViewId);
            }
        }

        public DataViewDefinition DataGroup
        {
            get
            {
                return Cache.FetchDataGroup(dataGroupId);
            }
        }

        /// <summary>
        /// Resolved from the store only when read, since ReadFromXml records the id but never loads
        /// the entity.
        /// </summary>
        public Entity DataViewEntity
        {
            get
            {
                return Cache.FetchEntity(dataViewEntityId);
            }
        }

        /// <summary>
        /// Returns the reference kept by ReadFromXml rather than fetching from the store, so it is
        /// null until a filters element has been read.
        /// </summary>
        public ChildNode Filters
        {
            get
            {
                return filters;
            }
        }
    }

}
