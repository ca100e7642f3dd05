/*
 * Singleton that survives scene loads; its start hook only runs the base setup.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AppsflyerConnector : Singleton<AppsflyerConnector>
{

	protected override bool IsDontDestroyOnLoad
	{
		get
		{
			return true;
		}
	}

	protected override void OnStart()
	{
		base.OnStart();
	}
}
