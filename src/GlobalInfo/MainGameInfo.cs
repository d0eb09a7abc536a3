/*
 * Static fields hold game state shared across scenes and scripts. GameManager sets the mission's
 * time and ammo in Awake and, while unpaused, reads kills, health and fail flags; LoadingBehaviour
 * resets the per-mission flags before each load.
 */
using UnityEngine;

namespace GlobalInfo
{
	public static class MainGameInfo 
	{
		public static bool scopeFlag;
		public static bool enemyReachedTarget;
		public static bool pauseFlag;

		public static float scr_horSpeed;
		public static float scr_verSpeed;

		public static float gameTime;

		public static int killedNumber;
		public static int currentMission;
		public static int currentBulletCount;
		public static int maxLevelIndex;

		public static bool levelCompleteFlag;
		public static bool levelFailFlag;
		public static bool soundFlag;
		public static bool musicFlag;
		public static bool isFired;

		public static bool missedObjective;
		public static bool actionCamFlag;

		public static float health = 100;
	}
}
