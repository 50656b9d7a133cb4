namespace JALNENIA
{
    /// <summary>
    /// 安全性接口
    /// </summary>
    public interface ILZSecurity
    {
        /// <summary>
        /// 校验是否有权限，先校验模块，再校验操作
        /// </summary>
        /// <param name="progCode"></param>
        /// <param name="progName"></param>
        /// <param name="moduleCode">模块编号</param>
        /// <param name="moduleName"></param>
        /// <param name="opCode">操作编号</param>
        /// <param name="opName"></param>
        /// <returns>成功返回模块编号+点+操作编号，失败返回空</returns>
        string HasRight(string progCode, string progName, string moduleCode, string moduleName, string opCode, string opName);


        /// <summary>
        /// 校验是否有权限，先校验模块，再校验操作
        /// </summary>
        /// <param name="moduleCode">模块编号</param>
        /// <param name="moduleName"></param>
        /// <param name="opCode">操作编号</param>
        /// <param name="opName"></param>
        /// <returns>成功返回模块编号+点+操作编号，失败返回空</returns>
        string HasRight(string moduleCode, string moduleName, string opCode, string opName);

        /// <summary>
        /// 校验是否有权限，只校验模块
        /// </summary>
        /// <param name="moduleCode">模块编号</param>
        /// <param name="moduleName">模块名称</param>
        /// <returns>成功返回模块编号，失败返回空</returns>
        string HasRight(string moduleCode, string moduleName);

        /// <summary>
        /// 校验模块是否有权限
        /// </summary>
        /// <param name="moduleCode">模块编号</param>
        /// <returns>成功返回模块编号，失败返回空</returns>
        string HasModule(string moduleCode);


        /// <summary>
        /// 操作员编号
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// 密码
        /// </summary>
        string Password { get; }


        /// <summary>
        /// 对安全对像进行登陆
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        void Login(string userId, string userName, string password);
    }
}
