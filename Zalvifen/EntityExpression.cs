namespace Zalvifen
{
    /// <summary>
    /// 模型属性(表格)表达式 模型属性(表格)表达式(返回实体)
    /// </summary>
    public class EntityExpression : IValueProvider
    {
        public Entity Entity;

        public EntityExpression(Entity entity)
        {
            Entity = entity;
        }

        public EntityExpression(ExpressionDefinition parameter)
        {
            Entity = MetadataStore.EntityIndex.GetEntity(parameter.ObjectGuid);
        }

        public string Alias
        {
            get { return null; }
        }
        string IValueProvider.Label { get { return Alias; } }

        public Entity EntityValue
        {
            get { return Entity; }
        }

        /// <summary>
        /// 返回模型实体本身
        /// </summary>
        public virtual object GetValue(DomainObject item)
        {
            return Entity;
        }
    }
}
