/*
 * Sets the materials of child renderers one render queue above or below a UIWidget's draw call.
 * This sorts 3D content in front of or behind that widget.
 */
using UnityEngine;

public class RenderQueueSet : MonoBehaviour {
	
	public enum RenderType
	{
		FROMT = 0,
		BACK = 1,
	}

	public UIWidget m_target;
	public RenderType m_type;
	private Renderer[] _renders;
	
	private int lastQueue;
	
	void Start () 
	{
	}
	
	void LateUpdate () 
	{
		if(m_target == null || m_target.drawCall == null || _renders == null)
			return;
		
		int renderQueue = m_target.drawCall.renderQueue;
		
		// A draw call at 3000 gives 3001 for FROMT and 2999 for BACK.
		renderQueue += (m_type == RenderType.FROMT) ? 1 : -1;
		
		if(lastQueue != renderQueue)
		{
			lastQueue = renderQueue;
			
			for(int i = 0; i < _renders.Length; ++i)
			{
				Renderer r = _renders[i];
				
				if(r == null)
					continue;
				
				for(int n = 0; n < r.materials.Length; ++n)
					r.materials[n].renderQueue = lastQueue;
			}
		}
	}
	
	public void ScanRenderTree()
	{
		_renders = GetComponentsInChildren<Renderer>(true);
		
		// Resetting to 0 makes LateUpdate rewrite all materials after a rescan.
		lastQueue = 0;
	}
	
	void OnEnable()
	{
		ScanRenderTree();
	}

}
