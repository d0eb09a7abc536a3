/*
 * Restores normal time, resets per-mission state in MainGameInfo, clamps the mission index to
 * 0..14, waits one second and then loads scene index 3 asynchronously. Meanwhile Update grows the
 * fill bar by one unit per second.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class LoadingBehaviour : MonoBehaviour 
{
	public UITexture normal;
	public UITexture fill;

	private AsyncOperation operation;
	private bool loadingStarted;
	
	private IEnumerator Start()
	{
		// Needed first, since a mission scene may leave timeScale at 0 and the scaled one-second
		// wait below would then never end.
		Time.timeScale = 1;
		Reset();

		MainGameInfo.currentMission = Mathf.Clamp(MainGameInfo.currentMission, 0 , 14);

		yield return new WaitForSeconds(1.0f);
		
		loadingStarted = true;
		
		operation = Application.LoadLevelAsync(3);

		while(!operation.isDone)
		{
			yield return 0;
		}
	}
	
	private void Update()
	{
		fill.fillAmount += Time.deltaTime;
		
		if(!loadingStarted)
		{
			return ;
		}
	}
	
	private void Reset()
	{
		//lo pongo como estaba desde el principio de los tiempos
		MainGameInfo.enemyReachedTarget = false;
		MainGameInfo.missedObjective = false;
		
		MainGameInfo.pauseFlag = false;
		MainGameInfo.killedNumber = 0;
		MainGameInfo.levelCompleteFlag = false;
		MainGameInfo.levelFailFlag = false;
		
		MainGameInfo.health = 100;
		MainGameInfo.isFired = false;
	}
}
