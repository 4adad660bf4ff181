/*
 * Counts down effectDuration from each enable, then stops this particle system with its children
 * and disables any CFX_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	
	float d;
	
	void OnEnable()
	{
		d = effectDuration;
	}
	
	void Update()
	{
		if (d > 0.0f)
		{
			d -= Time.deltaTime;
			if (d <= 0.0f)
			{
				GetComponent<ParticleSystem>().Stop(true);
				// Disable translation too
				CFX_Demo_Translate trans = gameObject.GetComponent<CFX_Demo_Translate>();
				if (trans != null)
				{
					trans.enabled = false;
				}
			}
		}
	}
}
