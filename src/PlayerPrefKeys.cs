/*
 * Declares eight key names; seven start with Bellalin and the last is Mute.
 */
using UnityEngine;

public enum PlayerPrefKeys 
{
	Bellalin_NumberOfTimesVideoWatched,
	Bellalin_NumberOfTimesMiniGamePlayed,
	Bellalin_SheetsScanned,
	Bellalin_PlayTime,
	BellalinID,
	BellalinHasContacted,
	Bellalin_MiniGameTime,
	Mute
}
