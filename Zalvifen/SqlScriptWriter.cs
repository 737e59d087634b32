/*
 * Turns an EntityModel into a SQL script wrapped in XML: one batch element carrying the database
 * name, holding one command element per statement. WriteBatch sets the order, writing every
 * entity's Create table commands first and only then the constraint and index commands from the
 * model's relations, so each Alter table or Create index names a table created earlier in the
 * script. All identifiers and column types go through the dialect taken from
 * DatabaseProvider.Provider when the writer is built. The caller supplies the XmlTextWriter, which
 * is set to tab-indented output here.
 */
using System.Xml;

namespace Zalvifen
{
    //模型输出
    public class SqlScriptWriter
    {
        /// <summary>
        /// Set from DatabaseProvider.Provider in the constructor; it quotes names, gives type text
        /// through FormatLength and answers the IsOpen check used for identity columns.
        /// </summary>
        public IDatabaseDialect Dialect = null;
        public EntityModel Model = null;
        /// <summary>
        /// Owned by the caller; WriteBatch flushes it but never closes it.
        /// </summary>
        public XmlTextWriter Writer = null;

        public SqlScriptWriter(EntityModel model, XmlTextWriter xmlwriter)
        {
            this.Model = model;
            this.Writer = xmlwriter;

            // Indented output with one tab per level puts each command element on its own line.
            this.Writer.Formatting = Formatting.Indented;
            this.Writer.Indentation = 1;
            this.Writer.IndentChar = '\t';

            this.Dialect = DatabaseProvider.Provider;
        }

        public void WriteBatch()
        {
            this.Writer.WriteStartElement("batch");

            this.Writer.WriteAttributeString("database", this.Model.DbName);

            // 创建表（每次创建一个实体表）
            foreach (Entity entity in this.Model.Entities)
            {
                this.WriteCreateTable(entity);
            }

            // 添加约束
            foreach (Relationship relation in this.Model.Relations)
            {
                this.WriteConstraint(relation);
            }

            this.Writer.WriteEndElement();
            this.Writer.Flush();
        }

        // 删除表
        public void WriteDropTable(Entity entity)
        {
            // Writes one self-contained command element; WriteBatch does not call it, so a caller
            // who wants drops must invoke it, and must do so before any create for the same table.
            this.Writer.WriteElementString("command", string.Format("Drop table {0}", this.Dialect.QuoteName(entity.DbQualifiedName)));
        }

        // 创建表
        public void WriteCreateTable(Entity entity)
        {
            // The statement is built from several WriteString calls inside one element, so the
            // command text is their concatenation; every column after the first starts with a
            // comma, giving Create table <name> (<id> <guid type> Primary Key,<status> <integer
            // type>,...).
            this.Writer.WriteStartElement("command");

            this.Writer.WriteString(string.Format("Create table {0}", this.Dialect.QuoteName(entity.DbQualifiedName)));

            this.Writer.WriteString(string.Format(" ("));

            // 写入固定的字段
            this.Writer.WriteString(string.Format("{0} {1} Primary Key", this.Dialect.QuoteName(entity.IdAttributeName), this.Dialect.FormatLength("guid", 0)));
            // The id and status columns are written for every entity before its own attributes, so
            // the id column always comes first and carries the primary key.
            this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(entity.StatusCodeAttributeName), this.Dialect.FormatLength("integer", 0)));

            // 写入从属关系字段
            foreach (AttributeDef attribute in entity.Attributes)
            {
                // The branches are tested in this order and an attribute takes the first that
                // matches; one of none of these four kinds adds no column. An EntityRelation
                // yields two guid columns, the other kinds one column each.
                if (attribute is EntityRelation)
                {
                    EntityRelation dualAttribute = attribute as EntityRelation;
                    this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(dualAttribute.EntityAttributeName), this.Dialect.FormatLength("guid", 0)));
                    this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(dualAttribute.IdAttributeName), this.Dialect.FormatLength("guid", 0)));
                }
                else if (attribute is BranchSelector)
                {
                    BranchSelector referenceAttribute = attribute as BranchSelector;
                    this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(referenceAttribute.ColumnName), this.Dialect.FormatLength("guid", 0)));
                }
                else if (attribute is RowSelector)
                {
                    RowSelector entityAttribute = attribute as RowSelector;
                    this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(entityAttribute.ColumnName), this.Dialect.FormatLength("guid", 0)));
                }
                else if (attribute is ClassifiedAttribute)
                {
                    ClassifiedAttribute primAttribute = attribute as ClassifiedAttribute;

                    // 二进制类  // 若身份标识字段，且数据库支持身份标识，则创建为自动增长字段
                    if (primAttribute.IsPredefined)
                    {
                        // Predefined attributes are stored as the dialect's image type, whatever
                        // their DataKind and Length.
                        this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(primAttribute.ColumnName), this.Dialect.FormatLength("image", 0)));
                    }
                    else if (primAttribute.IsIdentityInteger && this.Dialect.IsOpen)
                    {
                        // Identity is appended only when both IsIdentityInteger and the dialect's
                        // IsOpen hold; otherwise the same column falls through to the plain form
                        // below.
                        this.Writer.WriteString(string.Format(",{0} {1} Identity", this.Dialect.QuoteName(primAttribute.ColumnName), this.Dialect.FormatLength(primAttribute.DataKind, primAttribute.Length)));
                    }
                    else
                    {
                        this.Writer.WriteString(string.Format(",{0} {1}", this.Dialect.QuoteName(primAttribute.ColumnName), this.Dialect.FormatLength(primAttribute.DataKind, primAttribute.Length)));
                    }
                }
            }

            this.Writer.WriteString(")");

            // The table command is closed first because the unique constraint is a separate
            // command element that must follow it.
            this.Writer.WriteEndElement();

            // 若有唯一约束，则添加唯一约束
            if (entity is LinkedEntity)
            {
                LinkedEntity relation = entity as LinkedEntity;
                // After UK_ the constraint name uses the unquoted DbQualifiedName, while the table
                // and both target columns are quoted; the PrimaryTarget and SecondaryTarget
                // columns must be unique as a pair.
                this.Writer.WriteElementString("command", string.Format("Alter table {0} Add constraint UK_{1} Unique ({2},{3})",
                    this.Dialect.QuoteName(relation.DbQualifiedName),
                    relation.DbQualifiedName,
                    this.Dialect.QuoteName(relation.PrimaryTarget.ColumnName),
                    this.Dialect.QuoteName(relation.SecondaryTarget.ColumnName)));
            }
        }

        // 添加约束（对象类与父类间，多重绑定）
        public void WriteConstraint(Relationship relation)
        {
            // Only three relation kinds produce output, and the two foreign key kinds only when
            // the named attribute is a BranchSelector; any other relation writes nothing. For a
            // RelationAttribute the key column lives on ToEntity and points at FromEntity's id
            // column.
            if (relation is RelationAttribute) // 外键引用约束
            {
                if (relation.ToAttribute is BranchSelector) // 父类的属性类别是引用属性
                {
                    this.Writer.WriteElementString("command", string.Format("Alter table {0} Add constraint FK_{1} Foreign Key({2}) References {3}({4})",
                        this.Dialect.QuoteName(relation.ToEntity.DbQualifiedName),
                        relation.FullDbName,
                        this.Dialect.QuoteName(relation.ToAttribute.ColumnName),
                        this.Dialect.QuoteName(relation.FromEntity.DbQualifiedName),
                        this.Dialect.QuoteName(relation.FromEntity.IdAttributeName)));
                }
            }
            else if (relation is CachedRecord) // 外键引用约束（反向）
            {
                if (relation.FromAttribute is BranchSelector) // 子类的属性类别是引用属性
                {
                    // Mirror of the branch above: here the key column lives on FromEntity and
                    // references ToEntity's id column.
                    this.Writer.WriteElementString("command", string.Format("Alter table {0} Add constraint FK_{1} Foreign Key({2}) References {3}({4})",
                        this.Dialect.QuoteName(relation.FromEntity.DbQualifiedName),
                        relation.FullDbName,
                        this.Dialect.QuoteName(relation.FromAttribute.ColumnName),
                        this.Dialect.QuoteName(relation.ToEntity.DbQualifiedName),
                        this.Dialect.QuoteName(relation.ToEntity.IdAttributeName)));
                }
            }
            else if (relation is CachedEntity) // 创建索引
            {
                // Indexes the FromAttribute column of FromEntity; the index name is INDEX_
                // followed by the relation's FullDbName, unquoted.
                this.Writer.WriteElementString("command", string.Format("Create index INDEX_{0} on {1}({2})",
                    relation.FullDbName,
                    this.Dialect.QuoteName(relation.FromEntity.DbQualifiedName),
                    this.Dialect.QuoteName(relation.FromAttribute.ColumnName)));
            }
        }
}
}
