using System;
using System.Collections.Generic;

namespace JALTEVIO.Framework
{
	/// <summary>
	/// Holds each service under the type it was bound with; AllService lists them in bind order, which
	/// GameKernel keeps as the order of injection and initialization.
	/// </summary>
	public class ServiceContainer : IServiceLocator
	{
		private Dictionary<Type, object> _services = new Dictionary<Type, object>();
		private List<object> _allService = new List<object>();

		public IEnumerable<object> AllService
		{
			get { return _allService; }
		}

		public void BindService<Tservice>(object service) where Tservice : class
		{
			object old;
			if (_services.TryGetValue(typeof(Tservice), out old))
			{
				_allService.Remove(old);
			}
			_services[typeof(Tservice)] = service;
			if (!_allService.Contains(service))
			{
				_allService.Add(service);
			}
		}

		public object GetService(Type serviceType)
		{
			object service;
			return _services.TryGetValue(serviceType, out service) ? service : null;
		}

		public T GetService<T>() where T : class
		{
			return GetService(typeof(T)) as T;
		}
	}
}
