/*
 * Services are bound under a class type parameter, while lookup takes a runtime Type and returns
 * object.
 */
using System;

namespace JALTEVIO.Framework
{
    /// <summary>
    /// 核心加载与实例提供者的接口
    /// </summary>
    public interface IServiceLocator
    {
        void BindService<Tservice>(object service) where Tservice : class;
        object GetService(System.Type serviceType);
    }
}
