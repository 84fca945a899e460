/*
 * Makes this object chase Target with a NavMeshAgent that it adds in Start, and switches between
 * run and idle animations by distance.
 */
using UnityEngine;

public class PetFollow : MonoBehaviour {
	
	public Transform Target;
	
	public NavMeshAgent nav;
	
	public  Animation animation;
	
	private float distance;
	
	public string IdleStr,RunStr;
	
	public bool Run;
	
	public CharacterController mController;
	// Use this for initialization
	void Start () {
		// Any agent assigned to nav beforehand is replaced by the one added here.
		nav = gameObject.AddComponent<NavMeshAgent>();
		nav.speed = 5.0f;
		nav.radius = 0.7f;
	}
	// Update is called once per frame
	void Update () {
		if (Target == null)
			return;
		distance = Vector3.Distance(Target.position,transform.position);
		// Beyond 10 units the speed doubles to 10, so the pet catches up.
		if (distance > 10f)
		{
			nav.speed = 10f;
		}
		else
		{
			nav.speed = 5f;
		}
		if (distance < 1f)
		{
			nav.Stop();
			animation.Play(IdleStr);
			Run = false;
			return;
		}
		else if (distance >1f)
		{
			animation.Play(RunStr);

			transform.LookAt(Target.position);
			nav.SetDestination(Target.position);
			Run = true;

		}
	}
}
