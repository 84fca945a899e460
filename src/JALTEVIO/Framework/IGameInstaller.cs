/*
 * DoInstall is handed an IServiceLocator to bind into, and three type lists set the initialize,
 * update and late-update order.
 */
using System;
using System.Collections.Generic;

namespace JALTEVIO.Framework
{
    /// <summary>
    /// 服务提供者的印戳基础接口
    /// </summary>
    public interface IGameInstaller
    {
        void PreInstall();
        void DoInstall(IServiceLocator binder);
        IList<Type> InitializeablesOrder { get; }
        IList<Type> UpdateablesOrder { get; }
        IList<Type> LateUpdateablesOrder { get; }
    }
}
