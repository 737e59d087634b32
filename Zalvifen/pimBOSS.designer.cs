using System;

namespace Zalvifen
{
    #region 树形列表常用类

    #region 单元格类型


    public class InvalidCellTypeException : FormattedException3
    {

        public InvalidCellTypeException(String cellType)
            : base(cellType, new object[0])
        {

        }

    }

    #endregion

    #region 布尔类型单元格

    public class BooleanConditionRule : BooleanDesignControl, IPanelHost, IExtendedPanelHost
    {
        public FormDesignControl Format;
        public RadioButtonDefinition Cell;

        public BooleanConditionRule(FormDesignControl cform, RadioButtonDefinition booleanCell)
        {
            Format = cform;
            Cell = booleanCell;
        }

        public void Detach(DomainObject source)
        {
            BooleanValue value = new BooleanValue(source.ReadPath(Cell.Path));
            CheckState = value;
            Dirty = false;
        }

        public void Attach(DomainObject target)
        {
            if (Dirty)
            {
                IDataHolder value = CheckState;
                target.WritePath(Cell.Path, value.Data);
            }
        }
    }
    #endregion

    #region 警告和出错提示异常类

    public class ModelErrorException : FormattedException3
    {
        public ModelErrorException()
            : base(String.Empty, new object[0])
        {

        }
        public ModelErrorException(String msg)
            : base(msg, new object[0])
        {
        }

    }
    #endregion

    #endregion
}
