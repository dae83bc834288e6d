namespace PublicPara.Model
{
    /// <summary>
    /// 通用方法结果实体
    /// </summary>
    public class ResultInfo
    {
        /// <summary>
        /// 获取/设置 是否成功结果
        /// </summary>
        public bool IsSuccess
        {
            // Callers should keep this in step with Code, where 0 means success and negative
            // values mean failure.
            get;
            set;
        }

        /// <summary>
        /// 获取/设置 编码，0代表成功，小于0 代表失败
        /// </summary>
        public int Code
        {
            get;
            set;
        }

        /// <summary>
        /// 获取/设置 提示消息
        /// </summary>
        public string Msg
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 通用方法结果泛型实体
    /// </summary>
    /// <typeparam name="T">泛型对象</typeparam>
    public class ResultInfo<T> : ResultInfo
    {
        /// <summary>
        /// 获取/设置 数据源
        /// </summary>
        public T Data
        {
            // Holds the default of T unless a caller sets it, for example on failure.
            get;
            set;
        }
    }
}
