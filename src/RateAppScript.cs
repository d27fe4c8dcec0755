/*
 * Shows the rate-app panel on request, reached through the instance that Awake sets.
 */
using UnityEngine;

public class RateAppScript : MonoBehaviour
{
	//-------THE SINGLETON---------//
	public static RateAppScript instance;

	public GameObject RateAppPanel;

	private void Awake()
	{
		instance = this;
	}

	public void ActivateRateAppPanel()
	{
		RateAppPanel.SetActive(true);
	}
}
