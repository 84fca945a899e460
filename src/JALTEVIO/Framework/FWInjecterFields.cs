/*
 * Fills the injectable fields and properties of an object. Members of a MonoBehaviour type get a
 * component from the target's own GameObject, and members of any other type get the service
 * registered for that type.
 */
using UnityEngine;

namespace JALTEVIO.Framework
{
	public class FWInjecterFields
	{
		public FWInjecterFields ()
		{

		}

		//注入obj
		public static void Inject(IServiceLocator locator,object injectable)
		{
			var monoBehaviour=injectable as MonoBehaviour;

			var injProps= InjectablesFinder.getFieldAndPropertyInjectable(injectable.GetType());

			foreach(InjectableInfo info in injProps)
			{
				// For a target that is not a MonoBehaviour, such members are left untouched. For a
				// MonoBehaviour target, a missing component is added.
				if( info.ContractType.IsSubclassOf(typeof(MonoBehaviour)) )
				{
					if(monoBehaviour!=null)
						//如果是mono类型
					{	
						var compo=monoBehaviour.GetComponent( info.ContractType )as MonoBehaviour;
						if(compo==null)
						{
							compo= monoBehaviour.gameObject.AddComponent( info.ContractType )as MonoBehaviour;
						}
						info.Setter(injectable,compo);
					}
				}else
				{
					// If the locator has no service for the type, the member keeps its current
					// value.
					object instance=locator.GetService( info.ContractType );
					if(instance!=null){
						info.Setter( injectable ,instance);
					}
				}
				
			}
		}

		public static void InjectMonoBehaviour(IServiceLocator locator,MonoBehaviour monoBehaviour)
		{
			Inject (locator,monoBehaviour);
		}








	}
}
