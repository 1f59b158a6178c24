/*
 * Caches the attached ParticleSystem in Start and plays it when StartFireworks is called, so that
 * call must come after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fireworks : MonoBehaviour
{
    private ParticleSystem m_System;

	//Unity functions
	//****************************************************

	private void Start () 
	{
		m_System = GetComponent<ParticleSystem>();
	}

	public void StartFireworks(){
		m_System.Play();
	} 



	//Unity functions
	//****************************************************
	
}
