namespace Zalvifen
{
    public class DataTypeExpression : IValueProvider
    {
        public string DataType;
        public DataTypeExpression(string dataType)
        {
            DataType = dataType;
        }

        public DataTypeExpression(ExpressionDefinition parameter)
            : this(parameter.TypeName)
        { }

        public string DataTypeName
        {
            get { return DataType; }
        }
        string IValueProvider.Label { get { return DataTypeName; } }
        /// <summary>
        /// Carries only a type name. Its value is always null.
        /// </summary>
        public object GetValue(DomainObject item)
        {
            return null;
        }
    }
}
