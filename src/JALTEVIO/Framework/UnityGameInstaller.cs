/*
 * Base component for installers. On Awake it caps the frame rate at 30 and starts the kernel with
 * itself as the installer, and by default it removes itself on its first Update.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


namespace JALTEVIO.Framework
{
	public abstract class UnityGameInstaller :MonoBehaviour,IGameInstaller
	{

		public abstract void DoInstall (IServiceLocator binder);

		//设置启动顺序

		public abstract IList<Type> InitializeablesOrder { get; }
		public abstract IList<Type> UpdateablesOrder{ get; }
		public abstract IList<Type> LateUpdateablesOrder{ get; }

		public bool  DestroyAfterInstall=true;
		
		protected UnityGameInstaller ()
		{

		}

		public virtual void PreInstall()
		{
		}

		protected virtual void DoAwake()
		{
			GameKernel.Create (this);
		}

		private void Awake(){
			Application.targetFrameRate=30;
			DoAwake();
		}
		private void Update()
		{
			if(DestroyAfterInstall)
			{
				// Destroys only this component, not its GameObject.
				GameObject.Destroy(this);
			}
		}

	}
}
