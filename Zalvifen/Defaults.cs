namespace Zalvifen
{
    public class Defaults
    {
        #region //判断模型定义的字段格式是否为基本类型
        /// <summary>
        /// 判断模型定义的字段格式是否为基本类型
        /// </summary>
        public const string Basic="basic";
        #endregion
    }
}
