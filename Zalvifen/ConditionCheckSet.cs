using System;
using System.Collections.Generic;

namespace Zalvifen
{
    /// <summary>
    /// 创建检查逻辑
    /// </summary>
    public class ConditionCheckSet : IFilterSource
    {
        /// <summary>
        /// 检查逻辑所属的实体 
        /// </summary>
        public Entity Entity;
        /// <summary>
        /// 记录树形节点显示的头
        /// </summary>
        public string Caption = "Check Conditions";//逻辑检查		
        /// <summary>
        /// The order matters: Matches and ApplyFilter use the first check that accepts.
        /// </summary>
        public List<IFolderOperations> Checks = new List<IFolderOperations>();
        public int Counter = 0;

        public ConditionCheckSet(Entity entity)
        {
            Entity = entity;

            Checks.Add(new EqualsOperator());
            Checks.Add(new NotEqualOperatorDefinition());
            Checks.Add(new GreaterThanOperator());
            Checks.Add(new LessThanOperator());
            Checks.Add(new ContainsOperator());
            Checks.Add(new WithinTodayFilter());
            Checks.Add(new Last7DaysPeriod());
            Checks.Add(new LastMonthFilter());
            Checks.Add(new OlderThanLastMonthRule());
        }

        public string Title
        {
            get { return Caption; }
            set { Caption = value; }
        }
        string IFilterSource.FilterText { get { return Title; } }

        /// <summary>
        /// 创建检查实例
        /// </summary>
        public SelectableControlBase CreateFilter()
        {
            BinaryConstraintControl o = new BinaryConstraintControl();
            //添加默认的检查逻辑
            o.OperatorItems.AddRange(Checks);
            //检查逻辑的默认名字为"bc"
            o.Name = "bc" + (Counter++);
            o.Constraint = Entity;
            return o;
        }

        public bool Matches(IFolderController controller)
        {
            foreach (IFolderOperations check in Checks)
            {
                if (check.CanCopy(controller))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// If no check accepts the controller, the fresh default control is returned unfilled.
        /// </summary>
        public SelectableControlBase ApplyFilter(IFolderController controller)
        {
            BinaryConstraintControl control = CreateFilter() as BinaryConstraintControl;

            foreach (IFolderOperations check in Checks)
            {
                if (check.CanCopy(controller))
                {
                    check.CopyTo(control, controller);
                    return control;
                }
            }

            return control;
        }
    }
}
