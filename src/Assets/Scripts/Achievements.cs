/*
 * Holds the achievement IDs as string constants and wraps Unity's Social API. Init signs the local
 * user in and only logs a warning on failure; Report marks an ID as earned.
 */
using UnityEngine;

public static class Achievements {

	public const string completeLevelOne = "completeLevelOne";
	public const string halfWay = "halfWay";
	public const string completeAll = "completeAll";
	public const string perfectAll = "perfectAll";
	public const string unlockAmazing = "unlockAmazing";
	public const string getAmazingOnAll = "getAmazingOnAll";
	public const string holeInOne = "holeInOne";
	public const string bounced50 = "bounced50";
	public const string fired1K = "fired1K";
	public const string fired10K = "fired10K";
	public const string completeAllSeeingEyeNoButton = "completeAllSeeingEyeNoButton";
	public const string completeAndOrNoButton = "completeAndOrNoButton";
	public const string completeConveyancingNoButton = "completeConveyancingNoButton";
	public const string completeCrossPortalNoPortal = "completeCrossPortalNoPortal";

	public static void Init () {
		Social.localUser.Authenticate(success => {
			if (!success) {
				Debug.LogWarning("Achievements: sign in failed");
			}
		});
	}

	public static void Report (string id) {
		// Progress 100.0 marks the achievement fully complete, and the callback ignores whether
		// the report succeeded.
		Social.ReportProgress(id, 100.0, success => {});
	}
}
