/*
 * Runs the framework's service kernel as one persistent GameObject. Create builds it, lets the
 * installer bind services, injects members into each service, orders the services that initialize,
 * update and late-update, and then initializes them. Static Get methods reach the container and
 * return null until a kernel exists. Update and LateUpdate forward Unity's frame callbacks to the
 * sorted lists, and ShutDown undoes initialization in reverse order and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace JALTEVIO.Framework
{
	public sealed  class GameKernel :MonoBehaviour
	{
		private const string GamehelperGoName="GameHelper";


        /// <summary>
        /// Invoked once at the end of DoCreate, after every Initialize call.
        /// </summary>
        public static System.Action AllSystemInited = ActionOfEmpty.Empty;


		public static event Action<bool> OnApplicationEnterBackground;

		private IList<Iinitializeable> _orderdInitializableList = new List<Iinitializeable>();
		private IList<iUpdateable> _orderdUpdateableList = new List<iUpdateable> ();
		private IList<iLateUpdateable> _orderdLateUpdateableList = new List<iLateUpdateable>();

		private ServiceContainer _serviceContainer = new ServiceContainer();

		private static GameKernel _instance = null;



		private void Update()
		{
			for (int i=0; i<_orderdUpdateableList.Count; ++i) {
				_orderdUpdateableList [i].Update ();
			}

		}
		private void LateUpdate()
		{
			for (int i = 0; i < _orderdLateUpdateableList.Count; ++i) {
				_orderdLateUpdateableList [i].LateUpdate ();	
			}
		}



		private void SortServiceInOrder<T>( IList<Type> orderList , ref IList<T> resList  )where T:class
		{
			// Types named in orderList come first, in that order. Every other service that
			// implements T is appended afterwards, and services already placed are skipped. With
			// an empty orderList, the result follows AllService alone.
			resList.Clear ();
			foreach(Type type in orderList ){	
				T t= _serviceContainer.GetService( type )as T;

				if(t!=null)
				{
					resList.Add(t);
				}
			}

			foreach(object temp in _serviceContainer.AllService)
			{				
				T t = temp as T;
				if(t!=null && !resList.Contains(t))
				{
					resList.Add(t);
				}
			}	
		}


		private void DoCreate(IGameInstaller installer)
		{
			//绑定服务
         
			installer.DoInstall (_serviceContainer);


			//依赖注入
			foreach(object instance  in _serviceContainer.AllService)
			{
				// Injection runs on every bound service before any Initialize call, so
				// initialization code can rely on injected members.
				FWInjecterFields.Inject(_serviceContainer,instance);
			}

			//排序控制顺序
			SortServiceInOrder( installer.InitializeablesOrder ,ref _orderdInitializableList);
			SortServiceInOrder( installer.UpdateablesOrder ,ref _orderdUpdateableList);
			SortServiceInOrder( installer.LateUpdateablesOrder ,ref _orderdLateUpdateableList);

			//初始化
			for(int i=0; i<_orderdInitializableList.Count;++i)
			{
				_orderdInitializableList [i].Initialize();
			}

            if (AllSystemInited != null)
            {
                AllSystemInited();
            }
		}

		private void DoShutdown()
		{
			// Uninitializes in reverse of initialization order, so each service shuts down before
			// the services that were initialized ahead of it.
			for(int i=_orderdInitializableList.Count-1; i>=0; --i)
			{
				_orderdInitializableList[i].UnInitialize();
			}


			_orderdUpdateableList=new List<iUpdateable> ();
			_orderdLateUpdateableList=new List<iLateUpdateable>();
			_orderdInitializableList=null;

			_serviceContainer=null;

			base.StopAllCoroutines();


			// Destroys the kernel's own GameObject, found by its fixed name.
			var go=GameObject.Find(GamehelperGoName);
			if(go)
			{
				GameObject.Destroy(go);
			}

		}


		public static bool Create(IGameInstaller installer)
		{
			// Any existing kernel is shut down first, so each call builds a fresh kernel.
			// _instance is set before DoCreate, which lets installer code call Get during
			// DoInstall.
			ShutDown();
			if(_instance!=null )
			{
				return true;
			}
			installer.PreInstall();

			_instance= new GameObject(GamehelperGoName).AddComponent<GameKernel>();
			// Keeps the kernel and its services alive across scene loads, such as the LoadLevel
			// calls made by CtrlGameState.
			GameObject.DontDestroyOnLoad(_instance.gameObject);

			_instance.DoCreate(installer);
			return true;
		}




		public static void  ShutDown()
		{
			if(_instance!=null){
				_instance.DoShutdown();
				_instance=null;
			}
		}

		public static T Get<T>()where T:class
		{
			if(_instance==null)
				return null;
			return _instance._serviceContainer.GetService<T>();
		}

		public static object Get(Type serviceType )
		{
			if(_instance==null)
				return null;
			return _instance._serviceContainer.GetService( serviceType );
		}

		public static IServiceLocator GetServiceLocator()
		{
			if(_instance==null)
				return null;
			return _instance._serviceContainer;		//返回  servicelocter
		}

		public static Coroutine StartMonoCoroutine(System.Collections.IEnumerator routine)
		{
			Coroutine co=null;
			if(_instance)
			{
				 co=_instance.StartCoroutine(routine);
			}
			return co;
		}

		public static void StopMonoCoroutine(System.Collections.IEnumerator routine)
		{
			if(_instance)
			{
				_instance.StopCoroutine(routine);
			}
		}
		public static void StopMonoCorotine(Coroutine routine)
		{
			if(_instance)
			{
				_instance.StopCoroutine(routine);
			}
		}

		public static bool SetValue(System.Object entity, String fieldName,String fieldValue)
		{
			System.Type entityType = entity.GetType();
			
			// Only public properties are found. The text is converted according to the property's
			// type, and a type that matches none of the checks is left unset while true is still
			// returned.
			System.Reflection.PropertyInfo fieldInfo = entityType.GetProperty(fieldName); 
			
			if (fieldInfo == null)
				return false;
			
			if (IsType(fieldInfo.PropertyType, "System.String"))
				fieldInfo.SetValue(entity,fieldValue, null);
			
			if (IsType(fieldInfo.PropertyType, "System.Boolean"))
				fieldInfo.SetValue(entity, Boolean.Parse(fieldValue), null);
			
			if (IsType(fieldInfo.PropertyType, "System.Int32"))
			{
				// Empty text becomes zero for Int32, Decimal and Single. Boolean has no empty-text
				// case.
				if (fieldValue != String.Empty)
					fieldInfo.SetValue(entity, System.Int32.Parse(fieldValue), null);
				else
					fieldInfo.SetValue(entity, 0, null);
			}
			
			if (IsType(fieldInfo.PropertyType, "System.Decimal"))
			{
				if (fieldValue != String.Empty)
					fieldInfo.SetValue(entity, System.Decimal.Parse(fieldValue), null);
				else
					fieldInfo.SetValue(entity, new System.Decimal(0), null);
			}
			
			if (IsType(fieldInfo.PropertyType, "System.Single"))
			{
				if (fieldValue != String.Empty)
					fieldInfo.SetValue(entity, float.Parse(fieldValue), null);
				else
					fieldInfo.SetValue(entity, 0f, null);
			}
			
			if (IsType(fieldInfo.PropertyType, "System.Nullable`1[System.DateTime]"))
			{
				if (fieldValue != String.Empty)
				{
					try
					{
						// Tries the date-and-time format first, then the date-only format. Empty
						// text sets null.
						fieldInfo.SetValue(entity, System.DateTime.ParseExact(fieldValue, "yyyy-MM-dd HH:mm:ss", null), null);
					}
					catch
					{
						fieldInfo.SetValue(entity, System.DateTime.ParseExact(fieldValue, "yyyy-MM-dd", null), null);
					}
				}
				else
					fieldInfo.SetValue(entity, null, null);
			}
			
			return true;
		}
		
		public static bool IsType(System.Type type, String typeName)
		{
			// Compares full type names while walking up the base types. Example: an int property
			// prints as System.Int32 and matches at once, while a nullable DateTime prints as
			// System.Nullable`1[System.DateTime].
			if (type.ToString() == typeName)
				return true;
			else if (type.ToString() == "System.Object" || type.BaseType == null)
				return false;
			else
				return IsType(type.BaseType, typeName);
		}
	}
}
